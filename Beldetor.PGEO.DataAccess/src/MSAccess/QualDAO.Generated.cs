/*
 * Reads rows of the PGEO_QUALIFICHETECNICI table over OleDb into QualificaTecnica entities in
 * three ways: one row by id, all rows with an optional page window and a table-wide count, and an
 * existence test by id. Each non-generic method forwards to a generic twin, so callers can ask for
 * any subclass that has a parameterless constructor. Each query method builds its SQL text and
 * logs it through DataAccessHelper. It then opens its own connection from GetConnection inside a
 * scope created with TransactionScopeOption.Suppress and maps columns by ordinal through the
 * WithoutStatusChange setters, marking each entity Fetched. An OleDbException goes to the
 * "DataAccess" exception policy; when that policy does not ask for a rethrow, the method returns
 * whatever it had built.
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
  public partial class QualDAO 
    {
        /// <summary>
        /// Each caller wraps the returned connection in a using block and opens it itself, so no
        /// connection is kept between calls.
        /// </summary>
        System.Data.OleDb.OleDbConnection GetConnection(ConnectionString connectionString)
        {
            return Beldetor.PGEO.DataAccess.MSAccess.Utils.GetConnection(connectionString);
        }

        /// <summary>
        /// Fixes TItem to QualificaTecnica; the result is null when no row carries the id.
        /// </summary>
        public QualificaTecnica ReadQualificaTecnicaById(long id, ConnectionString connectionString)
        {
            return ReadQualificaTecnicaById<QualificaTecnica>(id, connectionString);
        }

        /// <summary>
        /// TItem needs a parameterless constructor because a new instance is created for each row
        /// read; the long id is formatted straight into the WHERE text rather than bound as a
        /// parameter.
        /// </summary>
        public TItem ReadQualificaTecnicaById<TItem>(long id, ConnectionString connectionString) where TItem : QualificaTecnica, new()
        {
            // Create Command
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(
                "SELECT " +
                "QUAL_DENOMINAZIONE_DE, QUAL_DENOMINAZIONE_IT, QUAL_ID, QUAL_RECORD_VER FROM PGEO_QUALIFICHETECNICI " +
                "WHERE QUAL_ID = " + id
            );
			
			// Log
            DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");

			// TItem is constrained to a class, so this starts as null and stays null when no row
			// matches or when a handled exception is not rethrown.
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
							
							int denominazioneDeOrdinal = resultSet.GetOrdinal("QUAL_DENOMINAZIONE_DE");
							int denominazioneItOrdinal = resultSet.GetOrdinal("QUAL_DENOMINAZIONE_IT");
							int idOrdinal = resultSet.GetOrdinal("QUAL_ID");
							int recordVerOrdinal = resultSet.GetOrdinal("QUAL_RECORD_VER");
						
							// Each row read replaces result with a new entity, so with more than
							// one matching row only the last one is returned.
							while (resultSet.Read())
							{
								result = new TItem();
                                // GetString and GetInt32 throw on a NULL column, so all four
                                // columns must hold values; Status is set to Fetched only after
                                // every field is filled.
                                result.SetDenominazioneDeWithoutStatusChange(resultSet.GetString(denominazioneDeOrdinal));
                                result.SetDenominazioneItWithoutStatusChange(resultSet.GetString(denominazioneItOrdinal));
                                result.SetIdWithoutStatusChange(resultSet.GetInt32(idOrdinal));
                                result.SetRecordVerWithoutStatusChange(resultSet.GetInt32(recordVerOrdinal));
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
				// HandleException returns true when the configured "DataAccess" policy wants the
				// exception rethrown; throw; then keeps the original stack trace, otherwise
				// control falls through to return result.
				bool rethrow = ExceptionPolicy.HandleException(e, "DataAccess");
				if (rethrow) { throw; }
			}
			
			// Result
			return result;   
        }

        public IList<QualificaTecnica> ReadAllQualificheTecnici(long? fromIndex, long? toIndex, IList<QualificaTecnica> result, out long count, ConnectionString connectionString)
        {
            return ReadAllQualificheTecnici<QualificaTecnica>(fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// Rows are appended to result, and count receives the row count of the whole table, never
        /// the size of the returned page.
        /// </summary>
        public IList<TItem> ReadAllQualificheTecnici<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : QualificaTecnica, new()
        {
            // Create Command
            System.Data.OleDb.OleDbCommand cmdCount = new System.Data.OleDb.OleDbCommand(
                @"SELECT COUNT (1) FROM PGEO_QUALIFICHETECNICI;"
            );
            System.Data.OleDb.OleDbCommand cmd; // Variabile dichiarata qui temporaneamente per agevolare il refactoring
            // Paging applies only when both bounds are given; with either one missing, the unpaged
            // query returns the whole table.
            if (fromIndex.HasValue && toIndex.HasValue) {
                                 // Worked example: fromIndex 20 and toIndex 30 give top 10. foo
                                 // takes the 30 lowest ids, the NOT IN clause drops the 20 lowest,
                                 // TOP 10 keeps the remaining ten, and the join loads their full
                                 // rows. With fromIndex 0 the exclusion clause is left out.
                                 long top = toIndex.Value - fromIndex.Value;   
                                 cmd = new System.Data.OleDb.OleDbCommand(
                                     String.Format(@"
    SELECT QUAL_DENOMINAZIONE_DE, QUAL_DENOMINAZIONE_IT, t.QUAL_ID, QUAL_RECORD_VER FROM (
    SELECT TOP {0} Qual_ID FROM (
    SELECT TOP {1} Qual_ID
    FROM PGEO_QUALIFICHETECNICI
    ORDER BY Qual_ID ASC) AS foo
    {2}
    ORDER BY Qual_ID DESC) AS bar
    INNER JOIN PGEO_QUALIFICHETECNICI AS t ON bar.Qual_ID = t.Qual_ID
    ", top, toIndex, fromIndex.Value > 0 ? "WHERE Qual_ID NOT IN (SELECT TOP " + fromIndex.Value + " Qual_ID FROM PGEO_QUALIFICHETECNICI ORDER BY Qual_ID ASC)" : ""));
             }
            else
            {
                cmd = new System.Data.OleDb.OleDbCommand(
                    @"
    SELECT
    QUAL_DENOMINAZIONE_DE, QUAL_DENOMINAZIONE_IT, QUAL_ID, QUAL_RECORD_VER
    FROM PGEO_QUALIFICHETECNICI");
            }
            
            // Log
            DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");

            // A supplied list is not cleared, so rows are added after whatever it already holds,
            // and the same reference comes back.
            if (result == null)
            {
                result = new List<TItem>();
            }
            
            // Stays zero if the count query fails and the exception policy swallows the error.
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
						
                        // The count runs first on the same open connection; ExecuteScalar returns
                        // an object, so Convert.ToInt64 turns it into the long the out parameter
                        // needs.
                        count = System.Convert.ToInt64(cmdCount.ExecuteScalar());
						
                        using (System.Data.OleDb.OleDbDataReader resultSet = cmd.ExecuteReader())
                        {
                            int denominazioneDeOrdinal = resultSet.GetOrdinal("QUAL_DENOMINAZIONE_DE");
                            int denominazioneItOrdinal = resultSet.GetOrdinal("QUAL_DENOMINAZIONE_IT");
                            int idOrdinal = resultSet.GetOrdinal("QUAL_ID");
                            int recordVerOrdinal = resultSet.GetOrdinal("QUAL_RECORD_VER");
                        
                            while (resultSet.Read())
                            {
								TItem temp = new TItem();
                                temp.SetDenominazioneDeWithoutStatusChange(resultSet.GetString(denominazioneDeOrdinal));
                                temp.SetDenominazioneItWithoutStatusChange(resultSet.GetString(denominazioneItOrdinal));
                                temp.SetIdWithoutStatusChange(resultSet.GetInt32(idOrdinal));
                                temp.SetRecordVerWithoutStatusChange(resultSet.GetInt32(recordVerOrdinal));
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
				bool rethrow = ExceptionPolicy.HandleException(e, "DataAccess");
				if (rethrow) { throw; }
			}

			// Result
			return result;   
        }

        /// <summary>
        /// Returns true when at least one row has the id; an OleDbException that the policy does
        /// not rethrow leaves the result false.
        /// </summary>
        public bool ExistsQualificaTecnica(long id, ConnectionString connectionString) {
                        bool result = false;
                        
            // Create Command
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(
                String.Format(
                @"SELECT COUNT (1) FROM PGEO_QUALIFICHETECNICI WHERE QUAL_ID = {0};"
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
