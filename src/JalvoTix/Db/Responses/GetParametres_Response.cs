/*
 * Wraps one Parametres object so a database query can return it as a single result.
 */
using JalvoTix.Models;

namespace JalvoTix.Db.Responses
{
    /// <summary>
    /// Classe utilisée pour renvoyer un paramètre
    ///         e.g. GetParametres()
    /// </summary>
    public class GetParametres_Response
    {
        public Parametres parametres { get; set; }

        //---------------------------------------------------
        // Constructors
        //---------------------------------------------------
        public GetParametres_Response()
        {
            // A new Parametres has idProfil, login and the other strings null and both flags
            // false, meaning no profile in use.
            parametres = new Parametres();
        }

        public GetParametres_Response(Parametres parametres)
        {
            this.parametres = parametres;
        }
    }
}
