/*
 * Pairs one Riga4 row with the Riga5 rows that follow it; LibrettoCampagnaModel appends to Righe5
 * after construction.
 */
using System.Collections.Generic;
using IT.JALNORIA.Libretto.DAT;

namespace Beldetor.PGEO.BusinessLogic.Prints.Models.LibrettoCampagnaModel
{
    internal class RigheLibrettoAllineamento
    {
        public Riga4 Riga4;
        public List<Riga5> Righe5;

        public RigheLibrettoAllineamento(Riga4 riga4, List<Riga5> righe5)
        {
            this.Riga4 = riga4;
            this.Righe5 = righe5;
        }
    }
}
