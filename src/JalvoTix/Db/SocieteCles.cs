namespace JalvoTix.Db
{
    /// <summary>
    /// Ligne de requete ne contenant que la cle SocieteCydelia
    /// </summary>
    public class SocieteCles
    {
        public int societeCydelia_cle { get; set; }
    }
}
