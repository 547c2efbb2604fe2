/*
 * Bundles a company profile with its location, metier, media list, company record, opening hours,
 * info, stats and a domaine_cle value into one serializable object. The counters object travels
 * with it in memory only.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;



namespace JalvoTix.Models {
    [DataContract]
    public class SocieteCydeliaRMobileV1 {

        /* Tables BDD */
        [DataMember]
        public SocieteCydelia societeCydelia { get; set; }

        [DataMember]
        public Geolocalisation geolocalisation { get; set; }

        [DataMember]
        public Metier metier { get; set; }

        [DataMember]
        public List<Media> media { get; set; }

        [DataMember]
        public Societe societe { get; set; }

        [DataMember]
        public HeureOuverture heureOuverture { get; set; }

        [DataMember]
        public SocieteCydeliaInfo societeCydeliaInfo { get; set; }

        [DataMember]
        public SocieteCydeliaStats societeCydeliaStats { get; set; }

        [DataMember]
        public int domaine_cle { get; set; }


        /// <summary>
        /// Marked IgnoreDataMember, so it is left out of serialization even though the constructor
        /// creates it.
        /// </summary>
        [IgnoreDataMember]
        public SocieteCydeliaCompteurs societeCydeliaCompteurs { get; set; }


        /// <summary>
        /// Creates every member, so a new bundle has no null references and an empty media list;
        /// societe in turn builds its own Coord and CompteBancaire.
        /// </summary>
        public SocieteCydeliaRMobileV1() {
            societeCydelia = new SocieteCydelia();
            geolocalisation = new Geolocalisation();
            metier = new Metier();
            media = new List<Media>();
            societe = new Societe();
            societeCydeliaInfo = new SocieteCydeliaInfo();
            societeCydeliaStats = new SocieteCydeliaStats();
            heureOuverture = new HeureOuverture();
            societeCydeliaCompteurs = new SocieteCydeliaCompteurs();
        }
    }
}
