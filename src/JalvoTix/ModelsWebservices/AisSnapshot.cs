/*
 * Data-contract record pairing domaineCle and langue with a uri and an int version.
 */
using System.Runtime.Serialization;

namespace JalvoTix.ModelsWebservices
{
   [DataContract]
   public class AisSnapshot
   {
      [DataMember]
      public int domaineCle { get; set; }
      [DataMember]
      public string langue { get; set; }
      [DataMember]
      public string uri { get; set; }
      [DataMember]
      public int version { get; set; }

      //---------------------------------------------------
      // Constructors
      //---------------------------------------------------
      public AisSnapshot() { }

      /// <summary>
      /// Copies the four members into a new instance; strings are immutable, so sharing them keeps
      /// the copy independent, and a null argument throws NullReferenceException.
      /// </summary>
      public AisSnapshot(AisSnapshot aisSnapshot)
      {
         langue = aisSnapshot.langue;
         domaineCle = aisSnapshot.domaineCle;
         uri = aisSnapshot.uri;
         version = aisSnapshot.version;
      }
   }
}
