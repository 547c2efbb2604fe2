/*
 * Request payload with an AppInfos, a nullable connexionCle, a connexionToken, a nullable
 * domaineCle and two strings, numeroLicence and numeroCarte, all null after the parameterless
 * constructor.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using JalvoTix.ModelsWebservices;

namespace JalvoTix.Ws.Params
{
	[DataContract]
	public class AisGetTransactions_Params
	{
		[DataMember]
		public AppInfos appInfos { get; set; }

		[DataMember]
		public int? connexionCle { get; set; }

		[DataMember]
		public string connexionToken { get; set; }

		[DataMember]
		public int? domaineCle { get; set; }

		[DataMember]
		public string numeroLicence { get; set; }

		[DataMember]
		public string numeroCarte { get; set; }

        public AisGetTransactions_Params()
		{
		}

		/// <summary>
		/// Argument order matters: numeroLicence comes before numeroCarte, and both are strings, so
		/// swapping them still compiles without error.
		/// </summary>
		public AisGetTransactions_Params(AppInfos appInfos, int? connexionCle, string connexionToken, int? domaineCle, string numeroLicence, string numeroCarte)
		{
			this.appInfos = appInfos;
			this.connexionCle = connexionCle;
			this.connexionToken = connexionToken;
			this.domaineCle = domaineCle;
			this.numeroLicence = numeroLicence;
			this.numeroCarte = numeroCarte;
		}
	}
}
