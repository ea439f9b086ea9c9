/*
 * Reads rows of PGEO_REDDITICATASTALI over OleDb into RedditoCatastale entities in three ways: one
 * row by id, all rows with an optional page window and a table-wide count, and an existence test
 * by id. Non-generic methods forward to generic twins constrained to RedditoCatastale with a
 * parameterless constructor. Each query builds its SQL text and logs it. It then opens a
 * connection from GetConnection under a scope created with TransactionScopeOption.Suppress, maps
 * columns by ordinal through the WithoutStatusChange setters and marks each entity Fetched. The
 * two income columns may be NULL; when they hold a value, it is read as a double and converted to
 * decimal. OleDbExceptions pass through the "DataAccess" exception policy, which decides whether
 * they are rethrown.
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
  public partial class ReddDAO 
    {
        /// <summary>
        /// Fixes TItem to RedditoCatastale; null comes back when no row has the id.
        /// </summary>
        public RedditoCatastale ReadRedditoCatastaleById(long id, ConnectionString connectionString)
        {
            return ReadRedditoCatastaleById<RedditoCatastale>(id, connectionString);
        }

        /// <summary>
        /// The id is formatted into the WHERE text, and a new TItem is built for each row read, so
        /// TItem needs a parameterless constructor.
        /// </summary>
        public TItem ReadRedditoCatastaleById<TItem>(long id, ConnectionString connectionString) where TItem : RedditoCatastale, new()
        {
            // Create Command
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(
                "SELECT " +
                "REDD_CLASSE, REDD_CODICE_DISTRETTO_ESTIMO, REDD_COLT_ID, REDD_ID, REDD_RECORD_VER, REDD_REDDITO_AGRARIO, REDD_REDDITO_DOMINICALE FROM PGEO_REDDITICATASTALI " +
                "WHERE REDD_ID = " + id
            );
			
			// Log
            DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");

			// Null until a row is read, because TItem is a class; this is also what comes back
			// when a handled exception is not rethrown before any row is read.
			TItem result = default(TItem);
			try
			{
				using (TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
				{
					using(System.Data.OleDb.OleDbConnection conn = this.GetConnection(connectionString))
					{
						
						cmd.Connection = conn;
			
						conn.Open();
		
						bool first = true;
						using (System.Data.OleDb.OleDbDataReader resultSet = cmd.ExecuteReader())
						{
				
              				if (!first) {
          				  		throw new Beldetor.Base.DataAccess.Exceptions.ResultSetExceedsExpectedSizeException();
       				  		}
							
							int classeOrdinal = resultSet.GetOrdinal("REDD_CLASSE");
							int codiceDistrettoEstimoOrdinal = resultSet.GetOrdinal("REDD_CODICE_DISTRETTO_ESTIMO");
							int coltIdOrdinal = resultSet.GetOrdinal("REDD_COLT_ID");
							int idOrdinal = resultSet.GetOrdinal("REDD_ID");
							int recordVerOrdinal = resultSet.GetOrdinal("REDD_RECORD_VER");
							int redditoAgrarioOrdinal = resultSet.GetOrdinal("REDD_REDDITO_AGRARIO");
							int redditoDominicaleOrdinal = resultSet.GetOrdinal("REDD_REDDITO_DOMINICALE");
						
							// Each row read replaces result, so with several matching rows only
							// the last one is returned.
							while (resultSet.Read())
							{
								result = new TItem();
                                // The class column is read with GetString and the four integer
                                // columns with GetInt32, which throw on NULL, so these five
                                // columns must hold values.
                                result.SetClasseWithoutStatusChange(resultSet.GetString(classeOrdinal));
                                result.SetCodiceDistrettoEstimoWithoutStatusChange(resultSet.GetInt32(codiceDistrettoEstimoOrdinal));
                                result.SetColtIdWithoutStatusChange(resultSet.GetInt32(coltIdOrdinal));
                                result.SetIdWithoutStatusChange(resultSet.GetInt32(idOrdinal));
                                result.SetRecordVerWithoutStatusChange(resultSet.GetInt32(recordVerOrdinal));
                                // The column is tested for NULL before it is read as a double, and
                                // the explicit cast to decimal throws OverflowException for NaN or
                                // values outside the decimal range. Example: a stored 1234.5
                                // becomes 1234.5m, and a NULL becomes a null decimal?.
                                result.SetRedditoAgrarioWithoutStatusChange(
                                (!resultSet.IsDBNull(redditoAgrarioOrdinal))
                                ? new Nullable<decimal>((decimal)resultSet.GetDouble(redditoAgrarioOrdinal))
                                : null);
                                result.SetRedditoDominicaleWithoutStatusChange(
                                (!resultSet.IsDBNull(redditoDominicaleOrdinal))
                                ? new Nullable<decimal>((decimal)resultSet.GetDouble(redditoDominicaleOrdinal))
                                : null);
                                result.Status = EntityStatus.Fetched;
								first = false;
							}
						  	
							// Clean up
				  			resultSet.Close();
							
						}
											    
						// Clean up
						conn.Close();
					}
				}
			}
			catch (System.Data.OleDb.OleDbException e)
			{
				// When the policy returns false, the exception is swallowed and the method returns
				// the current result.
				bool rethrow = ExceptionPolicy.HandleException(e, "DataAccess");
				if (rethrow) { throw; }
			}
			
			// Result
			return result;   
        }

        /// <summary>
        /// Forwards to the generic read with TItem fixed to RedditoCatastale, passing the out count
        /// through.
        /// </summary>
        public IList<RedditoCatastale> ReadAllRedditiCatastali(long? fromIndex, long? toIndex, IList<RedditoCatastale> result, out long count, ConnectionString connectionString)
        {
            return ReadAllRedditiCatastali<RedditoCatastale>(fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// Appends to result and sets count to the number of rows in the whole table, whatever page
        /// is requested.
        /// </summary>
        public IList<TItem> ReadAllRedditiCatastali<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : RedditoCatastale, new()
        {
            // Create Command
            System.Data.OleDb.OleDbCommand cmdCount = new System.Data.OleDb.OleDbCommand(
                @"SELECT COUNT (1) FROM PGEO_REDDITICATASTALI;"
            );
            System.Data.OleDb.OleDbCommand cmd; // Variabile dichiarata qui temporaneamente per agevolare il refactoring
            // Both bounds are needed for paging; otherwise the whole table is read.
            if (fromIndex.HasValue && toIndex.HasValue) {
                                 // Worked example with fromIndex 20 and toIndex 30: top is 10, foo
                                 // holds the 30 lowest ids, bar keeps the 10 highest of them, and
                                 // the WHERE keeps rows with at least 20 lower ids. With only 25
                                 // rows, bar holds the 16th to 25th, and the WHERE drops the 16th
                                 // to 20th, leaving the 21st to 25th.
                                 long top = toIndex.Value - fromIndex.Value;   
                                 cmd = new System.Data.OleDb.OleDbCommand(
                                     String.Format(@"
    SELECT REDD_CLASSE, REDD_CODICE_DISTRETTO_ESTIMO, REDD_COLT_ID, t.REDD_ID, REDD_RECORD_VER, REDD_REDDITO_AGRARIO, REDD_REDDITO_DOMINICALE FROM (
    SELECT TOP {0} Redd_ID FROM (
    SELECT TOP {1} Redd_ID
    FROM PGEO_REDDITICATASTALI
    ORDER BY Redd_ID ASC) AS foo
    ORDER BY Redd_ID DESC) AS bar
    INNER JOIN PGEO_REDDITICATASTALI AS t ON bar.Redd_ID = t.Redd_ID
    WHERE (SELECT COUNT(1) FROM PGEO_REDDITICATASTALI AS x WHERE x.Redd_ID < t.Redd_ID) >= {2}
    ", top, toIndex, fromIndex));
             }
            else
            {
                cmd = new System.Data.OleDb.OleDbCommand(
                    @"
    SELECT
    REDD_CLASSE, REDD_CODICE_DISTRETTO_ESTIMO, REDD_COLT_ID, REDD_ID, REDD_RECORD_VER, REDD_REDDITO_AGRARIO, REDD_REDDITO_DOMINICALE
    FROM PGEO_REDDITICATASTALI");
            }
            
            // Log
            DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");

            // A null list is replaced by a new List; a supplied list is appended to without
            // clearing.
            if (result == null)
            {
                result = new List<TItem>();
            }
            
            count = default(long);
            try
            {
                using (TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
                {
                    using(System.Data.OleDb.OleDbConnection conn = this.GetConnection(connectionString))
                    {
                        cmdCount.Connection = conn;
                        cmd.Connection = conn;
            
                        conn.Open();
						
                        // The count runs before the page query on the same connection and ignores
                        // the bounds.
                        count = System.Convert.ToInt64(cmdCount.ExecuteScalar());
						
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
								// Each row becomes a new entity, which is added to the list after
								// its Status is set to Fetched.
								TItem temp = new TItem();
                                temp.SetClasseWithoutStatusChange(resultSet.GetString(classeOrdinal));
                                temp.SetCodiceDistrettoEstimoWithoutStatusChange(resultSet.GetInt32(codiceDistrettoEstimoOrdinal));
                                temp.SetColtIdWithoutStatusChange(resultSet.GetInt32(coltIdOrdinal));
                                temp.SetIdWithoutStatusChange(resultSet.GetInt32(idOrdinal));
                                temp.SetRecordVerWithoutStatusChange(resultSet.GetInt32(recordVerOrdinal));
                                // Uses the same NULL test and double-to-decimal conversion as the
                                // single-row read, with the same overflow rule.
                                temp.SetRedditoAgrarioWithoutStatusChange(
                                (!resultSet.IsDBNull(redditoAgrarioOrdinal))
                                ? new Nullable<decimal>((decimal)resultSet.GetDouble(redditoAgrarioOrdinal))
                                : null);
                                temp.SetRedditoDominicaleWithoutStatusChange(
                                (!resultSet.IsDBNull(redditoDominicaleOrdinal))
                                ? new Nullable<decimal>((decimal)resultSet.GetDouble(redditoDominicaleOrdinal))
                                : null);
                                temp.Status = EntityStatus.Fetched;
                                result.Add(temp);
                            }
						  	
                            // Clean up
                            resultSet.Close();

                        }
											    
                        // Clean up
                        conn.Close();
                    }
                }
            }
			catch (System.Data.OleDb.OleDbException e)
			{
				// A swallowed exception returns the list with the rows added so far, and count
				// keeps whatever it was last set to.
				bool rethrow = ExceptionPolicy.HandleException(e, "DataAccess");
				if (rethrow) { throw; }
			}

			// Result
			return result;   
        }

        /// <summary>
        /// True when at least one row has the id; also false when a handled exception is not
        /// rethrown.
        /// </summary>
        public bool ExistsRedditoCatastale(long id, ConnectionString connectionString) {
                        bool result = false;
                        
            // Create Command
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(
                String.Format(
                @"SELECT COUNT (1) FROM PGEO_REDDITICATASTALI WHERE REDD_ID = {0};"
                , id)
            );
			
			// Log
            DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");

			try
			{
				using (TransactionScopeFactory.Create(TransactionScopeOption.Suppress))
				{
					using(System.Data.OleDb.OleDbConnection conn = this.GetConnection(connectionString))
					{
						cmd.Connection = conn;
			
						conn.Open();
		
						// ExecuteScalar returns an object, so it is converted to long before the
						// comparison with zero.
						result = System.Convert.ToInt64(cmd.ExecuteScalar()) > 0;

						// Clean up
						conn.Close();
					}
				}
			}
			catch (System.Data.OleDb.OleDbException e)
			{
				bool rethrow = ExceptionPolicy.HandleException(e, "DataAccess");
				if (rethrow) { throw; }
			}
			
			// Result
			return result;   
        }
    }
}
