/*
 * Serializable response that carries a list of UniversCategorieAis records; the constructor keeps
 * the list it is given by reference, so a null argument stays null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JalvoTix.Models;

namespace JalvoTix.Ws.Responses
{
	[DataContract]
	public class AisGetListeUniversCategorie_Response
	{
		[DataMember]
		public List<UniversCategorieAis> universCategorieAisList {get;set;}

		public AisGetListeUniversCategorie_Response (List<UniversCategorieAis> universCategorieAisList)
		{
			this.universCategorieAisList = universCategorieAisList;
		}

		/// <summary>
		/// A response made with no argument holds an empty list, ready to be added to.
		/// </summary>
		public AisGetListeUniversCategorie_Response () : this(new List<UniversCategorieAis>())
		{
		}
	}
}
