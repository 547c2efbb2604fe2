/*
 * Category record keyed by categorieCydeLia_cle, with a label and a caption; its info object is
 * serialized but kept out of the SQLite table by [Ignore].
 */
using System.Runtime.Serialization;
using SQLite;



namespace JalvoTix.Models {
    [DataContract]
    public class CategorieCydeLia {

        // BDD ****************************
        [DataMember]
        [PrimaryKey]
        public int categorieCydeLia_cle { get; set; }

        // Table CategorieCydeLia ************************
        [DataMember]
        public string libelle { get; set; }

        [DataMember]
        public string legende { get; set; }

        // Annexes ************************
        [DataMember]
        [Ignore]
        public CategorieCydeLiaInfo categorieCydeLiaInfo { get; set; }

        /// <summary>
        /// Creating the info object here means it is never null on a new category, but its
        /// categorieCydeLia_cle stays 0 until someone sets it.
        /// </summary>
        public CategorieCydeLia() {
            categorieCydeLiaInfo = new CategorieCydeLiaInfo();
        }
    }
}
