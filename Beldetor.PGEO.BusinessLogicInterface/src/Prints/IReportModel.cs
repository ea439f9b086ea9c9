namespace Beldetor.PGEO.BusinessLogicInterface.Prints
{
    using Aspose.Words;

    /// <summary>Report model working on an Aspose.Words document.</summary>
    public interface IReportModel
    {
        /// <summary>
        /// Searches the and deletes nodes.
        /// </summary>
        /// <param name="document">The document.</param>
        void SearchAndDeleteNodes(Document document);
    }
}
