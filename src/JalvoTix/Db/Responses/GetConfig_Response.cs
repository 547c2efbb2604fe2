/*
 * Wraps one Config object so a database query can return it as a single result.
 */
using JalvoTix.Models;

namespace JalvoTix.Db.Responses
{
    /// <summary>
    /// Classe utilisée pour renvoyer une config
    ///         e.g. GetConfig()
    /// </summary>
    public class GetConfig_Response
    {
        public Config config { get; set; }

        //---------------------------------------------------
        // Constructors
        //---------------------------------------------------
        public GetConfig_Response()
        {
            // A new Config starts with both schema versions at -1, the state its own comments mark
            // as must be reinitialized.
            config = new Config();
        }

        public GetConfig_Response(Config config)
        {
            this.config = config;
        }
    }
}
