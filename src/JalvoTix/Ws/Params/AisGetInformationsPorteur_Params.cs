/*
 * Request payload with an AppInfos, a nullable connexionCle, a connexionToken string and a
 * nullable domaineCle, each stored as given.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using JalvoTix.ModelsWebservices;

namespace JalvoTix.Ws.Params
{
	[DataContract]
	public class AisGetInformationsPorteur_Params
	{
		[DataMember]
		public AppInfos appInfos { get; set; }

		[DataMember]
		public int? connexionCle { get; set; }

		/// <summary>
		/// Serialized under the name connexionToken, not token as in AisGetCartes_Params and
		/// AisGetSoldesCarte_Params.
		/// </summary>
		[DataMember]
		public string connexionToken { get; set; }

		[DataMember]
		public int? domaineCle { get; set;}

		public AisGetInformationsPorteur_Params()
		{
		}
		public AisGetInformationsPorteur_Params(AppInfos appInfos, int? connexionCle, string connexionToken, int? domaineCle)
		{
			this.appInfos = appInfos;
			this.connexionCle = connexionCle;
			this.connexionToken = connexionToken;
			this.domaineCle = domaineCle;
		}
	}
}
