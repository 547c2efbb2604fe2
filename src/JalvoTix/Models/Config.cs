using System;
using System.Runtime.Serialization;
using SQLite;

namespace JalvoTix.Models
{
   [DataContract]
   public class Config
   {
      //
      // Current Db schema version. Only informational.
      //
      public const int BDD_CURRENT_VERSION = 1;
      //
      [DataMember]
      [PrimaryKey]
      public int config_cle { get; set; }         // Id config
      //
      // bddSchemaVersion :
      //    -1 : not created or schema version contains bugs, must be reinitialized
      //     0 : created but empty, must be initialized
      //     1 : created, ok, contains correct data
      //
      [DataMember]
      public int bddSchemaVersion { get; set; }                 // Version du schéma en Bdd
      //
      [DataMember]
      public int bddSchemaVersionPrecedente { get; set; }       // Version du schéma précédent en Bdd
      //
      [DataMember]
      public string langue { get; set; }                        // obsolete -1.1.3.0


      //
      /// <summary>
      /// Constructor par défaut : versions de schéma à -1, langue vide.
      /// </summary>
      public Config()
      {
         bddSchemaVersion = -1;
         bddSchemaVersionPrecedente = -1;
         langue = "";
      }

   }
}
