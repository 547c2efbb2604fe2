/*
 * Stores the version, hash and modification date of one article under its own key
 * articleCydeliaInfo_cle, and points back to the article through articleCydelia_cle; nothing here
 * computes or compares these values.
 */
using System.Runtime.Serialization;
using SQLite;

namespace JalvoTix.Models {
    [DataContract]
    public class ArticleCydeliaInfo {
        /* BDD */
        [DataMember]
        [PrimaryKey]
        public int articleCydeliaInfo_cle { get; set; }

        /* Table ArticleCydeliaInfo */
        [DataMember]
        public int articleCydelia_cle { get; set; }

        [DataMember]
        public int version { get; set; }

        [DataMember]
        public string hash { get; set; }

        [DataMember]
        public string dateModification { get; set; }

        public ArticleCydeliaInfo() {
        }
    }
}
