/*
 * Response payload with a single statut string, null until set or deserialized.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace JalvoTix.Ws.Responses
{
	[DataContract]
	public class AisGetCarteExistante_Response
	{
		[DataMember]
		public string statut {get;set;}

		public AisGetCarteExistante_Response ()
		{
		}
	}
}
