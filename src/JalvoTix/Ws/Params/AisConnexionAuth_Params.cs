/*
 * Request payload of three serialized members: an AppInfos, a serial string and a token string,
 * filled by the constructor or by the property setters.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using JalvoTix.ModelsWebservices;

namespace JalvoTix.Ws.Params
{
	[DataContract]
	public class AisConnexionAuth_Params
	{
		[DataMember]
		public AppInfos appInfos { get; set; }

		[DataMember]
		public string serial { get; set; }

		[DataMember]
		public string token { get; set; }

        public AisConnexionAuth_Params()
		{
		}

		public AisConnexionAuth_Params(AppInfos appInfos, string serial, string token)
		{
			this.appInfos = appInfos;
			this.serial = serial;
			this.token = token;
		}
	}
}
