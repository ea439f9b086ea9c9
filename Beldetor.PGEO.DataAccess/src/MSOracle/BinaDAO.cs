/*
 * Reads, checks, inserts or updates, and deletes rows holding an id, a record version and four
 * binary columns, through Oracle stored procedures called with System.Data.OracleClient. Each
 * public method builds an OracleCommand with named parameters, logs it, opens a connection taken
 * from configuration, runs it and maps any returned cursor rows into new Binary or TItem objects,
 * turning each LOB column into a byte array or null. The non-generic overloads only forward to
 * their generic versions with TItem set to Binary. Every failure is passed to the "DataAccess"
 * exception policy, and a swallowed failure leaves the method returning its default value.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Data;

using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.PGEO.DataAccessInterface;
using Beldetor.Base.Entities;
using Beldetor.Base.DataAccess;
using Beldetor.Base.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Data.OracleClient;
using Beldetor.Base.Logging;
using Beldetor.Base.DataAccess.Configuration;
using Beldetor.Base.DataAccess.Exceptions;

namespace Beldetor.PGEO.DataAccess.MSOracle
{
    /// <summary>
    /// Implements IBinaDAO and IDataAccess. It keeps no fields, so every call builds its own
    /// command and connection and nothing is shared between calls.
    /// </summary>
    public class BinaDAO : IBinaDAO, IDataAccess
    {
		/// <summary>
		/// Gives the same connection as the generic helper call used elsewhere in this class;
		/// ExistsBinary and DeleteBinary still go through it.
		/// </summary>
		[Obsolete("Use 'Beldetor.Base.DataAccess.DataAccessHelper.GetConnectionFromConfigFile<System.Data.OracleClient.OracleConnection>()' instead!")]
		private OracleConnection GetConnection(ConnectionString connectionString)
		{
			return DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle");
		}
		public Binary ReadBinaryById(long id, ConnectionString connectionString)
        {
        	return ReadBinaryById<Binary>(id, connectionString);
        }

        /// <summary>
        /// Returns the single row whose BINA_ID equals id, or null when the cursor is empty.
        /// </summary>
        public TItem ReadBinaryById<TItem>(long id, ConnectionString connectionString)
        where TItem:Binary,new()
        {
            OracleCommand command = new OracleCommand("PCK_BINA_R_MSORACLE_GEN.SPC_R_BINA_BYID");
            command.CommandType = System.Data.CommandType.StoredProcedure;

            var _id = new OracleParameter("PNUM_BINA_ID", System.Data.OracleClient.OracleType.Number);
            _id.Value = id;
            command.Parameters.Add(_id);

            // The output cursor name must match the procedure's parameter name, because
            // OracleClient binds stored-procedure parameters by name.
            OracleParameter curTemp = new OracleParameter("PCUR_CURSOR", System.Data.OracleClient.OracleType.Cursor);
curTemp.Direction = ParameterDirection.Output;
command.Parameters.Add(curTemp);


            // Logs the command text and its parameters under the "General" category before any
            // connection is opened, so it is logged even if connecting fails.
            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "General" }, command, "command");
TItem ret;
ret = null;
			try
			{
				using (var conn = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"))
				{
					command.Connection = conn;
					ConnectionProcessorConfigurationSection.Open(conn);

					using (var reader = command.ExecuteReader())
					{
						// Each ordinal is looked up once for the whole result set; GetOrdinal
						// throws if the cursor lacks one of these column names.
						int _aprColumnIndex = reader.GetOrdinal("BINA_APR");
						int _datColumnIndex = reader.GetOrdinal("BINA_DAT");
						int _idColumnIndex = reader.GetOrdinal("BINA_ID");
						int _outColumnIndex = reader.GetOrdinal("BINA_OUT");
						int _pdfTecnicoColumnIndex = reader.GetOrdinal("BINA_PDF_TECNICO");
						int _recordVerColumnIndex = reader.GetOrdinal("BINA_RECORD_VER");

						// A second row throws ResultSetExceedsExpectedSizeException, so the id
						// must match at most one row; zero rows leaves ret null.
						bool first = true;
						while (reader.Read())
						{
							if (first == false)
							{
								throw new ResultSetExceedsExpectedSizeException();
							}
							first = false;
							ret = new TItem();
							// A NULL LOB maps to a null array, and any other LOB is read whole
							// through its Value. Id and RecordVer are read with no DBNull check,
							// so a NULL in either column makes GetInt64 or GetInt32 throw.
							ret.Apr  = reader.IsDBNull(_aprColumnIndex) ? null : (byte[])((OracleLob)reader.GetOracleLob(_aprColumnIndex)).Value;
							ret.Dat  = reader.IsDBNull(_datColumnIndex) ? null : (byte[])((OracleLob)reader.GetOracleLob(_datColumnIndex)).Value;
							ret.Id  = reader.GetInt64(_idColumnIndex);
							ret.Out  = reader.IsDBNull(_outColumnIndex) ? null : (byte[])((OracleLob)reader.GetOracleLob(_outColumnIndex)).Value;
							ret.PdfTecnico  = reader.IsDBNull(_pdfTecnicoColumnIndex) ? null : (byte[])((OracleLob)reader.GetOracleLob(_pdfTecnicoColumnIndex)).Value;
							ret.RecordVer  = reader.GetInt32(_recordVerColumnIndex);
							ret.Status = EntityStatus.Modified;
						}
						reader.Close();
						conn.Close();
					}
				}
			}
			catch (Exception ex)
			{
				// When the policy returns true, `throw;` rethrows the original exception with its
				// stack trace. When it returns false, the error is swallowed and null is returned,
				// so callers cannot tell that failure apart from a missing row.
				if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
					throw;
			}			
			return ret;

        }

        public IList<Binary> ReadAllBinaries(Nullable<long> fromIndex,Nullable<long> toIndex,IList<Binary> result,out long count, ConnectionString connectionString)
        {
        	return ReadAllBinaries<Binary>(fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// Pages through the table. The rows read are appended to result and the procedure's
        /// PNUM_COUNT is returned through count.
        /// </summary>
        public IList<TItem> ReadAllBinaries<TItem>(Nullable<long> fromIndex,Nullable<long> toIndex,IList<TItem> result,out long count, ConnectionString connectionString)
        where TItem: Binary,new()
        {
            OracleCommand command = new OracleCommand("PCK_BINA_R_MSORACLE_GEN.SPC_R_BINA");
            command.CommandType = System.Data.CommandType.StoredProcedure;

            // Each bound goes into the command only when it has a value. A null bound is left out
            // entirely, not sent as NULL.
            if (fromIndex.HasValue)
            {
                var _fromIndex = new OracleParameter("PNUM_FROM_INDEX", System.Data.OracleClient.OracleType.Number);
                _fromIndex.Value = fromIndex.Value;
                command.Parameters.Add(_fromIndex);
            }
            
            if (toIndex.HasValue)
            {
                var _toIndex = new OracleParameter("PNUM_TO_INDEX", System.Data.OracleClient.OracleType.Number);
                _toIndex.Value = toIndex.Value;
                command.Parameters.Add(_toIndex);
            }
            

            OracleParameter _count = new OracleParameter("PNUM_COUNT", System.Data.OracleClient.OracleType.Number);
_count.Direction = ParameterDirection.Output;
command.Parameters.Add(_count);
OracleParameter curTemp = new OracleParameter("PCUR_CURSOR", System.Data.OracleClient.OracleType.Cursor);
curTemp.Direction = ParameterDirection.Output;
command.Parameters.Add(curTemp);


            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "General" }, command, "command");
			// A list passed in by the caller is appended to and never cleared. For example, a list
			// already holding 3 items plus 2 rows read gives 5 items.
			if (result == null)
			{
				result = new List<TItem>();
			}
			// Count is gathered in a local so that the out parameter is assigned on every path. If
			// the policy swallows an exception, count comes back as 0 while result may still hold
			// the rows added before the failure.
			long count2 = 0;
			try
			{
				using (var conn = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"))
				{
					command.Connection = conn;
					ConnectionProcessorConfigurationSection.Open(conn);

					using (var reader = command.ExecuteReader())
					{
						int _aprColumnIndex = reader.GetOrdinal("BINA_APR");
						int _datColumnIndex = reader.GetOrdinal("BINA_DAT");
						int _idColumnIndex = reader.GetOrdinal("BINA_ID");
						int _outColumnIndex = reader.GetOrdinal("BINA_OUT");
						int _pdfTecnicoColumnIndex = reader.GetOrdinal("BINA_PDF_TECNICO");
						int _recordVerColumnIndex = reader.GetOrdinal("BINA_RECORD_VER");

						while (reader.Read())
						{
							var temp = new TItem();
							temp.Apr  = reader.IsDBNull(_aprColumnIndex) ? null : (byte[])((OracleLob)reader.GetOracleLob(_aprColumnIndex)).Value;
							temp.Dat  = reader.IsDBNull(_datColumnIndex) ? null : (byte[])((OracleLob)reader.GetOracleLob(_datColumnIndex)).Value;
							temp.Id  = reader.GetInt64(_idColumnIndex);
							temp.Out  = reader.IsDBNull(_outColumnIndex) ? null : (byte[])((OracleLob)reader.GetOracleLob(_outColumnIndex)).Value;
							temp.PdfTecnico  = reader.IsDBNull(_pdfTecnicoColumnIndex) ? null : (byte[])((OracleLob)reader.GetOracleLob(_pdfTecnicoColumnIndex)).Value;
							temp.RecordVer  = reader.GetInt32(_recordVerColumnIndex);
							temp.Status = EntityStatus.Modified;
							result.Add(temp);
						}
						reader.Close();
						conn.Close();
					}
					// The output count is read after the reader is closed, which is when
					// OracleClient fills output parameters of a stored procedure that also returns
					// a cursor. Convert.ToInt64 turns the decimal that OracleClient gives for a
					// NUMBER into a long.
					count2 = System.Convert.ToInt64(_count.Value);
				}
			}
			catch (Exception ex)
			{
				if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
					throw;
			}

			count = count2;
			return result;
        }

        /// <summary>
        /// Asks the procedure for a count of rows with this id instead of fetching the row, so no
        /// LOB data is read.
        /// </summary>
        public bool ExistsBinary(long id, ConnectionString connectionString)
        {
            OracleCommand command = new OracleCommand("PCK_BINA_R_MSORACLE_GEN.SPC_E_BINA");
            command.CommandType = System.Data.CommandType.StoredProcedure;

            var _id = new OracleParameter("PNUM_BINA_ID", System.Data.OracleClient.OracleType.Number);
            _id.Value = id;
            command.Parameters.Add(_id);


            OracleParameter _count = new OracleParameter("PNUM_COUNT", System.Data.OracleClient.OracleType.Number);
_count.Direction = ParameterDirection.Output;
command.Parameters.Add(_count);

            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "General" }, command, "command");
			bool result = false;
			try
			{
				using (OracleConnection conn = GetConnection(connectionString))
				{
					command.Connection = conn;
					ConnectionProcessorConfigurationSection.Open(conn);

					// ExecuteNonQuery is enough here because the only result is the output count,
					// not a cursor.
					command.ExecuteNonQuery();
					conn.Close();

					// OracleClient gives NUMBER outputs as decimal, so the value is unboxed as
					// decimal before the comparison. A count of 1 or more gives true, 0 gives
					// false, and a swallowed exception also gives false.
					result = ((decimal)command.Parameters["PNUM_COUNT"].Value) > 0;
				}
			}
			catch (Exception ex)
			{
				if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
					throw;
			}
			return result;

        }



		public Binary PersistBinary(Binary toPersist, bool checkversion, ConnectionString connectionString)
		{
			return PersistBinary<Binary>(toPersist, checkversion, connectionString);
		}

		/// <summary>
		/// Turns the entity's status into an operation character and calls SPC_P_BINA with it, a 1
		/// or 0 version-check flag, the id, the record version and each non-null byte array. It
		/// also builds a matching PL/SQL block in consoleWrapper, which is only written to the log
		/// and never executed. The returned object is the single row the procedure's cursor yields,
		/// mapped into a new TItem, or null.
		/// </summary>
		public TItem PersistBinary<TItem>(TItem toPersist, bool checkversion, ConnectionString connectionString)
			where TItem:Binary,new()
		{
			Nullable<char> operationType = DataAccessHelper.GetOperationTypeChar(toPersist);
			if (operationType == null)
			{
				// When GetOperationTypeChar gives null, the same instance comes back unchanged,
				// with nothing logged and no database call.
				return toPersist;
			}
			var consoleWrapper = new StringBuilder();
			consoleWrapper.AppendLine("DECLARE");
			consoleWrapper.AppendLine("	PCHA_OPER_TYPE PCK_BELDETOR_DECLARATIONS.gtyp_cha_dboperation;");
			
				consoleWrapper.AppendFormat("	PBIN_BINA_APR PGEO_BINARY.BINA_APR%TYPE;");
			
				consoleWrapper.AppendFormat("	PBIN_BINA_DAT PGEO_BINARY.BINA_DAT%TYPE;");
			
				consoleWrapper.AppendFormat("	PNUM_BINA_ID PGEO_BINARY.BINA_ID%TYPE;");
			
				consoleWrapper.AppendFormat("	PBIN_BINA_OUT PGEO_BINARY.BINA_OUT%TYPE;");
			
				consoleWrapper.AppendFormat("	PBIN_BINA_PDF_TECNICO PGEO_BINARY.BINA_PDF_TECNICO%TYPE;");
			
				consoleWrapper.AppendFormat("	PNUM_BINA_RECORD_VER PGEO_BINARY.BINA_RECORD_VER%TYPE;");
			
			consoleWrapper.AppendLine("	PNUM_CHECK_RECORD_VER NUMBER;");
			consoleWrapper.AppendLine("	PCUR_CURSOR PCK_BINA_W_MSORACLE_GEN.GCUR_P_BINA;");
			consoleWrapper.AppendLine("	LREC PCK_BINA_W_MSORACLE_GEN.GREC_P_BINA;");
			consoleWrapper.AppendLine("BEGIN");

			OracleCommand command = new OracleCommand("PCK_BINA_W_MSORACLE_GEN.SPC_P_BINA");

			command.CommandType = CommandType.StoredProcedure;
			OracleParameter operationTypeParameter = new OracleParameter("PCHA_OPER_TYPE", OracleType.Char);
			operationTypeParameter.Value = operationType;
			command.Parameters.Add(operationTypeParameter);
			consoleWrapper.AppendFormat("	PCHA_OPER_TYPE:='{0}';", operationType);
			consoleWrapper.AppendLine();


			OracleParameter checkRecordVerParameter = new OracleParameter("PNUM_CHECK_RECORD_VER", OracleType.Number);
			checkRecordVerParameter.Value = (checkversion) ?  1 : 0;
			command.Parameters.Add(checkRecordVerParameter);
			consoleWrapper.AppendFormat("	PNUM_CHECK_RECORD_VER:={0};", checkRecordVerParameter.Value);
			consoleWrapper.AppendLine();

			OracleParameter returnParameter = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
			returnParameter.Direction = ParameterDirection.Output;
			command.Parameters.Add(returnParameter);
							
			OracleParameter _Apr = null;
			if (toPersist.Apr != null)
			{
				// The BLOB parameter is created here, but its value is only set after the
				// connection opens, because it must hold a temporary LOB made on that connection.
				_Apr = new OracleParameter("PBIN_BINA_APR", OracleType.Blob);
				command.Parameters.Add(_Apr);
				consoleWrapper.AppendFormat("	PBIN_BINA_APR:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(returnParameter));	
			}
				
			OracleParameter _Dat = null;
			if (toPersist.Dat != null)
			{
				_Dat = new OracleParameter("PBIN_BINA_DAT", OracleType.Blob);
				command.Parameters.Add(_Dat);
				consoleWrapper.AppendFormat("	PBIN_BINA_DAT:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(returnParameter));	
			}
				
			
			var _Id = new OracleParameter("PNUM_BINA_ID", OracleType.Number);
			_Id.Value = toPersist.Id;
			command.Parameters.Add(_Id);
			consoleWrapper.AppendFormat("	PNUM_BINA_ID:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(_Id));	
				
			OracleParameter _Out = null;
			if (toPersist.Out != null)
			{
				// When an array is null its parameter is not added at all, so the procedure call
				// carries no value for that column.
				_Out = new OracleParameter("PBIN_BINA_OUT", OracleType.Blob);
				command.Parameters.Add(_Out);
				consoleWrapper.AppendFormat("	PBIN_BINA_OUT:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(_Id));	
			}
				
			OracleParameter _PdfTecnico = null;
			if (toPersist.PdfTecnico != null)
			{
				_PdfTecnico = new OracleParameter("PBIN_BINA_PDF_TECNICO", OracleType.Blob);
				command.Parameters.Add(_PdfTecnico);
				consoleWrapper.AppendFormat("	PBIN_BINA_PDF_TECNICO:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(_Id));	
			}
				
			
			var _RecordVer = new OracleParameter("PNUM_BINA_RECORD_VER", OracleType.Number);
			_RecordVer.Value = toPersist.RecordVer;
			command.Parameters.Add(_RecordVer);
			consoleWrapper.AppendFormat("	PNUM_BINA_RECORD_VER:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(_RecordVer));

			/* Create a temporary blob in order to copy the contents of the passed-in byte arrays to the database */
			OracleCommand tempBlobCommand = new OracleCommand("PCK_BELDETOR_DECLARATIONS.SPC_GETTEMPORARYBLOB");
			tempBlobCommand.CommandType = System.Data.CommandType.StoredProcedure;
			OracleParameter tempBlobParameter = new OracleParameter("PBIN_BLOB", System.Data.OracleClient.OracleType.Blob);
			tempBlobParameter.Direction = ParameterDirection.Output;
			tempBlobCommand.Parameters.Add(tempBlobParameter);



			consoleWrapper.AppendLine("	PCK_BINA_W_MSORACLE_GEN.SPC_P_BINA(PBIN_BINA_APR,PBIN_BINA_DAT,PNUM_BINA_ID,PBIN_BINA_OUT,PBIN_BINA_PDF_TECNICO,PNUM_BINA_RECORD_VER,PCHA_OPER_TYPE,PNUM_CHECK_RECORD_VER,PCUR_CURSOR);");

			consoleWrapper.AppendLine("	dbms_output.put_line('BINA_APR'||chr(9)||'BINA_DAT'||chr(9)||'BINA_ID'||chr(9)||'BINA_OUT'||chr(9)||'BINA_PDF_TECNICO'||chr(9)||'BINA_RECORD_VER');");
			consoleWrapper.AppendLine("	LOOP");
			consoleWrapper.AppendLine("		FETCH PCUR_CURSOR INTO LREC;");
			consoleWrapper.AppendLine("		EXIT WHEN PCUR_CURSOR%NOTFOUND;");
			consoleWrapper.AppendLine("		dbms_output.put_line(LREC.BINA_APR||chr(9)||LREC.BINA_DAT||chr(9)||LREC.BINA_ID||chr(9)||LREC.BINA_OUT||chr(9)||LREC.BINA_PDF_TECNICO||chr(9)||LREC.BINA_RECORD_VER);");
			consoleWrapper.AppendLine("	END LOOP;");
			consoleWrapper.AppendLine("	CLOSE PCUR_CURSOR;");
			consoleWrapper.AppendLine("	COMMIT;");
			consoleWrapper.AppendLine("END;");
			LogEntry myLogEntry = new LogEntry(consoleWrapper, "General", 0, 0, TraceEventType.Information, string.Empty, null);
			BeldetorLogger.Write(myLogEntry);

			TItem result = null;
			try
			{
				// The connection is disposed by using even when the procedure or the policy
				// throws, which also ends the session that owns the temporary LOBs.
				using (OracleConnection conn = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"))
				{
					command.Connection = conn;
					ConnectionProcessorConfigurationSection.Open(conn);

					
					{
						// The temporary-BLOB command must use the same connection as the main
						// command, because an Oracle temporary LOB belongs to the session that
						// created it.
						tempBlobCommand.Connection = conn;

						if (toPersist.Apr != null)
						{
							// Each non-null array gets its own call, which returns a fresh
							// temporary BLOB in the shared tempBlobParameter. The bytes are
							// written into it and that LOB is handed to the matching parameter
							// before the next call replaces the value. For example, with only Apr
							// and PdfTecnico set, the procedure runs twice.
							tempBlobCommand.ExecuteNonQuery();
							DataAccessHelper.WriteBytesToBlob(toPersist.Apr, (OracleLob)tempBlobParameter.Value);
							
							_Apr.Value = tempBlobParameter.Value;
						}
							
						if (toPersist.Dat != null)
						{
							tempBlobCommand.ExecuteNonQuery();
							DataAccessHelper.WriteBytesToBlob(toPersist.Dat, (OracleLob)tempBlobParameter.Value);
							
							_Dat.Value = tempBlobParameter.Value;
						}
							
						if (toPersist.Out != null)
						{
							tempBlobCommand.ExecuteNonQuery();
							DataAccessHelper.WriteBytesToBlob(toPersist.Out, (OracleLob)tempBlobParameter.Value);
							
							_Out.Value = tempBlobParameter.Value;
						}
							
						if (toPersist.PdfTecnico != null)
						{
							tempBlobCommand.ExecuteNonQuery();
							DataAccessHelper.WriteBytesToBlob(toPersist.PdfTecnico, (OracleLob)tempBlobParameter.Value);
							
							_PdfTecnico.Value = tempBlobParameter.Value;
						}

						

						// Running the reader executes the write procedure itself, and the cursor
						// it opens returns the row as stored.
						using (var reader = command.ExecuteReader())
						{
							int _aprColumnIndex = reader.GetOrdinal("BINA_APR");
							int _datColumnIndex = reader.GetOrdinal("BINA_DAT");
							int _idColumnIndex = reader.GetOrdinal("BINA_ID");
							int _outColumnIndex = reader.GetOrdinal("BINA_OUT");
							int _pdfTecnicoColumnIndex = reader.GetOrdinal("BINA_PDF_TECNICO");
							int _recordVerColumnIndex = reader.GetOrdinal("BINA_RECORD_VER");

							// More than one returned row throws
							// ResultSetExceedsExpectedSizeException. When no row comes back,
							// result stays null even though the write has already run.
							bool first = true;
							while (reader.Read())
							{
								if (first == false)
								{
									throw new ResultSetExceedsExpectedSizeException();
								}
								// The row is mapped into a new TItem, so the toPersist instance
								// passed in keeps its old RecordVer and Status. Callers have to
								// use the returned object.
								result = new TItem();
								result.Apr  = reader.IsDBNull(_aprColumnIndex) ? null : (byte[])((OracleLob)reader.GetOracleLob(_aprColumnIndex)).Value;
								result.Dat  = reader.IsDBNull(_datColumnIndex) ? null : (byte[])((OracleLob)reader.GetOracleLob(_datColumnIndex)).Value;
								result.Id  = reader.GetInt64(_idColumnIndex);
								result.Out  = reader.IsDBNull(_outColumnIndex) ? null : (byte[])((OracleLob)reader.GetOracleLob(_outColumnIndex)).Value;
								result.PdfTecnico  = reader.IsDBNull(_pdfTecnicoColumnIndex) ? null : (byte[])((OracleLob)reader.GetOracleLob(_pdfTecnicoColumnIndex)).Value;
								result.RecordVer  = reader.GetInt32(_recordVerColumnIndex);
								result.Status = EntityStatus.Modified;
								first = false;
							}
							reader.Close();
						}

						conn.Close();
						
					
					}
					
				}
			}
			catch (Exception ex)
			{
				// A swallowed exception makes the method return null, which is also what it
				// returns for an empty cursor.
				if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
					throw;
			}
			return result;
		}


		/// <summary>
		/// Deletes through the same write procedure by passing operation type 'D' and the id, with
		/// no record version and no version-check flag.
		/// </summary>
		public void DeleteBinary(
			long id, ConnectionString connectionString)
		{
            OracleCommand command = new OracleCommand("PCK_BINA_W_MSORACLE_GEN.SPC_P_BINA");
            command.CommandType = System.Data.CommandType.StoredProcedure;

			var _Id = new OracleParameter("PNUM_BINA_ID", System.Data.OracleClient.OracleType.Number);
			_Id.Value = id;
			command.Parameters.Add(_Id);

			var _operType = new OracleParameter("PCHA_OPER_TYPE", OracleType.Char);
			_operType.Value = 'D';
			command.Parameters.Add(_operType);

			OracleParameter curTemp = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
			curTemp.Direction = ParameterDirection.Output;
			command.Parameters.Add(curTemp);



			// This call logs under the "DataAccess" category with the procedure name as a literal,
			// where the other methods use "General" and command.CommandText.
			DataAccessHelper.LogDbCommand("PCK_BINA_W_MSORACLE_GEN.SPC_P_BINA", new string[] { "DataAccess" }, command, "command");
			try
			{
				using (OracleConnection conn = GetConnection(connectionString))
				{

					command.Connection = conn;
					ConnectionProcessorConfigurationSection.Open(conn);
					// The cursor output is bound but never read, and the connection is closed only
					// through the using block's dispose.
					command.ExecuteNonQuery();
	

				}
			}
			catch (Exception ex)
			{
				// The policy decides whether to rethrow. Since the method returns void, a
				// swallowed failure leaves no trace for the caller.
				if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
					throw;
			}
		}	
    }
}
