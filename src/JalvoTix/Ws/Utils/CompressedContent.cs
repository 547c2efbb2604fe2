/*
 * Wraps existing HTTP content and compresses it as it is sent. The constructor copies the wrapped
 * content's headers and adds the encoding name to Content-Encoding. SerializeToStreamAsync then
 * copies the original body through a GZip stream when that name is exactly "gzip", and through a
 * Deflate stream for any other name.
 */
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace JalvoTix.Ws.Utils
{
    /// <summary>
    /// Contenu http compresse (gzip ou deflate) a partir d'un contenu existant.
    /// </summary>
    public class CompressedContent : HttpContent
    {
        private HttpContent originalContent;
        private string encodingType;

        public CompressedContent(HttpContent content, string encodingType)
        {
            this.originalContent = content;
            this.encodingType = encodingType;

            // Copie des en-tetes du contenu d'origine
            foreach (var header in originalContent.Headers)
            {
                this.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            this.Headers.ContentEncoding.Add(this.encodingType);
        }

        protected override bool TryComputeLength(out long length)
        {
            // The compressed size is known only after writing, so no length is reported and no
            // Content-Length is computed from this content.
            length = -1;

            return false;
        }

        protected override async Task SerializeToStreamAsync(Stream stream, TransportContext context)
        {
            Stream compressedStream;

            // The last argument, leaveOpen true, keeps the transport stream open once the
            // compressing stream is disposed.
            if (encodingType == "gzip")
                compressedStream = new GZipStream(stream, CompressionMode.Compress, true);
            else
                compressedStream = new DeflateStream(stream, CompressionMode.Compress, true);

            try
            {
                await originalContent.CopyToAsync(compressedStream).ConfigureAwait(false);
            }
            finally
            {
                // Disposing writes the final compressed block; the body would be cut short without
                // it, even when the copy fails.
                compressedStream.Dispose();
            }
        }
    }
}
