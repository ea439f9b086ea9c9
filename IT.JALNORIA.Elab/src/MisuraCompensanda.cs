/*
 * Plain data holder with public fields and no methods, so every value is set and read by outside
 * code.
 */
namespace IT.JALNORIA.Elab
{
    class MisuraCompensanda
    {
        public double sqm;
        public double misura;

        public int sinistra;
        public int centro;
        public int destra;

       
        public int record;
        public int libretto;

        public double svarp;
        public double residuo;
        public double sqmres;
        public double rnorm;
        public double rido; 
    }
}
