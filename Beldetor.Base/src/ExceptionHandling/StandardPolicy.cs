/*
 * Names of the standard exception handling policies: data access, business logic and front end.
 */
namespace Beldetor.Base.ExceptionHandling
{
    public static class StandardPolicy
    {
        public const string DataAccess = "DataAccess";
        public const string BusinessLogic = "BusinessLogic";
        public const string FrontEnd = "FrontEnd";
    }
}
