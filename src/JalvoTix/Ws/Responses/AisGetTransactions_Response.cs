/*
 * Response payload wrapping a TransactionAis list; the parameterless constructor chains with an
 * empty list, and the other keeps the caller's list reference, so later changes to that list
 * appear here.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using JalvoTix.ModelsWebservices;

namespace JalvoTix.Ws.Responses
{
	[DataContract]
	public class AisGetTransactions_Response
	{
		[DataMember]
		public List<TransactionAis> transactionList { get; set; }

		public AisGetTransactions_Response(List<TransactionAis> transactionList)
		{
			this.transactionList = transactionList;
		}

		public AisGetTransactions_Response() : this(new List<TransactionAis>())
		{
		}
	}
}
