/*
 * Reads, checks for, writes and deletes rows that hold four BLOB columns plus an id and a record
 * version, by calling Oracle stored procedures in a read package and a write package. Each public
 * method builds an OracleCommand, logs it, opens a connection resolved by GetConnection from the
 * caller's ConnectionString, and maps any cursor rows into Binary-derived items marked UNCHANGED.
 * All methods except DeleteBinary run inside a TransactionScope from TransactionScopeFactory,
 * which is completed only once the work has finished without an exception. Exceptions go to
 * BeldetorExceptionPolicy under "DataAccess" and are rethrown only when the policy returns true;
 * otherwise the method returns whatever result it had built so far. Each non-generic overload
 * forwards to a generic one constrained to Binary with a parameterless constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using System.Transactions;
using System.Data.Common;
using Beldetor.Base.DataAccess;
using Beldetor.Base.DataAccess.Configuration;
using Beldetor.Base.DataAccess.Exceptions;
using Beldetor.Base.Utils;
using Beldetor.Base.ExceptionHandling;
using Beldetor.PGEO.Entities;
using Beldetor.Base.Entities;
using Beldetor.PGEO.Transversal;

namespace Beldetor.PGEO.DataAccess.ODP
{
    /// <summary>
    /// Has no fields, so calls share no state: every method builds its own command and its own
    /// connection.
    /// </summary>
    public class BinaDAO : Beldetor.PGEO.DataAccessInterface.IBinaDAO, IDataAccess
    {
        /// <summary>
        /// The configuration key is the ConnectionString value's text with "Oracle" appended, so a
        /// value that prints as "Main" looks up "MainOracle". The raw entry is passed through
        /// AuthConnectionString before use, and a null or empty result raises a configuration
        /// exception that names the key.
        /// </summary>
        private OracleConnection GetConnection(ConnectionString connectionString)
        {
            string cs = connectionString.ToString() + "Oracle";
            
            string conn = AuthConnectionString.GetConnectionString(ConfigurationManager.ConnectionStrings[cs].ConnectionString);
            if (string.IsNullOrEmpty(conn))
            {
                throw new Beldetor.Base.Configuration.Exceptions.BeldetorConfigurationException(string.Format("No connection string '{0}' found in .config file!", cs));
            }
            return new OracleConnection(conn);
        }

        #region Interface IBinaDAO Members

        /// <summary>
        /// Fixes the item type to Binary and forwards to the generic overload.
        /// </summary>
        public Entities.Binary ReadBinaryById(long id, Beldetor.PGEO.Transversal.ConnectionString connectionString)
        {
            return ReadBinaryById<Entities.Binary>(id, connectionString);
        }

        public TItem ReadBinaryById<TItem>(long id, Beldetor.PGEO.Transversal.ConnectionString connectionString)
            where TItem : Binary, new()
        {
            // ODP.NET binds parameters by position unless BindByName is set, so the order in which
            // parameters are added here must match the procedure's signature.
            OracleCommand cmd = new OracleCommand("PCK_BINA_R_ODP_GEN.SPC_R_BINA_BYID");
            cmd.CommandType = CommandType.StoredProcedure;

            OracleParameter p = new OracleParameter("PNUM_BINA_ID", OracleDbType.Decimal);
            p.Value = id;
            cmd.Parameters.Add(p);

            p = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
            p.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p);

            
            // The command is logged before any connection exists, so the log captures only the
            // command and its parameters.
            DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");

            // Stays null when the cursor returns no row, so an unknown id yields null rather than
            // an exception.
            TItem rsltObj = null;
            try
            {
                using (TransactionScope scope = TransactionScopeFactory.Create())
                {
                    using (OracleConnection conn = GetConnection(connectionString))
                    {

                        // The command is bound to the connection before it is opened; the reader
                        // below runs on this connection inside the scope.
                        cmd.Connection = conn;

                        ConnectionProcessorConfigurationSection.Open(conn);
                        using (OracleDataReader reader = cmd.ExecuteReader())
                        {
                            // Column ordinals are resolved once before the loop. A missing column
                            // makes GetOrdinal throw, and that exception goes to the catch below.
                            int iBINA_APR = reader.GetOrdinal("BINA_APR");
                            int iBINA_DAT = reader.GetOrdinal("BINA_DAT");
                            int iBINA_ID = reader.GetOrdinal("BINA_ID");
                            int iBINA_OUT = reader.GetOrdinal("BINA_OUT");
                            int iBINA_PDF_TECNICO = reader.GetOrdinal("BINA_PDF_TECNICO");
                            int iBINA_RECORD_VER = reader.GetOrdinal("BINA_RECORD_VER");

                            bool first = true;

                            while (reader.Read())
                            {
                                // A second row raises ResultSetExceedsExpectedSizeException, so a
                                // duplicated id is reported as an error instead of silently
                                // returning only the last row.
                                if (!first) throw new ResultSetExceedsExpectedSizeException();
                                first = false;

                                rsltObj = new TItem();

                                // A NULL BLOB becomes a null array; a non-null BLOB is read in
                                // full through OracleBlob.Value into a byte array.
                                rsltObj.SetAprWithoutStatusChange(reader.IsDBNull(iBINA_APR) ? null : reader.GetOracleBlob(iBINA_APR).Value);
                                rsltObj.SetDatWithoutStatusChange(reader.IsDBNull(iBINA_DAT) ? null : reader.GetOracleBlob(iBINA_DAT).Value);
                                // The id is read as a decimal and converted to long. The record
                                // version is read as Int32 and then widened to long.
                                rsltObj.SetIdWithoutStatusChange(Convert.ToInt64(reader.GetDecimal(iBINA_ID)));
                                rsltObj.SetOutWithoutStatusChange(reader.IsDBNull(iBINA_OUT) ? null : reader.GetOracleBlob(iBINA_OUT).Value);
                                rsltObj.SetPdfTecnicoWithoutStatusChange(reader.IsDBNull(iBINA_PDF_TECNICO) ? null : reader.GetOracleBlob(iBINA_PDF_TECNICO).Value);
                                rsltObj.SetRecordVerWithoutStatusChange(Convert.ToInt64(reader.GetInt32(iBINA_RECORD_VER)));
                                // Status is assigned after all the setters, so the loaded object
                                // always ends as UNCHANGED, whatever the setters did to it.
                                rsltObj.Status = EntityStatus.UNCHANGED;
                            }
                            reader.Close();
                            conn.Close();
                        }
                    }
                    // Reached only when nothing above has thrown. If an exception leaves the
                    // block, the scope is disposed without Complete and does not commit.
                    scope.Complete();
                }
            }
            catch (Exception ex)
            {
                // When the policy returns false, the exception is swallowed and rsltObj is
                // returned as it stood, which may be null.
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
                {
                    // If exception is rethrow, the scope is not committed
                    throw;
                }
            }

            return rsltObj;

        } // ReadBinaryById



        /// <summary>
        /// Fixes the item type to Binary and forwards to the generic overload.
        /// </summary>
        public IList<Entities.Binary> ReadAllBinaries(long? fromIndex, long? toIndex, IList<Entities.Binary> result, out long count, ConnectionString connectionString)
        {
            return ReadAllBinaries<Binary>(fromIndex, toIndex, result, out count, connectionString);
        }

        public IList<TItem> ReadAllBinaries<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString)
            where TItem : Binary, new()
        {
            OracleCommand cmd = new OracleCommand("PCK_BINA_R_ODP_GEN.SPC_R_BINA");
            cmd.CommandType = CommandType.StoredProcedure;

            OracleParameter p = new OracleParameter("PNUM_FROM_INDEX", OracleDbType.Decimal);
            // A null bound leaves the parameter's Value unset while the parameter still occupies
            // its position. A non-null bound is sent as given.
            if (fromIndex != null) p.Value = fromIndex;
            cmd.Parameters.Add(p);

            p = new OracleParameter("PNUM_TO_INDEX", OracleDbType.Decimal);
            if (toIndex != null) p.Value = toIndex;
            cmd.Parameters.Add(p);

            p = new OracleParameter("PNUM_COUNT", OracleDbType.Decimal);
            p.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p);

            p = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
            p.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p);

            
            DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");

            // Rows are appended to a list the caller supplies, and items already in it are kept.
            // When no list is passed, a new one is created.
            if (result == null) result = new List<TItem>();
            long tmpcount = 0;
            try
            {
                using (TransactionScope scope = TransactionScopeFactory.Create())
                {
                    using (OracleConnection conn = GetConnection(connectionString))
                    {

                        cmd.Connection = conn;

                        ConnectionProcessorConfigurationSection.Open(conn);
                        using (OracleDataReader reader = cmd.ExecuteReader())
                        {
                            int iBINA_APR = reader.GetOrdinal("BINA_APR");
                            int iBINA_DAT = reader.GetOrdinal("BINA_DAT");
                            int iBINA_ID = reader.GetOrdinal("BINA_ID");
                            int iBINA_OUT = reader.GetOrdinal("BINA_OUT");
                            int iBINA_PDF_TECNICO = reader.GetOrdinal("BINA_PDF_TECNICO");
                            int iBINA_RECORD_VER = reader.GetOrdinal("BINA_RECORD_VER");

                            // One new TItem is built for each cursor row. The rows are mapped
                            // exactly as in ReadBinaryById, but there is no limit on how many rows
                            // are read.
                            while (reader.Read())
                            {
                                TItem item = new TItem();
                
                                item.SetAprWithoutStatusChange(reader.IsDBNull(iBINA_APR) ? null : reader.GetOracleBlob(iBINA_APR).Value);
                                item.SetDatWithoutStatusChange(reader.IsDBNull(iBINA_DAT) ? null : reader.GetOracleBlob(iBINA_DAT).Value);
                                item.SetIdWithoutStatusChange(Convert.ToInt64(reader.GetDecimal(iBINA_ID)));
                                item.SetOutWithoutStatusChange(reader.IsDBNull(iBINA_OUT) ? null : reader.GetOracleBlob(iBINA_OUT).Value);
                                item.SetPdfTecnicoWithoutStatusChange(reader.IsDBNull(iBINA_PDF_TECNICO) ? null : reader.GetOracleBlob(iBINA_PDF_TECNICO).Value);
                                item.SetRecordVerWithoutStatusChange(Convert.ToInt64(reader.GetInt32(iBINA_RECORD_VER)));
                                item.Status = EntityStatus.UNCHANGED;

                                result.Add(item);
                            }
                            reader.Close();
                            conn.Close();
                        }

                        // The count comes from the procedure's PNUM_COUNT output, not from the
                        // number of rows added. It is read after the reader block, and the Oracle
                        // value is unwrapped to a long.
                        tmpcount = Convert.ToInt64(((OracleDecimal)cmd.Parameters["PNUM_COUNT"].Value).Value);
                    }
                    scope.Complete();
                }
            }
            catch (Exception ex)
            {
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
                {
                    // If exception is rethrow, the scope is not committed
                    throw;
                }
            }

            // count is assigned only here. If the policy swallows an exception, count stays 0
            // while result may already hold some items.
            count = tmpcount;
            return result;

        } // ReadAllBinaries


        /// <summary>
        /// Runs SPC_E_BINA from the write package and uses only its count output; no cursor is
        /// read.
        /// </summary>
        public Boolean ExistsBinary(long id, ConnectionString connectionString)
        {

            OracleCommand cmd = new OracleCommand("PCK_BINA_W_ODP_GEN.SPC_E_BINA");
            cmd.CommandType = CommandType.StoredProcedure;

            OracleParameter p = new OracleParameter("PNUM_BINA_ID", OracleDbType.Decimal);
            p.Value = id;
            cmd.Parameters.Add(p);

            p = new OracleParameter("PNUM_COUNT", OracleDbType.Decimal);
            p.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p);

            
            DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");

            Boolean rslt = false;
            try
            {
                using (TransactionScope scope = TransactionScopeFactory.Create())
                {
                    using (OracleConnection conn = GetConnection(connectionString))
                    {

                        cmd.Connection = conn;

                        ConnectionProcessorConfigurationSection.Open(conn);
                        cmd.ExecuteNonQuery();
                        conn.Close();

                        // The output is read from the parameter object after the connection has
                        // been closed. A count of 1 gives true and a count of 0 gives false.
                        rslt = ((OracleDecimal)cmd.Parameters["PNUM_COUNT"].Value).Value > 0;
                    }
                    scope.Complete();
                }
            }
            catch (Exception ex)
            {
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
                {
                    // If exception is rethrow, the scope is not committed
                    throw;
                }
            }
            return rslt;

        } // ExistsBinary


        /// <summary>
        /// Fixes the item type to Binary and forwards to the generic overload.
        /// </summary>
        public Entities.Binary PersistBinary(Binary toPersist, bool checkversion, Beldetor.PGEO.Transversal.ConnectionString connectionString)
        {
            return PersistBinary<Binary>(toPersist, checkversion, connectionString);
        }

        public TItem PersistBinary<TItem>(TItem toPersist, bool checkversion, Beldetor.PGEO.Transversal.ConnectionString connectionString)
            where TItem : Binary, new()
        {
            // On success this holds a new object built from the row the procedure returns, not
            // toPersist itself.
            TItem rsltObject = null;
            try
            {
                using (TransactionScope scope = TransactionScopeFactory.Create())
                {
                    using (OracleConnection conn = GetConnection(connectionString))
                    {
                        // The connection is opened before the operation type is known, so even the
                        // call that writes nothing opens a connection.
                        ConnectionProcessorConfigurationSection.Open(conn);


                        char? operationTypeChar = DataAccessHelper.GetOperationTypeChar(toPersist);
                        // When the helper yields no operation type the entity is returned as
                        // given, the procedure is never called, and the scope is completed with
                        // nothing written.
                        if (!operationTypeChar.HasValue)
                        {
                            scope.Complete();
                            return toPersist;
                        }
                        
                        // Preparar el comando que llama al sp
                        
                        
                        OracleCommand cmd = new OracleCommand("PCK_BINA_W_ODP_GEN.SPC_P_BINA");
                        // Parameters follow the procedure's positional order: the four BLOBs and
                        // the id, then the version, the operation type, the version-check flag and
                        // the output cursor.
                        cmd.CommandType = CommandType.StoredProcedure;

                        OracleParameter p = new OracleParameter("PBIN_BINA_APR", OracleDbType.Blob);
                        // Entity values are sent as they are, null BLOB properties included.
                        p.Value = toPersist.Apr;
                        cmd.Parameters.Add(p);

                        p = new OracleParameter("PBIN_BINA_DAT", OracleDbType.Blob);
                        p.Value = toPersist.Dat;
                        cmd.Parameters.Add(p);

                        p = new OracleParameter("PNUM_BINA_ID", OracleDbType.Decimal);
                        p.Value = toPersist.Id;
                        cmd.Parameters.Add(p);

                        p = new OracleParameter("PBIN_BINA_OUT", OracleDbType.Blob);
                        p.Value = toPersist.Out;
                        cmd.Parameters.Add(p);

                        p = new OracleParameter("PBIN_BINA_PDF_TECNICO", OracleDbType.Blob);
                        p.Value = toPersist.PdfTecnico;
                        cmd.Parameters.Add(p);

                        p = new OracleParameter("PNUM_BINA_RECORD_VER", OracleDbType.Decimal);                      
                        p.Value = toPersist.RecordVer;
                        cmd.Parameters.Add(p);

                        p = new OracleParameter("PCHA_OPER_TYPE", OracleDbType.Char);
                        // Sends the character produced by DataAccessHelper.GetOperationTypeChar
                        // for this entity.
                        p.Value = operationTypeChar;
                        cmd.Parameters.Add(p);

                        p = new OracleParameter("PNUM_CHECK_RECORD_VER", OracleDbType.Decimal);
                        // The bool is mapped to 1 or 0 for the procedure.
                        p.Value = checkversion ? 1 : 0;
                        cmd.Parameters.Add(p);


                        p = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
                        p.Direction = ParameterDirection.Output;
                        cmd.Parameters.Add(p);

                        DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");

                        // The connection is bound only now, after logging; it was already opened
                        // near the start of the scope.
                        cmd.Connection = conn;

                        using (OracleDataReader reader = cmd.ExecuteReader())
                        {
                            int iBINA_APR = reader.GetOrdinal("BINA_APR");
                            int iBINA_DAT = reader.GetOrdinal("BINA_DAT");
                            int iBINA_ID = reader.GetOrdinal("BINA_ID");
                            int iBINA_OUT = reader.GetOrdinal("BINA_OUT");
                            int iBINA_PDF_TECNICO = reader.GetOrdinal("BINA_PDF_TECNICO");
                            int iBINA_RECORD_VER = reader.GetOrdinal("BINA_RECORD_VER");
                            bool first = true;
                            while (reader.Read())
                            {
                                // Same single-row rule as in ReadBinaryById. Here first is cleared
                                // at the end of the loop body, and the effect is the same.
                                if (!first) throw new ResultSetExceedsExpectedSizeException();

                                rsltObject = new TItem();
                                rsltObject.SetAprWithoutStatusChange(reader.IsDBNull(iBINA_APR) ? null : reader.GetOracleBlob(iBINA_APR).Value);
                                rsltObject.SetDatWithoutStatusChange(reader.IsDBNull(iBINA_DAT) ? null : reader.GetOracleBlob(iBINA_DAT).Value);
                                rsltObject.SetIdWithoutStatusChange(Convert.ToInt64(reader.GetDecimal(iBINA_ID)));
                                rsltObject.SetOutWithoutStatusChange(reader.IsDBNull(iBINA_OUT) ? null : reader.GetOracleBlob(iBINA_OUT).Value);
                                rsltObject.SetPdfTecnicoWithoutStatusChange(reader.IsDBNull(iBINA_PDF_TECNICO) ? null : reader.GetOracleBlob(iBINA_PDF_TECNICO).Value);
                                rsltObject.SetRecordVerWithoutStatusChange(Convert.ToInt64(reader.GetInt32(iBINA_RECORD_VER)));
                                // The returned object reflects the row the procedure reports, for
                                // example any id or record version it assigned, and is marked
                                // UNCHANGED.
                                rsltObject.Status = EntityStatus.UNCHANGED;
                                first = false;

                            }
                            reader.Close();
                            conn.Close();
                        }
                    }
                    scope.Complete();
                }
            }
            catch (Exception ex)
            {
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
                {
                    // If exception is rethrow, the scope is not committed
                    throw;
                }
            }
            // Null when the procedure's cursor is empty, or when the policy swallowed an exception
            // before any row was read.
            return rsltObject;

        } // PersistBinary


        /// <summary>
        /// Calls the same SPC_P_BINA procedure as PersistBinary with operation 'D', giving a value
        /// only for the id.
        /// </summary>
        public void DeleteBinary(long id, Beldetor.PGEO.Transversal.ConnectionString connectionString)
        {

            OracleCommand cmd = new OracleCommand("PCK_BINA_W_ODP_GEN.SPC_P_BINA");
            cmd.CommandType = CommandType.StoredProcedure;

            // The BLOB and version parameters are added without values because binding is
            // positional, so each one must still fill its slot.
            OracleParameter p = new OracleParameter("PBIN_BINA_APR", OracleDbType.Blob);

            cmd.Parameters.Add(p);

            p = new OracleParameter("PBIN_BINA_DAT", OracleDbType.Blob);

            cmd.Parameters.Add(p);

            p = new OracleParameter("PNUM_BINA_ID", OracleDbType.Decimal);
            p.Value = id;
            cmd.Parameters.Add(p);

            p = new OracleParameter("PBIN_BINA_OUT", OracleDbType.Blob);

            cmd.Parameters.Add(p);

            p = new OracleParameter("PBIN_BINA_PDF_TECNICO", OracleDbType.Blob);

            cmd.Parameters.Add(p);

            p = new OracleParameter("PNUM_BINA_RECORD_VER", OracleDbType.Decimal);

            cmd.Parameters.Add(p);

            p = new OracleParameter("PCHA_OPER_TYPE", OracleDbType.Char);
            // A fixed 'D' is sent, so DataAccessHelper is not consulted for deletes.
            p.Value = 'D';
            cmd.Parameters.Add(p);

            p = new OracleParameter("PNUM_CHECK_RECORD_VER", OracleDbType.Decimal);
            // The version-check flag is always 0 for deletes.
            p.Value = 0;
            cmd.Parameters.Add(p);

            // The output cursor is still registered to match the signature, but ExecuteNonQuery
            // does not read it.
            p = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
            p.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(p);

            DataAccessHelper.LogDbCommand("PCK_BINA_W_ODP_GEN.SPC_P_BINA", new string[] { "DataAccess" }, cmd, "command");

            try
            {

                // No TransactionScope is created here, unlike the other methods, so the delete
                // runs in whatever transaction context the caller provides.
                using (OracleConnection conn = GetConnection(connectionString))
                {

                    cmd.Connection = conn;

                    ConnectionProcessorConfigurationSection.Open(conn);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // When the policy returns false, the method returns normally, and the caller
                // cannot tell whether the delete happened.
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
                {
                    throw;
                }
            }


        } // DeleteBinary

        #endregion // Interface IBinaDAO Memebers

    }
}
