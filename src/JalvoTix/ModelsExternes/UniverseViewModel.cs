/*
 * Serializable universe record with id, name, media URI and a selection flag, none given a
 * default.
 */
using System.Runtime.Serialization;

namespace JalvoTix.ModelsExternes
{
    [DataContract]
    public class UniverseViewModel
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string UriMedia { get; set; }

        [DataMember]
        public bool IsSelected { get; set; }
    }
}
