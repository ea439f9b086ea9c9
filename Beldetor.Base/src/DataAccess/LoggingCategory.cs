namespace Beldetor.Base.DataAccess
{
    /// <summary>Log categories; the names are used as category and policy names.</summary>
    public enum LoggingCategory
    {
        DataAccess
    }
}
