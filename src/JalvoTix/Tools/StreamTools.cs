/*
 * Converts a string to an in-memory stream and back, rewinding to position 0 both times.
 */
using System.IO;
using System.Net.Http;

namespace JalvoTix.Tools
{
    public static class StreamTools
    {
        public static Stream StringToStream (string s)
        {
            var mStream = new MemoryStream ();
            // Left undisposed, because disposing the writer would also close mStream.
            StreamWriter mStreamWriter = new StreamWriter (mStream);
            mStreamWriter.Write (s);
            mStreamWriter.Flush ();
            mStream.Position = 0;
            return mStream;
        }
        
        public static string StreamToString (Stream s)
        {
            // A non-seekable stream throws here; rewinding means earlier reads don't shorten the
            // result.
            s.Position = 0;
            var mStreamReader = new StreamReader (s);
            var mString = mStreamReader.ReadToEnd ();
            return mString;
        }
    }
}
