/*
 * Data contract wrapping a single integer count, nb, so a number can be serialized as an object;
 * the second constructor presets it.
 */
using System.Runtime.Serialization;

namespace JalvoTix.ModelsWebservices
{
   [DataContract]
   public class Compteur
   {
      [DataMember]
      public int nb { get; set; }

      //---------------------------------------------------
      // Constructors
      //---------------------------------------------------
      public Compteur() { }

      public Compteur(int nb)
      {
         this.nb = nb;
      }
   }
}
