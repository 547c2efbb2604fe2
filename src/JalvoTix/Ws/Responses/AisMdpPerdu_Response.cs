/*
 * Response payload with a single boolean resultat, false after the parameterless constructor and
 * as given otherwise.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace JalvoTix.Ws.Responses
{
	[DataContract]
	public class AisMdpPerdu_Response
	{
		[DataMember]
		public bool resultat {get;set;}

		public AisMdpPerdu_Response ()
		{
		}

		public AisMdpPerdu_Response (bool resultat)
		{
			this.resultat = resultat;
		}
	}
}
