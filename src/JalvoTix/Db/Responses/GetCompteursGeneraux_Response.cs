/*
 * Holds four item counts: offers, companies, news and outings.
 */
namespace JalvoTix.Db.Responses
{
    public class GetCompteursGeneraux_Response
    {
        public int nbOffres { get; set; }

        public int nbSocietes { get; set; }

        public int nbActualites { get; set; }

        public int nbSorties { get; set; }

        /// <summary>
        /// Every count stays 0 until set.
        /// </summary>
        public GetCompteursGeneraux_Response()
        {
        }

        /// <summary>
        /// The arguments are stored in order, with no checks on range or sign.
        /// </summary>
        public GetCompteursGeneraux_Response(int nbOffres, int nbSocietes, int nbActualites, int nbSorties)
        {
            this.nbOffres = nbOffres;
            this.nbSocietes = nbSocietes;
            this.nbActualites = nbActualites;
            this.nbSorties = nbSorties;
        }
    }
}
