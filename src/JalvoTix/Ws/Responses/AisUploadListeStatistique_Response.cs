/*
 * Response payload with one integer nb, which is 0 until set or deserialized.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace JalvoTix.Ws.Responses
{
	[DataContract]
	public class AisUploadListeStatistique_Response
	{
		[DataMember]
		public int nb {get;set;}

		public AisUploadListeStatistique_Response ()
		{
		}
	}
}
