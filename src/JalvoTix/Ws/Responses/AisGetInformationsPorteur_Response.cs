/*
 * Response payload wrapping one InformationsPorteur; unlike the request payloads, the constructor
 * stores the given instance itself rather than a copy.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using JalvoTix.ModelsWebservices;

namespace JalvoTix.Ws.Responses
{
	[DataContract]
	public class AisGetInformationsPorteur_Response
	{
		[DataMember]
		public InformationsPorteur informationsPorteur {get;set;}

        public AisGetInformationsPorteur_Response()
		{
		}

		public AisGetInformationsPorteur_Response(InformationsPorteur infosPorteur)
		{
			informationsPorteur = infosPorteur;
		}
	}
}
