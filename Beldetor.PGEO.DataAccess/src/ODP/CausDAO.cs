/*
 * Reads "Causale" rows from Oracle stored procedures, either one by id or a paged list with a
 * count, and checks whether an id exists. Each public method builds an OracleCommand, logs it,
 * then opens a connection from GetConnection inside a TransactionScope, runs the procedure and
 * maps the cursor rows or the output count. The non-generic methods forward to the generic ones,
 * which let callers get any Causale subclass that has a parameterless constructor. Failures go to
 * BeldetorExceptionPolicy under "DataAccess"; when it does not ask for a rethrow, the method
 * returns whatever it had built so far.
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
	/// Keeps no fields, so each call creates and disposes its own command, connection and
	/// transaction scope.
	/// </summary>
	[System.CLSCompliant(false)]
	public class CausDAO : ICausDAO, IDataAccess {

		/// <summary>
		/// Resolves "&lt;enum value&gt;Oracle" from the config file and passes it through
		/// AuthConnectionString. A missing or empty result throws BeldetorConfigurationException.
		/// </summary>
		private OracleConnection GetConnection(ConnectionString connectionString) {
			string connectionStringName = connectionString.ToString() + "Oracle";
			ConnectionStringSettings connectionStringSettings = ConfigurationManager.ConnectionStrings[connectionStringName];
			// The null check sends a missing config entry to the same configuration exception as
			// an empty value, instead of a NullReferenceException.
			string connectionStringCausValue = connectionStringSettings == null ? null : AuthConnectionString.GetConnectionString(connectionStringSettings.ConnectionString);
			if (string.IsNullOrEmpty(connectionStringCausValue)) {
				throw new BeldetorConfigurationException(string.Format("No connection string '{0}' found in .config file!", connectionStringName));
			}
			// Returned unopened; callers open it through
			// ConnectionProcessorConfigurationSection.Open and dispose it with a using block.
			return new OracleConnection(connectionStringCausValue);
		}

		// -- Operazioni di lettura ------------------------------------------------------


		#region ReadCausaleById

		#region ReadCausaleById obbligatorio

		public Beldetor.PGEO.Entities.Causale ReadCausaleById(long id, ConnectionString connectionString) {
			return ReadCausaleById<Beldetor.PGEO.Entities.Causale>(id, connectionString);
		}

		#endregion

		#region ReadCausaleById polimorfica

		public TItem ReadCausaleById<TItem>(long id, ConnectionString connectionString) where TItem : Beldetor.PGEO.Entities.Causale, new() {
			// OracleCommand binds parameters by position unless BindByName is set, so the order
			// they are added below must match the procedure's signature.
			OracleCommand cmd = new OracleCommand("PCK_CAUS_R_ODP_GEN." + "SPC_R_CAUS_BYID");
			cmd.CommandType = CommandType.StoredProcedure;
			OracleParameter param = new OracleParameter("PNUM_CAUS_ID", OracleDbType.Long);
			param.Value = id;
			cmd.Parameters.Add(param);
			param = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
			param.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(param);

			DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");

			// Stays null when the cursor returns no rows, or when a failure is swallowed before
			// the first row is mapped.
			TItem item = null;
			try {
				using (TransactionScope scope = TransactionScopeFactory.Create()) {
					using (OracleConnection conn = GetConnection(connectionString)) {
						cmd.Connection = conn;
						ConnectionProcessorConfigurationSection.Open(conn);

						using (OracleDataReader dr = cmd.ExecuteReader()) {
							// Ordinals are looked up once before the loop, so a renamed or missing
							// column fails before any row is read.
							int col0 = dr.GetOrdinal("CAUS_DENOMINAZIONE_DE");
							int col1 = dr.GetOrdinal("CAUS_DENOMINAZIONE_IT");
							int col2 = dr.GetOrdinal("CAUS_ID");
							int col3 = dr.GetOrdinal("CAUS_RECORD_VER");
							// Becomes true after the first row, so a second row throws; with two
							// rows for one id the policy decides whether the caller sees the error
							// or just gets the first row's entity back.
							bool expectedSizeExceeded = false;
							while (dr.Read()) {
								if (expectedSizeExceeded) {
									throw new ResultSetExceedsExpectedSizeException();
								}
								expectedSizeExceeded = true;
								item = new TItem();
								// GetString throws on a NULL, so these columns must be non-null in
								// every row returned.
								item.SetDenominazioneDeWithoutStatusChange(dr.GetString(col0));
								item.SetDenominazioneItWithoutStatusChange(dr.GetString(col1));
								item.SetIdWithoutStatusChange(dr.GetInt64(col2));
								// The version is read as a 32-bit value and widened, so a value
								// outside int range fails in GetInt32.
								item.SetRecordVerWithoutStatusChange((long)dr.GetInt32(col3));
								// Set after the field setters so the returned entity is always
								// marked Persistent.
								item.Status = EntityStatus.Persistent;

							}
							dr.Close();
							conn.Close();
						}
					}
					// Reached only when everything above succeeded; on an exception the scope is
					// disposed without completing.
					scope.Complete();
				}
			}
			catch (Exception ex) {
				// When the policy returns false the error is swallowed and the method returns item
				// as it stands.
				if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
					throw;
			}
			return item;
		}

		#endregion

		#endregion

		#region ReadAllCausali

		#region ReadAllCausali obbligatorio

		public IList<Beldetor.PGEO.Entities.Causale> ReadAllCausali(
			long? fromIndex,
			long? toIndex,
			IList<Beldetor.PGEO.Entities.Causale> result,
			out long count,
			ConnectionString connectionString) {


			return ReadAllCausali<Beldetor.PGEO.Entities.Causale>(
				fromIndex,
				toIndex,
				result,
				out count,
				connectionString);
		}

		#endregion

		#region ReadAllCausali polimorfica

		public IList<TItem> ReadAllCausali<TItem>(
			long? fromIndex,
			long? toIndex,
			IList<TItem> result,
			out long count,
			ConnectionString connectionString) where TItem : Beldetor.PGEO.Entities.Causale, new() {
			OracleCommand cmd = new OracleCommand("PCK_CAUS_R_ODP_GEN." + "SPC_R_CAUS");
			cmd.CommandType = CommandType.StoredProcedure;
			
			OracleParameter param = new OracleParameter("PNUM_FROM_INDEX", OracleDbType.Long);
			// A null index leaves the parameter without a value, so the procedure decides what an
			// open bound means.
			if (fromIndex.HasValue)
				param.Value = fromIndex.Value;
			cmd.Parameters.Add(param);
			
			param = new OracleParameter("PNUM_TO_INDEX", OracleDbType.Long);
			if (toIndex.HasValue)
				param.Value = toIndex.Value;
			cmd.Parameters.Add(param);
			
			// Declared Decimal because it is read back as OracleDecimal after the reader is done.
			OracleParameter countParam = new OracleParameter("PNUM_COUNT", OracleDbType.Decimal);
			countParam.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(countParam);
			
			param = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
			param.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(param);
			
			DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");

			// Rows are appended to the caller's list and it is never cleared: a list with 2
			// entries and a cursor with 3 rows comes back with 5.
			if (result == null)
				result = new List<TItem>();
			long internalCount = 0;
			try {
				using (TransactionScope scope = TransactionScopeFactory.Create()) {
					using (OracleConnection conn = GetConnection(connectionString)) {
						cmd.Connection = conn;
						ConnectionProcessorConfigurationSection.Open(conn);

						using (OracleDataReader dr = cmd.ExecuteReader()) {
							int col0 = dr.GetOrdinal("CAUS_DENOMINAZIONE_DE");
							int col1 = dr.GetOrdinal("CAUS_DENOMINAZIONE_IT");
							int col2 = dr.GetOrdinal("CAUS_ID");
							int col3 = dr.GetOrdinal("CAUS_RECORD_VER");
							while (dr.Read()) {
								TItem item = new TItem();
								item.SetDenominazioneDeWithoutStatusChange(dr.GetString(col0));
								item.SetDenominazioneItWithoutStatusChange(dr.GetString(col1));
								item.SetIdWithoutStatusChange(dr.GetInt64(col2));
								item.SetRecordVerWithoutStatusChange((long)dr.GetInt32(col3));
								item.Status = EntityStatus.Persistent;
								result.Add(item);
							}
							dr.Close();
							conn.Close();
						}
						// The count comes from PNUM_COUNT, not from the number of rows read; a
						// NULL count throws here and goes to the exception policy.
						internalCount = (long)((OracleDecimal)countParam.Value).Value;
					}
					scope.Complete();
				}
			}
			catch (Exception ex) {
				if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
					throw;
			}
			// Assigned outside the try so the out parameter is always set, to 0 if a swallowed
			// failure happened before the count was read.
			count = internalCount;
			return result;
		}

		#endregion

		#endregion

		#region ExistsCausale

		public bool ExistsCausale(long id, ConnectionString connectionString) {
			// Uses the write package's procedure and returns no cursor, only the output count.
			OracleCommand cmd = new OracleCommand("PCK_CAUS_W_ODP_GEN." + "SPC_E_CAUS");
			cmd.CommandType = CommandType.StoredProcedure;
			OracleParameter param = new OracleParameter("PNUM_CAUS_ID", OracleDbType.Long);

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
						// Output values stay on the command after the connection closes; a count
						// of 1 gives true and 0 gives false.
						exists = ((OracleDecimal)cmd.Parameters["PNUM_COUNT"].Value).Value > 0;
					}
					scope.Complete();
				}
			}
			catch (Exception ex) {
				if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
					throw;
			}
			return exists;
		}

		#endregion

	}
}
