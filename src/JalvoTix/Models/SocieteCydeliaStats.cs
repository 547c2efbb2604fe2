/*
 * Gives the shared reading statistics a primary key for one company.
 */
using System.Runtime.Serialization;
using SQLite;

namespace JalvoTix.Models {
    [DataContract]
    public class SocieteCydeliaStats : StatistiquesCydelia {

        [DataMember]
        [PrimaryKey]
        public int societeCydeliaStats_cle { get; set; }

        public SocieteCydeliaStats(): base() {
            societeCydeliaStats_cle = 0;
        }

        /// <summary>
        /// Runs the parameterless constructor first, which zeroes the counters, then reuses the
        /// company key as the stats key, so company 7 gives stats key 7.
        /// </summary>
        public SocieteCydeliaStats(int societeCydelia_cle): this() {
            this.societeCydeliaStats_cle = societeCydelia_cle;
        }

    }
}
