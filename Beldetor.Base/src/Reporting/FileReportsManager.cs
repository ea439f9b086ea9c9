/*
 * Reads the report configuration XML named by the configuration section into a typed dataset, then
 * finds the control rows whose type matches the requested control type. Each matching row must
 * link to a report row. That report row yields a ReportData built from its report file, its
 * resolved service type, its per-language labels and its single default name. The dataset field is
 * shared across calls and is emptied before each load.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Beldetor.Base.Reporting.Configuration;

namespace Beldetor.Base.Reporting
{
    /// <summary>
    /// Implementation of the IReportsManager interface for the
    /// configuration file based reports management
    /// </summary>
    public class FileReportsManager : IReportsManager
    {
        
        /// <summary>
        /// Holds only the data from the latest GetReports call, since every call clears it first.
        /// </summary>
        private ReportDataSet repoDS = new ReportDataSet();

        /// <summary>
        /// Return report data for a given control data type
        /// </summary>
        /// <param name="controlType"></param>
        /// <returns></returns>
        public IList<ReportData> GetReports(Type controlType)
        {
            //loading the config file into dataset
            string config = FileReportsManagerConfigurationSection.Get().ConfigFile;
            if (string.IsNullOrEmpty(config))
            {
                // With no file configured, the dataset stays empty, so no rows match and an empty
                // list is returned.
                repoDS.Clear();
            }
            else
            {
                // ReadXml merges into the field's dataset, so rows from earlier calls are
                // cleared first.
                repoDS.Clear();
                repoDS.ReadXml(config);
            }

            List<ReportData> rd = new List<ReportData>();

            // The filter compares CONT_TYPE exactly with the namespace-qualified type name.
            foreach (DataRow row in repoDS.BELDETOR_CONTROLS.Select(string.Format("CONT_TYPE='{0}'", controlType.FullName)))
            {
                ReportDataSet.BELDETOR_CONTROLSRow controlRow = (ReportDataSet.BELDETOR_CONTROLSRow)row;

                if (controlRow.BELDETOR_REPORTSRow == null)
                {
                    throw new ApplicationException("There is no report for the current smartpart. Check your configuration!");
                }

                if (controlRow.BELDETOR_REPORTSRow.GetBELDETOR_REPORTNAMESRows() == null)
                {
                    throw new ApplicationException("There is no name for the current report. Check your configuration!");
                }

                ReportDataSet.BELDETOR_REPORTSRow reportRow = controlRow.BELDETOR_REPORTSRow;

                // Type.GetType returns null rather than throwing when the stored name can't be
                // resolved.
                Type reportingService = Type.GetType(reportRow.REPO_COMPTYPE);
                string name = null;
                Dictionary<string, string> labels = new Dictionary<string, string>();

                foreach (ReportDataSet.BELDETOR_REPORTNAMESRow namesRow in reportRow.GetBELDETOR_REPORTNAMESRows())
                {
                    // Dictionary.Add throws if two name rows share a language.
                    labels.Add(namesRow.RENA_LANGUAGE, namesRow.RENA_INDIC);

                    if (namesRow.RENA_ISDEFAULT)
                    {
                        // A second row flagged as default is rejected; if none is flagged, name
                        // stays null.
                        if (name != null)
                        {
                            throw new ApplicationException("There are more then one default name records. Check your configuration!");
                        }

                        name = namesRow.RENA_INDIC;
                    }
                }

                rd.Add(new ReportData(reportRow.REPO_RDLCFILE, reportingService, labels, name));
            }

            return rd;
        }
    }
}
