using System;
using System.Collections.Specialized;
using System.Data.OracleClient;

using Beldetor.Base.DataAccess.Exceptions;

using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace Beldetor.Base.DataAccess.ExceptionHandler {
    /// <summary>
    /// Exception handler for Oracle exceptions
    /// </summary>
    [ConfigurationElementType(typeof(Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.Configuration.CustomHandlerData))]
    public class OracleExceptionHandler : IExceptionHandler {
        
        /// <summary>
        /// Extracts the name of a releation from an Oracle error message.
        /// </summary>
        /// <param name="oracleException">The Oracle error message.</param>
        /// <returns>The name of the relation</returns>
        /// <example>
        /// <code>
        /// RelationName = "FK_PERSON_GESCHLECHT"
        /// 
        /// OracleException = {"ORA-02291: Übergeordneter Schlüssel nicht gefunden (SVIEWS.FK_PERSON_GESCHLECHT)
        /// ORA-06512: in SVIEWS.UPD_ZUSTAENDIGKEITEN, Zeile 377
        /// ORA-06512: in SVIEWS.DML$, Zeile 1"}
        /// 
        ///  GetRelationName(OracleException) == RelationName;
        /// </code>
        /// </example>
        private static string GetRelationName(OracleException oracleException) {
            // This searches from the first "." to the first ")" after it, so "(SVIEWS.FK_X)" gives
            // "FK_X", without the schema prefix.
            return GetInnerName(oracleException, ".", ")");
        }

        /// <summary>
        /// Extracts a name in the text of an oracle error message that is start and ends with defined strings.
        /// </summary>
        /// <param name="oracleException">OracleException that containes a name that should be extracted</param>
        /// <param name="searchStart">Search string for the beginning of the name</param>
        /// <param name="searchEnd">Search string for the end of the name</param>
        /// <returns>The name extracted from the OracleException</returns>
        /// <example>
        /// <code>
        /// value = "SVIEWS.PK_PERSONEN_PK"
        /// 
        /// OracleException = {"ORA-00001: Unique Constraint (SVIEWS.PK_PERSONEN_PK) verletzt
        /// ORA-06512: in SVIEWS.INS_PERSONEN, Zeile 319
        /// ORA-04088: Fehler bei der Ausführung von Trigger 'SVIEWS.INS_PERSONEN'
        /// ORA-06512: in SVIEWS.DML$, Zeile 1}
        /// 
        ///  GetInnerName(OracleException, "(", ")") == value;
        /// </code>
        /// </example>
        private static string GetInnerName(OracleException oracleException, string searchStart, string searchEnd) {
            // Das enthaltene Objekt
            // Schrittweise suchen
            string innerObject = "Containing name not found in Exception with params:  Start: " + searchStart + "   End: " + searchEnd;

            // The search starts at the first occurrence of searchStart anywhere in the full
            // message, including any later ORA lines.
            int indexStart = oracleException.Message.IndexOf(searchStart);

            // Falls nichts gefunden wird, ist der index = -1, dann ohne weiteres Inkrementieren.
            indexStart++;
            // This check is always true after the increment. A missing start marker leaves
            // indexStart at 0, so the search then runs from the start of the message.
            if (indexStart >= 0) {
                // The end marker must come after the start marker. For "(SVIEWS.PK_P)" with "("
                // and ")", indexStart is 1 and indexEnd is 12, which gives "SVIEWS.PK_P".
                int indexEnd = oracleException.Message.IndexOf(searchEnd, indexStart);
                // If the end marker is missing or directly follows the start, the placeholder text
                // describing the markers is returned instead of a name.
                if (indexEnd > indexStart) {
                    innerObject = oracleException.Message.Substring(indexStart, indexEnd - indexStart);
                }
            }

            // The caller cannot tell a real name from the "not found" text by the type alone; both
            // are strings.
            return innerObject;
        }

        /// <summary>
        /// <para>
        /// Main method of the exception handler. 
        /// </para>
        /// <para>
        /// The MS ODP is not able to convert the ORACLE error messages in a locale so this is done here.
        /// </para>
        /// </summary>
        /// <param name="exception">Exception to convert</param>
        /// <param name="handlingInstanceId">Instance ID of the exception handler</param>
        /// <returns>Whatever the exception handler wants to return as the exception</returns>
        public Exception HandleException(Exception exception, Guid handlingInstanceId) {
            
            OracleException oracleException = exception as OracleException;

            if (oracleException != null) {
                // The switch uses the numeric Oracle error code, not the localised message text,
                // so the mapping does not depend on the server language.
                switch (oracleException.Code) {
                    case 2291: // ORA-02291: FK Check
                        return new ParentNotFoundException(GetRelationName(oracleException));
                    case 2292: // ORA-02292: Integrity constraint violated - child record found
                        return new ChildrenFoundOnDeleteException(GetRelationName(oracleException));
                    case 1: // ORA-00001: unique constraint violated
                        // Unique violations keep the schema prefix, because the name is taken
                        // between the brackets. FK errors strip it, because the name is taken
                        // after the dot.
                        return new UniqueKeyViolatedException(GetInnerName(oracleException, "(", ")"));
                    default:
                        // Any other Oracle error is wrapped, and the original is kept as the inner
                        // exception.
                        return new DataAccessException("Unspecified Oracle exception: See the inner exception for details!", oracleException);
                }
            }
            // Exceptions that are not OracleException are passed on unchanged to the next handler
            // in the policy.
            return exception;
        }

        /// <summary>
        /// Constructor of the Oracle exception handler
        /// </summary>
        /// <param name="additionalInformation">Informations from the EntLib configuration file</param>
        public OracleExceptionHandler(NameValueCollection additionalInformation) {
        }
    }
}
