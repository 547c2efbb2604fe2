using System.Runtime.Serialization;


namespace JalvoTix.ModelsWebservices
{
   /// <summary>
   /// Cette classe permet d'avoir un message d'erreur détaillé pour tous les appels JSON
   /// </summary>
   [DataContract]
   public class ResultatAvecInfos
   {
      /// <summary>
      /// The default constructor leaves resultat false, messageType 0 and both messages null.
      /// </summary>
      [DataMember]
      public bool resultat { get; set; }
      [DataMember]
      public string message { get; set; }
      [DataMember]
      public string messageTitre { get; set; }
      [DataMember]
      public int messageType { get; set; }


      /// <summary>
      /// Empty constructor
      /// </summary>
      public ResultatAvecInfos() { }

      /// <summary>
      /// Copy constructor
      /// </summary>
      /// <param name="resultatAvecInfos"></param>
      public ResultatAvecInfos(ResultatAvecInfos resultatAvecInfos)
      {
         // All four fields are copied; a null argument throws NullReferenceException.
         resultat = resultatAvecInfos.resultat;

         message = resultatAvecInfos.message;

         messageTitre = resultatAvecInfos.messageTitre;

         messageType = resultatAvecInfos.messageType;
      }
   }
}
