#region Using Directives

using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Text;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;
using Beldetor.Base.DataAccess;
using Beldetor.PGEO.DataAccessInterface;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.Base.Entities;
using Beldetor.Base.ExceptionHandling;
using Beldetor.Base.DataAccess.Exceptions;
using System.Transactions;
using Beldetor.Base.Utils;

#endregion

namespace Beldetor.PGEO.DataAccess.ODP
{
	
	/// <summary>
	/// Data Access Object per la gestione delle operazioni sulla tabella REDDITO_CATASTALI.
	/// </summary>
	public class ReddDAO: IReddDAO, IDataAccess
	{
		#region Public Functions

		/// <summary>
		/// Metodo per ottenere il <i>RedditoCatastale</i> relativo all'id passato.
		/// </summary>
		/// <param name="id">Il valore che identifica il <i>RedditoCatastale</i> da cercare.</param>
		/// <param name="connectionString">Identifica la stringa di connessione da utilizzare per accedere al database.</param>
		/// <returns>Un'istanza di <i>RedditoCatastale</i> se l'id è stato trovato, altrimenti <i>null</i>.</returns>
		public RedditoCatastale ReadRedditoCatastaleById(Int64 id, ConnectionString connectionString)
		{
			// The non-generic overload materialises plain RedditoCatastale instances.
			return ReadRedditoCatastaleById<RedditoCatastale>(id, connectionString);
		}

		/// <summary>
		/// Metodo per ottenere il <i>RedditoCatastale</i> relativo all'id passato di tipo TItem.
		/// </summary>
		/// <param name="id">Il valore che identifica il <i>RedditoCatastale</i> da cercare.</param>
		/// <param name="connectionString">Identifica la stringa di connessione da utilizzare per accedere al database.</param>
		/// <returns>Un'istanza di <i>RedditoCatastale</i> se l'id è stato trovato, altrimenti <i>null</i>.</returns>
		public TItem ReadRedditoCatastaleById<TItem>(Int64 id, ConnectionString connectionString) where TItem : RedditoCatastale, new()
		{

			// creazione del comando per la stored
			OracleCommand cmd = new OracleCommand("PCK_REDD_R_ODP_GEN.SPC_R_REDD_BYID");
			// ODP.NET binds parameters by position unless BindByName is set. The order of the
			// Parameters.Add calls below must therefore match the parameter order of the stored
			// procedure.
			cmd.CommandType = CommandType.StoredProcedure;

			// associa il parametro numerico
			OracleParameter param = new OracleParameter("PNUM_REDD_ID", OracleDbType.Int64);
			param.Value = id;
			cmd.Parameters.Add(param);

			// associa il parametro di output per la ref cursor
			param = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
			// The output ref cursor is what ExecuteReader opens as the result set. Without this
			// parameter the reader would have no rows to read.
			param.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(param);

			// Debug SQL DbCommand
			DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");

			// Inizializza a null prima del try-catch.
			TItem item = null;
			// Gestione transazionale dell'operazione.
			try
			{
				using (TransactionScope scope = TransactionScopeFactory.Create())
				{
					using (OracleConnection cn = GetConnection(connectionString))
					{
						// assegna la connessione al comando
						cmd.Connection = cn;

						// The connection is opened through the configuration section, not cn.Open.
						// This is done inside the scope so the connection can enlist in the
						// ambient transaction.
						Beldetor.Base.DataAccess.Configuration.ConnectionProcessorConfigurationSection.Open(cn);

						// apre il data reader
						using (OracleDataReader reader = cmd.ExecuteReader())
						{
							// valori degli ordinali
							int redd_classeOrdinal = reader.GetOrdinal("REDD_CLASSE");
							// Ordinals are resolved once before the loop. A column missing from
							// the cursor fails here, even when no rows come back.
							int redd_codice_distretto_estimoOrdinal = reader.GetOrdinal("REDD_CODICE_DISTRETTO_ESTIMO");
							int redd_colt_idOrdinal = reader.GetOrdinal("REDD_COLT_ID");
							int redd_idOrdinal = reader.GetOrdinal("REDD_ID");
							int redd_record_verOrdinal = reader.GetOrdinal("REDD_RECORD_VER");
							int redd_redditO_agrarioOrdinal = reader.GetOrdinal("REDD_REDDITO_AGRARIO");
							int redd_redditO_dominicaleOrdinal = reader.GetOrdinal("REDD_REDDITO_DOMINICALE");

							// iterazione su ogni record
							// check per il MoveNext() fatto internamente dal while
							// che serve per sollevare un'eccezione se in presenza
							// di piu' di un risultato.
							bool moveNextCheck = true;
							while (reader.Read())
							{
								// The first row clears the flag, so a second row raises
								// ResultSetExceedsExpectedSizeException before a second item is
								// built. The exception then goes to the exception policy like any
								// other failure.
								if (!moveNextCheck) { throw new ResultSetExceedsExpectedSizeException(); }
								moveNextCheck = false;

								// lettura di ogni record del result set
								item = new TItem();
								item.SetClasseWithoutStatusChange(reader.GetString(redd_classeOrdinal));
								item.SetCodiceDistrettoEstimoWithoutStatusChange(reader.GetInt32(redd_codice_distretto_estimoOrdinal));
								item.SetColtIdWithoutStatusChange(reader.GetInt64(redd_colt_idOrdinal));
								item.SetIdWithoutStatusChange(reader.GetInt64(redd_idOrdinal));
								// REDD_RECORD_VER is read as a 32-bit value and widened to long. A
								// value that does not fit in Int32 fails at this read.
								item.SetRecordVerWithoutStatusChange((long)reader.GetInt32(redd_record_verOrdinal));
								// IsDBNull is checked first, so a NULL income becomes a null
								// decimal instead of reaching GetOracleDecimal(...).Value.
								item.SetRedditoAgrarioWithoutStatusChange(reader.IsDBNull(redd_redditO_agrarioOrdinal) ? null : (System.Nullable<System.Decimal>)reader.GetOracleDecimal(redd_redditO_agrarioOrdinal).Value);
								item.SetRedditoDominicaleWithoutStatusChange(reader.IsDBNull(redd_redditO_dominicaleOrdinal) ? null : (System.Nullable<System.Decimal>)reader.GetOracleDecimal(redd_redditO_dominicaleOrdinal).Value);

								// The setters above leave the status alone, so a freshly loaded
								// record is marked Unmodified only once all fields are set.
								item.Status = EntityStatus.Unmodified;

							}

							// chiude il data reader
							reader.Close();

						}

						// The connection is closed explicitly before Complete. The using block
						// would also dispose it on any exit path.
						cn.Close();
					}

					// Complete is reached only when every step above succeeded. On an exception
					// the scope is disposed without completing.
					scope.Complete();
				}

			}
			catch (Exception ex)
			{

				// Se l'eccezione è da sollevare, allora notifica il chiamante.
				if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess")) throw;
			}

			// restituisce il risultato dell'operazione
			return item;
		}

		/// <summary>
		/// Metodo per ottenere l'elenco dei <i>RedditoCatastale</i> presenti sul database.
		/// </summary>
		/// <param name="fromIndex">Utilizzato insieme a <i>toIndex</i> per specificare il range dei dati da restituire.</param>
		/// <param name="toIndex">Utilizzato insieme a <i>fromIndex</i> per specificare il range dei dati da restituire.</param>
		/// <param name="result">Lista in cui caricare i risultati.</param>
		/// <param name="count">Il numero totale di <i>RedditoCatastale</i> presenti a database per la query.</param>
		/// <param name="connectionString">Identifica la stringa di connessione da utilizzare per accedere al database.</param>
		/// <returns>Una lista di <i>RedditoCatastale</i>, eventualmente vuota se non è stato trovato neanche un elemento. Eventualmente caricata nel parametro <i>result</i> se non è <i>null</i>.</returns>
		public IList<RedditoCatastale> ReadAllRedditiCatastali(Int64? fromIndex, Int64? toIndex, IList<RedditoCatastale> result, out Int64 count, ConnectionString connectionString)
		{
			// The non-generic overload materialises plain RedditoCatastale instances.
			return ReadAllRedditiCatastali<RedditoCatastale>(fromIndex, toIndex, result, out count, connectionString);
		}

		/// <summary>
		/// Metodo per ottenere l'elenco dei <i>RedditoCatastale</i> presenti sul database di tipo TItem.
		/// </summary>
		/// <param name="fromIndex">Utilizzato insieme a <i>toIndex</i> per specificare il range dei dati da restituire.</param>
		/// <param name="toIndex">Utilizzato insieme a <i>fromIndex</i> per specificare il range dei dati da restituire.</param>
		/// <param name="result">Lista in cui caricare i risultati.</param>
		/// <param name="count">Il numero totale di <i>RedditoCatastale</i> presenti a database per la query.</param>
		/// <param name="connectionString">Identifica la stringa di connessione da utilizzare per accedere al database.</param>
		/// <returns>Una lista di <i>RedditoCatastale</i>, eventualmente vuota se non è stato trovato neanche un elemento. Eventualmente caricata nel parametro <i>result</i> se non è <i>null</i>.</returns>
		public IList<TItem> ReadAllRedditiCatastali<TItem>(Int64? fromIndex, Int64? toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : RedditoCatastale, new()
		{
			// creazione del comando per la stored
			OracleCommand cmd = new OracleCommand("PCK_REDD_R_ODP_GEN.SPC_R_REDD");
			cmd.CommandType = CommandType.StoredProcedure;

			// associa il parametro numerico
			OracleParameter param = new OracleParameter("PNUM_FROM_INDEX", OracleDbType.Int64);

			// A null bound is not assigned, so the parameter goes to the procedure without a
			// value. How that is read as an open range is left to the procedure.
			if (fromIndex.HasValue)
				param.Value = fromIndex.Value;
			cmd.Parameters.Add(param);

			// associa il parametro numerico
			param = new OracleParameter("PNUM_TO_INDEX", OracleDbType.Int64);

			// A null bound is not assigned, so the parameter goes to the procedure without a
			// value.
			if (toIndex.HasValue)
				param.Value = toIndex.Value;
			cmd.Parameters.Add(param);

			// associa il parametro di out
			param = new OracleParameter("PNUM_COUNT", OracleDbType.Int64);
			param.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(param);
			// A reference to the count parameter is kept so its value can be read after the reader
			// has consumed the cursor.
			OracleParameter countParam = param;

			// associa il parametro di output per la ref cursor
			param = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
			param.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(param);

			// Debug SQL DbCommand
			DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");

			// Gestioe inizializzazione del risultato:
			if (result == null) result = new List<TItem>();

			// The count starts at 0 so the out parameter has a value even if the policy swallows
			// an exception.
			Int64 countValue = 0;

			// Gestione transazionale dell'operazione.
			try
			{
				// Each call runs in its own scope from TransactionScopeFactory. A caller's ambient
				// transaction, if any, is subject to the factory's settings.
				using (TransactionScope scope = TransactionScopeFactory.Create())
				{
					// The using block disposes the connection even when the reader or the output
					// read throws.
					using (OracleConnection cn = GetConnection(connectionString))
					{
						// assegna la connessione al comando
						cmd.Connection = cn;

						Beldetor.Base.DataAccess.Configuration.ConnectionProcessorConfigurationSection.Open(cn);

						// apre il data reader
						using (OracleDataReader reader = cmd.ExecuteReader())
						{
							// valori degli ordinali
							int redd_classeOrdinal = reader.GetOrdinal("REDD_CLASSE");
							int redd_codice_distretto_estimoOrdinal = reader.GetOrdinal("REDD_CODICE_DISTRETTO_ESTIMO");
							int redd_colt_idOrdinal = reader.GetOrdinal("REDD_COLT_ID");
							int redd_idOrdinal = reader.GetOrdinal("REDD_ID");
							int redd_record_verOrdinal = reader.GetOrdinal("REDD_RECORD_VER");
							int redd_redditO_agrarioOrdinal = reader.GetOrdinal("REDD_REDDITO_AGRARIO");
							int redd_redditO_dominicaleOrdinal = reader.GetOrdinal("REDD_REDDITO_DOMINICALE");

							// iterazione su ogni record
							while (reader.Read())
							{
								// lettura di ogni record del result set
								TItem item = new TItem();
								item.SetClasseWithoutStatusChange(reader.GetString(redd_classeOrdinal));
								item.SetCodiceDistrettoEstimoWithoutStatusChange(reader.GetInt32(redd_codice_distretto_estimoOrdinal));
								item.SetColtIdWithoutStatusChange(reader.GetInt64(redd_colt_idOrdinal));
								item.SetIdWithoutStatusChange(reader.GetInt64(redd_idOrdinal));
								item.SetRecordVerWithoutStatusChange((long)reader.GetInt32(redd_record_verOrdinal));
								item.SetRedditoAgrarioWithoutStatusChange(reader.IsDBNull(redd_redditO_agrarioOrdinal) ? null : (System.Nullable<System.Decimal>)reader.GetOracleDecimal(redd_redditO_agrarioOrdinal).Value);
								item.SetRedditoDominicaleWithoutStatusChange(reader.IsDBNull(redd_redditO_dominicaleOrdinal) ? null : (System.Nullable<System.Decimal>)reader.GetOracleDecimal(redd_redditO_dominicaleOrdinal).Value);

								item.Status = EntityStatus.Unmodified;

								// aggiunge alla lista dei risultati
								result.Add(item);

							}

							// chiude il data reader
							reader.Close();

						}

						// ODP.NET returns the output number as OracleDecimal, so it is cast to
						// OracleDecimal and then narrowed to Int64. It is read after the cursor
						// has been drained and before the connection is closed. It holds the total
						// for the query, not the number of rows in the page.
						countValue = (Int64)((OracleDecimal)countParam.Value).Value;

						cn.Close();
					}

					scope.Complete();
				}

			}
			catch (Exception ex)
			{

				// Se l'eccezione è da sollevare, allora notifica il chiamante.
				if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess")) throw;
			}

			// count is assigned outside the try, so it is always set, to 0 when the call failed
			// and the error was swallowed.
			count = countValue;

			// restituisce il risultato dell'operazione
			return result;
		}

		/// <summary>
		/// Metodo per ottenere l'elenco dei <i>RedditoCatastale</i> presenti sul database utilizzando filtri di ricerca.
		/// </summary>
		/// <param name="classe">Filtro per ottenere i risultati in cui il campo in questione è uguale a quello specificato.</param>
		/// <param name="codiceDistrettoEstimo">Filtro per ottenere i risultati in cui il campo in questione è uguale a quello specificato.</param>
		/// <param name="coltureId">Filtro per ottenere i risultati in cui il campo in questione è uguale a quello specificato.</param>
		/// <param name="fromIndex">Utilizzato insieme a <i>toIndex</i> per specificare il range dei dati da restituire.</param>
		/// <param name="toIndex">Utilizzato insieme a <i>fromIndex</i> per specificare il range dei dati da restituire.</param>
		/// <param name="result">Lista in cui caricare i risultati.</param>
		/// <param name="count">Il numero totale di <i>RedditoCatastale</i> presenti a database per la query.</param>
		/// <param name="connectionString">Identifica la stringa di connessione da utilizzare per accedere al database.</param>
		/// <returns>Una lista di <i>RedditoCatastale</i>, eventualmente vuota se non è stato trovato neanche un elemento. Eventualmente caricata nel parametro <i>result</i> se non è <i>null</i>.</returns>
		public IList<RedditoCatastale> ReadRedditiCatastaliByFilter(string classe, int? codiceDistrettoEstimo, Int64? coltureId, Int64? fromIndex, Int64? toIndex, IList<RedditoCatastale> result, out Int64 count, ConnectionString connectionString)
		{
			// The non-generic overload materialises plain RedditoCatastale instances.
			return ReadRedditiCatastaliByFilter<RedditoCatastale>(classe, codiceDistrettoEstimo, coltureId, fromIndex, toIndex, result, out count, connectionString);
		}

		/// <summary>
		/// Metodo per ottenere l'elenco dei <i>RedditoCatastale</i> presenti sul database utilizzando filtri di ricerca di tipo TItem.
		/// </summary>
		/// <param name="classe">Filtro per ottenere i risultati in cui il campo in questione è uguale a quello specificato.</param>
		/// <param name="codiceDistrettoEstimo">Filtro per ottenere i risultati in cui il campo in questione è uguale a quello specificato.</param>
		/// <param name="coltureId">Filtro per ottenere i risultati in cui il campo in questione è uguale a quello specificato.</param>
		/// <param name="fromIndex">Utilizzato insieme a <i>toIndex</i> per specificare il range dei dati da restituire.</param>
		/// <param name="toIndex">Utilizzato insieme a <i>fromIndex</i> per specificare il range dei dati da restituire.</param>
		/// <param name="result">Lista in cui caricare i risultati.</param>
		/// <param name="count">Il numero totale di <i>RedditoCatastale</i> presenti a database per la query.</param>
		/// <param name="connectionString">Identifica la stringa di connessione da utilizzare per accedere al database.</param>
		/// <returns>Una lista di <i>RedditoCatastale</i>, eventualmente vuota se non è stato trovato neanche un elemento. Eventualmente caricata nel parametro <i>result</i> se non è <i>null</i>.</returns>
		public IList<TItem> ReadRedditiCatastaliByFilter<TItem>(string classe, int? codiceDistrettoEstimo, Int64? coltureId, Int64? fromIndex, Int64? toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : RedditoCatastale, new()
		{
			// creazione del comando per la stored
			OracleCommand cmd = new OracleCommand("PCK_REDD_R_ODP_GEN.SPC_RF_REDD");
			cmd.CommandType = CommandType.StoredProcedure;

			// associa il parametro di input
			OracleParameter param = new OracleParameter("PVAR_CLASSE", OracleDbType.Varchar2);
			// A null classe is passed as is, so filtering on a missing value is decided by the
			// procedure.
			param.Value = classe;
			cmd.Parameters.Add(param);

			// associa il parametro di input
			param = new OracleParameter("PVAR_CODICE", OracleDbType.Int64);
			// The nullable values are assigned directly, so an absent filter reaches the procedure
			// as null and not as 0.
			param.Value = codiceDistrettoEstimo;
			cmd.Parameters.Add(param);

			// associa il parametro di input
			param = new OracleParameter("PVAR_COLT_ID", OracleDbType.Int64);
			param.Value = coltureId;
			cmd.Parameters.Add(param);

			// associa il parametro numerico
			param = new OracleParameter("PNUM_FROM_INDEX", OracleDbType.Int64);

			if (fromIndex.HasValue)
				param.Value = fromIndex.Value;
			cmd.Parameters.Add(param);

			// associa il parametro numerico
			param = new OracleParameter("PNUM_TO_INDEX", OracleDbType.Int64);

			// A null upper bound is not assigned, so it reaches the procedure without a value.
			if (toIndex.HasValue)
				param.Value = toIndex.Value;
			cmd.Parameters.Add(param);

			// associa il parametro di out
			param = new OracleParameter("PNUM_COUNT", OracleDbType.Int64);
			param.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(param);
			// A reference to the count parameter is kept for reading once the rows have been
			// loaded.
			OracleParameter countParam = param;

			// associa il parametro di output per la ref cursor
			param = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
			param.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(param);

			// Debug SQL DbCommand
			DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");

			// Gestioe inizializzazione del risultato:
			if (result == null) result = new List<TItem>();

			Int64 countValue = 0;

			// Gestione transazionale dell'operazione.
			try
			{
				// As in the other reads, the work runs in a scope that completes only on success.
				using (TransactionScope scope = TransactionScopeFactory.Create())
				{
					using (OracleConnection cn = GetConnection(connectionString))
					{
						// assegna la connessione al comando
						cmd.Connection = cn;

						Beldetor.Base.DataAccess.Configuration.ConnectionProcessorConfigurationSection.Open(cn);

						// apre il data reader
						using (OracleDataReader reader = cmd.ExecuteReader())
						{
							// valori degli ordinali
							int redd_classeOrdinal = reader.GetOrdinal("REDD_CLASSE");
							int redd_codice_distretto_estimoOrdinal = reader.GetOrdinal("REDD_CODICE_DISTRETTO_ESTIMO");
							int redd_colt_idOrdinal = reader.GetOrdinal("REDD_COLT_ID");
							int redd_idOrdinal = reader.GetOrdinal("REDD_ID");
							int redd_record_verOrdinal = reader.GetOrdinal("REDD_RECORD_VER");
							int redd_redditO_agrarioOrdinal = reader.GetOrdinal("REDD_REDDITO_AGRARIO");
							int redd_redditO_dominicaleOrdinal = reader.GetOrdinal("REDD_REDDITO_DOMINICALE");

							// iterazione su ogni record
							while (reader.Read())
							{
								// lettura di ogni record del result set
								TItem item = new TItem();
								item.SetClasseWithoutStatusChange(reader.GetString(redd_classeOrdinal));
								item.SetCodiceDistrettoEstimoWithoutStatusChange(reader.GetInt32(redd_codice_distretto_estimoOrdinal));
								item.SetColtIdWithoutStatusChange(reader.GetInt64(redd_colt_idOrdinal));
								item.SetIdWithoutStatusChange(reader.GetInt64(redd_idOrdinal));
								item.SetRecordVerWithoutStatusChange((long)reader.GetInt32(redd_record_verOrdinal));
								item.SetRedditoAgrarioWithoutStatusChange(reader.IsDBNull(redd_redditO_agrarioOrdinal) ? null : (System.Nullable<System.Decimal>)reader.GetOracleDecimal(redd_redditO_agrarioOrdinal).Value);
								item.SetRedditoDominicaleWithoutStatusChange(reader.IsDBNull(redd_redditO_dominicaleOrdinal) ? null : (System.Nullable<System.Decimal>)reader.GetOracleDecimal(redd_redditO_dominicaleOrdinal).Value);

								item.Status = EntityStatus.Unmodified;

								// aggiunge alla lista dei risultati
								result.Add(item);

							}

							// chiude il data reader
							reader.Close();

						}

						// The total matching the filters is read after the reader has closed, cast
						// from OracleDecimal.
						countValue = (Int64)((OracleDecimal)countParam.Value).Value;

						cn.Close();
					}

					scope.Complete();
				}

			}
			catch (Exception ex)
			{

				// Se l'eccezione è da sollevare, allora notifica il chiamante.
				if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess")) throw;
			}

			// count is set outside the try, so it is 0 when the call failed and the policy did not
			// rethrow.
			count = countValue;

			// restituisce il risultato dell'operazione
			return result;
		}

		/// <summary>
		/// Metodo per verificare se un <i>RedditoCatastale</i> è presente a database.
		/// </summary>
		/// <param name="id">Il valore che identifica il <i>RedditoCatastale</i> da cercare.</param>
		/// <param name="connectionString">Identifica la stringa di connessione da utilizzare per accedere al database.</param>
		/// <returns>Un boolean che indica se l'<i>RedditoCatastale</i> identificato dall'id esiste a database.</returns>
		public bool ExistsRedditoCatastale(Int64 id, ConnectionString connectionString)
		{
			// creazione del comando per la stored
			OracleCommand cmd = new OracleCommand("PCK_REDD_W_ODP_GEN.SPC_E_REDD");
			cmd.CommandType = CommandType.StoredProcedure;

			// associa il parametro numerico
			OracleParameter param = new OracleParameter("PNUM_REDD_ID", OracleDbType.Int64);
			// The id is bound by position, first, ahead of the count output.
			param.Value = id;
			cmd.Parameters.Add(param);

			// associa il parametro di out
			param = new OracleParameter("PNUM_COUNT", OracleDbType.Int64);
			param.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(param);

			// Debug SQL DbCommand
			DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");

			// Inizializza a false prima del try-catch.
			bool retVal = false;
			// Gestione transazionale dell'operazione.
			try
			{
				// The existence check runs in its own scope too, so its exceptions follow the same
				// policy.
				using (TransactionScope scope = TransactionScopeFactory.Create())
				{
					using (OracleConnection cn = GetConnection(connectionString))
					{
						// assegna la connessione al comando
						cmd.Connection = cn;

						Beldetor.Base.DataAccess.Configuration.ConnectionProcessorConfigurationSection.Open(cn);

						// esegue il comando
						cmd.ExecuteNonQuery();

						// The connection is closed before the result is read. Only the output
						// parameter is needed, and it does not depend on the open connection.
						cn.Close();

						// Output parameter values stay on the command after the connection is
						// closed. Any count above zero means the record exists: a count of 2 still
						// yields true.
						retVal = ((OracleDecimal)cmd.Parameters["PNUM_COUNT"].Value).Value > 0;
					}
					// Complete is reached only after the output has been read without error.
					scope.Complete();
				}

			}
			catch (Exception ex)
			{

				// Se l'eccezione è da sollevare, allora notifica il chiamante.
				if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess")) throw;
			}

			// restituisce il risultato dell'operazione
			return retVal;
		}

		#endregion

		#region Private Methods
		/// <summary>
		/// Metodo che restituisce la connessione utilizzando il provider per specifico per Oracle.
		/// </summary>
		/// <param name="connectionString">Identifica la stringa di connessione da utilizzare per accedere al database.</param>
		private OracleConnection GetConnection(ConnectionString connectionString)
		{

			// The configuration entry name is the connection string name with "Oracle" appended.
			// For example, a value whose ToString is "Main" looks up the entry "MainOracle".
			string finalConnectionStringName = connectionString.ToString() + "Oracle";
			// The indexer returns null for an unknown name, so a missing entry fails at
			// .ConnectionString before the check below.
			string connStr = ConfigurationManager.ConnectionStrings[finalConnectionStringName].ConnectionString;
			// The configured string is passed through AuthConnectionString before use, and its
			// result is what the connection receives.
			string connection = Beldetor.PGEO.Transversal.AuthConnectionString.GetConnectionString(connStr);

			// Gets the connection.
			if (String.IsNullOrEmpty(connection))
				throw new Base.Configuration.Exceptions.BeldetorConfigurationException(String.Format("No connection string '{0}' found in .config file!", finalConnectionStringName));

			// The connection is returned unopened. Callers open it inside their transaction scope
			// and dispose it through using.
			return new OracleConnection(connection);
		}
		#endregion
	}
}
