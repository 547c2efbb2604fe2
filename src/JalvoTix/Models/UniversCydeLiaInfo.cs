/*
 * Version, hash and modification date of one univers, stored under its own key
 * universCydeLiaInfo_cle and tied back through universCydeLia_cle; the values are kept as given
 * and not checked here.
 */
using System.Runtime.Serialization;
using SQLite;



namespace JalvoTix.Models {
    public class UniversCydeLiaInfo {
        // BDD ****************************
        [DataMember]
        [PrimaryKey]
        public int universCydeLiaInfo_cle { get; set; }

        // Table UniversCydeLiaInfo ************************
        [DataMember]
        public int universCydeLia_cle { get; set; }

        [DataMember]
        public int version { get; set; }

        [DataMember]
        public string hash { get; set; }

        [DataMember]
        public string dateModification { get; set; }

        public UniversCydeLiaInfo() {
        }

    }
}
