/*
 * Wraps a list of UniverseViewModel so a query can return it as one result; the parameterless form
 * never leaves it null.
 */
using System.Collections.Generic;
using JalvoTix.ModelsExternes;

namespace JalvoTix.Db.Responses
{
    /// <summary>
    /// Classe utilisée pour renvoyer une liste de UniverseViewModel
    /// </summary>
    public class GetListeUniverseViewModel_Response
    {
        public List<UniverseViewModel> lstUniverseViewModel { get; set; }

        //---------------------------------------------------
        // Constructors
        //---------------------------------------------------
        public GetListeUniverseViewModel_Response()
        {
            lstUniverseViewModel = new List<UniverseViewModel>();
        }

        public GetListeUniverseViewModel_Response(int nbElems)
        {
            lstUniverseViewModel = new List<UniverseViewModel>(nbElems);
        }

        public GetListeUniverseViewModel_Response(List<UniverseViewModel> lstUniverseViewModel)
        {
            // Keeps the caller's list by reference rather than copying it; a null argument is
            // stored as is, so readers may get null.
            this.lstUniverseViewModel = lstUniverseViewModel;
        }
    }
}
