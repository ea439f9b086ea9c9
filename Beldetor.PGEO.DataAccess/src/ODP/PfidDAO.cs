/*
 * Reads, checks, writes and deletes reference point rows through Oracle stored procedures, moving
 * data between PuntoFiduciale entities and positional procedure parameters. Every read maps cursor
 * rows by column name into a new entity marked Unchanged, either into one object or appended to a
 * caller-supplied list, while the paged reads also return the procedure's PNUM_COUNT output.
 * Single writes go through one procedure with an operation code and return the row it sends back,
 * and deletion reuses that same procedure with only the id filled. A separate bulk package has a
 * per-point write, a whole-list write that counts accepted and rejected points, and a procedure
 * run that reports its own counts. The private GetConnection helper turns the ConnectionString
 * value into a configured Oracle connection for every method.
 */
#pragma warning disable 1591

namespace Beldetor.PGEO.DataAccess.ODP
{
	using System;
	using Beldetor.Base.DataAccess;
	using Beldetor.Base.ExceptionHandling;
	using Oracle.DataAccess.Client;
	using Beldetor.PGEO.DataAccessInterface;
	using System.Collections.Generic;
	using Beldetor.PGEO.Entities;
	using Beldetor.Base.Entities;
	using System.Data;
	using Beldetor.Base.DataAccess.Configuration;
	using System.Collections;
	using Beldetor.Base.DataAccess.Exceptions;
	using Beldetor.PGEO.Transversal;
	using Beldetor.Base.Configuration.Exceptions;
	using Beldetor.Base.Utils;
	using System.Transactions;

	/// <summary>
	/// Data access for reference points ("punti fiduciali") through Oracle stored procedures. Each
	/// call opens its own connection from the configured connection string. Every database step
	/// except DeletePuntoFiduciale runs inside a TransactionScope. Exceptions go to
	/// BeldetorExceptionPolicy with the "DataAccess" policy, which decides whether they are
	/// rethrown.
	/// </summary>
	public class PfidDAO : IPfidDAO, IDataAccess
	{
		/// <summary>
		/// Command reused by PersistPuntiFiducialiBULK. It is built on the first call only, kept
		/// for the life of this instance, and on later calls only its parameter values and
		/// connection are replaced.
		/// </summary>
		private OracleCommand command;
		
		/// <summary>
		/// Writes every point in the list through the bulk package procedure, and counts how many
		/// the procedure accepted and how many it rejected. All points share one connection and one
		/// transaction scope. Each point's result comes from the PFID_ID column of the single row
		/// that the procedure returns for it.
		/// </summary>
		public void PersistPuntiFiducialiBULK (IList<PuntoFiduciale> listPuntiFiduciali, ConnectionString connectionString, out long countOk, out long countFail )
		{
			// Both out parameters must be set before any return path. They stay at zero when the
			// list is empty or when the failure happens before the first point.
			countFail = 0;
			countOk = 0;
			
			// The command is built only when the field is still null, so the parameter layout
			// below is fixed by the first call. Later calls only overwrite the values, by index.
			if (command == null)
			{
				command = new OracleCommand("PCK_TAF_BULK_UPDATE.SPC_P_PFID");
				command.CommandType = CommandType.StoredProcedure;
				OracleParameter p;
				// The order of these Add calls fixes the indexes 0 to 14 used in the loop, for
				// example index 6 is PNUM_PFID_ID. Adding or reordering a parameter here shifts
				// every index below.
				p = new OracleParameter("PNUM_PFID_ATTE_ID", Oracle.DataAccess.Client.OracleDbType.Decimal);
				command.Parameters.Add(p);
				p = new OracleParameter("PNUM_PFID_CENTINAIA_PF", Oracle.DataAccess.Client.OracleDbType.Decimal);
				command.Parameters.Add(p);
				p = new OracleParameter("PVAR_PFID_COMMENTO", Oracle.DataAccess.Client.OracleDbType.Varchar2);
				command.Parameters.Add(p);
				p = new OracleParameter("PNUM_PFID_COMU_ID", Oracle.DataAccess.Client.OracleDbType.Decimal);
				command.Parameters.Add(p);
				p = new OracleParameter("PDTM_PFID_DATA_FINE", Oracle.DataAccess.Client.OracleDbType.Date);
				command.Parameters.Add(p);
				p = new OracleParameter("PDTM_PFID_DATA_INIZIO", Oracle.DataAccess.Client.OracleDbType.Date);
				command.Parameters.Add(p);
				p = new OracleParameter("PNUM_PFID_ID", Oracle.DataAccess.Client.OracleDbType.Decimal);
				command.Parameters.Add(p);
				p = new OracleParameter("PNUM_PFID_NUMERO", Oracle.DataAccess.Client.OracleDbType.Decimal);
				command.Parameters.Add(p);
				p = new OracleParameter("PNUM_PFID_PROGRESSIVO_PF", Oracle.DataAccess.Client.OracleDbType.Decimal);
				command.Parameters.Add(p);
				p = new OracleParameter("PNUM_PFID_RECORD_VER", Oracle.DataAccess.Client.OracleDbType.Decimal);
				command.Parameters.Add(p);
				p = new OracleParameter("PNUM_PFID_X_GB", Oracle.DataAccess.Client.OracleDbType.Double);
				command.Parameters.Add(p);
				p = new OracleParameter("PNUM_PFID_X_UTM", Oracle.DataAccess.Client.OracleDbType.Double);
				command.Parameters.Add(p);
				p = new OracleParameter("PNUM_PFID_Y_GB", Oracle.DataAccess.Client.OracleDbType.Double);
				command.Parameters.Add(p);
				p = new OracleParameter("PNUM_PFID_Y_UTM", Oracle.DataAccess.Client.OracleDbType.Double);
				command.Parameters.Add(p);
				p = new OracleParameter("PNUM_PFID_Z_UTM", Oracle.DataAccess.Client.OracleDbType.Double);
				command.Parameters.Add(p);
				// The ref cursor is added last and is the only output, so it never collides with
				// the input indexes 0 to 14.
				p = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
				p.Direction = ParameterDirection.Output;
				command.Parameters.Add(p);
			}
			
			try
			{
				// One scope covers the whole list, so the points are completed together or not at
				// all. A failure on the fifth point leaves the scope uncompleted, including the
				// four points already sent.
				using(TransactionScope scope = TransactionScopeFactory.Create())
				{		
					using(OracleConnection connection = this.GetConnection(connectionString))
					{
						ConnectionProcessorConfigurationSection.Open(connection);
						
						// A null list throws here and goes to the exception policy like any other
						// failure. An empty list runs no command and completes the scope with both
						// counts at zero.
						foreach (PuntoFiduciale pf in listPuntiFiduciali)
						{
							// Values are written by position and must follow the Add order above.
							// Nullable entity fields are passed as they are.
							command.Parameters[0].Value = pf.AtteId;
							command.Parameters[1].Value = pf.CentinaiaPf;
							command.Parameters[2].Value = pf.Commento;
							command.Parameters[3].Value = pf.ComuId;
							command.Parameters[4].Value = pf.DataFine;
							command.Parameters[5].Value = pf.DataInizio;
							command.Parameters[6].Value = pf.Id;
							command.Parameters[7].Value = pf.Numero;
							command.Parameters[8].Value = pf.ProgressivoPf;
							command.Parameters[9].Value = pf.RecordVer;
							command.Parameters[10].Value = pf.XGb;
							command.Parameters[11].Value = pf.XUtm;
							command.Parameters[12].Value = pf.YGb;
							command.Parameters[13].Value = pf.YUtm;
							command.Parameters[14].Value = pf.ZUtm;
							
							// The connection is set again on every pass because the cached command
							// outlives each call's connection, which is disposed when this method
							// ends.
							command.Connection = connection;
							using(OracleDataReader reader = command.ExecuteReader())
							{
								// Resolved for each point because every execution opens a new
								// reader over the returned cursor.
								int _idOrdinal = reader.GetOrdinal("PFID_ID");
								bool alreadyCalled = false;
								while (reader.Read())
								{
									// The procedure is expected to return at most one row per
									// point. A second row aborts the whole list through the catch
									// below.
									if (alreadyCalled) 
									{ 
										throw new ResultSetExceedsExpectedSizeException();
									}
									// A positive PFID_ID counts as accepted, and zero or a
									// negative value counts as rejected. For three points whose
									// rows carry 12, 0 and 7, countOk ends at 2 and countFail at
									// 1. A point whose cursor is empty adds to neither count.
									if (reader.GetDecimal(_idOrdinal) > 0) 
										countOk++;
									else
										countFail++;
									alreadyCalled = true;
								}
								reader.Close();
							}
						}
					}
					// Reached only after every point has been sent without an exception.
					scope.Complete();
				}
			}
			catch(Exception e)
			{
				// When the policy does not ask for a rethrow, the exception is dropped. The caller
				// then gets the counts reached so far, and the scope is left without Complete.
				if (BeldetorExceptionPolicy.HandleException(e, "DataAccess"))
					throw;
			}
		}
		
		/// <summary>
		/// Runs a bulk package procedure that takes no input and returns two numeric outputs, which
		/// are copied into countOK and countFailed.
		/// </summary>
		public void UpdateTafOracleBulk (out long countOK, out long countFailed, ConnectionString connectionString)
		{
			
			countFailed = 0;
			countOK = 0;
			
			try
			{
				using(TransactionScope scope = TransactionScopeFactory.Create())
				{		
					using(OracleConnection connection = this.GetConnection(connectionString))
					{
						ConnectionProcessorConfigurationSection.Open(connection);
						
						// Built on each call, unlike the cached field, because there are no values
						// to reuse.
						OracleCommand cmd = new OracleCommand("pck_taf_bulk_update.spc_p_update_taf_pf");
						cmd.CommandType = CommandType.StoredProcedure;
						OracleParameter p;
						p = new OracleParameter("countok", OracleDbType.Decimal);
						p.Direction = ParameterDirection.Output;
						cmd.Parameters.Add(p);
						p = new OracleParameter("countfailed", OracleDbType.Decimal);
						p.Direction = ParameterDirection.Output;
						cmd.Parameters.Add(p);
						
						cmd.Connection = connection;
						// ExecuteReader runs the procedure, and the output parameters are read
						// while the reader is still open. The reader itself is not read.
						using (OracleDataReader reader = cmd.ExecuteReader())
						{
							// Each output goes through its text form. For example, an output whose
							// text is "42" gives countOK = 42. Text that is not a whole number
							// makes Convert.ToInt64 throw, and that goes to the exception policy.
							countOK 	  = Convert.ToInt64(cmd.Parameters[0].Value.ToString());
							countFailed = Convert.ToInt64(cmd.Parameters[1].Value.ToString());
							
							reader.Close();
							connection.Close();
						}
					}
					// Completed only when both outputs were read, and if the policy swallows an
					// error the counts stay at zero.
					scope.Complete();
				}
			}
			catch(Exception e)
			{
				if (BeldetorExceptionPolicy.HandleException(e, "DataAccess"))
					throw;
			}
		}
		
		/// <summary>
		/// Sends one point through the same bulk procedure as PersistPuntiFiducialiBULK. It returns
		/// true only when the procedure's single returned row has a positive PFID_ID.
		/// </summary>
		public bool PersistPuntoFiducialeBULK (PuntoFiduciale toPersist, ConnectionString connectionString)
		{
			bool resultPersist = false;
			
			try
			{
				using(TransactionScope scope = TransactionScopeFactory.Create())
				{
					using(OracleConnection connection = this.GetConnection(connectionString))
					{
						ConnectionProcessorConfigurationSection.Open(connection);
						
						// A new local command that hides the cached field, so this method never
						// touches the state shared with the list variant. Values are bound as each
						// parameter is created, in the same order as the list variant.
						OracleCommand command = new OracleCommand("PCK_TAF_BULK_UPDATE.SPC_P_PFID");
            			command.CommandType = CommandType.StoredProcedure;
						OracleParameter p;
						p = new OracleParameter("PNUM_PFID_ATTE_ID", Oracle.DataAccess.Client.OracleDbType.Decimal);
						p.Value = toPersist.AtteId;
						command.Parameters.Add(p);
						p = new OracleParameter("PNUM_PFID_CENTINAIA_PF", Oracle.DataAccess.Client.OracleDbType.Decimal);
						p.Value = toPersist.CentinaiaPf;
						command.Parameters.Add(p);
						p = new OracleParameter("PVAR_PFID_COMMENTO", Oracle.DataAccess.Client.OracleDbType.Varchar2);
						p.Value = toPersist.Commento;
						command.Parameters.Add(p);
						p = new OracleParameter("PNUM_PFID_COMU_ID", Oracle.DataAccess.Client.OracleDbType.Decimal);
						p.Value = toPersist.ComuId;
						command.Parameters.Add(p);
						p = new OracleParameter("PDTM_PFID_DATA_FINE", Oracle.DataAccess.Client.OracleDbType.Date);
						p.Value = toPersist.DataFine;
						command.Parameters.Add(p);
						p = new OracleParameter("PDTM_PFID_DATA_INIZIO", Oracle.DataAccess.Client.OracleDbType.Date);
						p.Value = toPersist.DataInizio;
						command.Parameters.Add(p);
						p = new OracleParameter("PNUM_PFID_ID", Oracle.DataAccess.Client.OracleDbType.Decimal);
						p.Value = toPersist.Id;
						command.Parameters.Add(p);
						p = new OracleParameter("PNUM_PFID_NUMERO", Oracle.DataAccess.Client.OracleDbType.Decimal);
						p.Value = toPersist.Numero;
						command.Parameters.Add(p);
						p = new OracleParameter("PNUM_PFID_PROGRESSIVO_PF", Oracle.DataAccess.Client.OracleDbType.Decimal);
						p.Value = toPersist.ProgressivoPf;
						command.Parameters.Add(p);
						p = new OracleParameter("PNUM_PFID_RECORD_VER", Oracle.DataAccess.Client.OracleDbType.Decimal);
						p.Value = toPersist.RecordVer;
						command.Parameters.Add(p);
						p = new OracleParameter("PNUM_PFID_X_GB", Oracle.DataAccess.Client.OracleDbType.Double);
						p.Value = toPersist.XGb;
						command.Parameters.Add(p);
						p = new OracleParameter("PNUM_PFID_X_UTM", Oracle.DataAccess.Client.OracleDbType.Double);
						p.Value = toPersist.XUtm;
						command.Parameters.Add(p);
						p = new OracleParameter("PNUM_PFID_Y_GB", Oracle.DataAccess.Client.OracleDbType.Double);
						p.Value = toPersist.YGb;
						command.Parameters.Add(p);
						p = new OracleParameter("PNUM_PFID_Y_UTM", Oracle.DataAccess.Client.OracleDbType.Double);
						p.Value = toPersist.YUtm;
						command.Parameters.Add(p);
						p = new OracleParameter("PNUM_PFID_Z_UTM", Oracle.DataAccess.Client.OracleDbType.Double);
						p.Value = toPersist.ZUtm;
						command.Parameters.Add(p);
						
						// The result cursor is the last parameter and the only output.
						p = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
						p.Direction = ParameterDirection.Output;
						command.Parameters.Add(p);
						
						command.Connection = connection;
						// The returned cursor is read row by row, and more than one row raises
						// ResultSetExceedsExpectedSizeException.
						using(OracleDataReader reader = command.ExecuteReader())
						{
							int _idOrdinal = reader.GetOrdinal("PFID_ID");
							bool alreadyCalled = false;
							while (reader.Read())
							{
								if (alreadyCalled) 
								{ 
									throw new ResultSetExceedsExpectedSizeException();
								}
								// A PFID_ID of 15 gives true, and 0 gives false.
								resultPersist = reader.GetDecimal(_idOrdinal) > 0;
								alreadyCalled = true;
							}	   
							reader.Close();
							connection.Close();
						}
					}
					scope.Complete();
				}
			}
			catch(Exception e)
			{
				if (BeldetorExceptionPolicy.HandleException(e, "DataAccess"))
					throw;
			}
			// False both when the cursor had no row and when the policy swallowed an exception, so
			// the caller cannot tell these apart from a rejected point.
			return resultPersist;
		}
		
		
		/// <summary>
		/// Builds an unopened OracleConnection from the application configuration. Callers open it
		/// through ConnectionProcessorConfigurationSection.Open.
		/// </summary>
		private OracleConnection GetConnection (ConnectionString connectionString)
		{
			// The configuration key is the text of the ConnectionString value with "Oracle"
			// appended. A value whose ToString() is "Main" looks up "MainOracle".
			string s = connectionString.ToString() + "Oracle";
			string connectionStringSettings = AuthConnectionString.GetConnectionString(System.Configuration.ConfigurationManager.ConnectionStrings[s].ConnectionString);
			
			// An empty result from AuthConnectionString.GetConnectionString is reported with the
			// key that was looked up. Every caller calls this inside its try block, so the error
			// passes through the exception policy.
			if (string.IsNullOrEmpty(connectionStringSettings))
				throw new BeldetorConfigurationException(string.Format("No connection string '{0}' found in .config file!", s));
			
			return new OracleConnection(connectionStringSettings);
		}
		
		
		/// <summary>
		/// Non-generic entry point that reads into the base entity type.
		/// </summary>
		public PuntoFiduciale ReadPuntoFiducialeById (long id, ConnectionString connectionString)
		{
			return ReadPuntoFiducialeById<PuntoFiduciale>(id, connectionString);
		}
		
		/// <summary>
		/// Loads one point by id into a new TItem. It returns null when the cursor has no row or
		/// when the policy swallows a failure.
		/// </summary>
		public TItem ReadPuntoFiducialeById<TItem> (long id, ConnectionString connectionString)
			where TItem : PuntoFiduciale, new()
		{
			OracleCommand cmd = new OracleCommand("PCK_PFID_R_ODP_GEN.SPC_R_PFID_BYID");
			cmd.CommandType = CommandType.StoredProcedure;
			OracleParameter p = new OracleParameter("PNUM_PFID_ID", OracleDbType.Decimal);
			p.Value = id;
			cmd.Parameters.Add(p);
			p = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
			p.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(p);
			DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");
			
			TItem entity = null;
			
			try
			{
				// The command, its parameters and its logging are prepared before this try, so a
				// failure while logging does not pass through the exception policy.
				using(TransactionScope scope = TransactionScopeFactory.Create())
				{		
					
					using(OracleConnection connection = this.GetConnection(connectionString))
					{
						// The connection is attached before it is opened. The command already
						// exists, and only its connection changes per call.
						cmd.Connection = connection;
						ConnectionProcessorConfigurationSection.Open(connection);
						
						using (OracleDataReader reader = cmd.ExecuteReader())
						{
							// Every column must be present in the cursor, because GetOrdinal
							// throws for a missing name before any row is read.
							int _atteIdOrdinal	= reader.GetOrdinal("PFID_ATTE_ID");
							int _centinaiaPfOrdinal	= reader.GetOrdinal("PFID_CENTINAIA_PF");
							int _commentoOrdinal	= reader.GetOrdinal("PFID_COMMENTO");
							int _comuIdOrdinal	= reader.GetOrdinal("PFID_COMU_ID");
							int _dataFineOrdinal	= reader.GetOrdinal("PFID_DATA_FINE");
							int _dataInizioOrdinal	= reader.GetOrdinal("PFID_DATA_INIZIO");
							int _idOrdinal	= reader.GetOrdinal("PFID_ID");
							int _numeroOrdinal	= reader.GetOrdinal("PFID_NUMERO");
							int _progressivoPfOrdinal	= reader.GetOrdinal("PFID_PROGRESSIVO_PF");
							int _recordVerOrdinal	= reader.GetOrdinal("PFID_RECORD_VER");
							int _xGbOrdinal	= reader.GetOrdinal("PFID_X_GB");
							int _xUtmOrdinal	= reader.GetOrdinal("PFID_X_UTM");
							int _yGbOrdinal	= reader.GetOrdinal("PFID_Y_GB");
							int _yUtmOrdinal	= reader.GetOrdinal("PFID_Y_UTM");
							int _zUtmOrdinal	= reader.GetOrdinal("PFID_Z_UTM");
							int _dataDemolizioneOridinal	= reader.GetOrdinal("PFID_DATA_DEMOLIZIONE");
							int _zElllissoidicaOrdinal = reader.GetOrdinal("PFID_Z_ELLISSOIDICA");
							
							bool alreadyCalled = false;
							while (reader.Read())
							{
								// An id is expected to match at most one row, and a second row
								// aborts with ResultSetExceedsExpectedSizeException.
								if (alreadyCalled) 
								{ 
									throw new ResultSetExceedsExpectedSizeException();
								}
								alreadyCalled = true;
								entity = new TItem();
								// The typed getters fix the expected column types. AtteId, ComuId
								// and ProgressivoPf are read as Int64, CentinaiaPf as Int16 and
								// Numero as Int32, and none of these is checked for NULL.
								entity.AtteId	= reader.GetInt64(_atteIdOrdinal);
								entity.CentinaiaPf	= reader.GetInt16(_centinaiaPfOrdinal);
								// Columns with an IsDBNull guard are optional. A NULL becomes a
								// null string, DateTime? or double? on the entity.
								entity.Commento	= reader.IsDBNull(_commentoOrdinal) ? null : reader.GetString(_commentoOrdinal);
								entity.ComuId	= reader.GetInt64(_comuIdOrdinal);
								entity.DataFine	= (reader.IsDBNull(_dataFineOrdinal)) ? (DateTime?)null : reader.GetDateTime(_dataFineOrdinal);
								entity.DataInizio	= reader.GetDateTime(_dataInizioOrdinal);
								entity.Id	= (long)reader.GetDecimal(_idOrdinal);
								entity.Numero	= reader.GetInt32(_numeroOrdinal);
								entity.ProgressivoPf	= reader.GetInt64(_progressivoPfOrdinal);
								entity.RecordVer	= (long)reader.GetInt32(_recordVerOrdinal);
								// Coordinates are converted through their text with double.Parse,
								// which follows the current culture's number format.
								entity.XGb	= (reader.IsDBNull(_xGbOrdinal)) ? (double?)null : double.Parse(reader.GetValue(_xGbOrdinal).ToString());
								// XUtm and YUtm have no NULL guard. A NULL there yields empty
								// text, and double.Parse then throws, which aborts the read.
								entity.XUtm	= double.Parse(reader.GetValue(_xUtmOrdinal).ToString());
								entity.YGb	= (reader.IsDBNull(_yGbOrdinal)) ? (double?)null : double.Parse(reader.GetValue(_yGbOrdinal).ToString());
								entity.YUtm	= double.Parse(reader.GetValue(_yUtmOrdinal).ToString());
								entity.ZUtm	= (reader.IsDBNull(_zUtmOrdinal)) ? (double?)null : double.Parse(reader.GetValue(_zUtmOrdinal).ToString());
								entity.DataDemolizione = (reader.IsDBNull(_dataDemolizioneOridinal)) ? (DateTime?) null : reader.GetDateTime(_dataDemolizioneOridinal);
								entity.ZEllissoidica   = (reader.IsDBNull(_zElllissoidicaOrdinal)) ? (double?) null : double.Parse(reader.GetValue(_zElllissoidicaOrdinal).ToString());
								// Marked Unchanged because the object matches the stored row. This
								// status is what DataAccessHelper.GetOperationTypeChar later
								// inspects when the entity is persisted.
								entity.Status	= EntityStatus.Unchanged;
							}
							reader.Close();
							connection.Close();
						}
					}
					// Completed even when no row was found, because a missing id is not an error
					// here.
					scope.Complete();
				}
			}
			catch(Exception e)
			{
				// When the policy swallows the exception, entity keeps whatever it held: null, or
				// the row mapped before a later failure.
				if (BeldetorExceptionPolicy.HandleException(e, "DataAccess"))
					throw;
			}
			return entity;
		}
		
		
		/// <summary>
		/// Non-generic entry point for reading all points a page at a time.
		/// </summary>
		public IList<PuntoFiduciale> ReadAllPuntiFiduciali (long? fromIndex, long? toIndex, IList<PuntoFiduciale> result, out long count, ConnectionString connectionString)
		{
			return ReadAllPuntiFiduciali<PuntoFiduciale>(fromIndex, toIndex, result, out count, connectionString);
		}
		
		/// <summary>
		/// Appends every point in the requested index window to result and returns it with the
		/// procedure's PNUM_COUNT. A null fromIndex or toIndex leaves that parameter's value unset.
		/// </summary>
		public IList<TItem> ReadAllPuntiFiduciali<TItem> (long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString)
			where TItem : PuntoFiduciale, new()
		{
			OracleCommand cmd = new OracleCommand("PCK_PFID_R_ODP_GEN.SPC_R_PFID");
			cmd.CommandType = CommandType.StoredProcedure;
			OracleParameter p;
			p= new OracleParameter("PNUM_FROM_INDEX", OracleDbType.Decimal);
			if (fromIndex.HasValue) p.Value = fromIndex.Value;
			cmd.Parameters.Add(p);
			p= new OracleParameter("PNUM_TO_INDEX", OracleDbType.Decimal);
			if (toIndex.HasValue)   p.Value = toIndex.Value;
			cmd.Parameters.Add(p);
			p = new OracleParameter("PNUM_COUNT", OracleDbType.Decimal);
			p.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(p);
			p = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
			p.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(p);
			DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");
			
			// if no container was passed as input argument, create an empty one
			if (result == null) result = new List<TItem>();
			long _count = 0;
			
			try
			{
				// Each call creates its own command, so concurrent calls do not share parameter
				// state.
				using(TransactionScope scope = TransactionScopeFactory.Create())
				{		
					
					using(OracleConnection connection = this.GetConnection(connectionString))
					{
						cmd.Connection = connection;
						ConnectionProcessorConfigurationSection.Open(connection);
						
						// Column lookups and row mapping follow the same rules as
						// ReadPuntoFiducialeById, except that any number of rows is accepted.
						using (OracleDataReader reader = cmd.ExecuteReader())
						{
							int _atteIdOrdinal	= reader.GetOrdinal("PFID_ATTE_ID");
							int _centinaiaPfOrdinal	= reader.GetOrdinal("PFID_CENTINAIA_PF");
							int _commentoOrdinal	= reader.GetOrdinal("PFID_COMMENTO");
							int _comuIdOrdinal	= reader.GetOrdinal("PFID_COMU_ID");
							int _dataFineOrdinal	= reader.GetOrdinal("PFID_DATA_FINE");
							int _dataInizioOrdinal	= reader.GetOrdinal("PFID_DATA_INIZIO");
							int _idOrdinal	= reader.GetOrdinal("PFID_ID");
							int _numeroOrdinal	= reader.GetOrdinal("PFID_NUMERO");
							int _progressivoPfOrdinal	= reader.GetOrdinal("PFID_PROGRESSIVO_PF");
							int _recordVerOrdinal	= reader.GetOrdinal("PFID_RECORD_VER");
							int _xGbOrdinal	= reader.GetOrdinal("PFID_X_GB");
							int _xUtmOrdinal	= reader.GetOrdinal("PFID_X_UTM");
							int _yGbOrdinal	= reader.GetOrdinal("PFID_Y_GB");
							int _yUtmOrdinal	= reader.GetOrdinal("PFID_Y_UTM");
							int _zUtmOrdinal	= reader.GetOrdinal("PFID_Z_UTM");
							int _dataDemolizioneOridinal = reader.GetOrdinal("PFID_DATA_DEMOLIZIONE");
							int _zElllissoidicaOrdinal = reader.GetOrdinal("PFID_Z_ELLISSOIDICA");
							
							// Zero rows leave result unchanged and are not an error.
							while (reader.Read())
							{
								TItem entity = new TItem();
								entity.AtteId	= reader.GetInt64(_atteIdOrdinal);
								entity.CentinaiaPf	= reader.GetInt16(_centinaiaPfOrdinal);
								entity.Commento	= reader.IsDBNull(_commentoOrdinal) ? null : reader.GetString(_commentoOrdinal);
								entity.ComuId	= reader.GetInt64(_comuIdOrdinal);
								entity.DataFine	= (reader.IsDBNull(_dataFineOrdinal)) ? (DateTime?)null : reader.GetDateTime(_dataFineOrdinal);
								entity.DataInizio	= reader.GetDateTime(_dataInizioOrdinal);
								entity.Id	= (long)reader.GetDecimal(_idOrdinal);
								entity.Numero	= reader.GetInt32(_numeroOrdinal);
								entity.ProgressivoPf	= reader.GetInt64(_progressivoPfOrdinal);
								entity.RecordVer	= (long)reader.GetInt32(_recordVerOrdinal);
								entity.XGb	= (reader.IsDBNull(_xGbOrdinal)) ? (double?)null : double.Parse(reader.GetValue(_xGbOrdinal).ToString());
								entity.XUtm	= double.Parse(reader.GetValue(_xUtmOrdinal).ToString());
								entity.YGb	= (reader.IsDBNull(_yGbOrdinal)) ? (double?)null : double.Parse(reader.GetValue(_yGbOrdinal).ToString());
								entity.YUtm	= double.Parse(reader.GetValue(_yUtmOrdinal).ToString());
								entity.ZUtm	= (reader.IsDBNull(_zUtmOrdinal)) ? (double?)null : double.Parse(reader.GetValue(_zUtmOrdinal).ToString());
								entity.DataDemolizione	= (reader.IsDBNull(_dataDemolizioneOridinal)) ? (DateTime?)null : reader.GetDateTime(_dataDemolizioneOridinal);
								entity.ZEllissoidica	= (reader.IsDBNull(_zElllissoidicaOrdinal)) ? (double?)null : double.Parse(reader.GetValue(_zElllissoidicaOrdinal).ToString());
								entity.Status	= EntityStatus.Unchanged;
								
								// Rows are appended, not replaced. A caller list holding 5 items
								// that gets 3 rows back holds 8 afterwards.
								result.Add(entity);
							}
							reader.Close();
							connection.Close();
						}
						
						// Read after the reader and connection are closed, from the output
						// parameter the procedure filled. It is whatever the procedure reports and
						// is not derived from the number of rows added.
						_count = (long)((Oracle.DataAccess.Types.OracleDecimal)(cmd.Parameters["PNUM_COUNT"].Value)).Value;
					}
					scope.Complete();
				}
			}
			catch(Exception e)
			{
				// If the policy swallows the exception, count stays 0 while result may already
				// contain rows appended before the failure.
				if (BeldetorExceptionPolicy.HandleException(e, "DataAccess"))
					throw;
			}
			count = _count;
			return result;
		}
		
		
		/// <summary>
		/// Non-generic entry point for the search by comune, numero and centinaia.
		/// </summary>
		public IList<PuntoFiduciale> ReadPuntiFiduciali (long comuneId, int numero, short centinaiaPF, long? fromIndex, long? toIndex, IList<PuntoFiduciale> result, out long count, ConnectionString connectionString)
		{
			return ReadPuntiFiduciali<PuntoFiduciale>(comuneId, numero, centinaiaPF, fromIndex, toIndex, result, out count, connectionString);
		}
		
		/// <summary>
		/// Same paging, appending and count behaviour as ReadAllPuntiFiduciali, with three required
		/// search values. These are always bound, so none of them can be left out.
		/// </summary>
		public IList<TItem> ReadPuntiFiduciali<TItem> (long comuneId, int numero, short centinaiaPF, long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString)
			where TItem : PuntoFiduciale, new()
		{
			OracleCommand cmd = new OracleCommand("PCK_PFID_R_ODP_GEN.SPC_RF_PFID");
			cmd.CommandType = CommandType.StoredProcedure;
			OracleParameter p;
			p = new OracleParameter("pnum_COMU_ID", OracleDbType.Decimal);
			p.Value = comuneId;
			cmd.Parameters.Add(p);
			p = new OracleParameter("pnum_NUMERO", OracleDbType.Decimal);
			p.Value = numero;
			cmd.Parameters.Add(p);
			p = new OracleParameter("PNUM_CENTINAIA_PF", OracleDbType.Decimal);
			p.Value = centinaiaPF;
			cmd.Parameters.Add(p);
			p= new OracleParameter("PNUM_FROM_INDEX", OracleDbType.Decimal);
			if (fromIndex.HasValue) p.Value = fromIndex.Value;
			cmd.Parameters.Add(p);
			p= new OracleParameter("PNUM_TO_INDEX", OracleDbType.Decimal);
			if (toIndex.HasValue)   p.Value = toIndex.Value;
			cmd.Parameters.Add(p);
			p = new OracleParameter("PNUM_COUNT", OracleDbType.Decimal);
			p.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(p);
			p = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
			p.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(p);
			DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");
			
			// if no container was passed as input argument, create an empty one
			if (result == null) result = new List<TItem>();
			long _count = 0;
			
			try
			{
				// Structure matches the other paged reads: attach the connection, open it, map the
				// rows, then take PNUM_COUNT.
				using(TransactionScope scope = TransactionScopeFactory.Create())
				{		
					
					using(OracleConnection connection = this.GetConnection(connectionString))
					{
						cmd.Connection = connection;
						ConnectionProcessorConfigurationSection.Open(connection);
						
						// All seventeen columns must be in the cursor, as in the other reads.
						using (OracleDataReader reader = cmd.ExecuteReader())
						{
							int _atteIdOrdinal	= reader.GetOrdinal("PFID_ATTE_ID");
							int _centinaiaPfOrdinal	= reader.GetOrdinal("PFID_CENTINAIA_PF");
							int _commentoOrdinal	= reader.GetOrdinal("PFID_COMMENTO");
							int _comuIdOrdinal	= reader.GetOrdinal("PFID_COMU_ID");
							int _dataFineOrdinal	= reader.GetOrdinal("PFID_DATA_FINE");
							int _dataInizioOrdinal	= reader.GetOrdinal("PFID_DATA_INIZIO");
							int _idOrdinal	= reader.GetOrdinal("PFID_ID");
							int _numeroOrdinal	= reader.GetOrdinal("PFID_NUMERO");
							int _progressivoPfOrdinal	= reader.GetOrdinal("PFID_PROGRESSIVO_PF");
							int _recordVerOrdinal	= reader.GetOrdinal("PFID_RECORD_VER");
							int _xGbOrdinal	= reader.GetOrdinal("PFID_X_GB");
							int _xUtmOrdinal	= reader.GetOrdinal("PFID_X_UTM");
							int _yGbOrdinal	= reader.GetOrdinal("PFID_Y_GB");
							int _yUtmOrdinal	= reader.GetOrdinal("PFID_Y_UTM");
							int _zUtmOrdinal	= reader.GetOrdinal("PFID_Z_UTM");
							int _dataDemolizioneOridinal	= reader.GetOrdinal("PFID_DATA_DEMOLIZIONE");
							int _zElllissoidicaOrdinal = reader.GetOrdinal("PFID_Z_ELLISSOIDICA");
							// Each row becomes a new TItem that is added to result in cursor
							// order.
							while (reader.Read())
							{
								TItem entity = new TItem();
								entity.AtteId	= reader.GetInt64(_atteIdOrdinal);
								entity.CentinaiaPf	= reader.GetInt16(_centinaiaPfOrdinal);
								entity.Commento	= reader.IsDBNull(_commentoOrdinal) ? null : reader.GetString(_commentoOrdinal);
								entity.ComuId	= reader.GetInt64(_comuIdOrdinal);
								entity.DataFine	= (reader.IsDBNull(_dataFineOrdinal)) ? (DateTime?)null : reader.GetDateTime(_dataFineOrdinal);
								entity.DataInizio	= reader.GetDateTime(_dataInizioOrdinal);
								entity.Id	= (long)reader.GetDecimal(_idOrdinal);
								entity.Numero	= reader.GetInt32(_numeroOrdinal);
								entity.ProgressivoPf	= reader.GetInt64(_progressivoPfOrdinal);
								entity.RecordVer	= (long)reader.GetInt32(_recordVerOrdinal);
								entity.XGb	= (reader.IsDBNull(_xGbOrdinal)) ? (double?)null : double.Parse(reader.GetValue(_xGbOrdinal).ToString());
								entity.XUtm	= double.Parse(reader.GetValue(_xUtmOrdinal).ToString());
								entity.YGb	= (reader.IsDBNull(_yGbOrdinal)) ? (double?)null : double.Parse(reader.GetValue(_yGbOrdinal).ToString());
								entity.YUtm	= double.Parse(reader.GetValue(_yUtmOrdinal).ToString());
								entity.ZUtm	= (reader.IsDBNull(_zUtmOrdinal)) ? (double?)null : double.Parse(reader.GetValue(_zUtmOrdinal).ToString());
								entity.DataDemolizione	= (reader.IsDBNull(_dataDemolizioneOridinal)) ? (DateTime?)null : reader.GetDateTime(_dataDemolizioneOridinal);
								entity.ZEllissoidica	= (reader.IsDBNull(_zElllissoidicaOrdinal)) ? (double?)null : double.Parse(reader.GetValue(_zElllissoidicaOrdinal).ToString());
								entity.Status	= EntityStatus.Unchanged;
								
								// Existing items in a caller-supplied list are kept in front of
								// the new ones.
								result.Add(entity);
							}
							reader.Close();
							connection.Close();
						}
						
						// Taken only after the reader is closed, because the output parameter is
						// read from the command once the cursor has been consumed.
						_count = (long)((Oracle.DataAccess.Types.OracleDecimal)(cmd.Parameters["PNUM_COUNT"].Value)).Value;
					}
					scope.Complete();
				}
			}
			catch(Exception e)
			{
				if (BeldetorExceptionPolicy.HandleException(e, "DataAccess"))
					throw;
			}
			count = _count;
			return result;
		}
		
		
		/// <summary>
		/// Non-generic entry point for the optional-filter search.
		/// </summary>
		public IList<PuntoFiduciale> ReadPuntiFiducialiByFilter (short? centinaiaPF, long? comuneId, int? numero, long? fromIndex, long? toIndex, IList<PuntoFiduciale> result, out long count, ConnectionString connectionString)
		{
			return ReadPuntiFiducialiByFilter<PuntoFiduciale>(centinaiaPF, comuneId, numero, fromIndex, toIndex, result, out count, connectionString);
		}
		
		/// <summary>
		/// Like ReadPuntiFiduciali, but every filter is nullable. A null short?, long? or int?
		/// boxes to a null reference, so that parameter is sent with a null value and the procedure
		/// decides how to treat it.
		/// </summary>
		public IList<TItem> ReadPuntiFiducialiByFilter<TItem> (short? centinaiaPF, long? comuneId, int? numero, long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString)
			where TItem : PuntoFiduciale, new()
		{
			OracleCommand cmd = new OracleCommand("PCK_PFID_R_ODP_GEN.SPC_RF_PFID_FILTER");
			cmd.CommandType = CommandType.StoredProcedure;
			OracleParameter p;
			p = new OracleParameter("PVAR_CENTINAIA_PF", OracleDbType.Decimal);
			p.Value = centinaiaPF;
			cmd.Parameters.Add(p);
			p = new OracleParameter("PVAR_COMU_ID", OracleDbType.Decimal);
			p.Value = comuneId;
			cmd.Parameters.Add(p);
			p = new OracleParameter("PVAR_NUMERO", OracleDbType.Decimal);
			p.Value = numero;
			cmd.Parameters.Add(p);
			p= new OracleParameter("PNUM_FROM_INDEX", OracleDbType.Decimal);
			if (fromIndex.HasValue) p.Value = fromIndex.Value;
			cmd.Parameters.Add(p);
			p= new OracleParameter("PNUM_TO_INDEX", OracleDbType.Decimal);
			if (toIndex.HasValue)   p.Value = toIndex.Value;
			cmd.Parameters.Add(p);
			p = new OracleParameter("PNUM_COUNT", OracleDbType.Decimal);
			p.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(p);
			p = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
			p.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(p);
			DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");
			
			// if no container was passed as input argument, create an empty one
			if (result == null) result = new List<TItem>();
			long _count = 0;
			
			try
			{
				// A new scope and connection for each call, as in the other reads.
				using(TransactionScope scope = TransactionScopeFactory.Create())
				{		
					
					using(OracleConnection connection = this.GetConnection(connectionString))
					{
						cmd.Connection = connection;
						ConnectionProcessorConfigurationSection.Open(connection);
						
						using (OracleDataReader reader = cmd.ExecuteReader())
						{
							int _atteIdOrdinal	= reader.GetOrdinal("PFID_ATTE_ID");
							int _centinaiaPfOrdinal	= reader.GetOrdinal("PFID_CENTINAIA_PF");
							int _commentoOrdinal	= reader.GetOrdinal("PFID_COMMENTO");
							int _comuIdOrdinal	= reader.GetOrdinal("PFID_COMU_ID");
							int _dataFineOrdinal	= reader.GetOrdinal("PFID_DATA_FINE");
							int _dataInizioOrdinal	= reader.GetOrdinal("PFID_DATA_INIZIO");
							int _idOrdinal	= reader.GetOrdinal("PFID_ID");
							int _numeroOrdinal	= reader.GetOrdinal("PFID_NUMERO");
							int _progressivoPfOrdinal	= reader.GetOrdinal("PFID_PROGRESSIVO_PF");
							int _recordVerOrdinal	= reader.GetOrdinal("PFID_RECORD_VER");
							int _xGbOrdinal	= reader.GetOrdinal("PFID_X_GB");
							int _xUtmOrdinal	= reader.GetOrdinal("PFID_X_UTM");
							int _yGbOrdinal	= reader.GetOrdinal("PFID_Y_GB");
							int _yUtmOrdinal	= reader.GetOrdinal("PFID_Y_UTM");
							int _zUtmOrdinal	= reader.GetOrdinal("PFID_Z_UTM");
							int _dataDemolizioneOridinal	= reader.GetOrdinal("PFID_DATA_DEMOLIZIONE");
							int _zElllissoidicaOrdinal = reader.GetOrdinal("PFID_Z_ELLISSOIDICA");
							// Row mapping is identical to the other reads.
							while (reader.Read())
							{
								TItem entity = new TItem();
								entity.AtteId	= reader.GetInt64(_atteIdOrdinal);
								entity.CentinaiaPf	= reader.GetInt16(_centinaiaPfOrdinal);
								entity.Commento	= reader.IsDBNull(_commentoOrdinal) ? null : reader.GetString(_commentoOrdinal);
								entity.ComuId	= reader.GetInt64(_comuIdOrdinal);
								entity.DataFine	= (reader.IsDBNull(_dataFineOrdinal)) ? (DateTime?)null : reader.GetDateTime(_dataFineOrdinal);
								entity.DataInizio	= reader.GetDateTime(_dataInizioOrdinal);
								entity.Id	= (long)reader.GetDecimal(_idOrdinal);
								entity.Numero	= reader.GetInt32(_numeroOrdinal);
								entity.ProgressivoPf	= reader.GetInt64(_progressivoPfOrdinal);
								entity.RecordVer	= (long)reader.GetInt32(_recordVerOrdinal);
								entity.XGb	= (reader.IsDBNull(_xGbOrdinal)) ? (double?)null : double.Parse(reader.GetValue(_xGbOrdinal).ToString());
								entity.XUtm	= double.Parse(reader.GetValue(_xUtmOrdinal).ToString());
								entity.YGb	= (reader.IsDBNull(_yGbOrdinal)) ? (double?)null : double.Parse(reader.GetValue(_yGbOrdinal).ToString());
								entity.YUtm	= double.Parse(reader.GetValue(_yUtmOrdinal).ToString());
								entity.ZUtm	= (reader.IsDBNull(_zUtmOrdinal)) ? (double?)null : double.Parse(reader.GetValue(_zUtmOrdinal).ToString());
								entity.DataDemolizione	= (reader.IsDBNull(_dataDemolizioneOridinal)) ? (DateTime?)null : reader.GetDateTime(_dataDemolizioneOridinal);
								entity.ZEllissoidica	= (reader.IsDBNull(_zElllissoidicaOrdinal)) ? (double?)null : double.Parse(reader.GetValue(_zElllissoidicaOrdinal).ToString());
								entity.Status	= EntityStatus.Unchanged;
								
								result.Add(entity);
							}
							reader.Close();
							connection.Close();
						}
						
						// The total reported by the procedure for this filter, returned through
						// count.
						_count = (long)((Oracle.DataAccess.Types.OracleDecimal)(cmd.Parameters["PNUM_COUNT"].Value)).Value;
					}
					scope.Complete();
				}
			}
			catch(Exception e)
			{
				if (BeldetorExceptionPolicy.HandleException(e, "DataAccess"))
					throw;
			}
			count = _count;
			return result;
		}
		
		/// <summary>
		/// Tells whether a row with the given id exists, from the count that the write package
		/// procedure returns.
		/// </summary>
		public bool ExistsPuntoFiduciale(long id, ConnectionString connectionString)
		{
			// Only an input id and a numeric output are bound. There is no cursor, so
			// ExecuteNonQuery is enough.
			OracleCommand cmd = new OracleCommand("PCK_PFID_W_ODP_GEN.SPC_E_PFID");
			cmd.CommandType = CommandType.StoredProcedure;
			OracleParameter p = new OracleParameter("PNUM_PFID_ID", OracleDbType.Decimal);
			p.Value = id;
			cmd.Parameters.Add(p);
			p = new OracleParameter("PNUM_COUNT", OracleDbType.Decimal);
			p.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(p);
			DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");
			
			bool result=false;
			
			try
			{
				using(TransactionScope scope = TransactionScopeFactory.Create())
				{
					using(OracleConnection connection = this.GetConnection(connectionString))
					{
						cmd.Connection = connection;
						ConnectionProcessorConfigurationSection.Open(connection);
						
						// The output parameter is filled by this call.
						cmd.ExecuteNonQuery();
						connection.Close();
						// The value is read after the connection is closed, from the parameter
						// object. A count of 0 gives false, and 1 or more gives true.
						result = ((Oracle.DataAccess.Types.OracleDecimal)cmd.Parameters["PNUM_COUNT"].Value).Value > 0;
					}
					scope.Complete();
				}
			}
			catch(Exception e)
			{
				if (BeldetorExceptionPolicy.HandleException(e, "DataAccess"))
					throw;
			}
			// False also when the policy swallows an exception, which a caller cannot tell apart
			// from a missing row.
			return result;
		}
		
		
		/// <summary>
		/// Non-generic entry point for writing one point.
		/// </summary>
		public PuntoFiduciale PersistPuntoFiduciale (PuntoFiduciale toPersist, bool checkversion, ConnectionString connectionString)
		{
			return PersistPuntoFiduciale<PuntoFiduciale>(toPersist, checkversion, connectionString);
		}
		
		/// <summary>
		/// Inserts, updates or deletes one point, depending on the operation code taken from the
		/// entity. It returns a new TItem built from the row the procedure sends back. The input
		/// object is returned unchanged only when there is nothing to do.
		/// </summary>
		public TItem PersistPuntoFiduciale<TItem> (TItem toPersist, bool checkversion, ConnectionString connectionString)
			where TItem : PuntoFiduciale, new()
		{
			TItem result=null;
			
			try
			{
				// The connection is opened before the operation code is known, so a no-op call
				// still opens one.
				using(TransactionScope scope = TransactionScopeFactory.Create())
				{
					
					using(OracleConnection connection = this.GetConnection(connectionString))
					{
						ConnectionProcessorConfigurationSection.Open(connection);
						
						// A null code is the only path that skips the database call.
						char? operationType = DataAccessHelper.GetOperationTypeChar(toPersist);
						
						// No operation means nothing to write. The input is returned as it is, and
						// the scope is completed with nothing written.
						if(!operationType.HasValue)				
						{
							scope.Complete();
							return toPersist;
						}
						
						// Unlike the bulk procedure, this one also takes the demolition date, the
						// ellipsoidal height, the operation code and the version-check flag.
						OracleCommand cmd = new OracleCommand("PCK_PFID_W_ODP_GEN.SPC_P_PFID");
						cmd.CommandType = CommandType.StoredProcedure;
						OracleParameter p;
						p = new OracleParameter("PNUM_PFID_ATTE_ID", OracleDbType.Decimal);
						p.Value = toPersist.AtteId;
						cmd.Parameters.Add(p);
						p = new OracleParameter("PNUM_PFID_CENTINAIA_PF", OracleDbType.Decimal);
						p.Value = toPersist.CentinaiaPf;
						cmd.Parameters.Add(p);
						p = new OracleParameter("PVAR_PFID_COMMENTO", OracleDbType.Varchar2);
						p.Value = toPersist.Commento;
						cmd.Parameters.Add(p);
						p = new OracleParameter("PNUM_PFID_COMU_ID", OracleDbType.Decimal);
						p.Value = toPersist.ComuId;
						cmd.Parameters.Add(p);
						p = new OracleParameter("PDTM_PFID_DATA_FINE", OracleDbType.Date);
						p.Value = toPersist.DataFine;
						cmd.Parameters.Add(p);
						p = new OracleParameter("PDTM_PFID_DATA_INIZIO", OracleDbType.Date);
						p.Value = toPersist.DataInizio;
						cmd.Parameters.Add(p);
						p = new OracleParameter("PNUM_PFID_ID", OracleDbType.Decimal);
						p.Value = toPersist.Id;
						cmd.Parameters.Add(p);
						p = new OracleParameter("PNUM_PFID_NUMERO", OracleDbType.Decimal);
						p.Value = toPersist.Numero;
						cmd.Parameters.Add(p);
						p = new OracleParameter("PNUM_PFID_PROGRESSIVO_PF", OracleDbType.Decimal);
						p.Value = toPersist.ProgressivoPf;
						cmd.Parameters.Add(p);
						p = new OracleParameter("PNUM_PFID_RECORD_VER", OracleDbType.Decimal);
						p.Value = toPersist.RecordVer;
						cmd.Parameters.Add(p);
						p = new OracleParameter("PNUM_PFID_X_GB", OracleDbType.Double);
						p.Value = toPersist.XGb;
						cmd.Parameters.Add(p);
						p = new OracleParameter("PNUM_PFID_X_UTM", OracleDbType.Double);
						p.Value = toPersist.XUtm;
						cmd.Parameters.Add(p);
						p = new OracleParameter("PNUM_PFID_Y_GB", OracleDbType.Double);
						p.Value = toPersist.YGb;
						cmd.Parameters.Add(p);
						p = new OracleParameter("PNUM_PFID_Y_UTM", OracleDbType.Double);
						p.Value = toPersist.YUtm;
						cmd.Parameters.Add(p);
						p = new OracleParameter("PNUM_PFID_Z_UTM", OracleDbType.Double);
						p.Value = toPersist.ZUtm;
						cmd.Parameters.Add(p);
						// These two parameters are placed after the fifteen shared fields,
						// matching the order used in DeletePuntoFiduciale.
						p = new OracleParameter("PDTM_PFID_DATA_DEMOLIZIONE", OracleDbType.Date);
						p.Value = toPersist.DataDemolizione;
						cmd.Parameters.Add(p);
						p = new OracleParameter("PNUM_PFID_Z_ELLISSOIDICA", OracleDbType.Decimal);
						p.Value = toPersist.ZEllissoidica;
						cmd.Parameters.Add(p);
						// The nullable char holds a value here, because the null case has already
						// returned above.
						p = new OracleParameter("PCHA_OPER_TYPE", OracleDbType.Char);
						p.Value = operationType;
						cmd.Parameters.Add(p);
						// Version checking is sent as 1 when requested and 0 otherwise. What the
						// procedure does with it is decided on the database side.
						p = new OracleParameter("PNUM_CHECK_RECORD_VER", OracleDbType.Decimal);
						p.Value = (checkversion) ? 1 : 0;
						cmd.Parameters.Add(p);
						p = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
						p.Direction = ParameterDirection.Output;
						cmd.Parameters.Add(p);
						DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "DataAccess" }, cmd, "command");
						
						cmd.Connection = connection;
						// The cursor carries the stored row after the write.
						using(OracleDataReader reader = cmd.ExecuteReader())
						{
							int _atteIdOrdinal	= reader.GetOrdinal("PFID_ATTE_ID");
							int _centinaiaPfOrdinal	= reader.GetOrdinal("PFID_CENTINAIA_PF");
							int _commentoOrdinal	= reader.GetOrdinal("PFID_COMMENTO");
							int _comuIdOrdinal	= reader.GetOrdinal("PFID_COMU_ID");
							int _dataFineOrdinal	= reader.GetOrdinal("PFID_DATA_FINE");
							int _dataInizioOrdinal	= reader.GetOrdinal("PFID_DATA_INIZIO");
							int _idOrdinal	= reader.GetOrdinal("PFID_ID");
							int _numeroOrdinal	= reader.GetOrdinal("PFID_NUMERO");
							int _progressivoPfOrdinal	= reader.GetOrdinal("PFID_PROGRESSIVO_PF");
							int _recordVerOrdinal	= reader.GetOrdinal("PFID_RECORD_VER");
							int _xGbOrdinal	= reader.GetOrdinal("PFID_X_GB");
							int _xUtmOrdinal	= reader.GetOrdinal("PFID_X_UTM");
							int _yGbOrdinal	= reader.GetOrdinal("PFID_Y_GB");
							int _yUtmOrdinal	= reader.GetOrdinal("PFID_Y_UTM");
							int _zUtmOrdinal	= reader.GetOrdinal("PFID_Z_UTM");
							int _dataDemolizioneOridinal = reader.GetOrdinal("PFID_DATA_DEMOLIZIONE");
							int _zElllissoidicaOrdinal	= reader.GetOrdinal("PFID_Z_ELLISSOIDICA");
							bool alreadyCalled = false;
							// At most one returned row is accepted, as in ReadPuntoFiducialeById.
							while (reader.Read())
							{
								if (alreadyCalled) 
								{ 
									throw new ResultSetExceedsExpectedSizeException(); 
								}
								// A new object is built, so the caller's instance keeps its own
								// values and status. Changes the procedure made to the row appear
								// only in the returned object.
								result = new TItem();
								result.AtteId	= reader.GetInt64(_atteIdOrdinal);
								result.CentinaiaPf	= reader.GetInt16(_centinaiaPfOrdinal);
								result.Commento	= reader.IsDBNull(_commentoOrdinal) ? null : reader.GetString(_commentoOrdinal);
								result.ComuId	= reader.GetInt64(_comuIdOrdinal);
								result.DataFine	= (reader.IsDBNull(_dataFineOrdinal)) ? (DateTime?)null : reader.GetDateTime(_dataFineOrdinal);
								result.DataInizio	= reader.GetDateTime(_dataInizioOrdinal);
								result.Id	= (long)reader.GetDecimal(_idOrdinal);
								result.Numero	= reader.GetInt32(_numeroOrdinal);
								result.ProgressivoPf	= reader.GetInt64(_progressivoPfOrdinal);
								result.RecordVer	= (long)reader.GetInt32(_recordVerOrdinal);
								result.XGb	= (reader.IsDBNull(_xGbOrdinal)) ? (double?)null : double.Parse(reader.GetValue(_xGbOrdinal).ToString());
								result.XUtm	= double.Parse(reader.GetValue(_xUtmOrdinal).ToString());
								result.YGb	= (reader.IsDBNull(_yGbOrdinal)) ? (double?)null : double.Parse(reader.GetValue(_yGbOrdinal).ToString());
								result.YUtm	= double.Parse(reader.GetValue(_yUtmOrdinal).ToString());
								result.ZUtm	= (reader.IsDBNull(_zUtmOrdinal)) ? (double?)null : double.Parse(reader.GetValue(_zUtmOrdinal).ToString());
								result.DataDemolizione	= (reader.IsDBNull(_dataDemolizioneOridinal)) ? (DateTime?)null : reader.GetDateTime(_dataDemolizioneOridinal);
								result.ZEllissoidica	= (reader.IsDBNull(_zElllissoidicaOrdinal)) ? (double?)null : double.Parse(reader.GetValue(_zElllissoidicaOrdinal).ToString());				
								// The returned row is marked Unchanged because it reflects what is
								// now stored.
								result.Status	= EntityStatus.Unchanged;
								alreadyCalled = true;
							}
							reader.Close();
							connection.Close();
						}
					}
					// An empty cursor still completes the scope, and the method then returns null.
					scope.Complete();
				}
			}
			catch(Exception e)
			{
				// When the policy swallows the exception, the caller gets null or a partly mapped
				// result.
				if (BeldetorExceptionPolicy.HandleException(e, "DataAccess"))
					throw;
			}
			return result;
		}
		
		
		
		
		/// <summary>
		/// Deletes one point by id through the same write procedure as PersistPuntoFiduciale,
		/// without a transaction scope and without returning anything.
		/// </summary>
		public void DeletePuntoFiduciale(long id, ConnectionString connectionString)
		{
			// Every parameter of the write procedure is declared in its usual order, but only the
			// id, the operation code and the check flag get values. The rest are left unset.
			OracleCommand cmd = new OracleCommand("PCK_PFID_W_ODP_GEN.SPC_P_PFID");
			cmd.CommandType = CommandType.StoredProcedure;
			OracleParameter p;
			p = new OracleParameter("PNUM_PFID_ATTE_ID", OracleDbType.Decimal);
			cmd.Parameters.Add(p);
			p = new OracleParameter("PNUM_PFID_CENTINAIA_PF", OracleDbType.Decimal);
			cmd.Parameters.Add(p);
			p = new OracleParameter("PVAR_PFID_COMMENTO", OracleDbType.Varchar2);
			cmd.Parameters.Add(p);
			p = new OracleParameter("PNUM_PFID_COMU_ID", OracleDbType.Decimal);
			cmd.Parameters.Add(p);
			p = new OracleParameter("PDTM_PFID_DATA_FINE", OracleDbType.Date);
			cmd.Parameters.Add(p);
			p = new OracleParameter("PDTM_PFID_DATA_INIZIO", OracleDbType.Date);
			cmd.Parameters.Add(p);
			// The id is the only entity value sent.
			p = new OracleParameter("PNUM_PFID_ID", OracleDbType.Decimal);
			p.Value = id;
			cmd.Parameters.Add(p);
			p = new OracleParameter("PNUM_PFID_NUMERO", OracleDbType.Decimal);
			cmd.Parameters.Add(p);
			p = new OracleParameter("PNUM_PFID_PROGRESSIVO_PF", OracleDbType.Decimal);
			cmd.Parameters.Add(p);
			p = new OracleParameter("PNUM_PFID_RECORD_VER", OracleDbType.Decimal);
			cmd.Parameters.Add(p);
			p = new OracleParameter("PNUM_PFID_X_GB", OracleDbType.Double);
			cmd.Parameters.Add(p);
			p = new OracleParameter("PNUM_PFID_X_UTM", OracleDbType.Double);
			cmd.Parameters.Add(p);
			p = new OracleParameter("PNUM_PFID_Y_GB", OracleDbType.Double);
			cmd.Parameters.Add(p);
			p = new OracleParameter("PNUM_PFID_Y_UTM", OracleDbType.Double);
			cmd.Parameters.Add(p);
			p = new OracleParameter("PNUM_PFID_Z_UTM", OracleDbType.Double);
			cmd.Parameters.Add(p);
			p = new OracleParameter("PDTM_PFID_DATA_DEMOLIZIONE", OracleDbType.Date);
			cmd.Parameters.Add(p);
			p = new OracleParameter("PNUM_PFID_Z_ELLISSOIDICA", OracleDbType.Decimal);
			cmd.Parameters.Add(p);
			// A fixed 'D' code replaces the code that PersistPuntoFiduciale gets from
			// DataAccessHelper.
			p = new OracleParameter("PCHA_OPER_TYPE", OracleDbType.Char);
			p.Value = 'D';
			cmd.Parameters.Add(p);
			// The version check is always off here, so no record version is sent with the delete.
			p = new OracleParameter("PNUM_CHECK_RECORD_VER", OracleDbType.Decimal);
			p.Value = 0;
			cmd.Parameters.Add(p);
			p = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
			p.Direction = ParameterDirection.Output;
			cmd.Parameters.Add(p);
			// The procedure name is passed as a literal, and it equals the command text above.
			DataAccessHelper.LogDbCommand("PCK_PFID_W_ODP_GEN.SPC_P_PFID", new string[] { "DataAccess" }, cmd, "command");
			
			try
			{
				// Without a scope, the call runs in whatever ambient transaction the caller has,
				// if any.
				using(OracleConnection connection = this.GetConnection(connectionString))
				{
					cmd.Connection = connection;
					ConnectionProcessorConfigurationSection.Open(connection);
					
					// The procedure's output cursor is declared but not read. A missing id raises
					// no error in this code.
					cmd.ExecuteNonQuery();
				}
			}
			catch(Exception e)
			{
				// Errors, including a missing connection string from GetConnection, go through the
				// same policy as the other methods.
				if (BeldetorExceptionPolicy.HandleException(e, "DataAccess"))
					throw;
			}
		}
		
	}
}
#pragma warning restore 1591
