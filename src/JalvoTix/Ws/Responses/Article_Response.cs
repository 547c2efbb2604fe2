/*
 * Response shape for an article: the article plus its media, categories and univers lists, with an
 * auto-increment id for SQLite.
 */
using System.Collections.Generic;
using JalvoTix.Models;
using SQLite;


namespace JalvoTix.Ws.Responses
{
    public class Article_Response
    {
        [SQLite.PrimaryKeyAttribute]
        [SQLite.AutoIncrementAttribute]
        public int id { get; set; }


        public ArticleCydelia articleCydelia { get; set; }
        public List<Media> media { get; set; }

        public List<CategorieCydeLia> categorieCydeLia { get; set; }
        public List<UniversCydeLia> universCydeLia { get; set; }

        /// <summary>
        /// The article and every list start non-null and empty, so callers can add to or iterate
        /// them without null checks.
        /// </summary>
        public Article_Response()
        {
            articleCydelia = new ArticleCydelia();

            media = new List<Media>();

            categorieCydeLia = new List<CategorieCydeLia>();
            universCydeLia = new List<UniversCydeLia>();
        }
    }
}
