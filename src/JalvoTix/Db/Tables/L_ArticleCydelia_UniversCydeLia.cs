using SQLite;


namespace JalvoTix.Db.Tables
{
    /// <summary>
    /// Table de liaison L_ArticleCydelia_UniversCydeLia
    /// </summary>
    public class L_ArticleCydelia_UniversCydeLia
    {
            [PrimaryKey]
            public string id { get; set; }                                 // Clé concaténée de la forme "a-b", où a est langue et b est articleCydelia_cle
            public int articleCydelia_cle { get; set; }

            public int universCydeLia_cle { get; set; }


    }
}
