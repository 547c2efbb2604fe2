/*
 * Request payload with an AppInfos, a nullable connexionCle, a connexionToken, a nullable
 * domaineCle, a nullable version, and an InformationsPorteur that is copied on construction.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using JalvoTix.ModelsWebservices;

namespace JalvoTix.Ws.Params
{
	[DataContract]
	public class AisSetInformationsPorteur_Params
	{
		[DataMember]
		public AppInfos appInfos { get; set; }

		/// <summary>
		/// A public field rather than a property; [DataMember] still includes it in serialization.
		/// </summary>
		[DataMember]
		public InformationsPorteur informationsPorteur;

		[DataMember]
		public int? connexionCle { get; set; }

		[DataMember]
		public string connexionToken { get; set; }

		[DataMember]
		public int? domaineCle { get; set;}

		[DataMember]
		public int? version { get; set; }

		public AisSetInformationsPorteur_Params()
		{
		}

		public AisSetInformationsPorteur_Params(AppInfos appInfos, int? connexionCle, string connexionToken, int? domaineCle, int? version, InformationsPorteur informationsPorteur)
		{
			this.appInfos = appInfos;
			this.connexionCle = connexionCle;
			this.connexionToken = connexionToken;
			this.domaineCle = domaineCle;
			this.version = version;
			// Copies the argument, so the payload doesn't depend on the caller's instance; null
			// throws NullReferenceException.
			this.informationsPorteur = new InformationsPorteur(informationsPorteur);
		}
	}
}
