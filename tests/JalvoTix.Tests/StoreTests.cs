/*
 * Tests the local SQLite store without the web service: creating and reopening a file, upgrading
 * an older schema, transactions and savepoints, and settings rows. DBSqlite keeps one current
 * instance, reachable through GetInstance, so Dispose closes whichever instance is open and
 * deletes the temp file. The assembly attribute turns off parallel runs so that tests do not share
 * that instance.
 */
using System;
using System.IO;
using JalvoTix.Db;
using JalvoTix.Models;
using SQLite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JalvoTix.Tests
{
    public class StoreTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own file name, so every test starts with no file.
        /// </summary>
        private string path = Path.Combine(Path.GetTempPath(), "jalvotix-" + Guid.NewGuid().ToString("N") + ".db");

        private DBSqlite Open()
        {
            return DBSqlite.CreateInstance(new SQLiteConnection(path), path, true);
        }

        public void Dispose()
        {
            // GetInstance is null when a test already closed the store itself, hence the null
            // check.
            DBSqlite.GetInstance()?.CloseInstance();
            File.Delete(path);
        }

        [Fact]
        public void OpenCreatesTablesAndReopenKeepsData()
        {
            var conn = new SQLiteConnection(path);
            var dbs = DBSqlite.CreateInstance(conn, path, true);
            Assert.Same(dbs, DBSqlite.GetInstance());
            Assert.NotEmpty(conn.GetTableInfo("ArticleCydeliaStats"));
            Assert.NotEmpty(conn.GetTableInfo("L_UniversCydelia_CategorieCydeLia"));
            // A new file gets the current tables and user_version 1.
            Assert.Equal(1, conn.ExecuteScalar<int>("pragma user_version;"));

            var p = new Parametres { login = "ana@example.org", notificationsToken = "tok" };
            // The last-connection date is set through a method and read back as text in yyyy-MM-dd
            // HH:mm:ss form.
            p.SetDateDerniereConnexion(new DateTime(2026, 1, 2, 3, 4, 5));
            Assert.True(dbs.SetParametres(p));
            conn.Insert(new ArticleCydeliaStats(7) { nbLecturesTotal = 5, bALire = true });

            Assert.True(dbs.CloseInstance());
            Assert.Null(DBSqlite.GetInstance());

            // A second raw connection reads rows directly while the reopened store reads settings.
            // It is closed here because Dispose closes only the store.
            var conn2 = new SQLiteConnection(path);
            var dbs2 = Open();
            var p2 = dbs2.GetParametres().parametres;
            Assert.Equal("ana@example.org", p2.login);
            Assert.Equal("2026-01-02 03:04:05", p2.dateDerniereConnexion);
            Assert.Equal(5, conn2.Find<ArticleCydeliaStats>(7).nbLecturesTotal);
            conn2.Close();
        }

        [Fact]
        public void OpenMigratesAnOldStore()
        {
            var old = new SQLiteConnection(path);
            // Builds the older layout: no user_version, nbLectures where the current row class has
            // nbLecturesTotal, and a settings table holding only a login.
            old.Execute("create table ArticleCydeliaStats (articleCydeliaStats_cle integer primary key, nbLectures integer, bALire integer, bFavori integer, bATransmettre integer);");
            old.Execute("create table SocieteCydeliaStats (societeCydeliaStats_cle integer primary key, nbLectures integer, bALire integer, bFavori integer, bATransmettre integer);");
            old.Execute("create table Parametres (parametres_cle integer primary key, login varchar);");
            old.Execute("insert into ArticleCydeliaStats values (3, 4, 1, 0, 0);");
            old.Execute("insert into Parametres values (0, 'old@example.org');");
            old.Close();

            var conn = new SQLiteConnection(path);
            // Opening migrates the file: the version becomes 1, the old read count moves into
            // nbLecturesTotal, the row gets datePremiereLecture 1, and the stored login survives.
            var dbs = DBSqlite.CreateInstance(conn, path, true);

            Assert.Equal(1, conn.ExecuteScalar<int>("pragma user_version;"));
            var stats = conn.Find<ArticleCydeliaStats>(3);
            Assert.Equal(4, stats.nbLecturesTotal);
            Assert.Equal(1u, stats.datePremiereLecture);
            Assert.Equal("old@example.org", dbs.GetParametres().parametres.login);
        }

        [Fact]
        public void TransactionsCommitAndRollBack()
        {
            var conn = new SQLiteConnection(path);
            var dbs = DBSqlite.CreateInstance(conn, path, true);

            Assert.True(dbs.DbBeginTransaction());
            Assert.True(dbs.DbIsInTransaction());
            dbs.SetConfig(new Config { config_cle = 3, langue = "fr" });
            Assert.True(dbs.DbRollback());
            Assert.False(dbs.DbIsInTransaction());
            // After a rollback the row is absent. GetConfig then gives an empty config whose
            // bddSchemaVersion is -1, not null.
            Assert.Equal(-1, dbs.GetConfig(3).config.bddSchemaVersion);

            Assert.True(dbs.DbBeginTransaction());
            dbs.SetConfig(new Config { config_cle = 4, langue = "de" });
            // A point saved inside the store's own transaction does not stop the whole transaction
            // from committing.
            Assert.True(dbs.DbSaveTransactionPoint());
            Assert.True(dbs.DbCommit());
            Assert.Equal("de", dbs.GetConfig(4).config.langue);

            // Savepoints named by the caller's connection
            Assert.True(dbs.DbBeginTransaction());
            dbs.SetConfig(new Config { config_cle = 6, langue = "es" });
            // Savepoint names come from the raw connection. Rolling back to the first point undoes
            // only row 7, and a released name cannot be released a second time.
            string point = conn.SaveTransactionPoint();
            dbs.SetConfig(new Config { config_cle = 7, langue = "pt" });
            Assert.True(dbs.DbRollbackTo(point));
            point = conn.SaveTransactionPoint();
            dbs.SetConfig(new Config { config_cle = 8, langue = "nl" });
            Assert.True(dbs.DbRelease(point));
            Assert.False(dbs.DbRelease(point));
            Assert.True(dbs.DbCommit());
            Assert.Equal("es", dbs.GetConfig(6).config.langue);
            Assert.Equal(-1, dbs.GetConfig(7).config.bddSchemaVersion);
            Assert.Equal("nl", dbs.GetConfig(8).config.langue);

            // DbRunInTransaction returns true when the action completes and false when it throws,
            // instead of rethrowing.
            Assert.True(dbs.DbRunInTransaction(() => dbs.SetConfig(new Config { config_cle = 5, langue = "it" })));
            Assert.Equal("it", dbs.GetConfig(5).config.langue);
            Assert.False(dbs.DbRunInTransaction(() => throw new InvalidOperationException()));
        }

        [Fact]
        public void SettingsRoundTripAndAbsentKeyIsEmpty()
        {
            var dbs = Open();

            Assert.True(dbs.SetParametres(new Parametres { parametres_cle = 2, login = "bob", bAutoConnect = true }));
            var p = dbs.GetParametres(2).parametres;
            Assert.Equal("bob", p.login);
            Assert.True(p.bAutoConnect);

            // A missing key gives a non-null Parametres with default fields, so callers need no
            // null check.
            var absent = dbs.GetParametres(9).parametres;
            Assert.NotNull(absent);
            Assert.Null(absent.login);
            Assert.Equal(0, absent.parametres_cle);

            Assert.True(dbs.SetConfig(new Config { config_cle = 1, bddSchemaVersion = 1, langue = "fr" }));
            Assert.Equal(1, dbs.GetConfig(1).config.bddSchemaVersion);
            // Config behaves the same way: its empty default carries bddSchemaVersion -1.
            Assert.Equal(-1, dbs.GetConfig(8).config.bddSchemaVersion);
        }
    }
}
