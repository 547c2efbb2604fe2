/*
 * Pairs one SocieteCydeliaRMobileV1 with its list of ArticleCydeliaRMobileV1; the parameterless
 * and count constructors fill both with new empty objects so neither starts null.
 */
using JalvoTix.Models;
using System.Collections.Generic;

namespace JalvoTix.Db.Responses
{
    /// <summary>
    /// Classe utilisée pour renvoyer une société avec sa liste d'articles
    /// </summary>
    public class GetSocieteAvecListeArticles_Response
    {
        public SocieteCydeliaRMobileV1 societeAisRM { get; set; }

        public List<ArticleCydeliaRMobileV1> lstArticlesAisRM { get; set; }

        //---------------------------------------------------
        // Constructors
        //---------------------------------------------------
        public GetSocieteAvecListeArticles_Response()
        {
            societeAisRM = new SocieteCydeliaRMobileV1();
            lstArticlesAisRM = new List<ArticleCydeliaRMobileV1>();
        }

        public GetSocieteAvecListeArticles_Response(int nbElems)
        {
            societeAisRM = new SocieteCydeliaRMobileV1();
            // nbElems only sets the initial capacity: with 50 the list reserves room for 50
            // articles but still holds zero.
            lstArticlesAisRM = new List<ArticleCydeliaRMobileV1>(nbElems);
        }

        public GetSocieteAvecListeArticles_Response(SocieteCydeliaRMobileV1 societeAisRM, List<ArticleCydeliaRMobileV1> lstArticlesAisRM)
        {
            // Takes the arguments as given, so a null stays null and the list is shared with the
            // caller.
            this.societeAisRM = societeAisRM;

            this.lstArticlesAisRM = lstArticlesAisRM;
        }
    }
}
