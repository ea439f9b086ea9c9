namespace Beldetor.PGEO.Transversal {
    /// <summary>
    /// Contains names of constants whose value must be repeatedly referred to by framework's classes. 
    /// <br />
    /// This class cannot be instantiated; therefore all its members are defined as public const.
    /// </summary>
    public static class Constants {
        /// <summary>
        /// Fixed module name and the names of the configuration sections read by the business and
        /// data-access agents.
        /// </summary>
        public const string ModuleName = "PGEO";
        public const string BlAgentConfigurationSectionName = "blSection";
        public const string DaoAgentConfigurationSectionName = "daoSection";
    }
}
