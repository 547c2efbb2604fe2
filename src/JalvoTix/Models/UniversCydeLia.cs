/*
 * Record with a SQLite-stored key, labels, domain and position, plus nested media and info objects
 * that are serialized but kept out of the table.
 */
using System.Runtime.Serialization;
using SQLite;

namespace JalvoTix.Models
{
    [DataContractAttribute]
   public class UniversCydeLia
    {
       [DataMemberAttribute]
       [SQLite.PrimaryKeyAttribute]
        public int universCydeLia_cle { get; set; }
       [DataMemberAttribute]
       public int media_cle { get; set; }
       [DataMemberAttribute]
       public string libelle { get; set; }
       [DataMemberAttribute]
       public string description { get; set; }
       [DataMemberAttribute]
       public int domaine_cle { get; set; }
       [DataMemberAttribute]
       public int position { get; set; }

       /// <summary>
       /// SQLite skips this property, so the table keeps only media_cle.
       /// </summary>
       [SQLite.IgnoreAttribute]
       [DataMemberAttribute]
       public Media media { get; set; }  
       [SQLite.IgnoreAttribute]
       [DataMemberAttribute]
       public UniversCydeLiaInfo universCydeLiaInfo { get; set; }

       /// <summary>
       /// Creates both nested objects up front so a new instance never returns null for them.
       /// </summary>
       public UniversCydeLia()
       {
           media = new Media();
           universCydeLiaInfo = new UniversCydeLiaInfo();
       }
    }
}
