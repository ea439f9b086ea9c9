/*
 * Mutable public static strings shared process-wide; nothing here assigns them, so each starts
 * null.
 */
using Beldetor.Base.DataAccess;
using Beldetor.PGEO.Common.Helpers;

namespace Beldetor.PGEO.Common.Helpers
{
    public static class ContextInfo
    {
        public static string AppVersion;
        public static string WorkProvince;
        public static string WorkOffice;
    }
}
