// Stand-in for the loyalty web service: a small replacement that answers WSQuery's calls on 127.0.0.1
// from the data of a JSON file, with the library's own Params, Responses and Models classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
using JalvoTix.Models;
using JalvoTix.ModelsWebservices;
using JalvoTix.Ws.Params;
using JalvoTix.Ws.Responses;

namespace JalvoTix.Stubs
{
    public class LoyaltyWsServer
    {
        const string WS_PATH = "/loyalty/rest/cydeliamobile/";

        private HttpListener listener;
        private object locker = new object();

        private Dictionary<string, string> sessions = new Dictionary<string, string>();     // idSession -> salt
        private Dictionary<int, string> jetons = new Dictionary<int, string>();             // connexionCle -> token
        public Dictionary<string, string> appareils { get; private set; } = new Dictionary<string, string>();    // uid -> notificationsToken

        public LoyaltyWsDonnees donnees { get; private set; }
        public List<Statistique> statistiques { get; private set; }
        public int port { get; private set; }

        private LoyaltyWsServer(LoyaltyWsDonnees donnees, int port)
        {
            this.donnees = donnees;
            this.port = port;
            statistiques = new List<Statistique>();
        }

        /// <summary>
        /// Demarre le serveur sur 127.0.0.1:port avec les donnees du fichier JSON.
        /// </summary>
        public static LoyaltyWsServer Start(int port, string cheminDonnees)
        {
            var server = new LoyaltyWsServer(LoyaltyWsDonnees.Charger(cheminDonnees), port);

            server.listener = new HttpListener();
            server.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.listener.Start();

            Task.Run(server.Boucle);

            return server;
        }

        public void Stop()
        {
            try
            {
                listener.Stop();
                listener.Close();
            }
            catch (Exception) { }
        }

        private async Task Boucle()
        {
            while (listener.IsListening)
            {
                HttpListenerContext contexte;
                try
                {
                    contexte = await listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Repondre(contexte));
            }
        }

        private void Repondre(HttpListenerContext contexte)
        {
            HttpStatusCode code = HttpStatusCode.OK;
            object reponse = null;

            try
            {
                string chemin = contexte.Request.Url.AbsolutePath;
                if (!chemin.StartsWith(WS_PATH))
                    throw new RefusException(HttpStatusCode.NotFound);

                string[] morceaux = chemin.Substring(WS_PATH.Length).Split('/');

                lock (locker)
                {
                    if (contexte.Request.HttpMethod == "POST")
                        reponse = TraiterPost(morceaux[0], LireCorps(contexte.Request));
                    else
                        reponse = TraiterGet(morceaux[0], morceaux.Skip(1).Select(int.Parse).ToArray());
                }
            }
            catch (RefusException e)
            {
                code = e.code;
            }
            catch (Exception)
            {
                code = HttpStatusCode.BadRequest;
            }

            try
            {
                contexte.Response.StatusCode = (int)code;
                if (code == HttpStatusCode.OK)
                {
                    contexte.Response.ContentType = "application/json";
                    contexte.Response.AddHeader("Content-Encoding", "gzip");
                    using (var zip = new GZipStream(contexte.Response.OutputStream, CompressionMode.Compress, true))
                    {
                        new DataContractJsonSerializer(reponse.GetType()).WriteObject(zip, reponse);
                    }
                }
                contexte.Response.Close();
            }
            catch (Exception) { }
        }

        private static string LireCorps(HttpListenerRequest requete)
        {
            Stream stream = requete.InputStream;
            if ("gzip".Equals(requete.Headers["Content-Encoding"]))
                stream = new GZipStream(stream, CompressionMode.Decompress);
            else if ("deflate".Equals(requete.Headers["Content-Encoding"]))
                stream = new DeflateStream(stream, CompressionMode.Decompress);

            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                string corps = reader.ReadToEnd();
                return corps.StartsWith("param=") ? corps.Substring("param=".Length) : corps;
            }
        }

        /// <summary>
        /// Lit le JSON des parametres, puis defait l'echappement que WSQuery.UriseContent fait sur les chaines.
        /// </summary>
        private static T Lire<T>(string json)
        {
            T p = (T)new DataContractJsonSerializer(typeof(T)).ReadObject(new MemoryStream(Encoding.UTF8.GetBytes(json)));
            Desuriser(p);
            return p;
        }

        private static void Desuriser(object o)
        {
            if (o == null)
                return;

            foreach (var champ in o.GetType().GetTypeInfo().DeclaredFields)
            {
                if (champ.IsStatic)
                    continue;
                if (champ.FieldType == typeof(string) && champ.GetValue(o) != null)
                    champ.SetValue(o, Uri.UnescapeDataString((string)champ.GetValue(o)));
                else if (champ.FieldType.IsClass && champ.FieldType.FullName.StartsWith("JalvoTix."))
                    Desuriser(champ.GetValue(o));
            }
        }

        #region GET
        private object TraiterGet(string nom, int[] args)
        {
            switch (nom)
            {
                case "articleDetail":
                    var article = donnees.articles.FirstOrDefault(a => a.articleCydelia.articleCydelia_cle == args[0]);
                    if (article == null)
                        throw new RefusException(HttpStatusCode.NotFound);
                    return VersArticleResponse(article);

                case "article":
                    return donnees.articles.Where(a => a.articleCydelia.societeCydelia_cle == args[0]).Select(VersArticleResponse).ToArray();

                case "actualite":
                    var actualites = donnees.articles
                        .Where(a => a.articleCydelia.domaine_cle == args[0] && a.articleCydelia.type == 0)
                        .OrderByDescending(a => a.articleCydelia.dateCreation);
                    if (args.Length == 1)
                        return actualites.Count();
                    return actualites.Skip(args[2]).Take(args[1]).Select(VersArticleResponse).ToArray();

                case "groupeprofilsocietebydomainecle":
                    if (!donnees.snapshots.Any(s => s.domaineCle == args[0]))
                        return new GroupeProfilSociete_Response[0];
                    return donnees.groupesProfilSociete.ToArray();
            }

            throw new RefusException(HttpStatusCode.NotFound);
        }

        private static Article_Response VersArticleResponse(ArticleCydeliaRMobileV1 a)
        {
            var r = new Article_Response();
            r.articleCydelia = a.articleCydelia;
            r.media = a.media;
            r.categorieCydeLia = a.categorieCydeLia;
            r.universCydeLia = a.universCydeLia;
            return r;
        }
        #endregion GET

        #region POST
        private object TraiterPost(string nom, string json)
        {
            switch (nom)
            {
                case "AisSynchroArticles":
                {
                    var p = Lire<AisSynchro_Params>(json);
                    return Comparer(p.idVersionList, donnees.articles.Where(a => a.articleCydelia.domaine_cle == p.domaine_cle)
                        .Select(a => new P_IdVersion(a.articleCydelia.articleCydelia_cle, a.articleCydeliaInfo.version)));
                }
                case "AisSynchroSocietes":
                {
                    var p = Lire<AisSynchro_Params>(json);
                    return Comparer(p.idVersionList, donnees.societes.Where(s => s.domaine_cle == p.domaine_cle)
                        .Select(s => new P_IdVersion(s.societeCydelia.societeCydelia_cle, s.societeCydeliaInfo.version)));
                }
                case "AisSynchroCategories":
                    return Comparer(Lire<AisSynchro_Params>(json).idVersionList, donnees.categories
                        .Select(c => new P_IdVersion(c.categorieCydeLia.categorieCydeLia_cle, c.categorieCydeLiaInfo.version)));
                case "AisSynchroUnivers":
                {
                    var p = Lire<AisSynchro_Params>(json);
                    return Comparer(p.idVersionList, donnees.univers.Where(u => u.universCydeLia.domaine_cle == p.domaine_cle)
                        .Select(u => new P_IdVersion(u.universCydeLia.universCydeLia_cle, u.universCydeLiaInfo.version)));
                }
                case "AisSynchroMedias":
                    return Comparer(Lire<AisSynchro_Params>(json).idVersionList, donnees.medias
                        .Select(m => new P_IdVersion(m.media.media_cle, m.mediaInfo.version)));

                case "AisGetListeArticleCydeliaV1":
                {
                    var ids = Lire<AisGetListe_Params>(json).idList;
                    return new AisGetListeArticleCydelia_Response(donnees.articles.Where(a => ids.Contains(a.articleCydelia.articleCydelia_cle)).ToList());
                }
                case "AisGetListeSocieteCydeliaV1":
                {
                    var ids = Lire<AisGetListe_Params>(json).idList;
                    return new AisGetListeSocieteCydelia_Response(donnees.societes.Where(s => ids.Contains(s.societeCydelia.societeCydelia_cle)).ToList());
                }
                case "AisGetListeCategorieCydeLia":
                {
                    var ids = Lire<AisGetListe_Params>(json).idList;
                    return new AisGetListeCategorieCydeLia_Response(donnees.categories.Where(c => ids.Contains(c.categorieCydeLia.categorieCydeLia_cle)).ToList());
                }
                case "AisGetListeUniversCydeLia":
                {
                    var ids = Lire<AisGetListe_Params>(json).idList;
                    return new AisGetListeUniversCydeLia_Response(donnees.univers.Where(u => ids.Contains(u.universCydeLia.universCydeLia_cle)).ToList());
                }
                case "AisGetListeMedia":
                {
                    var ids = Lire<AisGetListe_Params>(json).idList;
                    return new AisGetListeMedia_Response(donnees.medias.Where(m => ids.Contains(m.media.media_cle)).ToList());
                }
                case "AisGetListeUniversCategorieCydeLia":
                {
                    var ids = Lire<AisGetListe_Params>(json).idList;
                    return new AisGetListeUniversCategorie_Response(donnees.universCategories.Where(uc => ids.Contains(uc.categorieCydeLia_cle)).ToList());
                }

                case "AisConnexionAuth":
                {
                    Lire<AisConnexionAuth_Params>(json);
                    var r = new AisConnexionAuth_Response();
                    r.idSession = Guid.NewGuid().ToString("N");
                    r.salt = Guid.NewGuid().ToString("N");
                    sessions[r.idSession] = r.salt;
                    return r;
                }
                case "AisConnexion":
                {
                    var p = Lire<AisConnexion_Params>(json);
                    var r = new AisConnexion_Response();
                    r.token = "";
                    var compte = donnees.comptes.FirstOrDefault(c => c.login == p.login && c.passw == p.passw && c.domaineCle == p.domaineCle);
                    if (p.idSession != null && sessions.ContainsKey(p.idSession) && compte != null)
                    {
                        r.connexionCle = compte.connexionCle;
                        r.domaineCle = compte.domaineCle;
                        r.token = Guid.NewGuid().ToString("N");
                        jetons[compte.connexionCle] = r.token;
                    }
                    return r;
                }
                case "AisGetInformationsPorteur":
                {
                    var p = Lire<AisGetInformationsPorteur_Params>(json);
                    return new AisGetInformationsPorteur_Response(CompteConnecte(p.connexionCle, p.connexionToken).informationsPorteur);
                }
                case "AisSetInformationsPorteur":
                {
                    var p = Lire<AisSetInformationsPorteur_Params>(json);
                    var r = new ResultatAvecInfos();
                    try
                    {
                        CompteConnecte(p.connexionCle, p.connexionToken).informationsPorteur = p.informationsPorteur;
                        r.resultat = true;
                    }
                    catch (RefusException)
                    {
                        r.resultat = false;
                        r.message = "Connexion invalide";
                    }
                    return new AisSetInformationsPorteur_Response(r);
                }
                case "AisGetCartes":
                {
                    var p = Lire<AisGetCartes_Params>(json);
                    return new AisGetCartes_Response(CompteConnecte(p.connexionCle, p.token).cartes.Select(c => c.carteAis).ToList());
                }
                case "AisGetSoldesCarte":
                {
                    var p = Lire<AisGetSoldesCarte_Params>(json);
                    return new AisGetSoldesCarte_Response(CarteDuCompte(CompteConnecte(p.connexionCle, p.token), p.numeroCarte).soldes);
                }
                case "AisGetTransactions":
                {
                    var p = Lire<AisGetTransactions_Params>(json);
                    var licence = CarteDuCompte(CompteConnecte(p.connexionCle, p.connexionToken), p.numeroCarte).transactions
                        .FirstOrDefault(t => t.numeroLicence == p.numeroLicence);
                    return new AisGetTransactions_Response(licence != null ? licence.transactionList : new List<TransactionAis>());
                }
                case "AisGetCarteExistante":
                {
                    var p = Lire<AisGetCarteExistante_Params>(json);
                    var r = new AisGetCarteExistante_Response();
                    if (donnees.comptes.Any(c => c.domaineCle == p.domaineCle && c.cartes.Any(k => k.carteAis.numeroCarte == p.numeroCarte)))
                        r.statut = "ATTRIBUEE";
                    else if (donnees.cartesLibres.Any(k => k.domaineCle == p.domaineCle && k.carteAis.numeroCarte == p.numeroCarte))
                        r.statut = "LIBRE";
                    else
                        r.statut = "INCONNUE";
                    return r;
                }
                case "AisInformationCarte":
                {
                    var p = Lire<AisInformationCarte_Params>(json);
                    var r = new AisInformationCarte_Response();
                    var carte = donnees.cartesLibres.FirstOrDefault(k => k.domaineCle == p.domaineCle && k.carteAis.numeroCarte == p.numeroCarte);
                    if (carte != null && p.informationsPorteur != null && !string.IsNullOrEmpty(p.informationsPorteur.email) && !string.IsNullOrEmpty(p.mdp))
                    {
                        var compte = new Compte();
                        compte.login = p.informationsPorteur.email;
                        compte.passw = p.mdp;
                        compte.domaineCle = carte.domaineCle;
                        compte.connexionCle = donnees.comptes.Max(c => c.connexionCle) + 1;
                        compte.informationsPorteur = p.informationsPorteur;
                        compte.cartes = new List<Carte> { carte };
                        donnees.comptes.Add(compte);
                        donnees.cartesLibres.Remove(carte);
                        r.connexionCle = compte.connexionCle;
                    }
                    return r;
                }
                case "AisMdpPerdu":
                {
                    var p = Lire<AisMdpPerdu_Params>(json);
                    return new AisMdpPerdu_Response(p.email != null && donnees.comptes.Any(c => c.domaineCle == p.domaineCle && p.email.Equals(c.informationsPorteur.email, StringComparison.OrdinalIgnoreCase)));
                }
                case "AisRegisterDevice":
                {
                    var p = Lire<AisRegisterDevice_Params>(json);
                    if (p.appInfos == null)
                        throw new RefusException(HttpStatusCode.BadRequest);
                    var r = new AisRegisterDevice_Response();
                    r.uid = Guid.NewGuid().ToString("N");
                    appareils[r.uid] = null;
                    return r;
                }
                case "AisUpdateDevice":
                {
                    var p = Lire<AisUpdateDevice_Params>(json);
                    var r = new AisUpdateDevice_Response();
                    r.uid = "";
                    if (p.appInfos != null && p.appInfos.uid != null && appareils.ContainsKey(p.appInfos.uid))
                    {
                        appareils[p.appInfos.uid] = p.notificationsToken;
                        r.uid = p.appInfos.uid;
                    }
                    return r;
                }
                case "AisUploadListeStatistique":
                {
                    var p = Lire<AisUploadListeStatistique_Params>(json);
                    var r = new AisUploadListeStatistique_Response();
                    if (p.statsList != null)
                    {
                        statistiques.AddRange(p.statsList);
                        r.nb = p.statsList.Count;
                    }
                    return r;
                }
                case "AisGetSnapshot":
                {
                    var p = Lire<AisGetSnapshot_Params>(json);
                    var snapshot = donnees.snapshots.FirstOrDefault(s => s.domaineCle == p.domaineCle);
                    if (snapshot == null)
                        throw new RefusException(HttpStatusCode.NotFound);
                    return new AisGetSnapshot_Response(snapshot);
                }
            }

            throw new RefusException(HttpStatusCode.NotFound);
        }

        /// <summary>
        /// Compare les versions du client a celles du serveur : C(ree), U(pdate), R(eplique), D(elete).
        /// </summary>
        private static AisSynchro_Response Comparer(List<P_IdVersion> client, IEnumerable<P_IdVersion> serveur)
        {
            var r = new AisSynchro_Response();
            var versionsClient = new Dictionary<int, int>();
            foreach (var iv in client ?? new List<P_IdVersion>())
                versionsClient[iv.id] = iv.version;

            foreach (var iv in serveur)
            {
                int version;
                if (!versionsClient.TryGetValue(iv.id, out version))
                    r.idCommandList.Add(new IdCommand(iv.id, "C"));
                else
                    r.idCommandList.Add(new IdCommand(iv.id, version == iv.version ? "R" : "U"));
                versionsClient.Remove(iv.id);
            }

            foreach (var id in versionsClient.Keys)
                r.idCommandList.Add(new IdCommand(id, "D"));

            return r;
        }

        private Compte CompteConnecte(int? connexionCle, string token)
        {
            string jeton;
            if (connexionCle == null || token == null || !jetons.TryGetValue((int)connexionCle, out jeton) || jeton != token)
                throw new RefusException(HttpStatusCode.Unauthorized);

            return donnees.comptes.First(c => c.connexionCle == connexionCle);
        }

        private static Carte CarteDuCompte(Compte compte, string numeroCarte)
        {
            var carte = compte.cartes.FirstOrDefault(k => k.carteAis.numeroCarte == numeroCarte);
            if (carte == null)
                throw new RefusException(HttpStatusCode.NotFound);

            return carte;
        }
        #endregion POST

        private class RefusException : Exception
        {
            public HttpStatusCode code { get; private set; }

            public RefusException(HttpStatusCode code)
            {
                this.code = code;
            }
        }
    }
}
