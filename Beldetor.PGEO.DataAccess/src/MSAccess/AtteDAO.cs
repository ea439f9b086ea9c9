/*
 * Reads rows of the PGEO_ATTENDIBILITAPF table through OLE DB and turns them into AttendibilitaPF
 * entities: one row by id, all rows or one page of rows with a total count, or just whether an id
 * exists. Each public method builds its SQL and logs it through DataAccessHelper. It then opens
 * its own connection inside a scope created with TransactionScopeOption.Suppress and reads or
 * counts rows. OleDbExceptions go to the "DataAccess" exception policy. No connection or state is
 * kept between calls, so the methods can be called in any order.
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
    /// Read-only access object for AttendibilitaPF. Each method takes the connection settings as an
    /// argument and holds no fields.
    /// </summary>
    public class AtteDAO : IAtteDAO, IDataAccess
    {
        /// <summary>
        /// Every method gets a fresh connection from Utils and disposes it at the end of its using
        /// block.
        /// </summary>
        private OleDbConnection GetConnection(ConnectionString connectionString)
        {
            return Utils.GetConnection(connectionString);
        }
        // Select -------------------------------------
        public AttendibilitaPF ReadAttendibilitaPFById(Int64 id, ConnectionString connectionString)
        {
            // Non-generic entry point that fixes the item type to AttendibilitaPF itself.
            return ReadAttendibilitaPFById<AttendibilitaPF>(id, connectionString);
        }
        // Select -------------------------------------
        public TItem ReadAttendibilitaPFById<TItem>(Int64 id, ConnectionString connectionString)
        where TItem : AttendibilitaPF, new()
        {
            OleDbCommand command;
            // The numeric id is appended straight into the SQL text. The command is logged before
            // it has a connection.
            command = new OleDbCommand("SELECT ATTE_DENOMINAZIONE_DE, ATTE_DENOMINAZIONE_IT, ATTE_ID, ATTE_RECORD_VER FROM PGEO_ATTENDIBILITAPF WHERE ATTE_ID = " + id);
            DataAccessHelper.LogDbCommand(command.CommandText, new String[] { "DataAccess" }, command, "command");

            // Stays null when no row has this id, so callers get null for an unknown id.
            TItem toReturn = default(TItem);

            try
            {
                // The Suppress option runs the read outside any ambient transaction the caller may
                // have open.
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
                            // Ordinals are looked up once by column name, so the loop reads by
                            // index and does not depend on the order of the SELECT list.
                            int denominazioneDeOrdinal = dr.GetOrdinal("ATTE_DENOMINAZIONE_DE");
                            int denominazioneItOrdinal = dr.GetOrdinal("ATTE_DENOMINAZIONE_IT");
                            int idOrdinal = dr.GetOrdinal("ATTE_ID");
                            int recordVerOrdinal = dr.GetOrdinal("ATTE_RECORD_VER");
                            // Each row read replaces toReturn with a new item, so the value
                            // returned comes from the last row the reader yields.
                            while (dr.Read())
                            {
                                toReturn = new TItem();
                                // Fields are filled through the WithoutStatusChange setters, and
                                // Status is assigned Clean only after all of them. The returned
                                // entity is therefore marked Clean whatever the setters did to it.
                                toReturn.SetDenominazioneDeWithoutStatusChange(dr.GetString(denominazioneDeOrdinal));
                                toReturn.SetDenominazioneItWithoutStatusChange(dr.GetString(denominazioneItOrdinal));
                                toReturn.SetIdWithoutStatusChange(dr.GetInt32(idOrdinal));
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
                // The error is rethrown only when the policy asks for it. Otherwise it is
                // swallowed and the method returns the null or partly filled value it held.
                if (ExceptionPolicy.HandleException(ex, "DataAccess")) { throw; }
            }
            return toReturn;
        }
        // Select -------------------------------------
        public IList<AttendibilitaPF> ReadAllAttendibilitaPFs(Int64? fromIndex, Int64? toIndex, IList<AttendibilitaPF> result, out Int64 count, ConnectionString connectionString)
        {
            // Non-generic entry point that fixes the item type to AttendibilitaPF.
            return ReadAllAttendibilitaPFs<AttendibilitaPF>(fromIndex, toIndex, result, out count, connectionString); 
        }
        // Select -------------------------------------
        public IList<TItem> ReadAllAttendibilitaPFs<TItem>(Int64? fromIndex, Int64? toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString)
        where TItem : AttendibilitaPF, new()
        {
            // Counts every row of the table, whatever page is asked for, so count is the table
            // total and not the page size.
            OleDbCommand countCommand = new OleDbCommand("SELECT COUNT (1) FROM PGEO_ATTENDIBILITAPF;");

            OleDbCommand command;
            // Paging needs both bounds. If either index is null, the plain query below returns the
            // whole table.
            if (fromIndex.HasValue && toIndex.HasValue)
            {
                // With fromIndex 0 and toIndex 10, limit is 10. The inner query takes the 10
                // lowest ids, every id passes the ">= 0" filter, and all 10 are returned.
                Int64 limit = toIndex.Value - fromIndex.Value;

                // The inner TOP takes the first toIndex ids in ascending order. The outer TOP
                // keeps the last limit of those ids whose position is at least fromIndex. The
                // join then fetches their full rows.
                command = new OleDbCommand(String.Format(@"
    SELECT ATTE_DENOMINAZIONE_DE, ATTE_DENOMINAZIONE_IT, t.ATTE_ID, ATTE_RECORD_VER FROM (
    SELECT TOP {0} Atte_ID FROM (
    SELECT TOP {1} Atte_ID
    FROM PGEO_ATTENDIBILITAPF
    ORDER BY Atte_ID ASC) AS foo
    WHERE (SELECT COUNT(1) FROM PGEO_ATTENDIBILITAPF AS x WHERE x.Atte_ID < foo.Atte_ID) >= {2}
    ORDER BY Atte_ID DESC) AS bar
    INNER JOIN PGEO_ATTENDIBILITAPF AS t ON bar.Atte_ID = t.Atte_ID
    ", limit, toIndex, fromIndex));
            }
            else
            {
                // Unpaged form: every row of the table, in no order the SQL fixes.
                command = new OleDbCommand(@"
    SELECT
    ATTE_DENOMINAZIONE_DE, ATTE_DENOMINAZIONE_IT, ATTE_ID, ATTE_RECORD_VER
    FROM PGEO_ATTENDIBILITAPF");
            }

            Beldetor.Base.DataAccess.DataAccessHelper.LogDbCommand(command.CommandText, new String[] { "DataAccess" }, command, "command");

            if (result == null) { result = new List<TItem>(); } // Ensure an instance exists to store the result in. 
            // Set before the try block, so count has a value even when an error is swallowed
            // before the count query runs.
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

                        // The count runs on the same open connection before the reader is opened.
                        count = Convert.ToInt64(countCommand.ExecuteScalar());

                        using (OleDbDataReader dr = command.ExecuteReader())
                        {
                            int denominazioneDeOrdinal = dr.GetOrdinal("ATTE_DENOMINAZIONE_DE");
                            int denominazioneItOrdinal = dr.GetOrdinal("ATTE_DENOMINAZIONE_IT");
                            int idOrdinal = dr.GetOrdinal("ATTE_ID");
                            int recordVerOrdinal = dr.GetOrdinal("ATTE_RECORD_VER");
                            while (dr.Read())
                            {
                                TItem item = new TItem();
                                item.SetDenominazioneDeWithoutStatusChange(dr.GetString(denominazioneDeOrdinal));
                                item.SetDenominazioneItWithoutStatusChange(dr.GetString(denominazioneItOrdinal));
                                item.SetIdWithoutStatusChange(dr.GetInt32(idOrdinal));
                                item.SetRecordVerWithoutStatusChange(dr.GetInt32(recordVerOrdinal));
                                item.Status = EntityStatus.Clean;
                                // Items are appended, so entries already in a caller-supplied list
                                // stay ahead of the new ones.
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
                // When the error is swallowed, the caller gets the list as filled so far, and
                // count may still be 0.
                if (ExceptionPolicy.HandleException(ex, "DataAccess")) { throw; }
            }
            return result;
        }
        /// <summary>
        /// Reports whether any row has the given id, by counting matches instead of loading the
        /// row.
        /// </summary>
        public Boolean ExistsAttendibilitaPF(Int64 id, ConnectionString connectionString)
        {
            Boolean toReturn = false;
            OleDbCommand command = new OleDbCommand(String.Format("SELECT COUNT (1) FROM PGEO_ATTENDIBILITAPF WHERE ATTE_ID = {0};", id));
            Beldetor.Base.DataAccess.DataAccessHelper.LogDbCommand(command.CommandText, new String[] { "DataAccess" }, command, "command");

            try
            {
                using (TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (OleDbConnection connection = this.GetConnection(connectionString))
                    {
                        command.Connection = connection;
                        connection.Open();

                        // A count of 1 or more gives true. Zero, or a swallowed error before this
                        // point, leaves toReturn false.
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
    }
}
