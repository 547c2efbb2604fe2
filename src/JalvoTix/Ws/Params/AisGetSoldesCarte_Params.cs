/*
 * Request payload combining an AppInfos, a nullable connexionCle, a token, a nullable domaineCle
 * and a numeroCarte string; the five-argument constructor copies each argument straight into the
 * matching property.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using JalvoTix.ModelsWebservices;

namespace JalvoTix.Ws.Params
{
	[DataContract]
	public class AisGetSoldesCarte_Params
	{
		[DataMember]
		public AppInfos appInfos { get; set; }

		[DataMember]
		public int? connexionCle { get; set; }

		[DataMember]
		public string token { get; set; }

		[DataMember]
		public int? domaineCle { get; set; }

		/// <summary>
		/// Kept as text; nothing here checks its format or length.
		/// </summary>
		[DataMember]
		public string numeroCarte { get; set; }

		public AisGetSoldesCarte_Params ()
		{
		}
		public AisGetSoldesCarte_Params (AppInfos appInfos, int? connexionCle, string token, int? domaineCle, string numeroCarte)
		{
			this.appInfos = appInfos;
			this.connexionCle = connexionCle;
			this.token = token;
			this.domaineCle = domaineCle;
			this.numeroCarte = numeroCarte;
		}
	}
}
