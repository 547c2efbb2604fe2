/*
 * Response payload wrapping a single ResultatAvecInfos, null after the parameterless constructor
 * and the passed instance itself after the other one.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using JalvoTix.ModelsWebservices;

namespace JalvoTix.Ws.Responses
{
	[DataContract]
	public class AisSetInformationsPorteur_Response
	{
		[DataMember]
		public ResultatAvecInfos resultatAvecInfos { get; set; }

		public AisSetInformationsPorteur_Response()
		{

		}

		public AisSetInformationsPorteur_Response(ResultatAvecInfos resultatAvecInfos)
		{
			this.resultatAvecInfos = resultatAvecInfos;
		}
	}
}
