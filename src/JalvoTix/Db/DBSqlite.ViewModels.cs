/*
 * Builds raw SQL text against the local SQLite database and maps the rows into statistics records
 * or flat view-model lists of offers, stores, map points and universes. Each method concatenates
 * its query from optional filters, runs it while holding the shared locker object, and maps result
 * columns onto properties of the target type by name through db.Query. On any exception, each
 * method returns an empty list, an empty response or false instead of throwing.
 * GetStatistiquesList reads the rows still flagged bATransmettre from each requested CydeliaStats
 * table. MarkStatistiquesIdsListAsUploaded clears that flag for the given ids, so those rows stop
 * being returned by the read until they are flagged again. The view-model queries filter on the
 * class's domaineCle value when it is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalvoTix.Models;
using SQLite;
using JalvoTix.ModelsWebservices;
using JalvoTix.ModelsExternes;
using JalvoTix.Db.Responses;

namespace JalvoTix.Db
{
    public partial class DBSqlite
    {
        #region Methodes privees
        #region Methodes privees (Recuperations)
        /// <summary>
        /// Returns every SocieteCydeliaStats row still flagged for transmission, unfiltered and in
        /// the order SQLite yields them; the domaineCle argument is not part of the query.
        /// </summary>
        private List<SocieteCydeliaStats> GetSocieteCydeliaStatsList(int? domaineCle = null)
        {
            List<SocieteCydeliaStats> lstRetour;

            try
            {
                lock (locker)
                {
                    string query;

                    query  = "select SocieteCydeliaStats.* ";
                    query += "from SocieteCydeliaStats ";
                    // A non-zero bATransmettre marks a row as pending;
                    // MarkStatistiquesIdsListAsUploaded resets it to 0, which removes the row from
                    // this result.
                    query += "where bATransmettre != 0 " + "; ";

                    lstRetour = db.Query<SocieteCydeliaStats>(query);
                }
            }
            catch (Exception e)
            {
                // Any failure, including a missing table, yields an empty list, so callers cannot
                // tell an error from "nothing pending".
                lstRetour = new List<SocieteCydeliaStats>();
            }

            return lstRetour;
        }
        #endregion Methodes privees (Recuperations)
        #endregion Methodes privees

        #region Methodes publiques
        #region Methodes publiques (Recuperations)
        /// <summary>
        /// Unions the pending rows of several stats tables into one list of Statistique, one query
        /// per entry of lstTypes, all run under a single lock so the queries are not interleaved
        /// with other locked calls on db; domaineCle is not used in the queries.
        /// </summary>
        public List<Statistique> GetStatistiquesList(string[] lstTypes, int? domaineCle = null)
        {
            List<Statistique> lstRetour;

            try
            {
                string qPattern;

                // Placeholders: {0} is the type label returned as a literal, {1} the stats table
                // and {2} its key column; the key is selected both as societeCydelia_cle and as
                // id, so rows from every table fill the same Statistique columns.
                qPattern  = "select {1}.{2}  as societeCydelia_cle,'{0}' as type,{1}.{2} as id,{1}.nbLectures as nbLectures,{1}.bFavori as bFavori,{1}.dateCreation as dateCreation,{1}.dateDerniereMaj as dateDerniereMaj,{1}.datePremiereLecture as datePremiereLecture,{1}.dateDerniereLecture as dateDerniereLecture ";
                qPattern += "from {1} ";
                qPattern += "where bATransmettre != 0 ";
                qPattern += "order by {1}.{2} asc " + "; ";

                lstRetour = new List<Statistique>();

                lock (locker)
                {
                    #region Statistiques sur les societes, articles, offres, evenements
                    foreach (string type in lstTypes)
                    {
                        string varTable, varColonne, query;

                        varTable  = type + "CydeliaStats";
                        // Worked example: type "Article" gives table "ArticleCydeliaStats" and
                        // column "articleCydeliaStats_cle" (first letter lowered, "_cle"
                        // appended); the table must follow this naming for the query to run.
                        varColonne = char.ToLowerInvariant(varTable[0]) + varTable.Substring(1) + "_cle";

                        query = string.Format(qPattern, type, varTable, varColonne);

                        // Results are appended in lstTypes order, each block sorted by its key
                        // ascending; an empty lstTypes gives an empty list, and a null one throws
                        // and is caught below.
                        lstRetour.AddRange(db.Query<Statistique>(query));
                    }
                    #endregion Statistiques sur les societes, articles, offres, evenements
                }
            }
            catch (Exception e)
            {
                // A failure on any one type discards the rows already collected for earlier types
                // and returns an empty list.
                lstRetour = new List<Statistique>();
            }

            return lstRetour;
        }
        #endregion Methodes publiques (Recuperations)

        #region Methodes publiques (Synchronisations)
        /// <summary>
        /// For each type paired with a list of ids, moves nbLectures into nbLecturesTotal, zeroes
        /// nbLectures, stamps dateTransmission and clears bATransmettre, so those rows leave
        /// GetStatistiquesList's result; returns true if at least one update ran.
        /// </summary>
        public bool MarkStatistiquesIdsListAsUploaded(string[] lstTypes, List<int>[] lstId, int? domaineCle = null)
        {
            bool bRetour;

        try
        {
            string qPattern;

            // nbLecturesTotal is read before nbLectures is zeroed within the same row update, e.g.
            // total 10 and reads 4 become total 14 and reads 0; dateTransmission receives the
            // current Unix time in seconds from strftime('%s', 'now').
            qPattern  = "update {0} set nbLecturesTotal=(nbLecturesTotal + nbLectures),nbLectures=0,dateTransmission=strftime('%s', 'now'),bATransmettre=0 ";
            qPattern += "where {0}.{1} in ({2}); ";

            bRetour = false;

            lock (locker)
            {
                // lstTypes[i] is paired with lstId[i]; if the arrays differ in length, the extra
                // entries of the longer one are ignored.
                int nbTypesMax = Math.Min(lstTypes.Count(), lstId.Length);

                for (int i = 0; i < nbTypesMax; i++)
                {
                    // Types with no ids run no update and do not make the result true; a null list
                    // at this index throws and makes the method return false.
                    if (lstId[i].Count >= 1)
                    {
                        string varTable, varColonne, varIds;
                        string query;

                        varTable  = lstTypes[i] + "CydeliaStats";
                        varColonne = char.ToLowerInvariant(varTable[0]) + varTable.Substring(1) + "_cle";
                        // Worked example: ids [3, 5] for type "Offre" give "update
                        // OffreCydeliaStats ... where OffreCydeliaStats.offreCydeliaStats_cle in
                        // (3,5);".
                        varIds = string.Join(",", lstId[i]);

                        query = string.Format(qPattern, varTable, varColonne, varIds);

                        // ExecuteScalar is only used to run the update here; its return value is
                        // discarded.
                        db.ExecuteScalar<int>(query);

                        bRetour = true;
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Updates executed earlier in the loop are not reverted by this method when a later
            // one throws; it simply reports false.
            bRetour = false;
        }

        return bRetour;
    }
        #endregion Methodes publiques (Synchronisations)

        #region Methodes publiques (Obtenir un jeu de donnees)
        #region Methodes publiques (Liste des articles)
        /// <summary>
        /// Returns one OfferViewModel per article (or per store and type when groupByType is set),
        /// filtered by domain, store, article types, universes, categories and keywords, with
        /// optional ordering; on failure the response keeps its default list.
        /// </summary>
        public GetListeOfferViewModel_Response GetListeOfferViewModel(List<TypeArticle> lstTypesArticles = null, List<int> lstUniversCles = null, List<int> lstCategoriesCles = null, string motsCles = null, int? societeCydeliaCle = null, SortFlags sortFlags = SortFlags.DateCreation, bool groupByType = false)
        {
            GetListeOfferViewModel_Response ret = new GetListeOfferViewModel_Response();

            try
            {
                lock (locker)
                {
                    string query, modeTri;

                    // Picto and Text are filled with constants 0 and ''; bToRead and bFavorite
                    // come from the article's stats row, and the inner join drops articles that
                    // have no ArticleCydeliaStats row.
                    query  = "select ArticleCydelia.articleCydelia_cle as Id,ArticleCydelia.titre as Title,ArticleCydelia.resume as Summary,ArticleCydelia.type as Type,Media.uri as UriMedia,SocieteCydelia.societeCydelia_cle as StoreId,Societe.enseigne as Store,0 as Picto,'' as Text,ArticleCydeliaStats.bALire as bToRead,ArticleCydeliaStats.bFavori as bFavorite ";
                    query += "from ArticleCydelia inner join ArticleCydeliaStats on (ArticleCydelia.articleCydelia_cle = ArticleCydeliaStats.articleCydeliaStats_cle) inner join SocieteCydelia using (societeCydelia_cle) inner join Societe using (societe_cle) ";
                    // Media, universe and category links are left joins, so articles without them
                    // still appear, but an article with several links yields one row per
                    // combination until the group by below.
                    query += "left join L_ArticleCydelia_Media using (articleCydelia_cle) left join Media on (Media.media_cle = L_ArticleCydelia_Media.media_cle) ";
                    query += "left join L_ArticleCydelia_UniversCydeLia using (articleCydeLia_cle) left join UniversCydeLia using (universCydeLia_cle) ";
                    query += "left join L_ArticleCydelia_CategorieCydeLia using (articleCydelia_cle) left join CategorieCydeLia using (categorieCydelia_cle) ";
                    // "where (1)" is always true and lets every optional filter that follows begin
                    // with "and".
                    query += "where (1) ";

                    if (domaineCle != null)
                    {
                        query += "and ArticleCydelia.domaine_cle=" + domaineCle + " ";
                    }

                    if (societeCydeliaCle != null)
                    {
                        query += "and SocieteCydelia.societeCydelia_cle=" + societeCydeliaCle + " ";
                    }

                    // With domaineCle 47, the media filter only checks the media type, and
                    // articles of type OffreNonAdherent are not excluded.
                    if (domaineCle == 47)
                    {
                        query += "and (Media.uri is null or Media.type = " + 0 + ") ";
                    }
                    else
                    {
                        // A row passes when it has no media, or when its media has type 0 (or
                        // none) and classement 1 (or none); OffreNonAdherent articles are then
                        // excluded.
                        query += "and (Media.uri is null or (((Media.type = " + 0 + ") or (Media.type is null)) and ((Media.classement = 1) or (Media.classement is null)) ) ) ";
                        query += "and (ArticleCydelia.type != " + (int)TypeArticle.OffreNonAdherent + ") ";
                    }

                    // The type filter applies only to a non-empty list without TypeArticle.Tous; a
                    // list of two types becomes "ArticleCydelia.type in (a,b)" with their integer
                    // values.
                    if ((lstTypesArticles != null) && (lstTypesArticles.Count() > 0) && !lstTypesArticles.Contains(TypeArticle.Tous))
                    {
                        query += "and ArticleCydelia.type in (";
                        for (int i = 0; i < lstTypesArticles.Count(); i ++)
                        {
                            if (i > 0) { query += ","; }
                            query += (int)lstTypesArticles[i];
                        }
                        query += ") ";
                    }

                    if ((lstUniversCles != null) && (lstUniversCles.Count() > 0))
                    {
                        // Filtering on a left-joined column discards rows whose join found
                        // nothing, so with this filter only articles linked to one of the listed
                        // universes remain.
                        query += "and UniversCydeLia.universCydeLia_cle in (" + string.Join(",", lstUniversCles) + ") ";
                    }

                    if ((lstCategoriesCles != null) && (lstCategoriesCles.Count() > 0))
                    {
                        query += "and CategorieCydeLia.categorieCydeLia_cle in (" + string.Join(",", lstCategoriesCles) + ") ";
                    }

                    if (!string.IsNullOrEmpty(motsCles))
                    {
                        // Doubling single quotes keeps the keywords inside the SQL literal, e.g.
                        // "l'est" becomes "l''est"; the search text then matches anywhere in the
                        // column through the surrounding % wildcards.
                        motsCles = motsCles.Replace("'", "''");
                        // SQLite's LIKE ignores case for ASCII letters, so the search matches the
                        // title, description, shop sign or category label regardless of case.
                        query += "and (" + "ArticleCydelia.titre like '%" + motsCles + "%' or ArticleCydelia.description like '%" + motsCles + "%' or Societe.enseigne like '%" + motsCles + "%' or CategorieCydeLia.libelle like '%" + motsCles + "%'" + ") ";
                    }

                    query += "group by ";
                    // Grouping collapses the duplicate rows produced by the media, universe and
                    // category joins; columns outside the group key take values from one row of
                    // each group, chosen by SQLite.
                    query += (groupByType ? "SocieteCydelia.societeCydelia_cle, ArticleCydelia.type" : "ArticleCydelia.articleCydelia_cle") + " ";

                    // With sortFlags 0, no order by is added and the row order is left to SQLite.
                    if (sortFlags != 0)
                    {
                        // Worked example: with Ascendant and DateDebutOffre set, the clause
                        // becomes "order by ArticleCydelia.dateDebutOffre asc"; without Ascendant,
                        // it is descending.
                        modeTri = (((sortFlags & SortFlags.Ascendant) == SortFlags.Ascendant) ? "asc" : "desc");

                        query += "order by ";

                        // Only DateDebutOffre changes the sort column; any other non-zero flags
                        // sort on dateCreation.
                        if ((sortFlags & SortFlags.DateDebutOffre) == SortFlags.DateDebutOffre)
                        {
                            query += "ArticleCydelia.dateDebutOffre ";
                        }
                        else
                        {
                            query += "ArticleCydelia.dateCreation ";
                        }

                        query += modeTri + " ";
                    }

                    query += "; ";

                    ret.lstOfferViewModel = db.Query<OfferViewModel>(query);
                }
            }
            catch (Exception e)
            {
                // The fresh response replaces any partial state, so callers receive the response's
                // default list after an error.
                ret = new GetListeOfferViewModel_Response();
            }

            return ret;
        }

        /// <summary>
        /// Returns one map point per store that has matching articles, with the store's
        /// coordinates, one universe and the semicolon-separated distinct article types.
        /// </summary>
        public GetListeGeolocViewModel_Response GetListeOfferGeolocViewModel(List<TypeArticle> lstTypesArticles = null, List<int> lstUniversCles = null, List<int> lstCategoriesCles = null, string motsCles = null)
        {
            GetListeGeolocViewModel_Response ret = new GetListeGeolocViewModel_Response();

            try
            {
                lock (locker)
                {
                    string query;

                    // Since min() is the only min or max aggregate, SQLite takes the bare columns
                    // (UniversKey, UniversWording and others) from the row with the lowest
                    // universe position; group_concat gives e.g. "1,3", rewritten to "1;3".
                    query  = "select SocieteCydelia.societeCydelia_cle as Id,Societe.enseigne as Store,ArticleCydelia.articleCydelia_cle as OfferId,Geolocalisation.latitude AS Latitude,Geolocalisation.longitude AS Longitude,Geolocalisation.altitude AS Altitude,min(UniversCydeLia.position) as _ignore1,UniversCydeLia.universCydeLia_cle as UniversKey,UniversCydeLia.libelle as UniversWording,replace(group_concat(distinct ArticleCydelia.type), ',', ';') as TypeList ";
                    query += "from ArticleCydelia inner join SocieteCydelia using (societeCydelia_cle) inner join Societe using (societe_cle) inner join Geolocalisation using (geolocalisation_cle) ";
                    query += "left join L_ArticleCydelia_UniversCydeLia using (articleCydeLia_cle) left join UniversCydeLia using (universCydeLia_cle) ";
                    // The category tables are joined only when a category or keyword filter refers
                    // to CategorieCydeLia; without the join those clauses could not resolve the
                    // column.
                    if ((lstCategoriesCles != null && lstCategoriesCles.Count() > 0) || !string.IsNullOrEmpty(motsCles)) { query += "left join L_ArticleCydelia_CategorieCydeLia using (articleCydelia_cle) left join CategorieCydeLia using (categorieCydelia_cle) "; }
                    query += "where (1) ";

                    if (domaineCle != null)
                    {
                        query += "and ArticleCydelia.domaine_cle=" + domaineCle + " ";
                    }

                    // Unlike the offer list, OffreNonAdherent articles are excluded here whatever
                    // the domain.
                    query += "and (ArticleCydelia.type != " + (int)TypeArticle.OffreNonAdherent + ") ";

                    if ((lstTypesArticles != null) && (lstTypesArticles.Count() > 0) && !lstTypesArticles.Contains(TypeArticle.Tous))
                    {
                        query += "and ArticleCydelia.type in (";
                        for (int i = 0; i < lstTypesArticles.Count(); i++)
                        {
                            if (i > 0) { query += ","; }
                            query += (int)lstTypesArticles[i];
                        }
                        query += ") ";
                    }

                    if ((lstUniversCles != null) && (lstUniversCles.Count() > 0))
                    {
                        query += "and UniversCydeLia.universCydeLia_cle in (" + string.Join(",", lstUniversCles) + ") ";
                    }

                    if ((lstCategoriesCles != null) && (lstCategoriesCles.Count() > 0))
                    {
                        query += "and CategorieCydeLia.categorieCydeLia_cle in (" + string.Join(",", lstCategoriesCles) + ") ";
                    }

                    if (!string.IsNullOrEmpty(motsCles))
                    {
                        motsCles = motsCles.Replace("'", "''");
                        query += "and (" + "ArticleCydelia.titre like '%" + motsCles + "%' or ArticleCydelia.description like '%" + motsCles + "%' or Societe.enseigne like '%" + motsCles + "%' or CategorieCydeLia.libelle like '%" + motsCles + "%'" + ") ";
                    }

                    // One row per store; each store keeps the bare column values chosen through
                    // the min() aggregate above.
                    query += "group by SocieteCydelia.societeCydelia_cle ";
                    // Stores are ordered by the dateCreation of the row kept for each group,
                    // newest first.
                    query += "order by ArticleCydelia.dateCreation desc ";

                    query += "; ";

                    ret.lstGeolocViewModel = db.Query<GeolocViewModel>(query);
                }
            }
            catch (Exception e)
            {
                ret = new GetListeGeolocViewModel_Response();
            }

            return ret;
        }

        /// <summary>
        /// Returns one StoreViewModel per store with address, media and read and favourite flags,
        /// ordered by shop sign, and optionally limited to stores matching article filters, recent
        /// creation or a current offer.
        /// </summary>
        public GetListeStoreViewModel_Response GetListeStoreViewModel(bool bAvecAuMoinsUneOffreEnCours = false, List<TypeArticle> lstTypesArticles = null, int? nbDerniersMois = null, List<int> lstUniversCles = null, List<int> lstCategoriesCles = null, string motsCles = null)
        {
            GetListeStoreViewModel_Response ret = new GetListeStoreViewModel_Response();

            try
            {
                lock (locker)
                {
                    string query;

                    query  = "select SocieteCydelia.societeCydelia_cle as Id,Societe.enseigne as Title,Geolocalisation.adresse1 as Address1,Geolocalisation.adresse2 as Address2,Geolocalisation.complementAdresse as Address3,Geolocalisation.codePostal as PostalCode,Geolocalisation.ville as City,Geolocalisation.pays as Country,Media.uri as UriMedia,0 as Picto,'' as Text,SocieteCydeliaStats.bALire as bToRead,SocieteCydeliaStats.bFavori as bFavorite ";
                    // Stores with no SocieteCydeliaStats row or no Geolocalisation row are dropped
                    // by these inner joins.
                    query += "from SocieteCydelia inner join SocieteCydeliaStats on (SocieteCydelia.societeCydelia_cle = SocieteCydeliaStats.societeCydeliaStats_cle) inner join Societe using (societe_cle) inner join Geolocalisation using (geolocalisation_cle) ";
                    // The article, universe and category joins are added only when a filter needs
                    // those tables, since each article multiplies the store's rows; the group by
                    // collapses them back.
                    if ((bAvecAuMoinsUneOffreEnCours)
                        || ((lstTypesArticles != null) && (lstTypesArticles.Count() > 0) && !lstTypesArticles.Contains(TypeArticle.Tous)) || ((lstUniversCles != null) && (lstUniversCles.Count() > 0)) || ((lstCategoriesCles != null) && (lstCategoriesCles.Count() > 0))
                        || (!string.IsNullOrEmpty(motsCles)))
                    { query += "left join ArticleCydelia using (societeCydelia_cle) left join L_ArticleCydelia_UniversCydeLia using (articleCydeLia_cle) left join UniversCydeLia using (universCydeLia_cle) left join L_ArticleCydelia_CategorieCydeLia using (articleCydelia_cle) left join CategorieCydeLia using (categorieCydelia_cle) "; }
                    query += "left join L_SocieteCydelia_Media using (societeCydelia_cle) left join Media on (Media.media_cle = L_SocieteCydelia_Media.media_cle) ";
                    query += "where (1) ";

                    if (domaineCle != null)
                    {
                        query += "and SocieteCydelia.domaine_cle=" + domaineCle + " ";
                    }

                    // With domaineCle 47, the store media filter only checks the type; otherwise
                    // classement must be 1 or absent too.
                    if (domaineCle == 47)
                    {
                        query += "and (Media.uri is null or Media.type = " + 0 + ") ";
                    }
                    else
                    {
                        query += "and (Media.uri is null or (((Media.type = " + 0 + ") or (Media.type is null)) and ((Media.classement = 1) or (Media.classement is null)) ) ) ";
                    }

                    if ((lstUniversCles != null) && (lstUniversCles.Count() > 0))
                    {
                        query += "and UniversCydeLia.universCydeLia_cle in (" + string.Join(",", lstUniversCles) + ") ";
                    }

                    if ((lstCategoriesCles != null) && (lstCategoriesCles.Count() > 0))
                    {
                        query += "and CategorieCydeLia.categorieCydeLia_cle in (" + string.Join(",", lstCategoriesCles) + ") ";
                    }

                    if ((nbDerniersMois != null) && (nbDerniersMois > 0))
                    {
                        // substr keeps the first 19 characters of dateCreation, the "YYYY-MM-DD
                        // HH:MM:SS" part, for strftime; with nbDerniersMois 3, the bound is
                        // strftime('%s', 'now', '-3 months').
                        query += "and strftime('%s', substr(societeCydelia.dateCreation, 1, 19)) >= strftime('%s', 'now',"+"'-" + nbDerniersMois + " months"+"') ";
                    }

                    if ((lstTypesArticles != null) && (lstTypesArticles.Count() > 0) && !lstTypesArticles.Contains(TypeArticle.Tous))
                    {
                        // The explicit "is not null" test drops stores without any article
                        // whenever a type filter is active.
                        query += "and ((ArticleCydelia.type is not null) and ArticleCydelia.type in (";
                        for (int i = 0; i < lstTypesArticles.Count(); i++)
                        {
                            if (i > 0) { query += ","; }
                            query += (int)lstTypesArticles[i];
                        }
                        query += ")) ";
                    }

                    if (bAvecAuMoinsUneOffreEnCours)
                    {
                        // Keeps stores with at least one article whose dateFin is now or later;
                        // stores without articles give a null comparison and are dropped.
                        query += "and strftime('%s', substr(articleCydelia.dateFin, 1, 19)) >= strftime('%s', 'now') ";
                    }

                    if (!string.IsNullOrEmpty(motsCles))
                    {
                        motsCles = motsCles.Replace("'", "''");
                        // Unlike the offer list, the keyword search covers the store comment
                        // instead of article title and description.
                        query += "and (" + "Societe.enseigne like '%" + motsCles + "%' or SocieteCydelia.commentaire like '%" + motsCles + "%' or CategorieCydeLia.libelle like '%" + motsCles + "%'" + ") ";
                    }

                    query += "group by SocieteCydelia.societeCydelia_cle ";

                    // upper() makes the alphabetical order ignore letter case for ASCII names.
                    query += "order by upper(Societe.enseigne) asc ";

                    query += "; ";

                    ret.lstStoreViewModel = db.Query<StoreViewModel>(query);
                }
            }
            catch (Exception e)
            {
                ret = new GetListeStoreViewModel_Response();
            }

            return ret;
        }

        /// <summary>
        /// Same filters as GetListeStoreViewModel but returns map points; the article and universe
        /// joins are always present, because the universe and type list columns need them, while
        /// categories are joined only when a filter may use them.
        /// </summary>
        public GetListeGeolocViewModel_Response GetListeStoreGeolocViewModel(bool bAvecAuMoinsUneOffreEnCours = false, List<TypeArticle> lstTypesArticles = null, int? nbDerniersMois = null, List<int> lstUniversCles = null, List<int> lstCategoriesCles = null, string motsCles = null)
        {
            GetListeGeolocViewModel_Response ret = new GetListeGeolocViewModel_Response();

            try
            {
                lock (locker)
                {
                    string query;

                    query  = "select SocieteCydelia.societeCydelia_cle as Id,Societe.enseigne as Store,Geolocalisation.latitude AS Latitude,Geolocalisation.longitude AS Longitude,Geolocalisation.altitude AS Altitude,min(UniversCydeLia.position) as _ignore1,UniversCydeLia.universCydeLia_cle as UniversKey,UniversCydeLia.libelle as UniversWording,replace(group_concat(distinct ArticleCydelia.type), ',', ';') as TypeList ";
                    query += "from SocieteCydelia inner join Societe using (societe_cle) inner join Geolocalisation using (geolocalisation_cle) ";
                    query += "left join ArticleCydelia using (societeCydelia_cle) left join L_ArticleCydelia_UniversCydeLia using (articleCydeLia_cle) left join UniversCydeLia using (universCydeLia_cle) ";
                    if ((bAvecAuMoinsUneOffreEnCours)
                        || ((lstCategoriesCles != null) && (lstCategoriesCles.Count() > 0)) || ((lstTypesArticles != null) && (lstTypesArticles.Count() > 0) && !lstTypesArticles.Contains(TypeArticle.Tous))
                        || (!string.IsNullOrEmpty(motsCles)))
                    { query += "left join L_ArticleCydelia_CategorieCydeLia using (articleCydelia_cle) left join CategorieCydeLia using (categorieCydelia_cle) "; }
                    query += "left join L_SocieteCydelia_Media using (societeCydelia_cle) left join Media on (Media.media_cle = L_SocieteCydelia_Media.media_cle) ";
                    query += "where (1) ";

                    if (domaineCle != null)
                    {
                        query += "and SocieteCydelia.domaine_cle=" + domaineCle + " ";
                    }

                    if ((lstUniversCles != null) && (lstUniversCles.Count() > 0))
                    {
                        query += "and UniversCydeLia.universCydeLia_cle in (" + string.Join(",", lstUniversCles) + ") ";
                    }

                    if ((lstCategoriesCles != null) && (lstCategoriesCles.Count() > 0))
                    {
                        query += "and CategorieCydeLia.categorieCydeLia_cle in (" + string.Join(",", lstCategoriesCles) + ") ";
                    }

                    if ((nbDerniersMois != null) && (nbDerniersMois > 0))
                    {
                        // Same recent-creation test as the store list: only stores created within
                        // the last nbDerniersMois months remain, and zero or negative values
                        // disable it.
                        query += "and strftime('%s', substr(societeCydelia.dateCreation, 1, 19)) >= strftime('%s', 'now'," + "'-" + nbDerniersMois + " months" + "') ";
                    }

                    if ((lstTypesArticles != null) && (lstTypesArticles.Count() > 0) && !lstTypesArticles.Contains(TypeArticle.Tous))
                    {
                        query += "and ((ArticleCydelia.type is not null) and ArticleCydelia.type in (";
                        for (int i = 0; i < lstTypesArticles.Count(); i++)
                        {
                            if (i > 0) { query += ","; }
                            query += (int)lstTypesArticles[i];
                        }
                        query += ")) ";
                    }

                    if (bAvecAuMoinsUneOffreEnCours)
                    {
                        // Stores are kept when any of their article rows ends now or later; other
                        // rows of the same store are dropped before grouping.
                        query += "and strftime('%s', substr(articleCydelia.dateFin, 1, 19)) >= strftime('%s', 'now') ";
                    }

                    if (!string.IsNullOrEmpty(motsCles))
                    {
                        motsCles = motsCles.Replace("'", "''");
                        query += "and (" + "Societe.enseigne like '%" + motsCles + "%' or SocieteCydelia.commentaire like '%" + motsCles + "%' or CategorieCydeLia.libelle like '%" + motsCles + "%'" + ") ";
                    }

                    // Grouping gives one point per store; the min() aggregate picks which row
                    // supplies the universe columns.
                    query += "group by SocieteCydelia.societeCydelia_cle ";

                    query += "order by upper(Societe.enseigne) asc ";

                    query += "; ";

                    ret.lstGeolocViewModel = db.Query<GeolocViewModel>(query);
                }
            }
            catch (Exception e)
            {
                ret = new GetListeGeolocViewModel_Response();
            }

            return ret;
        }

        /// <summary>
        /// Returns the map point of a single store, built from the same columns as the list
        /// variants, with no domain or article filters.
        /// </summary>
        public GetListeGeolocViewModel_Response GetStoreGeolocViewModel(int societeCydelia_cle)
        {
            GetListeGeolocViewModel_Response ret = new GetListeGeolocViewModel_Response();

            try
            {
                lock (locker)
                {
                    string query;

                    query  = "select SocieteCydelia.societeCydelia_cle as Id,Societe.enseigne as Store,Geolocalisation.latitude AS Latitude,Geolocalisation.longitude AS Longitude,Geolocalisation.altitude AS Altitude,min(UniversCydeLia.position) as _ignore1,UniversCydeLia.universCydeLia_cle as UniversKey,UniversCydeLia.libelle as UniversWording,replace(group_concat(distinct ArticleCydelia.type), ',', ';') as TypeList ";
                    query += "from SocieteCydelia inner join Societe using (societe_cle) inner join Geolocalisation using (geolocalisation_cle) ";
                    query += "left join ArticleCydelia using (societeCydelia_cle) left join L_ArticleCydelia_UniversCydeLia using (articleCydeLia_cle) left join UniversCydeLia using (universCydeLia_cle) ";
                    // With aggregates and no group by, SQLite returns exactly one row; if no store
                    // has this key, that row's columns are all null.
                    query += "where SocieteCydelia.societeCydelia_cle = " + societeCydelia_cle + ";";

                    ret.lstGeolocViewModel = db.Query<GeolocViewModel>(query);
                }
            }
            catch (Exception e)
            {
                ret = new GetListeGeolocViewModel_Response();
            }

            return ret;
        }
        #endregion Methodes publiques (Liste des articles)

        #region Methodes publiques (Liste des univers)
        /// <summary>
        /// Lists every universe with its media URI, ordered by position, restricted to the current
        /// domain when domaineCle is set; IsSelected always starts at 0.
        /// </summary>
        public GetListeUniverseViewModel_Response GetListeUniverseViewModel()
        {
            GetListeUniverseViewModel_Response ret = new GetListeUniverseViewModel_Response();

            try
            {
                lock (locker)
                {
                    string query;

                    query  = "select UniversCydeLia.universCydeLia_cle as Id,UniversCydeLia.libelle as Name,Media.uri as UriMedia,0 as IsSelected ";
                    // The inner join keeps only universes that reference an existing Media row.
                    query += "from UniversCydeLia inner join Media using (media_cle) ";
                    query += "where (1) ";

                    if (domaineCle != null)
                    {
                        query += "and UniversCydeLia.domaine_cle=" + domaineCle + " ";
                    }

                    // Ties in position are returned in the order SQLite yields them.
                    query += "order by UniversCydeLia.position asc ";

                    query += "; ";

                    ret.lstUniverseViewModel = db.Query<UniverseViewModel>(query);
                }
            }
            catch (Exception e)
            {
                ret = new GetListeUniverseViewModel_Response();
            }

            return ret;
        }
        #endregion Methodes publiques (Liste des univers)
        #endregion Methodes publiques (Obtenir un jeu de donnees)
        #endregion Methodes publiques
    }
}
