/*
 * Request payload that combines an AppInfos with a session id, a login, a passw and a nullable
 * domaineCle; each constructor argument is stored as given.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using JalvoTix.ModelsWebservices;

namespace JalvoTix.Ws.Params
{
	[DataContract]
	public class AisConnexion_Params
	{
		[DataMember]
		public AppInfos appInfos { get; set; }

		[DataMember]
		public String idSession { get; set; }

		[DataMember]
		public String login { get; set; }

		[DataMember]
		public String passw { get; set; }

		/// <summary>
		/// Nullable, so it can be left unset instead of being forced to 0.
		/// </summary>
		[DataMember]
		public int? domaineCle { get; set; }

        public AisConnexion_Params()
		{
		}

		public AisConnexion_Params(AppInfos appInfos, string idSession, string login, string passw, int? domaineCle)
		{
			this.appInfos = appInfos;
			this.idSession = idSession;
			this.login = login;
			this.passw = passw;
			this.domaineCle = domaineCle;
		}
	}
}
