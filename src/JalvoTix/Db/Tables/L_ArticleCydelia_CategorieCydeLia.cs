using SQLite;

namespace JalvoTix.Db.Tables
{
    /// <summary>
    /// Table de liaison L_ArticleCydelia_CategorieCydeLia
    /// </summary>
    public class L_ArticleCydelia_CategorieCydeLia
    {
            /// <summary>
            /// Only id is the primary key; articleCydelia_cle and categorieCydeLia_cle carry no
            /// uniqueness of their own.
            /// </summary>
            [PrimaryKey]
            public string id { get; set; }                                 // Clé concaténée de la forme "a-b", où a est langue et b est articleCydelia_cle
            public int articleCydelia_cle { get; set; }

            public int categorieCydeLia_cle { get; set; }


    }
}
