/*
 * Gives typed access to the base rules' localized messages. Each property looks up its string in
 * the assembly's embedded resource at the moment it is read, using Culture. The resource manager
 * is created on first use and then reused.
 */
using System.Globalization;
using System.Resources;

namespace Beldetor.Base.BusinessLogic.Rules
{
    /// <summary>Messages of the base rules (RulesErrorMessages.resx); rules also look up keys built at run time.</summary>
    public static class RulesErrorMessages
    {
        private static ResourceManager resourceManager;

        public static ResourceManager ResourceManager
        {
            get
            {
                // The base name must match the embedded resource's full name; otherwise the
                // lookups throw MissingManifestResourceException.
                if (resourceManager == null)
                    resourceManager = new ResourceManager("Beldetor.Base.BusinessLogic.Rules.RulesErrorMessages", typeof(RulesErrorMessages).Assembly);
                return resourceManager;
            }
        }

        /// <summary>
        /// While null, lookups use the current thread's UI culture. Setting it affects every later
        /// read, since no text is cached.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// Each getter returns null when its key is absent from the resources.
        /// </summary>
        public static string AllOrNothing { get { return ResourceManager.GetString("AllOrNothing", Culture); } }
        public static string CheckParent { get { return ResourceManager.GetString("CheckParent", Culture); } }
        public static string CheckForChildren { get { return ResourceManager.GetString("CheckForChildren", Culture); } }
        public static string Date { get { return ResourceManager.GetString("Date", Culture); } }
        public static string Email { get { return ResourceManager.GetString("Email", Culture); } }
        public static string FiscalCode { get { return ResourceManager.GetString("FiscalCode", Culture); } }
        public static string Now { get { return ResourceManager.GetString("Now", Culture); } }
        public static string Numeric { get { return ResourceManager.GetString("Numeric", Culture); } }
        public static string Regex { get { return ResourceManager.GetString("Regex", Culture); } }
        public static string Required { get { return ResourceManager.GetString("Required", Culture); } }
        public static string RequiredAndNotEmpty { get { return ResourceManager.GetString("RequiredAndNotEmpty", Culture); } }
        public static string Today { get { return ResourceManager.GetString("Today", Culture); } }
        public static string VatCode { get { return ResourceManager.GetString("VatCode", Culture); } }
    }
}
