/*
 * Bank account record keyed by comptebancaire_cle, holding bank code, branch, account number and
 * key fields, plus SEPA fields such as bic, ics, rum and dateAdhesion, all as strings.
 */
using System.Runtime.Serialization;
using SQLite;




namespace JalvoTix.Models {
    [DataContract]
    public class CompteBancaire {
        /* BDD */
        [DataMember]
        [PrimaryKey]
        public int comptebancaire_cle { get; set; }


        /* Table CompteBancaire */
        [DataMember]
        public int coord_cle { get; set; }

        [DataMember]
        public string codebanque { get; set; }

        [DataMember]
        public string codeguichet { get; set; }

        [DataMember]
        public string numerocompte { get; set; }

        [DataMember]
        public string clerib { get; set; }

        [DataMember]
        public string numero_emetteur { get; set; }

        /// <summary>
        /// coord is kept out of the table by [Ignore] but still serialized, while coord_cle is the
        /// stored link; nothing here keeps the two in agreement.
        /// </summary>
        [DataMember]
        [Ignore]
        public Coord coord { get; set; }

        /* Liés aux paiements SEPA */

        [DataMember]
        public string cleiban { get; set; }

        [DataMember]
        public string bic { get; set; }

        [DataMember]
        public string ics { get; set; }

        [DataMember]
        public string rum { get; set; }

        [DataMember]
        public string dateAdhesion { get; set; }

        /// <summary>
        /// Creates an empty Coord so coord is never null on a new account.
        /// </summary>
        public CompteBancaire() {
            coord = new Coord();
        }
    }
}
