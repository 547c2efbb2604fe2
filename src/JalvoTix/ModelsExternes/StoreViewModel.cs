/*
 * Serializable store record for display, made of identity, text, address, media and two state
 * flags; every property is a DataMember, and no constructor or check sets defaults.
 */
using System.Runtime.Serialization;

namespace JalvoTix.ModelsExternes
{
    [DataContract]
    public class StoreViewModel
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int Picto { get; set; }

        [DataMember]
        public string Title { get; set; }

        /// <summary>
        /// Address1 to Address3 are independent strings with no format rule, and nothing here
        /// requires any of them to be set.
        /// </summary>
        [DataMember]
        public string Address1 { get; set; }

        [DataMember]
        public string Address2 { get; set; }

        [DataMember]
        public string Address3 { get; set; }

        [DataMember]
        public string PostalCode { get; set; }

        [DataMember]
        public string City { get; set; }

        [DataMember]
        public string Country { get; set; }

        [DataMember]
        public string Text { get; set; }

        [DataMember]
        public string UriMedia { get; set; }

        [DataMember]
        public bool bToRead { get; set; }

        [DataMember]
        public bool bFavorite { get; set; }
    }
}
