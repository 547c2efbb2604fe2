/*
 * Request payload of an AppInfos, a nullable connexion_cle and a list of integer ids; the first
 * two constructors start idList empty, while the third keeps the caller's list itself, not a copy.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using JalvoTix.ModelsWebservices;

namespace JalvoTix.Ws.Params
{
	[DataContract]
	public class AisGetListe_Params
	{
		[DataMember]
		public AppInfos appInfos { get; set; }

		[DataMember]
		public int? connexion_cle { get; set; }

		[DataMember]
		public List<int> idList { get; set; }

        public AisGetListe_Params()
		{
			// Starts at 0 here rather than null.
			connexion_cle = 0;
			idList = new List<int>();
		}

		public AisGetListe_Params(AppInfos appInfos, int? connexion_cle)
		{
			this.appInfos = appInfos;
			this.connexion_cle = connexion_cle;
			idList = new List<int>();
		}

		public AisGetListe_Params(AppInfos appInfos, int? connexion_cle, List<int> idList)
		{
			this.appInfos = appInfos;
			this.connexion_cle = connexion_cle;
			this.idList = idList;
		}
	}
}
