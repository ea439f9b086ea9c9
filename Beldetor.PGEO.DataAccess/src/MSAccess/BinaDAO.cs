/*
 * Writes and reads rows of the PGEO_BINARY table through OLE DB, mapping them to and from Binary
 * entities with four byte-array columns plus id and record version. PersistBinary works from the
 * entity's state through DataAccessHelper.GetOperationTypeChar. It deletes via DeleteBinary, or
 * runs a parameterised INSERT or UPDATE and then reads the row back by id, so callers receive a
 * fresh entity built from the table. The read methods load one row by id or all rows or a page
 * with a total count, and ExistsBinary counts matches. Every method logs its SQL and opens its own
 * connection in a suppressed transaction scope, and OleDbExceptions go to the "DataAccess"
 * exception policy.
 */
#region Beldetor

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Text;
using System.Transactions;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Beldetor.Base.DataAccess;
using Beldetor.Base.DataAccess.Exceptions;
using Beldetor.Base.Entities;
using Beldetor.Base.Utils;
using Beldetor.PGEO.DataAccessInterface;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;

#endregion

namespace Beldetor.PGEO.DataAccess.MSAccess
{
    /// <summary>
    /// Data access object for Binary entities. It holds no fields, and every call opens and closes
    /// its own connection.
    /// </summary>
    public class BinaDAO : IBinaDAO, IDataAccess
    {
        /// <summary>
        /// Persists one entity according to its status and returns what the table then holds for
        /// its id. The result is null after a delete or when the read-back finds no row.
        /// </summary>
        public TItem PersistBinary<TItem>(TItem toPersist, Boolean checkversion, ConnectionString connectionString)
        where TItem : Binary, new()
        {
            // A null operation character means there is nothing to write, so the same instance is
            // returned unchanged.
            Char? operationChar = DataAccessHelper.GetOperationTypeChar(toPersist);
            if (!operationChar.HasValue) { return toPersist; }
            // Deletion runs in DeleteBinary's own connection and scope, and the caller gets
            // default(TItem), that is null, instead of the entity.
            if (operationChar.Value == 'D')
            {
                DeleteBinary(toPersist.Id, connectionString);
                return default(TItem);
            }

            OleDbCommand command;
            if (operationChar.Value == 'I')
            {
                // The insert writes BINA_ID from the entity, so the id must already be set before
                // persisting.
                command = new OleDbCommand("INSERT INTO PGEO_BINARY (BINA_APR, BINA_DAT, BINA_OUT, BINA_PDF_TECNICO, BINA_RECORD_VER, BINA_ID) VALUES (@BINA_APR, @BINA_DAT, @BINA_OUT, @BINA_PDF_TECNICO, @BINA_RECORD_VER, @BINA_ID)");
            }
            else if (operationChar.Value == 'U')
            {
                command = new OleDbCommand("UPDATE PGEO_BINARY SET BINA_APR = @BINA_APR, BINA_DAT = @BINA_DAT, BINA_OUT = @BINA_OUT, BINA_PDF_TECNICO = @BINA_PDF_TECNICO, BINA_RECORD_VER = @BINA_RECORD_VER WHERE PGEO_BINARY.BINA_ID = @toPersist.Id");
            }
            else
            {
                // Any operation character other than 'I', 'U' or 'D' is rejected, with the status
                // and character in the message.
                throw new ArgumentException(String.Concat("toPersist.Status: ", toPersist.Status, "  operationChar: ", operationChar.Value));
            }

            // OLE DB binds parameters by position, not by name, so the order of the Add calls
            // below must match the placeholders. In the UPDATE, the sixth value, the entity's Id,
            // fills @toPersist.Id in the WHERE clause.
            OleDbParameter param; // Single native parameter instance, adding one at a time.
            // parameter for command
            param = new OleDbParameter("@BINA_APR", OleDbType.LongVarBinary);
            // A null array is sent as DBNull so that the column is stored as NULL. The same
            // pattern follows for the other three binary columns.
            param.Value = (toPersist.Apr == null) ? DBNull.Value as Object : toPersist.Apr;
            command.Parameters.Add(param);
            // parameter for command
            param = new OleDbParameter("@BINA_DAT", OleDbType.LongVarBinary);
            param.Value = (toPersist.Dat == null) ? DBNull.Value as Object : toPersist.Dat;
            command.Parameters.Add(param);
            // parameter for command
            param = new OleDbParameter("@BINA_OUT", OleDbType.LongVarBinary);
            param.Value = (toPersist.Out == null) ? DBNull.Value as Object : toPersist.Out;
            command.Parameters.Add(param);
            // parameter for command
            param = new OleDbParameter("@BINA_PDF_TECNICO", OleDbType.LongVarBinary);
            param.Value = (toPersist.PdfTecnico == null) ? DBNull.Value as Object : toPersist.PdfTecnico;
            command.Parameters.Add(param);
            // parameter for command
            param = new OleDbParameter("@BINA_RECORD_VER", OleDbType.BigInt);
            // The record version is written exactly as the entity holds it. Nothing here compares
            // or increments it.
            param.Value = toPersist.RecordVer;
            command.Parameters.Add(param);
            // parameter for command
            param = new OleDbParameter("@BINA_ID", OleDbType.BigInt);
            param.Value = toPersist.Id;
            command.Parameters.Add(param);

            DataAccessHelper.LogDbCommand(command.CommandText, new String[] { "DataAccess" }, command, "command");

            // The id is taken from the entity before the write, and the read-back below uses it.
            long id = toPersist.Id;
            try
            {
                using (TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (OleDbConnection connection = this.GetConnection(connectionString))
                    {
                        command.Connection = connection;
                        connection.Open();
                        // The affected-row count is ignored. An UPDATE whose id matches no row
                        // raises nothing here, and the read-back then returns null.
                        command.ExecuteNonQuery();
                        connection.Close();
                    }
                }
            }
            catch (OleDbException ex)
            {
                // If the policy swallows the error, execution still goes on to the read-back,
                // which returns whatever row exists for the id.
                if (ExceptionPolicy.HandleException(ex, "DataAccess"))
                {
                    throw;
                }
            }
            // -------------------------------------------------
            // Read back newly created object -------------------------------------
            command = new OleDbCommand("SELECT BINA_APR, BINA_DAT, BINA_ID, BINA_OUT, BINA_PDF_TECNICO, BINA_RECORD_VER FROM PGEO_BINARY WHERE BINA_ID = " + id);
            DataAccessHelper.LogDbCommand(command.CommandText, new String[] { "DataAccess" }, command, "command");

            // Remains null if no row with this id is found.
            TItem toReturn = default(TItem);
            // Retrieve affected object ---------------------
            try
            {
                using (TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (OleDbConnection connection = this.GetConnection(connectionString))
                    {
                        command.Connection = connection;
                        connection.Open();

                        bool isFirstRow = true;

                        using (OleDbDataReader dr = command.ExecuteReader())
                        {
                            if (!isFirstRow)
                            {
                                throw new ResultSetExceedsExpectedSizeException();
                            }
                            int aprOrdinal = dr.GetOrdinal("BINA_APR");
                            int datOrdinal = dr.GetOrdinal("BINA_DAT");
                            int idOrdinal = dr.GetOrdinal("BINA_ID");
                            int outOrdinal = dr.GetOrdinal("BINA_OUT");
                            int pdfTecnicoOrdinal = dr.GetOrdinal("BINA_PDF_TECNICO");
                            int recordVerOrdinal = dr.GetOrdinal("BINA_RECORD_VER");
                            while (dr.Read())
                            {
                                toReturn = new TItem();

                                // A NULL column is skipped, so the matching property keeps the
                                // value a new TItem starts with.
                                if (!dr.IsDBNull(aprOrdinal))
                                {
                                    // GetBytes with a null buffer returns the field's full length.
                                    // The array is sized from that, and the second call copies the
                                    // bytes. For example, a 5120-byte value yields a 5120-element
                                    // array filled from offset 0.
                                    byte[] aprValue = new byte[dr.GetBytes(aprOrdinal, 0, null, 0, Int32.MaxValue)];
                                    dr.GetBytes(aprOrdinal, 0, aprValue, 0, aprValue.Length);
                                    toReturn.SetAprWithoutStatusChange(aprValue);
                                }
                                if (!dr.IsDBNull(datOrdinal))
                                {
                                    byte[] datValue = new byte[dr.GetBytes(datOrdinal, 0, null, 0, Int32.MaxValue)];
                                    dr.GetBytes(datOrdinal, 0, datValue, 0, datValue.Length);
                                    toReturn.SetDatWithoutStatusChange(datValue);
                                }
                                // The id is set between the binary columns. Status is assigned
                                // Clean only after every setter has run.
                                toReturn.SetIdWithoutStatusChange(dr.GetInt32(idOrdinal));
                                if (!dr.IsDBNull(outOrdinal))
                                {
                                    byte[] outValue = new byte[dr.GetBytes(outOrdinal, 0, null, 0, Int32.MaxValue)];
                                    dr.GetBytes(outOrdinal, 0, outValue, 0, outValue.Length);
                                    toReturn.SetOutWithoutStatusChange(outValue);
                                }
                                if (!dr.IsDBNull(pdfTecnicoOrdinal))
                                {
                                    byte[] pdfTecnicoValue = new byte[dr.GetBytes(pdfTecnicoOrdinal, 0, null, 0, Int32.MaxValue)];
                                    dr.GetBytes(pdfTecnicoOrdinal, 0, pdfTecnicoValue, 0, pdfTecnicoValue.Length);
                                    toReturn.SetPdfTecnicoWithoutStatusChange(pdfTecnicoValue);
                                }
                                toReturn.SetRecordVerWithoutStatusChange(dr.GetInt32(recordVerOrdinal));
                                toReturn.Status = EntityStatus.Clean;

                                isFirstRow = false;
                            }

                            dr.Close();
                        }
                        
                        connection.Close();
                    }
                }
            }
            catch (OleDbException ex)
            {
                if (ExceptionPolicy.HandleException(ex, "DataAccess"))
                {
                    throw;
                }
            }

            // ----------------------------------------------
            return toReturn;
        }

        /// <summary>
        /// Each method gets a new connection from Utils and disposes it when its using block ends.
        /// </summary>
        private OleDbConnection GetConnection(ConnectionString connectionString)
        {
            return Utils.GetConnection(connectionString);
        }

        // Select -------------------------------------
        public Binary ReadBinaryById(Int64 id, ConnectionString connectionString)
        {
            // Non-generic entry point that fixes the item type to Binary.
            return ReadBinaryById<Binary>(id, connectionString);
        }
        // Select -------------------------------------
        public TItem ReadBinaryById<TItem>(Int64 id, ConnectionString connectionString)
        where TItem : Binary, new()
        {
            OleDbCommand command;
            // The numeric id is appended into the SQL text. The mapping that follows matches the
            // read-back inside PersistBinary.
            command = new OleDbCommand("SELECT BINA_APR, BINA_DAT, BINA_ID, BINA_OUT, BINA_PDF_TECNICO, BINA_RECORD_VER FROM PGEO_BINARY WHERE BINA_ID = " + id);
            DataAccessHelper.LogDbCommand(command.CommandText, new String[] { "DataAccess" }, command, "command");

            // Null is returned when no row has the id.
            TItem toReturn = default(TItem);

            try
            {
                // The Suppress option keeps this read out of any ambient transaction the caller
                // holds.
                using (TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (OleDbConnection connection = this.GetConnection(connectionString))
                    {
                        command.Connection = connection;
                        connection.Open();

                        bool isFirstRow = true;

                        using (OleDbDataReader dr = command.ExecuteReader())
                        {
                            if (!isFirstRow)
                            {
                                throw new ResultSetExceedsExpectedSizeException();
                            }
                            // Ordinals are resolved once by name, so the row loop reads by index.
                            int aprOrdinal = dr.GetOrdinal("BINA_APR");
                            int datOrdinal = dr.GetOrdinal("BINA_DAT");
                            int idOrdinal = dr.GetOrdinal("BINA_ID");
                            int outOrdinal = dr.GetOrdinal("BINA_OUT");
                            int pdfTecnicoOrdinal = dr.GetOrdinal("BINA_PDF_TECNICO");
                            int recordVerOrdinal = dr.GetOrdinal("BINA_RECORD_VER");
                            while (dr.Read())
                            {
                                // Each row read replaces toReturn, so the returned value comes
                                // from the last row the reader yields.
                                toReturn = new TItem();

                                // NULL binary columns are left unset. Non-NULL ones are sized with
                                // a first GetBytes call and copied with a second.
                                if (!dr.IsDBNull(aprOrdinal))
                                {
                                    byte[] aprValue = new byte[dr.GetBytes(aprOrdinal, 0, null, 0, Int32.MaxValue)];
                                    dr.GetBytes(aprOrdinal, 0, aprValue, 0, aprValue.Length);
                                    toReturn.SetAprWithoutStatusChange(aprValue);
                                }
                                if (!dr.IsDBNull(datOrdinal))
                                {
                                    byte[] datValue = new byte[dr.GetBytes(datOrdinal, 0, null, 0, Int32.MaxValue)];
                                    dr.GetBytes(datOrdinal, 0, datValue, 0, datValue.Length);
                                    toReturn.SetDatWithoutStatusChange(datValue);
                                }
                                toReturn.SetIdWithoutStatusChange(dr.GetInt32(idOrdinal));
                                if (!dr.IsDBNull(outOrdinal))
                                {
                                    byte[] outValue = new byte[dr.GetBytes(outOrdinal, 0, null, 0, Int32.MaxValue)];
                                    dr.GetBytes(outOrdinal, 0, outValue, 0, outValue.Length);
                                    toReturn.SetOutWithoutStatusChange(outValue);
                                }
                                if (!dr.IsDBNull(pdfTecnicoOrdinal))
                                {
                                    byte[] pdfTecnicoValue = new byte[dr.GetBytes(pdfTecnicoOrdinal, 0, null, 0, Int32.MaxValue)];
                                    dr.GetBytes(pdfTecnicoOrdinal, 0, pdfTecnicoValue, 0, pdfTecnicoValue.Length);
                                    toReturn.SetPdfTecnicoWithoutStatusChange(pdfTecnicoValue);
                                }
                                toReturn.SetRecordVerWithoutStatusChange(dr.GetInt32(recordVerOrdinal));
                                // Clean is assigned after all fields are set, so the loaded entity
                                // is marked Clean whatever the setters did.
                                toReturn.Status = EntityStatus.Clean;

                                isFirstRow = false;
                            }

                            dr.Close();
                        }

                        connection.Close();
                    }
                }
            }
            catch (OleDbException ex)
            {
                // The error is rethrown only when the policy says so. Otherwise the method returns
                // null or the last row mapped.
                if (ExceptionPolicy.HandleException(ex, "DataAccess")) { throw; }
            }
            return toReturn;
        }
        // Select -------------------------------------
        public IList<Binary> ReadAllBinaries(Int64? fromIndex, Int64? toIndex, IList<Binary> result, out Int64 count, ConnectionString connectionString)
        {
            // Non-generic entry point that fixes the item type to Binary.
            return ReadAllBinaries<Binary>(fromIndex, toIndex, result, out count, connectionString); 
        }
        // Select -------------------------------------
        public IList<TItem> ReadAllBinaries<TItem>(Int64? fromIndex, Int64? toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString)
        where TItem : Binary, new()
        {
            // Counts all rows of the table, so count reports the table total even when only a page
            // is returned.
            OleDbCommand countCommand = new OleDbCommand("SELECT COUNT (1) FROM PGEO_BINARY;");

            OleDbCommand command;
            // Both indexes must be set for paging. If either is null, every row is loaded, blobs
            // included.
            if (fromIndex.HasValue && toIndex.HasValue)
            {
                // Page size as the difference of the two indexes: fromIndex 20 and toIndex 30 give
                // TOP 10 in the outer query.
                Int64 limit = toIndex.Value - fromIndex.Value;

                // The inner TOP takes the first toIndex ids in ascending order. The outer TOP
                // takes the last limit of those ids whose position is at least fromIndex. With 20
                // and 30 this yields the ids ranked 21 to 30, and a short last page holds only the
                // rows that exist. The join then fetches the full rows for those ids.
                command = new OleDbCommand(String.Format(@"
    SELECT BINA_APR, BINA_DAT, t.BINA_ID, BINA_OUT, BINA_PDF_TECNICO, BINA_RECORD_VER FROM (
    SELECT TOP {0} Bina_ID FROM (
    SELECT TOP {1} Bina_ID
    FROM PGEO_BINARY
    ORDER BY Bina_ID ASC) AS foo
    WHERE (SELECT COUNT(1) FROM PGEO_BINARY AS x WHERE x.Bina_ID < foo.Bina_ID) >= {2}
    ORDER BY Bina_ID DESC) AS bar
    INNER JOIN PGEO_BINARY AS t ON bar.Bina_ID = t.Bina_ID
    ", limit, toIndex, fromIndex));
            }
            else
            {
                // Unpaged form, with no ORDER BY, so the row order is whatever the database
                // returns.
                command = new OleDbCommand(@"
    SELECT
    BINA_APR, BINA_DAT, BINA_ID, BINA_OUT, BINA_PDF_TECNICO, BINA_RECORD_VER
    FROM PGEO_BINARY");
            }

            Beldetor.Base.DataAccess.DataAccessHelper.LogDbCommand(command.CommandText, new String[] { "DataAccess" }, command, "command");

            if (result == null) { result = new List<TItem>(); } // Ensure an instance exists to store the result in. 
            // Assigned before the try block so the out parameter has a value even if an error is
            // swallowed.
            count = 0;
            try
            {
                using (TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (OleDbConnection connection = this.GetConnection(connectionString))
                    {
                        countCommand.Connection = connection;
                        command.Connection = connection;
                        connection.Open();

                        // The total is read on the same open connection before the reader starts.
                        count = Convert.ToInt64(countCommand.ExecuteScalar());

                        using (OleDbDataReader dr = command.ExecuteReader())
                        {
                            int aprOrdinal = dr.GetOrdinal("BINA_APR");
                            int datOrdinal = dr.GetOrdinal("BINA_DAT");
                            int idOrdinal = dr.GetOrdinal("BINA_ID");
                            int outOrdinal = dr.GetOrdinal("BINA_OUT");
                            int pdfTecnicoOrdinal = dr.GetOrdinal("BINA_PDF_TECNICO");
                            int recordVerOrdinal = dr.GetOrdinal("BINA_RECORD_VER");
                            while (dr.Read())
                            {
                                TItem item = new TItem();

                                if (!dr.IsDBNull(aprOrdinal))
                                {
                                    // Same two-step GetBytes read as in ReadBinaryById: the length
                                    // first, then the copy into an array of exactly that size.
                                    byte[] aprValue = new byte[dr.GetBytes(aprOrdinal, 0, null, 0, Int32.MaxValue)];
                                    dr.GetBytes(aprOrdinal, 0, aprValue, 0, aprValue.Length);
                                    item.SetAprWithoutStatusChange(aprValue);
                                }
                                if (!dr.IsDBNull(datOrdinal))
                                {
                                    byte[] datValue = new byte[dr.GetBytes(datOrdinal, 0, null, 0, Int32.MaxValue)];
                                    dr.GetBytes(datOrdinal, 0, datValue, 0, datValue.Length);
                                    item.SetDatWithoutStatusChange(datValue);
                                }
                                item.SetIdWithoutStatusChange(dr.GetInt32(idOrdinal));
                                if (!dr.IsDBNull(outOrdinal))
                                {
                                    byte[] outValue = new byte[dr.GetBytes(outOrdinal, 0, null, 0, Int32.MaxValue)];
                                    dr.GetBytes(outOrdinal, 0, outValue, 0, outValue.Length);
                                    item.SetOutWithoutStatusChange(outValue);
                                }
                                if (!dr.IsDBNull(pdfTecnicoOrdinal))
                                {
                                    byte[] pdfTecnicoValue = new byte[dr.GetBytes(pdfTecnicoOrdinal, 0, null, 0, Int32.MaxValue)];
                                    dr.GetBytes(pdfTecnicoOrdinal, 0, pdfTecnicoValue, 0, pdfTecnicoValue.Length);
                                    item.SetPdfTecnicoWithoutStatusChange(pdfTecnicoValue);
                                }
                                item.SetRecordVerWithoutStatusChange(dr.GetInt32(recordVerOrdinal));
                                item.Status = EntityStatus.Clean;
                                // Appends to the given list, so entries a caller passed in are
                                // kept ahead of the new ones.
                                result.Add(item);
                            }
                            dr.Close();
                        }

                        connection.Close();
                    }
                }
            }
            catch (OleDbException ex)
            {
                // When the policy swallows the error, the caller gets the list as filled so far,
                // and count may still be 0.
                if (ExceptionPolicy.HandleException(ex, "DataAccess")) { throw; }
            }
            return result;
        }
        /// <summary>
        /// Checks whether any row has the id by counting matches, without loading the binary
        /// columns.
        /// </summary>
        public Boolean ExistsBinary(Int64 id, ConnectionString connectionString)
        {
            Boolean toReturn = false;
            OleDbCommand command = new OleDbCommand(String.Format("SELECT COUNT (1) FROM PGEO_BINARY WHERE BINA_ID = {0};", id));
            Beldetor.Base.DataAccess.DataAccessHelper.LogDbCommand(command.CommandText, new String[] { "DataAccess" }, command, "command");

            try
            {
                using (TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (OleDbConnection connection = this.GetConnection(connectionString))
                    {
                        command.Connection = connection;
                        connection.Open();

                        // A count of 1 or more gives true. Zero, or a swallowed error, leaves
                        // false.
                        toReturn = Convert.ToInt64(command.ExecuteScalar()) > 0;

                        connection.Close();
                    }
                }
            }
            catch (OleDbException ex)
            {
                if (ExceptionPolicy.HandleException(ex, "DataAccess")) { throw; }
            }
            return toReturn;
        }
        /// <summary>
        /// Non-generic entry point that passes checkversion through unchanged and fixes the item
        /// type to Binary.
        /// </summary>
        public Binary PersistBinary(Binary toPersist, Boolean checkversion, ConnectionString connectionString)
        {
            return PersistBinary<Binary>(toPersist, checkversion, connectionString);
        }
        /// <summary>
        /// Deletes by id without first checking that the row exists. A missing id affects no rows
        /// and raises nothing.
        /// </summary>
        public void DeleteBinary(Int64 id, ConnectionString connectionString)
        {
            OleDbCommand command = new OleDbCommand(String.Format("DELETE FROM PGEO_BINARY WHERE BINA_ID = {0};", id));
            Beldetor.Base.DataAccess.DataAccessHelper.LogDbCommand(command.CommandText, new String[] { "DataAccess" }, command, "command");

            try
            {
                using (TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (OleDbConnection connection = this.GetConnection(connectionString))
                    {
                        command.Connection = connection;
                        connection.Open();

                        // The affected-row count is discarded, so callers cannot tell whether a
                        // row was removed.
                        command.ExecuteNonQuery();

                        connection.Close();
                    }
                }
            }
            catch (OleDbException ex)
            {
                // The error is rethrown only when the policy asks for it. Otherwise the delete
                // fails silently.
                if (ExceptionPolicy.HandleException(ex, "DataAccess")) { throw; }
            }
        }
    }
}
