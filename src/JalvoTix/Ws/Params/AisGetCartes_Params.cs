/*
 * Request payload pairing an AppInfos with a nullable connexionCle, a token string and a nullable
 * domaineCle; the parameterless constructor leaves all four null, while the other stores each
 * argument unchanged.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using JalvoTix.ModelsWebservices;

namespace JalvoTix.Ws.Params
{
	[DataContract]
	public class AisGetCartes_Params
	{
		[DataMember]
		public AppInfos appInfos { get; set; }

		[DataMember]
		public int? connexionCle { get; set; }

		[DataMember]
		public string token { get; set; }

		[DataMember]
		public int? domaineCle { get; set; }

        public AisGetCartes_Params()
		{
		}

		public AisGetCartes_Params(AppInfos appInfos, int? connexionCle, string token, int? domaineCle)
		{
			this.appInfos = appInfos;
			this.connexionCle = connexionCle;
			this.token = token;
			this.domaineCle = domaineCle;
		}
	}
}
