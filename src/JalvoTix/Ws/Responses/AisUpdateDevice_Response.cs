/*
 * Response payload with one uid string, shaped like AisRegisterDevice_Response.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace JalvoTix.Ws.Responses
{
	[DataContract]
	public class AisUpdateDevice_Response
	{
		[DataMember]
		public string uid {get;set;}

		public AisUpdateDevice_Response ()
		{
		}
	}
}
