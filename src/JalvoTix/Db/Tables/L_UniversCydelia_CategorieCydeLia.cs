using SQLite;


namespace JalvoTix.Db.Tables
{
    /// <summary>
    /// Table de liaison L_UniversCydelia_CategorieCydeLia
    /// </summary>
    public class L_UniversCydelia_CategorieCydeLia
    {
            [PrimaryKey]
            public string id { get; set; }                                 // Clé concaténée de la forme "a-b", où a est langue et b est universCydelia_cle
            public int universCydelia_cle { get; set; }

            public int categorieCydeLia_cle { get; set; }


    }
}
