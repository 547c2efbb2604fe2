/*
 * Exposes public RC_ entry points that each await a matching _Async method of this partial class
 * and return its result unchanged. Every forward uses ConfigureAwait(false), so the rest of the
 * method does not resume on the caller's synchronization context, and any exception from the inner
 * task reaches the caller as is. A private row type for schema queries sits alongside these
 * forwards.
 */
#region Using Directives
using System;
using SQLite;
using System.Threading.Tasks;
using System.Collections.Generic;
using JalvoTix.Ws.Params;
using JalvoTix.ModelsWebservices;
#endregion


namespace JalvoTix.Db
{
    public partial class DBSqlite
    {
        private static Object instLocker = new Object();
        static object locker = new object();
        private class TableColumn
        {
            public int cid{ get; set;}
            public string name{ get; set;}
            public string type{ get; set;}
            public int notnull{ get; set;}
            public string dflt_value{ get; set; }
            public int pk{ get; set;}
        }
        public async Task<List<TransactionAis>> RC_GetTransactions(string numeroLicence, string numeroCarte)
        {
            return await GetTransactions_Async(numeroLicence, numeroCarte).ConfigureAwait(false);
        }

        /// <summary>
        /// A null domaineCle is passed through as is, with no default applied here.
        /// </summary>
        public async Task<string> RC_GetCarteExistante(Nullable<int> domaineCle, string numeroCarte)
        {
            return await GetCarteExistante_Async(domaineCle, numeroCarte).ConfigureAwait(false);
        }

        public async Task<int> RC_InformationCarte(Nullable<int> domaineCle, string numeroCarte, string mdp, InformationsPorteur informationsPorteur)
        {
            return await InformationCarte_Async(domaineCle, numeroCarte, mdp, informationsPorteur).ConfigureAwait(false);
        }

        public async Task<bool> RC_MdpPerdu(Nullable<int> domaineCle, string email)
        {
            return await MdpPerdu_Async(domaineCle, email).ConfigureAwait(false);
        }

        public async Task<AisSnapshot> RC_GetSnapshot(Nullable<int> domaineCle)
        {
            return await GetSnapshot_Async(domaineCle).ConfigureAwait(false);
        }
    }
}
