/*
 * Pairs a category with an info object; the constructor fills both, and the info nested inside the
 * category is a separate instance from categorieCydeLiaInfo.
 */
using System.Runtime.Serialization;

namespace JalvoTix.Models {
    public class CategorieCydeLiaRMobile {
        [DataMember]
        public CategorieCydeLia categorieCydeLia { get; set; }

        [DataMember]
        public CategorieCydeLiaInfo categorieCydeLiaInfo { get; set; }

        public CategorieCydeLiaRMobile() {
            categorieCydeLia = new CategorieCydeLia();
            categorieCydeLiaInfo = new CategorieCydeLiaInfo();
        }
    }
}
