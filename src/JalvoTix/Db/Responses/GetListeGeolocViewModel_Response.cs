/*
 * Wraps a list of GeolocViewModel so a query can return it as one result; the first two
 * constructors always create a new empty list.
 */
using System.Collections.Generic;
using JalvoTix.ModelsExternes;

namespace JalvoTix.Db.Responses
{
    /// <summary>
    /// Classe utilisée pour renvoyer une liste de GeolocViewModel
    ///         e.g. GetListeOfferGeolocViewModel()
    /// </summary>
    public class GetListeGeolocViewModel_Response
    {
        public List<GeolocViewModel> lstGeolocViewModel { get; set; }

        //---------------------------------------------------
        // Constructors
        //---------------------------------------------------
        public GetListeGeolocViewModel_Response()
        {
            lstGeolocViewModel = new List<GeolocViewModel>();
        }

        public GetListeGeolocViewModel_Response(int nbElems)
        {
            lstGeolocViewModel = new List<GeolocViewModel>(nbElems);
        }

        public GetListeGeolocViewModel_Response(List<GeolocViewModel> lstGeolocViewModel)
        {
            // The caller's list is stored by reference, not copied, so later changes to it show
            // here; a null argument leaves the property null.
            this.lstGeolocViewModel = lstGeolocViewModel;
        }
    }
}
