/*
 * Groups what an archive listing needs: an ordering given as free text, a filter and the list of
 * ArcInfo records. The filter fields are nullable types or strings, so each criterion can be left
 * unset. None of the properties has logic, and LibrettiArchInfo stays null until it is assigned.
 */
using System.Collections.Generic;

using IT.JALNORIA.Libretto.APR;

namespace IT.JALNORIA.Libretto.OUT
{
    public class ArchivioLibretti
    {
        public string Ordinamento
        {
            get;
            set;
        }

        public ArchivioLibrettiFilter Filter
        {
            get;
            set;
        }

        public List<ArcInfo> LibrettiArchInfo
        {
            get;
            set;
        }

    }


    public class ArchivioLibrettiFilter
    {
        public short? Year
        {
            get;
            set;
        }

        public int? Protocollo
        {
            get;
            set;
        }

        public long? Comune
        {
            get;
            set;
        }

        public string TecnicoRedatore
        {
            get;
            set;
        }

        public string TecnicoIncaricato
        {
            get;
            set;
        }

        public int? Attendibilita
        {
            get;
            set;
        }

        public string Particelle
        {
            get;
            set;
        }

    }

}
