/*
 * Request payload holding an AppInfos, a nullable domaineCle and a numeroCarte string, all set as
 * given by the three-argument constructor or left null by the empty one.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using JalvoTix.ModelsWebservices;

namespace JalvoTix.Ws.Params
{
	public class AisGetCarteExistante_Params
	{
		[DataMember]
		public AppInfos appInfos { get; set; }

		[DataMember]
		public int? domaineCle {get;set;}

		[DataMember]
		public string numeroCarte {get;set;}

		public AisGetCarteExistante_Params ()
		{
		}

		public AisGetCarteExistante_Params (AppInfos appInfos, int? domaineCle, string numeroCarte)
		{
			this.appInfos = appInfos;
			this.domaineCle = domaineCle;
			this.numeroCarte = numeroCarte;
		}
	}
}
