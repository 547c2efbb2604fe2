/*
 * Response payload wrapping a CarteAis list; the parameterless constructor chains with a new empty
 * list, so the list starts empty rather than null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using JalvoTix.ModelsWebservices;

namespace JalvoTix.Ws.Responses
{
	[DataContract]
	public class AisGetCartes_Response
	{
		[DataMember]
		public List<CarteAis> carteAisList {get;set;}

		public AisGetCartes_Response (List<CarteAis> carteAisList)
		{
			this.carteAisList = carteAisList;
		}

		public AisGetCartes_Response () : this(new List<CarteAis>())
		{
		}
	}
}
