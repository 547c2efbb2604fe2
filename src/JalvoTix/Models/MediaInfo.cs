/*
 * Version, hash and modification date of one media entry, stored in its own table under
 * mediaInfo_cle and tied back through media_cle.
 */
using System.Runtime.Serialization;
using SQLite;




namespace JalvoTix.Models {
    public class MediaInfo {
        // BDD ****************************
        [PrimaryKey]
        [DataMember]
        public int mediaInfo_cle { get; set; }

        // Table MediaInfo ************************
        [DataMember]
        public int media_cle { get; set; }

        [DataMember]
        public int version { get; set; }

        [DataMember]
        public string hash { get; set; }

        [DataMember]
        public string dateModification { get; set; }

        public MediaInfo() {
        }

    }
}
