/*
 * Per-item statistics as a data contract: a type and id, read count, favourite flag and four uint
 * dates, with statistiqueCydelia_cle kept out of serialization and a copy constructor that carries
 * every field across.
 */
using System.Runtime.Serialization;

namespace JalvoTix.ModelsWebservices
{
   /// <summary>
   /// Classe de données correspondant à la table 'Statistique'
   /// </summary>
   [DataContract]
   public class Statistique
   {
      /// <summary>
      /// IgnoreDataMember leaves this key out of serialized data, so a deserialized instance has it
      /// at its default of 0.
      /// </summary>
      [IgnoreDataMember]
      public int statistiqueCydelia_cle { get; set; }

      [DataMember]
      public string type { get; set; }

      [DataMember]
      public int id { get; set; }

      [DataMember]
      public int nbLectures { get; set; }

      [DataMember]
      public bool bFavori { get; set; }

      [DataMember]
      public uint dateCreation { get; set; }

      [DataMember]
      public uint dateDerniereMaj { get; set; }

      [DataMember]
      public uint datePremiereLecture { get; set; }

      [DataMember]
      public uint dateDerniereLecture { get; set; }


      //---------------------------------------------------
      // Constructors (empty + copy constructor)
      //---------------------------------------------------
      public Statistique() { }

      /// <summary>
      /// Copies every property, including the ignored key, so a copy keeps the local key that
      /// serialization would drop; a null argument throws NullReferenceException on the first read.
      /// </summary>
      public Statistique(Statistique statistique)
      {
         statistiqueCydelia_cle = statistique.statistiqueCydelia_cle;
         type = statistique.type;
         id = statistique.id;
         nbLectures = statistique.nbLectures;
         bFavori = statistique.bFavori;
         dateCreation = statistique.dateCreation;
         dateDerniereMaj = statistique.dateDerniereMaj;
         datePremiereLecture = statistique.datePremiereLecture;
         dateDerniereLecture = statistique.dateDerniereLecture;
      }

   }
}
