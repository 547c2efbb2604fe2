using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JalvoTix.Ws;
using JalvoTix.Models;
using JalvoTix.ModelsWebservices;

namespace JalvoTix.Db
{
    public partial class DBSqlite
    {
        /// <summary>
        /// Target schema version. DbUpdateSchemeIfNeeded steps the stored user_version up to this
        /// value, and the loop compares it with an int version.
        /// </summary>
        private const uint DBSchemeVersion = 1;

        /// <summary>
        /// Marked volatile so that the unlocked first check in CreateInstance sees an instance
        /// another thread has just published.
        /// </summary>
        private static volatile DBSqlite instance;

        /// <summary>
        /// Stays null until WsInit succeeds. WsClose sets it back to null, and WsIsConnected treats
        /// null as disconnected.
        /// </summary>
        private WSQuery wsQuery;
        /// <summary>
        /// Session values. WsDisconnect clears the key, the server token and the salt, but leaves
        /// connexionId and connexionTokenClient as they are.
        /// </summary>
        private int? connexionCle;
        private string connexionId;
        private string connexionTokenClient;
        private string connexionTokenServer;
        private string connexionSalt;

        private SQLiteConnection db { get; set; }
        private string path { get; set; }
        /// <summary>
        /// Set only by DbBeginTransaction and cleared by DbCommit, DbRollback and CloseInstance.
        /// DbRunInTransaction and the savepoint helpers leave it unchanged.
        /// </summary>
        public bool isInTransaction { get; private set; }
        public AppInfos appInfos { get; set; }
        public int? domaineCle { get; set; }

        private DBSqlite()
        {
            appInfos = null;
            connexionCle = null;
            connexionTokenClient = null;
            connexionTokenServer = null;
            connexionSalt = null;
        }

        /// <summary>
        /// Migration runs before the CreateTable calls, so it sees the tables as they were stored
        /// and can copy their rows. CreateTable then creates any table that is still missing.
        /// </summary>
        private DBSqlite(SQLiteConnection db, string path)
            : this()
        {
            this.db = db;
            this.path = path;

            this.isInTransaction = false;

            // Recuperation et mise a jour des parametre de la BDD
            for (var i = 0; i < 3; i++)
            {
                // Up to three attempts with a blocking 50 ms pause between them. If all three
                // fail, construction still goes on and creates the tables.
                if (DbUpdateSchemeIfNeeded())
                    break;
                else
                    Task.Delay(50).Wait();
            }

            // SQLite-net CreateTable creates the table when it is missing and adds columns that
            // the class declares but the table lacks. On a fresh file this builds the current
            // schema directly.
            db.CreateTable<Config>();
            db.CreateTable<Parametres>();
            db.CreateTable<ArticleCydelia>();
            db.CreateTable<ArticleCydeliaInfo>();
            db.CreateTable<ArticleCydeliaStats>();
            db.CreateTable<SocieteCydelia>();
            db.CreateTable<SocieteCydeliaInfo>();
            db.CreateTable<SocieteCydeliaStats>();
            db.CreateTable<Geolocalisation>();
            db.CreateTable<Metier>();
            db.CreateTable<Societe>();
            db.CreateTable<Coord>();
            db.CreateTable<CompteBancaire>();
            db.CreateTable<HeureOuverture>();
            db.CreateTable<Media>();
            db.CreateTable<MediaInfo>();
            db.CreateTable<CategorieCydeLia>();
            db.CreateTable<CategorieCydeLiaInfo>();
            db.CreateTable<UniversCydeLia>();
            db.CreateTable<UniversCydeLiaInfo>();
            db.CreateTable<Tables.L_ArticleCydelia_Media>();
            db.CreateTable<Tables.L_ArticleCydelia_CategorieCydeLia>();
            db.CreateTable<Tables.L_ArticleCydelia_UniversCydeLia>();
            db.CreateTable<Tables.L_SocieteCydelia_Media>();
            db.CreateTable<Tables.L_UniversCydeLia_Media>();
            db.CreateTable<Tables.L_UniversCydelia_CategorieCydeLia>();
        }

        /// <summary>
        /// Double-checked creation. The first check avoids taking instLocker once an instance
        /// exists. With force set to true, a new instance is built even when one exists, and the
        /// old reference is simply overwritten.
        /// </summary>
        public static DBSqlite CreateInstance(SQLiteConnection db, string path, bool force = false)
        {
            if (instance == null || force)
            {
                lock (instLocker)
                {
                    // Checked again inside the lock, so two threads that both passed the first
                    // check do not each build an instance.
                    if (instance == null || force)
                        instance = new DBSqlite(db, path);
                }
            }
            return instance;
        }

        /// <summary>
        /// Reads the reference under instLocker. The result is null before CreateInstance and after
        /// CloseInstance.
        /// </summary>
        public static DBSqlite GetInstance()
        {
            DBSqlite inst = null;

            lock (instLocker)
            {
                inst = instance;
            }

            return inst;
        }

        /// <summary>
        /// Order matters: drop the web service client, then clean (vacuum) while the connection is
        /// still open, then close it. This works on this object's fields but clears the static
        /// instance. It returns false only if an exception escapes, and DbClean catches its own
        /// errors.
        /// </summary>
        public bool CloseInstance(bool bCloseWs = true, bool bCloseDb = true, bool bCleanDb = true)
        {
            try
            {
                lock (instLocker)
                {
                    if (instance != null)
                    {
                        if (bCloseWs)
                            WsClose();
                        // bCloseDb is passed as the commit flag. An open transaction is committed
                        // only when the connection is about to close; otherwise DbClean skips the
                        // vacuum while the transaction is open.
                        if (bCleanDb && db != null)
                            DbClean(bCloseDb);
                        if (bCloseDb && db != null)
                        {
                            db.Close();
                            path = null;
                            isInTransaction = false;
                        }
                        instance = null;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// With bForceIfExist true, which is the default, an existing client is replaced. The host
        /// and port are used only when both are given; if either is missing, the parameterless
        /// WSQuery is built. A constructor failure makes this return false.
        /// </summary>
        public bool WsInit(bool bForceIfExist = true, String wsHost = null, int? wsPort = null)
        {
            try
            {
                if (wsQuery == null || bForceIfExist)
                {
                    try
                    {
                        if (wsHost != null && wsPort != null)
                            wsQuery = new WSQuery(wsHost, (int)wsPort);
                        else
                            wsQuery = new WSQuery();
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            // Reports whether a client exists after the call. This is true when an existing client
            // was kept without forcing.
            return wsQuery == null ? false : true;
        }

        /// <summary>
        /// Only drops the client reference. The session values stay set, yet WsIsConnected becomes
        /// false because wsQuery is null.
        /// </summary>
        public bool WsClose()
        {
            wsQuery = null;

            return wsQuery == null ? true : false;
        }

        /// <summary>
        /// Clears three of the session values and then reports success by checking that
        /// WsIsConnected now returns false.
        /// </summary>
        public bool WsDisconnect()
        {
            try
            {
                connexionCle = null;
                connexionTokenServer = null;
                connexionSalt = null;

                return WsIsConnected() ? false : true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// All four conditions must hold. An empty token or salt counts as not connected in the
        /// same way as null.
        /// </summary>
        public bool WsIsConnected()
        {
            try
            {
                return wsQuery != null
                    && connexionCle != null
                    && connexionTokenServer != null && connexionTokenServer.Length > 0
                    && connexionSalt != null && connexionSalt.Length > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #region Db SQLite
        /// <summary>
        /// The flag is set only after SQLite-net has begun the transaction, so a failed begin
        /// leaves isInTransaction false.
        /// </summary>
        public bool DbBeginTransaction()
        {
            try
            {
                db.BeginTransaction();
            }
            catch (Exception)
            {
                return false;
            }

            isInTransaction = true;

            return true;
        }

        /// <summary>
        /// If Commit throws, the flag stays true and the method returns false, so the caller still
        /// sees a transaction as open.
        /// </summary>
        public bool DbCommit()
        {
            try
            {
                db.Commit();
            }
            catch (Exception)
            {
                return false;
            }

            isInTransaction = false;

            return true;
        }

        /// <summary>
        /// As with DbCommit, the flag is cleared only when Rollback succeeds.
        /// </summary>
        public bool DbRollback()
        {
            try
            {
                db.Rollback();
            }
            catch (Exception)
            {
                return false;
            }

            isInTransaction = false;

            return true;
        }

        /// <summary>
        /// Rolls back to a named savepoint without touching isInTransaction, because the outer
        /// transaction is still open.
        /// </summary>
        public bool DbRollbackTo(string savepoint)
        {
            try
            {
                db.RollbackTo(savepoint);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Releases a named savepoint. Like DbRollbackTo, it leaves isInTransaction unchanged.
        /// </summary>
        public bool DbRelease(string savepoint)
        {
            try
            {
                db.Release(savepoint);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// SQLite-net commits the action or rolls it back itself. isInTransaction is not set, so
        /// DbIsInTransaction returns false while the action runs.
        /// </summary>
        public bool DbRunInTransaction(Action action)
        {
            try
            {
                db.RunInTransaction(action);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only success is reported. The savepoint name that SQLite-net generates is not passed
        /// back to the caller.
        /// </summary>
        public bool DbSaveTransactionPoint()
        {
            try
            {
                db.SaveTransactionPoint();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True only when both this class's flag and the connection agree. A transaction opened or
        /// closed outside DbBeginTransaction, DbCommit and DbRollback is therefore reported as no
        /// transaction.
        /// </summary>
        public bool DbIsInTransaction()
        {
            try
            {
                return isInTransaction && db.IsInTransaction;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns 0 after a vacuum, after a skipped vacuum, or after an error inside the lock,
        /// because those errors are swallowed. It returns -1 only when the outer block fails.
        /// </summary>
        private int DbClean(bool bCommitIfIsInTransaction = false)
        {
            int ret = 0;

            try
            {
                lock (locker)
                {
                    try
                    {
                        // SQLite refuses VACUUM inside a transaction. That is why the open
                        // transaction is committed first when asked, and the state is checked
                        // again before vacuuming.
                        if (DbIsInTransaction())
                            if (bCommitIfIsInTransaction)
                                DbCommit();

                        if (!DbIsInTransaction())
                        {
                            String sql = "vacuum; ";
                            ret = db.ExecuteScalar<int>(sql);
                        }
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception)
            {
                ret = -1;
            }

            return ret;
        }

        /// <summary>
        /// Reads the SQLite user_version header field, which is 0 in a newly created file.
        /// </summary>
        private int DbGetInternalVersion()
        {
            int version = db.ExecuteScalar<int>("pragma user_version;");

            return version;
        }

        private int DbSetInternalVersion(int version)
        {
            int ret = db.ExecuteScalar<int>("pragma user_version=" + version + ';');

            if (ret != 0)
                return -1;

            return version;
        }

        /// <summary>
        /// table_info returns one row per column and an empty list for a table that does not exist.
        /// That is how DbUpdateSchemeIfNeeded detects a fresh file. The result is null only if the
        /// query throws.
        /// </summary>
        private List<TableColumn> DbGetTableColumns(string tableName)
        {
            List<TableColumn> ret = null;

            try
            {
                string sql = "pragma table_info(" + tableName + "); ";

                ret = db.Query<TableColumn>(sql);
            }
            catch (Exception)
            {
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// Looks only at tables SQLite-net has mapped on this connection. Names are compared
        /// case-insensitively, and the last matching mapping wins.
        /// </summary>
        private TableMapping.Column[] DbGetTableColumns_Incomplete(string tableName)
        {
            TableMapping.Column[] ret = null;

            try
            {
                string tableNameNormalized = tableName.ToLower();

                foreach (TableMapping tm in db.TableMappings)
                {
                    if (tableNameNormalized.Equals(tm.TableName.ToLower()))
                        ret = tm.Columns;
                }
            }
            catch (Exception)
            {
                ret = null;
            }

            return ret;
        }

        /// <summary>
        /// The names are concatenated into the statement, so they must be plain SQL identifiers.
        /// Any error gives false.
        /// </summary>
        private bool DbRenameTable(string currentTableName, string newTableName)
        {
            bool ret = false;

            try
            {
                lock (locker)
                {
                    string sql = "alter table " + currentTableName + " rename to " + newTableName + ";";
                    db.ExecuteScalar<int>(sql);
                    ret = true;
                }
            }
            catch (Exception)
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Same rules as DbRenameTable: plain identifiers only, and any error gives false.
        /// </summary>
        private bool DbDropTable(string tableName)
        {
            bool ret = false;

            try
            {
                lock (locker)
                {
                    string sql = "drop table " + tableName + ";";
                    db.ExecuteScalar<int>(sql);
                    ret = true;
                }
            }
            catch (Exception)
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Rebuilds T's table so that its columns match the class while keeping its rows. It
        /// renames the stored table aside, creates a new table from T, copies matching or mapped
        /// columns with insert-select, optionally renames the result to realSrcTableName, and drops
        /// the old copy. It commits or rolls back only a transaction it opened itself.
        /// </summary>
        private bool DbManipulateColumns<T>(
                                            Dictionary<string, string> dicColumnsNamesToTransfer = null,
                                            CreateFlags createFlags = CreateFlags.None,
                                            string realSrcTableName = null,
                                            bool bAllowExpressionsInTransfers = false,
                                            bool bDoNotDeleteOldTable = false,
                                            string customOldTableExtension = null,
                                            bool bStartTransactionIfNotActive = true
                                           )
        {
            bool ret = false;

            try
            {
                // With no map, only columns whose names exist in both the old and the new table
                // are copied.
                if (dicColumnsNamesToTransfer == null)
                    dicColumnsNamesToTransfer = new Dictionary<string, string>();

                lock (locker)
                {
                    bool bTransactionStarted = false;

                    if (bStartTransactionIfNotActive)
                    {
                        // When a transaction is already open, for example from
                        // DbUpdateSchemeIfNeeded, the work joins it and the caller decides whether
                        // to commit or roll back.
                        if (!DbIsInTransaction() && DbBeginTransaction())
                            bTransactionStarted = true;
                    }

                    try
                    {
                        // The type's full name minus its namespace and the following dot; a type
                        // Foo in namespace A.B gives "Foo". This is the name the new table is read
                        // and written under.
                        string tableNameClass = typeof(T).FullName.Substring(typeof(T).Namespace.Length + 1);
                        string srcTableName = String.IsNullOrWhiteSpace(realSrcTableName) ? tableNameClass : realSrcTableName;

                        string tableNameOld = srcTableName;
                        // The default suffix is "_conv", so "Parametres" is moved aside as
                        // "Parametres_conv". The rename frees the name and avoids clashes between
                        // old and new indexes.
                        tableNameOld += string.IsNullOrEmpty(customOldTableExtension) ? "_conv" : customOldTableExtension;

                        // Rename first to temp name to free src table name and bypass new index versus old index collisions
                        if (!DbRenameTable(srcTableName, tableNameOld))
                            throw new Exception("DbRenameTable old table");

                        // Create the new named table if src is realy renamed, else use classic tableName
                        db.CreateTable<T>(createFlags);

                        // Column names are stored as dictionary keys for quick lookup, and the
                        // values are left null. These are the new table's columns.
                        List<TableColumn> listColumnsDst = DbGetTableColumns(tableNameClass);
                        Dictionary<string, string> dicColumnsDstNames = null;
                        if (listColumnsDst.Count > 0)
                        {
                            dicColumnsDstNames = new Dictionary<string, string>(listColumnsDst.Count);
                            for (int i = 0; i < listColumnsDst.Count; i++)
                                dicColumnsDstNames.Add(listColumnsDst[i].name, null);
                        }
                        // The same variable is reused to read the columns of the renamed old
                        // table.
                        listColumnsDst = DbGetTableColumns(tableNameOld);
                        Dictionary<string, string> dicColumnsSrcNames = null;
                        if (listColumnsDst.Count > 0)
                        {
                            dicColumnsSrcNames = new Dictionary<string, string>(listColumnsDst.Count);
                            for (int i = 0; i < listColumnsDst.Count; i++)
                                dicColumnsSrcNames.Add(listColumnsDst[i].name, null);
                        }

                        // Drops map entries that have a null key or value, map a column to itself,
                        // name a column the new table lacks, or (when expressions are not allowed)
                        // name a source the old table lacks. Removals are collected first because
                        // a dictionary cannot be changed while it is being enumerated. The
                        // caller's dictionary itself is pruned.
                        List<string> colsToRemove = new List<string>();
                        foreach (KeyValuePair<string, string> kvp in dicColumnsNamesToTransfer)
                        {
                            if (kvp.Key == null
                             || kvp.Value == null
                             || kvp.Key.Equals(kvp.Value, StringComparison.Ordinal)
                             || !dicColumnsDstNames.ContainsKey(kvp.Key)
                             || (!bAllowExpressionsInTransfers && !dicColumnsSrcNames.ContainsKey(kvp.Value))
                               )
                                if (kvp.Key != null)
                                    colsToRemove.Add(kvp.Key);
                        }

                        for (int i = 0; i < colsToRemove.Count; i++)
                            dicColumnsNamesToTransfer.Remove(colsToRemove[i]);
                        colsToRemove.Clear();

                        // Both lists are built in one loop, so target and source stay aligned.
                        // With new columns (a, nbLecturesTotal, dateCreation), old columns (a,
                        // nbLectures) and a map of nbLecturesTotal→nbLectures and dateCreation→1,
                        // the result is dst "a,nbLecturesTotal,dateCreation" and src "a,nbLectures
                        // as nbLecturesTotal,1 as dateCreation".
                        string sSqlColsNamesDst = "";
                        string sSqlColsNamesSrc = "";
                        // Precise insert fields names to copy into new from old table
                        foreach (KeyValuePair<string, string> kvp in dicColumnsDstNames)
                        {
                            bool exprTrSrc = dicColumnsNamesToTransfer.ContainsKey(kvp.Key);
                            if (dicColumnsSrcNames.ContainsKey(kvp.Key) || exprTrSrc)
                            {
                                if (sSqlColsNamesDst.Length > 0)
                                    sSqlColsNamesDst += ",";
                                if (sSqlColsNamesSrc.Length > 0)
                                    sSqlColsNamesSrc += ",";

                                // A mapped source or expression takes precedence over an old
                                // column with the same name.
                                if (exprTrSrc)
                                    sSqlColsNamesSrc += dicColumnsNamesToTransfer[kvp.Key] + " as ";

                                sSqlColsNamesSrc += kvp.Key;

                                sSqlColsNamesDst += kvp.Key;
                            }
                        }

                        // Copy all possible rows from old table to new one
                        String sql = "insert into " + tableNameClass + " (" + sSqlColsNamesDst + ")"
                                    + " select " + sSqlColsNamesSrc + " from " + tableNameOld + ";";

                        // Copies every row. New columns that have neither an old counterpart nor a
                        // mapping receive their column default.
                        db.ExecuteScalar<int>(sql);

                        // Rename the new table if needed
                        if (!String.IsNullOrWhiteSpace(realSrcTableName) && !realSrcTableName.Equals(tableNameClass))
                            if (!DbRenameTable(tableNameClass, realSrcTableName))
                                throw new Exception("DbRenameTable new table");

                        // Remove old table if not disabled
                        if (!bDoNotDeleteOldTable)
                            if (!DbDropTable(tableNameOld))
                                throw new Exception("DbDropTable old table");

                        if (bTransactionStarted)
                            DbCommit();
                    }
                    catch (Exception e)
                    {
                        // Rolls back only this method's own transaction, then rethrows to the
                        // outer catch, which returns false. A caller's transaction is left for the
                        // caller to roll back.
                        if (bTransactionStarted)
                            DbRollback();

                        throw e;
                    }
                }

                ret = true;
            }
            catch (Exception)
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Brings the file from its stored user_version up to DBSchemeVersion one step at a time.
        /// It runs inside a transaction, so the data changes and the new version number are
        /// committed or rolled back together. Any failure returns false, which the constructor uses
        /// to decide whether to retry.
        /// </summary>
        public bool DbUpdateSchemeIfNeeded(bool bCommitIfIsInTransaction = false)
        {
            try
            {
                lock (locker)
                {
                    bool bTransactionStarted = false;

                    try
                    {
                        if (!DbIsInTransaction() && DbBeginTransaction())
                            bTransactionStarted = true;

                        int dbVersion = -1;

                        try
                        {
                            // An exception from this call aborts the migration, and the method
                            // returns false.
                            GetConfig(0);    // for each new mobile connexion (or install)
                            dbVersion = DbGetInternalVersion();  // for each new client run

                            // Base neuve : les tables sont creees ensuite directement au schema courant
                            if (dbVersion == 0 && DbGetTableColumns("ArticleCydeliaStats").Count == 0)
                                dbVersion = DbSetInternalVersion((int)DBSchemeVersion);

                            // Dictionaire de nom de colonnes a transferer d'ancienne table vers nouvelle si besoin
                            // Clef : "nouveau nom de colonne"
                            // Valeur : "ancien nom de colonne (ou nouvelle expression)"

                            Dictionary<String, String> dicTrColumns = new Dictionary<String, String>();

                            // For a stored version of 0, case 0 raises dbVersion to 1 while saving
                            // it, and the loop's own increment then makes it 2, which ends the
                            // loop.
                            for (; dbVersion < DBSchemeVersion; dbVersion++)
                            {
                                switch (dbVersion)
                                {
                                    // Deux nouveaux champs en flottant pour stocker nombre de fois lu depuis le debut (ou synchro)
                                    case 0:

                                        // Carries read counts into nbLecturesTotal and fills the
                                        // new date columns with the constant 1 for existing rows.
                                        // Expressions must be allowed because "1" is not a column
                                        // name.
                                        dicTrColumns.Clear();

                                        dicTrColumns.Add("nbLecturesTotal", "nbLectures");
                                        dicTrColumns.Add("dateCreation", "1");
                                        dicTrColumns.Add("dateDerniereMaj", "1");
                                        dicTrColumns.Add("datePremiereLecture", "1");
                                        dicTrColumns.Add("dateDerniereLecture", "1");
                                        dicTrColumns.Add("dateTransmission", "1");

                                        bool bAllowExpressionsInTransfers = true;
                                        if (!DbManipulateColumns<ArticleCydeliaStats>(dicTrColumns, CreateFlags.None, null, bAllowExpressionsInTransfers))
                                            throw new Exception();

                                        // The same dictionary object is passed again after the
                                        // previous call has pruned it, so only entries that suited
                                        // the first stats table remain.
                                        if (!DbManipulateColumns<SocieteCydeliaStats>(dicTrColumns, CreateFlags.None, null, bAllowExpressionsInTransfers))
                                            throw new Exception();

                                        // With no map, Parametres keeps only the columns whose
                                        // names exist in both the old and new shapes.
                                        if (!DbManipulateColumns<Parametres>())
                                            throw new Exception();

                                        DbSetInternalVersion(++dbVersion);
                                        break;

                                    // Versions without a case change nothing and just advance the
                                    // loop.
                                    default:

                                        break;
                                }
                            }

                            if (bTransactionStarted)
                                DbCommit();

                            return true;
                        }
                        catch (Exception)
                        {
                            // The message built here is caught at once by the enclosing catch,
                            // which returns false, so callers see only the result.
                            if (bTransactionStarted)
                                DbRollback();

                            throw new Exception("Error while migrating base v" + dbVersion);
                        }
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion Db SQLite

        #region Private DbInsert
        /// <summary>
        /// Writes an article payload: the article row, its media, category and univers links,
        /// univers-media links, the info row, and a stats row keyed by the article. It runs under
        /// locker but without a transaction, so a failure part way through leaves earlier rows
        /// written and returns -1.
        /// </summary>
        private int ArticleCydeliaRMobile_Insert(ArticleCydeliaRMobileV1 articleAisR)
        {
            try
            {
                lock (locker)
                {
                    db.InsertOrReplace(articleAisR.articleCydelia);

                    // One link object is reused and refilled on each pass. Article 12 with media 7
                    // gives the id "12:7", so the same pair always produces the same id. Links
                    // already stored but absent from the payload are not removed.
                    Tables.L_ArticleCydelia_Media l_articleCydelia_media = new Tables.L_ArticleCydelia_Media();

                    for (int i = 0; i < articleAisR.media.Count; i++)
                    {
                        l_articleCydelia_media.articleCydelia_cle = articleAisR.articleCydelia.articleCydelia_cle;
                        l_articleCydelia_media.media_cle = articleAisR.media[i].media_cle;
                        l_articleCydelia_media.id = l_articleCydelia_media.articleCydelia_cle + ":" + l_articleCydelia_media.media_cle;

                        db.InsertOrReplace(l_articleCydelia_media);
                    }

                    Tables.L_ArticleCydelia_CategorieCydeLia l_articleCydelia_categorieCydeLia = new Tables.L_ArticleCydelia_CategorieCydeLia();

                    for (int i = 0; i < articleAisR.categorieCydeLia.Count; i++)
                    {
                        l_articleCydelia_categorieCydeLia.articleCydelia_cle = articleAisR.articleCydelia.articleCydelia_cle;
                        l_articleCydelia_categorieCydeLia.categorieCydeLia_cle = articleAisR.categorieCydeLia[i].categorieCydeLia_cle;
                        l_articleCydelia_categorieCydeLia.id = l_articleCydelia_categorieCydeLia.articleCydelia_cle + ":" + l_articleCydelia_categorieCydeLia.categorieCydeLia_cle;

                        db.InsertOrReplace(l_articleCydelia_categorieCydeLia);
                    }

                    Tables.L_ArticleCydelia_UniversCydeLia l_articleCydelia_universCydeLia = new Tables.L_ArticleCydelia_UniversCydeLia();
                    Tables.L_UniversCydeLia_Media l_universCydeLia_media = new Tables.L_UniversCydeLia_Media();

                    // Each univers in the payload also gives a univers-media link built from that
                    // univers's own media_cle.
                    for (int i = 0; i < articleAisR.universCydeLia.Count; i++)
                    {
                        l_articleCydelia_universCydeLia.articleCydelia_cle = articleAisR.articleCydelia.articleCydelia_cle;
                        l_articleCydelia_universCydeLia.universCydeLia_cle = articleAisR.universCydeLia[i].universCydeLia_cle;
                        l_articleCydelia_universCydeLia.id = l_articleCydelia_universCydeLia.articleCydelia_cle + ":" + l_articleCydelia_universCydeLia.universCydeLia_cle;

                        db.InsertOrReplace(l_articleCydelia_universCydeLia);

                        l_universCydeLia_media.universCydeLia_cle = articleAisR.universCydeLia[i].universCydeLia_cle;
                        l_universCydeLia_media.media_cle = articleAisR.universCydeLia[i].media_cle;
                        l_universCydeLia_media.id = l_universCydeLia_media.universCydeLia_cle + ":" + l_universCydeLia_media.media_cle;

                        db.InsertOrReplace(l_universCydeLia_media);
                    }

                    db.InsertOrReplace(articleAisR.articleCydeliaInfo);

                    ArticleCydeliaStats articleCydeliaStats = null;

                    try
                    {
                        string sql0 = "";
                        sql0 = "select * from ArticleCydeliaStats "
                            + "where articleCydeliaStats_cle=? ; ";

                        // On an empty result, indexing [0] throws. The catch turns that into null,
                        // which means "no stats yet".
                        articleCydeliaStats = db.Query<ArticleCydeliaStats>(sql0, articleAisR.articleCydelia.articleCydelia_cle)[0];
                    }
                    catch (Exception)
                    {
                        articleCydeliaStats = null;
                    }

                    // On first sync the stats row is created with PrepareCreation. Later syncs
                    // keep the stored row and apply PrepareUpdate before writing it.
                    if (articleCydeliaStats == null)
                    {
                        articleCydeliaStats = new ArticleCydeliaStats(articleAisR.articleCydelia.articleCydelia_cle);
                        articleCydeliaStats.PrepareCreation();
                    }
                    else
                    {
                        articleCydeliaStats.PrepareUpdate();
                        db.InsertOrReplace(articleCydeliaStats);
                    }

                    db.InsertOrReplace(articleCydeliaStats);
                }
            }
            catch (Exception)
            {
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// Writes a company payload and its nested company, bank account and their coordinates,
        /// then creates or updates its stats row in the same way as ArticleCydeliaRMobile_Insert.
        /// Unlike that method, it does not take locker. A null nested object stops the writes part
        /// way and returns -1.
        /// </summary>
        private int SocieteCydeliaRMobile_Insert(SocieteCydeliaRMobileV1 societeAisRM)
        {
            try
            {
                // The domain key is copied from the payload wrapper onto the row before it is
                // saved.
                societeAisRM.societeCydelia.domaine_cle = societeAisRM.domaine_cle;

                db.InsertOrReplace(societeAisRM.societeCydelia);
                db.InsertOrReplace(societeAisRM.geolocalisation);
                db.InsertOrReplace(societeAisRM.metier);

                Tables.L_SocieteCydelia_Media l_societeCydelia_media = new Tables.L_SocieteCydelia_Media();

                for (int i = 0; i < societeAisRM.media.Count; i++)
                {
                    l_societeCydelia_media.societeCydelia_cle = societeAisRM.societeCydelia.societeCydelia_cle;
                    l_societeCydelia_media.media_cle = societeAisRM.media[i].media_cle;
                    l_societeCydelia_media.id = l_societeCydelia_media.societeCydelia_cle + ":" + l_societeCydelia_media.media_cle;

                    db.InsertOrReplace(l_societeCydelia_media);
                }

                db.InsertOrReplace(societeAisRM.societe);
                db.InsertOrReplace(societeAisRM.societe.coord);
                db.InsertOrReplace(societeAisRM.societe.compteBancaire);
                db.InsertOrReplace(societeAisRM.societe.compteBancaire.coord);
                db.InsertOrReplace(societeAisRM.heureOuverture);
                db.InsertOrReplace(societeAisRM.societeCydeliaInfo);

                SocieteCydeliaStats societeCydeliaStats = null;

                try
                {
                    string sql0 = "";
                    sql0 = "select * from SocieteCydeliaStats "
                        + "where societeCydeliaStats_cle=? ; ";

                    // An empty result throws on [0] and is caught as "no stats row yet", so a new
                    // one is created below.
                    societeCydeliaStats = db.Query<SocieteCydeliaStats>(sql0, societeAisRM.societeCydelia.societeCydelia_cle)[0];
                }
                catch (Exception)
                {
                    societeCydeliaStats = null;
                }

                if (societeCydeliaStats == null)
                {
                    societeCydeliaStats = new SocieteCydeliaStats(societeAisRM.societeCydelia.societeCydelia_cle);
                    societeCydeliaStats.PrepareCreation();
                }
                else
                {
                    societeCydeliaStats.PrepareUpdate();
                    db.InsertOrReplace(societeCydeliaStats);
                }

                db.InsertOrReplace(societeCydeliaStats);
            }
            catch (Exception)
            {
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// Writes the category and then its info row. If the first write fails, the second is not
        /// attempted, and the result is -1.
        /// </summary>
        private int CategorieCydeLiaRMobile_Insert(CategorieCydeLiaRMobile categorieAisRM)
        {
            try
            {
                db.InsertOrReplace(categorieAisRM.categorieCydeLia);
                db.InsertOrReplace(categorieAisRM.categorieCydeLiaInfo);
            }
            catch (Exception)
            {
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// Same pattern for a univers and its info row.
        /// </summary>
        private int UniversCydeLiaRMobile_Insert(UniversCydeLiaRMobile universAisRM)
        {
            try
            {
                db.InsertOrReplace(universAisRM.universCydeLia);
                db.InsertOrReplace(universAisRM.universCydeLiaInfo);
            }
            catch (Exception)
            {
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// Same pattern for a media row and its info row.
        /// </summary>
        private int MediaRMobile_Insert(MediaRMobile mediaRM)
        {
            try
            {
                db.InsertOrReplace(mediaRM.media);
                db.InsertOrReplace(mediaRM.mediaInfo);
            }
            catch (Exception)
            {
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// Stores one univers-category link under locker, with id "universKey:categoryKey". The
        /// same pair is written again with the same id.
        /// </summary>
        private int UniversCategorieAis_Insert(UniversCategorieAis ucAis)
        {
            try
            {
                lock (locker)
                {
                    Tables.L_UniversCydelia_CategorieCydeLia l_universCydelia_categorieCydeLia = new Tables.L_UniversCydelia_CategorieCydeLia();
                    l_universCydelia_categorieCydeLia.universCydelia_cle = ucAis.universCydeLia_cle;
                    l_universCydelia_categorieCydeLia.categorieCydeLia_cle = ucAis.categorieCydeLia_cle;
                    l_universCydelia_categorieCydeLia.id = l_universCydelia_categorieCydeLia.universCydelia_cle
                        + ":" + l_universCydelia_categorieCydeLia.categorieCydeLia_cle;

                    db.InsertOrReplace(l_universCydelia_categorieCydeLia);
                }
            }
            catch (Exception)
            {
                return -1;
            }

            return 1;
        }

        /// <summary>
        /// Returns 1 on success and -1 if the write throws.
        /// </summary>
        private int Parametres_Insert(Parametres parametres)
        {
            try
            {
                db.InsertOrReplace(parametres);
            }
            catch (Exception)
            {
                return -1;
            }

            return 1;
        }

        private int Config_Insert(Config config)
        {
            try
            {
                db.InsertOrReplace(config);
            }
            catch (Exception)
            {
                return -1;
            }

            return 1;
        }
        #endregion Private DbInsert

        #region Private DbEmpty
        /// <summary>
        /// Deletes the univers-category links of every univers whose domaine_cle equals the
        /// argument, which is bound as a parameter. It returns 0 on success and -1 on failure, and
        /// link rows of other domains are kept.
        /// </summary>
        private int UniversCategorieAis_Empty(int domaine_cle, bool resetSequences = false)
        {
            int ret = 0;

            try
            {
                lock (locker)
                {
                    try
                    {
                        string sqlUniversCategorieAis = "delete from L_UniversCydelia_CategorieCydeLia "
                            + "where universCydelia_cle in (select universCydelia_cle from UniversCydeLia "
                            + "where UniversCydeLia.domaine_cle=?) ; ";

                        db.ExecuteScalar<int>(sqlUniversCategorieAis, domaine_cle);
                    }
                    catch (Exception) { ret = -1; }
                }
            }
            catch (Exception)
            {
                ret = -1;
            }

            return ret;
        }
        #endregion Private DbEmpty
    }
}
