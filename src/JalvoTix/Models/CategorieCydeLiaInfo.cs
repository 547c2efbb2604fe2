/*
 * Version, hash and modification date of one category, stored under its own key and tied back
 * through categorieCydeLia_cle; the values are kept as given and never checked here.
 */
using System.Runtime.Serialization;
using SQLite;



namespace JalvoTix.Models {
    public class CategorieCydeLiaInfo {
        // BDD ****************************
        [DataMember]
        [PrimaryKey]
        public int categorieCydeLiaInfo_cle { get; set; }

        // Table CategorieCydeLiaInfo ************************
        [DataMember]
        public int categorieCydeLia_cle { get; set; }

        [DataMember]
        public int version { get; set; }

        [DataMember]
        public string hash { get; set; }

        [DataMember]
        public string dateModification { get; set; }

        public CategorieCydeLiaInfo() {
        }

    }
}
