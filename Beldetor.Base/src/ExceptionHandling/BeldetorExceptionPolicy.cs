using System;
using Beldetor.Base.DataAccess.ExceptionHandler;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace Beldetor.Base.ExceptionHandling
{
    /// <summary>
    /// Applies an exception policy: logs the exception; an Oracle error is replaced by the matching
    /// data-access exception, which is thrown; otherwise returns true so that the caller rethrows.
    /// </summary>
    public static class BeldetorExceptionPolicy
    {
        public static bool HandleException(Exception exception, string policyName)
        {
            bool rethrow = ExceptionPolicy.HandleException(exception, policyName);
            if (exception is System.Data.OracleClient.OracleException)
                throw new OracleExceptionHandler(null).HandleException(exception, Guid.NewGuid());
            if (exception is Oracle.DataAccess.Client.OracleException)
                throw new OracleODPExceptionHandler(null).HandleException(exception, Guid.NewGuid());
            return rethrow;
        }
    }
}
