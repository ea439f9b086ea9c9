/*
 * Reads "Colture" rows from Oracle stored procedures by id, as a paged list, or filtered by tipo
 * particella and flag redditi with paging, and checks whether an id exists. Every public method
 * follows one path: build an OracleCommand with parameters in the procedure's order, log it, open
 * a connection from GetConnection inside a TransactionScope, run the procedure, then map cursor
 * rows or read an output count. Each non-generic method forwards to a generic one constrained to
 * Colture subclasses with a parameterless constructor. Of the six mapped columns only
 * COLT_TIPO_PARTICELLA is allowed to be NULL. Errors go to BeldetorExceptionPolicy under
 * "DataAccess", which decides whether they are rethrown or the partial result is returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Transactions;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;
using Beldetor.Base.Configuration;
using Beldetor.Base.Configuration.Exceptions;
using Beldetor.Base.DataAccess;
using Beldetor.Base.DataAccess.Configuration;
using Beldetor.Base.DataAccess.Exceptions;
using Beldetor.Base.Entities;
using Beldetor.Base.ExceptionHandling;
using Beldetor.PGEO.DataAccessInterface;
using Beldetor.PGEO.Transversal;
using Beldetor.Base.Utils;
using System.Configuration;

namespace Beldetor.PGEO.DataAccess.ODP
{
	/// <summary>
	/// Holds no state; every call builds its own command, connection and transaction scope, so
	/// instances can be shared.
	/// </summary>
	[System.CLSCompliant(false)]
	public class ColtDAO : IColtDAO, IDataAccess {

		/// <summary>
		/// Looks up the entry named after the enum value plus "Oracle", passes it through
		/// AuthConnectionString, and throws BeldetorConfigurationException when the entry is
		/// missing or the result is empty.
		/// </summary>
		private OracleConnection GetConnection(ConnectionString connectionString) {
			string connectionStringName = connectionString.ToString() + "Oracle";
			ConnectionStringSettings connectionStringSettings = ConfigurationManager.ConnectionStrings[connectionStringName];
			string connectionStringColtValue = connectionStringSettings == null ? null : AuthConnectionString.GetConnectionString(connectionStringSettings.ConnectionString);
			if (string.IsNullOrEmpty(connectionStringColtValue)) {
				throw new BeldetorConfigurationException(string.Format("No connection string '{0}' found in .config file!", connectionStringName));
			}
			// A new unopened connection per call; the caller opens it through
			// ConnectionProcessorConfigurationSection.Open and disposes it.
			return new OracleConnection(connectionStringColtValue);
		}

		// -- Operazioni di lettura ------------------------------------------------------


		#region ReadColtureById

		#region ReadColtureById obbligatorio

		public Beldetor.PGEO.Entities.Colture ReadColtureById(long id, ConnectionString connectionString) {
			return ReadColtureById<Beldetor.PGEO.Entities.Colture>(id, connectionString);
		}

		#endregion

		#region ReadColtureById polimorfica

		public TItem ReadColtureById<TItem>(long id, ConnectionString connectionString) where TItem : Beldetor.PGEO.Entities.Colture, new() {
			// Parameters bind by position unless BindByName is set, so the id must be added before
			// the cursor.
			OracleCommand cmd = new OracleCommand("PCK_COLT_R_ODP_GEN." + "SPC_R_COLT_BYID");
			cmd.CommandType = CommandType.StoredProcedure;
			OracleParameter param = new OracleParameter("PNUM_COLT_ID", OracleDbType.Long);
			param.Value = id;
			cmd.Parameters.Add(param);
			param = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
			param.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(param);

			DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");

			// Left null when no row matches, or when a failure is swallowed before any row is
			// mapped.
			TItem item = null;
			try {
				using (TransactionScope scope = TransactionScopeFactory.Create()) {
					using (OracleConnection conn = GetConnection(connectionString)) {
						cmd.Connection = conn;
						ConnectionProcessorConfigurationSection.Open(conn);

						using (OracleDataReader dr = cmd.ExecuteReader()) {
							// Ordinals are resolved before reading, so a missing column fails
							// before any entity is built.
							int col0 = dr.GetOrdinal("COLT_DENOMINAZIONE_DE");
							int col1 = dr.GetOrdinal("COLT_DENOMINAZIONE_IT");
							int col2 = dr.GetOrdinal("COLT_FLAG_REDDITI");
							int col3 = dr.GetOrdinal("COLT_ID");
							int col4 = dr.GetOrdinal("COLT_RECORD_VER");
							int col5 = dr.GetOrdinal("COLT_TIPO_PARTICELLA");
							// The first row sets this flag and a second row throws, which limits a
							// lookup by id to at most one entity.
							bool expectedSizeExceeded = false;
							while (dr.Read()) {
								if (expectedSizeExceeded) {
									throw new ResultSetExceedsExpectedSizeException();
								}
								expectedSizeExceeded = true;
								item = new TItem();
								// GetString throws on NULL, so both names and the flag must be
								// non-null in each row.
								item.DenominazioneDe = dr.GetString(col0);
								item.DenominazioneIt = dr.GetString(col1);
								item.FlagRedditi = dr.GetString(col2);
								item.Id = dr.GetInt64(col3);
								// The version is read as a 32-bit integer and widened, so values
								// beyond int range fail in GetInt32.
								item.RecordVer = (long)dr.GetInt32(col4);
								// The one nullable column; a NULL becomes a null string instead of
								// throwing.
								item.TipoParticella = dr.IsDBNull(col5) ? null : dr.GetString(col5);
								// Assigned after the property setters, so whatever status they
								// leave behind is overwritten and the entity comes back
								// Persistent.
								item.Status = EntityStatus.Persistent;
							}
							dr.Close();
							conn.Close();
						}
					}
					// Skipped when anything above throws, so the scope is disposed without
					// completing.
					scope.Complete();
				}
			}
			catch (Exception ex) {
				// When the policy returns false, item is returned as is: null, or the first row's
				// entity if a second row caused the throw.
				if(BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
					throw;
			}
			return item;
		}

		#endregion

		#endregion

		#region ReadAllColtures

		#region ReadAllColtures obbligatorio

		public IList<Beldetor.PGEO.Entities.Colture> ReadAllColtures(
			long? fromIndex,
			long? toIndex,
			IList<Beldetor.PGEO.Entities.Colture> result,
			out long count,
			ConnectionString connectionString) {


			return ReadAllColtures<Beldetor.PGEO.Entities.Colture>(
				fromIndex,
				toIndex,
				result,
				out count,
				connectionString);
		}

		#endregion

		#region ReadAllColtures polimorfica

		public IList<TItem> ReadAllColtures<TItem>(
			long? fromIndex,
			long? toIndex,
			IList<TItem> result,
			out long count,
			ConnectionString connectionString) where TItem : Beldetor.PGEO.Entities.Colture, new() {
			OracleCommand cmd = new OracleCommand("PCK_COLT_R_ODP_GEN." + "SPC_R_COLT");
			cmd.CommandType = CommandType.StoredProcedure;

			OracleParameter param = new OracleParameter("PNUM_FROM_INDEX", OracleDbType.Long);
			// A null bound leaves the parameter without a value, so the procedure applies its own
			// meaning to an open range.
			if (fromIndex.HasValue)
				param.Value = fromIndex.Value;
			cmd.Parameters.Add(param);

			param = new OracleParameter("PNUM_TO_INDEX", OracleDbType.Long);
			if (toIndex.HasValue)
				param.Value = toIndex.Value;
			cmd.Parameters.Add(param);

			// Declared Decimal because it is read back as OracleDecimal once the reader has
			// finished.
			OracleParameter countParam = new OracleParameter("PNUM_COUNT", OracleDbType.Decimal);
			countParam.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(countParam);

			param = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
			param.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(param);

			DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");

			// The caller's list is appended to and never cleared: 4 existing entries plus 6 rows
			// give 10.
			if (result == null)
				result = new List<TItem>();
			long internalCount = 0;
			try {
				using (TransactionScope scope = TransactionScopeFactory.Create()) {
					using (OracleConnection conn = GetConnection(connectionString)) {
						cmd.Connection = conn;
						ConnectionProcessorConfigurationSection.Open(conn);

						using (OracleDataReader dr = cmd.ExecuteReader()) {
							int col0 = dr.GetOrdinal("COLT_DENOMINAZIONE_DE");
							int col1 = dr.GetOrdinal("COLT_DENOMINAZIONE_IT");
							int col2 = dr.GetOrdinal("COLT_FLAG_REDDITI");
							int col3 = dr.GetOrdinal("COLT_ID");
							int col4 = dr.GetOrdinal("COLT_RECORD_VER");
							int col5 = dr.GetOrdinal("COLT_TIPO_PARTICELLA");
							while (dr.Read()) {
								TItem item = new TItem();
								item.DenominazioneDe = dr.GetString(col0);
								item.DenominazioneIt = dr.GetString(col1);
								item.FlagRedditi = dr.GetString(col2);
								item.Id = dr.GetInt64(col3);
								item.RecordVer = (long)dr.GetInt32(col4);
								item.TipoParticella = dr.IsDBNull(col5) ? null : dr.GetString(col5);
								item.Status = EntityStatus.Persistent;
								result.Add(item);
							}
							dr.Close();
							conn.Close();
						}
						// The count comes from the procedure's output, not from the rows added, so
						// it can differ from the number of entities returned; a NULL count throws
						// here and goes to the policy.
						internalCount = (long)((OracleDecimal)countParam.Value).Value;
					}
					scope.Complete();
				}
			}
			catch (Exception ex) {
				if(BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
					throw;
			}
			// Always assigned, so the out parameter is 0 when a swallowed failure happened before
			// the count was read.
			count = internalCount;
			return result;
		}

		#endregion

		#endregion

		#region ReadColturesByFilter

		#region ReadColturesByFilter obbligatorio

		public IList<Beldetor.PGEO.Entities.Colture> ReadColturesByFilter(
			string tipoParticella,
			string flagRedditti,
			long? fromIndex,
			long? toIndex,
			IList<Beldetor.PGEO.Entities.Colture> result,
			out long count,
			ConnectionString connectionString) {


			return ReadColturesByFilter<Beldetor.PGEO.Entities.Colture>(
				tipoParticella,
				flagRedditti,
				fromIndex,
				toIndex,
				result,
				out count,
				connectionString);
		}

		#endregion

		#region ReadColturesByFilter polimorfica

		/// <summary>
		/// Same paging and count contract as ReadAllColtures, with two text filters passed through
		/// unchanged ahead of the paging parameters.
		/// </summary>
		public IList<TItem> ReadColturesByFilter<TItem>(
			string tipoParticella,
			string flagRedditti,
			long? fromIndex,
			long? toIndex,
			IList<TItem> result,
			out long count,
			ConnectionString connectionString) where TItem : Beldetor.PGEO.Entities.Colture, new() {
			OracleCommand cmd = new OracleCommand("PCK_COLT_R_ODP_GEN." + "SPC_RF_COLT");
			cmd.CommandType = CommandType.StoredProcedure;

			// Passed as given, so a null filter becomes a parameter with no value and the
			// procedure decides how to treat it.
			OracleParameter param = new OracleParameter("PVAR_TIPO_PART", OracleDbType.Varchar2);
			param.Value = tipoParticella;
			cmd.Parameters.Add(param);

			param = new OracleParameter("PVAR_FLAG_REDDITI", OracleDbType.Varchar2);
			param.Value = flagRedditti;
			cmd.Parameters.Add(param);

			param = new OracleParameter("PNUM_FROM_INDEX", OracleDbType.Long);
			if (fromIndex.HasValue)
				param.Value = fromIndex.Value;
			cmd.Parameters.Add(param);

			param = new OracleParameter("PNUM_TO_INDEX", OracleDbType.Long);
			if (toIndex.HasValue)
				param.Value = toIndex.Value;
			cmd.Parameters.Add(param);

			OracleParameter countParam = new OracleParameter("PNUM_COUNT", OracleDbType.Decimal);
			countParam.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(countParam);

			param = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
			param.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(param);

			DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");

			// Appends to the caller's list, so reusing one list across filter calls accumulates
			// results from each call.
			if (result == null)
				result = new List<TItem>();
			long internalCount = 0;
			try {
				using (TransactionScope scope = TransactionScopeFactory.Create()) {
					using (OracleConnection conn = GetConnection(connectionString)) {
						cmd.Connection = conn;
						ConnectionProcessorConfigurationSection.Open(conn);

						using (OracleDataReader dr = cmd.ExecuteReader()) {
							int col0 = dr.GetOrdinal("COLT_DENOMINAZIONE_DE");
							int col1 = dr.GetOrdinal("COLT_DENOMINAZIONE_IT");
							int col2 = dr.GetOrdinal("COLT_FLAG_REDDITI");
							int col3 = dr.GetOrdinal("COLT_ID");
							int col4 = dr.GetOrdinal("COLT_RECORD_VER");
							int col5 = dr.GetOrdinal("COLT_TIPO_PARTICELLA");
							while (dr.Read()) {
								TItem item = new TItem();
								item.DenominazioneDe = dr.GetString(col0);
								item.DenominazioneIt = dr.GetString(col1);
								item.FlagRedditi = dr.GetString(col2);
								item.Id = dr.GetInt64(col3);
								item.RecordVer = (long)dr.GetInt32(col4);
								item.TipoParticella = dr.IsDBNull(col5) ? null : dr.GetString(col5);
								item.Status = EntityStatus.Persistent;
								result.Add(item);
							}
							dr.Close();
							conn.Close();
						}
						// Read only after the reader has closed; a NULL count throws and is
						// handled by the exception policy like any other failure.
						internalCount = (long)((OracleDecimal)countParam.Value).Value;
					}
					scope.Complete();
				}
			}
			catch (Exception ex) {
				if(BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
					throw;
			}
			count = internalCount;
			return result;
		}

		#endregion

		#endregion

		#region ExistsColture

		public bool ExistsColture(long id, ConnectionString connectionString) {
			// Runs a procedure from the write package that returns only a count, with no cursor.
			OracleCommand cmd = new OracleCommand("PCK_COLT_W_ODP_GEN." + "SPC_E_COLT");
			cmd.CommandType = CommandType.StoredProcedure;

			OracleParameter param = new OracleParameter("PNUM_COLT_ID", OracleDbType.Long);
			param.Value = id;
			cmd.Parameters.Add(param);
			
			param = new OracleParameter("PNUM_COUNT", OracleDbType.Decimal);
			param.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(param);

			
			DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");

			bool exists = false;
			try {
				using (TransactionScope scope = TransactionScopeFactory.Create()) {
					using (OracleConnection conn = GetConnection(connectionString)) {
						cmd.Connection = conn;
						ConnectionProcessorConfigurationSection.Open(conn);

						cmd.ExecuteNonQuery();

						conn.Close();
						// Output values stay on the command after Close; any count above zero, for
						// example 1, makes this true.
						exists = ((OracleDecimal)cmd.Parameters["PNUM_COUNT"].Value).Value > 0;
					}
					scope.Complete();
				}
			}
			catch (Exception ex) {
				// If the policy swallows the error, the method returns false, the same as an id
				// that does not exist.
				if(BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
					throw;
			}
			return exists;
		}

		#endregion

	}
}
