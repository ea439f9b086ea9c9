using System.Collections.Generic;
using Beldetor.PGEO.Entities;
using Beldetor.Base.Entities;

namespace Beldetor.PGEO.Transversal.Printing
{
    /// <summary>
    /// Restituisce un lista di dati utili alla stampa.
    /// </summary>
    public class ElencoAttiValidati
    {
        public int? Anno { get; set; }
        /// <summary>
        /// Libretti listed for the year in Anno, which may be null.
        /// </summary>
        public IList<Libretto> Libretti { get; set; }

    }
}
