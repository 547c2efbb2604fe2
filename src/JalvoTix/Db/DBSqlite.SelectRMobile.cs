/*
 * Removes and reads the local SQLite rows behind mobile articles, companies, categories,
 * universes, media, parameters and config, and lists key/version pairs for them. Every method runs
 * its statements inside lock(locker) on the shared db connection, and the pair lists read the
 * shared domaineCle field as a domain filter. Deletes remove dependent rows before the rows that
 * their subqueries read, and each step sits in its own try so one failed statement does not stop
 * the rest. Failures are reported by return value instead of exceptions: -1 from deletes, null
 * from single-record selects and an empty list from list queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SQLite;
using JalvoTix.Models;
using JalvoTix.ModelsWebservices;

namespace JalvoTix.Db
{
    public partial class DBSqlite
    {
        /// <summary>
        /// Deletes an article and its dependants in this order: its media, categories, universes,
        /// Info row, Stats row, and finally the ArticleCydelia row. A media, category or universe
        /// row is deleted only when this article holds its last link, so rows still shared with
        /// other records survive. Returns 0 when every step succeeded and -1 when any step threw.
        /// The remaining steps still run after a failure, so -1 can mean a partial delete.
        /// </summary>
        private int ArticleCydeliaRMobile_Delete(int articleCydelia_cle)
        {
            int r = 0;
            try
            {
                // The shared locker keeps this run of statements from interleaving with other
                // methods of the class that use the same connection.
                lock (locker)
                {
                    string requete;

                    try
                    {
                        // The subquery picks each media linked to this article whose link count
                        // across the article, company and universe link tables is below 2, meaning
                        // this article's link is its only one. Example: a media linked to this
                        // article and to one company counts 1+1+0 = 2 and is kept; a media linked
                        // only here counts 1 and is deleted.
                        requete = "delete from Media where media_cle in ";
                        requete += "( ";
                        requete += "select L_ArticleCydelia_Media.media_cle as cle1 from L_ArticleCydelia_Media where L_ArticleCydelia_Media.articleCydelia_cle=" + articleCydelia_cle + " ";
                        requete += "and ( select ( ( select count(*) from L_ArticleCydelia_Media where L_ArticleCydelia_Media.media_cle = cle1 ) ";
                        requete += "+ ( select count(*) from L_SocieteCydelia_Media where L_SocieteCydelia_Media.media_cle = cle1 ) ";
                        requete += "+ ( select count(*) from L_UniversCydelia_Media where L_UniversCydelia_Media.media_cle = cle1 ) ";
                        requete += ") as nb ) < 2 ";
                        requete += ") ; ";
                        db.ExecuteScalar<int>(requete);
                        // The link rows are removed only after the media delete, because that
                        // delete's subquery finds its candidates through these same link rows.
                        requete = "delete from L_ArticleCydelia_Media where L_ArticleCydelia_Media.articleCydelia_cle=" + articleCydelia_cle + " ; ";
                        db.ExecuteScalar<int>(requete);
                    }
                    catch (Exception ex)
                    {
                        // The failure is recorded, but execution falls through to the next block
                        // so the other tables are still cleaned.
                        r = -1;
                    }

                    try
                    {
                        requete = "delete from CategorieCydeLia where categorieCydeLia_cle in ";
                        requete += "( ";
                        // The inner select collects this article's categories. The outer group by
                        // keeps those with fewer than 2 links in total, so categories shared with
                        // another article stay. As with media, this runs before the link rows are
                        // removed.
                        requete += "select categorieCydeLia_cle from L_ArticleCydelia_CategorieCydelia where categorieCydeLia_cle in ( select categorieCydeLia_cle from L_ArticleCydelia_CategorieCydelia where articleCydelia_cle=" + articleCydelia_cle + " ) group by categorieCydeLia_cle having count(*) < 2 ";
                        requete += ") ; ";
                        db.ExecuteScalar<int>(requete);
                        requete = "delete from L_ArticleCydelia_CategorieCydelia where L_ArticleCydelia_CategorieCydelia.articleCydelia_cle=" + articleCydelia_cle + " ; ";
                        db.ExecuteScalar<int>(requete);
                    }
                    catch (Exception ex)
                    {
                        r = -1;
                    }

                    try
                    {
                        requete = "delete from Media where media_cle in ";
                        requete += "( ";
                        // Universe media follow two rules: the universe must be linked to no
                        // article but this one, and the media must have fewer than 2 rows across
                        // the three media link tables. The media_cle read here is the universe's
                        // own column, not a link table.
                        requete += "select UniversCydelia.media_cle as cle1 from UniversCydeLia inner join L_ArticleCydelia_UniversCydelia using (universCydelia_cle) where L_ArticleCydelia_UniversCydelia.articleCydelia_cle=" + articleCydelia_cle + " ";
                        requete += "and ( select count(*) from L_ArticleCydelia_UniversCydelia as L2 where L2.universCydeLia_cle = UniversCydeLia.universCydeLia_cle ) < 2 ";
                        requete += "and ( select ( ( select count(*) from L_ArticleCydelia_Media where L_ArticleCydelia_Media.media_cle = cle1 ) ";
                        requete += "+ ( select count(*) from L_SocieteCydelia_Media where L_SocieteCydelia_Media.media_cle = cle1 ) ";
                        requete += "+ ( select count(*) from L_UniversCydelia_Media where L_UniversCydelia_Media.media_cle = cle1 ) ";
                        requete += ") as nb ) < 2 ";
                        requete += ") ; ";
                        // This has to run before the universe rows are deleted, because the
                        // subquery above joins UniversCydeLia to reach each universe's media_cle.
                        db.ExecuteScalar<int>(requete);
                        requete = "delete from UniversCydeLia where universCydeLia_cle in ";
                        requete += "( ";
                        // Same rule as for categories: only universes whose single link is to this
                        // article are deleted. The link rows are removed in the next statement.
                        requete += "select universCydeLia_cle from L_ArticleCydelia_UniversCydelia where universCydeLia_cle in ( select universCydeLia_cle from L_ArticleCydelia_UniversCydelia where articleCydelia_cle=" + articleCydelia_cle + " ) group by universCydeLia_cle having count(*) < 2 ";
                        requete += ") ; ";
                        db.ExecuteScalar<int>(requete);
                        requete = "delete from L_ArticleCydelia_UniversCydelia where L_ArticleCydelia_UniversCydelia.articleCydelia_cle=" + articleCydelia_cle + " ; ";
                        db.ExecuteScalar<int>(requete);
                    }
                    catch (Exception ex)
                    {
                        r = -1;
                    }

                    try
                    {
                        requete = "delete from ArticleCydeliaInfo where ArticleCydeliaInfo.articleCydelia_cle=" + articleCydelia_cle + " ; ";
                        db.ExecuteScalar<int>(requete);
                    }
                    catch (Exception ex)
                    {
                        r = -1;
                    }

                    try
                    {
                        // The Stats row is looked up with the article's own key in
                        // articleCydeliaStats_cle, so the two tables share one key.
                        requete = "delete from ArticleCydeliaStats where ArticleCydeliaStats.articleCydeliaStats_cle=" + articleCydelia_cle + " ; ";
                        db.ExecuteScalar<int>(requete);
                    }
                    catch (Exception ex)
                    {
                        r = -1;
                    }


                    try
                    {
                        // The article row goes last, after every statement that filters by it.
                        requete = "delete from ArticleCydelia where ArticleCydelia.articleCydelia_cle=" + articleCydelia_cle + " ; ";
                        db.ExecuteScalar<int>(requete);
                    }
                    catch (Exception ex)
                    {
                        r = -1;
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached only if something escapes the inner handlers.
                r = -1;
            }
            return r;
        }

        /// <summary>
        /// Deletes a company together with its geolocation, trade (Metier), shared-rule media,
        /// Societe row with its Coord and CompteBancaire, Info and Stats rows, and then the
        /// SocieteCydelia row. Each inner catch is empty, so failed steps leave r at 0. The method
        /// returns -1 only when an exception escapes the inner handlers.
        /// </summary>
        private int SocieteCydeliaRMobile_Delete(int societeCydelia_cle)
        {
            int r = 0;
            try
            {
                lock (locker)
                {
                    string requete;

                    try
                    {
                        // The scalar subquery needs the SocieteCydelia row to find
                        // geolocalisation_cle, so this runs while that row still exists. If no
                        // company matches, the subquery yields NULL and nothing is deleted.
                        requete = "delete from Geolocalisation where Geolocalisation.geolocalisation_cle= ( select SocieteCydelia.geolocalisation_cle from SocieteCydelia where SocieteCydelia.societeCydelia_cle=" + societeCydelia_cle + " ) ; ";
                        db.ExecuteScalar<int>(requete);
                    }
                    catch (Exception ex)
                    {

                    }

                    try
                    {
                        requete = "delete from Metier where Metier.metier_cle= ( select SocieteCydelia.metier_cle from SocieteCydelia where SocieteCydelia.societeCydelia_cle=" + societeCydelia_cle + " ) ; ";
                        db.ExecuteScalar<int>(requete);
                    }
                    catch (Exception ex)
                    {

                    }

                    try
                    {
                        // Same last-link rule as for article media: a media is deleted only when
                        // its total count in the three link tables is below 2. The company's own
                        // link rows are then removed.
                        requete = "delete from Media where media_cle in ";
                        requete += "( ";
                        requete += "select L_SocieteCydelia_Media.media_cle as cle1 from L_SocieteCydelia_Media where L_SocieteCydelia_Media.societeCydelia_cle=" + societeCydelia_cle + " ";
                        requete += "and ( select ( ( select count(*) from L_ArticleCydelia_Media where L_ArticleCydelia_Media.media_cle = cle1 ) ";
                        requete += "+ ( select count(*) from L_SocieteCydelia_Media where L_SocieteCydelia_Media.media_cle = cle1 ) ";
                        requete += "+ ( select count(*) from L_UniversCydelia_Media where L_UniversCydelia_Media.media_cle = cle1 ) ";
                        requete += ") as nb ) < 2 ";
                        requete += ") ; ";
                        db.ExecuteScalar<int>(requete);
                        requete = "delete from L_SocieteCydelia_Media where L_SocieteCydelia_Media.societeCydelia_cle=" + societeCydelia_cle + " ; ";
                        db.ExecuteScalar<int>(requete);
                    }
                    catch (Exception ex)
                    {

                    }

                    try
                    {
                        // Coord and CompteBancaire are found through the Societe row, so both
                        // deletes must come before the Societe row is removed. Societe in turn
                        // must go before SocieteCydelia, which supplies its key.
                        requete = "delete from Coord where coord_cle= ( select Societe.coord_cle from Societe inner join SocieteCydelia using(societe_cle) where SocieteCydelia.societeCydelia_cle=" + societeCydelia_cle + " ) ; ";
                        db.ExecuteScalar<int>(requete);
                        requete = "delete from CompteBancaire where compteBancaire_cle= ( select Societe.compteBancaire_cle from Societe inner join SocieteCydelia using(societe_cle) where SocieteCydelia.societeCydelia_cle=" + societeCydelia_cle + " ) ; ";
                        db.ExecuteScalar<int>(requete);
                        requete = "delete from Societe where societe_cle= ( select SocieteCydelia.societe_cle from SocieteCydelia where SocieteCydelia.societeCydelia_cle=" + societeCydelia_cle + " ) ; ";
                        db.ExecuteScalar<int>(requete);
                    }
                    catch (Exception ex)
                    {

                    }

                    try
                    {
                        requete = "delete from SocieteCydeliaInfo where SocieteCydeliaInfo.societeCydelia_cle=" + societeCydelia_cle + " ; ";
                        db.ExecuteScalar<int>(requete);
                    }
                    catch (Exception ex)
                    {

                    }

                    try
                    {
                        // As with articles, the Stats row uses the company key as its own key.
                        requete = "delete from SocieteCydeliaStats where SocieteCydeliaStats.societeCydeliaStats_cle=" + societeCydelia_cle + " ; ";
                        db.ExecuteScalar<int>(requete);
                    }
                    catch (Exception ex)
                    {

                    }


                    try
                    {
                        // The company row goes last because every earlier subquery in this method
                        // goes through it.
                        requete = "delete from SocieteCydelia where SocieteCydelia.societeCydelia_cle=" + societeCydelia_cle + " ; ";
                        db.ExecuteScalar<int>(requete);
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
            catch (Exception ex)
            {
                r = -1;
            }
            return r;
        }

        /// <summary>
        /// Deletes the category's Info row and then the category row. Each statement is independent
        /// and its failure is swallowed, so this returns 0 unless something escapes the inner
        /// handlers. The category's link rows are not touched here.
        /// </summary>
        private int CategorieCydeLiaRMobile_Delete(int categorieCydeLia_cle)
        {
            int r = 0;
            try
            {
                lock (locker)
                {
                    string requete;

                    try
                    {
                        requete = "delete from CategorieCydeLiaInfo where CategorieCydeLiaInfo.categorieCydeLia_cle=" + categorieCydeLia_cle + " ; ";
                        db.ExecuteScalar<int>(requete);
                    }
                    catch (Exception ex)
                    {

                    }

                    try
                    {
                        requete = "delete from CategorieCydeLia where CategorieCydeLia.categorieCydeLia_cle=" + categorieCydeLia_cle + " ; ";
                        db.ExecuteScalar<int>(requete);
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
            catch (Exception ex)
            {
                r = -1;
            }
            return r;
        }

        /// <summary>
        /// Same two-step pattern for a universe: the Info row first, then the UniversCydeLia row.
        /// Inner failures are ignored and -1 comes only from the outer catch.
        /// </summary>
        private int UniversCydeLiaRMobile_Delete(int universCydeLia_cle)
        {
            int r = 0;
            try
            {
                lock (locker)
                {
                    string requete;

                    try
                    {
                        requete = "delete from UniversCydeLiaInfo where UniversCydeLiaInfo.universCydeLia_cle=" + universCydeLia_cle + " ; ";
                        db.ExecuteScalar<int>(requete);
                    }
                    catch (Exception ex)
                    {

                    }

                    try
                    {
                        requete = "delete from UniversCydeLia where UniversCydeLia.universCydeLia_cle=" + universCydeLia_cle + " ; ";
                        db.ExecuteScalar<int>(requete);
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
            catch (Exception ex)
            {
                r = -1;
            }
            return r;
        }

        /// <summary>
        /// Same two-step pattern for a media: the MediaInfo row first, then the Media row. Link
        /// rows that point at this media are left in place.
        /// </summary>
        private int MediaRMobile_Delete(int media_cle)
        {
            int r = 0;
            try
            {
                lock (locker)
                {
                    string requete;

                    try
                    {
                        requete = "delete from MediaInfo where MediaInfo.media_cle=" + media_cle + " ; ";
                        db.ExecuteScalar<int>(requete);
                    }
                    catch (Exception ex)
                    {

                    }

                    try
                    {
                        requete = "delete from Media where Media.media_cle=" + media_cle + " ; ";
                        db.ExecuteScalar<int>(requete);
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
            catch (Exception ex)
            {
                r = -1;
            }
            return r;
        }


        /// <summary>
        /// Builds an ArticleCydeliaRMobileV1 for one article. The article, Info and Stats rows are
        /// required: their catch blocks rethrow, which lands in the outer catch and makes the
        /// method return null. The media, category and universe lists are optional. If one of those
        /// queries fails, the property keeps whatever value the new object gave it.
        /// </summary>
        private ArticleCydeliaRMobileV1 ArticleCydeliaRMobile_Select(int articleCydelia_cle)
        {
            ArticleCydeliaRMobileV1 r;
            try
            {
                lock (locker)
                {
                    string requete;

                    r = new ArticleCydeliaRMobileV1();

                    try
                    {
                        requete = "select * from ArticleCydelia where articleCydelia_cle=" + articleCydelia_cle + " ; ";
                        // Indexing [0] throws when the query returns no row, so a missing article
                        // becomes an exception and the method returns null.
                        r.articleCydelia = db.Query<ArticleCydelia>(requete)[0];
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }

                    try
                    {
                        // The group by collapses duplicate joined rows so each media appears once.
                        // The order by classement gives the caller media in ranking order.
                        requete = "select Media.* from ArticleCydelia inner join L_ArticleCydelia_Media using(articleCydelia_cle) inner join Media using(media_cle) where articleCydelia_cle=" + articleCydelia_cle + " group by Media.media_cle order by Media.classement asc ; ";
                        r.media = db.Query<Media>(requete);
                    }
                    catch (Exception ex)
                    {

                    }

                    try
                    {
                        requete = "select CategorieCydeLia.* from ArticleCydelia inner join L_ArticleCydelia_CategorieCydeLia using(articleCydelia_cle) inner join CategorieCydeLia using(categorieCydeLia_cle) where articleCydelia_cle=" + articleCydelia_cle + " group by CategorieCydeLia.categorieCydeLia_cle ; ";
                        r.categorieCydeLia = db.Query<CategorieCydeLia>(requete);
                    }
                    catch (Exception ex)
                    {

                    }

                    try
                    {
                        // After the universes are loaded, each one gets its Media row through its
                        // own media_cle in a separate query. A universe whose media is missing
                        // keeps its media property unset, and the loop moves on.
                        requete = "select UniversCydeLia.* from ArticleCydelia inner join L_ArticleCydelia_UniversCydeLia using(articleCydelia_cle) inner join UniversCydeLia using(UniversCydeLia_cle) where articleCydelia_cle=" + articleCydelia_cle + " group by UniversCydeLia.universCydelia_cle ; ";
                        r.universCydeLia = db.Query<UniversCydeLia>(requete);

                        // chargement des médias
                        for (int i = 0; i < r.universCydeLia.Count(); i++)
                        {
                            try
                            {
                                requete = "select * from Media where media_cle=" + r.universCydeLia[i].media_cle + " ; ";
                                r.universCydeLia[i].media = db.Query<Media>(requete)[0];

                            }
                            catch (Exception ex)
                            {

                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }


                    try
                    {
                        requete = "select * from ArticleCydeliaInfo where articleCydelia_cle=" + articleCydelia_cle + " ; ";
                        // Unlike the optional lists, a missing Info row fails the whole select.
                        r.articleCydeliaInfo = db.Query<ArticleCydeliaInfo>(requete)[0];
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }

                    try
                    {
                        requete = "select * from ArticleCydeliaStats where articleCydeliaStats_cle=" + articleCydelia_cle + " ; ";
                        // Stats is fetched with the article key in articleCydeliaStats_cle,
                        // matching the key the delete method uses.
                        r.articleCydeliaStats = db.Query<ArticleCydeliaStats>(requete)[0];
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }

                }
            }
            catch (Exception ex)
            {
                // Any failure of a required part discards the partly filled object.
                r = null;
            }
            return r;
        }

        /// <summary>
        /// Builds a SocieteCydeliaRMobileV1 for one company. The SocieteCydelia row must load
        /// first, because its geolocalisation_cle, metier_cle and societe_cle drive later queries.
        /// Required parts are the company row, Societe, Info, counters and Stats; geolocation,
        /// trade, media, Coord, bank account and opening hours are optional. groupByType changes
        /// only how the offer counter is computed.
        /// </summary>
        private SocieteCydeliaRMobileV1 SocieteCydeliaRMobile_Select(int societeCydelia_cle, bool groupByType = false)
        {
            SocieteCydeliaRMobileV1 r;
            try
            {
                lock (locker)
                {
                    string requete;

                    r = new SocieteCydeliaRMobileV1();

                    try
                    {
                        requete = "select * from SocieteCydelia where societeCydelia_cle=" + societeCydelia_cle + " ; ";
                        r.societeCydelia = db.Query<SocieteCydelia>(requete)[0];
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }

                    try
                    {
                        // If the company's geolocalisation_cle matches no row, [0] throws. That
                        // exception is swallowed here, so geolocalisation simply stays unset.
                        requete = "select * from Geolocalisation where geolocalisation_cle=" + r.societeCydelia.geolocalisation_cle + " ; ";
                        r.geolocalisation = db.Query<Geolocalisation>(requete)[0];
                    }
                    catch (Exception ex)
                    {

                    }

                    try
                    {
                        requete = "select * from Metier where metier_cle=" + r.societeCydelia.metier_cle + " ; ";
                        r.metier = db.Query<Metier>(requete)[0];
                    }
                    catch (Exception ex)
                    {

                    }


                    try
                    {
                        requete = "select Media.* from SocieteCydelia inner join L_SocieteCydelia_Media using(societeCydelia_cle) inner join Media using(media_cle) where societeCydelia_cle=" + societeCydelia_cle + " group by Media.media_cle order by Media.classement asc ; ";
                        r.media = db.Query<Media>(requete);
                    }
                    catch (Exception ex)
                    {
                    }


                    try
                    {
                        // The Societe row is required, and the Coord and CompteBancaire lookups
                        // below read their keys from it.
                        requete = "select * from Societe where societe_cle=" + r.societeCydelia.societe_cle + " ; ";
                        r.societe = db.Query<Societe>(requete)[0];
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }

                    try
                    {
                        requete = "select * from Coord where coord_cle=" + r.societe.coord_cle + " ; ";
                        // Coord and CompteBancaire are attached to r.societe itself rather than to
                        // r.
                        r.societe.coord = db.Query<Coord>(requete)[0];
                    }
                    catch (Exception ex)
                    {

                    }

                    try
                    {
                        requete = "select * from CompteBancaire where comptebancaire_cle=" + r.societe.comptebancaire_cle + " ; ";
                        r.societe.compteBancaire = db.Query<CompteBancaire>(requete)[0];
                    }
                    catch (Exception ex)
                    {

                    }


                    try
                    {
                        requete = "select * from HeureOuverture where societeCydelia_cle=" + societeCydelia_cle + " ; ";
                        // Only the first HeureOuverture row found for the company is kept. When
                        // there is none, the property keeps its default.
                        r.heureOuverture = db.Query<HeureOuverture>(requete)[0];
                    }
                    catch (Exception ex)
                    {

                    }


                    try
                    {
                        requete = "select * from SocieteCydeliaInfo where societeCydelia_cle=" + societeCydelia_cle + " ; ";
                        r.societeCydeliaInfo = db.Query<SocieteCydeliaInfo>(requete)[0];
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }

                    try
                    {
                        // With groupByType, the counting query becomes a subquery grouped by
                        // company and type, and this outer query adds up its rows. nbActus and
                        // nbSorties come out the same as without grouping. nbOffres instead counts
                        // the distinct offer types that have at least one article. Example: 3
                        // PetitAnnonce, 2 OffreCode and 1 Sortie give inner rows (0,0,3), (0,0,2),
                        // (0,1,0). The result is nbOffres 2 with grouping, against 5 without.
                        requete = groupByType ? "select sum(nbActus) as nbActus, sum(nbSorties) as nbSorties, count(nullif(nbOffres, 0)) as nbOffres from (" : "";
                        requete += "select ";
                        // Each sum adds 1 per article whose type falls in the bucket. One pass
                        // over the joined rows therefore yields all three counters.
                        requete += "sum(case when type=" + (int)ArticleCydeliaType.ActualiteEvenement + " then 1 else 0 end) as nbActus, ";
                        requete += "sum(case when type=" + (int)ArticleCydeliaType.Sortie + " then 1 else 0 end) as nbSorties, ";
                        requete += "sum(case when type in (";
                        requete += (int)ArticleCydeliaType.PetitAnnonce + ",";
                        requete += (int)ArticleCydeliaType.OffreSession + ",";
                        requete += (int)ArticleCydeliaType.OffreCode + ",";
                        requete += (int)ArticleCydeliaType.OffreCart + ",";
                        requete += (int)ArticleCydeliaType.OffreFid + ",";
                        requete += (int)ArticleCydeliaType.Vae + ",";
                        requete += (int)ArticleCydeliaType.Partenariat + ",";
                        requete += (int)ArticleCydeliaType.SocieteNative;
                        requete += ") then 1 else 0 end) as nbOffres ";
                        requete += "from SocieteCydelia inner join articleCydelia using(societeCydelia_cle) ";
                        // OffreNonAdherent passes this filter but matches none of the three sums,
                        // so it adds nothing to any counter. In the grouped form its row has
                        // nbOffres 0, which nullif drops from the count.
                        requete += "where articleCydelia.type in (" + (int)ArticleCydeliaType.ActualiteEvenement + "," + (int)ArticleCydeliaType.PetitAnnonce + "," + (int)ArticleCydeliaType.OffreSession + "," + (int)ArticleCydeliaType.OffreCode + "," + (int)ArticleCydeliaType.OffreCart + "," + (int)ArticleCydeliaType.OffreFid + "," + (int)ArticleCydeliaType.Vae + "," + (int)ArticleCydeliaType.Partenariat + "," + (int)ArticleCydeliaType.Sortie + "," + (int)ArticleCydeliaType.SocieteNative + "," + (int)TypeArticle.OffreNonAdherent + ")  ";
                        requete += "and societeCydelia_cle=" + societeCydelia_cle + " ";
                        requete += groupByType ? "group by societeCydelia_cle, type)" : "group by societeCydelia_cle";
                        requete += ";";
                        // Without grouping, a company with no matching article yields no row, so
                        // FirstOrDefault returns null and the counters already on the new object
                        // are kept. In the grouped form the outer aggregate always returns one
                        // row, so that fallback is not reached.
                        r.societeCydeliaCompteurs = db.Query<SocieteCydeliaCompteurs>(requete).FirstOrDefault() ?? r.societeCydeliaCompteurs;
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }

                    try
                    {
                        requete = "select * from SocieteCydeliaStats where societeCydeliaStats_cle=" + societeCydelia_cle + " ; ";
                        // Stats uses the company key as its own key, as in the delete method.
                        r.societeCydeliaStats = db.Query<SocieteCydeliaStats>(requete)[0];
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any required part that is missing or fails makes the caller receive null instead
                // of a partial object.
                r = null;
            }
            return r;
        }

        /// <summary>
        /// Returns the parametres row with this key, or null when there is no such row or the query
        /// fails. The freshly created object is replaced by the query result and is never returned
        /// itself.
        /// </summary>
        private Parametres Parametres_Select(int parametres_cle)
        {
            Parametres r;
            try
            {
                lock (locker)
                {
                    string requete;

                    r = new Parametres();

                    try
                    {
                        requete = "select * from parametres where parametres_cle=" + parametres_cle + " ; ";
                        // An empty result makes [0] throw; the rethrow sends it to the outer
                        // catch, which sets the result to null.
                        r = db.Query<Parametres>(requete)[0];
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
            catch (Exception ex)
            {
                r = null;
            }
            return r;
        }

        /// <summary>
        /// Same pattern as Parametres_Select for the Config table: it returns the matching row, or
        /// null when there is no row or the query throws.
        /// </summary>
        private Config Config_Select(int config_cle)
        {
            Config r;
            try
            {
                lock (locker)
                {
                    string requete;

                    r = new Config();

                    try
                    {
                        requete = "select * from Config where config_cle=" + config_cle + " ; ";
                        r = db.Query<Config>(requete)[0];
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
            catch (Exception ex)
            {
                r = null;
            }
            return r;
        }

        /// <summary>
        /// Lists each article key with the version from its Info row. Articles without an Info row
        /// are left out because of the inner join. When domaineCle is set, only articles of that
        /// domain are returned. Any failure gives an empty list, never null.
        /// </summary>
        private List<P_IdVersion> GetArticlesIdVersionListe()
        {
            List<P_IdVersion> r;
            try
            {
                lock (locker)
                {
                    // construction de la requete
                    string requete = "select distinct(ArticleCydelia.articleCydelia_cle) as id, ArticleCydeliaInfo.version as version from ArticleCydelia inner join ArticleCydeliaInfo using (articleCydelia_cle) ";
                    // filtre par domaine
                    if (domaineCle.HasValue)
                    {
                        // domaineCle is a nullable field shared by the class. Without a value,
                        // articles of every domain are listed.
                        requete += "where ArticleCydelia.domaine_cle=" + domaineCle + " ";
                    }
                    requete += "; ";
                    // Envoi de la requete
                    r = db.Query<P_IdVersion>(requete);
                }
            }
            catch (Exception ex)
            {
                r = new List<P_IdVersion>();
            }
            return r;
        }

        /// <summary>
        /// Same as the article list for companies: key and Info version pairs, with the domain
        /// filter applied to SocieteCydelia.domaine_cle, and an empty list on failure.
        /// </summary>
        private List<P_IdVersion> GetSocietesIdVersionListe()
        {
            List<P_IdVersion> r;
            try
            {
                lock (locker)
                {
                    // construction de la requete
                    string requete = "select distinct(SocieteCydelia.societeCydelia_cle) as id, SocieteCydeliaInfo.version as version from SocieteCydelia inner join SocieteCydeliaInfo using (societeCydelia_cle) ";
                    // filtre par domaine
                    if (domaineCle.HasValue)
                    {
                        requete += "where SocieteCydelia.domaine_cle=" + domaineCle + " ";
                    }
                    requete += "; ";
                    // Envoi de la requete
                    r = db.Query<P_IdVersion>(requete);
                }
            }
            catch (Exception ex)
            {
                r = new List<P_IdVersion>();
            }
            return r;
        }

        /// <summary>
        /// Lists categories with their Info version. When a domain is set, a category is included
        /// only if it is linked to at least one article of that domain.
        /// </summary>
        private List<P_IdVersion> GetCategorieIdVersionListe()
        {
            List<P_IdVersion> r;
            try
            {
                lock (locker)
                {
                    // construction de la requete
                    string requete = "select distinct(CategorieCydeLia.categorieCydeLia_cle) as id, CategorieCydeLiaInfo.version as version from CategorieCydeLia inner join CategorieCydeLiaInfo using (categorieCydeLia_cle) ";
                    // filtre par domaine
                    if (domaineCle.HasValue)
                    {
                        // Categories have no domain column of their own, so the filter goes
                        // through the article links. Linked categories appear once per link, and
                        // distinct collapses those repeats.
                        requete += "inner join L_ArticleCydelia_CategorieCydeLia using(categorieCydeLia_cle) inner join ArticleCydelia using(articleCydeLia_cle) where ArticleCydelia.domaine_cle=" + domaineCle + " ";
                    }
                    requete += "; ";
                    // Envoi de la requete
                    r = db.Query<P_IdVersion>(requete);
                }
            }
            catch (Exception ex)
            {
                r = new List<P_IdVersion>();
            }
            return r;
        }

        /// <summary>
        /// Same as the category list for universes: with a domain set, a universe counts only when
        /// it is linked to an article of that domain.
        /// </summary>
        private List<P_IdVersion> GetUniversIdVersionListe()
        {
            List<P_IdVersion> r;
            try
            {
                lock (locker)
                {
                    // construction de la requete
                    string requete = "select distinct(UniversCydeLia.universCydeLia_cle) as id, UniversCydeLiaInfo.version as version from UniversCydeLia inner join UniversCydeLiaInfo using (universCydeLia_cle) ";
                    // filtre par domaine
                    if (domaineCle.HasValue)
                    {
                        requete += "inner join L_ArticleCydelia_UniversCydeLia using(universCydeLia_cle) inner join ArticleCydelia using(articleCydeLia_cle) where ArticleCydelia.domaine_cle=" + domaineCle + " ";
                    }
                    requete += "; ";
                    // Envoi de la requete
                    r = db.Query<P_IdVersion>(requete);
                }
            }
            catch (Exception ex)
            {
                r = new List<P_IdVersion>();
            }
            return r;
        }

        /// <summary>
        /// Lists media with their MediaInfo version. With no domain set, every media that has an
        /// Info row is listed. With a domain set, a media is included if an article, a company or a
        /// universe of that domain refers to it.
        /// </summary>
        private List<P_IdVersion> GetMediaIdVersionListe()
        {
            List<P_IdVersion> r;
            try
            {
                lock (locker)
                {
                    // construction de la requete
                    string requete;
                    // filtre par domaine
                    if (!domaineCle.HasValue)
                    {
                        requete = "select distinct(Media.media_cle) as id, MediaInfo.version as version from Media inner join MediaInfo using (media_cle) ";
                    }
                    else
                    {
                        // The three branches cover media reached through article links, through
                        // company links and through a universe's own media_cle. union removes
                        // media found by more than one branch.
                        requete = "select distinct(Media.media_cle) as id, MediaInfo.version as version from Media inner join MediaInfo using (media_cle) inner join L_ArticleCydelia_Media using(media_cle) inner join ArticleCydelia using(articleCydeLia_cle) where ArticleCydelia.domaine_cle=" + domaineCle + " union ";
                        requete += "select distinct(Media.media_cle) as id, MediaInfo.version as version from Media inner join MediaInfo using (media_cle) inner join L_SocieteCydelia_Media using(media_cle) inner join SocieteCydelia using(societeCydeLia_cle) where SocieteCydelia.domaine_cle=" + domaineCle + " union ";
                        requete += "select distinct(Media.media_cle) as id, MediaInfo.version as version from Media inner join MediaInfo using (media_cle) inner join UniversCydelia using(media_cle) where UniversCydelia.domaine_cle=" + domaineCle + " ";
                    }
                    requete += "; ";
                    // Envoi de la requete
                    r = db.Query<P_IdVersion>(requete);
                }
            }
            catch (Exception ex)
            {
                r = new List<P_IdVersion>();
            }
            return r;
        }

        private List<ArticleCydeliaStats> GetArticleCydeliaStatsList(int? domaineCle = null)
        {
            // Returns every ArticleCydeliaStats row whose bATransmettre flag is nonzero, across
            // all domains, or an empty list if the query fails.
            List< ArticleCydeliaStats> r;
            try
            {
                lock (locker)
                {
                    // construction de la requete
                    string requete = "select ArticleCydeliaStats.* from ArticleCydeliaStats where bATransmettre != 0 ; ";
                    // Envoi de la requete
                    r = db.Query<ArticleCydeliaStats>(requete);
                }
            }
            catch (Exception ex)
            {
                r = new List<ArticleCydeliaStats>();
            }
            return r;
        }
    }
}
