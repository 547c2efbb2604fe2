/*
 * Turns typed calls into HTTP requests against one configurable JSON REST service and returns the
 * decoded reply objects. The read methods send GET requests whose arguments become URL path
 * segments. The Ais* methods send a POST through AisDoRequete: BuildContent copies the parameter
 * object, URL-escapes its strings and encodes it as a JSON form field, DoRequest sends it, and
 * BuildResponse decodes the reply into the expected type. None of these calls throws to the
 * caller. Failures return null or default and leave their reason in the instance's resultat and
 * resultatLibelle. Each call starts by resetting those fields, so they describe only the latest
 * call made on the instance.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.IO;
using System.Text;
using System.IO.Compression;
using System.Runtime.Serialization.Json;
using System.Net;
using System.Threading.Tasks;
using JalvoTix.Ws.Params;
using JalvoTix.Ws.Responses;
using JalvoTix.Ws.Utils;
using JalvoTix.Tools;
using System.Reflection;

namespace JalvoTix.Ws
{
    /// <summary>
    /// Holds one HttpClient and the outcome of the last call. Calls on one instance share that
    /// state, so read resultat, resultatLibelle, codeHttp and codeMessage right after the awaited
    /// call they refer to.
    /// </summary>
    public class WSQuery
    {
        /// <summary>
        /// Lifecycle value checked by Reinit: while it is EN_COURS, an unforced Reinit leaves the
        /// previous outcome in place.
        /// </summary>
        public enum Statut
        {
            INITIALISEE = 0,
            EN_COURS = 1,
            TERMINEE = 2,
        }

        /// <summary>
        /// Kind of request; Reinit puts it back to NON_DEFINI.
        /// </summary>
        public enum ReqType
        {
            NON_DEFINI = 0,
            GET = 1,
            POST = 2,
        }

        /// <summary>
        /// Outcome categories written to resultat. Parameter checks give ERROR_PARAMETERS, timeouts
        /// ERROR_TIMEOUT, transport and status failures ERROR_HTTP, encoding and decoding failures
        /// ERROR_WS, and anything else ERROR_UNKNOWN.
        /// </summary>
        public enum Resultat
        {
            NO_ERROR = 0,
            ERROR_PARAMETERS = 1,
            ERROR_TIMEOUT = 2,
            ERROR_HTTP = 3,
            ERROR_WS = 4,
            ERROR_UNKNOWN = 5,
        }

        /// <summary>
        /// Bit flags combined with | and tested with &amp;. Request compression is 1, response
        /// compression is 2 and no-cache is 4.
        /// </summary>
        public enum DialogFlags
        {
            Aucun = 0,
            UseRequestCompression = 1,
            UseResponseCompression = 1 << 1,
            ForceNoCache = 1 << 2,
            /// <summary>
            /// Defaut and Tous both hold all three bits, which is 7, so passing either one enables
            /// every option.
            /// </summary>
            Defaut = UseRequestCompression | UseResponseCompression | ForceNoCache,
            Tous = UseRequestCompression | UseResponseCompression | ForceNoCache,
        }
        //
        // Default values
        //

        const string WS_HOST_DEFAULT = "ws1.loyalty.example";
        const int WS_PORT_DEFAULT = 8080;
        const string WS_PROTO_DEFAULT = "http";
        const string WS_PATH_DEFAULT = "loyalty/rest/cydeliamobile";
        const object WS_TIMEOUT_DEFAULT = null;
        /// <summary>
        /// Default timeout in TimeSpan ticks of 100 ns: 30 * 1000 * 10000 = 300,000,000 ticks,
        /// which is 30 seconds.
        /// </summary>
        const Int64 WS_TIMEOUT_DELAY_DEFAULT = 30 * 1000 * 10000;
        const DialogFlags WS_DIALOGFLAGS_DEFAULT = DialogFlags.Defaut;

        //
        // Properties
        //

        private string assemblyName { get; set; }
        /// <summary>
        /// Created once in the constructor; its default headers carry the flag-driven options and
        /// apply to every request this instance sends.
        /// </summary>
        private HttpClient httpClient { get; set; }
        private HttpMessageHandler httpMessageHandler { get; set; }
        /// <summary>
        /// Public outcome fields only have private setters. Reinit and the request helpers
        /// overwrite them on each call.
        /// </summary>
        public WSQuery.Statut statut { get; private set; }
        public WSQuery.ReqType type { get; private set; }
        /// <summary>
        /// Callers test this after a null or default return to learn why the call failed.
        /// </summary>
        public WSQuery.Resultat resultat { get; private set; }
        public string resultatLibelle { get; private set; }
        public HttpStatusCode codeHttp { get; private set; }
        public string codeMessage { get; private set; }
        /// <summary>
        /// Counts successful requests over the instance's lifetime. Reinit does not reset it.
        /// </summary>
        public int nbRequetes { get; private set; }
        private string wsHost { get; set; }
        private int wsPort { get; set; }
        private string wsProto { get; set; }
        private string wsPath { get; set; }
        private DialogFlags dialogFlags { get; set; }

        //
        // Global
        //

        private static object locker = new Object();


        //
        // Constructors 
        //

        public WSQuery(string wsHost = WS_HOST_DEFAULT, 
            int wsPort = WS_PORT_DEFAULT, 
            string wsProto = WS_PROTO_DEFAULT,
            string wsPath = WS_PATH_DEFAULT,
            TimeSpan? wsTimeout = null,
            DialogFlags wsDialogFlags = WS_DIALOGFLAGS_DEFAULT,
            bool wsProxyUsed = false,
            string wsProxyUrl = null,
            int? wsProxyPort = null,
            string wsProxyLogin = null,
            string wsProxyPassword = null)
        {
            // Set tools
            var assemblyQualifiedName = GetType().AssemblyQualifiedName;
            // Keeps the assembly-qualified name up to and including its first dot. With this class
            // in namespace JalvoTix.Ws, that gives "JalvoTix.". UriseContent uses this prefix to
            // decide which field types to recurse into.
            this.assemblyName = assemblyQualifiedName.Substring(0, assemblyQualifiedName.IndexOf('.') + 1);
            if (assemblyName == null || assemblyName.Length < 1)
            {
                assemblyName = "";
            }

            // Set http objects and policy
            this.httpClient = new HttpClient();
            // Limits buffered response bodies to 1024 * 1024 = 1,048,576 bytes. A larger body
            // makes the request fail, and DoRequest's catch blocks report that failure.
            this.httpClient.MaxResponseContentBufferSize = 1024 * 1024;

            // A null wsTimeout falls back to the 30-second default constant.
            this.httpClient.Timeout = wsTimeout != null ? (TimeSpan)wsTimeout : new TimeSpan(WS_TIMEOUT_DELAY_DEFAULT);

            // For the compression methods, see :
            // http://www.codeproject.com/Articles/603446/How-to-receive-Gzip-compressed-data-from-server-us
            if ((wsDialogFlags & DialogFlags.UseResponseCompression) == DialogFlags.UseResponseCompression)
            {
                // Accept-Encoding must agree with BuildResponse, which runs every body through
                // GZipStream whenever UseResponseCompression is set.
                this.httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Accept-Encoding", "gzip, deflate");
            }
            else
            {
                this.httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Accept-Encoding", "identity");
            }

            if ((wsDialogFlags & DialogFlags.ForceNoCache) == DialogFlags.ForceNoCache)
            {
                this.httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Cache-Control", "no-cache");
                this.httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Pragma", "no-cache");
            }

            // Initialize all properties
            this.dialogFlags = wsDialogFlags;
            this.wsHost = wsHost;
            this.wsPort = wsPort;
            this.wsProto = wsProto;
            this.wsPath = wsPath;

            // Same starting values that Reinit restores before each call.
            statut = Statut.INITIALISEE;
            type = ReqType.NON_DEFINI;
            resultat = Resultat.NO_ERROR;
            resultatLibelle = "";
            codeHttp = 0;
            codeMessage = "";
            nbRequetes = 0;
        }

        //
        // Privates 
        //

        private bool Reinit(bool force)
        {
            // Resets the outcome fields unless a call is marked EN_COURS. Passing force resets
            // them in every case. Returns true when the reset happened.
            if (statut != WSQuery.Statut.EN_COURS || force == true)
            {
                statut = WSQuery.Statut.INITIALISEE;
                type = WSQuery.ReqType.NON_DEFINI;
                resultat = WSQuery.Resultat.NO_ERROR;
                resultatLibelle = "";
                codeHttp = 0;
                codeMessage = "";

                return true;
            }
            else
            {
                return false;
            }
        }
        private bool Reinit()
        {
            return Reinit(false);
        }

        private string GetUrl(String wsName, Object[] list)
        {
            String url = wsProto + "://" + wsHost + ":" + wsPort + "/" + wsPath + "/" + wsName;
            if ( list != null )
            {
                for( int i=0 ; i < list.Length ; i++ )
                {
                    url += "/" + list[i];
                }
            }
            return url;
        }

        /// <summary>
        /// Sends a POST when content is given and a GET otherwise. It records the status in
        /// codeHttp and codeMessage and returns the open response only on a 2xx status. On a
        /// non-success status or an exception it sets resultat and returns null. The caller owns
        /// the returned response and must dispose it; BuildResponse does this.
        /// </summary>
        async Task<HttpResponseMessage> DoRequest(String wsName, HttpContent content, params Object[] list)
        {
            HttpResponseMessage reponse;
            try
            {
                if (content != null)
                {
                    // With UseRequestCompression set, the body is wrapped in CompressedContent
                    // with "gzip" before posting. Without it, the body is posted unchanged.
                    if ((dialogFlags & DialogFlags.UseRequestCompression) == DialogFlags.UseRequestCompression)
                    {
                        reponse = await this.httpClient.PostAsync(GetUrl(wsName, list), new JalvoTix.Ws.Utils.CompressedContent(content, "gzip")).ConfigureAwait(false);
                    }
                    else
                    {
                        reponse = await this.httpClient.PostAsync(GetUrl(wsName, list), content).ConfigureAwait(false);
                    }
                }
                else
                {
                    reponse = await this.httpClient.GetAsync(GetUrl(wsName, list)).ConfigureAwait(false);
                }

                if ( reponse == null )
                {
                    resultatLibelle = "Erreur http : " + reponse.ReasonPhrase;
                    resultat = Resultat.ERROR_HTTP;
                    return null;
                }
                // Status code and reason are saved before the success test, so a rejected request
                // still exposes the server's code to the caller.
                codeHttp = reponse.StatusCode;
                codeMessage = reponse.ReasonPhrase;
                // A response with a non-2xx status is disposed here and never reaches
                // BuildResponse.
                if ( ! reponse.IsSuccessStatusCode )
                {
                    resultatLibelle = "Erreur http : " + reponse.ReasonPhrase;
                    resultat = Resultat.ERROR_HTTP;
                    reponse.Dispose();
                    return null;
                }
            }
            catch ( TaskCanceledException e )
            {
                // HttpClient signals that its Timeout has elapsed by cancelling the task, so this
                // case is reported as ERROR_TIMEOUT.
                resultatLibelle = "Erreur http : Timeout";
                resultat = Resultat.ERROR_TIMEOUT;
                return null;
            }
            catch ( WebException e )
            {
                resultatLibelle = "Erreur http : WebException";
                resultat = Resultat.ERROR_HTTP;
                return null;
            }
            catch (Exception e)
            {
                // Any other exception is reported as ERROR_UNKNOWN without its message, and the
                // method returns null like the other failures.
                resultatLibelle = "Erreur http : Unknown";
                resultat = Resultat.ERROR_UNKNOWN;
                return null;
            }
            
            // debug
            resultatLibelle = "Yes papi !";
            // Reached only on a 2xx status, which clears any earlier error state.
            resultat = Resultat.NO_ERROR;

            // Counted only after success, so failed attempts never raise nbRequetes.
            nbRequetes++;
            return reponse;                        
        }

        /// <summary>
        /// The arguments become path segments. A single null nullable argument still arrives as a
        /// one-element array, which produces an empty trailing segment.
        /// </summary>
        async Task<HttpResponseMessage> DoRequestGet(String wsName, params Object[] list)
        {
            return await DoRequest(wsName, null, list).ConfigureAwait(false);
        }

        /// <summary>
        /// Passes null as the whole params array, so GetUrl adds no path segments and POST data
        /// travels only in the body.
        /// </summary>
        async Task<HttpResponseMessage> DoRequestPost(String wsName, HttpContent content)
        {
            return await DoRequest(wsName, content, null).ConfigureAwait(false);
        }

        /// <summary>
        /// Decodes the body into T with DataContractJsonSerializer and always disposes the message.
        /// Any read or parse error is swallowed and leaves the result null. A null result sets
        /// ERROR_WS and throws WSException. The public callers catch that exception and finally
        /// report ERROR_UNKNOWN with a message starting "Exception : ".
        /// </summary>
        async Task<T> BuildResponse<T>(HttpResponseMessage message) 
        {
            System.Runtime.Serialization.Json.DataContractJsonSerializer serializer;
            object jsonSerialization = null;

            serializer = new DataContractJsonSerializer(typeof(T));
            if ( serializer == null )
            {
                resultatLibelle = "Erreur ws : Objet interne non conforme";
                resultat = WSQuery.Resultat.ERROR_WS;
                throw new WSException(resultatLibelle);
            }

            jsonSerialization = null;
            try
            {
                // Decompression depends only on the local flag, not on the response's
                // Content-Encoding header. So the flag must match what the server actually sends,
                // or the decoding fails.
                if ((dialogFlags & DialogFlags.UseResponseCompression) == DialogFlags.UseResponseCompression)
                {
                    using (var stream = await message.Content.ReadAsStreamAsync().ConfigureAwait(false))
                    {
                        using (var zip = new GZipStream(stream, CompressionMode.Decompress))
                        {
                            jsonSerialization = serializer.ReadObject(zip);
                        }
                    }
                }
                else
                {
                    jsonSerialization = serializer.ReadObject(await message.Content.ReadAsStreamAsync().ConfigureAwait(false));
                }
            } 
            catch ( System.Exception )
            {
            }
            finally
            {
                // Runs on both the success and the failure path, so the caller must not touch the
                // message after this call.
                message.Dispose();
            }
            // A JSON null also decodes to null for reference or nullable types and is handled here
            // the same way as unreadable JSON.
            if ( jsonSerialization == null )
            {
                resultatLibelle = "Erreur json : Json mal formé";
                resultat = WSQuery.Resultat.ERROR_WS;
                throw new WSException(resultatLibelle);
            }

            return (T)jsonSerialization;
        }

        /// <summary>
        /// Walks the object's declared fields. String fields are replaced in place by their
        /// Uri.EscapeDataString form, and a space, for example, becomes %20. Class-typed fields
        /// whose type name starts with the assemblyName prefix are walked recursively. A null
        /// object stops the walk, and fields of other types are left as they are.
        /// </summary>
        void UriseContent<T>(T content)
        {
            Object value;
            if (content == null)
            {
                return;
            }
            foreach (var iter in content.GetType().GetTypeInfo().DeclaredFields)
            {
                value = iter.GetValue(content);
                if (iter.FieldType.GetTypeInfo().IsClass && iter.FieldType.AssemblyQualifiedName.StartsWith(assemblyName))
                {
                    UriseContent(iter.GetValue(content));
                }
                else
                if (iter.FieldType == typeof(string) || iter.FieldType == typeof(String))
                {
                    // The visibility test is made on the field's declared type, which here is
                    // string.
                    if (iter.FieldType.GetTypeInfo().IsPublic && iter.FieldType.GetTypeInfo().IsVisible)
                    {
                        try
                        {
                            // Escaping a null string throws, and the empty catch leaves that field
                            // null.
                            iter.SetValue(content, Uri.EscapeDataString((String)value));
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns a parameter object into an HTTP body. It copies the object by a JSON write and
        /// read, escapes the copy's strings, serializes the copy again and sends it as a form field
        /// named param. Errors from the second serialization set ERROR_WS and return null. Errors
        /// from the copying step are not caught here and reach the caller's handler.
        /// </summary>
        async Task<HttpContent> BuildContent<T>(T content)
        {
            HttpContent httpContent;
            System.Runtime.Serialization.Json.DataContractJsonSerializer serializer;
            Stream stream;
            String httpStr;
            // l'echappement se fait sur une copie : les parametres de l'appelant restent tels quels
            stream = new MemoryStream();
            // The copy is made with the runtime type of content, so fields of derived parameter
            // types survive the round trip.
            serializer = new DataContractJsonSerializer(content.GetType());
            serializer.WriteObject(stream, content);
            stream.Position = 0;
            content = (T)serializer.ReadObject(stream);
            UriseContent(content);
            serializer = new DataContractJsonSerializer(content.GetType());
            if (serializer == null)
            {
                resultatLibelle = "Erreur ws : Objet interne non conforme";
                resultat = WSQuery.Resultat.ERROR_WS;
                return null;
            }

            try
            {
                // A fresh stream is used for the second serialization; the first one was already
                // read back to create the copy.
                stream = new MemoryStream();
                serializer.WriteObject(stream, content);
                httpStr = StreamTools.StreamToString(stream);
                // The body is param= followed by the JSON text and is labelled form-urlencoded
                // UTF-8. Only the string values were percent-escaped, not the JSON punctuation
                // around them.
                httpContent = new StringContent("param=" + httpStr, Encoding.UTF8, "application/x-www-form-urlencoded");
            } catch (Exception e)
            {
                resultatLibelle = "Erreur ws : " + e.Message;
                resultat = WSQuery.Resultat.ERROR_WS;
                httpContent = null;
            }
            return httpContent;
        }

        //
        // Publics
        //

        public async Task<Article_Response> ArticleDetail(int? articleCydelia_cle)
        {
            // Flow shared by the GET methods: reset, validate, request, decode. Each step that
            // fails returns null, having already set resultat.
            HttpResponseMessage reponse;
            Article_Response content;

            Reinit();

            // A null key is allowed and becomes an empty path segment. A given key must be at
            // least 1.
            if (articleCydelia_cle != null && (articleCydelia_cle < 1))
            {
                resultatLibelle = "Erreur parametre : articleCydelia_cle";
                resultat = Resultat.ERROR_PARAMETERS;
                return null;
            }

            try
            {
                // Produces a URL ending in /articleDetail/{key}.
                reponse = await this.DoRequestGet("articleDetail", articleCydelia_cle).ConfigureAwait(false);
                if (reponse == null)
                {
                    return null;
                }

                content = await BuildResponse<Article_Response>(reponse).ConfigureAwait(false);
                if (content == null)
                {
                    return null;
                }

            }
            catch (Exception e)
            {
                resultatLibelle = "Exception : " + e.Message;
                resultat = Resultat.ERROR_UNKNOWN;
                return null;
            }
            return content;
        }

        /// <summary>
        /// Same flow as ArticleDetail, but the reply is decoded as an array.
        /// </summary>
        public async Task<Article_Response[]> Article(int? societeCydelia_cle)
        {
            HttpResponseMessage reponse;
            Article_Response[] content;

            Reinit();

            if (societeCydelia_cle != null && (societeCydelia_cle < 1))
            {
                resultatLibelle = "Erreur parametre : societeCydelia_cle";
                resultat = Resultat.ERROR_PARAMETERS;
                return null;
            }

            try
            {
                // Produces a URL ending in /article/{key}.
                reponse = await this.DoRequestGet("article", societeCydelia_cle).ConfigureAwait(false);
                if (reponse == null)
                {
                    return null;
                }

                content = await BuildResponse<Article_Response[]>(reponse).ConfigureAwait(false);
                if (content == null)
                {
                    return null;
                }

            }
            catch (Exception e)
            {
                resultatLibelle = "Exception : " + e.Message;
                resultat = Resultat.ERROR_UNKNOWN;
                return null;
            }
            return content;
        }

        /// <summary>
        /// Uses the same "actualite" endpoint as Actualite, but with only the domain segment. The
        /// reply is decoded as a single nullable int instead of an article array.
        /// </summary>
        public async Task<int?> NbActualite(int? domaine_cle)
        {
            HttpResponseMessage reponse;
            int? content;

            Reinit();

            if (domaine_cle != null && (domaine_cle < 1))
            {
                resultatLibelle = "Erreur parametre : domaine_cle";
                resultat = Resultat.ERROR_PARAMETERS;
                return null;
            }

            try
            {
                // Produces a URL ending in /actualite/{domaine_cle}.
                reponse = await this.DoRequestGet("actualite", domaine_cle).ConfigureAwait(false);
                if (reponse == null)
                {
                    return null;
                }

                // A JSON null reply makes BuildResponse throw, so this method returns null with
                // ERROR_UNKNOWN and not a null count.
                content = await BuildResponse<int?>(reponse).ConfigureAwait(false);
                if (content == null)
                {
                    return null;
                }

            }
            catch (Exception e)
            {
                resultatLibelle = "Exception : " + e.Message;
                resultat = Resultat.ERROR_UNKNOWN;
                return null;
            }
            return content;
        }

        public async Task<Article_Response[]> Actualite(int? domaine_cle, int? x_derniereActualite, int? limitInferieure)
        {
            HttpResponseMessage reponse;
            Article_Response[] content;

            Reinit();

            if (domaine_cle != null && (domaine_cle < 1))
            {
                resultatLibelle = "Erreur parametre : domaine_cle";
                resultat = Resultat.ERROR_PARAMETERS;
                return null;
            }

            // x_derniereActualite must lie between 1 and 100 inclusive when given. For example, 0
            // or 101 is rejected before any request is made.
            if (x_derniereActualite != null && (x_derniereActualite < 1 || x_derniereActualite > 100))
            {
                resultatLibelle = "Erreur parametre : x_derniereActualite";
                resultat = Resultat.ERROR_PARAMETERS;
                return null;
            }

            // Zero is a valid lower bound; only negative values are rejected.
            if (limitInferieure != null && (limitInferieure < 0))
            {
                resultatLibelle = "Erreur parametre : limitInferieure";
                resultat = Resultat.ERROR_PARAMETERS;
                return null;
            }

            try
            {
                // Sends the three values as path segments in that order. For example, (5, 20, 0)
                // gives /actualite/5/20/0.
                reponse = await this.DoRequestGet("actualite", domaine_cle, x_derniereActualite, limitInferieure).ConfigureAwait(false);
                if (reponse == null)
                {
                    return null;
                }

                content = await BuildResponse<Article_Response[]>(reponse).ConfigureAwait(false);
                if (content == null)
                {
                    return null;
                }

            }
            catch (Exception e)
            {
                resultatLibelle = "Exception : " + e.Message;
                resultat = Resultat.ERROR_UNKNOWN;
                return null;
            }
            return content;
        }

        /// <summary>
        /// Same single-key GET flow, decoding an array of GroupeProfilSociete_Response.
        /// </summary>
        public async Task<GroupeProfilSociete_Response[]> GroupeProfilSocieteByDomaineCle(int? domaine_cle)
        {
            HttpResponseMessage reponse;
            GroupeProfilSociete_Response[] content;

            Reinit();

            if (domaine_cle != null && (domaine_cle < 1))
            {
                resultatLibelle = "Erreur parametre : domaine_cle";
                resultat = Resultat.ERROR_PARAMETERS;
                return null;
            }

            try
            {
                // Produces a URL ending in /groupeprofilsocietebydomainecle/{key}.
                reponse = await this.DoRequestGet("groupeprofilsocietebydomainecle", domaine_cle).ConfigureAwait(false);
                if (reponse == null)
                {
                    return null;
                }

                content = await BuildResponse<GroupeProfilSociete_Response[]>(reponse).ConfigureAwait(false);
                if (content == null)
                {
                    return null;
                }

            }
            catch (Exception e)
            {
                resultatLibelle = "Exception : " + e.Message;
                resultat = Resultat.ERROR_UNKNOWN;
                return null;
            }
            return content;
        }

        /// <summary>
        /// Shared POST flow for every Ais* method: reset, check parameters, build the body, post to
        /// wsName, decode into T. Every failure returns default(T), which is null for the response
        /// classes, and leaves the reason in resultat. Because wsDatas is dynamic, BuildContent is
        /// bound at run time to the argument's actual type.
        /// </summary>
        async Task<T> AisDoRequete<T>(String wsName, dynamic wsDatas)
        {
            object content = null;
            HttpContent httpContent;
            HttpResponseMessage reponse;

            Reinit();

            // A null parameter object is rejected before any body is built, so no request is sent.
            if (wsDatas == null)
            {
                resultatLibelle = "Erreur parametre : params";
                resultat = Resultat.ERROR_PARAMETERS;
                return default(T);
            }

            try
            {
                // A null body means BuildContent already set ERROR_WS, and nothing is posted.
                httpContent = await BuildContent(wsDatas).ConfigureAwait(false);
                if (httpContent == null)
                {
                    return default(T);
                }
                // The POST carries no path segments, so the endpoint is chosen by wsName alone.
                reponse = await DoRequestPost(wsName, httpContent).ConfigureAwait(false);
                if (reponse == null)
                {
                    return default(T);
                }

                // BuildResponse disposes reponse whether decoding succeeds or fails.
                content = await BuildResponse<T>(reponse).ConfigureAwait(false);
                if (content == null)
                {
                    return default(T);
                }
            }
            catch (Exception e)
            {
                resultatLibelle = "Exception : " + e.Message;
                resultat = Resultat.ERROR_UNKNOWN;
                return default(T);
            }
            return (T)content;
        }

#pragma warning disable 1998

        /// <summary>
        /// Like the public synchro methods, but the caller passes the endpoint name.
        /// </summary>
        private async Task<AisSynchro_Response> AisSynchro(string wsName, AisSynchro_Params wsParams)
        {
            return await AisDoRequete<AisSynchro_Response>(wsName, wsParams).ConfigureAwait(false);
        }

        /// <summary>
        /// Posts to AisSynchroArticles. The other synchro methods differ only in the endpoint name
        /// they pass.
        /// </summary>
        public async Task<AisSynchro_Response> AisSynchroArticles(AisSynchro_Params wsParams)
        {
            return await AisDoRequete<AisSynchro_Response>("AisSynchroArticles", wsParams).ConfigureAwait(false);
        }

        public async Task<AisSynchro_Response> AisSynchroSocietes(AisSynchro_Params wsParams)
        {
            return await AisDoRequete<AisSynchro_Response>("AisSynchroSocietes", wsParams).ConfigureAwait(false);
        }

        public async Task<AisSynchro_Response> AisSynchroCategories(AisSynchro_Params wsParams)
        {
            return await AisDoRequete<AisSynchro_Response>("AisSynchroCategories", wsParams).ConfigureAwait(false);
        }

        public async Task<AisSynchro_Response> AisSynchroUnivers(AisSynchro_Params wsParams)
        {
            return await AisDoRequete<AisSynchro_Response>("AisSynchroUnivers", wsParams).ConfigureAwait(false);
        }

        public async Task<AisSynchro_Response> AisSynchroMedias(AisSynchro_Params wsParams)
        {
            return await AisDoRequete<AisSynchro_Response>("AisSynchroMedias", wsParams).ConfigureAwait(false);
        }

        /// <summary>
        /// The endpoint name carries a V1 suffix that the method name does not have.
        /// AisGetListeSocieteCydelia follows the same pattern.
        /// </summary>
        public async Task<AisGetListeArticleCydelia_Response> AisGetListeArticleCydelia(AisGetListe_Params wsParams)
        {
            return await AisDoRequete<AisGetListeArticleCydelia_Response>("AisGetListeArticleCydeliaV1", wsParams).ConfigureAwait(false);
        }

        public async Task<AisGetListeSocieteCydelia_Response> AisGetListeSocieteCydelia(AisGetListe_Params wsParams)
        {
            return await AisDoRequete<AisGetListeSocieteCydelia_Response>("AisGetListeSocieteCydeliaV1", wsParams).ConfigureAwait(false);
        }

        public async Task<AisGetListeCategorieCydeLia_Response> AisGetListeCategorieCydeLia(AisGetListe_Params wsParams)
        {
            return await AisDoRequete<AisGetListeCategorieCydeLia_Response>("AisGetListeCategorieCydeLia", wsParams).ConfigureAwait(false);
        }

        public async Task<AisGetListeUniversCydeLia_Response> AisGetListeUniversCydeLia(AisGetListe_Params wsParams)
        {
            return await AisDoRequete<AisGetListeUniversCydeLia_Response>("AisGetListeUniversCydeLia", wsParams).ConfigureAwait(false);
        }

        public async Task<AisGetListeUniversCategorie_Response> AisGetListeUniversCategorieCydeLia(AisGetListe_Params wsParams)
        {
            return await AisDoRequete<AisGetListeUniversCategorie_Response>("AisGetListeUniversCategorieCydeLia", wsParams).ConfigureAwait(false);
        }

        public async Task<AisGetListeMedia_Response> AisGetListeMedia(AisGetListe_Params wsParams)
        {
            return await AisDoRequete<AisGetListeMedia_Response>("AisGetListeMedia", wsParams).ConfigureAwait(false);
        }

        /// <summary>
        /// Uploads statistics through the same POST flow. A null parameter object gives
        /// ERROR_PARAMETERS and a null result.
        /// </summary>
        public async Task<AisUploadListeStatistique_Response> AisUploadListeStatistique(AisUploadListeStatistique_Params wsParams)
        {
            return await AisDoRequete<AisUploadListeStatistique_Response>("AisUploadListeStatistique", wsParams).ConfigureAwait(false);
        }

        /// <summary>
        /// Device registration and update use their own parameter and response classes but the same
        /// AisDoRequete flow.
        /// </summary>
        public async Task<AisRegisterDevice_Response> AisRegisterDevice(AisRegisterDevice_Params wsParams)
        {
            return await AisDoRequete<AisRegisterDevice_Response>("AisRegisterDevice", wsParams).ConfigureAwait(false);
        }

        public async Task<AisUpdateDevice_Response> AisUpdateDevice(AisUpdateDevice_Params wsParams)
        {
            return await AisDoRequete<AisUpdateDevice_Response>("AisUpdateDevice", wsParams).ConfigureAwait(false);
        }

        /// <summary>
        /// The authentication and connection methods differ only in their endpoint name and in the
        /// types they serialize and decode.
        /// </summary>
        public async Task<AisConnexionAuth_Response> AisConnexionAuth(AisConnexionAuth_Params wsParams)
        {
            return await AisDoRequete<AisConnexionAuth_Response>("AisConnexionAuth", wsParams).ConfigureAwait(false);
        }

        public async Task<AisConnexion_Response> AisConnexion(AisConnexion_Params wsParams)
        {
            return await AisDoRequete<AisConnexion_Response>("AisConnexion", wsParams).ConfigureAwait(false);
        }

        public async Task<AisGetInformationsPorteur_Response> AisGetInformationsPorteur(AisGetInformationsPorteur_Params wsParams)
        {
            return await AisDoRequete<AisGetInformationsPorteur_Response>("AisGetInformationsPorteur", wsParams).ConfigureAwait(false);
        }

        public async Task<AisSetInformationsPorteur_Response> AisSetInformationsPorteur(AisSetInformationsPorteur_Params wsParams)
        {
            return await AisDoRequete<AisSetInformationsPorteur_Response>("AisSetInformationsPorteur", wsParams).ConfigureAwait(false);
        }
        /// <summary>
        /// The card-related methods below each post their parameter object to the endpoint with the
        /// same name as the method.
        /// </summary>
        public async Task<AisGetCartes_Response> AisGetCartes(AisGetCartes_Params wsParams)
        {
            return await AisDoRequete<AisGetCartes_Response>("AisGetCartes", wsParams).ConfigureAwait(false);
        }
        public async Task<AisGetSoldesCarte_Response> AisGetSoldesCarte(AisGetSoldesCarte_Params wsParams)
        {
            return await AisDoRequete<AisGetSoldesCarte_Response>("AisGetSoldesCarte", wsParams).ConfigureAwait(false);
        }

        public async Task<AisGetTransactions_Response> AisGetTransactions(AisGetTransactions_Params wsParams)
        {
            return await AisDoRequete<AisGetTransactions_Response>("AisGetTransactions", wsParams).ConfigureAwait(false);
        }

        public async Task<AisGetCarteExistante_Response> AisGetCarteExistante(AisGetCarteExistante_Params wsParams)
        {
            return await AisDoRequete<AisGetCarteExistante_Response>("AisGetCarteExistante", wsParams).ConfigureAwait(false);
        }

        public async Task<AisInformationCarte_Response> AisInformationCarte(AisInformationCarte_Params wsParams)
        {
            return await AisDoRequete<AisInformationCarte_Response>("AisInformationCarte", wsParams).ConfigureAwait(false);
        }

        public async Task<AisMdpPerdu_Response> AisMdpPerdu(AisMdpPerdu_Params wsParams)
        {
            return await AisDoRequete<AisMdpPerdu_Response>("AisMdpPerdu", wsParams).ConfigureAwait(false);
        }

        /// <summary>
        /// Same flow as the other Ais* methods, decoding an AisGetSnapshot_Response.
        /// </summary>
        public async Task<AisGetSnapshot_Response> AisGetSnapshot(AisGetSnapshot_Params wsParams)
        {
            return await AisDoRequete<AisGetSnapshot_Response>("AisGetSnapshot", wsParams).ConfigureAwait(false);
        }
#pragma warning restore 1998

        /// <summary>
        /// Shows the endpoint settings only; the outcome fields and the timeout are not included.
        /// </summary>
        public override string ToString()
        {
            return 
                "WSQuery:[" +
                "host=" + wsHost +
                ",port=" + wsPort +
                ",wsProto=" + wsProto +
                ",path=" + wsPath +
                "]";
        }

    }
}
