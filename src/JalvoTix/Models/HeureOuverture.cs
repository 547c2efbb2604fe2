/*
 * Opening hours of one company, keyed by heureOuverture_cle and linked through societeCydelia_cle,
 * with one string per weekday plus a comment.
 */
using System.Runtime.Serialization;
using SQLite;




namespace JalvoTix.Models {
    [DataContract]
    public class HeureOuverture {
        /* BDD */
        [DataMember]
        [PrimaryKey]
        public int heureOuverture_cle { get; set; }

        [DataMember]
        public int societeCydelia_cle { get; set; }

        /* Entreprise - HeureOuverture */
        [DataMember]
        public string commentaire { get; set; }

        /// <summary>
        /// Each day is an unparsed string, so any text, including null, passes through unchanged.
        /// </summary>
        [DataMember]
        public string lundi { get; set; }

        [DataMember]
        public string mardi { get; set; }

        [DataMember]
        public string mercredi { get; set; }

        [DataMember]
        public string jeudi { get; set; }

        [DataMember]
        public string vendredi { get; set; }

        [DataMember]
        public string samedi { get; set; }

        [DataMember]
        public string dimanche { get; set; }

        public HeureOuverture() {
        }
    }
}
