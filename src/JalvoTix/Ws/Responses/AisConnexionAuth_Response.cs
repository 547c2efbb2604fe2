/*
 * Response payload holding two strings, idSession and salt, both null until set or deserialized.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace JalvoTix.Ws.Responses
{
	[DataContract]
	public class AisConnexionAuth_Response
	{
		[DataMember]
		public string idSession { get; set; }

		[DataMember]
		public string salt { get; set; }

		public AisConnexionAuth_Response()
		{
		}
	}
}
