/*
 * Contact and address details keyed by coord_cle, with company name, person name, address lines,
 * phone numbers and email; CompteBancaire and Societe refer to it through their own coord_cle.
 * Every field is a free string, including postal code and phone numbers, so no format is enforced
 * here.
 */
using System.Runtime.Serialization;
using SQLite;



namespace JalvoTix.Models {
    [DataContract]
    public class Coord {
        /* BDD */
        [DataMember]
        [PrimaryKey]
        public int coord_cle { get; set; }

        /* Entreprise - Coord */
        [DataMember]
        public string raisonSociale { get; set; }

        [DataMember]
        public string genre { get; set; }

        [DataMember]
        public string nom { get; set; }

        [DataMember]
        public string prenom { get; set; }

        [DataMember]
        public string adresse1 { get; set; }

        [DataMember]
        public string adresse2 { get; set; }

        [DataMember]
        public string adresse3 { get; set; }

        [DataMember]
        public string codepostal { get; set; }

        [DataMember]
        public string ville { get; set; }

        [DataMember]
        public string tel { get; set; }

        [DataMember]
        public string mobile { get; set; }

        [DataMember]
        public string fax { get; set; }

        [DataMember]
        public string email { get; set; }

        /// <summary>
        /// The country is held twice, as a code and as a name, and nothing here keeps them
        /// consistent.
        /// </summary>
        [DataMember]
        public string codepays { get; set; }

        [DataMember]
        public string pays { get; set; }

        public Coord() {
        }

    }
}
