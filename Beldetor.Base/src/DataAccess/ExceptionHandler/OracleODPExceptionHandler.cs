/*
 * Enterprise Library exception handler that turns ODP.NET Oracle exceptions into the data access
 * layer's own exception types. HandleException chooses the replacement by the Oracle error number.
 * For constraint errors, GetInnerName cuts the constraint name out of the message text and passes
 * it along. Any other exception is wrapped in a DataAccessException that keeps the original as its
 * inner exception.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using System.Collections.Specialized;
using Oracle.DataAccess.Client;
using Beldetor.Base.DataAccess.Exceptions;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace Beldetor.Base.DataAccess.ExceptionHandler
{
  [ConfigurationElementType(typeof(Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.Configuration.CustomHandlerData))]
  public class OracleODPExceptionHandler : IExceptionHandler
  {
    private static string GetRelationName(OracleException oracleException)
    {
      return GetInnerName(oracleException, ".", ")");
    }

    private static string GetInnerName(OracleException oracleException, string searchStart, string searchEnd)
    {
      string relationName = "Containing name not found in Exception with params:  Start: " + searchStart + "   End: " + searchEnd;

      int posStart = oracleException.Message.IndexOf( searchStart ); 
      // IndexOf returns -1 when the marker is absent, so after the increment 0 means not found and
      // a positive value points just past the marker. Example: in "constraint (S.FK) violated",
      // searching "." then ")" yields "FK". If either marker is missing, the fallback text is
      // returned.
      posStart++;
      if (posStart > 0)
      {
        int posEnd = oracleException.Message.IndexOf(searchEnd, posStart);
        if (posEnd > posStart)
        {
          relationName = oracleException.Message.Substring(posStart, posEnd - posStart);
        }
      }

      return relationName;
    }

    /// <summary>
    /// Custom handler configuration builds the handler through this constructor, and the
    /// collection's values are not used.
    /// </summary>
    public OracleODPExceptionHandler(NameValueCollection additionalInformation)
      : base()
    {
    }

    #region IExceptionHandler Members

    public Exception HandleException(Exception exception, Guid handlingInstanceId)
    {
      OracleException ex = exception as OracleException;
      if (ex != null)
      {
        switch (ex.Number)
        {
          case (int)Beldetor.Base.DataAccess.OracleDatabase.ORA2291: //integrity constraint violated - parent key not found
            return new ParentNotFoundException(GetRelationName(ex));
          case (int)Beldetor.Base.DataAccess.OracleDatabase.ORA2292: //integrity constraint violated - child record found
            return new ChildrenFoundOnDeleteException(GetRelationName(ex));
          case (int)Beldetor.Base.DataAccess.OracleDatabase.ORA00001: //unique constraint (*.*) violated
            return new UniqueKeyViolatedException( GetInnerName(ex, "(", ")") );
          default:
            return new DataAccessException("Unspecified Oracle exception: See the inner exception for details!", ex);
        }
      }
      return new DataAccessException("Unspecified exception occured in data access layer: See the inner exception for details!", exception);
    }

    #endregion
  }
}
