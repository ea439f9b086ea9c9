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
	/// Data access for TipoLinea records, following the same per-call connection, transaction and
	/// exception policy pattern as the other DAO.
	/// </summary>
	public class TpliDAO : ITpliDAO, IDataAccess
	{
		private OracleConnection GetConnection(ConnectionString connectionString)
		{
			// The configured name is the ConnectionString value with "Oracle" appended; an absent
			// entry throws on the indexer result before the empty check runs.
			string name = connectionString.ToString() + "Oracle";
			var connString = AuthConnectionString.GetConnectionString(ConfigurationManager.ConnectionStrings[name].ConnectionString);
			if (string.IsNullOrEmpty(connString))
			{
				throw new BeldetorConfigurationException(string.Format("No connection string '{0}' found in .config file!", name));
			}
			return new OracleConnection(connString);
		}

		public TipoLinea ReadTipoLineaById(long id, ConnectionString connectionString)
		{
			return ReadTipoLineaById<TipoLinea>(id, connectionString);
		}

		/// <summary>
		/// Returns null when no row matches the id and throws ResultSetExceedsExpectedSizeException
		/// when more than one comes back.
		/// </summary>
		public TItem ReadTipoLineaById<TItem>(long id, ConnectionString connectionString) where TItem : TipoLinea, new()
		{
			//inizializza la stored procedure da eseguire
			OracleCommand cmd = new OracleCommand("PCK_TPLI_R_ODP_GEN.SPC_R_TPLI_BYID");
			cmd.CommandType = CommandType.StoredProcedure;
	
			//seleziona tutti i parametri per primary key id
			OracleParameter param = new OracleParameter("PNUM_TPLI_ID", OracleDbType.Decimal);
			param.Value = id;
			cmd.Parameters.Add(param);
	
			param = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
			param.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(param);
			
			DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");

			// Returned as null both when no row is found and when the exception policy swallows a
			// failure.
			TItem item = default(TItem);
			try
			{
				using (TransactionScope scopedTrx = TransactionScopeFactory.Create())
				{
					using (OracleConnection conn = GetConnection(connectionString))
					{
						cmd.Connection = conn;
						ConnectionProcessorConfigurationSection.Open(conn);

						//esegue la stored SPC_R_TPLI_BYID
						using (OracleDataReader reader = cmd.ExecuteReader())
						{
							//carica gli indici delle colonne
							int idxCodice = reader.GetOrdinal("TPLI_CODICE");
							int idxDenominazioneDe = reader.GetOrdinal("TPLI_DENOMINAZIONE_DE");
							int idxDenominazioneIt = reader.GetOrdinal("TPLI_DENOMINAZIONE_IT");
							int idxId = reader.GetOrdinal("TPLI_ID");
							int idxRecordVer = reader.GetOrdinal("TPLI_RECORD_VER");
							
							//per tutti i record del reader di output
							bool once = true;
							// The first row clears the flag; any further row aborts the read and
							// the transaction.
							while(reader.Read())
							{
								//verifica che non sia già stato letto un record
								if (!once)
								{
									throw new ResultSetExceedsExpectedSizeException();
								}
								once = false;

								//inizializza l'oggetto TipoLinea
								item = new TItem();
								// The WithoutStatusChange setters fill the fields without marking
								// the entity changed, and Status is then set to Loaded explicitly
								// afterwards.
								item.SetCodiceWithoutStatusChange(reader.GetString(idxCodice));
								item.SetDenominazioneDeWithoutStatusChange(reader.GetString(idxDenominazioneDe));
								item.SetDenominazioneItWithoutStatusChange(reader.GetString(idxDenominazioneIt));
								// GetInt64 and GetInt32 require the column values to fit those
								// types; an id or record version outside the range makes the read
								// fail.
								item.SetIdWithoutStatusChange(reader.GetInt64(idxId));
								item.SetRecordVerWithoutStatusChange(reader.GetInt32(idxRecordVer));
								item.Status = EntityStatus.Loaded;
							}
							
							//chiude il reader
							reader.Close();
							// Closing here precedes Complete; the using block would close it
							// anyway on dispose.
							conn.Close();
						}
					}
					// Only reached on success, so any exception leaves the scope uncompleted and
					// it rolls back on dispose.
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
			return item;
		}

		public IList<TipoLinea> ReadAllTipoLinee(long? fromIndex, long? toIndex, IList<TipoLinea> result, out long count, ConnectionString connectionString)
		{
			return ReadAllTipoLinee<TipoLinea>(fromIndex, toIndex, result, out count, connectionString);
		}

		/// <summary>
		/// Appends a page of rows to result (created when null) and sets count to the total
		/// reported in PNUM_COUNT, which is independent of how many rows the page held.
		/// </summary>
		public IList<TItem> ReadAllTipoLinee<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : TipoLinea, new()
		{
			//inizializza la stored procedure da eseguire
			OracleCommand cmd = new OracleCommand("PCK_TPLI_R_ODP_GEN.SPC_R_TPLI");
			cmd.CommandType = CommandType.StoredProcedure;
	
			//PNUM_FROM_INDEX Number Input
			OracleParameter param = new OracleParameter("PNUM_FROM_INDEX", OracleDbType.Decimal);
			// Without a value the parameter is sent as NULL, leaving the lower bound to the
			// procedure.
			if (fromIndex.HasValue)
			{
				param.Value = fromIndex.Value;
			}
			cmd.Parameters.Add(param);
	
			//PNUM_TO_INDEX Number Input
			param = new OracleParameter("PNUM_TO_INDEX", OracleDbType.Decimal);
			// Same rule for the upper bound: a null toIndex is passed as NULL.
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
				// Items are appended; a list supplied by the caller is not cleared first.
				result = new List<TItem>();
			}

			// Remains 0 when the call fails and the policy swallows the exception, while any rows
			// already appended stay in result.
			long lCount = 0;
			try
			{
				using (TransactionScope scopedTrx = TransactionScopeFactory.Create())
				{
					using (OracleConnection conn = GetConnection(connectionString))
					{
						cmd.Connection = conn;
						ConnectionProcessorConfigurationSection.Open(conn);

						//esegue la stored SPC_R_TPLI
						using (OracleDataReader reader = cmd.ExecuteReader())
						{
							//carica gli indici delle colonne
							int idxCodice = reader.GetOrdinal("TPLI_CODICE");
							int idxDenominazioneDe = reader.GetOrdinal("TPLI_DENOMINAZIONE_DE");
							int idxDenominazioneIt = reader.GetOrdinal("TPLI_DENOMINAZIONE_IT");
							int idxId = reader.GetOrdinal("TPLI_ID");
							int idxRecordVer = reader.GetOrdinal("TPLI_RECORD_VER");
							
							//per tutti i record del reader di output
							while(reader.Read())
							{
								//inizializza l'oggetto TipoLinea
								TItem item = new TItem();
								item.SetCodiceWithoutStatusChange(reader.GetString(idxCodice));
								item.SetDenominazioneDeWithoutStatusChange(reader.GetString(idxDenominazioneDe));
								item.SetDenominazioneItWithoutStatusChange(reader.GetString(idxDenominazioneIt));
								item.SetIdWithoutStatusChange(reader.GetInt64(idxId));
								item.SetRecordVerWithoutStatusChange(reader.GetInt32(idxRecordVer));
								item.Status = EntityStatus.Loaded;
								result.Add(item);
							}
							
							//chiude il reader
							reader.Close();
							conn.Close();
						}
						// PNUM_COUNT is read only after the cursor is consumed; a NULL output
						// value makes this conversion throw.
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

		public IList<TipoLinea> ReadTipoLineeByFilter(string codice, long? fromIndex, long? toIndex, IList<TipoLinea> result, out long count, ConnectionString connectionString)
		{
			return ReadTipoLineeByFilter<TipoLinea>(codice, fromIndex, toIndex, result, out count, connectionString);
		}

		/// <summary>
		/// Same paging contract as ReadAllTipoLinee, with the rows and the count restricted by
		/// codice.
		/// </summary>
		public IList<TItem> ReadTipoLineeByFilter<TItem>(string codice, long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : TipoLinea, new()
		{
			//inizializza la stored procedure da eseguire
			OracleCommand cmd = new OracleCommand("PCK_TPLI_R_ODP_GEN.SPC_RF_TPLI");
			cmd.CommandType = CommandType.StoredProcedure;
	
			//PVAR_CODICE Varchar2 Input
			OracleParameter param = new OracleParameter("PVAR_CODICE", OracleDbType.Varchar2);
			// A null codice is assigned as-is to the Varchar2 parameter; how the procedure treats
			// it is up to the procedure.
			param.Value = codice;
			cmd.Parameters.Add(param);

			//PNUM_FROM_INDEX Number Input
			param = new OracleParameter("PNUM_FROM_INDEX", OracleDbType.Decimal);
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
				result = new List<TItem>();
			}

			long lCount = 0;
			try
			{
				using (TransactionScope scopedTrx = TransactionScopeFactory.Create())
				{
					using (OracleConnection conn = GetConnection(connectionString))
					{
						cmd.Connection = conn;
						ConnectionProcessorConfigurationSection.Open(conn);

						//esegue la stored SPC_RF_TPLI
						using (OracleDataReader reader = cmd.ExecuteReader())
						{
							//carica gli indici delle colonne
							int idxCodice = reader.GetOrdinal("TPLI_CODICE");
							int idxDenominazioneDe = reader.GetOrdinal("TPLI_DENOMINAZIONE_DE");
							int idxDenominazioneIt = reader.GetOrdinal("TPLI_DENOMINAZIONE_IT");
							int idxId = reader.GetOrdinal("TPLI_ID");
							int idxRecordVer = reader.GetOrdinal("TPLI_RECORD_VER");
							
							//per tutti i record del reader di output
							while(reader.Read())
							{
								//inizializza l'oggetto TipoLinea
								TItem item = new TItem();
								item.SetCodiceWithoutStatusChange(reader.GetString(idxCodice));
								item.SetDenominazioneDeWithoutStatusChange(reader.GetString(idxDenominazioneDe));
								item.SetDenominazioneItWithoutStatusChange(reader.GetString(idxDenominazioneIt));
								item.SetIdWithoutStatusChange(reader.GetInt64(idxId));
								item.SetRecordVerWithoutStatusChange(reader.GetInt32(idxRecordVer));
								item.Status = EntityStatus.Loaded;
								result.Add(item);
							}
							
							//chiude il reader
							reader.Close();
							conn.Close();
						}
						// The total counts matching rows, not just the ones returned in this page.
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
		/// True when PNUM_COUNT is above zero; a swallowed error also yields false, so false alone
		/// does not prove absence.
		/// </summary>
		public bool ExistsTipoLinea(long id, ConnectionString connectionString)
		{
			//inizializza la stored procedure da eseguire
			OracleCommand cmd = new OracleCommand("PCK_TPLI_W_ODP_GEN.SPC_E_TPLI");
			cmd.CommandType = CommandType.StoredProcedure;
	
			//PNUM_TPLI_ID Number Input
			OracleParameter param = new OracleParameter("PNUM_TPLI_ID", OracleDbType.Decimal);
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
						
						// The output parameter keeps its value after the connection is closed, so
						// it can be read here.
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
