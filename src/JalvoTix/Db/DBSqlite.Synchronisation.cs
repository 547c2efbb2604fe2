/*
 * Pulls catalogue changes from the web service into the local SQLite store, one entity type at a
 * time (articles, companies, categories, universes, media, then universe-category links), after
 * optionally uploading statistics first. For each type it sends the locally held id/version list
 * and receives one command per id. It deletes locally the ids marked "D", then downloads the ids
 * marked "C" or "U" in batches whose size comes from the matching granularity parameter. Each
 * downloaded batch is written inside its own transaction while holding locker, so batches already
 * committed stay in place if a later one fails. The result is a bitmask of the types that changed,
 * or a negative code.
 */
#region FRAMEWORK
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
#endregion
#region MODELS
using JalvoTix.Models;
using JalvoTix.ModelsWebservices;
#endregion
#region Webservice
using JalvoTix.Ws.Params;
using JalvoTix.Ws.Responses;
#endregion
using SQLite;


namespace JalvoTix.Db
{
    public partial class DBSqlite
    {
        /// <summary>
        /// Returns 0 when flags is Aucun, -1000 when wsQuery is null, and -1 when anything inside
        /// the try throws. Otherwise it returns the int value of a SynchroFlags mask built from the
        /// change counters. Only the Articles, Societes, Categories, Univers and Medias bits can
        /// appear in that mask. Statistiques and UniversCategories are never reported, even when
        /// they ran.
        /// </summary>
        public async Task<int> RC_Synchronisation(int connexion_cle, int domaine_cle,
            long entrepot_cle, SynchroFlags flags, bool bCleanDb,
            int granulariteStatistiques = 64, int granulariteArticles = 32, int granulariteSocietes = 32, int granulariteCategories = 128,
            int granulariteUnivers = 128, int granulariteMedias = 128, int granulariteUniversCategories = 128)
        {
            // The empty check is made on the caller's flags before any expansion, so Aucun returns
            // 0 without touching wsQuery or the database.
            if ((flags == SynchroFlags.Aucun))
                return 0;
            if ((flags & SynchroFlags.Articles) == SynchroFlags.Articles || (flags & SynchroFlags.Societes) == SynchroFlags.Societes)
            {
                // Asking for articles or companies pulls in the whole linked catalogue. For
                // example, flags = Societes becomes Articles|Societes|Medias|Univers|Categories,
                // and the next test then adds UniversCategories as well.
                flags |= SynchroFlags.Articles | SynchroFlags.Societes | SynchroFlags.Medias | SynchroFlags.Univers | SynchroFlags.Categories;
            }
            if ((flags & SynchroFlags.Univers) == SynchroFlags.Univers || (flags & SynchroFlags.Categories) == SynchroFlags.Categories)
            {
                // This test must come after the expansion above, because that expansion can set
                // Univers and Categories, which in turn require the link table to be rebuilt.
                flags |= SynchroFlags.UniversCategories;
            }
            // The test sits after flag handling but before the try block, so a missing client
            // gives -1000 rather than the generic -1.
            if (wsQuery == null)
                return -1000;

            // Any exception in any section, including the rethrow from a failed article insert,
            // ends the whole synchronisation with -1. Work already committed or deleted by earlier
            // sections and batches is kept.
            try
            {
                #region Etats
                // These counters count both local deletions and inserted rows for each type. They
                // are the only input to the returned mask.
                int nbArticleModifs = 0;
                int nbSocieteModifs = 0;
                int nbMediaModifs = 0;
                int nbUniversModifs = 0;
                int nbCategorieModifs = 0;
                int nbUniversCategorieModifs = 0;
                #endregion

                // Upload statistiques before
                if ((flags & SynchroFlags.Statistiques) == SynchroFlags.Statistiques)
                    await RC_UploadStatistiques(granulariteStatistiques).ConfigureAwait(false);

                #region Synchro-Ws et mise en table Articles
                if ((flags & SynchroFlags.Articles) == SynchroFlags.Articles)
                {
                    // The request carries the local id/version list for articles, so the server
                    // can answer with one command per id that differs from its own state.
                    AisSynchro_Params param = new AisSynchro_Params(appInfos, "<password>", connexion_cle, domaine_cle, GetArticlesIdVersionListe());
                    AisSynchro_Response res = await wsQuery.AisSynchroArticles(param).ConfigureAwait(false);

                    // A null response or a null command list skips the whole article section.
                    // nbArticleModifs then stays 0 and the Articles bit is not returned.
                    if (res != null && res.idCommandList != null)
                    {
                        // Walking backwards lets RemoveAt(index) shrink the list without shifting
                        // the entries still to be visited.
                        for (int index = res.idCommandList.Count - 1; index >= 0; index--)
                        {
                            switch (res.idCommandList[index].cmd)
                            {
                                // Created or updated: kept for download
                                case "C":
                                case "U":
                                    // continue skips the RemoveAt below, so once this loop ends
                                    // the list holds only the "C" and "U" entries, in their
                                    // original order.
                                    continue;
                                case "D":
                                    // The deletion runs immediately and outside any transaction,
                                    // so it stays done even if a later download batch fails.
                                    ArticleCydeliaRMobile_Delete(res.idCommandList[index].id);
                                    nbArticleModifs++;
                                    break;
                                // Repliqué:
                                case "R":
                                default:
                                    break;
                            }
                            // Reached for "D", "R" and any unknown command, so those ids are never
                            // downloaded.
                            res.idCommandList.RemoveAt(index);
                        }

                        // One parameter object is reused for every batch. Its idList is cleared
                        // before each request, so it carries only the current batch.
                        AisGetListe_Params param2 = new AisGetListe_Params(appInfos, connexion_cle);
                        int nb_req = granulariteArticles;
                        for (int i = 0; i < res.idCommandList.Count; i += nb_req)
                        {
                            // A full batch is taken while at least nb_req ids remain from i
                            // onwards, otherwise the remainder is taken. For example, with 70 ids
                            // and nb_req 32, i = 0 and 32 give 32 each, and i = 64 gives 70 % 32 =
                            // 6. With 64 ids, the second batch is still a full 32.
                            int nb_items = i <= (res.idCommandList.Count - nb_req) ? nb_req : res.idCommandList.Count % nb_req;

                            param2.idList.Clear();
                            for (int j = 0; j < nb_items; j++)
                            {
                                param2.idList.Add(res.idCommandList[i + j].id);
                            }
                            // One web call per batch. The batches run one after another, because
                            // each await finishes before the next idList is built.
                            AisGetListeArticleCydelia_Response res2 = await wsQuery.AisGetListeArticleCydelia(param2).ConfigureAwait(false);

                            // A null reply skips only this batch, and the loop goes on to request
                            // the next one.
                            if (res2 != null && res2.articleAisList != null)
                            {
                                // The transaction covers a single batch, so a failure rolls back
                                // only the rows of this batch.
                                DbBeginTransaction();
                                try
                                {
                                    // The inserts hold locker, so they are serialised against any
                                    // other code that locks the same object.
                                    lock (locker)
                                    {
                                        for (int j = 0; j < res2.articleAisList.Count(); j++)
                                        {
                                            // A negative result from the insert is treated as a
                                            // failure and turned into an exception, so the catch
                                            // below can roll back this batch.
                                            if (ArticleCydeliaRMobile_Insert(res2.articleAisList[j]) < 0)
                                                throw new Exception("ArticleCydeliaRMobile_Insert");
                                            nbArticleModifs++;
                                        }
                                    }
                                }
                                catch (System.Exception e)
                                {
                                    // After the rollback the exception is rethrown. It is caught
                                    // by the outer handler, which makes the method return -1, and
                                    // the later sections do not run.
                                    DbRollback();
                                    throw e;
                                }
                                // The commit is reached only when every article of the batch was
                                // inserted without a negative result.
                                DbCommit();
                            }
                        }
                    }
                }
                #endregion

                #region Synchro-Ws et mise en table Sociétés
                // Companies follow the same pattern as articles: local deletions first, then
                // batched downloads sized by granulariteSocietes.
                if ((flags & SynchroFlags.Societes) == SynchroFlags.Societes)
                {
                    AisSynchro_Params param = new AisSynchro_Params(appInfos, "<password>", connexion_cle, domaine_cle, GetSocietesIdVersionListe());
                    AisSynchro_Response res = await wsQuery.AisSynchroSocietes(param).ConfigureAwait(false);

                    if (res != null && res.idCommandList != null)
                    {
                        for (int index = res.idCommandList.Count - 1; index >= 0; index--)
                        {
                            switch (res.idCommandList[index].cmd)
                            {
                                // Created or updated: kept for download
                                case "C":
                                case "U":
                                    continue;
                                case "D":
                                    SocieteCydeliaRMobile_Delete(res.idCommandList[index].id);
                                    nbSocieteModifs++;
                                    break;
                                // Repliqué:
                                case "R":
                                default:
                                    break;
                            }
                            // As for articles, only "C" and "U" ids survive this loop to be
                            // downloaded.
                            res.idCommandList.RemoveAt(index);
                        }

                        AisGetListe_Params param2 = new AisGetListe_Params(appInfos, connexion_cle);
                        int nb_req = granulariteSocietes;
                        for (int i = 0; i < res.idCommandList.Count; i += nb_req)
                        {
                            // Same batch split as for articles. For example, 40 ids with nb_req 32
                            // give batches of 32 and 8.
                            int nb_items = i <= (res.idCommandList.Count - nb_req) ? nb_req : res.idCommandList.Count % nb_req;

                            param2.idList.Clear();
                            for (int j = 0; j < nb_items; j++)
                            {
                                param2.idList.Add(res.idCommandList[i + j].id);
                            }
                            AisGetListeSocieteCydelia_Response res2 = await wsQuery.AisGetListeSocieteCydelia(param2).ConfigureAwait(false);

                            if (res2 != null && res2.societeAisList != null)
                            {
                                DbBeginTransaction();
                                try
                                {
                                    lock (locker)
                                    {
                                        for (int j = 0; j < res2.societeAisList.Count(); j++)
                                        {
                                            // Unlike the article loop, the return value of this
                                            // insert is not checked.
                                            SocieteCydeliaRMobile_Insert(res2.societeAisList[j]);
                                            nbSocieteModifs++;
                                        }
                                    }
                                }
                                catch (System.Exception e)
                                {
                                }
                                DbCommit();
                            }
                        }
                    }
                }
                #endregion

                #region Synchro-Ws et mise en table Catégories
                // Categories run before universes and links. The category ids stored here are what
                // the UniversCategories section reads back later.
                if ((flags & SynchroFlags.Categories) == SynchroFlags.Categories)
                {
                    AisSynchro_Params param = new AisSynchro_Params(appInfos, "<password>", connexion_cle, domaine_cle, GetCategorieIdVersionListe());
                    AisSynchro_Response res = await wsQuery.AisSynchroCategories(param).ConfigureAwait(false);

                    if (res != null && res.idCommandList != null)
                    {
                        for (int index = res.idCommandList.Count - 1; index >= 0; index--)
                        {
                            switch (res.idCommandList[index].cmd)
                            {
                                // Created or updated: kept for download
                                case "C":
                                case "U":
                                    continue;
                                case "D":
                                    CategorieCydeLiaRMobile_Delete(res.idCommandList[index].id);
                                    nbCategorieModifs++;
                                    break;
                                // Repliqué:
                                case "R":
                                default:
                                    break;
                            }
                            res.idCommandList.RemoveAt(index);
                        }

                        AisGetListe_Params param2 = new AisGetListe_Params(appInfos, connexion_cle);
                        int nb_req = granulariteCategories;
                        for (int i = 0; i < res.idCommandList.Count; i += nb_req)
                        {
                            // Same batch split. With the default granularity of 128, up to 128
                            // category ids go into each request.
                            int nb_items = i <= (res.idCommandList.Count - nb_req) ? nb_req : res.idCommandList.Count % nb_req;

                            param2.idList.Clear();
                            for (int j = 0; j < nb_items; j++)
                            {
                                param2.idList.Add(res.idCommandList[i + j].id);
                            }
                            AisGetListeCategorieCydeLia_Response res2 = await wsQuery.AisGetListeCategorieCydeLia(param2).ConfigureAwait(false);

                            if (res2 != null && res2.categorieAisList != null)
                            {
                                DbBeginTransaction();
                                try
                                {
                                    lock (locker)
                                    {
                                        for (int j = 0; j < res2.categorieAisList.Count(); j++)
                                        {
                                            CategorieCydeLiaRMobile_Insert(res2.categorieAisList[j]);
                                            nbCategorieModifs++;
                                        }
                                    }
                                }
                                catch (System.Exception e)
                                {
                                }
                                DbCommit();
                            }
                        }
                    }
                }
                #endregion

                #region Synchro-Ws et mise en table Univers
                // Universes follow the same delete-then-download pattern, with batches sized by
                // granulariteUnivers.
                if ((flags & SynchroFlags.Univers) == SynchroFlags.Univers)
                {
                    AisSynchro_Params param = new AisSynchro_Params(appInfos, "<password>", connexion_cle, domaine_cle, GetUniversIdVersionListe());
                    AisSynchro_Response res = await wsQuery.AisSynchroUnivers(param).ConfigureAwait(false);

                    if (res != null && res.idCommandList != null)
                    {
                        for (int index = res.idCommandList.Count - 1; index >= 0; index--)
                        {
                            switch (res.idCommandList[index].cmd)
                            {
                                // Created or updated: kept for download
                                case "C":
                                case "U":
                                    continue;
                                case "D":
                                    UniversCydeLiaRMobile_Delete(res.idCommandList[index].id);
                                    nbUniversModifs++;
                                    break;
                                // Repliqué:
                                case "R":
                                default:
                                    break;
                            }
                            res.idCommandList.RemoveAt(index);
                        }

                        AisGetListe_Params param2 = new AisGetListe_Params(appInfos, connexion_cle);
                        int nb_req = granulariteUnivers;
                        for (int i = 0; i < res.idCommandList.Count; i += nb_req)
                        {
                            // Same batch split, using granulariteUnivers as nb_req.
                            int nb_items = i <= (res.idCommandList.Count - nb_req) ? nb_req : res.idCommandList.Count % nb_req;

                            param2.idList.Clear();
                            for (int j = 0; j < nb_items; j++)
                            {
                                param2.idList.Add(res.idCommandList[i + j].id);
                            }
                            AisGetListeUniversCydeLia_Response res2 = await wsQuery.AisGetListeUniversCydeLia(param2).ConfigureAwait(false);

                            if (res2 != null && res2.universAisList != null)
                            {
                                DbBeginTransaction();
                                try
                                {
                                    lock (locker)
                                    {
                                        for (int j = 0; j < res2.universAisList.Count(); j++)
                                        {
                                            UniversCydeLiaRMobile_Insert(res2.universAisList[j]);
                                            nbUniversModifs++;
                                        }
                                    }
                                }
                                catch (System.Exception e)
                                {
                                }
                                DbCommit();
                            }
                        }
                    }
                }
                #endregion

                #region Synchro-Ws et mise en table Medias
                // Media follow the same pattern, with batches sized by granulariteMedias. Their
                // deletions go through MediaRMobile_Delete.
                if ((flags & SynchroFlags.Medias) == SynchroFlags.Medias)
                {
                    AisSynchro_Params param = new AisSynchro_Params(appInfos, "<password>", connexion_cle, domaine_cle, GetMediaIdVersionListe());
                    AisSynchro_Response res = await wsQuery.AisSynchroMedias(param).ConfigureAwait(false);

                    if (res != null && res.idCommandList != null)
                    {
                        for (int index = res.idCommandList.Count - 1; index >= 0; index--)
                        {
                            switch (res.idCommandList[index].cmd)
                            {
                                // Created or updated: kept for download
                                case "C":
                                case "U":
                                    continue;
                                case "D":
                                    MediaRMobile_Delete(res.idCommandList[index].id);
                                    nbMediaModifs++;
                                    break;
                                // Repliqué:
                                case "R":
                                default:
                                    break;
                            }
                            res.idCommandList.RemoveAt(index);
                        }

                        AisGetListe_Params param2 = new AisGetListe_Params(appInfos, connexion_cle);
                        int nb_req = granulariteMedias;
                        for (int i = 0; i < res.idCommandList.Count; i += nb_req)
                        {
                            // Same batch split, using granulariteMedias as nb_req.
                            int nb_items = i <= (res.idCommandList.Count - nb_req) ? nb_req : res.idCommandList.Count % nb_req;

                            param2.idList.Clear();
                            for (int j = 0; j < nb_items; j++)
                            {
                                param2.idList.Add(res.idCommandList[i + j].id);
                            }
                            AisGetListeMedia_Response res2 = await wsQuery.AisGetListeMedia(param2).ConfigureAwait(false);

                            if (res2 != null && res2.mediaList != null)
                            {
                                DbBeginTransaction();
                                try
                                {
                                    lock (locker)
                                    {
                                        for (int j = 0; j < res2.mediaList.Count(); j++)
                                        {
                                            MediaRMobile_Insert(res2.mediaList[j]);
                                            nbMediaModifs++;
                                        }
                                    }
                                }
                                catch (System.Exception e)
                                {
                                }
                                DbCommit();
                            }
                        }
                    }
                }
                #endregion

                #region Synchro-Ws et mise en table UniversCategories
                // No server-side diff is requested for the links. The command list is built
                // locally from the category ids, and the link table is rebuilt from the server's
                // answer.
                if ((flags & SynchroFlags.UniversCategories) == SynchroFlags.UniversCategories)
                {
                    // A fresh response object stands in for a server reply. Its idCommandList is
                    // filled just below.
                    AisSynchro_Response res = new AisSynchro_Response();
                    List<P_IdVersion> categories = GetCategorieIdVersionListe();
                    if (categories != null && categories.Count > 0)
                    {
                        for (int i = 0; i < categories.Count; i++)
                        {
                            // Every local category id is marked "C", so each one is requested
                            // again from the server.
                            res.idCommandList.Add(new IdCommand(categories.ElementAt(i).id, "C"));
                        }
                    }

                    if (res != null && res.idCommandList != null)
                    {
                        // Since the list was filled only with "C" entries, this loop removes
                        // nothing and keeps every category id.
                        for (int index = res.idCommandList.Count - 1; index >= 0; index--)
                        {
                            switch (res.idCommandList[index].cmd)
                            {
                                // Created or updated: kept for download
                                case "C":
                                case "U":
                                    continue;
                                case "D":
                                    nbUniversCategorieModifs++;
                                    break;
                                // Repliqué:
                                case "R":
                                default:
                                    break;
                            }
                            res.idCommandList.RemoveAt(index);
                        }

                        AisGetListe_Params param2 = new AisGetListe_Params(appInfos, connexion_cle);
                        // Batches here are sized by granulariteUniversCategories, and each request
                        // holds category ids.
                        int nb_req = granulariteUniversCategories;
                        for (int i = 0; i < res.idCommandList.Count; i += nb_req)
                        {
                            int nb_items = i <= (res.idCommandList.Count - nb_req) ? nb_req : res.idCommandList.Count % nb_req;

                            param2.idList.Clear();
                            for (int j = 0; j < nb_items; j++)
                            {
                                param2.idList.Add(res.idCommandList[i + j].id);
                            }
                            AisGetListeUniversCategorie_Response res2 = await wsQuery.AisGetListeUniversCategorieCydeLia(param2).ConfigureAwait(false);

                            if (res2 != null && res2.universCategorieAisList != null)
                            {
                                DbBeginTransaction();
                                // The existing links for domaine_cle are emptied only on the first
                                // batch, and only if that batch returned a list. The emptying runs
                                // inside the same transaction as the first inserts, so the old
                                // rows are removed and the first new rows are added by a single
                                // commit.
                                if (i == 0)
                                    UniversCategorieAis_Empty(domaine_cle, false);
                                try
                                {
                                    lock (locker)
                                    {
                                        for (int j = 0; j < res2.universCategorieAisList.Count(); j++)
                                        {
                                            // Each row of the reply is inserted.
                                            // nbUniversCategorieModifs counts these rows but does
                                            // not feed the returned mask.
                                            UniversCategorieAis_Insert(res2.universCategorieAisList[j]);
                                            nbUniversCategorieModifs++;
                                        }
                                    }
                                }
                                catch (System.Exception e)
                                {
                                }
                                DbCommit();
                            }
                        }
                    }
                }
                #endregion

                #region Clean DB
                // The cleanup runs after every requested section has finished. The bCleanDb value
                // is passed through unchanged.
                DbClean(bCleanDb);
                #endregion


                // Each bit is set only when its counter is above zero. For example, 3 articles
                // deleted and 0 changes elsewhere give a result of (int)SynchroFlags.Articles.
                SynchroFlags etats = SynchroFlags.Aucun;
                etats |= nbArticleModifs > 0 ? SynchroFlags.Articles : SynchroFlags.Aucun;
                etats |= nbSocieteModifs > 0 ? SynchroFlags.Societes : SynchroFlags.Aucun;
                etats |= nbCategorieModifs > 0 ? SynchroFlags.Categories : SynchroFlags.Aucun;
                etats |= nbUniversModifs > 0 ? SynchroFlags.Univers : SynchroFlags.Aucun;
                etats |= nbMediaModifs > 0 ? SynchroFlags.Medias : SynchroFlags.Aucun;

                // A positive result means at least one of the five reported types changed. 0 means
                // nothing changed, or no flag was requested.
                return (int)etats;
            }
            catch (Exception e)
            {
                // The caught exception is not passed on. Every failure inside the try, whether
                // from the web service, a delete, the cleanup or a rethrown insert error, gives
                // the same -1.
                return -1;
            }
        }
    }
}
