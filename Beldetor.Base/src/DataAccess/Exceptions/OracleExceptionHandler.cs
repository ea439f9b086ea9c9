/*
 * Second IExceptionHandler implementation. Its HandleException throws a plain Exception on every
 * call, whatever exception or handling id it receives.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace Beldetor.Base.DataAccess.Exceptions
{
  public class OracleExceptionHandler : IExceptionHandler
  {
    #region IExceptionHandler Members

    public Exception HandleException(Exception exception, Guid handlingInstanceId)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    #endregion
  }
}
