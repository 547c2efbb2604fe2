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
            return await Task.Run(() => {
            // Liste à retourner
                List<TransactionAis> t_lst = new List<TransactionAis>();
                return t_lst;
            });
        }

        public async Task<string> RC_GetCarteExistante(Nullable<int> domaineCle, string numeroCarte)
        {
            return await Task.Run(() => {
           			return (string)null;
			});
        }

        public async Task<int> RC_InformationCarte(Nullable<int> domaineCle, string numeroCarte, string mdp, InformationsPorteur informationsPorteur)
        {
            return await Task.Run(() => {
                return 0;
			});
        }

        public async Task<bool> RC_MdpPerdu(Nullable<int> domaineCle, string email)
        {
            return await Task.Run(() => {
            return false;
			});
        }

        public async Task<AisSnapshot> RC_GetSnapshot(Nullable<int> domaineCle)
        {
            return await Task.Run(() => {
				// Liste à retourner
                AisSnapshot lst = new AisSnapshot();
                return lst;
            });
        }
    }
}
