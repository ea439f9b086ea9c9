/*
 * Adds to ReddDAO a read of PGEO_REDDITICATASTALI filtered on REDD_CLASSE,
 * REDD_CODICE_DISTRETTO_ESTIMO and REDD_COLT_ID, with an optional page window, plus the
 * GetConnection helper the class's queries use. Any filter argument may be null, and the SQL
 * pattern "@P IS NULL OR column = @P" turns a null into no restriction. A count query and a row
 * query carry the same filter, each with its own parameter objects. The count runs first and
 * decides how many leading rows of the paged result are skipped when the matches run short of
 * toIndex. The non-generic overload forwards to the generic one.
 */
#region "Using"
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Transactions;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

using Beldetor.Base.DataAccess;
using Beldetor.Base.Entities;
using Beldetor.Base.Utils;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.PGEO.DataAccessInterface;
#endregion

namespace Beldetor.PGEO.DataAccess.MSAccess
{
  public partial class ReddDAO : IReddDAO, Beldetor.Base.DataAccess.IDataAccess
    {
        /// <summary>
        /// count receives the number of rows matching the filter, not the table size and not the
        /// page size; rows are appended to result.
        /// </summary>
        public IList<TItem> ReadRedditiCatastaliByFilter<TItem>(string classe, int? codiceDistrettoEstimo, long? coltureId, long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : RedditoCatastale, new()
        {
             // Create Command
            System.Data.OleDb.OleDbCommand cmdCount = new System.Data.OleDb.OleDbCommand(
                @"SELECT COUNT (1) FROM PGEO_REDDITICATASTALI WHERE (((@PVAR_CLASSE IS NULL) OR (REDD_CLASSE=@PVAR_CLASSE)) AND ((@PNUM_CODICE_DISTRETTO_ESTIMO IS NULL) OR (REDD_CODICE_DISTRETTO_ESTIMO=@PNUM_CODICE_DISTRETTO_ESTIMO)) AND ((@PNUM_COLT_ID IS NULL) OR (REDD_COLT_ID=@PNUM_COLT_ID)));"
            );
            // Parameters are added in the order their names first appear in the SQL, which matters
            // because OleDb binds parameters by position; a null classe becomes DBNull.Value, so
            // the IS NULL test is true.
            System.Data.OleDb.OleDbParameter parameterClasse = new System.Data.OleDb.OleDbParameter("PVAR_CLASSE", System.Data.OleDb.OleDbType.VarChar);
            parameterClasse.Value = (object)classe ?? DBNull.Value;
            cmdCount.Parameters.Add(parameterClasse);
            System.Data.OleDb.OleDbParameter parameterCodiceDistrettoEstimo = new System.Data.OleDb.OleDbParameter("PNUM_CODICE_DISTRETTO_ESTIMO", System.Data.OleDb.OleDbType.Numeric);
            // The cast to object lets both branches of the conditional share a type, boxing the
            // int or yielding DBNull.Value.
            parameterCodiceDistrettoEstimo.Value = codiceDistrettoEstimo.HasValue ? codiceDistrettoEstimo.Value : (object)DBNull.Value;
            cmdCount.Parameters.Add(parameterCodiceDistrettoEstimo);
            System.Data.OleDb.OleDbParameter parameterColtureId = new System.Data.OleDb.OleDbParameter("PNUM_COLT_ID", System.Data.OleDb.OleDbType.Numeric);
            parameterColtureId.Value = coltureId.HasValue ? coltureId.Value : (object)DBNull.Value;
            cmdCount.Parameters.Add(parameterColtureId);
            System.Data.OleDb.OleDbCommand cmd; // Variabile dichiarata qui temporaneamente per agevolare il refactoring
            // With either bound missing, the unpaged query returns every matching row and skip
            // stays zero.
            if (fromIndex.HasValue && toIndex.HasValue)
            {
                // Worked example: fromIndex 20 and toIndex 30 give top 10, so the inner query
                // takes the first 30 ids ascending, the middle query keeps the last 10 of those,
                // rows 21 to 30, and the final ORDER BY restores the ascending order.
                long top = toIndex.Value - fromIndex.Value;
                // The bounds are formatted into the text because TOP in Access takes no parameter.
                // A top of zero or less is invalid. With a toIndex beyond the row count the rows
                // of the previous page also come back first, and the reader skips them.
                cmd = new System.Data.OleDb.OleDbCommand(
                    String.Format(
                        @"
    SELECT REDD_CLASSE, REDD_CODICE_DISTRETTO_ESTIMO, REDD_COLT_ID, t.REDD_ID, REDD_RECORD_VER, REDD_REDDITO_AGRARIO, REDD_REDDITO_DOMINICALE FROM (
    SELECT TOP {0} Redd_ID FROM (
    SELECT TOP {1} Redd_ID
    FROM PGEO_REDDITICATASTALI
    WHERE (((@PVAR_CLASSE IS NULL) OR (REDD_CLASSE=@PVAR_CLASSE)) AND ((@PNUM_CODICE_DISTRETTO_ESTIMO IS NULL) OR (REDD_CODICE_DISTRETTO_ESTIMO=@PNUM_CODICE_DISTRETTO_ESTIMO)) AND ((@PNUM_COLT_ID IS NULL) OR (REDD_COLT_ID=@PNUM_COLT_ID)))
    ORDER BY Redd_ID ASC) AS foo
    ORDER BY Redd_ID DESC) AS bar
    INNER JOIN PGEO_REDDITICATASTALI AS t ON bar.Redd_ID = t.Redd_ID
    ORDER BY t.Redd_ID ASC
    ",
                        top,
                        toIndex
                    )
                );
            }
            else
            {
                cmd = new System.Data.OleDb.OleDbCommand(
                    @"
    SELECT
    REDD_CLASSE, REDD_CODICE_DISTRETTO_ESTIMO, REDD_COLT_ID, REDD_ID, REDD_RECORD_VER, REDD_REDDITO_AGRARIO, REDD_REDDITO_DOMINICALE
    FROM PGEO_REDDITICATASTALI WHERE (((@PVAR_CLASSE IS NULL) OR (REDD_CLASSE=@PVAR_CLASSE)) AND ((@PNUM_CODICE_DISTRETTO_ESTIMO IS NULL) OR (REDD_CODICE_DISTRETTO_ESTIMO=@PNUM_CODICE_DISTRETTO_ESTIMO)) AND ((@PNUM_COLT_ID IS NULL) OR (REDD_COLT_ID=@PNUM_COLT_ID)))"
                );
            }
            // A second set of parameters is needed because an OleDbParameter already held by one
            // command's collection cannot be added to another; its values and order match the
            // count query's.
            System.Data.OleDb.OleDbParameter parameterClasse2 = new System.Data.OleDb.OleDbParameter("PVAR_CLASSE", System.Data.OleDb.OleDbType.VarChar);
            parameterClasse2.Value = (object)classe ?? DBNull.Value;
            cmd.Parameters.Add(parameterClasse2);
            System.Data.OleDb.OleDbParameter parameterCodiceDistrettoEstimo2 = new System.Data.OleDb.OleDbParameter("PNUM_CODICE_DISTRETTO_ESTIMO", System.Data.OleDb.OleDbType.Numeric);
            parameterCodiceDistrettoEstimo2.Value = codiceDistrettoEstimo.HasValue ? codiceDistrettoEstimo.Value : (object)DBNull.Value;
            cmd.Parameters.Add(parameterCodiceDistrettoEstimo2);
            System.Data.OleDb.OleDbParameter parameterColtureId2 = new System.Data.OleDb.OleDbParameter("PNUM_COLT_ID", System.Data.OleDb.OleDbType.Numeric);
            parameterColtureId2.Value = coltureId.HasValue ? coltureId.Value : (object)DBNull.Value;
            cmd.Parameters.Add(parameterColtureId2);
            DataAccessHelper.LogDbCommand(cmd.CommandText, new string[]
				{
					"DataAccess"
				}, cmd, "command");
            // A supplied list is not cleared, so a page is added after its existing items.
            if (result == null)
            {
                result = new List<TItem>();
            }
            count = 0L;
            try
            {
                using (TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using (System.Data.OleDb.OleDbConnection conn = this.GetConnection(connectionString))
                    {
                        cmdCount.Connection = conn;
                        cmd.Connection = conn;
                        conn.Open();
                        // The filtered count runs first on the same open connection, and its value
                        // feeds the skip computation below.
                        count = System.Convert.ToInt64(cmdCount.ExecuteScalar());
                        // With fewer matches than toIndex the paged query also returns rows of the
                        // previous page; they come first and are skipped.
                        var skip = fromIndex.HasValue && toIndex.HasValue ? Math.Min(fromIndex.Value, Math.Max(0, toIndex.Value - count)) : 0;
                        // Worked example: fromIndex 20, toIndex 30 and 25 matches give skip =
                        // min(20, max(0, 5)) = 5; the query returns matches 16 to 25 in ascending
                        // order, the first five are skipped, leaving 21 to 25. With 10 matches
                        // skip is 20, all ten rows are skipped and the page is empty; with 30 or
                        // more, skip is 0.
                        using (System.Data.OleDb.OleDbDataReader resultSet = cmd.ExecuteReader())
                        {
                            int classeOrdinal = resultSet.GetOrdinal("REDD_CLASSE");
                            int codiceDistrettoEstimoOrdinal = resultSet.GetOrdinal("REDD_CODICE_DISTRETTO_ESTIMO");
                            int coltIdOrdinal = resultSet.GetOrdinal("REDD_COLT_ID");
                            int idOrdinal = resultSet.GetOrdinal("REDD_ID");
                            int recordVerOrdinal = resultSet.GetOrdinal("REDD_RECORD_VER");
                            int redditoAgrarioOrdinal = resultSet.GetOrdinal("REDD_REDDITO_AGRARIO");
                            int redditoDominicaleOrdinal = resultSet.GetOrdinal("REDD_REDDITO_DOMINICALE");
                            while (resultSet.Read())
                            {
                                // Skipped rows are still read from the reader but are never turned
                                // into entities.
                                if (skip > 0) { skip--; continue; }
                                TItem temp = new TItem();
                                temp.SetClasseWithoutStatusChange(resultSet.GetString(classeOrdinal));
                                temp.SetCodiceDistrettoEstimoWithoutStatusChange(resultSet.GetInt32(codiceDistrettoEstimoOrdinal));
                                temp.SetColtIdWithoutStatusChange(resultSet.GetInt32(coltIdOrdinal));
                                temp.SetIdWithoutStatusChange(resultSet.GetInt32(idOrdinal));
                                temp.SetRecordVerWithoutStatusChange(resultSet.GetInt32(recordVerOrdinal));
                                // NULL income columns become null; other values are read as double
                                // and cast to decimal, which throws OverflowException for NaN or
                                // values outside the decimal range.
                                temp.SetRedditoAgrarioWithoutStatusChange
                                (
                                    (!resultSet.IsDBNull(redditoAgrarioOrdinal))
                                    ? new Nullable<decimal>((decimal)resultSet.GetDouble(redditoAgrarioOrdinal))
                                    : null
                                );
                                temp.SetRedditoDominicaleWithoutStatusChange
                                (
                                    (!resultSet.IsDBNull(redditoDominicaleOrdinal))
                                    ? new Nullable<decimal>((decimal)resultSet.GetDouble(redditoDominicaleOrdinal))
                                    : null
                                );
                                temp.Status = EntityStatus.Fetched;
                                result.Add(temp);
                            }
                            resultSet.Close();
                        }
                        conn.Close();
                    }
                }
            }
            catch (System.Data.OleDb.OleDbException e)
            {
                // When the policy does not rethrow, the method returns the rows gathered so far,
                // and count keeps whatever it was last set to.
                bool rethrow = ExceptionPolicy.HandleException(e, "DataAccess");
                if (rethrow)
                {
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Fixes TItem to RedditoCatastale and passes every argument through, so the filter, paging
        /// and skip rules above apply unchanged.
        /// </summary>
        public IList<RedditoCatastale> ReadRedditiCatastaliByFilter(string classe, int? codiceDistrettoEstimo, long? coltureId, long? fromIndex, long? toIndex, IList<RedditoCatastale> result, out long count, ConnectionString connectionString)
        {
            return this.ReadRedditiCatastaliByFilter<RedditoCatastale>(classe, codiceDistrettoEstimo, coltureId, fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// Used by each ReddDAO method that opens a connection; the caller opens it and disposes it
        /// in a using block.
        /// </summary>
        System.Data.OleDb.OleDbConnection GetConnection(ConnectionString connectionString)
        {
            return Beldetor.PGEO.DataAccess.MSAccess.Utils.GetConnection(connectionString);
        }
    }
}
