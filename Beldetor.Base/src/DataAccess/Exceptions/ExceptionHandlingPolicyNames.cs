/*
 * Names of exception handling policies; DataAccess is the only one.
 */
namespace Beldetor.Base.DataAccess.Exceptions
{
    public enum ExceptionHandlingPolicyNames : byte
    {
        DataAccess
    }
}
