/*
 * Loads a window of SlftePuntiFiduciali records from an Oracle stored procedure that returns both
 * a ref cursor and a total count. The non-generic overload forwards to the generic one. The
 * generic one binds the optional from/to indexes and opens a connection from GetConnection inside
 * a TransactionScope. It maps each cursor row onto a new TItem appended to the caller's list, then
 * reads the count output once the reader is closed. Failures go through BeldetorExceptionPolicy,
 * which decides whether to rethrow or to return what was gathered.
 */
using System;
using System.Collections.Generic;
using System.Data.OracleClient;
using System.Security.Principal;
using System.Text;
using System.Transactions;
using Beldetor.Base.DataAccess;
using Beldetor.Base.Entities;
using Beldetor.Base.ExceptionHandling;
using Beldetor.Base.Utils;
using Beldetor.PGEO.DataAccessInterface;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using System.Data.Common;
using System.Data;
using Beldetor.Base.DataAccess.Configuration;

namespace Beldetor.PGEO.DataAccess.MSOracle
{
    public class PfCODAO : IPfCODAO
    {
        /// <summary>
        /// Resolves the configuration entry named by the enum value's ToString, with provider key
        /// "Oracle"; callers open the connection afterwards through
        /// ConnectionProcessorConfigurationSection.Open.
        /// </summary>
        [Obsolete("Use 'Beldetor.Base.DataAccess.DataAccessHelper.GetConnectionFromConfigFile<System.Data.OracleClient.OracleConnection>()' instead!")]
        private OracleConnection GetConnection(ConnectionString connectionString)
        {
            return DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle");
        }

        #region IPfCODAO Membri di
        public IList<SlftePuntiFiduciali> ReadAllSlftePuntiFiduciali(long? fromIndex, long? toIndex, IList<SlftePuntiFiduciali> result, out long count, ConnectionString connectionString)
        {
            // Fixes TItem to SlftePuntiFiduciali and returns the generic overload's result
            // unchanged.
            return ReadAllSlftePuntiFiduciali<SlftePuntiFiduciali>(fromIndex, toIndex, result, out count, connectionString);
        }
        /// <summary>
        /// Appends to result rather than replacing it, so pages can accumulate in one list; a null
        /// result gets a fresh List&lt;TItem&gt;. count receives PNUM_COUNT, or 0 when the policy
        /// swallows an exception.
        /// </summary>
        public IList<TItem> ReadAllSlftePuntiFiduciali<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : SlftePuntiFiduciali, new()
        {
            OracleCommand cmd = new OracleCommand("PCK_PFCO_R_ODP_GEN.SPC_R_PFCO");
            cmd.CommandType = CommandType.StoredProcedure;

            // Input parameters
            OracleParameter p = new OracleParameter("PNUM_FROM_INDEX", OracleType.Number);
            // A null index leaves Value unassigned, but the parameter is still added so the
            // procedure's argument list stays complete.
            if (fromIndex.HasValue) p.Value = fromIndex.Value;
            cmd.Parameters.Add(p);
            p = new OracleParameter("PNUM_TO_INDEX", OracleType.Number);
            if (toIndex.HasValue) p.Value = toIndex.Value;
            cmd.Parameters.Add(p);

            // Output parameters
            OracleParameter countParameter = new OracleParameter("PNUM_COUNT", OracleType.Number);
            countParameter.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(countParameter);
            // The ref cursor comes back through this output parameter, and ExecuteReader exposes
            // it as the reader below.
            p = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
            p.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p);

            DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");

            if (result == null) result = new List<TItem>();
            long tmpCount = 0;
            try
            {
                // The connection is opened inside the scope; ts.Complete() is reached only if
                // reading and the count conversion succeed, otherwise the scope is disposed
                // without completing.
                using (TransactionScope ts = TransactionScopeFactory.Create())
                {
                    using (OracleConnection cnn = GetConnection(connectionString))
                    {
                        cmd.Connection = cnn;
                        ConnectionProcessorConfigurationSection.Open(cnn);
                        using (OracleDataReader reader = cmd.ExecuteReader())
                        {
                            // Ordinals are looked up once before the loop; a missing column name
                            // throws here, before any row is added.
                            int ordinalATTENDIBILITA = reader.GetOrdinal("ATTENDIBILITA");
                            int ordinalCodCc = reader.GetOrdinal("COD_CC");
                            int ordinalCoordE = reader.GetOrdinal("COORD_E");
                            int ordinalCoordN = reader.GetOrdinal("COORD_N");
                            int ordinalNomeIta = reader.GetOrdinal("NOME_ITA");
                            int ordinalNUMERO = reader.GetOrdinal("NUMERO");
                            int ordinalQuotaPf = reader.GetOrdinal("QUOTA_PF");

                            while (reader.Read())
                            {
                                TItem item = new TItem();
                                // Nullable columns are tested with IsDBNull first, while COD_CC
                                // and NUMERO are read directly, so a NULL in either throws and
                                // reaches the handler with earlier rows already in result.
                                item.Attendibilita = (!reader.IsDBNull(ordinalATTENDIBILITA) ? (byte?)reader.GetInt32(ordinalATTENDIBILITA) : (byte?)null);
                                item.CodCc = reader.GetString(ordinalCodCc);
                                item.CoordE = (!reader.IsDBNull(ordinalCoordE) ? (decimal?)(reader.GetOracleNumber(ordinalCoordE).Value) : null);
                                item.CoordN = (!reader.IsDBNull(ordinalCoordN) ? (decimal?)(reader.GetOracleNumber(ordinalCoordN).Value) : null);
                                item.NomeIta = (!reader.IsDBNull(ordinalNomeIta) ? reader.GetString(ordinalNomeIta) : null);
                                item.Numero = (decimal)(reader.GetOracleNumber(ordinalNUMERO).Value);
                                item.QuotaPf = (!reader.IsDBNull(ordinalQuotaPf) ? (decimal?)(reader.GetOracleNumber(ordinalQuotaPf).Value) : null);

                                item.Status = EntityStatus.Full;
                                result.Add(item);
                            }
                            reader.Close();
                            cnn.Close();
                        }
                        // Output values of a command run through a reader are populated once the
                        // reader is closed, so this is read last; e.g. a decimal 250 becomes 250L.
                        tmpCount = Convert.ToInt64(countParameter.Value);
                    }
                    ts.Complete();
                }
            }
            catch (Exception exception)
            {
                // When the policy returns true the original exception is rethrown; otherwise
                // execution falls through, returning count 0 and any rows added before the
                // failure.
                if (BeldetorExceptionPolicy.HandleException(exception, "DataAccess"))
                {
                    throw;
                }
            }
            count = tmpCount;
            return result;
        }
        #endregion
    }
}
