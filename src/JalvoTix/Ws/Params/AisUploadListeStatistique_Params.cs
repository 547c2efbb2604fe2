/*
 * Request payload of an AppInfos, an auth string, nullable connexionCle and domaineCle, and a list
 * of Statistique entries; the four-argument constructor chains to the five-argument one with an
 * empty list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using JalvoTix.ModelsWebservices;

namespace JalvoTix.Ws.Params
{
	[DataContract]
	public class AisUploadListeStatistique_Params
	{
		[DataMember]
		public AppInfos appInfos { get; set; }

		[DataMember]
		public string auth { get; set; }

		[DataMember]
		public int? connexionCle { get; set; }

		[DataMember]
		public int? domaineCle {get;set;}

		[DataMember]
		public List<Statistique> statsList {get;set;}

		public AisUploadListeStatistique_Params ()
		{
		}

		/// <summary>
		/// The parameters connexion_cle and domaine_cle fill connexionCle and domaineCle; statsList
		/// keeps the caller's list itself, not a copy.
		/// </summary>
		public AisUploadListeStatistique_Params (AppInfos appInfos, string auth, int? connexion_cle, int? domaine_cle, List<Statistique> statsList)
		{
			this.appInfos = appInfos;
			this.auth = auth;
			this.connexionCle = connexion_cle;
			this.domaineCle = domaine_cle;
			this.statsList = statsList;
		}

		public AisUploadListeStatistique_Params (AppInfos appInfos, string auth, int? connexion_cle, int? domaine_cle)  : this(appInfos, auth, connexion_cle, domaine_cle, new List<Statistique> ())
		{
		}

	}
}
