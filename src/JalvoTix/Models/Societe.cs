/*
 * Company record keyed by societe_cle, with brand, group, quotas and a comment. Its address and
 * bank account are stored by key, and they are also carried as [Ignore]d objects so they go out
 * with serialization.
 */
using System.Runtime.Serialization;
using SQLite;


namespace JalvoTix.Models {
    [DataContract]
    public class Societe {
        /* BDD */
        [PrimaryKey]
        [DataMember]
        public int societe_cle { get; set; }

        /* Table Societe */
        [DataMember]
        public int coord_cle { get; set; }

        [DataMember]
        public int comptebancaire_cle { get; set; }

        [DataMember]
        public int centregestion_cle { get; set; }

        [DataMember]
        public string enseigne { get; set; }

        [DataMember]
        public string groupe { get; set; }

        /// <summary>
        /// There are three separate int quotas, for sms, email and mail; nothing here lowers or
        /// checks them.
        /// </summary>
        [DataMember]
        public int quota_sms { get; set; }

        [DataMember]
        public int quota_email { get; set; }

        [DataMember]
        public int quota_mail { get; set; }

        [DataMember]
        public string commentaire { get; set; }

        [DataMember]
        [Ignore]
        public Coord coord { get; set; }

        [DataMember]
        [Ignore]
        public CompteBancaire compteBancaire { get; set; }

        /// <summary>
        /// Builds both nested objects; CompteBancaire in turn builds its own Coord, distinct from
        /// this coord.
        /// </summary>
        public Societe() {
            coord = new Coord();
            compteBancaire = new CompteBancaire();
        }
    }
}
