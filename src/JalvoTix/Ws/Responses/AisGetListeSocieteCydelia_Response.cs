/*
 * Serializable response that carries a list of SocieteCydeliaRMobileV1 records; the constructor
 * keeps the list it is given by reference and does not copy it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JalvoTix.Models;

namespace JalvoTix.Ws.Responses
{
	[DataContract]
	public class AisGetListeSocieteCydelia_Response
	{
		[DataMember]
		public List<SocieteCydeliaRMobileV1> societeAisList {get;set;}

		public AisGetListeSocieteCydelia_Response (List<SocieteCydeliaRMobileV1> societeAisList)
		{
			this.societeAisList = societeAisList;
		}

		/// <summary>
		/// A response made with no argument holds an empty list, not null.
		/// </summary>
		public AisGetListeSocieteCydelia_Response () : this(new List<SocieteCydeliaRMobileV1>())
		{
		}
	}
}
