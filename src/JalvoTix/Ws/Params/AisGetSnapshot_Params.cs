/*
 * Request payload of an AppInfos and a nullable domaineCle, both null after the parameterless
 * constructor and set as given by the other.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using JalvoTix.ModelsWebservices;

namespace JalvoTix.Ws.Params
{
	public class AisGetSnapshot_Params
	{
		[DataMember]
		public AppInfos appInfos { get; set; }

		[DataMember]
		public int? domaineCle { get; set; }

        public AisGetSnapshot_Params()
		{
		}

		public AisGetSnapshot_Params(AppInfos appInfos, int? domaineCle)
		{
			this.appInfos = appInfos;
			this.domaineCle = domaineCle;
		}
	}
}
