/*
 * Carries a list of articles together with a dictionary of societes keyed by int, so one query
 * result can return both at once. Every constructor sets both collections, and the last one stores
 * the given references as they are.
 */
using JalvoTix.Models;
using System.Collections.Generic;

namespace JalvoTix.Db.Responses
{
    /// <summary>
    /// Classe utilisée pour renvoyer une liste d'articles AisRM
    ///         e.g. GetListeArticlesAvecSocietes()
    /// </summary>
    public class GetListeArticlesAvecSocietes_Response
    {
        public List<ArticleCydeliaRMobileV1> lstArticlesAisRM { get; set; }

        /// <summary>
        /// SortedDictionary enumerates its entries in ascending key order.
        /// </summary>
        public SortedDictionary<int, SocieteCydeliaRMobileV1> dicSocietesAisRM { get; set; }

        //---------------------------------------------------
        // Constructors
        //---------------------------------------------------
        public GetListeArticlesAvecSocietes_Response()
        {
            lstArticlesAisRM = new List<ArticleCydeliaRMobileV1>();
            dicSocietesAisRM = new SortedDictionary<int, SocieteCydeliaRMobileV1>();
        }

        public GetListeArticlesAvecSocietes_Response(int nbElems)
        {
            // nbElems only presizes the article list's capacity, and the list still starts empty;
            // the dictionary has no capacity to presize.
            lstArticlesAisRM = new List<ArticleCydeliaRMobileV1>(nbElems);
            dicSocietesAisRM = new SortedDictionary<int, SocieteCydeliaRMobileV1>();
        }

        public GetListeArticlesAvecSocietes_Response(List<ArticleCydeliaRMobileV1> lstArticlesAisRM, SortedDictionary<int, SocieteCydeliaRMobileV1> dicSocietesAisRM)
        {
            this.lstArticlesAisRM = lstArticlesAisRM;

            this.dicSocietesAisRM = dicSocietesAisRM;
        }
    }
}
