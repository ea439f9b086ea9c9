/*
 * Pairs one ArcInfo record with a DAT.Libretto; both auto-properties start null and carry no
 * logic.
 */
using IT.JALNORIA.Libretto.APR;
using IT.JALNORIA.Libretto.DAT;

namespace IT.JALNORIA.Libretto.OUT
{
    public class AttoValidatoPrintingData
    {
        public ArcInfo ArcInfo
        {
            get;
            set;
        }
        public DAT.Libretto LibrettoDAT
        {
            get;
            set;
        }
    }
}
