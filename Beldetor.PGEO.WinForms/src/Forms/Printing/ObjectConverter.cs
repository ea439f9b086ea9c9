/*
 * Builds ReportPrintData headers. Both public overloads start from the private one, which sets
 * version, office, province and print time. They then add either the booklet identifier and a CRC,
 * or a comune name as the filter header.
 */
using System;
using Beldetor.Base.Agent.Configuration;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Common.Helpers;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal.Printing;

namespace Beldetor.PGEO.WinForms.Forms.Printing
{
    /// <summary>Report headers: program version, office and province of the context, time of print.</summary>
    public static class ObjectConverter
    {
        public static ReportPrintData GetReportPrintDataHeader(IT.JALNORIA.Libretto.DAT.Libretto libretto)
        {
            ReportPrintData header = GetReportPrintDataHeader(libretto.ProvId);
            header.Libretto = libretto.Identificativo.ToString();
            // The CRC is computed over the serialized DAT, so the printed value depends on the
            // booklet's full serialized content.
            header.CRC = BlAgentConfigurationSection.GetAgent("blSection").Get<ICrc32BL>().ComputeHash(libretto.SerializeLibrettoAsByteArray());
            return header;
        }

        public static ReportPrintData GetReportPrintDataHeader(ComuneCatastale comune)
        {
            ReportPrintData header = GetReportPrintDataHeader(comune.ProvId);
            header.FilterHeader = comune.DenominazioneLocalized;
            return header;
        }

        static ReportPrintData GetReportPrintDataHeader(string provId)
        {
            // The print time is local time in day.month.year form with 24-hour hours and minutes.
            return new ReportPrintData { Version = ContextInfo.AppVersion, Office = ContextInfo.WorkOffice, Province = provId, PrintTime = DateTime.Now.ToString("dd.MM.yyyy HH:mm") };
        }
    }
}
