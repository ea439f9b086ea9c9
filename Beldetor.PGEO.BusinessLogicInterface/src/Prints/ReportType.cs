namespace Beldetor.PGEO.BusinessLogicInterface.Prints
{
    /// <summary>Report Type</summary>
    public enum ReportType
    {
        /// <summary>Undefined Report</summary>
        [System.ComponentModel.Description("ReportUndefined")]
        Undefined,

        /// <summary>Calc Poligonali Report</summary>
        [System.ComponentModel.Description("CalcoloPoligonali.doc")]
        CalcoloPoligonali,

        /// <summary>the export monografia report</summary>
        [System.ComponentModel.Description("FogliScommessa.doc")]
        ExportMonografia,

        /// <summary>Risultati Coordinate Report</summary>
        [System.ComponentModel.Description("RisultatiCoordinate.doc")]
        RisultatiCoordinate,

        /// <summary>Risultati Parziali Report</summary>
        [System.ComponentModel.Description("RisultatiParziali.doc")]
        RisultatiParziali,

        /// <summary>Prospetto Division Report</summary>
        [System.ComponentModel.Description("ProspettoDivisione.doc")]
        ProspettoDivisione,

        /// <summary>Libretto Originale Report</summary>
        [System.ComponentModel.Description("LibrettoOriginale.doc")]
        LibrettoOriginale,

        /// <summary>Libretto Numerato Report</summary>
        [System.ComponentModel.Description("LibrettoNumerato.doc")]
        LibrettoNumerato,

        /// <summary>Punti Fiduciali Report</summary>
        [System.ComponentModel.Description("PuntiFiduciali.doc")]
        PuntiFiduciali,

        /// <summary>Libretto Campagna Report</summary>
        [System.ComponentModel.Description("LibrettoCampagna.doc")]
        LibrettoCampagna,

        /// <summary>SuperficiContorni</summary>
        [System.ComponentModel.Description("SuperficiContorni.doc")]
        SuperficiContorni,

        /// <summary>
        /// A4 graphic report; the Description value is the Word template file name for this report,
        /// like the other members. Members take implicit values from their position, so adding or
        /// moving a member here changes the numeric value of every later member, including
        /// ExportPdf and the archive reports. Any value stored or passed as a number would then
        /// point to another report.
        /// </summary>
        [System.ComponentModel.Description("GraficaA4.doc")]
        GraficaA4,

        /// <summary>
        /// A3 vertical graphic report; the Description value is its Word template file name. Keep
        /// each Description unique, because two members with the same file name would both use one
        /// template.
        /// </summary>
        [System.ComponentModel.Description("GraficaA3Vert.doc")]
        GraficaA3Vert,

        /// <summary>PDF Report on file system</summary>
        [System.ComponentModel.Description("ExportPdf.pdf")]
        ExportPdf,

        /// <summary> carica tipi validati </summary>
        [System.ComponentModel.Description("ArchivioTipiValidati.doc")]
        ArchivioTipiValidati,

        /// <summary> carica particelle che sono state Trattate (mui...) </summary>
        [System.ComponentModel.Description("ElencoParticelleTrattate.doc")]
        ElencoParticelleTrattate,

        /// <summary> dettaglio atto validato </summary>
        [System.ComponentModel.Description("DettaglioAttoValidato.doc")]
        DettaglioAttoValidato,

        /// <summary> carica tipi validati </summary>
        [System.ComponentModel.Description("ArchivioAttiValidati.doc")]
        ArchivioAttiValidati,

        ProspettoDellaDivisione = ProspettoDivisione,
        ListaDeiPuntiFiduciali = PuntiFiduciali,
        LibrettoDiCampagna = LibrettoCampagna,
        SuperficiEContorni = SuperficiContorni,
        StampaGraficaA4 = GraficaA4,
        StampaGraficaA3 = GraficaA3Vert,
        AttoValidato = DettaglioAttoValidato,
        Pregeo10Pdf = GraficaA3Vert,
        Libretto = ExportPdf,
        Monografia = ExportMonografia,
        ProduzioniCampagna = LibrettoCampagna,
        LibrettoEnum = LibrettoNumerato,
        LibrettoProspetto = LibrettoOriginale,
        LibrettoMappingPdf = GraficaA4,
        LibrettoMappingA3Pdf = GraficaA3Vert
    }
}
