/*
 * Request payload of an AppInfos, an auth string and a nullable domaineCle; the parameterless
 * constructor leaves all three null, and the other stores each argument as given.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using JalvoTix.ModelsWebservices;

namespace JalvoTix.Ws.Params
{
	[DataContract]
	public class AisRegisterDevice_Params
	{
		[DataMember]
		public AppInfos appInfos { get; set; }

		[DataMember]
		public string auth { get; set; }

		[DataMember]
		public int? domaineCle {get;set;}

		public AisRegisterDevice_Params ()
		{
		}

		public AisRegisterDevice_Params (AppInfos appInfos, string auth, int? domaineCle)
		{
			this.appInfos = appInfos;
			this.auth = auth;
			this.domaineCle = domaineCle;
		}
	}
}
