/*
 * Location record keyed by geolocalisation_cle, combining a postal address with coordinates;
 * SocieteCydelia points to it through geolocalisation_cle.
 */
using System.Runtime.Serialization;
using SQLite;



namespace JalvoTix.Models {
    [DataContract]
    public class Geolocalisation {
        /* BDD */
        [DataMember]
        [PrimaryKey]
        public int geolocalisation_cle { get; set; }

        /* Table Geolocalisation */
        [DataMember]
        public string adresse1 {get; set;}

        [DataMember]
        public string adresse2 {get; set;}

        [DataMember]
        public string complementAdresse {get; set;}

        [DataMember]
        public string codePostal {get; set;}

        [DataMember]
        public string ville {get; set;}

        [DataMember]
        public string pays {get; set;}

        [DataMember]
        public string libelle {get; set;}

        /// <summary>
        /// Latitude and longitude are doubles, while altitude and rayon are whole numbers; no unit
        /// is fixed anywhere in this class.
        /// </summary>
        [DataMember]
        public double latitude {get; set;}

        [DataMember]
        public double longitude {get; set;}

        [DataMember]
        public int altitude {get; set;}

        [DataMember]
        public int rayon {get; set;}
        
        /// <summary>
        /// A new instance has 0 in every number, and 0,0 is itself a valid coordinate, so a zero
        /// here does not mean the value is unset.
        /// </summary>
        public Geolocalisation() {
        }

    }
}
