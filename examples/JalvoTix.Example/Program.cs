/*
 * Runs the JalvoTix library the way a mobile app would. It reads optional connection arguments and
 * opens a local SQLite file in the working directory. It records the app details and domain, then
 * connects, logs in and synchronises through the web service. It prints offers, stores, counters,
 * and cards with their balances, and the finally block closes the database instance on every exit
 * path.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using JalvoTix.Db;
using JalvoTix.ModelsWebservices;
using SQLite;

namespace JalvoTix.Example
{
    /// <summary>
    /// Exemple : utilise JalvoTix comme une application mobile.
    /// Arguments : hote port login motDePasse domaine
    /// </summary>
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            // Arguments are positional, and each missing one falls back to its default; a
            // non-numeric port or domain makes int.Parse throw before the database is opened.
            string wsHost = args.Length > 0 ? args[0] : "127.0.0.1";
            int wsPort = args.Length > 1 ? int.Parse(args[1]) : 8080;
            string login = args.Length > 2 ? args[2] : "ana.legoff@example.org";
            string passw = args.Length > 3 ? args[3] : "Kouign@mann+1";
            int domaine = args.Length > 4 ? int.Parse(args[4]) : 12;

            string path = Path.Combine(Directory.GetCurrentDirectory(), "jalvotix-example.db");
            DBSqlite dbs = DBSqlite.CreateInstance(new SQLiteConnection(path), path);
            dbs.appInfos = AppInfos.CreateInstance(new AppInfos { os = "linux", osVersion = Environment.OSVersion.Version.ToString(), appli = "JalvoTix.Example", appliVersion = "1.0", appliBuild = "1", language = "fr" });
            // The domain is stored on the instance here and also passed again to login and
            // synchronisation below.
            dbs.domaineCle = domaine;

            try
            {
                dbs.WsInit(true, wsHost, wsPort);
                await dbs.SetupDevice(false);

                // Login runs only if the connection succeeds; either failure returns exit code 1,
                // and finally still closes the database.
                if (!await dbs.ConnexionConnect() || !await dbs.ConnexionLogin(login, passw, domaine))
                {
                    Console.WriteLine("Connexion refusee pour " + login);
                    return 1;
                }

                // The result is cast to SynchroFlags so it prints through the enum's text form
                // rather than as a raw number.
                var etats = (DBSqlite.SynchroFlags)await dbs.RC_Synchronisation(0, domaine, 0, DBSqlite.SynchroFlags.Tous, true);
                Console.WriteLine("Synchronisation : " + etats);

                Console.WriteLine("Offres :");
                foreach (var offre in dbs.GetListeOfferViewModel().lstOfferViewModel)
                    Console.WriteLine("  " + offre.Title + " (" + offre.Store + ")");

                Console.WriteLine("Magasins :");
                foreach (var magasin in dbs.GetListeStoreViewModel().lstStoreViewModel)
                    Console.WriteLine("  " + magasin.Title + ", " + magasin.City);

                var compteurs = dbs.GetCompteursGeneraux();
                Console.WriteLine("A lire : " + compteurs.nbOffres + " offres, " + compteurs.nbSocietes + " magasins, " + compteurs.nbActualites + " actualites, " + compteurs.nbSorties + " sorties");

                Console.WriteLine("Cartes :");
                foreach (var carte in await dbs.GetCartesAis_Async())
                {
                    Console.WriteLine("  " + carte.numeroCarte + " (fin " + carte.dateFinValidite + ")");
                    // Balances are fetched one card at a time, awaiting each card before the next.
                    foreach (var solde in await dbs.GetSoldesCarteAis_Async(carte.numeroCarte))
                        Console.WriteLine("    " + solde.enseigne + " " + solde.application + " : " + solde.soldeCarte);
                }

                return 0;
            }
            finally
            {
                // Runs after success, refusal or any exception from the web service calls.
                dbs.CloseInstance();
            }
        }
    }
}
