/*
 * Links one univers key to one category key. It has no primary key: the two-argument constructor
 * stores both keys, and the empty constructor leaves them at 0.
 */
using System.Runtime.Serialization;



namespace JalvoTix.Models {
    [DataContract]
    public class UniversCategorieAis {
        [DataMember]
        public int universCydeLia_cle { get; set; }

        [DataMember]
        public int categorieCydeLia_cle { get; set; }

        public UniversCategorieAis(int universCydeLia_cle, int categorieCydeLia_cle) {
            this.universCydeLia_cle = universCydeLia_cle;
            this.categorieCydeLia_cle = categorieCydeLia_cle;
        }

        public UniversCategorieAis() {
        }
    }
}
