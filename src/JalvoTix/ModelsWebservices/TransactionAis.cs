/*
 * One transaction as a data contract: label, date and time as separate strings, amount, points and
 * balance, a percentage string, an article label with offer start and end dates, and the company
 * key and name.
 */
using System.Runtime.Serialization;

namespace JalvoTix.ModelsWebservices
{
   [DataContract]
   public class TransactionAis
   {
      [DataMember]
      public string libelleTransaction { get; set; }
      /// <summary>
      /// date and heure are plain strings, so no format is enforced here; whatever the service
      /// sends is kept as text.
      /// </summary>
      [DataMember]
      public string date { get; set; }
      [DataMember]
      public string heure { get; set; }
      [DataMember]
      public double montant { get; set; }
      [DataMember]
      public double points { get; set; }
      [DataMember]
      public double solde { get; set; }
      [DataMember]
      public string pourcentage { get; set; }
      [DataMember]
      public string libelleArticle { get; set; }
      [DataMember]
      public string dateDebutOffre { get; set; }
      [DataMember]
      public string dateFinOffre { get; set; }
      [DataMember]
      public int societeCydeliaCle { get; set; }
      [DataMember]
      public string nomSociete { get; set; }

      //---------------------------------------------------
      // Constructors + Copy constructor
      //---------------------------------------------------
      public TransactionAis() { }

      /// <summary>
      /// Copies all twelve properties one by one, so the new instance does not follow later changes
      /// to the source; a null argument throws NullReferenceException at the first read.
      /// </summary>
      public TransactionAis(TransactionAis transaction)
      {
         libelleTransaction = transaction.libelleTransaction;
         date = transaction.date;
         heure = transaction.heure;
         montant = transaction.montant;
         points = transaction.points;
         solde = transaction.solde;
         pourcentage = transaction.pourcentage;
         libelleArticle = transaction.libelleArticle;
         dateDebutOffre = transaction.dateDebutOffre;
         dateFinOffre = transaction.dateFinOffre;
         societeCydeliaCle = transaction.societeCydeliaCle;
         nomSociete = transaction.nomSociete;
      }
   }
}
