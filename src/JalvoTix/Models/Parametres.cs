using System;
using System.Runtime.Serialization;
using SQLite;


namespace JalvoTix.Models
{
   [DataContract]
   public class Parametres
   {
      //
      // Constants
      //
      public const string DATE_MASK = "yyyy-MM-dd HH:mm:ss";
      //
      // Properties
      //
      [PrimaryKey]
      [DataMember]
      public int parametres_cle { get; set; }               // rowid
      //
      [DataMember]
      public int? idProfil { get; set; }                    // Id utilisateur cydelia en cours d'utilisation, null si personne
      //
      [DataMember]
      public string uid { get; set; }                       // obsolete -1.1.4.0
      //
      [DataMember]
      public string notificationsToken { get; set; }        // Jeton du service propriétaire GPS/NFC en cours
      //
      [DataMember]
      public string login { get; set; }                     // email de l'utilisateur
      //
      [DataMember]
      public string passw { get; set; }                     // mdp de l'utilisateur
      //
      [DataMember]
      public bool bAutoConnect { get; set; }                // combo email/mdp valide precedemment testé OK
      //
      [DataMember]
      public string dateDerniereConnexion { get; set; }        // sera rempli automatiquement (avec maj rowid) quand nouvelle connexion réussie
      //
      [DataMember]
      public bool hideSlide { get; set; }                   // set to hide the 'Add to My Phone' slide.


      //
      /// <summary>
      /// Constructor, set everything to null, and certain booleans to false.
      /// </summary>
      public Parametres()
      {
         idProfil = null;
         uid = null;          // obsolete -1.1.4.0
         //
         notificationsToken = null;
         //
         login = null;
         //
         passw = null;
         //
         bAutoConnect = false;
         //
         dateDerniereConnexion = null;
         //
         hideSlide = false;
      }


      //
      /// <summary>
      /// Renseignes la chaine de date de dernière connexion
      /// </summary>
      /// <param name="dateTime">Si null, DateTime.Now est utilisé</param>
      public void SetDateDerniereConnexion(DateTime? dateTime = null)
      {
         if (!dateTime.HasValue)
            dateTime = DateTime.Now;

         dateDerniereConnexion = string.Format("{0:yyyy-MM-dd HH:mm:ss}", dateTime);
      }
   }
}
