/*
 * Bundles an article with its media, categories, univers, info and stats into one serializable
 * object; it has no SQLite attributes, so it is not a table itself.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace JalvoTix.Models {
    [DataContract]
    public class ArticleCydeliaRMobileV1 {
        [DataMember]
        public ArticleCydelia articleCydelia { get; set; }

        [DataMember]
        public List<Media> media { get; set; }

        [DataMember]
        public List<CategorieCydeLia> categorieCydeLia { get; set; }

        [DataMember]
        public List<UniversCydeLia> universCydeLia { get; set; }

        [DataMember]
        public ArticleCydeliaInfo articleCydeliaInfo { get; set; }

        [DataMember]
        public ArticleCydeliaStats articleCydeliaStats { get; set; }

        /// <summary>
        /// Creates every member up front, so a new instance has no null references and its three
        /// lists start empty; the info and stats objects start with key 0.
        /// </summary>
        public ArticleCydeliaRMobileV1() {
            articleCydelia = new ArticleCydelia();
            media = new List<Media>();
            categorieCydeLia = new List<CategorieCydeLia>();
            universCydeLia = new List<UniversCydeLia>();
            articleCydeliaInfo = new ArticleCydeliaInfo();
            articleCydeliaStats = new ArticleCydeliaStats();
        }
    }
}
