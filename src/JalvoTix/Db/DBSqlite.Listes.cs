using System;
using System.IO;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Net.Http;

using JalvoTix.Models;
using JalvoTix.ModelsWebservices;
using JalvoTix.ModelsExternes;
using JalvoTix.Db.Responses;

using SQLite;

namespace JalvoTix.Db
{
    public partial class DBSqlite
    {
        #region Listes

        /// <summary>
        /// Returns categories linked to a univers, sorted by label ignoring case, with IsSelected
        /// always 0. On failure a fresh response is returned.
        /// </summary>
        public GetListeCategoryViewModel_Response GetListeCategoryViewModel(List<int> lstUniversCles = null)
        {
            GetListeCategoryViewModel_Response r = new GetListeCategoryViewModel_Response();
            string stat;
            lock (locker)
            {
                try
                {
                    stat = "select CategorieCydeLia.categorieCydeLia_cle as Id,CategorieCydeLia.libelle as Name,0 as IsSelected ";
                    stat += "from CategorieCydeLia inner join L_UniversCydelia_CategorieCydeLia using (categorieCydeLia_cle) inner join UniversCydeLia using (universCydeLia_cle) ";

                    // "where (1)" is always true, so every optional condition below can start with
                    // "and".
                    stat += "where (1) ";
                    // With an explicit univers list, only those univers are used and none are
                    // excluded by name.
                    if (lstUniversCles != null && lstUniversCles.Count() > 0)
                    {
                        stat += "and L_UniversCydelia_CategorieCydeLia.universCydeLia_cle in (";
                        stat += String.Join(",", lstUniversCles);
                        stat += ") ";
                    }
                    else
                    {
                        // Without a list, univers whose label starts with MARQUE, in any case, are
                        // skipped.
                        stat += "and upper(UniversCydeLia.libelle) not like upper('MARQUE%') ";
                    }
                    // A null domaineCle leaves the query spanning all domains.
                    if (domaineCle != null)
                        stat += "and UniversCydeLia.domaine_cle=" + domaineCle + " ";

                    stat += "order by upper(CategorieCydeLia.libelle) asc ";
                    stat += "; ";
                    r.lstCategoryViewModel = db.Query<CategoryViewModel>(stat);
                }
                catch (Exception e) { r = new GetListeCategoryViewModel_Response(); }
            }
            return r;
        }


        #endregion

        #region Articles / Sociétés

        /// <param name="lstTypesArticles">null or empty list => tous les types confondus</param>
        public GetListeArticlesAvecSocietes_Response GetListeArticlesAvecSocietes(List<TypeArticle> lstTypesArticles = null, bool groupByType = false)
        {
            // Keys are read first under the lock; then each article and its société are loaded one
            // at a time.
            GetListeArticlesAvecSocietes_Response r;
            lock (locker)
            {
                try
                {
                    string stat;
                    stat = "select articleCydelia_cle from ArticleCydelia ";

                    stat += "where (1) ";
                    if (domaineCle != null)
                        stat += "and ArticleCydelia.domaine_cle=" + domaineCle + " ";

                    // Tous anywhere in the list cancels the type filter. Otherwise enum values
                    // enter the SQL as numbers, e.g. [Coupon, Fidelite] gives "type in (4,8)".
                    if (lstTypesArticles != null && lstTypesArticles.Count() > 0 && !lstTypesArticles.Contains(TypeArticle.Tous))
                    {
                        stat += "and type in (";
                        for (int i = 0; i < lstTypesArticles.Count(); i++)
                        {
                            if (i > 0) stat += ",";
                            stat += (int)lstTypesArticles[i];
                        }
                        stat += ") ";
                    }
                    // Grouping by the key keeps one row per article.
                    stat += "group  by articleCydelia_cle ";
                    stat += "order by dateCreation desc ";
                    var lstArticlesCles = db.Query<ArticleCles>(stat);

                    r = new GetListeArticlesAvecSocietes_Response(lstArticlesCles.Count());
                    for (int i = 0; i < lstArticlesCles.Count(); i++)
                    {
                        try
                        {
                            var objArticleAisRM = ArticleCydeliaRMobile_Select(lstArticlesCles[i].articleCydelia_cle);
                            // An article that cannot be loaded, or that throws, is skipped without
                            // failing the whole list.
                            if (objArticleAisRM == null) continue;
                            r.lstArticlesAisRM.Add(objArticleAisRM);

                            // An article whose société is missing stays in the list but gets no
                            // dictionary entry.
                            var objSocieteAisRM = SocieteCydeliaRMobile_Select(objArticleAisRM.articleCydelia.societeCydelia_cle, groupByType);
                            if (objSocieteAisRM == null) continue;
                            // Several articles can share a société; the dictionary keeps the first
                            // one loaded.
                            if (!r.dicSocietesAisRM.ContainsKey(objSocieteAisRM.societeCydelia.societeCydelia_cle))
                                r.dicSocietesAisRM.Add(objSocieteAisRM.societeCydelia.societeCydelia_cle, objSocieteAisRM);
                        }
                        catch (Exception e) { }
                    }
                }
                catch (Exception e) { r = new GetListeArticlesAvecSocietes_Response(); }
            }
            return r;
        }
        /// <summary>
        /// Returns sociétés ordered by enseigne. Each filter narrows the set, and a filter left at
        /// its default adds no condition.
        /// </summary>
        public GetListeSocietes_Response GetListeSocietes(bool bAvecAuMoinsUneOffreEnCours = false, List<TypeArticle> lstTypesArticles = null, int? nbDerniersMois = null, bool groupByType = false)
        {
            GetListeSocietes_Response r;
            lock (locker)
            {
                try
                {
                    string stat;
                    stat = "select SocieteCydelia.societeCydelia_cle from SocieteCydelia inner join Societe using(societe_cle) ";
                    // ArticleCydelia is joined only when an article condition needs it. The join
                    // gives one row per article, which the group by collapses again.
                    if (bAvecAuMoinsUneOffreEnCours || (lstTypesArticles != null && lstTypesArticles.Count() > 0 && !lstTypesArticles.Contains(TypeArticle.Tous)))
                        stat += "inner join ArticleCydelia using(societeCydelia_cle) ";

                    stat += "where (1) ";
                    if (domaineCle != null)
                        stat += "and SocieteCydelia.domaine_cle=" + domaineCle + " ";

                    // Keeps sociétés created in the last nbDerniersMois months. The first 19
                    // characters of dateCreation are compared with now, both as Unix seconds; e.g.
                    // 3 gives "'now','-3 months'".
                    if (nbDerniersMois != null && nbDerniersMois > 0)
                        stat += "and strftime('%s', substr(SocieteCydelia.dateCreation, 1, 19)) >= strftime('%s', 'now','-" + nbDerniersMois + " months') ";

                    if (lstTypesArticles != null && lstTypesArticles.Count() > 0 && !lstTypesArticles.Contains(TypeArticle.Tous))
                    {
                        stat += "and ArticleCydelia.type in (";
                        for (int i = 0; i < lstTypesArticles.Count(); i++)
                        {
                            if (i > 0) stat += ",";
                            stat += (int)lstTypesArticles[i];
                        }
                        stat += ") ";
                    }

                    // An offer counts as current while its dateFin is not before now.
                    if (bAvecAuMoinsUneOffreEnCours)
                        stat += "and strftime('%s', substr(ArticleCydelia.dateFin, 1, 19)) >= strftime('%s', 'now') ";

                    stat += "group by societeCydelia_cle ";
                    stat += "order by Societe.enseigne asc ";
                    var lstSocietesCles = db.Query<SocieteCles>(stat);

                    r = new GetListeSocietes_Response(lstSocietesCles.Count());
                    SocieteCydeliaRMobileV1 objSocieteAisRM = new SocieteCydeliaRMobileV1();
                    for (int i = 0; i < lstSocietesCles.Count(); i++)
                    {
                        try
                        {
                            // A société that cannot be loaded is skipped.
                            objSocieteAisRM = SocieteCydeliaRMobile_Select(lstSocietesCles[i].societeCydelia_cle, groupByType);
                            if (objSocieteAisRM == null) continue;
                            r.lstSocietesAisRM.Add(objSocieteAisRM);
                        }
                        catch (Exception e) { }
                    }
                }
                catch (Exception e) { r = new GetListeSocietes_Response(); }
            }
            return r;
        }
        /// <summary>
        /// Returns null when the société is not found, but an empty response on an exception;
        /// callers need to handle both.
        /// </summary>
        public GetSocieteAvecListeArticles_Response GetSocieteAvecListeArticles(int societeCydelia_cle, List<TypeArticle> lstTypesArticles = null, SortFlags sortFlags = SortFlags.DateCreation, bool groupByType = false)
        {
            lock (locker)
            {
                try
                {
                    GetSocieteAvecListeArticles_Response r;
                    string stat;
                    stat = "select ArticleCydelia.articleCydelia_cle from SocieteCydelia inner join ArticleCydelia using (societeCydelia_cle) ";
                    stat += "where SocieteCydelia.societeCydelia_cle=" + societeCydelia_cle + " ";
                    if (domaineCle != null)
                        stat += "and ArticleCydelia.domaine_cle=" + domaineCle + " ";

                    if (lstTypesArticles != null && lstTypesArticles.Count() > 0 && !lstTypesArticles.Contains(TypeArticle.Tous))
                    {
                        stat += "and ArticleCydelia.type in (";
                        for (int i = 0; i < lstTypesArticles.Count(); i++)
                        {
                            if (i > 0) stat += ",";
                            stat += (int)lstTypesArticles[i];
                        }
                        stat += ") ";
                    }
                    // With groupByType, one row is kept per article type of this société instead
                    // of one per article.
                    stat += "group by " + (groupByType ? "SocieteCydelia.societeCydelia_cle, ArticleCydelia.type" : "ArticleCydelia.articleCydelia_cle") + " ";
                    // Aucun and Descendant are both 0, so either skips ordering. Otherwise the
                    // DateDebutOffre bit sorts on that column, anything else sorts on
                    // dateCreation, and the Ascendant bit sets the direction; e.g. DateDebutOffre
                    // | Ascendant = 33 sorts by dateDebutOffre asc.
                    if (sortFlags != SortFlags.Aucun)
                    {
                        stat += "order by ";
                        if ((sortFlags & SortFlags.DateDebutOffre) == SortFlags.DateDebutOffre)
                            stat += "ArticleCydelia.dateDebutOffre ";
                        else
                            stat += "ArticleCydelia.dateCreation ";

                        stat += ((sortFlags & SortFlags.Ascendant) == SortFlags.Ascendant ? "asc" : "desc") + " ";
                    }
                    stat += "; ";
                    var lstArticlesCles = db.Query<ArticleCles>(stat);

                    r = new GetSocieteAvecListeArticles_Response(lstArticlesCles.Count());

                    //On récupère les informations de la marque
                    r.societeAisRM = SocieteCydeliaRMobile_Select(societeCydelia_cle, groupByType);
                    // Checked after the key query, so when the société is missing the keys already
                    // read are discarded.
                    if (r.societeAisRM == null) return null;

                    //puis ses articles
                    for (int i = 0; i < lstArticlesCles.Count(); i++)
                    {
                        try
                        {
                            var objArticleAisRM = ArticleCydeliaRMobile_Select(lstArticlesCles[i].articleCydelia_cle);
                            if (objArticleAisRM == null) continue;
                            r.lstArticlesAisRM.Add(objArticleAisRM);
                        }
                        catch (Exception e) { }
                    }
                    return r;
                }
                catch (Exception e) { return new GetSocieteAvecListeArticles_Response(); }
            }
        }
        /// <summary>
        /// Returns null when the article does not exist; societeAisRM stays unset when the article
        /// has no articleCydelia.
        /// </summary>
        public GetArticleAvecSociete_Response GetArticleAvecSociete(int articleCydelia_cle, bool groupByType = false)
        {
            lock (locker)
            {
                try
                {
                    GetArticleAvecSociete_Response r = new GetArticleAvecSociete_Response();

                    //On récupère les informations de la marque depuis l'article
                    r.articleAisRM = ArticleCydeliaRMobile_Select(articleCydelia_cle);
                    if (r.articleAisRM == null) return null;
                    if (r.articleAisRM.articleCydelia != null)
                        r.societeAisRM = SocieteCydeliaRMobile_Select(r.articleAisRM.articleCydelia.societeCydelia_cle, groupByType);

                    return r;
                }
                catch (Exception e) { return new GetArticleAvecSociete_Response(); }
            }
        }

        #endregion

        #region Statistiques
#pragma warning disable 219

        /// <summary>
        /// Counts unread rows (bALire = 1) in each category. An exception leaves the remaining
        /// counters at their defaults, while counters already computed keep their values.
        /// </summary>
        public GetCompteursGeneraux_Response GetCompteursGeneraux(bool groupByType = false)
        {
            GetCompteursGeneraux_Response r = new GetCompteursGeneraux_Response();
            string stat;
            lock (locker)
            {
                try
                {
                    //Nombre d'articles à lire
                    if (groupByType)
                    {
                        // Counts unread stats for one article per société and type, matching the
                        // grouped lists. Types 96 and 97 are left out.
                        stat = "select count(*) as nb from ArticleCydeliaStats where (1) ";
                        stat += "and ArticleCydeliaStats.articleCydeliaStats_cle IN ";
                        stat += "( select ArticleCydelia.articleCydelia_cle ";
                        stat += "from ArticleCydelia where (1) ";
                        if (domaineCle != null)
                            stat += "and ArticleCydelia.domaine_cle=" + domaineCle + " ";
                        stat += "and ArticleCydelia.type!=" + (int)TypeArticle.AucuneOffre + " ";
                        stat += "and ArticleCydelia.type!=" + (int)TypeArticle.ToutesOffresTypesConfondus + " ";
                        stat += "group by ArticleCydelia.societeCydelia_cle, ArticleCydelia.type) ";

                        stat += "and ArticleCydeliaStats.bALire = 1;";
                        r.nbOffres = db.Query<Compteur>(stat)[0].nb;
                    }
                    else
                    {
                        stat = "select count(*) as nb from ArticleCydeliaStats ";
                        // A stats row has the same key as the article it belongs to.
                        stat += "inner join ArticleCydelia on (ArticleCydelia.articleCydelia_cle = ArticleCydeliaStats.articleCydeliaStats_cle) ";

                        stat += "where (1) ";
                        if (domaineCle != null)
                            stat += "and ArticleCydelia.domaine_cle=" + domaineCle + " ";

                        stat += "and ArticleCydeliaStats.bALire = 1 ";
                        stat += "and ArticleCydelia.type!=" + (int)TypeArticle.AucuneOffre + " ";
                        stat += "and ArticleCydelia.type!=" + (int)TypeArticle.ToutesOffresTypesConfondus + ";";
                        r.nbOffres = db.Query<Compteur>(stat)[0].nb;
                    }


                    //Nombre de sociétés à lire
                    stat = "select count(*) as nb from SocieteCydeliaStats ";
                    // Sociétés use the same key pairing with their stats rows.
                    stat += "inner join SocieteCydelia on (SocieteCydelia.societeCydelia_cle = SocieteCydeliaStats.societeCydeliaStats_cle) ";
                    stat += "where (1) ";
                    if (domaineCle != null)
                        stat += "and SocieteCydelia.domaine_cle=" + domaineCle + " ";

                    stat += "and SocieteCydeliaStats.bALire = 1;";
                    r.nbSocietes = db.Query<Compteur>(stat)[0].nb;


                    //Nombre d'actualités à lire
                    stat = "select count(*) as nb from ArticleCydeliaStats ";
                    stat += "inner join ArticleCydelia on (ArticleCydelia.articleCydelia_cle = ArticleCydeliaStats.articleCydeliaStats_cle) ";

                    stat += "where (1) ";
                    if (domaineCle != null)
                        stat += "and ArticleCydelia.domaine_cle=" + domaineCle + " ";

                    stat += "and ArticleCydeliaStats.bALire = 1 ";
                    // Only type 0 counts as an actualité here.
                    stat += "and ArticleCydelia.type=" + (int)TypeArticle.Actualite + ";";
                    r.nbActualites = db.Query<Compteur>(stat)[0].nb;


                    //Nombre de sorties à lire
                    stat = "select count(*) as nb from ArticleCydeliaStats ";
                    stat += "inner join ArticleCydelia on (ArticleCydelia.articleCydelia_cle = ArticleCydeliaStats.articleCydeliaStats_cle) ";

                    stat += "where (1) ";
                    if (domaineCle != null)
                        stat += "and ArticleCydelia.domaine_cle=" + domaineCle + " ";

                    stat += "and ArticleCydeliaStats.bALire = 1 ";
                    // Only type 18 counts as a sortie.
                    stat += "and ArticleCydelia.type=" + (int)TypeArticle.Sortie + ";";
                    r.nbSorties = db.Query<Compteur>(stat)[0].nb;
                }
                catch (Exception e) { }
            }
            return r;
        }

#pragma warning restore 219
        #endregion

        #region Config / Parametres

        /// <summary>
        /// Never returns null; a failed or empty read gives a fresh response.
        /// </summary>
        public GetParametres_Response GetParametres(int parametres_cle = 0)
        {
            GetParametres_Response r = new GetParametres_Response();
            lock (locker)
            {
                try
                {
                    r = new GetParametres_Response();
                    r.parametres = Parametres_Select(parametres_cle);
                }
                catch (Exception e) { r.parametres = null; }
            }
            if (r == null || r.parametres == null)
                r = new GetParametres_Response();

            return r;
        }
        public bool SetParametres(Parametres parametres)
        {
            // Returns false only when the insert throws.
            bool r = false;
            lock (locker)
            {
                try
                {
                    Parametres_Insert(parametres);
                    r = true;
                }
                catch (Exception e) { r = false; }
            }
            return r;
        }
        public GetConfig_Response GetConfig(int config_cle = 0)
        {
            GetConfig_Response r = new GetConfig_Response();
            lock (locker)
            {
                try
                {
                    r = new GetConfig_Response();
                    r.config = Config_Select(config_cle);
                }
                catch (Exception e) { r.config = null; }
            }
            if (r == null || r.config == null)
                r = new GetConfig_Response();

            return r;
        }
        public bool SetConfig(Config config)
        {
            bool r = false;
            lock (locker)
            {
                try
                {
                    Config_Insert(config);
                    r = true;
                }
                catch (Exception e) { r = false; }
            }
            return r;
        }
        #endregion

        /// <summary>
        /// The count is incremented before the write, so if the update fails, the object passed in
        /// still holds the increment and null is returned.
        /// </summary>
        public StatistiquesCydelia Statistiques_IncNbLectures(StatistiquesCydelia statistiqueAIS)
        {
            try
            {
                statistiqueAIS.IncNbLecture();
                db.Update(statistiqueAIS);
                return statistiqueAIS;
            }
            catch (Exception e)
            {
                return null;
            }
        }


        public async Task<int> RC_Synchro(int domaine_cle, int connexion_cle, SynchroFlags flags = SynchroFlags.Tous, int granulariteStatistiques = 64, int granulariteArticles = 32, int granulariteSocietes = 32, int granulariteCategories = 128, int granulariteUnivers = 128, int granulariteMedias = 128, int granulariteUniversCategories = 128, bool bCleanDb = true)
        {
            // Set first so the list and counter queries filter on the domain being synchronised.
            domaineCle = domaine_cle;

            return await RC_Synchronisation(connexion_cle, domaine_cle, 0, flags, bCleanDb, granulariteStatistiques, granulariteArticles, granulariteSocietes, granulariteCategories, granulariteUnivers, granulariteMedias, granulariteUniversCategories).ConfigureAwait(false);
        }
        async Task<bool> RC_UploadStatistiques(int granulariteStats = 64)
        {
            return await UploadStats(granulariteStats).ConfigureAwait(false);
        }

        public async Task<bool> RC_RegisterDevice(bool bForceRenew = false)
        {
            return await SetupDevice(bForceRenew).ConfigureAwait(false);
        }

        public async Task<bool> RC_UpdateDevice(RC_UpdateDevice_Flags flags,
            string notificationsToken = null, string macAdresse1 = null, string macAdresse2 = null, string macAdresse3 = null, string macAdresse4 = null)
        {
            return await UpdateDeviceCtl(flags, notificationsToken, macAdresse1, macAdresse2, macAdresse3, macAdresse4).ConfigureAwait(false);
        }

        public async Task<bool> RC_ConnexionAuth()
        {
            return await ConnexionConnect().ConfigureAwait(false);
        }

        public async Task<bool> RC_Connexion(string login = "Jhon", string passw = "D0", int domaineCle = 0)
        {
            return await ConnexionLogin(login, passw, domaineCle).ConfigureAwait(false);
        }

        public async Task<InformationsPorteur> RC_GetInformationsPorteur()
        {
            return await InformationsPorteurGet().ConfigureAwait(false);
        }
        public async Task<ResultatAvecInfos> RC_SetInformationsPorteur(InformationsPorteur informationsPorteur)
        {
            return await InformationsPorteurSet(informationsPorteur).ConfigureAwait(false);
        }
        public async Task<List<CarteAis>> RC_GetCartes()
        {
            return await GetCartesAis_Async().ConfigureAwait(false);
        }
        public async Task<List<SoldeCarteAis>> RC_GetSoldesCarte(string numeroCarte)
        {
            return await GetSoldesCarteAis_Async(numeroCarte).ConfigureAwait(false);
        }

    }
}
