/*
 * Pairs an article with its company as one result object.
 */
using JalvoTix.Models;

namespace JalvoTix.Db.Responses
{
	public class GetArticleAvecSociete_Response
    {
        public ArticleCydeliaRMobileV1 articleAisRM { get; set; }
        public SocieteCydeliaRMobileV1 societeAisRM { get; set; }

        /// <summary>
        /// Both properties start as new empty objects, so they are not null.
        /// </summary>
        public GetArticleAvecSociete_Response()
        {
            articleAisRM = new ArticleCydeliaRMobileV1();
            societeAisRM = new SocieteCydeliaRMobileV1();
        }

        /// <summary>
        /// Stores both references as passed, null included.
        /// </summary>
        public GetArticleAvecSociete_Response(ArticleCydeliaRMobileV1 articleAisRM, SocieteCydeliaRMobileV1 societeAisRM)
        {
            this.articleAisRM = articleAisRM;
            this.societeAisRM = societeAisRM;
        }
    }
}
