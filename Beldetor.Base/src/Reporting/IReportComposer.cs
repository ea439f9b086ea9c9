/*
 * Fills in a report from its ReportData when called with a sender.
 */
namespace Beldetor.Base.Reporting
{
    public interface IReportComposer
    {
        void ComposeReport(object sender, ReportData reportData);
    }
}
