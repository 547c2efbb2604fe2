/*
 * Media entry keyed by media_cle, with a type code, a uri, a caption, an active flag and an
 * ordering value, classement.
 */
using System.Runtime.Serialization;
using SQLite;



namespace JalvoTix.Models {
    [DataContract]
    public class Media {
        // BDD ****************************
        [DataMember]
        [PrimaryKey]
        public int media_cle { get; set; }

        // Table Media ****************************
        [DataMember]
        public int type { get; set; }

        [DataMember]
        public string uri { get; set; }

        [DataMember]
        public string legende { get; set; }

        [DataMember]
        public int actif { get; set; }

        [DataMember]
        public int classement { get; set; }

        /// <summary>
        /// Serialized with the media but kept out of the SQLite table by [Ignore]; the constructor
        /// creates it, so it is never null on a new instance.
        /// </summary>
        [DataMember]
        [Ignore]
        public MediaInfo mediaInfo { get; set; }

        public Media() {
            mediaInfo = new MediaInfo();
        }
    }
}
