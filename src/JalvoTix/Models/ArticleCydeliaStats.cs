/*
 * Gives the shared reading statistics of StatistiquesCydelia a primary key for one article.
 */
using System.Runtime.Serialization;
using SQLite;

namespace JalvoTix.Models {
    [DataContract]
    public class ArticleCydeliaStats : StatistiquesCydelia {

        [DataMember]
        [PrimaryKey]
        public int articleCydeliaStats_cle { get; set; }

        public ArticleCydeliaStats(): base() {
            articleCydeliaStats_cle = 0;
        }

        /// <summary>
        /// Chains to the parameterless constructor first, which zeroes the counters, then reuses
        /// the article key as the stats key, so article 42 gives stats key 42.
        /// </summary>
        public ArticleCydeliaStats(int articleCydelia_cle): this() {
            this.articleCydeliaStats_cle = articleCydelia_cle;
        }

    }
}
