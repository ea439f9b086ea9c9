namespace Beldetor.PGEO.Transversal
{
    /// <summary>
    /// Enterprise Library's Logging Manager supports categories.
    /// <br/>
    /// This is a class that allows you to refer to each category by means of constants.
    /// <br/>
    /// <remarks>
    /// Note that constants contained in this class must match categories used in the configuration of the LoggingManager, otherwise the product won't work.
    /// </remarks>
    /// </summary>
    public static class LogCategory {
        /// <summary>
        /// General uses the same category string as the DataAccess exception policy, not "General".
        /// </summary>
        public const string General = "DataAccess";
        public const string Fatal = "Fatal";
        public const string Exception = "Exception";
    }
}
