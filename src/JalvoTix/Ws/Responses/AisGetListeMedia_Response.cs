/*
 * Response payload wrapping a MediaRMobile list, empty after the parameterless constructor and the
 * caller's own list reference after the other one.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using JalvoTix.Models;

namespace JalvoTix.Ws.Responses
{
	public class AisGetListeMedia_Response
	{
		[DataMember]
		public List<MediaRMobile> mediaList { get; set; }

		public AisGetListeMedia_Response(List<MediaRMobile> mediaList)
		{
			this.mediaList = mediaList;
		}

		public AisGetListeMedia_Response() : this(new List<MediaRMobile>())
		{
		}
	}
}
