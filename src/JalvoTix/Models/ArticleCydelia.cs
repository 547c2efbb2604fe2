/*
 * Holds one article record keyed by articleCydelia_cle. sqlite-net maps it to a table, and
 * DataContract serialization sends each property as a data member. It links to a company through
 * societeCydelia_cle and to an article through article_cle. All dates are plain strings that
 * nothing here parses, unlike the uint Unix-second times in StatistiquesCydelia.
 */
using System.Runtime.Serialization;
using SQLite;




namespace JalvoTix.Models {
    [DataContract]
    public class ArticleCydelia {
        /* BDD */
        [DataMember]
        [PrimaryKey]
        public int articleCydelia_cle { get; set; }

        [DataMember]
        public int societeCydelia_cle { get; set; }

        [DataMember]
        public int article_cle { get; set; }

        /* Table ArticleCydelia */
        [DataMember]
        public int type { get; set; }

        [DataMember]
        public string titre { get; set; }

        [DataMember]
        public string description { get; set; }

        [DataMember]
        public int actif { get; set; }

        /// <summary>
        /// note is a float and nbNote an int count; nothing here derives one from the other.
        /// </summary>
        [DataMember]
        public float note { get; set; }

        [DataMember]
        public int nbNote { get; set; }

        [DataMember]
        public string dateCreation { get; set; }

        [DataMember]
        public string dateModification { get; set; }

        [DataMember]
        public string dateDebut { get; set; }

        [DataMember]
        public string dateFin { get; set; }

        [DataMember]
        public string dateDebutOffre { get; set; }

        [DataMember]
        public string dateFinOffre { get; set; }

        [DataMember]
        public string commentaire { get; set; }

        [DataMember]
        public string resume { get; set; }

        [DataMember]
        public int score { get; set; }

        [DataMember]
        public int qteMaxi { get; set; }

        [DataMember]
        public int modelemetier_cle { get; set; }

        [DataMember]
        public int ordre { get; set; }

        [DataMember]
        public int domaine_cle { get; set; }
        
        /// <summary>
        /// The empty constructor leaves every int at 0 and every string null.
        /// </summary>
        public ArticleCydelia() {
        }
    }
}
