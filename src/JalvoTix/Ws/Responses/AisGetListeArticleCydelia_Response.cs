/*
 * Serializable response that carries a list of ArticleCydeliaRMobileV1 records; the constructor
 * keeps the list it is given by reference and does not copy it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JalvoTix.Models;

namespace JalvoTix.Ws.Responses
{
	[DataContract]
	public class AisGetListeArticleCydelia_Response
	{
		[DataMember]
		public List<ArticleCydeliaRMobileV1> articleAisList {get;set;}

		public AisGetListeArticleCydelia_Response (List<ArticleCydeliaRMobileV1> articleAisList)
		{
			this.articleAisList = articleAisList;
		}

		/// <summary>
		/// A response made with no argument holds an empty list, not null.
		/// </summary>
		public AisGetListeArticleCydelia_Response () : this(new List<ArticleCydeliaRMobileV1>())
		{
		}
	}
}
