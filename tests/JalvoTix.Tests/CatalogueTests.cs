/*
 * Checks the local catalogue database against the service at server. Most tests synchronise first
 * through Synchroniser, which sets dbs.domaineCle before calling RC_Synchronisation, and then read
 * offers, stores, universes, categories, counters and statistics back from dbs. Some tests change
 * server.donnees between two synchronisations to check that versions drive creations, updates and
 * deletions on the local side. The last two tests call WSQuery directly to check its argument
 * checks and its resultat codes. The expected keys, titles and counts all come from the data held
 * in server.donnees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JalvoTix.Db;
using JalvoTix.Ws;
using Xunit;
using static JalvoTix.Db.DBSqlite;

namespace JalvoTix.Tests
{
    public class CatalogueTests : ServiceTests
    {
        /// <summary>
        /// A first synchronisation is expected to return these five catalogue flags. Statistiques
        /// is not among them, and a run with only that flag returns 0.
        /// </summary>
        private const SynchroFlags TOUT_CHANGE = SynchroFlags.Articles | SynchroFlags.Societes | SynchroFlags.Categories | SynchroFlags.Univers | SynchroFlags.Medias;

        /// <summary>
        /// RC_Synchronisation returns an int, which is cast so that flag sets can be compared. The
        /// -1000 returned for a closed client keeps its value through the cast.
        /// </summary>
        private async Task<SynchroFlags> Synchroniser(SynchroFlags flags = SynchroFlags.Tous)
        {
            dbs.domaineCle = DOMAINE;
            return (SynchroFlags)await dbs.RC_Synchronisation(1001, DOMAINE, 0, flags, true);
        }

        /// <summary>
        /// Titles are sorted so that assertions do not depend on the order the query returns them
        /// in.
        /// </summary>
        private List<string> Titres(IEnumerable<ModelsExternes.OfferViewModel> offres)
        {
            return offres.Select(o => o.Title).OrderBy(t => t).ToList();
        }

        [Fact]
        public async Task SynchronisationCreatesUpdatesAndDeletesByVersion()
        {
            Assert.Equal(TOUT_CHANGE, await Synchroniser());
            Assert.Equal(12, dbs.GetListeOfferViewModel().lstOfferViewModel.Count);
            Assert.Equal(3, dbs.GetListeStoreViewModel().lstStoreViewModel.Count);
            Assert.Equal(2, dbs.GetListeUniverseViewModel().lstUniverseViewModel.Count);
            Assert.Equal(3, dbs.GetListeCategoryViewModel().lstCategoryViewModel.Count);

            // Setting version 2 on article 52 makes the server's version comparison answer U for
            // it, so the new title has to reach the local copy.
            var article = server.donnees.articles.Single(a => a.articleCydelia.articleCydelia_cle == 52);
            article.articleCydeliaInfo.version = 2;
            article.articleCydelia.titre = "-20% sur les viennoiseries";
            // Store 43, its first media, article 51 and media 111 are removed, so only the client
            // still holds those ids and the comparison answers D for each.
            var cine = server.donnees.societes.Single(s => s.societeCydelia.societeCydelia_cle == 43);
            server.donnees.societes.Remove(cine);
            server.donnees.medias.RemoveAll(m => m.media.media_cle == cine.media[0].media_cle);
            // 51 shares its category and universe with 52 to 54: they stay, so nothing else changes
            server.donnees.articles.RemoveAll(a => a.articleCydelia.articleCydelia_cle == 51);
            server.donnees.medias.RemoveAll(m => m.media.media_cle == 111);

            // Only Articles and Societes are expected here, even though two medias were also
            // removed.
            Assert.Equal(SynchroFlags.Articles | SynchroFlags.Societes, await Synchroniser());
            Assert.Null(dbs.GetArticleAvecSociete(51));
            Assert.Equal("-20% sur les viennoiseries", dbs.GetArticleAvecSociete(52).articleAisRM.articleCydelia.titre);
            Assert.Equal(new[] { "Ker Mode", "Le Fournil Breton" }, dbs.GetListeStoreViewModel().lstStoreViewModel.Select(s => s.Title));

            // Nothing has changed since the last run, so every id is answered R and no flag is
            // set.
            Assert.Equal(SynchroFlags.Aucun, await Synchroniser());
        }

        [Fact]
        public async Task SynchroIsASecondNameOfSynchronisation()
        {
            // RC_Synchro takes the domain first and 1001 second. It also sets dbs.domaineCle
            // itself, since Synchroniser is not called here.
            Assert.Equal((int)TOUT_CHANGE, await dbs.RC_Synchro(DOMAINE, 1001));
            Assert.Equal(DOMAINE, dbs.domaineCle);
            Assert.Equal(12, dbs.GetListeOfferViewModel().lstOfferViewModel.Count);
        }

        [Fact]
        public async Task ReadStatisticsAreListedThenUploaded()
        {
            string[] types = new[] { "Article", "Societe" };
            // The local zone is switched to Asia/Tokyo and the cached zone is cleared. A read time
            // stored as local time would then fall hours outside the UTC range checked below.
            string tz = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "Asia/Tokyo");
            TimeZoneInfo.ClearCachedData();
            Assert.True(await dbs.SetupDevice(false));
            await Synchroniser();
            Assert.Empty(dbs.GetStatistiquesList(types));

            dbs.Statistiques_IncNbLectures(dbs.GetArticleAvecSociete(52).articleAisRM.articleCydeliaStats);
            var stat = Assert.Single(dbs.GetStatistiquesList(types));
            Assert.Equal("Article", stat.type);
            Assert.Equal(52, stat.id);
            Assert.Equal(1, stat.nbLectures);
            Assert.InRange(stat.dateDerniereLecture, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            // Restores the previous TZ, which deletes the variable if it was unset before, and
            // clears the cache again.
            Environment.SetEnvironmentVariable("TZ", tz);
            TimeZoneInfo.ClearCachedData();

            // After the upload the server holds the read count and the local list is empty, so
            // uploading removes what was sent.
            Assert.True(await dbs.UploadStats(64));
            Assert.Contains(server.statistiques, s => s.type == "Article" && s.id == 52 && s.nbLectures == 1);
            Assert.Empty(dbs.GetStatistiquesList(types));

            // The Statistiques flag of the synchronisation sends them too
            dbs.Statistiques_IncNbLectures(dbs.GetSocieteAvecListeArticles(42).societeAisRM.societeCydeliaStats);
            // A synchronisation with only Statistiques also sends the pending reads, yet it
            // returns 0: this flag never appears in the result.
            Assert.Equal(0, await dbs.RC_Synchronisation(1001, DOMAINE, 0, SynchroFlags.Statistiques, false));
            Assert.Contains(server.statistiques, s => s.type == "Societe" && s.id == 42);
            Assert.Empty(dbs.GetStatistiquesList(types));
        }

        [Fact]
        public async Task OffersFilteredByType()
        {
            await Synchroniser();
            // Filtering on Coupon leaves two offers; article 52 belongs to store 41, Le Fournil
            // Breton.
            var offres = dbs.GetListeOfferViewModel(new List<TypeArticle> { TypeArticle.Coupon }).lstOfferViewModel;
            Assert.Equal(new[] { "-10% sur les viennoiseries", "-15 euros des 80 euros d'achat" }, Titres(offres));
            Assert.Equal("Le Fournil Breton", offres.Single(o => o.Id == 52).Store);
            Assert.Equal("https://media.loyalty.example/articles/52.jpg", offres.Single(o => o.Id == 52).UriMedia);
        }

        [Fact]
        public async Task OfferKeyWordsMatchTitleStoreOrCategory()
        {
            await Synchroniser();
            // One keyword is matched against title, store name and category. "levain" hits one
            // title, "Ker Mode" every offer of that store, and "Restauration" only offers of store
            // 41. "d'hiver" must still match despite its apostrophe.
            Assert.Equal(new[] { "Nouveau pain au levain" }, Titres(dbs.GetListeOfferViewModel(motsCles: "levain").lstOfferViewModel));
            Assert.Equal(4, dbs.GetListeOfferViewModel(motsCles: "Ker Mode").lstOfferViewModel.Count);
            Assert.All(dbs.GetListeOfferViewModel(motsCles: "Restauration").lstOfferViewModel, o => Assert.Equal(41, o.StoreId));
            Assert.Single(dbs.GetListeOfferViewModel(motsCles: "d'hiver").lstOfferViewModel);
        }

        [Fact]
        public async Task OffersOnAMap()
        {
            await Synchroniser();
            // Filtering on universe 31 gives entries whose Ids are stores 41 and 42. The latitude
            // 48.109 is compared exactly as a double.
            var carte = dbs.GetListeOfferGeolocViewModel(lstUniversCles: new List<int> { 31 }).lstGeolocViewModel;
            Assert.Equal(new[] { 41, 42 }, carte.Select(g => g.Id).OrderBy(i => i));
            Assert.Equal(48.109, carte.Single(g => g.Id == 42).Latitude);
            Assert.Equal("Commerces", carte.Single(g => g.Id == 42).UniversWording);
        }

        [Fact]
        public async Task StoresWithACurrentOffer()
        {
            await Synchroniser();
            // Passing true leaves Cine Celtic out. The first store is 42, Ker Mode, which gives
            // media societes/42.jpg.
            var magasins = dbs.GetListeStoreViewModel(true).lstStoreViewModel;
            Assert.Equal(new[] { "Ker Mode", "Le Fournil Breton" }, magasins.Select(s => s.Title));
            Assert.Equal("Rennes", magasins[0].City);
            Assert.Equal("https://media.loyalty.example/societes/42.jpg", magasins[0].UriMedia);
        }

        [Fact]
        public async Task StoresOnAMap()
        {
            await Synchroniser();
            Assert.Equal(new[] { "Cine Celtic", "Ker Mode", "Le Fournil Breton" }, dbs.GetListeStoreGeolocViewModel().lstGeolocViewModel.Select(g => g.Store));
            var cine = Assert.Single(dbs.GetStoreGeolocViewModel(43).lstGeolocViewModel);
            Assert.Equal(47.658, cine.Latitude);
            Assert.Equal("Loisirs", cine.UniversWording);
            // TypeList is a semicolon-separated string; sorted as strings, "18" comes before "8".
            Assert.Equal(new[] { "0", "18", "8" }, cine.TypeList.Split(';').OrderBy(t => t));
        }

        [Fact]
        public async Task UniversesInTheirOrder()
        {
            await Synchroniser();
            var univers = dbs.GetListeUniverseViewModel().lstUniverseViewModel;
            Assert.Equal(new[] { "Commerces", "Loisirs" }, univers.Select(u => u.Name));
            // Universes keep their stored order. Loisirs is univers[1] and is universe 32,
            // matching the univers/32.png media.
            Assert.Equal("https://media.loyalty.example/univers/32.png", univers[1].UriMedia);
        }

        [Fact]
        public async Task CategoriesOfAUniverse()
        {
            await Synchroniser();
            Assert.Equal(new[] { "Mode", "Restauration" }, dbs.GetListeCategoryViewModel(new List<int> { 31 }).lstCategoryViewModel.Select(c => c.Name));
        }

        [Fact]
        public async Task ArticlesWithTheirStores()
        {
            await Synchroniser();
            var r = dbs.GetListeArticlesAvecSocietes(new List<TypeArticle> { TypeArticle.Sortie });
            // The Sortie articles both belong to Cine Celtic and come in descending key order, 60
            // then 59. The dictionary therefore holds a single store.
            Assert.Equal(new[] { 60, 59 }, r.lstArticlesAisRM.Select(a => a.articleCydelia.articleCydelia_cle));
            Assert.Equal("Cine Celtic", Assert.Single(r.dicSocietesAisRM).Value.societe.enseigne);
        }

        [Fact]
        public async Task StoresWithTheirCounters()
        {
            await Synchroniser();
            var societes = dbs.GetListeSocietes().lstSocietesAisRM;
            // Each entry reads name:nbActus/nbOffres, and stores come sorted by name, so
            // societes[0] is Cine Celtic in Vannes. Grouping by type leaves the counts the same.
            Assert.Equal(new[] { "Cine Celtic:1/1", "Ker Mode:1/3", "Le Fournil Breton:1/3" },
                societes.Select(s => s.societe.enseigne + ":" + s.societeCydeliaCompteurs.nbActus + "/" + s.societeCydeliaCompteurs.nbOffres));
            Assert.Equal("Vannes", societes[0].geolocalisation.ville);
            Assert.Equal(new[] { "1/1", "1/3", "1/3" }, dbs.GetListeSocietes(groupByType: true).lstSocietesAisRM.Select(s => s.societeCydeliaCompteurs.nbActus + "/" + s.societeCydeliaCompteurs.nbOffres));
        }

        [Fact]
        public async Task AStoreWithItsArticles()
        {
            await Synchroniser();
            var r = dbs.GetSocieteAvecListeArticles(41);
            Assert.Equal("Le Fournil Breton", r.societeAisRM.societe.enseigne);
            // Store 41's articles come in descending key order; an unknown store gives null, not
            // an empty result.
            Assert.Equal(new[] { 54, 53, 52, 51 }, r.lstArticlesAisRM.Select(a => a.articleCydelia.articleCydelia_cle));
            Assert.Null(dbs.GetSocieteAvecListeArticles(99));

            // Once every article of store 43 is removed on the server and a new synchronisation
            // runs, the store remains with no articles. Its offer counter drops to 0, so counters
            // follow what is left.
            server.donnees.articles.RemoveAll(a => a.articleCydelia.societeCydelia_cle == 43);
            await Synchroniser();
            var cine = dbs.GetSocieteAvecListeArticles(43);
            Assert.Empty(cine.lstArticlesAisRM);
            Assert.Equal(0, cine.societeAisRM.societeCydeliaCompteurs.nbOffres);
        }

        [Fact]
        public async Task AnArticleWithItsStore()
        {
            await Synchroniser();
            var r = dbs.GetArticleAvecSociete(57);
            Assert.Equal("-15 euros des 80 euros d'achat", r.articleAisRM.articleCydelia.titre);
            Assert.Equal("Mode", r.articleAisRM.categorieCydeLia.Single().libelle);
            Assert.Equal("Ker Mode", r.societeAisRM.societe.enseigne);
            Assert.Null(dbs.GetArticleAvecSociete(99));
        }

        [Fact]
        public async Task UnreadCountersDropWhenRead()
        {
            await Synchroniser();
            var c = dbs.GetCompteursGeneraux();
            // The counters are 12 offers, 3 stores, 3 news items and 2 outings. Reading article 51
            // once lowers offers to 11 and news to 2, so 51 counts as news and a read item leaves
            // the counts.
            Assert.Equal(new[] { 12, 3, 3, 2 }, new[] { c.nbOffres, c.nbSocietes, c.nbActualites, c.nbSorties });

            dbs.Statistiques_IncNbLectures(dbs.GetArticleAvecSociete(51).articleAisRM.articleCydeliaStats);
            c = dbs.GetCompteursGeneraux();
            Assert.Equal(new[] { 11, 3, 2, 2 }, new[] { c.nbOffres, c.nbSocietes, c.nbActualites, c.nbSorties });
        }

        [Fact]
        public async Task SynchronisationNeedsAReachableService()
        {
            // With the client closed, the synchronisation returns -1000.
            dbs.WsClose();
            Assert.Equal(-1000, (int)await Synchroniser());

            dbs.WsInit(true, "127.0.0.1", port);
            await Synchroniser();
            // After WsInit the client works again. Once the server is stopped, a synchronisation
            // returns Aucun rather than -1000, and the local offers and stores stay in place.
            server.Stop();
            Assert.Equal(SynchroFlags.Aucun, await Synchroniser());
            Assert.Equal(12, dbs.GetListeOfferViewModel().lstOfferViewModel.Count);
            Assert.Equal(3, dbs.GetListeSocietes().lstSocietesAisRM.Count);
        }

        [Fact]
        public async Task WSQueryReadsTheService()
        {
            var ws = new WSQuery("127.0.0.1", port);
            // ArticleDetail takes an article key, Article takes a store key, and NbActualite
            // counts the news items of the domain.
            Assert.Equal("-10% sur les viennoiseries", (await ws.ArticleDetail(52)).articleCydelia.titre);
            Assert.Equal(new[] { 51, 52, 53, 54 }, (await ws.Article(41)).Select(a => a.articleCydelia.articleCydelia_cle).OrderBy(i => i));
            Assert.Equal(3, await ws.NbActualite(DOMAINE));
            // Actualite(domain, 2, 0) asks for two news items from offset 0, newest first. With
            // offset 2, only the third of the three remains, so exactly one comes back.
            Assert.Equal(new[] { "Nouvelle salle 4DX", "Arrivage de la collection d'hiver" }, (await ws.Actualite(DOMAINE, 2, 0)).Select(a => a.articleCydelia.titre));
            Assert.Equal("Nouveau pain au levain", Assert.Single(await ws.Actualite(DOMAINE, 2, 2)).articleCydelia.titre);
            // The server returns groups only when the domain has a snapshot, so DOMAINE must have
            // one in the data.
            var groupes = await ws.GroupeProfilSocieteByDomaineCle(DOMAINE);
            Assert.Equal(new[] { "Commerces", "Loisirs" }, groupes.Select(g => g.libelle));
            Assert.Equal(2, groupes[0].typeprofilsociete.Count);
            Assert.Equal(WSQuery.Resultat.NO_ERROR, ws.resultat);
        }

        [Fact]
        public async Task WSQueryRefusesBadParametersWithoutCallingTheService()
        {
            var ws = new WSQuery("127.0.0.1", port);
            // Key 0 and a count of 101 are both refused by WSQuery itself: resultat is
            // ERROR_PARAMETERS and nbRequetes stays 0.
            Assert.Null(await ws.ArticleDetail(0));
            Assert.Equal(WSQuery.Resultat.ERROR_PARAMETERS, ws.resultat);
            Assert.Null(await ws.Actualite(DOMAINE, 101, 0));
            Assert.Equal(WSQuery.Resultat.ERROR_PARAMETERS, ws.resultat);
            Assert.Equal(0, ws.nbRequetes);

            // Key 99 passes the checks, but the server answers 404, which WSQuery reports as
            // ERROR_HTTP with a null result.
            Assert.Null(await ws.ArticleDetail(99));
            Assert.Equal(WSQuery.Resultat.ERROR_HTTP, ws.resultat);
            // null is allowed: the call is sent, and the service answers it
            Assert.Null(await ws.Article(null));
            Assert.Equal(WSQuery.Resultat.ERROR_HTTP, ws.resultat);
        }
    }
}
