/*
 * Reads StatoLibretto records from Oracle through stored procedures: a single record by id, a
 * paged list with a total count, and an existence check by id. Each operation builds an
 * OracleCommand with named parameters and logs it. Inside a TransactionScope it then opens a
 * connection from GetConnection, runs the procedure and copies the row columns onto the entity
 * through setters that do not change its status. The non-generic overloads call the generic ones
 * with StatoLibretto as the item type. Exceptions go to BeldetorExceptionPolicy under
 * "DataAccess"; when the policy does not ask for a rethrow, the method returns the value it held
 * at that point.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Transactions;
using Oracle.DataAccess.Client;
using Beldetor.Base.DataAccess;
using Beldetor.Base.DataAccess.Configuration;
using Beldetor.Base.DataAccess.Exceptions;
using Beldetor.Base.ExceptionHandling;
using Beldetor.Base.Utils;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;

namespace Beldetor.PGEO.DataAccess.ODP
{
    public class StatDAO : DataAccessInterface.IStatDAO
    {
        #region Support methods
        /// <summary>
        /// The configuration key is the ConnectionString value's text with "Oracle" appended, so a
        /// value that prints as "Main" reads the "MainOracle" entry. The configured string goes
        /// through AuthConnectionString, and an empty result raises a configuration exception. The
        /// connection comes back unopened; callers open it and dispose it.
        /// </summary>
        private OracleConnection GetConnection(ConnectionString connectionString)
        {
            String configConnectionString = connectionString.ToString() + "Oracle";
            string cs = AuthConnectionString.GetConnectionString(ConfigurationManager.ConnectionStrings[configConnectionString].ConnectionString);
            if (String.IsNullOrEmpty(cs))
            {
                throw new Base.Configuration.Exceptions.BeldetorConfigurationException(String.Format("No connection string '{0}' found in .config file!", configConnectionString));
            }
            return new OracleConnection(cs);
        }
        #endregion

        public StatoLibretto ReadStatoLibrettoById(long id, ConnectionString connectionString)
        {
            return ReadStatoLibrettoById<StatoLibretto>(id, connectionString);
        }
        /// <summary>
        /// The new() constraint lets callers materialise a type derived from StatoLibretto, filled
        /// the same way as the base entity.
        /// </summary>
        public TItem ReadStatoLibrettoById<TItem>(long id, ConnectionString connectionString) where TItem: StatoLibretto, new()
        {
			OracleCommand odpCommand = new OracleCommand("PCK_STAT_R_ODP_GEN.SPC_R_STAT_BYID");
            odpCommand.CommandType = System.Data.CommandType.StoredProcedure;
            OracleParameter odpParameter;
            odpParameter = new OracleParameter("PNUM_STAT_ID", OracleDbType.Decimal);
            odpParameter.Value = id;
            odpCommand.Parameters.Add(odpParameter);
            // The rows come back through this ref cursor output parameter, which the reader below
            // walks.
            odpParameter = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
            odpParameter.Direction = System.Data.ParameterDirection.Output;
            odpCommand.Parameters.Add(odpParameter);
            // The command is logged before it runs, so a call that later fails still leaves a log
            // entry.
            DataAccessHelper.LogDbCommand(odpCommand.CommandText, new string[] { "DataAccess" }, odpCommand, "command");
            // Stays null when the cursor returns no row.
            TItem result = null;
            try
            {
                using (TransactionScope transaction = TransactionScopeFactory.Create())
                {
                    using (OracleConnection connection = GetConnection(connectionString))
                    {
                        odpCommand.Connection = connection;
                        ConnectionProcessorConfigurationSection.Open(connection);
                        using(OracleDataReader reader = odpCommand.ExecuteReader())
                        {
	                        // Column ordinals are looked up once before the loop; GetOrdinal
	                        // throws if the cursor lacks one of these columns.
	                        var _stat_denominazione_de = reader.GetOrdinal("STAT_DENOMINAZIONE_DE");
	                        var _stat_denominazione_it = reader.GetOrdinal("STAT_DENOMINAZIONE_IT");
	                        var _stat_id = reader.GetOrdinal("STAT_ID");
	                        var _stat_record_ver = reader.GetOrdinal("STAT_RECORD_VER");
                            // The id must match at most one row. A second row throws
                            // ResultSetExceedsExpectedSizeException instead of silently replacing
                            // the first.
                            bool firstItem = true;
                            while (reader.Read())
                            {
                                if (!firstItem) {
                                    throw new ResultSetExceedsExpectedSizeException();
                                }
                                firstItem = false;
		                        result = new TItem();
		                        // The WithoutStatusChange setters keep loading from marking the
		                        // entity as modified. Status becomes Loaded only after every field
		                        // is set.
		                        result.SetDenominazioneDeWithoutStatusChange(reader.GetString(_stat_denominazione_de));
		                        result.SetDenominazioneItWithoutStatusChange(reader.GetString(_stat_denominazione_it));
		                        result.SetIdWithoutStatusChange(reader.GetInt64(_stat_id));
		                        result.SetRecordVerWithoutStatusChange(reader.GetInt32(_stat_record_ver));
		                        result.Status = Base.Entities.EntityStatus.Loaded;
                            }
                            reader.Close();
                            connection.Close();                            
                        }
                    }
                    // Complete is reached only when no exception occurred; otherwise the scope is
                    // disposed without completing.
                    transaction.Complete();
                }
            }
            catch (Exception ex)
            {
                // A true return from the policy rethrows the original exception. Otherwise it is
                // swallowed and result is returned, which is null unless a row was already mapped.
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess")) throw;
            }
			return result;
        }

        public IList<StatoLibretto> ReadAllStatiLibretti(long? fromIndex, long? toIndex, IList<StatoLibretto> result, out long count, ConnectionString connectionString)
        {
            return ReadAllStatiLibretti<StatoLibretto>(fromIndex, toIndex, result, out count, connectionString);
        }
        /// <summary>
        /// Null indexes leave the matching parameter's Value unset, and the procedure decides how
        /// that is read. The caller may pass an existing list, which the rows are appended to.
        /// </summary>
        public IList<TItem> ReadAllStatiLibretti<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem: StatoLibretto, new()
        {
			OracleCommand odpCommand = new OracleCommand("PCK_STAT_R_ODP_GEN.SPC_R_STAT");
            odpCommand.CommandType = System.Data.CommandType.StoredProcedure;
            OracleParameter odpParameter;
            odpParameter = new OracleParameter("PNUM_FROM_INDEX", OracleDbType.Decimal);
            if (fromIndex.HasValue) {
                odpParameter.Value = fromIndex.Value;
            }
            odpCommand.Parameters.Add(odpParameter);
            odpParameter = new OracleParameter("PNUM_TO_INDEX", OracleDbType.Decimal);
            if (toIndex.HasValue) {
                odpParameter.Value = toIndex.Value;
            }
            odpCommand.Parameters.Add(odpParameter);
            // Kept in its own variable so the output value can be read after execution without a
            // lookup by name.
            OracleParameter odpCount = new OracleParameter("PNUM_COUNT", OracleDbType.Decimal);
            odpCount.Direction = System.Data.ParameterDirection.Output;
            odpCommand.Parameters.Add(odpCount);
            odpParameter = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
            odpParameter.Direction = System.Data.ParameterDirection.Output;
            odpCommand.Parameters.Add(odpParameter);
            DataAccessHelper.LogDbCommand(odpCommand.CommandText, new string[] { "DataAccess" }, odpCommand, "command");
            // A null list is replaced by a new List, so the method never returns null.
            if (result == null)
            {
                result = new List<TItem>();
            }
            Int64 odpCountValue = 0;
            try
            {
                using (TransactionScope transaction = TransactionScopeFactory.Create())
                {
                    using (OracleConnection connection = GetConnection(connectionString))
                    {
                        odpCommand.Connection = connection;
                        ConnectionProcessorConfigurationSection.Open(connection);
                        using(OracleDataReader reader = odpCommand.ExecuteReader())
                        {
	                        var _stat_denominazione_de = reader.GetOrdinal("STAT_DENOMINAZIONE_DE");
	                        var _stat_denominazione_it = reader.GetOrdinal("STAT_DENOMINAZIONE_IT");
	                        var _stat_id = reader.GetOrdinal("STAT_ID");
	                        var _stat_record_ver = reader.GetOrdinal("STAT_RECORD_VER");
                            while (reader.Read())
                            {
                                var item = new TItem();
                                item.SetDenominazioneDeWithoutStatusChange(reader.GetString(_stat_denominazione_de));
                                item.SetDenominazioneItWithoutStatusChange(reader.GetString(_stat_denominazione_it));
                                item.SetIdWithoutStatusChange(reader.GetInt64(_stat_id));
                                item.SetRecordVerWithoutStatusChange(reader.GetInt32(_stat_record_ver));
		                        item.Status = Base.Entities.EntityStatus.Loaded;
                                result.Add(item);
                            }
                            reader.Close();
                            connection.Close();
                        }
                        // The total is read from the output parameter once the reader is done. The
                        // explicit cast from the decimal truncates any fraction toward zero.
                        odpCountValue = (Int64)((Oracle.DataAccess.Types.OracleDecimal)odpCount.Value).Value;
                    }
                    transaction.Complete();
                }
            }
            catch (Exception ex)
            {
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess")) throw;
            }
            // count is the procedure's PNUM_COUNT, not result.Count. It stays 0 if the policy
            // swallowed an exception before the value was read, and the list may then hold items
            // added before the failure.
            count = odpCountValue;
			return result;
        }

        /// <summary>
        /// Asks the procedure for the number of rows with this id and returns whether it is
        /// positive: a count of 1 gives true, 0 gives false. When the policy swallows an exception,
        /// false is returned.
        /// </summary>
        public bool ExistsStatoLibretto(long id, ConnectionString connectionString)
        {
			OracleCommand odpCommand = new OracleCommand("PCK_STAT_W_ODP_GEN.SPC_E_STAT");
            odpCommand.CommandType = System.Data.CommandType.StoredProcedure;
            OracleParameter odpParameter;
            odpParameter = new OracleParameter("PNUM_STAT_ID", OracleDbType.Decimal);
            odpParameter.Value = id;
            odpCommand.Parameters.Add(odpParameter);
            odpParameter = new OracleParameter("PNUM_COUNT", OracleDbType.Decimal);
            odpParameter.Direction = System.Data.ParameterDirection.Output;
            odpCommand.Parameters.Add(odpParameter);
            DataAccessHelper.LogDbCommand(odpCommand.CommandText, new string[] { "DataAccess" }, odpCommand, "command");
            bool result = false;
            try
            {
                using (TransactionScope transaction = TransactionScopeFactory.Create())
                {
                    using (OracleConnection connection = GetConnection(connectionString))
                    {
                        odpCommand.Connection = connection;
                        ConnectionProcessorConfigurationSection.Open(connection);
                        // The procedure returns no cursor, only the PNUM_COUNT output, so
                        // ExecuteNonQuery is enough.
                        odpCommand.ExecuteNonQuery();
                        connection.Close();
                        // The output value has already been copied into the parameter by
                        // ExecuteNonQuery, so reading it after Close still works.
                        result = ((Oracle.DataAccess.Types.OracleDecimal)odpCommand.Parameters["PNUM_COUNT"].Value).Value > 0;
                    }
                    transaction.Complete();
                }
            }
            catch (Exception ex)
            {
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess")) throw;
            }
			return result;
        }
    }
}
