/*
 * Response payload wrapping a SoldeCarteAis list; the parameterless constructor supplies an empty
 * list, while the other stores the given reference, so a null passed there stays null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using JalvoTix.ModelsWebservices;

namespace JalvoTix.Ws.Responses
{
	public class AisGetSoldesCarte_Response
	{
		[DataMember]
		public List<SoldeCarteAis> soldeAisList {get;set;}

		public AisGetSoldesCarte_Response (List<SoldeCarteAis> soldeAisList)
		{
			this.soldeAisList = soldeAisList;
		}

		public AisGetSoldesCarte_Response() : this(new List<SoldeCarteAis>())
		{
		}
	}
}
