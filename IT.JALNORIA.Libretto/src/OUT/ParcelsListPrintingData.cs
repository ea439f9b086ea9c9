/*
 * Bundles an optional comune id and year, a parcel string and a Libretto list, all plain
 * auto-properties.
 */
using System.Collections.Generic;
using IT.JALNORIA.Libretto.DAT;

namespace IT.JALNORIA.Libretto.OUT
{
    public class ParcelsListPrintingData
    {
        public long? ComuneId { get; set; }
        public int? Anno { get; set; }
        public string Particella { get; set; }
        public List<DAT.Libretto> Libretti { get; set; }
    }
}
