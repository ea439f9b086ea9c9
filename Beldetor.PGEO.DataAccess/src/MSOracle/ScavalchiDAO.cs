/*
 * Exposes the functions of the Oracle package SUPGEO_FRAZIONAMENTI through IScavalchiDAO, one
 * method per function. Each method builds a stored-procedure OracleCommand with named inputs, an
 * optional O_MSG, cursor or LOB output and a RETURN_VALUE. It then opens its own connection from
 * the PGEO configuration entry, runs the command with ExecuteNonQuery and parses RETURN_VALUE as
 * an int. Most methods report success as RETURN_VALUE equal to 1, while SendScavalcoToOpenkat
 * hands the raw code back. No state is kept between calls, so the methods have no required order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;
using Beldetor.Base.DataAccess;
using Beldetor.Base.ExceptionHandling;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.PGEO.DataAccessInterface;
using System.Data.OleDb;
using System.Data.OracleClient;
using Beldetor.Base.DataAccess.Configuration;

namespace Beldetor.PGEO.DataAccess.MSOracle
{
	/// <summary>
	/// Declared without an access modifier, so the class is internal to its assembly.
	/// </summary>
	class ScavalchiDAO : IScavalchiDAO, IDataAccess
	{
		#region IScavalchiDAO Membri di

		/// <summary>
		/// Returns the files registered for a protocol identified by year, number and office; the
		/// function takes the number before the year, the reverse of this method's argument order.
		/// </summary>
		public List<Scavalco> GetDATFascicolo(int protocolYear, int protocolNumber, int officeCode)
		{
			List<Scavalco> list = new List<Scavalco>();
			// The command text is package.function, and CommandType.StoredProcedure makes the
			// provider build the call from the parameter collection.
			OracleCommand metodoGetPreGeo = new OracleCommand("SUPGEO_FRAZIONAMENTI.FNC_GET_DAT_FASC");
			metodoGetPreGeo.CommandType = CommandType.StoredProcedure;
			OracleParameter p = new OracleParameter("P_PROT_NUMERO", OracleType.Number);
			p.Value = protocolNumber;
			metodoGetPreGeo.Parameters.Add(p);
			p = new OracleParameter("P_PROT_ANNO", OracleType.Number);
			p.Value = protocolYear;
			metodoGetPreGeo.Parameters.Add(p);
			p = new OracleParameter("P_C_UFF_LF", OracleType.Number);
			p.Value = officeCode;
			metodoGetPreGeo.Parameters.Add(p);
			// After ExecuteNonQuery this cursor parameter's Value is an OracleDataReader over the
			// function's result set.
			p = new OracleParameter("OREC_DAT_PREGEO", OracleType.Cursor);
			p.Direction = ParameterDirection.Output;
			metodoGetPreGeo.Parameters.Add(p);
			// The ReturnValue direction maps to the PL/SQL function result rather than to an
			// argument.
			p = new OracleParameter("RETURN_VALUE", OracleType.Number);
			p.Direction = ParameterDirection.ReturnValue;
			metodoGetPreGeo.Parameters.Add(p);

			try
			{
				using (OracleConnection connection = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(ConnectionString.PGEO.ToString(), "Oracle"))
				{
					metodoGetPreGeo.Connection = connection;
					ConnectionProcessorConfigurationSection.Open(connection);
					metodoGetPreGeo.ExecuteNonQuery();
					// The cursor is read only when the function returns 1; for any other code the
					// method returns an empty list without touching OREC_DAT_PREGEO.
					if (int.Parse(metodoGetPreGeo.Parameters["RETURN_VALUE"].Value.ToString()) == 1)
					{
						OracleDataReader repositoryReader = (OracleDataReader)metodoGetPreGeo.Parameters["OREC_DAT_PREGEO"].Value;
						while (repositoryReader.Read())
						{
							Scavalco file = new Scavalco();
							// Columns are read by position: 0 document number, 1 progressive
							// number, 2 file name, 3 and 4 nullable text, 5 validity date. A
							// change in the cursor's column order breaks this mapping, and a NULL
							// in 0, 1, 2 or 5 throws.
							file.documentNumber = repositoryReader.GetInt32(0);
							file.progressiveNumber = repositoryReader.GetInt32(1);
							file.fileName = repositoryReader.GetString(2);
							if (!repositoryReader.IsDBNull(3))
							{
								file.signalization = repositoryReader.GetString(3);
							}
							if (!repositoryReader.IsDBNull(4))
							{
								file.description = repositoryReader.GetString(4);
							}
							file.validityDate = repositoryReader.GetDateTime(5);
							list.Add(file);
						}
					}
					connection.Close();
				}
			}
			catch (OracleException ex)
			{
				// An OracleException whose Code is 24338 is swallowed and the list built so far is
				// returned; any other code is rethrown unchanged.
				if (ex.Code != 24338)
				{
					throw;
				}
			}
			catch (Exception) { throw; }
			return list;
		}

		/// <summary>
		/// Loads the O_FILE_BLOB output for one document number and copies it whole into a byte
		/// array sized to the LOB length; e.g. a 5000-byte LOB yields byte[5000] filled by a single
		/// Read.
		/// </summary>
		public byte[] GetBlobFascicolo(int documentNumber)
		{
			byte[] DATStream;
			OracleCommand metodoGetDATFascicolo = new OracleCommand("SUPGEO_FRAZIONAMENTI.FNC_GET_BLOB_FASC");
			metodoGetDATFascicolo.CommandType = CommandType.StoredProcedure;
			OracleParameter p = new OracleParameter("P_DOC", OracleType.Number);
			p.Value = documentNumber;
			metodoGetDATFascicolo.Parameters.Add(p);
			p = new OracleParameter("O_FILE_BLOB", OracleType.Blob);
			p.Direction = ParameterDirection.Output;
			metodoGetDATFascicolo.Parameters.Add(p);
			p = new OracleParameter("RETURN_VALUE", OracleType.Number);
			p.Direction = ParameterDirection.ReturnValue;
			metodoGetDATFascicolo.Parameters.Add(p);
			try
			{
				using (OracleConnection connection = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(ConnectionString.PGEO.ToString(), "Oracle"))
				{
					metodoGetDATFascicolo.Connection = connection;
					ConnectionProcessorConfigurationSection.Open(connection);
					metodoGetDATFascicolo.ExecuteNonQuery();
					var esito = int.Parse(metodoGetDATFascicolo.Parameters["RETURN_VALUE"].Value.ToString());
					OracleLob fileCon = (OracleLob)metodoGetDATFascicolo.Parameters["O_FILE_BLOB"].Value;

					DATStream = new byte[fileCon.Length];
					// Convert.ToInt32 caps a single read at Int32.MaxValue bytes, and a longer LOB
					// makes the conversion throw OverflowException.
					fileCon.Read(DATStream, 0, Convert.ToInt32(fileCon.Length));
					connection.Close();
				}
			}
			catch (Exception) { throw; }
			return DATStream;
		}

		/// <summary>
		/// Sends a new DAT payload for a protocol and returns true when the function returns 1;
		/// errorMessage carries O_MSG whatever the result.
		/// </summary>
		public bool UpdateDAT(byte[] datFile, int protocolYear, int protocolNumber, int officeCode, out string errorMessage)
		{
			int mboResult;

			OracleCommand metodoUpdateModello = new OracleCommand("SUPGEO_FRAZIONAMENTI.FNC_SUPGEO_UPD_DAT_X_SCAVALCO");
			metodoUpdateModello.CommandType = CommandType.StoredProcedure;
			OracleParameter p = new OracleParameter("P_BLOB", OracleType.Blob);
			// The byte array is bound directly as the Blob input value.
			p.Value = datFile;
			metodoUpdateModello.Parameters.Add(p);
			p = new OracleParameter("P_PROT_ANNO", OracleType.Number);
			p.Value = protocolYear;
			metodoUpdateModello.Parameters.Add(p);
			p = new OracleParameter("P_PROT_NUMERO", OracleType.Number);
			p.Value = protocolNumber;
			metodoUpdateModello.Parameters.Add(p);
			p = new OracleParameter("P_UFF_LF", OracleType.Number);
			p.Value = officeCode;
			metodoUpdateModello.Parameters.Add(p);
			p = new OracleParameter("O_MSG", OracleType.VarChar, 1000);
			p.Direction = ParameterDirection.Output;
			metodoUpdateModello.Parameters.Add(p);
			p = new OracleParameter("RETURN_VALUE", OracleType.Number);
			p.Direction = ParameterDirection.ReturnValue;
			metodoUpdateModello.Parameters.Add(p);
			try
			{
				using (OracleConnection connection = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(ConnectionString.PGEO.ToString(), "Oracle"))
				{
					metodoUpdateModello.Connection = connection;
					ConnectionProcessorConfigurationSection.Open(connection);
					// The transaction is opened here and committed once the function has run.
					metodoUpdateModello.Transaction = connection.BeginTransaction();
					metodoUpdateModello.ExecuteNonQuery();
					mboResult = int.Parse(metodoUpdateModello.Parameters["RETURN_VALUE"].Value.ToString());
					errorMessage = metodoUpdateModello.Parameters["O_MSG"].Value.ToString();
					// Commit comes only after both outputs are read; if execution or parsing
					// throws, the using block disposes the connection before Commit is reached.
					metodoUpdateModello.Transaction.Commit();
					connection.Close();
				}
			}
			catch (Exception) { throw; }
			// Because every catch rethrows, mboResult and errorMessage are always assigned
			// whenever the method returns.
			return mboResult == 1;
		}

		/// <summary>
		/// Like UpdateDAT but with no payload: it passes the protocol key plus a second key through
		/// the _RIF parameters, and it runs without an explicit transaction.
		/// </summary>
		public bool UpdateDATStatoVecchio(int protocolYear, int protocolNumber, int officeCode, int referenceProtocolYear, int referenceProtocolNumber, int referenceOfficeCode, out string errorMessage)
		{
			int mboResult;
			OracleCommand metodoUpdateModello = new OracleCommand("SUPGEO_FRAZIONAMENTI.FNC_SUPGEO_UPD_DAT_ST_VECCHIO");
			metodoUpdateModello.CommandType = CommandType.StoredProcedure;
			OracleParameter p = new OracleParameter("P_PROT_ANNO", OracleType.Number);
			p.Value = protocolYear;
			metodoUpdateModello.Parameters.Add(p);
			p = new OracleParameter("P_PROT_NUMERO", OracleType.Number);
			p.Value = protocolNumber;
			metodoUpdateModello.Parameters.Add(p);
			p = new OracleParameter("P_UFF_LF", OracleType.Number);
			p.Value = officeCode;
			metodoUpdateModello.Parameters.Add(p);
			p = new OracleParameter("P_PROT_ANNO_RIF", OracleType.Number);
			p.Value = referenceProtocolYear;
			metodoUpdateModello.Parameters.Add(p);
			p = new OracleParameter("P_PROT_NUMERO_RIF", OracleType.Number);
			p.Value = referenceProtocolNumber;
			metodoUpdateModello.Parameters.Add(p);
			p = new OracleParameter("P_UFF_LF_RIF", OracleType.Number);
			p.Value = referenceOfficeCode;
			metodoUpdateModello.Parameters.Add(p);
			p = new OracleParameter("O_MSG", OracleType.VarChar, 1000);
			p.Direction = ParameterDirection.Output;
			metodoUpdateModello.Parameters.Add(p);
			p = new OracleParameter("RETURN_VALUE", OracleType.Number);
			p.Direction = ParameterDirection.ReturnValue;
			metodoUpdateModello.Parameters.Add(p);
			try
			{
				using (OracleConnection connection = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(ConnectionString.PGEO.ToString(), "Oracle"))
				{
					metodoUpdateModello.Connection = connection;
					ConnectionProcessorConfigurationSection.Open(connection);
					metodoUpdateModello.ExecuteNonQuery();
					mboResult = int.Parse(metodoUpdateModello.Parameters["RETURN_VALUE"].Value.ToString());
					errorMessage = metodoUpdateModello.Parameters["O_MSG"].Value.ToString();
					connection.Close();
				}
			}
			catch (Exception) { throw; }
			return mboResult == 1;
		}

		/// <summary>
		/// Calls FNC_SUPGEO_ANNULLA_SCAVALCO for the protocol key; the result is true only for
		/// exactly 1, so 0, negative or any other code map to false.
		/// </summary>
		public bool UndoScavalco(int protocolYear, int protocolNumber, int officeCode)
		{
			int mboResult;
			OracleCommand metodoUndo = new OracleCommand("SUPGEO_FRAZIONAMENTI.FNC_SUPGEO_ANNULLA_SCAVALCO");
			metodoUndo.CommandType = CommandType.StoredProcedure;
			OracleParameter p = new OracleParameter("P_PROT_ANNO", OracleType.Number);
			p.Value = protocolYear;
			metodoUndo.Parameters.Add(p);
			p = new OracleParameter("P_PROT_NUMERO", OracleType.Number);
			p.Value = protocolNumber;
			metodoUndo.Parameters.Add(p);
			p = new OracleParameter("P_UFF_LF", OracleType.Number);
			p.Value = officeCode;
			metodoUndo.Parameters.Add(p);
			p = new OracleParameter("RETURN_VALUE", OracleType.Number);
			p.Direction = ParameterDirection.ReturnValue;
			metodoUndo.Parameters.Add(p);
			try
			{
				using (OracleConnection connection = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(ConnectionString.PGEO.ToString(), "Oracle"))
				{
					metodoUndo.Connection = connection;
					ConnectionProcessorConfigurationSection.Open(connection);
					metodoUndo.ExecuteNonQuery();
					mboResult = int.Parse(metodoUndo.Parameters["RETURN_VALUE"].Value.ToString());
					connection.Close();
				}
			}
			catch (Exception) { throw; }
			return mboResult == 1;
		}

		/// <summary>
		/// Same shape as UndoScavalco with FNC_ABILITA_BOTTONE: RETURN_VALUE 1 gives true and e.g.
		/// 2 gives false.
		/// </summary>
		public bool EnableButtonScavalco(int protocolYear, int protocolNumber, int officeCode)
		{
			int mboResult;
			OracleCommand metodoEnable = new OracleCommand("SUPGEO_FRAZIONAMENTI.FNC_ABILITA_BOTTONE");
			metodoEnable.CommandType = CommandType.StoredProcedure;
			OracleParameter p = new OracleParameter("P_PROT_ANNO", OracleType.Number);
			p.Value = protocolYear;
			metodoEnable.Parameters.Add(p);
			p = new OracleParameter("P_PROT_NUMERO", OracleType.Number);
			p.Value = protocolNumber;
			metodoEnable.Parameters.Add(p);
			p = new OracleParameter("P_UFF_LF", OracleType.Number);
			p.Value = officeCode;
			metodoEnable.Parameters.Add(p);
			p = new OracleParameter("RETURN_VALUE", OracleType.Number);
			p.Direction = ParameterDirection.ReturnValue;
			metodoEnable.Parameters.Add(p);
			try
			{
				using (OracleConnection connection = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(ConnectionString.PGEO.ToString(), "Oracle"))
				{
					metodoEnable.Connection = connection;
					ConnectionProcessorConfigurationSection.Open(connection);
					metodoEnable.ExecuteNonQuery();
					mboResult = int.Parse(metodoEnable.Parameters["RETURN_VALUE"].Value.ToString());
					connection.Close();
				}
			}
			catch (Exception) { throw; }
			return mboResult == 1;
		}

		/// <summary>
		/// Unlike the other methods, this returns RETURN_VALUE unchanged and leaves the caller to
		/// interpret the code. The PDF bytes, file name, logon and office are passed in a single
		/// transaction that is committed.
		/// </summary>
		public int SendScavalcoToOpenkat(byte[] pdfFile, string fileName,string userName, int officeCode)
		{
			int mboResult;
			OracleCommand metodoSimulaInvioDaOpenKat = new OracleCommand("SUPGEO_FRAZIONAMENTI.FNC_SIMULA_INVIO_DA_OPENKAT");
			metodoSimulaInvioDaOpenKat.CommandType = CommandType.StoredProcedure;
			OracleParameter p = new OracleParameter("P_BLOB", OracleType.Blob);
			p.Value = pdfFile;
			metodoSimulaInvioDaOpenKat.Parameters.Add(p);
			// The declared VarChar sizes are 255 for the file name and 50 for the logon.
			p = new OracleParameter("P_NOME_FILE", OracleType.VarChar, 255);
			p.Value = fileName;
			metodoSimulaInvioDaOpenKat.Parameters.Add(p);
			p = new OracleParameter("P_LOGON", OracleType.VarChar, 50);
			p.Value = userName;
			metodoSimulaInvioDaOpenKat.Parameters.Add(p);
			p = new OracleParameter("P_UFFICIO", OracleType.Number);
			p.Value = officeCode ;
			metodoSimulaInvioDaOpenKat.Parameters.Add(p);
			p = new OracleParameter("RETURN_VALUE", OracleType.Number);
			p.Direction = ParameterDirection.ReturnValue;
			metodoSimulaInvioDaOpenKat.Parameters.Add(p);
			try
			{
				using (OracleConnection connection = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(ConnectionString.PGEO.ToString(), "Oracle"))
				{
					metodoSimulaInvioDaOpenKat.Connection = connection;
					ConnectionProcessorConfigurationSection.Open(connection);
					// The transaction begins after Open and is committed only once RETURN_VALUE
					// has been parsed.
					metodoSimulaInvioDaOpenKat.Transaction = connection.BeginTransaction();
					metodoSimulaInvioDaOpenKat.ExecuteNonQuery();
					mboResult = int.Parse(metodoSimulaInvioDaOpenKat.Parameters["RETURN_VALUE"].Value.ToString());
					metodoSimulaInvioDaOpenKat.Transaction.Commit();
					connection.Close();
				}
			}
			catch (Exception) { throw; }
			return mboResult;
		}

		/// <summary>
		/// Asks FNC_VERIFICA_FILE_PREGEO to check the DAT file of a protocol and returns true for
		/// 1, with O_MSG in errorMessage. This function names its arguments P_PROT_NUM and
		/// P_UFFICIO rather than P_PROT_NUMERO and P_UFF_LF, so parameter names cannot be copied
		/// from the other methods.
		/// </summary>
		public bool CheckDATFile(int protocolYear, int protocolNumber, int officeCode, out string errorMessage)
		{
			int mboResult;
			OracleCommand metodoCheckDatFile = new OracleCommand("SUPGEO_FRAZIONAMENTI.FNC_VERIFICA_FILE_PREGEO");
			metodoCheckDatFile.CommandType = CommandType.StoredProcedure;
			OracleParameter p = new OracleParameter("P_PROT_ANNO", OracleType.Number);
			p.Value = protocolYear;
			metodoCheckDatFile.Parameters.Add(p);
			p = new OracleParameter("P_PROT_NUM", OracleType.Number);
			p.Value = protocolNumber;
			metodoCheckDatFile.Parameters.Add(p);
			p = new OracleParameter("P_UFFICIO", OracleType.Number);
			p.Value = officeCode;
			metodoCheckDatFile.Parameters.Add(p);
			p = new OracleParameter("O_MSG", OracleType.VarChar, 1000);
			p.Direction = ParameterDirection.Output;
			metodoCheckDatFile.Parameters.Add(p);
			p = new OracleParameter("RETURN_VALUE", OracleType.Number);
			p.Direction = ParameterDirection.ReturnValue;
			metodoCheckDatFile.Parameters.Add(p);
			try
			{
				using (OracleConnection connection = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(ConnectionString.PGEO.ToString(), "Oracle"))
				{
					metodoCheckDatFile.Connection = connection;
					ConnectionProcessorConfigurationSection.Open(connection);
					metodoCheckDatFile.Transaction = connection.BeginTransaction();
					metodoCheckDatFile.ExecuteNonQuery();
					mboResult = int.Parse(metodoCheckDatFile.Parameters["RETURN_VALUE"].Value.ToString());
					errorMessage = metodoCheckDatFile.Parameters["O_MSG"].Value.ToString();
					connection.Close();
				}
			}
			catch (Exception) { throw; }
			return mboResult == 1;
		}
		#endregion
	}
}
