/*
 * Returns the reports available for a given control type.
 */
namespace Beldetor.Base.Reporting
{
    using System;
    using System.Collections.Generic;

    public interface IReportsManager
    {
        IList<ReportData> GetReports(Type control);
    }
}
