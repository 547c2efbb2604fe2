/*
 * Serializable card balance with its application, enseigne, card number and licence number; the
 * copy constructor duplicates one record field by field.
 */
using System.Runtime.Serialization;

namespace JalvoTix.ModelsWebservices
{
   [DataContract]
   public class SoldeCarteAis
   {
      [DataMember]
      public string application { get; set; }
      [DataMember]
      public string enseigne { get; set; }
      [DataMember]
      public string numeroCarte { get; set; }
      [DataMember]
      public double soldeCarte { get; set; }
      [DataMember]
      public string numeroLicence { get; set; }

      //---------------------------------------------------
      // Constructors
      //---------------------------------------------------
      public SoldeCarteAis() { }

      public SoldeCarteAis(SoldeCarteAis soldeCarte)
      {
         application = soldeCarte.application;
         enseigne = soldeCarte.enseigne;
         numeroCarte = soldeCarte.numeroCarte;
         // The parameter shares the property's name, so this. is required to reach the property
         // rather than the parameter.
         this.soldeCarte = soldeCarte.soldeCarte;
         numeroLicence = soldeCarte.numeroLicence;
      }
   }
}
