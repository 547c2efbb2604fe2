/*
 * Wraps the web-service calls that register a device, open a session and exchange data, keeping
 * the shared results in fields of the partial DBSqlite class. ConnexionConnect stores a session id
 * and salt. ConnexionLogin sends that session id and stores connexionCle and connexionTokenServer,
 * which InformationsPorteurGet and InformationsPorteurSet require before they make any request.
 * SetupDevice and UpdateDeviceCtl keep the device uid in appInfos and in the stored Parametres in
 * step with the server. UploadStats sends local statistics in chunks and marks each acknowledged
 * chunk as uploaded. Every method catches any exception and turns it into false or null, so
 * callers cannot tell an offline failure from a server refusal.
 */
using System;
using System.Collections.Generic;

using SQLite;

using JalvoTix.Ws.Params;
using JalvoTix.Ws.Responses;

using JalvoTix.ModelsWebservices;
using JalvoTix.Models;


namespace JalvoTix.Db
{
    public partial class DBSqlite
    {
        /// <summary>
        /// Upload des Statistiques.
        /// </summary>
        /// <param name="granulariteStats">Nb max de stats à pousser en une requête (plusieurs requêtes si reliquat).</param>
        /// <returns>true si OK, false si problème probable (ex: offline)</returns>
        public async System.Threading.Tasks.Task<bool> UploadStats(int granulariteStats)
        {
            AisUploadListeStatistique_Params @params = new AisUploadListeStatistique_Params();
            try
            {
                // The second argument is true here, as in UpdateDeviceCtl, whereas SetupDevice
                // passes false.
                if (AppInfos.IsNullOrNotValid( appInfos, true)) return false;
                if (wsQuery == null) return false;

                string[] typesNamesList = new string[] { "Article", "Societe" };
                List<int>[] typesIdsListsList = new List<int>[typesNamesList.Length];
                // Only statistics whose type is one of these two names are fetched; the same array
                // later drives the per-type split of uploaded ids.
                List<Statistique> srcList = GetStatistiquesList(typesNamesList, null);

                @params.appInfos = appInfos;
                @params.connexionCle = connexionCle;
                @params.domaineCle = domaineCle;
                @params.auth = "AUTH_SECRET_PLACEHOLDER";

                // Chunking example: with 25 statistics and a chunk size of 10, offsets are 0, 10
                // and 20, giving lengths 10, 10 and 25 % 10 = 5. The chunk size must be positive
                // for the loop to advance.
                for (int offset = 0; offset < srcList.Count; offset += granulariteStats)
                {
                    // The modulo is reached only for the last, partial chunk; when the count is an
                    // exact multiple of the chunk size, every chunk takes the first branch.
                    int length = ((offset + granulariteStats) <= srcList.Count) ? granulariteStats : (srcList.Count  % granulariteStats);

                    @params.appInfos = appInfos;
                    @params.connexionCle =  connexionCle;
                    @params.domaineCle = domaineCle;
                    @params.auth = "AUTH_SECRET_PLACEHOLDER";

                    @params.statsList = srcList.GetRange(offset, length);
                    AisUploadListeStatistique_Response rsp = await wsQuery.AisUploadListeStatistique(@params).ConfigureAwait(false);
                    // The chunk counts as uploaded only if the server reports exactly as many
                    // stats as were sent. On a mismatch the method stops, and chunks already
                    // marked stay marked, so a later call resends only the rest.
                    if (rsp.nb == length)
                    {
                        // we're all done : mark all as uploaded

                        for (int i = 0; i < typesNamesList.Length; ++i)
                        {
                            // The lists are rebuilt for each chunk so that ids from an earlier
                            // chunk are not marked a second time.
                            typesIdsListsList[i] = new List<int>();
                        }

                        // split list of stats => separate lists for respective type
                        for (int j = 0; j < @params.statsList.Count; ++j)
                        {
                            for (int i = 0; i < typesNamesList.Length; ++i)
                            {
                                // A stat whose type matches neither name is put in no list, so it
                                // is never marked as uploaded.
                                if (typesNamesList[i].Equals(@params.statsList[j].type))
                                {
                                    typesIdsListsList[i].Add(@params.statsList[j].id);
                                    break;
                                }
                            }
                        }

                        // A failure to mark locally aborts the remaining chunks even though the
                        // server already accepted this one.
                        if (!MarkStatistiquesIdsListAsUploaded(typesNamesList, typesIdsListsList, null)) { return false; }
                    }
                    else { return false; }
                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public async System.Threading.Tasks.Task<bool> SetupDevice(bool bForceRenew)
        {
            AisRegisterDevice_Params @params = new AisRegisterDevice_Params();
            try
            {
                if (AppInfos.IsNullOrNotValid(appInfos, false)) return false;
                if (wsQuery == null) return false;

                @params.appInfos = appInfos;
                @params.auth = "AUTH_SECRET_PLACEHOLDER";
                // force un nouvel id
                if (bForceRenew || appInfos.uid == null || appInfos.uid.Length < 1)
                {
                    // The '$' prefix is followed by a fresh GUID, for example '$' plus a
                    // 36-character GUID string.
                    appInfos.uid = '$' + Guid.NewGuid().ToString();
                }
                @params.domaineCle = domaineCle;

                AisRegisterDevice_Response rsp = await wsQuery.AisRegisterDevice(@params).ConfigureAwait(false);
                // Without a uid from the server, nothing local changes, apart from a uid generated
                // just above that stays in appInfos.
                if (string.IsNullOrEmpty(rsp.uid)) return false;
                appInfos.uid = rsp.uid;

                // renouvellement de device => MAJ valeur locale du uid
                Parametres parametres = this.GetParametres().parametres;
                // The uid is persisted through Parametres as well as kept in appInfos, so it
                // survives beyond the in-memory AppInfos.
                parametres.uid = rsp.uid;
                this.SetParametres(parametres);

                return (!string.IsNullOrEmpty(rsp.uid));
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public async System.Threading.Tasks.Task<bool> UpdateDeviceCtl(RC_UpdateDevice_Flags flags,
                      string notificationsToken, string macAdresse1, string macAdresse2, string macAdresse3, string macAdresse4)
        {
            AisUpdateDevice_Params @params = new AisUpdateDevice_Params();
            try
            {
                if (AppInfos.IsNullOrNotValid(appInfos, true)) return false;
                if (wsQuery == null) return false;

                Parametres parametres = this.GetParametres().parametres;

                @params.appInfos = appInfos;
                @params.auth = "AUTH_SECRET_PLACEHOLDER";
                @params.flags = (int)flags;

                @params.connexionCle = connexionCle;
                @params.domaineCle = domaineCle;

                @params.notificationsToken = notificationsToken;
                // The previously stored token is sent alongside the new one; the stored value is
                // replaced only after the server answers with a uid.
                @params.notificationsOldToken = parametres.notificationsToken;

                @params.macAdresse1 = macAdresse1;
                @params.macAdresse2 = macAdresse2;
                @params.macAdresse3 = macAdresse3;
                @params.macAdresse4 = macAdresse4;

                AisUpdateDevice_Response rsp = await wsQuery.AisUpdateDevice(@params).ConfigureAwait(false);
                
                bool bValidValue = !string.IsNullOrEmpty(rsp.uid);
                bool bNewValue = (bValidValue && (appInfos.uid != rsp.uid));
                // bNewValue can be true only when bValidValue is, so this block runs whenever the
                // server returned any uid.
                if (bValidValue || bNewValue)
                {
                    if (bValidValue)
                    {
                        parametres.notificationsToken = notificationsToken;
                    }
                    if (bNewValue)
                    {
                        // modification serveur effectuée => mise à jour donnée cache local
                        appInfos.uid = rsp.uid;
                        // appInfos and Parametres are updated together so the in-memory and stored
                        // uid stay equal.
                        parametres.uid = rsp.uid;
                    }

                    // A single write persists both the new token and any changed uid.
                    this.SetParametres(parametres);
                }

                return (!string.IsNullOrEmpty(rsp.uid));
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public async System.Threading.Tasks.Task<bool> ConnexionConnect()
        {
            AisConnexionAuth_Params @params = new AisConnexionAuth_Params();
            try
            {
                if (wsQuery == null) return false;

                @params.appInfos = appInfos;
                @params.serial = "SERIAL:TODO";
                @params.token = "TOKEN:TODO";
                AisConnexionAuth_Response rsp = await wsQuery.AisConnexionAuth(@params).ConfigureAwait(false);
                // The session id and salt are kept for later calls; ConnexionLogin sends
                // connexionId, so this method has to run first.
                connexionId = rsp.idSession;
                connexionSalt = rsp.salt;
                // A null idSession or salt throws on Length and is caught below, giving false, the
                // same as an empty value.
                return ((rsp.idSession.Length > 0) && (rsp.salt.Length) > 0);
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// The domaineCle argument hides the field of the same name, so the login uses the caller's
        /// value and the field is left unchanged.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> ConnexionLogin(string login, string passw, int domaineCle)         
        {
            AisConnexion_Params @params = new AisConnexion_Params();
            try
            {
                if (wsQuery == null) return false;

                @params.appInfos = appInfos;
                @params.idSession = connexionId;
                @params.login = login;
                @params.passw = passw;
                @params.domaineCle = domaineCle;
                AisConnexion_Response rsp = await wsQuery.AisConnexion(@params).ConfigureAwait(false);

                // These two fields are what InformationsPorteurGet and InformationsPorteurSet
                // check before calling the server.
                connexionCle = rsp.connexionCle;
                connexionTokenServer = rsp.token;

                // A null token throws here, and the catch turns it into false, but connexionCle
                // has already been overwritten with the response value.
                return (rsp.token.Length > 0);
            }
            catch (Exception ex)
            {
                return false;
            }
        }


        public async System.Threading.Tasks.Task<InformationsPorteur> InformationsPorteurGet()
        {
            AisGetInformationsPorteur_Params @params = new AisGetInformationsPorteur_Params();
            try
            {
                // Without a completed login no request is made and null is returned, the same
                // result as a failed call.
                if ((!connexionCle.HasValue) || (connexionTokenServer == null)) return null;
                if (wsQuery == null) return null;

                @params.appInfos = appInfos;
                @params.connexionCle = connexionCle;
                @params.connexionToken = connexionTokenServer;
                @params.domaineCle = domaineCle;

                AisGetInformationsPorteur_Response rsp = await wsQuery.AisGetInformationsPorteur(@params).ConfigureAwait(false);

                return (rsp.informationsPorteur);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        public async System.Threading.Tasks.Task<ResultatAvecInfos> InformationsPorteurSet(InformationsPorteur informationsPorteur)
        {
            AisSetInformationsPorteur_Params @params = new AisSetInformationsPorteur_Params();
            try
            {
                // Comparing the nullable connexionCle with null is the same test as HasValue in
                // InformationsPorteurGet.
                if ((connexionCle == null) || (connexionTokenServer == null)) return null;
                if (informationsPorteur == null) return null;
                if (wsQuery == null) return null;

                @params.appInfos = appInfos;
                @params.connexionCle =  connexionCle;
                @params.connexionToken =  connexionTokenServer;
                @params.domaineCle = domaineCle;
                @params.version = 2;
                @params.informationsPorteur = informationsPorteur;
                AisSetInformationsPorteur_Response rsp = await wsQuery.AisSetInformationsPorteur(@params).ConfigureAwait(false);

                // Null is returned both on any precondition failure and on exceptions, so a null
                // result does not show which step failed.
                return (rsp.resultatAvecInfos);
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}
