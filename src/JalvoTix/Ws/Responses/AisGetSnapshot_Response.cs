/*
 * Response payload wrapping a single AisSnapshot, null after the parameterless constructor and the
 * given instance, not a copy, after the other.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using JalvoTix.ModelsWebservices;

namespace JalvoTix.Ws.Responses
{
	[DataContract]
	public class AisGetSnapshot_Response
	{
		[DataMember]
		public AisSnapshot aisSnapshot { get; set; }

        public AisGetSnapshot_Response()
		{
		}

		public AisGetSnapshot_Response(AisSnapshot aisSnapshot)
		{
			this.aisSnapshot = aisSnapshot;
		}
	}
}
