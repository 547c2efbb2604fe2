/*
 * Wraps a list of StoreViewModel for return from a query, with an empty list unless one is
 * supplied.
 */
using System.Collections.Generic;
using JalvoTix.ModelsExternes;

namespace JalvoTix.Db.Responses
{
    /// <summary>
    /// Classe utilisée pour renvoyer une liste de StoreViewModel
    /// </summary>
    public class GetListeStoreViewModel_Response
    {
        public List<StoreViewModel> lstStoreViewModel { get; set; }

        //---------------------------------------------------
        // Constructors
        //---------------------------------------------------
        public GetListeStoreViewModel_Response()
        {
            lstStoreViewModel = new List<StoreViewModel>();
        }

        public GetListeStoreViewModel_Response(int nbElems)
        {
            // nbElems only reserves capacity; the list starts with 0 items, and a negative value
            // throws ArgumentOutOfRangeException.
            lstStoreViewModel = new List<StoreViewModel>(nbElems);
        }

        public GetListeStoreViewModel_Response(List<StoreViewModel> lstStoreViewModel)
        {
            this.lstStoreViewModel = lstStoreViewModel;
        }
    }
}
