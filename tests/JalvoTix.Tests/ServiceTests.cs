/*
 * Per-test fixture for the service tests. It picks a free loopback port, starts the local web
 * service there with data.json from the test output directory, opens a new SQLite store in a
 * uniquely named temp file and points its web-service link at that port. Dispose closes the store,
 * stops the server and deletes the file. The constants are the domain, account and cards present
 * in that data file.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using JalvoTix.Db;
using JalvoTix.ModelsWebservices;
using JalvoTix.Stubs;
using SQLite;

namespace JalvoTix.Tests
{
    /// <summary>
    /// Base des tests qui passent par le service : le stand-in demarre sur un port libre avec data.json,
    /// et un store neuf est ouvert comme le fait une application.
    /// </summary>
    public abstract class ServiceTests : IDisposable
    {
        protected const int DOMAINE = 12;
        protected const string LOGIN = "ana.legoff@example.org";
        protected const string PASSW = "Kouign@mann+1";
        protected const string CARTE = "2900000000017";
        protected const string CARTE_LIBRE = "2900000000031";

        protected LoyaltyWsServer server;
        protected DBSqlite dbs;
        protected int port;
        private string path = Path.Combine(Path.GetTempPath(), "jalvotix-" + Guid.NewGuid().ToString("N") + ".db");

        protected ServiceTests()
        {
            // Listening on port 0 lets the OS choose a free port; it is read back and released so
            // the server can bind it.
            var libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            port = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            server = LoyaltyWsServer.Start(port, Path.Combine(AppContext.BaseDirectory, "data.json"));

            dbs = DBSqlite.CreateInstance(new SQLiteConnection(path), path, true);
            dbs.appInfos = AppInfos.CreateInstance(new AppInfos { os = "linux", osVersion = "6.1", appli = "JalvoTix.Tests", appliVersion = "1.0", appliBuild = "1", language = "fr" }, true);
            dbs.WsInit(true, "127.0.0.1", port);
        }

        protected bool Connecter(string login = LOGIN, string passw = PASSW)
        {
            // Blocks on both calls. Because && short-circuits, the login runs only if the connect
            // step succeeded.
            return dbs.ConnexionConnect().Result && dbs.ConnexionLogin(login, passw, DOMAINE).Result;
        }

        public void Dispose()
        {
            // The store is closed before its file is deleted.
            dbs.CloseInstance();
            server.Stop();
            File.Delete(path);
        }
    }
}
