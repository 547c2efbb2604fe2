/*
 * Exercises the holder side of the store against the local web service that the base class starts
 * for each test: device registration and token updates, login, holder details, cards, balances,
 * transactions, card status and card attachment, lost password and domain snapshots. xUnit builds
 * a new instance for every test, so each one starts with a fresh store and server and nothing
 * carries over. Holder queries return null without a login, so those tests call Connecter first.
 * Expected values come from the data file the server loads. The last two tests check that the RC_
 * names give the same results, and that missing login or fields give null, false or -1.
 */
using System.Linq;
using System.Threading.Tasks;
using JalvoTix.ModelsWebservices;
using JalvoTix.Ws;
using JalvoTix.Ws.Params;
using Xunit;
using static JalvoTix.Db.DBSqlite;

namespace JalvoTix.Tests
{
    public class PorteurTests : ServiceTests
    {
        /// <summary>
        /// Builds a holder with every address and contact field filled; when a free card is tied to
        /// it, its email becomes the new account's login.
        /// </summary>
        private static InformationsPorteur NouveauPorteur()
        {
            return new InformationsPorteur { genre = "Mme", nom = "Kerjean", prenom = "Gwen", adresse1 = "4 rue de l'Horloge", codePostal = "22100", ville = "Dinan", email = "gwen.kerjean@example.org" };
        }

        /// <summary>
        /// The constructor already called WsInit, and a second init to the same address still
        /// succeeds. Being initialised is not being connected: the flag turns on after a successful
        /// login and off after WsDisconnect.
        /// </summary>
        [Fact]
        public async Task ServiceLinkFollowsTheLogin()
        {
            Assert.True(dbs.WsInit(true, "127.0.0.1", port));
            Assert.False(dbs.WsIsConnected());
            Assert.True(Connecter());
            Assert.True(dbs.WsIsConnected());
            Assert.True(dbs.WsDisconnect());
            Assert.False(dbs.WsIsConnected());
            // Once disconnected, the holder query gives null and does not reuse the earlier
            // session.
            Assert.Null(await dbs.InformationsPorteurGet());
        }

        [Fact]
        public async Task SetupDeviceKeepsTheServiceUid()
        {
            Assert.True(await dbs.SetupDevice(false));
            // The server's device table holds exactly one entry after setup, and its uid must be
            // the one kept both in appInfos and in the persisted settings.
            string uid = Assert.Single(server.appareils.Keys);
            Assert.Equal(uid, dbs.appInfos.uid);
            Assert.Equal(uid, dbs.GetParametres().parametres.uid);
        }

        [Fact]
        public async Task UpdateDeviceKeepsTheNotificationsToken()
        {
            Assert.True(await dbs.SetupDevice(false));
            // The token is the only non-null value passed with the Notifications flag. It must
            // land verbatim both in local settings and in the server's entry for this uid.
            Assert.True(await dbs.UpdateDeviceCtl(RC_UpdateDevice_Flags.Notifications, "fcm:tok/1+2", null, null, null, null));
            Assert.Equal("fcm:tok/1+2", dbs.GetParametres().parametres.notificationsToken);
            Assert.Equal("fcm:tok/1+2", server.appareils[dbs.appInfos.uid]);

            // With a uid the server does not know, the update is refused and the local token keeps
            // its earlier value.
            dbs.appInfos.uid = "inconnu";
            Assert.False(await dbs.UpdateDeviceCtl(RC_UpdateDevice_Flags.Notifications, "autre", null, null, null, null));
            Assert.Equal("fcm:tok/1+2", dbs.GetParametres().parametres.notificationsToken);
        }

        [Fact]
        public async Task LoginChecksThePassword()
        {
            Assert.True(await dbs.ConnexionConnect());
            // As in Connecter, ConnexionConnect runs before ConnexionLogin. A wrong password
            // returns false and leaves the link disconnected.
            Assert.False(await dbs.ConnexionLogin(LOGIN, "Kouign@mann", DOMAINE));
            Assert.False(dbs.WsIsConnected());
            Assert.True(await dbs.ConnexionLogin(LOGIN, PASSW, DOMAINE));

            // the same parameters sent twice reach the service unchanged
            var ws = new WSQuery("127.0.0.1", port);
            // Repeats the two-step handshake by hand: AisConnexionAuth yields the session id that
            // the login parameters carry.
            var session = await ws.AisConnexionAuth(new AisConnexionAuth_Params { appInfos = dbs.appInfos });
            var p = new AisConnexion_Params(dbs.appInfos, session.idSession, LOGIN, PASSW, DOMAINE);
            Assert.NotEmpty((await ws.AisConnexion(p)).token);
            Assert.NotEmpty((await ws.AisConnexion(p)).token);
            Assert.Equal(LOGIN, p.login);
        }

        [Fact]
        public async Task HolderDetailsAreReadAndWritten()
        {
            Connecter();
            var porteur = await dbs.InformationsPorteurGet();
            Assert.Equal("Le Goff", porteur.nom);
            // The logged-in holder's email equals the login used to connect.
            Assert.Equal(LOGIN, porteur.email);

            porteur.ville = "L'Hermitage";
            porteur.adresse1 = "2 place de l'Eglise";
            // The result object's resultat flag reports success, and the edited object itself
            // keeps its new city.
            var resultat = await dbs.InformationsPorteurSet(porteur);
            Assert.True(resultat.resultat);
            Assert.Equal("L'Hermitage", porteur.ville);

            // A fresh read confirms the server stored both changed fields.
            var relu = await dbs.InformationsPorteurGet();
            Assert.Equal("L'Hermitage", relu.ville);
            Assert.Equal("2 place de l'Eglise", relu.adresse1);
        }

        [Fact]
        public async Task TheHolderCards()
        {
            Connecter();
            // Assert.Single fails if the holder has zero cards or more than one.
            var carte = Assert.Single(await dbs.GetCartesAis_Async());
            Assert.Equal(CARTE, carte.numeroCarte);
            Assert.Equal("2028-06-30", carte.dateFinValidite);
        }

        [Fact]
        public async Task ACardBalances()
        {
            Connecter();
            var soldes = await dbs.GetSoldesCarteAis_Async(CARTE);
            // Each balance is joined as merchant:balance:licence, so one ordered comparison checks
            // all three fields and the order in which the licences come back.
            Assert.Equal(new[] { "Le Fournil Breton:12.5:LIC-41", "Cine Celtic:30:LIC-43" }, soldes.Select(s => s.enseigne + ":" + s.soldeCarte + ":" + s.numeroLicence));
        }

        [Fact]
        public async Task ACardTransactionsUnderALicence()
        {
            Connecter();
            var transactions = await dbs.GetTransactions_Async("LIC-41", CARTE);
            // Only transactions under the given licence come back, in the order shown. The card's
            // other licence has exactly one.
            Assert.Equal(new[] { 8.4, 4.1 }, transactions.Select(t => t.montant));
            Assert.Equal("Le Fournil Breton", transactions[0].nomSociete);
            Assert.Single(await dbs.GetTransactions_Async("LIC-43", CARTE));
        }

        [Fact]
        public async Task CardStatusTellsUnknownFreeAndTaken()
        {
            // Each status is awaited through .Result inside Select, so the three strings follow
            // the input order: unknown number, free card, attached card.
            var statuts = new[] { "1234", CARTE_LIBRE, CARTE }.Select(n => dbs.GetCarteExistante_Async(DOMAINE, n).Result).ToList();
            Assert.Equal(new[] { "INCONNUE", "LIBRE", "ATTRIBUEE" }, statuts);
            // A null domain yields null rather than a status string.
            Assert.Null(await dbs.GetCarteExistante_Async(null, CARTE));
        }

        [Fact]
        public async Task AFreeCardIsTiedToANewHolder()
        {
            var porteur = NouveauPorteur();
            // On success, attaching the free card returns a key above 1002. The card then reads as
            // attached.
            int connexionCle = await dbs.InformationCarte_Async(DOMAINE, CARTE_LIBRE, "Ty Gwen+22", porteur);
            Assert.True(connexionCle > 1002);
            Assert.Equal("ATTRIBUEE", await dbs.GetCarteExistante_Async(DOMAINE, CARTE_LIBRE));

            // The new account logs in with the holder's email and the chosen password and sees
            // just that card.
            Assert.True(Connecter(porteur.email, "Ty Gwen+22"));
            Assert.Equal(CARTE_LIBRE, Assert.Single(await dbs.GetCartesAis_Async()).numeroCarte);
            // An already attached card returns 0, which differs from the -1 returned when the
            // password is missing.
            Assert.Equal(0, await dbs.InformationCarte_Async(DOMAINE, CARTE, "x", NouveauPorteur()));
        }

        [Fact]
        public async Task LostPasswordKnowsTheEmails()
        {
            // Succeeds for an email known in the domain and fails for an unknown one.
            Assert.True(await dbs.MdpPerdu_Async(DOMAINE, "yann.morvan@example.org"));
            Assert.False(await dbs.MdpPerdu_Async(DOMAINE, "personne@example.org"));
        }

        [Fact]
        public async Task ADomainSnapshot()
        {
            var snapshot = await dbs.GetSnapshot_Async(DOMAINE);
            Assert.Equal(3, snapshot.version);
            Assert.Equal("https://media.loyalty.example/snapshots/12-v3.zip", snapshot.uri);
            // Snapshots are looked up per domain; a domain number with no snapshot gives null.
            Assert.Null(await dbs.GetSnapshot_Async(99));
        }

        [Fact]
        public async Task SecondNamesReachTheSameResults()
        {
            // Runs the whole flow through the RC_ names in call order: register, token update with
            // all flags, auth handshake and login, then holder read and write, cards, balances,
            // transactions, status, attachment, lost password and snapshot. Each is checked
            // against the same data as the tests above.
            Assert.True(await dbs.RC_RegisterDevice());
            Assert.True(await dbs.RC_UpdateDevice(RC_UpdateDevice_Flags.All, "tok"));
            Assert.Equal("tok", dbs.GetParametres().parametres.notificationsToken);
            Assert.True(await dbs.RC_ConnexionAuth());
            Assert.True(await dbs.RC_Connexion(LOGIN, PASSW, DOMAINE));
            var porteur = await dbs.RC_GetInformationsPorteur();
            Assert.Equal("Ana", porteur.prenom);
            porteur.ville = "Vitre";
            Assert.True((await dbs.RC_SetInformationsPorteur(porteur)).resultat);
            Assert.Equal("Vitre", (await dbs.InformationsPorteurGet()).ville);
            Assert.Equal(CARTE, Assert.Single(await dbs.RC_GetCartes()).numeroCarte);
            Assert.Equal(2, (await dbs.RC_GetSoldesCarte(CARTE)).Count);
            Assert.Equal(2, (await dbs.RC_GetTransactions("LIC-41", CARTE)).Count);
            Assert.Equal("LIBRE", await dbs.RC_GetCarteExistante(DOMAINE, CARTE_LIBRE));
            Assert.True(await dbs.RC_InformationCarte(DOMAINE, CARTE_LIBRE, "mdp", NouveauPorteur()) > 1002);
            Assert.True(await dbs.RC_MdpPerdu(DOMAINE, "gwen.kerjean@example.org"));
            Assert.Equal(3, (await dbs.RC_GetSnapshot(DOMAINE)).version);
        }

        [Fact]
        public async Task CallsCheckLoginAndRequiredFields()
        {
            // With no login, holder reads and writes give null.
            Assert.Null(await dbs.InformationsPorteurGet());
            Assert.Null(await dbs.GetCartesAis_Async());
            Assert.Null(await dbs.InformationsPorteurSet(NouveauPorteur()));

            // With appInfos holding only the OS, device setup fails and nothing is registered on
            // the server.
            dbs.appInfos = new AppInfos { os = "linux" };
            Assert.False(await dbs.SetupDevice(false));
            Assert.Empty(server.appareils);

            // A missing email gives false and a missing password gives -1, and the refused
            // attachment leaves the card free.
            Assert.False(await dbs.MdpPerdu_Async(DOMAINE, null));
            Assert.Equal(-1, await dbs.InformationCarte_Async(DOMAINE, CARTE_LIBRE, null, NouveauPorteur()));
            Assert.Equal("LIBRE", await dbs.GetCarteExistante_Async(DOMAINE, CARTE_LIBRE));
            Connecter();
            // Even when logged in, a null licence gives null.
            Assert.Null(await dbs.GetTransactions_Async(null, CARTE));
        }
    }
}
