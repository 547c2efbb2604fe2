/*
 * Request payload of an AppInfos, a nullable domaineCle, the strings numeroCarte and mdp, and an
 * InformationsPorteur.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using JalvoTix.ModelsWebservices;

namespace JalvoTix.Ws.Params
{
	[DataContract]
	public class AisInformationCarte_Params
	{
		[DataMember]
		public AppInfos appInfos { get; set; }

		[DataMember]
		public int? domaineCle { get; set; }

		[DataMember]
		public string numeroCarte { get; set; }

		[DataMember]
		public string mdp { get; set; }

		[DataMember]
		public InformationsPorteur informationsPorteur { get; set; }

		public AisInformationCarte_Params ()
		{
		}

		public AisInformationCarte_Params (AppInfos appInfos, int? domaineCle, string numeroCarte, string mdp, InformationsPorteur informationsPorteur)
		{
			this.appInfos = appInfos;
			this.domaineCle = domaineCle;
			this.numeroCarte = numeroCarte;
			this.mdp = mdp;
			// Stores a copy made by the copy constructor, so later edits to the caller's object
			// don't change this payload; a null argument throws NullReferenceException there.
			this.informationsPorteur = new InformationsPorteur(informationsPorteur);
		}
	}
}
