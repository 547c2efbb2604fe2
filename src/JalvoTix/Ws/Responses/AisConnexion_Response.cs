/*
 * Response payload of a token string and two non-nullable integers, connexionCle and domaineCle,
 * which default to 0.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace JalvoTix.Ws.Responses
{
	[DataContract]
	public class AisConnexion_Response
	{
		[DataMember]
		public int connexionCle { get; set; }

		[DataMember]
		public string token { get; set; }

		[DataMember]
		public int domaineCle { get; set; }

		public AisConnexion_Response()
		{
		}
	}
}
