/*
 * Wraps a list of OfferViewModel for return from a query; every constructor leaves the property
 * set, except when null is passed explicitly.
 */
using System.Collections.Generic;
using JalvoTix.ModelsExternes;

namespace JalvoTix.Db.Responses
{
    /// <summary>
    /// Classe utilisée pour renvoyer une liste de OfferViewModel
    /// </summary>
    public class GetListeOfferViewModel_Response
    {
        public List<OfferViewModel> lstOfferViewModel { get; set; }

        //---------------------------------------------------
        // Constructors
        //---------------------------------------------------
        public GetListeOfferViewModel_Response()
        {
            lstOfferViewModel = new List<OfferViewModel>();
        }

        public GetListeOfferViewModel_Response(int nbElems)
        {
            // Capacity only: with nbElems = 50 the list holds 0 items and can take 50 before
            // regrowing.
            lstOfferViewModel = new List<OfferViewModel>(nbElems);
        }

        public GetListeOfferViewModel_Response(List<OfferViewModel> lstOfferViewModel)
        {
            this.lstOfferViewModel = lstOfferViewModel;
        }
    }
}
