/*
 * Serializable pair of two integers, id and version, which both default to 0; AisSynchro_Params
 * carries a list of these.
 */
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace JalvoTix.ModelsWebservices
{
	[DataContract]
	public class P_IdVersion
	{
		[DataMember]
		public int id { get; set; }

		[DataMember]
		public int version { get; set; }

		public P_IdVersion()
		{
		}

		public P_IdVersion(int id, int version)
		{
			this.id = id;
			this.version = version;
		}
	}
}
