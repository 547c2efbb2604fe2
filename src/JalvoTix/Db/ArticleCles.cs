namespace JalvoTix.Db
{
    /// <summary>
    /// Ligne de requete ne contenant que la cle ArticleCydelia
    /// </summary>
    public class ArticleCles
    {
        public int articleCydelia_cle { get; set; }
    }
}
