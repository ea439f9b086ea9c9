using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Transactions;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;
using Beldetor.Base.Configuration.Exceptions;
using Beldetor.Base.DataAccess;
using Beldetor.Base.DataAccess.Configuration;
using Beldetor.Base.DataAccess.Exceptions;
using Beldetor.Base.Entities;
using Beldetor.Base.ExceptionHandling;
using Beldetor.Base.Utils;
using Beldetor.PGEO.DataAccessInterface;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;

namespace Beldetor.PGEO.DataAccess.ODP
{
	/// <summary>
	/// Data access for Ufficio records: each call runs one stored procedure on its own connection
	/// inside a transaction scope and maps the returned cursor onto entities.
	/// </summary>
	public class UffiDAO : IUffiDAO, IDataAccess
	{
		private OracleConnection GetConnection(ConnectionString connectionString)
		{
			// The configured connection string name is the ConnectionString value followed by
			// "Oracle"; a name missing from the config file makes the indexer return null and the
			// .ConnectionString access throws before the empty check.
			string name = connectionString.ToString() + "Oracle";
			var connString = AuthConnectionString.GetConnectionString(ConfigurationManager.ConnectionStrings[name].ConnectionString);
			// An empty result after the auth lookup is reported as a configuration error rather
			// than letting OracleConnection fail later.
			if (string.IsNullOrEmpty(connString))
			{
				throw new BeldetorConfigurationException(string.Format("No connection string '{0}' found in .config file!", name));
			}
			return new OracleConnection(connString);
		}

		public Ufficio ReadUfficioById(long id, ConnectionString connectionString)
		{
			return ReadUfficioById<Ufficio>(id, connectionString);
		}

		/// <summary>
		/// Returns null when no row matches the id, and throws if the procedure returns more than
		/// one row.
		/// </summary>
		public TItem ReadUfficioById<TItem>(long id, ConnectionString connectionString) where TItem : Ufficio, new()
		{
			//inizializza la stored procedure da eseguire
			OracleCommand cmd = new OracleCommand("PCK_UFFI_R_ODP_GEN.SPC_R_UFFI_BYID");
			cmd.CommandType = CommandType.StoredProcedure;
	
			//seleziona tutti i parametri per primary key id
			OracleParameter param = new OracleParameter("PNUM_UFFI_ID", OracleDbType.Decimal);
			param.Value = id;
			cmd.Parameters.Add(param);
	
			// PCUR_CURSOR is bound by name and must stay last as the output ref cursor the reader
			// consumes.
			param = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
			param.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(param);
			
			// Logging happens before execution, so the logged command carries only the input
			// values.
			DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");

			// Stays null unless a row is read; it is also what is returned when the exception
			// policy swallows an error.
			TItem item = default(TItem);
			try
			{
				using (TransactionScope scopedTrx = TransactionScopeFactory.Create())
				{
					using (OracleConnection conn = GetConnection(connectionString))
					{
						cmd.Connection = conn;
						ConnectionProcessorConfigurationSection.Open(conn);

						//esegue la stored SPC_R_UFFI_BYID
						using (OracleDataReader reader = cmd.ExecuteReader())
						{
							//carica gli indici delle colonne
							int idxDenominazioneDe = reader.GetOrdinal("UFFI_DENOMINAZIONE_DE");
							int idxDenominazioneIt = reader.GetOrdinal("UFFI_DENOMINAZIONE_IT");
							int idxId = reader.GetOrdinal("UFFI_ID");
							int idxRecordVer = reader.GetOrdinal("UFFI_RECORD_VER");
							
							//per tutti i record del reader di output
							bool once = true;
							// The flag lets the first row through and turns any second row into an
							// exception, so a duplicate id is never silently collapsed.
							while(reader.Read())
							{
								//verifica che non sia già stato letto un record
								if (!once)
								{
									throw new ResultSetExceedsExpectedSizeException();
								}
								once = false;

								//inizializza l'oggetto Ufficio
								item = new TItem();
								item.DenominazioneDe = reader.GetString(idxDenominazioneDe);
								item.DenominazioneIt = reader.GetString(idxDenominazioneIt);
								// Numeric columns come back as Oracle decimals and are narrowed to
								// long; a value with a fractional part is truncated.
								item.Id = (long)reader.GetDecimal(idxId);
								item.RecordVer = (long)reader.GetDecimal(idxRecordVer);
								item.Status = EntityStatus.Loaded;
							}
							
							//chiude il reader
							reader.Close();
							// The connection is closed before Complete is called on the scope;
							// Dispose would close it anyway.
							conn.Close();
						}
					}
					// Complete is reached only when reading succeeded, so any exception leaves the
					// scope to roll back on dispose.
					scopedTrx.Complete();
				}
			}
			catch(Exception ex)
			{
				//Deve rilanciare una BeldetorException perchè la relativa transazione viene
				//chiusa e deve poter fare il rollback, cosa che non può fare se l'eccezione
				//viene filtrata
				if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
					throw;
			}
			// Reached either after success or when HandleException returns false, in which case
			// the default item is returned without error.
			return item;
		}

		public IList<Ufficio> ReadAllUffici(long? fromIndex, long? toIndex, IList<Ufficio> result, out long count, ConnectionString connectionString)
		{
			return ReadAllUffici<Ufficio>(fromIndex, toIndex, result, out count, connectionString);
		}

		/// <summary>
		/// Appends rows to the caller's list (or a new one when null) and reports the total size
		/// reported by the procedure in count, which can exceed the rows returned for a page.
		/// </summary>
		public IList<TItem> ReadAllUffici<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : Ufficio, new()
		{
			//inizializza la stored procedure da eseguire
			OracleCommand cmd = new OracleCommand("PCK_UFFI_R_ODP_GEN.SPC_R_UFFI");
			cmd.CommandType = CommandType.StoredProcedure;
	
			//PNUM_FROM_INDEX Number Input
			OracleParameter param = new OracleParameter("PNUM_FROM_INDEX", OracleDbType.Decimal);
			// A missing bound leaves the parameter value unset, so the procedure receives NULL for
			// it.
			if (fromIndex.HasValue)
			{
				param.Value = fromIndex.Value;
			}
			cmd.Parameters.Add(param);
	
			//PNUM_TO_INDEX Number Input
			param = new OracleParameter("PNUM_TO_INDEX", OracleDbType.Decimal);
			if (toIndex.HasValue)
			{
				param.Value = toIndex.Value;
			}
			cmd.Parameters.Add(param);
	
			//PNUM_COUNT Number Output
			OracleParameter pnumCount = new OracleParameter("PNUM_COUNT", OracleDbType.Decimal);
			pnumCount.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(pnumCount);
	
			//PCUR_CURSOR  RefCursor Output
			param = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
			param.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(param);
			
			DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");

			//inizializza l'array di elementi da restituire
			if (result == null)
			{
				// Rows are appended, never cleared, so a list passed in keeps its existing items
				// ahead of the new ones.
				result = new List<TItem>();
			}

			// Stays 0 if the call fails and the exception policy does not rethrow; rows added
			// before the failure remain in result.
			long lCount = 0;
			try
			{
				using (TransactionScope scopedTrx = TransactionScopeFactory.Create())
				{
					using (OracleConnection conn = GetConnection(connectionString))
					{
						cmd.Connection = conn;
						ConnectionProcessorConfigurationSection.Open(conn);

						//esegue la stored SPC_R_UFFI
						using (OracleDataReader reader = cmd.ExecuteReader())
						{
							//carica gli indici delle colonne
							int idxDenominazioneDe = reader.GetOrdinal("UFFI_DENOMINAZIONE_DE");
							int idxDenominazioneIt = reader.GetOrdinal("UFFI_DENOMINAZIONE_IT");
							int idxId = reader.GetOrdinal("UFFI_ID");
							int idxRecordVer = reader.GetOrdinal("UFFI_RECORD_VER");
							
							//per tutti i record del reader di output
							while(reader.Read())
							{
								//inizializza l'oggetto Ufficio
								TItem item = new TItem();
								item.DenominazioneDe = reader.GetString(idxDenominazioneDe);
								item.DenominazioneIt = reader.GetString(idxDenominazioneIt);
								item.Id = (long)reader.GetDecimal(idxId);
								item.RecordVer = (long)reader.GetDecimal(idxRecordVer);
								item.Status = EntityStatus.Loaded;
								result.Add(item);
							}
							
							//chiude il reader
							reader.Close();
							conn.Close();
						}
						// Output parameters are read only after the reader has been consumed; a
						// NULL PNUM_COUNT would make the OracleDecimal Value access throw.
						lCount = (long)((OracleDecimal)pnumCount.Value).Value;
					}
					scopedTrx.Complete();
				}
			}
			catch(Exception ex)
			{

				//Deve rilanciare una BeldetorException perchè la relativa transazione viene
				//chiusa e deve poter fare il rollback, cosa che non può fare se l'eccezione
				//viene filtrata
				if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
					throw;
			}
			count = lCount;
			return result;
		}

		/// <summary>
		/// True when the procedure's PNUM_COUNT output is greater than zero; false also results
		/// when an error is swallowed by the exception policy.
		/// </summary>
		public bool ExistsUfficio(long id, ConnectionString connectionString)
		{
			//inizializza la stored procedure da eseguire
			OracleCommand cmd = new OracleCommand("PCK_UFFI_W_ODP_GEN.SPC_E_UFFI");
			cmd.CommandType = CommandType.StoredProcedure;
	
			//PNUM_UFFI_ID Number Input
			OracleParameter param = new OracleParameter("PNUM_UFFI_ID", OracleDbType.Decimal);
			param.Value = id;
			cmd.Parameters.Add(param);
	
			//PNUM_COUNT Number Output
			param = new OracleParameter("PNUM_COUNT", OracleDbType.Decimal);
			param.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(param);
			
			DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");

			bool exists = false;
			try
			{
				using (TransactionScope scopedTrx = TransactionScopeFactory.Create())
				{
					using (OracleConnection conn = GetConnection(connectionString))
					{
						cmd.Connection = conn;
						ConnectionProcessorConfigurationSection.Open(conn);

						cmd.ExecuteNonQuery();
						conn.Close();
						
						// Output values stay available on the parameter after the connection is
						// closed.
						exists = ((OracleDecimal)cmd.Parameters["PNUM_COUNT"].Value).Value > 0;
					}
					scopedTrx.Complete();
				}
			}
			catch(Exception ex)
			{
				//Deve rilanciare una BeldetorException perchè la relativa transazione viene
				//chiusa e deve poter fare il rollback, cosa che non può fare se l'eccezione
				//viene filtrata
				if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
					throw;
			}
			return exists;
		}
	}
}
