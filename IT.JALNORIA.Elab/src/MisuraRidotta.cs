/*
 * Plain record of public fields with no behaviour: integer indices, three double values and a
 * flag.
 */
namespace IT.JALNORIA.Elab
{
    class MisuraRidotta
    {
        public int rig;
        public int indicestazione;
        public int recordorient;
        public double direzione;
        public double distanza;
        public double dislivello;
        public int rigalibretto;
        public bool ecc;
    }
}
