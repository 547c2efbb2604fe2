/*
 * Response payload wrapping a UniversCydeLiaRMobile list; the parameterless constructor chains to
 * the list constructor with a new empty list, so the property starts non-null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JalvoTix.Models;

namespace JalvoTix.Ws.Responses
{
	public class AisGetListeUniversCydeLia_Response
	{
		[DataMember]
		public List<UniversCydeLiaRMobile> universAisList {get;set;}

		public AisGetListeUniversCydeLia_Response(List<UniversCydeLiaRMobile> universAisList)
		{
			this.universAisList = universAisList;
		}

		public AisGetListeUniversCydeLia_Response() : this(new List<UniversCydeLiaRMobile>())
		{
		}
	}
}
