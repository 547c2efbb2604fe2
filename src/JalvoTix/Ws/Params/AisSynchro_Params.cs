/*
 * Request payload of an AppInfos, an auth string, nullable connexion_cle and domaine_cle, and a
 * list of P_IdVersion entries; the four-argument constructor delegates to the five-argument one
 * with a new empty list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using JalvoTix.ModelsWebservices;

namespace JalvoTix.Ws.Params
{
	[DataContract]
	public class AisSynchro_Params
	{
		[DataMember]
		public AppInfos appInfos { get; set; }

		[DataMember]
		public string auth { get; set; }

		/// <summary>
		/// Serialized as connexion_cle and domaine_cle, with underscores, unlike the camel-case
		/// names that most of the other payloads use.
		/// </summary>
		[DataMember]
		public int? connexion_cle { get; set; }

		[DataMember]
		public int? domaine_cle { get; set; }

		[DataMember]
		public List<P_IdVersion> idVersionList { get; set; }

		public AisSynchro_Params()
		{
		}

		public AisSynchro_Params(AppInfos appInfos, string auth, int? connexion_cle, int? domaine_cle, List<P_IdVersion> idVersionList)
		{
			this.appInfos = appInfos;
			this.auth = auth;
			this.connexion_cle = connexion_cle;
			this.domaine_cle = domaine_cle;
			this.idVersionList = idVersionList;
		}

		public AisSynchro_Params(AppInfos appInfos, string auth, int? connexion_cle, int? domaine_cle)
			: this(appInfos, auth, connexion_cle, domaine_cle, new List<P_IdVersion>())
		{
		}
	}
}
