/*
 * Names of the standard log categories, Fatal and General.
 */
namespace Beldetor.Base.Logging
{
    public static class StandardLogCategory
    {
        public const string Fatal = "Fatal";
        public const string General = "General";
    }
}
