/*
 * Response shape for a profile-society group, carrying its fields and its TypeProfilSociete list,
 * with an auto-increment id for SQLite.
 */
using System.Collections.Generic;
using SQLite;
using JalvoTix.Models;


namespace JalvoTix.Ws.Responses
{
    public class GroupeProfilSociete_Response
    {
        /// <summary>
        /// SQLite assigns id on insert; it is separate from groupeprofilsociete_cle.
        /// </summary>
        [SQLite.PrimaryKeyAttribute]
        [SQLite.AutoIncrementAttribute]
        public int id { get; set; }

      
        public int groupeprofilsociete_cle { get; set; }
        public int centregestion_cle { get; set; }
        public string libelle { get; set; }
        public int actif { get; set; }
        public int media_cle { get; set; }
        public List<TypeProfilSociete> typeprofilsociete { get; set; }

        /// <summary>
        /// Starts the list empty rather than null.
        /// </summary>
        public GroupeProfilSociete_Response()
        {
            typeprofilsociete = new List<TypeProfilSociete>();
        }
        
    }

}
