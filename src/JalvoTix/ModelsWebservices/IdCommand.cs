/*
 * Serializable pair of an integer id and a string cmd, set through the constructor or one property
 * at a time.
 */
using System.Net.Http;
using System.Runtime.Serialization;

namespace JalvoTix.ModelsWebservices
{
	[DataContract]
	public class IdCommand
	{
		[DataMember]
		public int id { get; set; }

		[DataMember]
		public string cmd { get; set; }

		public IdCommand()
		{
		}

		public IdCommand(int id, string cmd)
		{
			this.id = id;
			this.cmd = cmd;
		}
	}
}
