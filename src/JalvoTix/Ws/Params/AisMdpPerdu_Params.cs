/*
 * Request payload of an AppInfos, a nullable domaineCle and an email string, set as given by the
 * three-argument constructor; nothing here validates the email.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using JalvoTix.ModelsWebservices;

namespace JalvoTix.Ws.Params
{
	[DataContract]
	public class AisMdpPerdu_Params
	{
		[DataMember]
		public AppInfos appInfos { get; set; }

		[DataMember]
		public int? domaineCle { get; set; }

		[DataMember]
		public string email { get; set; }

		public AisMdpPerdu_Params ()
		{
		}

		public AisMdpPerdu_Params (AppInfos appInfos, int? domaineCle, string email)
		{
			this.appInfos = appInfos;
			this.domaineCle = domaineCle;
			this.email = email;
		}
	}
}
