/*
 * Serializable offer record for display; all properties are DataMember and none has a default, so
 * ints start at 0, strings at null and both flags at false.
 */
using System.Runtime.Serialization;

namespace JalvoTix.ModelsExternes
{
    [DataContract]
    public class OfferViewModel
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int Picto { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Summary { get; set; }

        [DataMember]
        public string Text { get; set; }

        [DataMember]
        public int Type { get; set; }

        [DataMember]
        public string UriMedia { get; set; }

        /// <summary>
        /// StoreId and the Store string are set separately, and nothing here keeps them in step.
        /// </summary>
        [DataMember]
        public int StoreId { get; set; }

        [DataMember]
        public string Store { get; set; }

        [DataMember]
        public bool bToRead { get; set; }

        [DataMember]
        public bool bFavorite { get; set; }
    }
}
