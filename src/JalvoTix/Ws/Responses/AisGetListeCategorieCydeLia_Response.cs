/*
 * Response payload wrapping a list of CategorieCydeLiaRMobile; the parameterless constructor
 * passes an empty list to the other, which stores the given list reference unchanged.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using JalvoTix.Models;

namespace JalvoTix.Ws.Responses
{
	public class AisGetListeCategorieCydeLia_Response
	{
		[DataMember]
		public List<CategorieCydeLiaRMobile> categorieAisList {get;set;}

		public AisGetListeCategorieCydeLia_Response(List<CategorieCydeLiaRMobile> categorieAisList)
		{
			this.categorieAisList = categorieAisList;
		}

		public AisGetListeCategorieCydeLia_Response() : this(new List<CategorieCydeLiaRMobile>())
		{
		}
	}
}
