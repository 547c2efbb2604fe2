// Stand-in for the loyalty web service: the data it serves, loaded from a JSON file (data.json).
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using JalvoTix.Models;
using JalvoTix.ModelsWebservices;
using JalvoTix.Ws.Responses;

namespace JalvoTix.Stubs
{
    [DataContract]
    public class LoyaltyWsDonnees
    {
        [DataMember]
        public List<ArticleCydeliaRMobileV1> articles { get; set; }
        [DataMember]
        public List<SocieteCydeliaRMobileV1> societes { get; set; }
        [DataMember]
        public List<CategorieCydeLiaRMobile> categories { get; set; }
        [DataMember]
        public List<UniversCydeLiaRMobile> univers { get; set; }
        [DataMember]
        public List<MediaRMobile> medias { get; set; }
        [DataMember]
        public List<UniversCategorieAis> universCategories { get; set; }
        [DataMember]
        public List<GroupeProfilSociete_Response> groupesProfilSociete { get; set; }
        [DataMember]
        public List<AisSnapshot> snapshots { get; set; }
        [DataMember]
        public List<Compte> comptes { get; set; }
        [DataMember]
        public List<Carte> cartesLibres { get; set; }

        public static LoyaltyWsDonnees Charger(string chemin)
        {
            using (var stream = File.OpenRead(chemin))
            {
                return (LoyaltyWsDonnees)new DataContractJsonSerializer(typeof(LoyaltyWsDonnees)).ReadObject(stream);
            }
        }
    }

    /// <summary>
    /// Compte d'un porteur : identifiants, domaine, informations et cartes.
    /// </summary>
    [DataContract]
    public class Compte
    {
        [DataMember]
        public string login { get; set; }
        [DataMember]
        public string passw { get; set; }
        [DataMember]
        public int domaineCle { get; set; }
        [DataMember]
        public int connexionCle { get; set; }
        [DataMember]
        public InformationsPorteur informationsPorteur { get; set; }
        [DataMember]
        public List<Carte> cartes { get; set; }
    }

    /// <summary>
    /// Carte de fidelite avec ses soldes et ses transactions par licence.
    /// </summary>
    [DataContract]
    public class Carte
    {
        [DataMember]
        public CarteAis carteAis { get; set; }
        [DataMember]
        public int domaineCle { get; set; }
        [DataMember]
        public List<SoldeCarteAis> soldes { get; set; }
        [DataMember]
        public List<TransactionsLicence> transactions { get; set; }
    }

    [DataContract]
    public class TransactionsLicence
    {
        [DataMember]
        public string numeroLicence { get; set; }
        [DataMember]
        public List<TransactionAis> transactionList { get; set; }
    }
}
