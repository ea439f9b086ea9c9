using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;


using Beldetor.Base.DataAccess;
using Beldetor.Base.DataAccess.Exceptions;
using Beldetor.Base.Entities;
using Beldetor.Base.ExceptionHandling;
using Beldetor.PGEO.DataAccessInterface;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;

namespace Beldetor.PGEO.DataAccess.MSOracle
{
    /// <summary>
    /// Implementation of the interface <see cref="Beldetor.PGEO.DataAccessInterface.IComuDAO"/>.
    /// Class for handling dataaccess operations for entity ComuneCatastale.
    /// </summary>

    public class ComuDAO : IComuDAO, IDataAccess
    {
        #region Utils

        /// <summary>
        /// Kept as a thin wrapper over the configured-connection helper; new code should call the
        /// helper directly.
        /// </summary>
        [Obsolete("Use 'Beldetor.Base.DataAccess.DataAccessHelper.GetConnectionFromConfigFile<System.Data.OracleClient.OracleConnection>()' instead!")]
        private OracleConnection GetConnection(ConnectionString connectionString)
        {
            return DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle");
        }

        #endregion

        #region Read operations

        /// <summary>
        /// It reads the information about the entity ComuneCatastale identified by the 'id' parameter.
        /// </summary>
        /// <param name="id">The identifier of the Object we must to search</param>
        /// <param name="connectionString">Connection string to physical datasource</param>
        /// <returns>the entity</returns>

        public ComuneCatastale ReadComuneCatastaleById(long id, ConnectionString connectionString)
        {
            // Non-generic entry point; delegates to the generic version with the base entity type.
            return ReadComuneCatastaleById<ComuneCatastale>(id, connectionString);
        }

        /// <summary>
        /// It reads the information about the entity ComuneCatastale identified by the 'id' parameter.
        /// </summary>
        /// <param name="id">The identifier of the Object we must to search</param>
        /// <param name="connectionString">Connection string to physical datasource</param>
        /// <typeparam name="TItem">Item type, must implement <see cref="ComuneCatastale"/> and <c>new()</c> constraint.</typeparam>
        /// <returns>the entity</returns>
        /// <exception cref="ResultSetExceedsExpectedSizeException">More than 1 result row found when only 1 was expected.</exception>

        public TItem ReadComuneCatastaleById<TItem>(long id, ConnectionString connectionString) where TItem : ComuneCatastale, new()
        {
            OracleCommand command = new OracleCommand("PCK_COMU_R_MSORACLE_GEN.SPC_R_COMU_BYID");
            command.CommandType = CommandType.StoredProcedure;
            OracleParameter parameter;

            parameter = new OracleParameter("PNUM_COMU_ID", OracleType.Number);
            parameter.Value = id;
            command.Parameters.Add(parameter);

            // The procedure returns its rows through this output ref cursor, which ExecuteReader
            // opens as the data reader.
            parameter = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
            parameter.Direction = ParameterDirection.Output;
            command.Parameters.Add(parameter);

            // The command is logged before any connection is opened, so the call is recorded even
            // when connecting fails.
            DataAccessHelper.LogDbCommand(command.CommandText, new[] { "General" }, command, "command");

            TItem result = null;
            try
            {
                using (OracleConnection myConnection = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"))
                {
                    command.Connection = myConnection;
                    Beldetor.Base.DataAccess.Configuration.ConnectionProcessorConfigurationSection.Open(myConnection);

                    using (OracleDataReader dataReader = command.ExecuteReader())
                    {
                        // Ordinals are resolved once by column name before the loop, so the
                        // procedure may reorder columns, but renaming one makes GetOrdinal throw.
                        int idx_codiceDistrettoEstimo = dataReader.GetOrdinal("COMU_CODICE_DISTRETTO_ESTIMO");
                        int idx_denominazioneDe = dataReader.GetOrdinal("COMU_DENOMINAZIONE_DE");
                        int idx_denominazioneIt = dataReader.GetOrdinal("COMU_DENOMINAZIONE_IT");
                        int idx_id = dataReader.GetOrdinal("COMU_ID");
                        int idx_provId = dataReader.GetOrdinal("COMU_PROV_ID");
                        int idx_recordVer = dataReader.GetOrdinal("COMU_RECORD_VER");
                        bool isFirstIteration = true;

                        while (dataReader.Read())
                        {
                            // A second row means the id is not unique in the result set; the
                            // exception is caught below and passed to the policy, so whether it
                            // reaches the caller depends on the "DataAccess" policy.
                            if (!isFirstIteration) throw new ResultSetExceedsExpectedSizeException();
                            isFirstIteration = false;
                            result = new TItem();

                            // The district code column is read without a null check, so a NULL in
                            // that column throws; values beyond the int range overflow on the
                            // cast.
                            result.CodiceDistrettoEstimo = (int)dataReader.GetDecimal(idx_codiceDistrettoEstimo);
                            result.DenominazioneDe = dataReader.IsDBNull(idx_denominazioneDe) ? null : dataReader.GetString(idx_denominazioneDe);
                            result.DenominazioneIt = dataReader.IsDBNull(idx_denominazioneIt) ? null : dataReader.GetString(idx_denominazioneIt);
                            result.Id = dataReader.GetInt64(idx_id);
                            result.ProvId = dataReader.IsDBNull(idx_provId) ? null : dataReader.GetString(idx_provId);
                            result.RecordVer = dataReader.GetInt32(idx_recordVer);
                            // Rows built from the database are marked Persistent so later save
                            // logic treats them as existing records, not new ones.
                            result.Status = EntityStatus.Persistent;
                        }

                        dataReader.Close();
                        myConnection.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // If the policy returns false the exception is swallowed and the method returns
                // whatever result held at that point, which is null when no row was read yet, so
                // callers cannot tell a missing record from a handled failure.
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess")) throw;
            }
            return result;
        }
        /// <summary>
        /// It reads the information about all entities ComuneCatastale. 
        /// </summary>
        /// <param name="sortingSet"><see cref="DaoSortingSetReadAllComuniCatastali"/> through which the sorting clause is specified</param>
        /// <param name="fromIndex">Starting position on the result dataset. If value == 'null', parameter takes the value of 1.</param>
        /// <param name="toIndex">End position on the result dataset. If value == 'null', parameter takes the value of {Int64}.MaxValue.</param>
        /// <param name="result">Result dataset. If it's 'null', it will be created. Otherwise elements will be appended.</param>
        /// <param name="count">total count number of entries found.</param>
        /// <param name="connectionString">Connection string to physical datasource</param>
        /// <returns>array of results</returns>
        public IList<ComuneCatastale> ReadAllComuniCatastali(DaoSortingSetReadAllComuniCatastali sortingSet, long? fromIndex, long? toIndex, IList<ComuneCatastale> result, out long count, ConnectionString connectionString)
        {
            // Non-generic entry point; delegates to the generic version with the base entity type.
            return ReadAllComuniCatastali<ComuneCatastale>(sortingSet, fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// It reads the information about all entities ComuneCatastale. 
        /// </summary>
        /// <param name="sortingSet"><see cref="DaoSortingSetReadAllComuniCatastali"/> through which the sorting clause is specified</param>
        /// <param name="fromIndex">Starting position on the result dataset. If value == 'null', parameter takes the value of 1.</param>
        /// <param name="toIndex">End position on the result dataset. If value == 'null', parameter takes the value of {Int64}.MaxValue.</param>
        /// <param name="result">Result dataset. If it's 'null', it will be created. Otherwise elements will be appended.</param>
        /// <param name="count">total count number of entries found.</param>
        /// <param name="connectionString">Connection string to physical datasource</param>
        /// <typeparam name="TItem">Item type, must implement <see cref="ComuneCatastale"/> and <c>new()</c> constraint.</typeparam>
        /// <returns>array of results</returns>
        public IList<TItem> ReadAllComuniCatastali<TItem>(DaoSortingSetReadAllComuniCatastali sortingSet, long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : ComuneCatastale, new()
        {
            OracleCommand command = new OracleCommand("PCK_COMU_R_MSORACLE_GEN.SPC_R_COMU");
            command.CommandType = CommandType.StoredProcedure;
            OracleParameter parameter;

            parameter = new OracleParameter("PNUM_SORTINGSET", OracleType.Number);
            // The sorting set enum is passed as the parameter value; the procedure receives it as
            // a number and picks the ORDER BY from it.
            parameter.Value = sortingSet;
            command.Parameters.Add(parameter);

            // The paging parameters are added only when given, so the procedure's own defaults
            // apply; per the documentation these are 1 and Int64.MaxValue, which returns every
            // row.
            if (fromIndex != null)
            {
                parameter = new OracleParameter("PNUM_FROM_INDEX", OracleType.Number);
                parameter.Value = (long)fromIndex;
                command.Parameters.Add(parameter);
            }

            if (toIndex != null)
            {
                parameter = new OracleParameter("PNUM_TO_INDEX", OracleType.Number);
                parameter.Value = (long)toIndex;
                command.Parameters.Add(parameter);
            }

            OracleParameter countParam = new OracleParameter("PNUM_COUNT", OracleType.Number);
            countParam.Direction = ParameterDirection.Output;
            command.Parameters.Add(countParam);

            parameter = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
            parameter.Direction = ParameterDirection.Output;
            command.Parameters.Add(parameter);

            DataAccessHelper.LogDbCommand(command.CommandText, new[] { "General" }, command, "command");

            // A caller-supplied list is appended to, not cleared, so one list can gather several
            // pages; count still reports only this call's total from the procedure.
            if (result == null)
                result = new List<TItem>();

            long tempCount = 0L;
            try
            {
                using (OracleConnection myConnection = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"))
                {
                    command.Connection = myConnection;
                    Beldetor.Base.DataAccess.Configuration.ConnectionProcessorConfigurationSection.Open(myConnection);

                    using (OracleDataReader dataReader = command.ExecuteReader())
                    {
                        // Ordinals are resolved once by column name before the loop, so the
                        // procedure may reorder columns, but renaming one makes GetOrdinal throw.
                        int idx_codiceDistrettoEstimo = dataReader.GetOrdinal("COMU_CODICE_DISTRETTO_ESTIMO");
                        int idx_denominazioneDe = dataReader.GetOrdinal("COMU_DENOMINAZIONE_DE");
                        int idx_denominazioneIt = dataReader.GetOrdinal("COMU_DENOMINAZIONE_IT");
                        int idx_id = dataReader.GetOrdinal("COMU_ID");
                        int idx_provId = dataReader.GetOrdinal("COMU_PROV_ID");
                        int idx_recordVer = dataReader.GetOrdinal("COMU_RECORD_VER");
                        while (dataReader.Read())
                        {
                            TItem item = new TItem();
                            // The district code column is read without a null check, so a NULL in
                            // that column throws; values beyond the int range overflow on the
                            // cast.
                            item.CodiceDistrettoEstimo = (int)dataReader.GetDecimal(idx_codiceDistrettoEstimo);
                            item.DenominazioneDe = dataReader.IsDBNull(idx_denominazioneDe) ? null : dataReader.GetString(idx_denominazioneDe);
                            item.DenominazioneIt = dataReader.IsDBNull(idx_denominazioneIt) ? null : dataReader.GetString(idx_denominazioneIt);
                            item.Id = dataReader.GetInt64(idx_id);
                            item.ProvId = dataReader.IsDBNull(idx_provId) ? null : dataReader.GetString(idx_provId);
                            item.RecordVer = dataReader.GetInt32(idx_recordVer);
                            // Rows built from the database are marked Persistent so later save
                            // logic treats them as existing records, not new ones.
                            item.Status = EntityStatus.Persistent;
                            result.Add(item);
                        }
                        dataReader.Close();
                        myConnection.Close();
                    }

                    // Output parameter values are read only after the reader is closed, so the
                    // count is taken here rather than inside the reading loop; moving it earlier
                    // may read a value that is not yet populated.
                    tempCount = Convert.ToInt64(countParam.Value);
                }
            }
            catch (Exception ex)
            {
                // When the policy swallows the exception, count stays 0 and the list keeps any
                // items already appended before the failure, so a partial list can come back with
                // a zero count.
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess")) throw;
            }

            count = tempCount;
            return result;
        }
        /// <summary>
        /// It reads the information about all entities ComuneCatastale. 
        /// </summary>
        /// <param name="denominazioneDe">il primo campo di sort.</param>
        /// <param name="denominazioneIt">il secondo campo di sort.</param>
        /// <param name="codiceDistrettoEstimo">il terzo campo di sort.</param>
        /// <param name="provinceId">il quarto campo di sort.</param>
        /// <param name="sortingSet">il criterio di ordinamento.</param>
        /// <param name="fromIndex">Starting position on the result dataset. If value == 'null', parameter takes the value of 1.</param>
        /// <param name="toIndex">End position on the result dataset. If value == 'null', parameter takes the value of {Int64}.MaxValue.</param>
        /// <param name="result"><see cref="IEnumerable"/> of <see cref="ComuneCatastale"/> Result dataset. If it's 'null', it will be created. Otherwise elements will be appended.</param>
        /// <param name="count">cardinalità del result set.</param>
        /// <param name="connectionString">Connection string to physical datasource</param>
        /// <returns><see cref="IEnumerable"/> of <see cref="ComuneCatastale"/> Result dataset</returns>
        public IList<ComuneCatastale> ReadComuniCatastaliByFilter(String denominazioneDe, String denominazioneIt, Int32? codiceDistrettoEstimo, String provinceId, DaoSortingSetReadComuniCatastaliByFilter sortingSet, long? fromIndex, long? toIndex, IList<ComuneCatastale> result, out long count, ConnectionString connectionString)
        {
            // Non-generic entry point; delegates to the generic version with the base entity type.
            return ReadComuniCatastaliByFilter<ComuneCatastale>(denominazioneDe, denominazioneIt, codiceDistrettoEstimo, provinceId, sortingSet, fromIndex, toIndex, result, out count, connectionString);
        }
        /// <summary>
        /// It reads the information about all entities ComuneCatastale. 
        /// </summary>
        /// <param name="denominazioneDe">il primo campo di sort.</param>
        /// <param name="denominazioneIt">il secondo campo di sort.</param>
        /// <param name="codiceDistrettoEstimo">il terzo campo di sort.</param>
        /// <param name="provinceId">il quarto campo di sort.</param>
        /// <param name="sortingSet">il criterio di ordinamento.</param>
        /// <param name="fromIndex">Starting position on the result dataset. If value == 'null', parameter takes the value of 1.</param>
        /// <param name="toIndex">End position on the result dataset. If value == 'null', parameter takes the value of {Int64}.MaxValue.</param>
        /// <param name="result"><see cref="IEnumerable"/> of <see cref="ComuneCatastale"/> Result dataset. If it's 'null', it will be created. Otherwise elements will be appended.</param>
        /// <param name="count">cardinalità del result set.</param>
        /// <param name="connectionString">Connection string to physical datasource</param>
        /// <typeparam name="TItem">Item type, must implement <see cref="ComuneCatastale"/> and <c>new()</c> constraint.</typeparam>
        /// <returns><see cref="IEnumerable"/> of <see cref="ComuneCatastale"/> Result dataset</returns>
        public IList<TItem> ReadComuniCatastaliByFilter<TItem>(String denominazioneDe, String denominazioneIt, Int32? codiceDistrettoEstimo, String provinceId, DaoSortingSetReadComuniCatastaliByFilter sortingSet, long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : ComuneCatastale, new()
        {
            OracleCommand command = new OracleCommand("PCK_COMU_R_MSORACLE_GEN.SPC_RF_COMU");
            command.CommandType = CommandType.StoredProcedure;
            OracleParameter parameter;

            // Each filter is sent only when not null, so an omitted filter falls back to the
            // procedure's default, while an empty string is still sent as a value.
            if (denominazioneDe != null)
            {
                parameter = new OracleParameter("PVAR_DEN_DE", OracleType.VarChar);
                parameter.Value = denominazioneDe;
                command.Parameters.Add(parameter);
            }

            if (denominazioneIt != null)
            {
                parameter = new OracleParameter("PVAR_DEN_IT", OracleType.VarChar);
                parameter.Value = denominazioneIt;
                command.Parameters.Add(parameter);
            }

            if (codiceDistrettoEstimo != null)
            {
                parameter = new OracleParameter("PVAR_CODICE", OracleType.Number);
                parameter.Value = codiceDistrettoEstimo;
                command.Parameters.Add(parameter);
            }

            if (provinceId != null)
            {
                parameter = new OracleParameter("PVAR_PROV_ID", OracleType.VarChar);
                parameter.Value = provinceId;
                command.Parameters.Add(parameter);
            }

            parameter = new OracleParameter("PNUM_SORTINGSET", OracleType.Number);
            parameter.Value = sortingSet;
            command.Parameters.Add(parameter);

            // The paging parameters are added only when given, so the procedure's own defaults
            // apply; per the documentation these are 1 and Int64.MaxValue, which returns every
            // row.
            if (fromIndex != null)
            {
                parameter = new OracleParameter("PNUM_FROM_INDEX", OracleType.Number);
                parameter.Value = (long)fromIndex;
                command.Parameters.Add(parameter);
            }

            if (toIndex != null)
            {
                parameter = new OracleParameter("PNUM_TO_INDEX", OracleType.Number);
                parameter.Value = (long)toIndex;
                command.Parameters.Add(parameter);
            }

            OracleParameter countParam = new OracleParameter("PNUM_COUNT", OracleType.Number);
            countParam.Direction = ParameterDirection.Output;
            command.Parameters.Add(countParam);

            parameter = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
            parameter.Direction = ParameterDirection.Output;
            command.Parameters.Add(parameter);

            DataAccessHelper.LogDbCommand(command.CommandText, new[] { "General" }, command, "command");

            // A caller-supplied list is appended to, not cleared, so one list can gather several
            // pages; count still reports only this call's total from the procedure.
            if (result == null)
                result = new List<TItem>();

            long tempCount = 0L;
            try
            {
                using (OracleConnection myConnection = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"))
                {
                    command.Connection = myConnection;
                    Beldetor.Base.DataAccess.Configuration.ConnectionProcessorConfigurationSection.Open(myConnection);

                    using (OracleDataReader dataReader = command.ExecuteReader())
                    {
                        // Ordinals are resolved once by column name before the loop, so the
                        // procedure may reorder columns, but renaming one makes GetOrdinal throw.
                        int idx_codiceDistrettoEstimo = dataReader.GetOrdinal("COMU_CODICE_DISTRETTO_ESTIMO");
                        int idx_denominazioneDe = dataReader.GetOrdinal("COMU_DENOMINAZIONE_DE");
                        int idx_denominazioneIt = dataReader.GetOrdinal("COMU_DENOMINAZIONE_IT");
                        int idx_id = dataReader.GetOrdinal("COMU_ID");
                        int idx_provId = dataReader.GetOrdinal("COMU_PROV_ID");
                        int idx_recordVer = dataReader.GetOrdinal("COMU_RECORD_VER");
                        while (dataReader.Read())
                        {
                            TItem item = new TItem();
                            // The district code column is read without a null check, so a NULL in
                            // that column throws; values beyond the int range overflow on the
                            // cast.
                            item.CodiceDistrettoEstimo = (int)dataReader.GetDecimal(idx_codiceDistrettoEstimo);
                            item.DenominazioneDe = dataReader.IsDBNull(idx_denominazioneDe) ? null : dataReader.GetString(idx_denominazioneDe);
                            item.DenominazioneIt = dataReader.IsDBNull(idx_denominazioneIt) ? null : dataReader.GetString(idx_denominazioneIt);
                            item.Id = dataReader.GetInt64(idx_id);
                            item.ProvId = dataReader.IsDBNull(idx_provId) ? null : dataReader.GetString(idx_provId);
                            item.RecordVer = dataReader.GetInt32(idx_recordVer);
                            item.Status = EntityStatus.Persistent;
                            result.Add(item);
                        }
                        dataReader.Close();
                        myConnection.Close();
                    }

                    // Output parameter values are read only after the reader is closed, so the
                    // count is taken here, after the reader block, and not while rows are still
                    // being read.
                    tempCount = Convert.ToInt64(countParam.Value);
                }
            }
            catch (Exception ex)
            {
                // When the policy swallows the exception, count stays 0 and the list keeps any
                // items already appended before the failure, so a partial list can come back with
                // a zero count.
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess")) throw;
            }

            count = tempCount;
            return result;
        }

        #endregion

        #region Check operations

        #region Primary methods
        /// <summary>
        /// It verifies if the entity ComuneCatastale identified by the 'id' parameter exists.
        /// </summary>
        /// <param name="id">The identifier of the Object we must to search</param>
        /// <param name="connectionString">Connection string to physical datasource</param>
        /// <returns>true if the entity exists</returns>
        public bool ExistsComuneCatastale(long id, ConnectionString connectionString)
        {
            OracleCommand command = new OracleCommand("PCK_COMU_R_MSORACLE_GEN.SPC_E_COMU");
            command.CommandType = CommandType.StoredProcedure;
            OracleParameter parameter;

            parameter = new OracleParameter("PNUM_COMU_ID", OracleType.Number);
            parameter.Value = id;
            command.Parameters.Add(parameter);

            parameter = new OracleParameter("PNUM_COUNT", OracleType.Number);
            parameter.Direction = ParameterDirection.Output;
            command.Parameters.Add(parameter);

            DataAccessHelper.LogDbCommand(command.CommandText, new[] { "General" }, command, "command");

            bool result = default(bool);
            try
            {
                // This goes through the obsolete helper, which calls the same configuration lookup
                // as the read methods.
                using (OracleConnection myConnection = GetConnection(connectionString))
                {
                    command.Connection = myConnection;
                    Beldetor.Base.DataAccess.Configuration.ConnectionProcessorConfigurationSection.Open(myConnection);

                    command.ExecuteNonQuery();
                    myConnection.Close();
                    // The output value is cast straight to decimal, so a DBNull from the procedure
                    // raises an invalid cast that goes to the exception policy; any count above
                    // zero, including duplicates, counts as existing.
                    result = (decimal)command.Parameters["PNUM_COUNT"].Value > 0m;
                }
            }
            catch (Exception ex)
            {
                // When the policy swallows the exception the method returns false, the same answer
                // as for a missing record.
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess")) throw;
            }
            return result;
        }

        #endregion

        #endregion
    }
}
