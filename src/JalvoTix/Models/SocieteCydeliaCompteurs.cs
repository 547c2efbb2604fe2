/*
 * Holds two counters, nbActus and nbOffres, which the two-argument constructor sets; it has no
 * serialization or SQLite attributes, so it is a plain in-memory holder.
 */
namespace JalvoTix.Models {
    public class SocieteCydeliaCompteurs {
        public int nbActus { get; set; }

        public int nbOffres { get; set; }

        public SocieteCydeliaCompteurs() {
        }

        public SocieteCydeliaCompteurs(int nbActus, int nbOffres) {
            this.nbActus = nbActus;
            this.nbOffres = nbOffres;
        }

    }
}
