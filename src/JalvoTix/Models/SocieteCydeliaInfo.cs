/*
 * Version, hash and modification date of one company, stored under its own key
 * societeCydeliaInfo_cle and linked through societeCydelia_cle; the values are kept as given and
 * never checked here.
 */
using System.Runtime.Serialization;
using SQLite;



namespace JalvoTix.Models {
    [DataContract]
    public class SocieteCydeliaInfo {
        // BDD ****************************
        [PrimaryKey]
        [DataMember]
        public int societeCydeliaInfo_cle { get; set; }

        // Table SocieteCydeliaInfo ***********************
        [DataMember]
        public int societeCydelia_cle { get; set; }

        [DataMember]
        public int version { get; set; }

        [DataMember]
        public string hash { get; set; }

        [DataMember]
        public string dateModification { get; set; }


        public SocieteCydeliaInfo() {
        }

    }
}
