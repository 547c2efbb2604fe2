/*
 * Wraps a list of CategoryViewModel so a query can return it as one result; the list starts empty
 * unless the caller supplies one.
 */
using System.Collections.Generic;
using JalvoTix.ModelsExternes;

namespace JalvoTix.Db.Responses
{
    /// <summary>
    /// Classe utilisée pour renvoyer une liste de CategoryViewModel
    /// </summary>
    public class GetListeCategoryViewModel_Response
    {
        public List<CategoryViewModel> lstCategoryViewModel { get; set; }

        //---------------------------------------------------
        // Constructors
        //---------------------------------------------------
        public GetListeCategoryViewModel_Response()
        {
            lstCategoryViewModel = new List<CategoryViewModel>();
        }

        public GetListeCategoryViewModel_Response(int nbElems)
        {
            // nbElems sets capacity only, so a caller that knows the row count avoids regrowth; a
            // negative value makes List throw ArgumentOutOfRangeException.
            lstCategoryViewModel = new List<CategoryViewModel>(nbElems);
        }

        public GetListeCategoryViewModel_Response(List<CategoryViewModel> lstCategoryViewModel)
        {
            this.lstCategoryViewModel = lstCategoryViewModel;
        }
    }
}
