using SQLite;


namespace JalvoTix.Db.Tables
{
    /// <summary>
    /// Table de liaison L_UniversCydeLia_Media
    /// </summary>
    public class L_UniversCydeLia_Media
    {
            /// <summary>
            /// Only id is unique, so universCydeLia_cle and media_cle may each repeat across rows.
            /// </summary>
            [PrimaryKey]
            public string id { get; set; }                                 // Clé concaténée de la forme "a-b", où a est langue et b est universCydelia_cle
            public int universCydeLia_cle { get; set; }

            public int media_cle { get; set; }


    }
}
