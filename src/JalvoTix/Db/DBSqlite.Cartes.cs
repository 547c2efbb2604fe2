/*
 * Declares the sort, update, synchronisation and article-type enums for DBSqlite, and wraps the
 * card web service calls: snapshot, card list, balances, transactions, existence check, card
 * information and lost password. Each call checks its inputs and the shared wsQuery field, fills a
 * params object with the shared appInfos, awaits wsQuery with ConfigureAwait(false) and returns a
 * single field of the response. Every call catches any exception and returns a sentinel instead:
 * null, -1 or false. Callers must therefore test the result rather than catch. The card list,
 * balance and transaction calls read the shared connexionCle and connexionTokenServer, so both
 * must be set before these calls. The other calls take domaineCle as an argument.
 */
using JalvoTix.Tools;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JalvoTix.Ws.Responses;
using JalvoTix.Ws.Params;
using System.Net.Http;
using JalvoTix.Ws;
using JalvoTix.ModelsWebservices;
using JalvoTix.Models;
using JalvoTix.Db.Responses;

namespace JalvoTix.Db
{
	#region public class DBSqlite

	public partial class DBSqlite
	{
		#region public enum Flags

		/// <summary>
		/// Descendant and Aucun are both 0, so HasFlag on either is always true. Descending means
		/// bit 0 is clear. For example, DateCreation | Ascendant is 17.
		/// </summary>
		[Flags]
		public enum SortFlags
		{
			Descendant = 0,
			Ascendant = 1,

			DateCreation = 1 << 4, // 16
			DateDebutOffre = 1 << 5, // 32

			Aucun = 0,
		}

		/// <summary>Description des champs flags pour RC_UpdateDevice(...)</summary>
		[Flags]
		public enum RC_UpdateDevice_Flags
		{
			/// <summary>
			/// All combines the four bits, 1 + 2 + 4 + 8 = 15.
			/// </summary>
			NoFlag = 0,

			Domaine = 1 << 0,
			Connection = 1 << 1,
			Notifications = 1 << 2,
			MacAddresses = 1 << 3,

			All = Domaine | Connection | Notifications | MacAddresses,
		}

		/// <summary>
		/// TousDescendant is 63, bits 0 to 5. Statistiques sits apart at 65536, so Tous = 63 +
		/// 65536 = 65599.
		/// </summary>
		[Flags]
		public enum SynchroFlags
		{
			Aucun = 0,
			Articles = 1 << 0,
			Societes = 1 << 1,
			Categories = 1 << 2,
			Univers = 1 << 3,
			Medias = 1 << 4,  
			UniversCategories = 1 << 5,

			// Tables dont les élements sont à envoyer au serveur (donc des montants qui montent)
			Statistiques = 1 << 16, 

			// Tables dont les éléments sont à réccupérer (donc des montant qui descendent)
			TousDescendant = Articles | Societes | Categories | Univers | Medias | UniversCategories, // 0000 0000 0011 1111
                                                            // Tables dont les éléments sont à envoyer au serveur (donc des montants qui montent)
			TousMontant = Statistiques,

			Tous = TousDescendant | TousMontant,
		}

		/// <summary>
		/// This is not a Flags enum, so values are compared whole. Evenement and Cadeau take 1 and
		/// 2 implicitly, and the later members skip numbers.
		/// </summary>
		public enum TypeArticle
		{
			Actualite = 0, // 0
			Evenement, // 1
            Cadeau, // 2
			Coupon = 4, // 4
			CouponOffre = 5, // 5  
			Fidelite = 8, // 8
			EmplacementNu = 14, // 14
			SejourLocatif = 16, // 16
			PmeGaltarix = 17, // 17
			Sortie = 18,
            AucuneOffre = 96,
            ToutesOffresTypesConfondus = 97,
            OffreNonAdherent = 99,

            Tous = 100,
		}

		/// <summary>
		/// The numbers equal those of TypeArticle from 0 to 18, so a cast between the two maps by
		/// number. For example, Coupon (4) becomes OffreCode (4).
		/// </summary>
		public enum ArticleCydeliaType
		{
			ActualiteEvenement = 0,
			PetitAnnonce = 1,
			OffreCart = 2,
			OffreCode = 4,
			OffreSession = 5,
			OffreFid = 8,
			Vae = 14,
			Partenariat = 16,
			SocieteNative = 17,
			Sortie = 18,
		}

		#endregion

		#region _AIS_RMOBILE_ - WebServices - OLD

		#region Partie Galtarix

		/// <summary>
		/// Needs no login, only a domain key. It returns null when domaineCle is missing, when
		/// wsQuery is unset or when the call throws.
		/// </summary>
		public async Task<AisSnapshot> GetSnapshot_Async(int? domaineCle)
		{
			// Construction des paramètres
			var _params = new AisGetSnapshot_Params();
			_params.appInfos = appInfos;
			_params.domaineCle = domaineCle;

			try
			{
				// The params are already built at this point, but nothing is sent without a
				// domain.
				if (domaineCle.HasValue == false) return null;

				if (wsQuery == null) return null;

				// Query
				var _response = await wsQuery.AisGetSnapshot(_params).ConfigureAwait(false);

                // A null response throws here and is caught, so it also yields null.
                return _response.aisSnapshot;
            }
			catch (Exception e)
			{
				return null;
			}
		}

		#endregion
		#endregion

		#region Gestion des cartes WebServices

		#region Login

		/// <summary>
		/// Unlike the other calls, this one uses the shared domaineCle field, not an argument.
		/// </summary>
		public async Task<List<CarteAis>> GetCartesAis_Async()
		{
			try
			{
				// Both the key and the token must be set, otherwise no request is made.
				if (connexionCle == null || connexionTokenServer == null) return null;

				if (wsQuery == null) return null;

				// Construction des paramètres
				var _params = new AisGetCartes_Params();
				_params.appInfos = appInfos;
				_params.connexionCle = connexionCle;
				_params.token = connexionTokenServer;
				_params.domaineCle = domaineCle;

				var _response = await wsQuery.AisGetCartes(_params).ConfigureAwait(false);

				return _response.carteAisList;
			}
			catch(Exception ex)
			{
				return null;
			}
        }


		/// <summary>
		/// numeroCarte is not checked and is passed to the server as is, even when null.
		/// </summary>
		public async Task<List<SoldeCarteAis>> GetSoldesCarteAis_Async(string numeroCarte)
		{
			try
			{
				if (connexionCle == null || connexionTokenServer == null) return null;

				if (wsQuery == null) return null;

				// Construction des paramètres
				var _params = new AisGetSoldesCarte_Params();
				_params.appInfos = appInfos;
				_params.connexionCle = connexionCle;
				_params.token = connexionTokenServer;
				_params.domaineCle = domaineCle;
				_params.numeroCarte = numeroCarte;

				var _response = await wsQuery.AisGetSoldesCarte(_params).ConfigureAwait(false);

				return _response.soldeAisList;
			}
			catch (Exception ex)
			{
				return null;
			}
        }

		/// <summary>
		/// numeroLicence is required, but numeroCarte may be null and is forwarded unchanged.
		/// </summary>
		public async Task<List<TransactionAis>> GetTransactions_Async(string numeroLicence, string numeroCarte)
		{
			try
			{
				if (connexionCle == null || connexionTokenServer == null) return null;

				if (numeroLicence == null) return null;

				if (wsQuery == null) return null;

				// Construction des paramètres
				var _params = new AisGetTransactions_Params();
				_params.appInfos = appInfos;
				_params.connexionCle = connexionCle;
				// These params name the token connexionToken, while the card list and balance
				// params name it token.
				_params.connexionToken = connexionTokenServer;
				_params.domaineCle = domaineCle;
				_params.numeroLicence = numeroLicence;
				_params.numeroCarte = numeroCarte;

				var _response = await wsQuery.AisGetTransactions(_params).ConfigureAwait(false);

				return _response.transactionList;
			}
			catch (Exception ex)
			{
				return null;
			}
        }


        /// <summary>
        /// Returns the server's statut string. Null means missing input or a failed call, not a
        /// server answer.
        /// </summary>
        public async Task<string> GetCarteExistante_Async(int? domaineCle, string numeroCarte)
        {
            try
            {
                if (domaineCle.HasValue == false || numeroCarte == null) return null;

                if (wsQuery == null) return null;

                // Construction des paramètres
                var _params = new AisGetCarteExistante_Params();
                _params.appInfos = appInfos;
                _params.domaineCle = domaineCle;
                _params.numeroCarte = numeroCarte;

                var _response = await wsQuery.AisGetCarteExistante(_params).ConfigureAwait(false);

                return _response.statut;
            }
            catch (Exception ex)
            {
                return null;
            }
        }



        /// <summary>
        /// Returns the connexionCle from the response, or -1 when an input is null, wsQuery is
        /// unset or the call throws. The key is not written to the shared connexionCle field here.
        /// </summary>
        public async Task<int> InformationCarte_Async(int? domaineCle, string numeroCarte, string mdp, InformationsPorteur informationsPorteur)
        {
            try
            {
				if (domaineCle.HasValue == false || 
					mdp == null || 
					numeroCarte == null ||
					 informationsPorteur == null) return -1;

                if (wsQuery == null) return -1;

                // Construction des paramètres
                var _params = new AisInformationCarte_Params();
                _params.appInfos = appInfos;
                _params.domaineCle = domaineCle;
				_params.mdp = mdp;
				_params.numeroCarte = numeroCarte;
				_params.informationsPorteur = informationsPorteur;

                var _response = await wsQuery.AisInformationCarte(_params).ConfigureAwait(false);

                return _response.connexionCle;
            }
            catch (Exception ex)
            {
                return -1;
            }
        }
        #endregion

        #region - ('Cart','MotDePasse') = POST


        /// <summary>
        /// A false result cannot be told apart: it may be the server's resultat or a local failure.
        /// </summary>
        public async Task<bool> MdpPerdu_Async(int? domaineCle, string email)
        {
            try
            {
				if (domaineCle.HasValue == false || email == null) return false;

                if (wsQuery == null) return false;

                // Construction des paramètres
                var _params = new AisMdpPerdu_Params();
                _params.appInfos = appInfos;
                _params.domaineCle = domaineCle;
				_params.email = email;

                var _response = await wsQuery.AisMdpPerdu(_params).ConfigureAwait(false);

                return _response.resultat;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        #endregion

        #endregion
	}

	#endregion
}
