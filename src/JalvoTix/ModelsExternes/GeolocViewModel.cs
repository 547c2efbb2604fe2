/*
 * Serializable record that ties a store and offer to latitude, longitude and altitude, plus a
 * univers key and label; all nine properties are data members, so all are serialized.
 */
using System.Runtime.Serialization;

namespace JalvoTix.ModelsExternes
{
    [DataContract]
    public class GeolocViewModel
    {
      [DataMember]
      public int Id { get; set; }

      [DataMember]
      public string Store { get; set; }

      [DataMember]
      public int OfferId { get; set; }

      [DataMember]
      public double Latitude { get; set; }

      [DataMember]
      public double Longitude { get; set; }

      [DataMember]
      public double Altitude { get; set; }

      [DataMember]
      public int UniversKey { get; set; }

      [DataMember]
      public string UniversWording { get; set; }

      [DataMember]
      public string TypeList { get; set; }
    }
}
