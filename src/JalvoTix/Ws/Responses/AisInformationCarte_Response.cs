/*
 * Response payload with one integer connexionCle, which is 0 until set or deserialized.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace JalvoTix.Ws.Responses
{
	[DataContract]
	public class AisInformationCarte_Response
	{
		[DataMember]
		public int connexionCle { get; set; }

        public AisInformationCarte_Response()
		{
		}
	}
}
