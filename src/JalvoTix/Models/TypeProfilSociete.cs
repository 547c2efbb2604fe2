/*
 * Profile-type record, serializable through its DataMember properties and storable as a SQLite
 * row; groupeprofilsociete_cle ties it to a group.
 */
using System.Runtime.Serialization;
using SQLite;

namespace JalvoTix.Models
{
    [DataContractAttribute]
    public class TypeProfilSociete
    {
        /// <summary>
        /// SQLite key: at most one stored row per value.
        /// </summary>
        [SQLite.PrimaryKeyAttribute]
        [DataMemberAttribute]
        public int typeprofilsociete_cle { get; set; }
        [DataMemberAttribute]
        public int groupeprofilsociete_cle { get; set; }
        [DataMemberAttribute]
        public string libelle { get; set; }
        [DataMemberAttribute]
        public int actif { get; set; }
    }

}
