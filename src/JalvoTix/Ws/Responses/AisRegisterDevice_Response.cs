/*
 * Response payload with one uid string, null until set or deserialized.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace JalvoTix.Ws.Responses
{
	[DataContract]
	public class AisRegisterDevice_Response
	{
		[DataMember]
		public string uid {get;set;}

		public AisRegisterDevice_Response ()
		{
		}
	}
}
