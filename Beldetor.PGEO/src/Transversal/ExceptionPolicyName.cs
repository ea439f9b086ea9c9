namespace Beldetor.PGEO.Transversal {
    /// <summary>
    /// Enterprise Library's Exception Manager supports policies.
    /// <br/>
    /// This is a class that allows you to refer to each policy by means of constants..
    /// </summary>
    public static class ExceptionPolicyName {
        /// <summary>
        /// These strings must match the policy names used in the exception handling configuration.
        /// </summary>
        public const string DataAccess = "DataAccess";
        public const string BusinessLogic = "BusinessLogic";
        public const string Transversal = "Transversal";
        public const string Winforms = "Winforms";
        public const string WinformsFatal = "WinformsFatal";
    }
}
