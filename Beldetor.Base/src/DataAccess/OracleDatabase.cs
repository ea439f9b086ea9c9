namespace Beldetor.Base.DataAccess
{
    /// <summary>Oracle error numbers (ORA-nnnnn) the exception handlers map.</summary>
    public enum OracleDatabase
    {
        ORA00001 = 1,
        ORA2291 = 2291,
        ORA2292 = 2292
    }
}
