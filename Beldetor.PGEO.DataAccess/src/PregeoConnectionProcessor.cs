/*
 * Sets an Oracle session's default schema so that unqualified object names resolve against the
 * schema in the statement. Process tests the connection against two provider types, ODP.NET and
 * System.Data.OracleClient, and runs the same ALTER SESSION statement on whichever matches; any
 * other IDbConnection passes through unchanged. The connection must already be open, since the
 * command executes at once.
 */
namespace Beldetor.PGEO.DataAccess
{
    using System;
    using System.Data;
    using System.Security.Principal;
    using System.Transactions;
    using Oracle.DataAccess.Client;
    using Beldetor.Base.DataAccess;
    using Beldetor.Base.Utils;

    /// <summary>
    /// Connection Processor che imposta lo schema corrente di pregeo
    /// </summary>
    public class PregeoConnectionProcessor : IConnectionProcessor
    {
        #region IConnectionProcessor Members

        /// <summary>
        /// (see <see cref="M:Beldetor.Base.DataAccess.IConnectionProcessor.Process(System.Data.IDbConnection,System.Boolean,System.Security.Principal.WindowsIdentity)"/>)
        /// </summary>
        public void Process(IDbConnection connection, bool revertToSelf, WindowsIdentity previousIdentity)
        {
            // The as cast yields null instead of throwing for another provider, so this and the
            // later cast act as type tests.
            OracleConnection oraConnection = connection as OracleConnection;
            if (oraConnection != null)
            {
                OracleCommand command = new OracleCommand("alter session set current_schema=supge01")
                                        {
                                            Connection = oraConnection
                                        };
                // The schema setting lasts for the rest of this session.
                command.ExecuteNonQuery();
            }

            // A second independent check rather than an else, yet one connection object can match
            // at most one of these two types.
            System.Data.OracleClient.OracleConnection sqlnetOraConnection = connection as System.Data.OracleClient.OracleConnection;
            if (sqlnetOraConnection != null)
            {
                System.Data.OracleClient.OracleCommand command =
                    new System.Data.OracleClient.OracleCommand("alter session set current_schema=supge01")
                    {
                        Connection = sqlnetOraConnection
                    };
                command.ExecuteNonQuery();
            }
        }

        #endregion
    }
}
