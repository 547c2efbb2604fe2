/*
 * Serializable response that holds a list of IdCommand entries.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JalvoTix.ModelsWebservices;

namespace JalvoTix.Ws.Responses
{
	[DataContract]
	public class AisSynchro_Response
	{
		[DataMember]
		public List<IdCommand> idCommandList {get;set;}

		public AisSynchro_Response (List<IdCommand> idCommandList)
		{
			this.idCommandList = idCommandList;
		}

		/// <summary>
		/// Starts with an empty list, so callers can add commands to it without first checking for
		/// null.
		/// </summary>
		public AisSynchro_Response () : this(new List<IdCommand>())
		{
		}
	}
}
