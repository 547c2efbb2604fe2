/*
 * Link row pairing a societeCydelia_cle with a media_cle, keyed by a string SQLite primary key.
 */
using SQLite;


namespace JalvoTix.Db.Tables
{
    /// <summary>
    /// Table de liaison L_SocieteCydelia_Media
    /// </summary>
    public class L_SocieteCydelia_Media
    {
            [PrimaryKey]
            public string id { get; set; }
            public int societeCydelia_cle { get; set; }

            public int media_cle { get; set; }


    }
}
