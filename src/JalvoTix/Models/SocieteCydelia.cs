/*
 * Company profile record keyed by societeCydelia_cle. It links to Geolocalisation, Metier and
 * Societe through their keys. It holds tax and registration numbers, a rating, a status, dates,
 * web links and a free-text horaires string. It is both a SQLite table and a data contract.
 */
using System.Runtime.Serialization;
using SQLite;



namespace JalvoTix.Models {
    [DataContract]
    public class SocieteCydelia {
        /* BDD */
        [PrimaryKey]
        [DataMember]
        public int societeCydelia_cle { get; set; }

        [DataMember]
        public int geolocalisation_cle { get; set; }

        [DataMember]
        public int metier_cle { get; set; }

        [DataMember]
        public int societe_cle { get; set; }

        /* Table SocieteCydelia */
        [DataMember]
        public string numeroTva { get; set; }

        [DataMember]
        public string numeroSiret { get; set; }

        [DataMember]
        public int score { get; set; }

        /// <summary>
        /// note is a float kept next to the int counter nbNote; score and statut are plain ints
        /// whose meaning is not fixed here.
        /// </summary>
        [DataMember]
        public float note { get; set; }

        [DataMember]
        public int nbNote { get; set; }

        [DataMember]
        public int statut { get; set; }

        [DataMember]
        public int connexion_cle { get; set; }

        [DataMember]
        public string commentaire { get; set; }

        [DataMember]
        public string dateCreation { get; set; }

        /// <summary>
        /// The property name dateMofication is used as spelled, so it has to match any column or
        /// serialized name that relies on it.
        /// </summary>
        [DataMember]
        public string dateMofication { get; set; }

        [DataMember]
        public string siteweb { get; set; }

        [DataMember]
        public string horaires { get; set; }

        [DataMember]
        public string facebook { get; set; }

        [DataMember]
        public string twitter { get; set; }

        [DataMember]
        public string google { get; set; }

        [DataMember]
        [IgnoreDataMember]
        public int domaine_cle { get; set; }

        public SocieteCydelia() {
        }
    }
}
