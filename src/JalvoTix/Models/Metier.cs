/*
 * Metier record keyed by metier_cle, with a label, a comment, a language and three integer fields
 * lft, rgt and lvl; it is stored in SQLite and serialized as a data contract.
 */
using System.Runtime.Serialization;
using SQLite;



namespace JalvoTix.Models {
    [DataContract]
    public class Metier {
        /* BDD */
        [DataMember]
        [PrimaryKey]
        public int metier_cle { get; set; }

        /* Table Metier */
        [DataMember]
        public string libelle { get; set; }

        [DataMember]
        public string commentaire { get; set; }

        [DataMember]
        public string langue { get; set; }

        [DataMember]
        public int lft { get; set; }

        [DataMember]
        public int rgt { get; set; }

        [DataMember]
        public int lvl { get; set; }

        public Metier() {
        }
    }
}
