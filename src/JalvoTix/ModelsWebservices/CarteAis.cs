/*
 * Data-contract record holding numeroCarte and dateFinValidite as plain strings; neither is parsed
 * or checked here.
 */
using System.Runtime.Serialization;

namespace JalvoTix.ModelsWebservices
{
   [DataContract]
   public class CarteAis
   {
      [DataMember]
      public string numeroCarte { get; set; }
      [DataMember]
      public string dateFinValidite { get; set; }

      //---------------------------------------------------
      // Constructors
      //---------------------------------------------------
      public CarteAis() { }

      /// <summary>
      /// Copies both strings into a new instance; a null argument throws NullReferenceException on
      /// the first member read.
      /// </summary>
      public CarteAis(CarteAis carteAis)
      {
         numeroCarte = carteAis.numeroCarte;
         dateFinValidite = carteAis.dateFinValidite;
      }
   }
}
