/*
 * Reads, checks, writes and deletes Libretto records in Oracle by calling stored procedures in the
 * PCK_LIBR_R_MSORACLE_GEN read package and the PCK_LIBR_W_MSORACLE_GEN write package. Every
 * database method follows the same order: it builds an OracleCommand with named parameters, logs
 * it, gets a connection from the configuration file, and opens it through
 * ConnectionProcessorConfigurationSection.Open. It then either maps the ref cursor row by row into
 * new TItem instances or runs the call without reading any rows. Mapped entities are marked
 * non_modificata so later persistence sees them as unchanged. Each exception goes to
 * BeldetorExceptionPolicy under the DataAccess policy and is rethrown only when the policy says
 * so; otherwise the method returns its default or partly built result. The non-generic overloads
 * delegate to the generic ones with TItem set to Libretto, and the lock and Access-related members
 * throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using Beldetor.Base.Logging;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.Base.DataAccess;
using Beldetor.Base.DataAccess.Configuration;
using Beldetor.Base.DataAccess.Exceptions;
using Beldetor.Base.Entities;
using Beldetor.Base.ExceptionHandling;
using Beldetor.PGEO.DataAccessInterface;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Text;



namespace Beldetor.PGEO.DataAccess.MSOracle
{
	/// <summary>
	/// The class has no fields, so nothing is shared between calls. Each method creates its own
	/// command and connection and disposes them before it returns.
	/// </summary>
	public class LibrDAO : ILibrDAO, IDataAccess
	{
		/// <summary>
		/// This overload takes an explicit operation character and is not supported here. The
		/// three-argument PersistLibretto further down works out the operation from the entity's
		/// state instead.
		/// </summary>
		public TItem PersistLibretto<TItem>(TItem toPersist, bool checkversion, ConnectionString connectionString, char? operation) where TItem : Libretto, new()
		{
			throw new NotSupportedException();
		}
		/// <summary>
		/// The lock and Access-database members from here down to UnlockAll have no Oracle
		/// implementation. Each one throws NotSupportedException before it looks at any argument,
		/// so null or empty arguments make no difference to the outcome.
		/// </summary>
		public void DeleteMsAccessDbLock(ConnectionString connectionString, string username)
		{
			throw new NotSupportedException();
		}
		/// <summary>
		/// Because the body only throws, lockFileFullPath is never assigned. The compiler accepts
		/// this because a method that always throws never reaches a normal return.
		/// </summary>
		public string LockMsAccessDb(ConnectionString connectionString, string username, out string lockFileFullPath)
		{
			throw new NotSupportedException();
		}
		public void UnlockMsAccessDb(string lockFileFullPath)
		{
			throw new NotSupportedException();
		}
		public string CheckIfMsAccessDbLocked(ConnectionString connectionString, string username)
		{
			throw new NotSupportedException();
		}
		public void UnlockAll(ConnectionString connectionString)
		{
			throw new NotSupportedException();
		}
		
		/// <summary>
		/// This gives the same connection as the direct helper call used in the read and persist
		/// methods: the ConnectionString converted to text, plus the provider key "Oracle". Only
		/// ExistsLibretto and DeleteLibretto call it.
		/// </summary>
		[Obsolete("Use 'Beldetor.Base.DataAccess.DataAccessHelper.GetConnectionFromConfigFile<System.Data.OracleClient.OracleConnection>()' instead!")]
		private OracleConnection GetConnection(ConnectionString connectionString)
		{
			return DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle");
		}

		/// <summary>
		/// Non-generic entry point. It returns a plain Libretto, or null under the same conditions
		/// as the generic overload below.
		/// </summary>
		public Libretto ReadLibrettoById(Int64 id, ConnectionString connectionString)
		{
			return ReadLibrettoById<Libretto>(id, connectionString);
		}
		
		/// <summary>
		/// Returns the single row the cursor yields for id, or null (the default of TItem) when the
		/// cursor is empty. A second row raises ResultSetExceedsExpectedSizeException, and that
		/// exception goes through the same exception policy as any database error.
		/// </summary>
		public TItem ReadLibrettoById<TItem>(Int64 id, ConnectionString connectionString) where TItem : Libretto, new()
		{
			// The procedure name includes its package. With CommandType.StoredProcedure the
			// provider calls that procedure with the bound parameters instead of running the text
			// as SQL.
			OracleCommand myCMD = new OracleCommand("PCK_LIBR_R_MSORACLE_GEN.SPC_R_LIBR_BYID");
			myCMD.CommandType = CommandType.StoredProcedure;

			OracleParameter parameter;

			
			// The only input is the key being looked up, sent as an Oracle NUMBER.
			parameter = new OracleParameter("PNUM_LIBR_ID", OracleType.Number);
			parameter.Value = id; 
			myCMD.Parameters.Add(parameter);

			// Output ref cursor. ExecuteReader exposes its rows through the returned
			// OracleDataReader, which is how the record set reaches the mapping loop.
			parameter = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
			parameter.Direction = ParameterDirection.Output;
			myCMD.Parameters.Add(parameter);
			
			// The command is logged under the General category before any connection exists, so
			// the call is recorded even when getting or opening the connection fails.
			DataAccessHelper.LogDbCommand(myCMD.CommandText, new String[] {"General"}, myCMD, "command");

			// This stays null unless a row is read. An empty cursor, and an error swallowed before
			// the first row is mapped, both come back as null.
			TItem toReturn = default(TItem);
			try
			{
				// The connection is created for this call only and is disposed when the using
				// block ends, including when an exception leaves the block.
				using (OracleConnection myConn = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"))
				{
					myCMD.Connection = myConn;
					// Every method in this class opens its connection through
					// ConnectionProcessorConfigurationSection.Open instead of calling
					// myConn.Open() directly. A change to how connections are opened therefore
					// belongs in that one place.
					ConnectionProcessorConfigurationSection.Open(myConn);

					using (OracleDataReader myDataReader = myCMD.ExecuteReader())
					{
						// The 27 column ordinals are looked up once, before the loop, and each row
						// is then read by index. GetOrdinal throws if the cursor lacks any of
						// these names, so a change in the cursor's shape fails before any entity
						// is built.
						Int32 LIBR_ATTENDIBILITAOrd0 = myDataReader.GetOrdinal("LIBR_ATTENDIBILITA");
						Int32 LIBR_CAUS_IDOrd0 = myDataReader.GetOrdinal("LIBR_CAUS_ID");
						Int32 LIBR_COMU_IDOrd0 = myDataReader.GetOrdinal("LIBR_COMU_ID");
						Int32 LIBR_DATA_ANNULLAMENTOOrd0 = myDataReader.GetOrdinal("LIBR_DATA_ANNULLAMENTO");
						Int32 LIBR_DATA_CREAZIONEOrd0 = myDataReader.GetOrdinal("LIBR_DATA_CREAZIONE");
						Int32 LIBR_DATA_INSERIMENTOOrd0 = myDataReader.GetOrdinal("LIBR_DATA_INSERIMENTO");
						Int32 LIBR_DATA_MODIFICAOrd0 = myDataReader.GetOrdinal("LIBR_DATA_MODIFICA");
						Int32 LIBR_DATA_SOSPENSIONEOrd0 = myDataReader.GetOrdinal("LIBR_DATA_SOSPENSIONE");
						Int32 LIBR_DATA_VALIDAZIONEOrd0 = myDataReader.GetOrdinal("LIBR_DATA_VALIDAZIONE");
						Int32 LIBR_IDOrd0 = myDataReader.GetOrdinal("LIBR_ID");
						Int32 LIBR_LINGUAOrd0 = myDataReader.GetOrdinal("LIBR_LINGUA");
						Int32 LIBR_LOCKEDOrd0 = myDataReader.GetOrdinal("LIBR_LOCKED");
						Int32 LIBR_NUMERO_ISCRIZIONEOrd0 = myDataReader.GetOrdinal("LIBR_NUMERO_ISCRIZIONE");
						Int32 LIBR_PROTOCOLLO_ANNOOrd0 = myDataReader.GetOrdinal("LIBR_PROTOCOLLO_ANNO");
						Int32 LIBR_PROTOCOLLO_NUMEROOrd0 = myDataReader.GetOrdinal("LIBR_PROTOCOLLO_NUMERO");
						Int32 LIBR_PROTOCOLLO_UFF_ANNOOrd0 = myDataReader.GetOrdinal("LIBR_PROTOCOLLO_UFF_ANNO");
						Int32 LIBR_PROTOCOLLO_UFF_NUMEROOrd0 = myDataReader.GetOrdinal("LIBR_PROTOCOLLO_UFF_NUMERO");
						Int32 LIBR_PROV_IDOrd0 = myDataReader.GetOrdinal("LIBR_PROV_ID");
						Int32 LIBR_QUAL_IDOrd0 = myDataReader.GetOrdinal("LIBR_QUAL_ID");
						Int32 LIBR_RECORD_VEROrd0 = myDataReader.GetOrdinal("LIBR_RECORD_VER");
						Int32 LIBR_STAT_IDOrd0 = myDataReader.GetOrdinal("LIBR_STAT_ID");
						Int32 LIBR_TECNICO_COMPILATOREOrd0 = myDataReader.GetOrdinal("LIBR_TECNICO_COMPILATORE");
						Int32 LIBR_TECNICO_UFFICIOOrd0 = myDataReader.GetOrdinal("LIBR_TECNICO_UFFICIO");
						Int32 LIBR_UFFI_IDOrd0 = myDataReader.GetOrdinal("LIBR_UFFI_ID");
						Int32 LIBR_UTENTE_INSERIMENTOOrd0 = myDataReader.GetOrdinal("LIBR_UTENTE_INSERIMENTO");
						Int32 LIBR_UTENTE_MODIFICAOrd0 = myDataReader.GetOrdinal("LIBR_UTENTE_MODIFICA");
						Int32 LIBR_DAT_VALIDOOrd0 = myDataReader.GetOrdinal("LIBR_DAT_VALIDO");
						
						// found enforces the one-row rule. It is set as soon as the first row is
						// read, so any further successful Read throws before toReturn can be
						// overwritten.
						bool found = false;
						while (myDataReader.Read())
						{
							if (found)
								throw new ResultSetExceedsExpectedSizeException();

							found = true;
							// A new instance is made for each row and its properties are filled
							// one at a time. If a getter throws partway through, toReturn is left
							// partly filled and its Status is never set. If the policy then
							// swallows the error, that partial entity is what gets returned.
							toReturn = new TItem();

							
							// Nullable columns are checked with IsDBNull and become null.
							// Otherwise the Int32 is narrowed to byte by an explicit cast, so this
							// column is expected to hold values that fit in a byte.
							toReturn.Attendibilita = (myDataReader.IsDBNull(LIBR_ATTENDIBILITAOrd0) ? (byte?)null : (byte?)myDataReader.GetInt32(LIBR_ATTENDIBILITAOrd0));
							// Columns read without an IsDBNull check are treated as NOT NULL. A
							// NULL in any of them makes the typed getter throw, and the whole read
							// goes to the exception policy.
							toReturn.CausId = myDataReader.GetInt64(LIBR_CAUS_IDOrd0);
							toReturn.ComuId = myDataReader.GetInt64(LIBR_COMU_IDOrd0);
							toReturn.DataAnnullamento = (myDataReader.IsDBNull(LIBR_DATA_ANNULLAMENTOOrd0) ? (DateTime?)null : (DateTime?)myDataReader.GetDateTime(LIBR_DATA_ANNULLAMENTOOrd0));
							toReturn.DataCreazione = myDataReader.GetDateTime(LIBR_DATA_CREAZIONEOrd0);
							toReturn.DataInserimento = myDataReader.GetDateTime(LIBR_DATA_INSERIMENTOOrd0);
							toReturn.DataModifica = (myDataReader.IsDBNull(LIBR_DATA_MODIFICAOrd0) ? (DateTime?)null : (DateTime?)myDataReader.GetDateTime(LIBR_DATA_MODIFICAOrd0));
							toReturn.DataSospensione = (myDataReader.IsDBNull(LIBR_DATA_SOSPENSIONEOrd0) ? (DateTime?)null : (DateTime?)myDataReader.GetDateTime(LIBR_DATA_SOSPENSIONEOrd0));
							toReturn.DataValidazione = (myDataReader.IsDBNull(LIBR_DATA_VALIDAZIONEOrd0) ? (DateTime?)null : (DateTime?)myDataReader.GetDateTime(LIBR_DATA_VALIDAZIONEOrd0));
							toReturn.Id = myDataReader.GetInt64(LIBR_IDOrd0);
							toReturn.Lingua = myDataReader.GetString(LIBR_LINGUAOrd0);
							// The numeric flag becomes a bool by testing for a value above zero: 1
							// gives true and 0 gives false. PersistLibretto writes the flag back
							// as 1 or 0.
							toReturn.Locked = myDataReader.GetInt32(LIBR_LOCKEDOrd0) > 0;
							// The column is read as an Int64 and then widened to Double for the
							// entity property.
							toReturn.NumeroIscrizione = (myDataReader.IsDBNull(LIBR_NUMERO_ISCRIZIONEOrd0) ? (Double?)null : (Double?)myDataReader.GetInt64(LIBR_NUMERO_ISCRIZIONEOrd0));
							// The year is read as an Int32 and narrowed to short by a cast.
							// ProtocolloUffAnno on the nullable path below is narrowed the same
							// way.
							toReturn.ProtocolloAnno = (short)myDataReader.GetInt32(LIBR_PROTOCOLLO_ANNOOrd0);
							toReturn.ProtocolloNumero = myDataReader.GetInt32(LIBR_PROTOCOLLO_NUMEROOrd0);
							toReturn.ProtocolloUffAnno = (myDataReader.IsDBNull(LIBR_PROTOCOLLO_UFF_ANNOOrd0) ? (short?)null : (short?)myDataReader.GetInt32(LIBR_PROTOCOLLO_UFF_ANNOOrd0));
							toReturn.ProtocolloUffNumero = (myDataReader.IsDBNull(LIBR_PROTOCOLLO_UFF_NUMEROOrd0) ? (Int32?)null : (Int32?)myDataReader.GetInt32(LIBR_PROTOCOLLO_UFF_NUMEROOrd0));
							toReturn.ProvId = myDataReader.GetString(LIBR_PROV_IDOrd0);
							toReturn.QualId = myDataReader.GetInt64(LIBR_QUAL_IDOrd0);
							toReturn.RecordVer = myDataReader.GetInt32(LIBR_RECORD_VEROrd0);
							toReturn.StatId = myDataReader.GetInt64(LIBR_STAT_IDOrd0);
							toReturn.TecnicoCompilatore = myDataReader.GetString(LIBR_TECNICO_COMPILATOREOrd0);
							// For string columns, a NULL gives a null string, not an empty one.
							// Callers can therefore tell a missing value from an empty text.
							toReturn.TecnicoUfficio = (myDataReader.IsDBNull(LIBR_TECNICO_UFFICIOOrd0) ? null : myDataReader.GetString(LIBR_TECNICO_UFFICIOOrd0));
							toReturn.UffiId = (myDataReader.IsDBNull(LIBR_UFFI_IDOrd0) ? (Int64?)null : (Int64?)myDataReader.GetInt64(LIBR_UFFI_IDOrd0));
							toReturn.UtenteInserimento = myDataReader.GetString(LIBR_UTENTE_INSERIMENTOOrd0);
							toReturn.UtenteModifica = (myDataReader.IsDBNull(LIBR_UTENTE_MODIFICAOrd0) ? null : myDataReader.GetString(LIBR_UTENTE_MODIFICAOrd0));
							// Same above-zero rule as Locked.
							toReturn.DatValido = myDataReader.GetInt32(LIBR_DAT_VALIDOOrd0) > 0;

							// Imposto lo stato dell'entità come "non_modificata" poichè è appena stata letta dal DB
							((BaseEntity)(object)toReturn).Status = EntityStatus.non_modificata;
						}
						
						// The reader and connection are closed explicitly. The enclosing using
						// blocks would dispose them anyway, so these calls only release them a
						// little earlier.
						myDataReader.Close();
						myConn.Close();
					}
				}
			}
			catch (Exception ex)
			{
				// When HandleException returns true, the original exception is rethrown with its
				// stack trace. Otherwise the error is dropped and toReturn is returned. Example:
				// two rows come back, the first is mapped, and the second Read triggers the size
				// exception; if the policy swallows it, the caller gets the first entity.
				if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
					throw;
			}
			return toReturn;
		}		
		
		/// <summary>
		/// Non-generic overload. It has the same list and count rules as the generic version.
		/// </summary>
		public IList<Libretto> ReadAllLibretti(Int64? fromIndex, Int64? toIndex, IList<Libretto> result, out Int64 count, ConnectionString connectionString)
		{
			 return ReadAllLibretti<Libretto>(fromIndex, toIndex, result, out count, connectionString);
		}
		
		/// <summary>
		/// Reads a page of all libretti into result and reports, through count, the value the
		/// procedure returns in PNUM_COUNT. Rows are appended to the supplied list, which is not
		/// cleared first. For example, a list already holding 3 entities plus 10 cursor rows comes
		/// back with 13 entities, while count carries only the procedure's own figure.
		/// </summary>
		public IList<TItem> ReadAllLibretti<TItem>(Int64? fromIndex, Int64? toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : Libretto, new()
		{
			OracleCommand myCMD = new OracleCommand("PCK_LIBR_R_MSORACLE_GEN.SPC_R_LIBR");
			myCMD.CommandType = CommandType.StoredProcedure;

			OracleParameter parameter;
			
			// Both paging bounds are optional. A null bound leaves its parameter off the command
			// entirely instead of sending NULL, so a call with both bounds null binds only the two
			// outputs.
			if (fromIndex != null)
			{
				parameter = new OracleParameter("PNUM_FROM_INDEX", OracleType.Number);
				parameter.Value = (Int64)fromIndex;
				myCMD.Parameters.Add(parameter);
			}

			if (toIndex != null)
			{
				parameter = new OracleParameter("PNUM_TO_INDEX", OracleType.Number);
				parameter.Value = (Int64)toIndex;
				myCMD.Parameters.Add(parameter);
			}
		
			// Output NUMBER filled by the procedure. It is read only after the reader has been
			// closed, further down.
			parameter = new OracleParameter("PNUM_COUNT", OracleType.Number);
			parameter.Direction = ParameterDirection.Output;
			myCMD.Parameters.Add(parameter);
		
			parameter = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
			parameter.Direction = ParameterDirection.Output;
			myCMD.Parameters.Add(parameter);
		
			DataAccessHelper.LogDbCommand(myCMD.CommandText, new String[] {"General"}, myCMD, "command");

			// A null list is replaced with a new List<TItem>, so the return value is never null,
			// even when an exception is swallowed.
			if (result == null)
				result = new List<TItem>();	

			// This stays 0 if anything fails before the output parameter is read. A swallowed
			// error therefore yields a count of 0 together with whatever rows were already
			// appended.
			Int64 count2 = 0;
			try
			{
				using (OracleConnection myConn = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"))
				{
					myCMD.Connection = myConn;
					ConnectionProcessorConfigurationSection.Open(myConn);

					using (OracleDataReader myDataReader = myCMD.ExecuteReader())
					{
						// These are the same 27 ordinals as in ReadLibrettoById, so the SPC_R_LIBR
						// cursor has to return exactly these column names.
						Int32 LIBR_ATTENDIBILITAOrd0 = myDataReader.GetOrdinal("LIBR_ATTENDIBILITA");
						Int32 LIBR_CAUS_IDOrd0 = myDataReader.GetOrdinal("LIBR_CAUS_ID");
						Int32 LIBR_COMU_IDOrd0 = myDataReader.GetOrdinal("LIBR_COMU_ID");
						Int32 LIBR_DATA_ANNULLAMENTOOrd0 = myDataReader.GetOrdinal("LIBR_DATA_ANNULLAMENTO");
						Int32 LIBR_DATA_CREAZIONEOrd0 = myDataReader.GetOrdinal("LIBR_DATA_CREAZIONE");
						Int32 LIBR_DATA_INSERIMENTOOrd0 = myDataReader.GetOrdinal("LIBR_DATA_INSERIMENTO");
						Int32 LIBR_DATA_MODIFICAOrd0 = myDataReader.GetOrdinal("LIBR_DATA_MODIFICA");
						Int32 LIBR_DATA_SOSPENSIONEOrd0 = myDataReader.GetOrdinal("LIBR_DATA_SOSPENSIONE");
						Int32 LIBR_DATA_VALIDAZIONEOrd0 = myDataReader.GetOrdinal("LIBR_DATA_VALIDAZIONE");
						Int32 LIBR_IDOrd0 = myDataReader.GetOrdinal("LIBR_ID");
						Int32 LIBR_LINGUAOrd0 = myDataReader.GetOrdinal("LIBR_LINGUA");
						Int32 LIBR_LOCKEDOrd0 = myDataReader.GetOrdinal("LIBR_LOCKED");
						Int32 LIBR_NUMERO_ISCRIZIONEOrd0 = myDataReader.GetOrdinal("LIBR_NUMERO_ISCRIZIONE");
						Int32 LIBR_PROTOCOLLO_ANNOOrd0 = myDataReader.GetOrdinal("LIBR_PROTOCOLLO_ANNO");
						Int32 LIBR_PROTOCOLLO_NUMEROOrd0 = myDataReader.GetOrdinal("LIBR_PROTOCOLLO_NUMERO");
						Int32 LIBR_PROTOCOLLO_UFF_ANNOOrd0 = myDataReader.GetOrdinal("LIBR_PROTOCOLLO_UFF_ANNO");
						Int32 LIBR_PROTOCOLLO_UFF_NUMEROOrd0 = myDataReader.GetOrdinal("LIBR_PROTOCOLLO_UFF_NUMERO");
						Int32 LIBR_PROV_IDOrd0 = myDataReader.GetOrdinal("LIBR_PROV_ID");
						Int32 LIBR_QUAL_IDOrd0 = myDataReader.GetOrdinal("LIBR_QUAL_ID");
						Int32 LIBR_RECORD_VEROrd0 = myDataReader.GetOrdinal("LIBR_RECORD_VER");
						Int32 LIBR_STAT_IDOrd0 = myDataReader.GetOrdinal("LIBR_STAT_ID");
						Int32 LIBR_TECNICO_COMPILATOREOrd0 = myDataReader.GetOrdinal("LIBR_TECNICO_COMPILATORE");
						Int32 LIBR_TECNICO_UFFICIOOrd0 = myDataReader.GetOrdinal("LIBR_TECNICO_UFFICIO");
						Int32 LIBR_UFFI_IDOrd0 = myDataReader.GetOrdinal("LIBR_UFFI_ID");
						Int32 LIBR_UTENTE_INSERIMENTOOrd0 = myDataReader.GetOrdinal("LIBR_UTENTE_INSERIMENTO");
						Int32 LIBR_UTENTE_MODIFICAOrd0 = myDataReader.GetOrdinal("LIBR_UTENTE_MODIFICA");
						Int32 LIBR_DAT_VALIDOOrd0 = myDataReader.GetOrdinal("LIBR_DAT_VALIDO");
						
						// There is no row limit on the client side. Every row the cursor returns
						// becomes one appended entity, in cursor order.
						while (myDataReader.Read())
						{
							TItem toAppend = new TItem();

							
							toAppend.Attendibilita = (myDataReader.IsDBNull(LIBR_ATTENDIBILITAOrd0) ? (byte?)null : (byte?)myDataReader.GetInt32(LIBR_ATTENDIBILITAOrd0));
							toAppend.CausId = myDataReader.GetInt64(LIBR_CAUS_IDOrd0);
							toAppend.ComuId = myDataReader.GetInt64(LIBR_COMU_IDOrd0);
							toAppend.DataAnnullamento = (myDataReader.IsDBNull(LIBR_DATA_ANNULLAMENTOOrd0) ? (DateTime?)null : (DateTime?)myDataReader.GetDateTime(LIBR_DATA_ANNULLAMENTOOrd0));
							toAppend.DataCreazione = myDataReader.GetDateTime(LIBR_DATA_CREAZIONEOrd0);
							toAppend.DataInserimento = myDataReader.GetDateTime(LIBR_DATA_INSERIMENTOOrd0);
							toAppend.DataModifica = (myDataReader.IsDBNull(LIBR_DATA_MODIFICAOrd0) ? (DateTime?)null : (DateTime?)myDataReader.GetDateTime(LIBR_DATA_MODIFICAOrd0));
							toAppend.DataSospensione = (myDataReader.IsDBNull(LIBR_DATA_SOSPENSIONEOrd0) ? (DateTime?)null : (DateTime?)myDataReader.GetDateTime(LIBR_DATA_SOSPENSIONEOrd0));
							toAppend.DataValidazione = (myDataReader.IsDBNull(LIBR_DATA_VALIDAZIONEOrd0) ? (DateTime?)null : (DateTime?)myDataReader.GetDateTime(LIBR_DATA_VALIDAZIONEOrd0));
							toAppend.Id = myDataReader.GetInt64(LIBR_IDOrd0);
							toAppend.Lingua = myDataReader.GetString(LIBR_LINGUAOrd0);
							toAppend.Locked = myDataReader.GetInt32(LIBR_LOCKEDOrd0) > 0;
							toAppend.NumeroIscrizione = (myDataReader.IsDBNull(LIBR_NUMERO_ISCRIZIONEOrd0) ? (Double?)null : (Double?)myDataReader.GetInt64(LIBR_NUMERO_ISCRIZIONEOrd0));
							toAppend.ProtocolloAnno = (short)myDataReader.GetInt32(LIBR_PROTOCOLLO_ANNOOrd0);
							toAppend.ProtocolloNumero = myDataReader.GetInt32(LIBR_PROTOCOLLO_NUMEROOrd0);
							toAppend.ProtocolloUffAnno = (myDataReader.IsDBNull(LIBR_PROTOCOLLO_UFF_ANNOOrd0) ? (short?)null : (short?)myDataReader.GetInt32(LIBR_PROTOCOLLO_UFF_ANNOOrd0));
							toAppend.ProtocolloUffNumero = (myDataReader.IsDBNull(LIBR_PROTOCOLLO_UFF_NUMEROOrd0) ? (Int32?)null : (Int32?)myDataReader.GetInt32(LIBR_PROTOCOLLO_UFF_NUMEROOrd0));
							toAppend.ProvId = myDataReader.GetString(LIBR_PROV_IDOrd0);
							toAppend.QualId = myDataReader.GetInt64(LIBR_QUAL_IDOrd0);
							toAppend.RecordVer = myDataReader.GetInt32(LIBR_RECORD_VEROrd0);
							toAppend.StatId = myDataReader.GetInt64(LIBR_STAT_IDOrd0);
							toAppend.TecnicoCompilatore = myDataReader.GetString(LIBR_TECNICO_COMPILATOREOrd0);
							toAppend.TecnicoUfficio = (myDataReader.IsDBNull(LIBR_TECNICO_UFFICIOOrd0) ? null : myDataReader.GetString(LIBR_TECNICO_UFFICIOOrd0));
							toAppend.UffiId = (myDataReader.IsDBNull(LIBR_UFFI_IDOrd0) ? (Int64?)null : (Int64?)myDataReader.GetInt64(LIBR_UFFI_IDOrd0));
							toAppend.UtenteInserimento = myDataReader.GetString(LIBR_UTENTE_INSERIMENTOOrd0);
							toAppend.UtenteModifica = (myDataReader.IsDBNull(LIBR_UTENTE_MODIFICAOrd0) ? null : myDataReader.GetString(LIBR_UTENTE_MODIFICAOrd0));
							toAppend.DatValido = myDataReader.GetInt32(LIBR_DAT_VALIDOOrd0) > 0;

							// Imposto lo stato dell'entità come "non_modificata" poichè è stata appena caricata dal DB
							((BaseEntity)(object)toAppend).Status = EntityStatus.non_modificata;

							// An entity is added only after all its properties and its status are
							// set. A row that fails partway through is never added to the list.
							result.Add(toAppend);
						}
						myDataReader.Close();
						myConn.Close();
					}
					// Output parameter values can be read once the reader is closed, which is why
					// PNUM_COUNT is read after the inner using block. Convert.ToInt64 turns the
					// boxed NUMBER into an Int64, and a DBNull value would throw here.
					count2 = Convert.ToInt64(myCMD.Parameters["PNUM_COUNT"].Value);
				}
			}
			catch (Exception ex)
			{
				if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
					throw;
			}
			// count is assigned outside the try block, so the out parameter is set even when the
			// policy swallows an exception.
			count = count2;
			return result;
		}
		 
		/// <summary>
		/// Non-generic overload that passes every criterion, the paging bounds and the list through
		/// to the generic filter read unchanged.
		/// </summary>
		public IList<Libretto> ReadLibrettiByFilter(
			String TecnicoCompilatore,
			Int16? ProtocolloAnno,
			Int32? ProtocolloNumero,
			String TecnicoUfficio,
			String UtenteInserimento,
			Int64? ComuId,
			String ProvId,
			Int64? UffiId,
			Int64? CausId,
			Int64? StatId,
			Int64? QualId,
			Boolean onlyValidatable,
			Boolean onlyDeletable,
			Boolean withOutValidatable,

			Int64? fromIndex,
			Int64? toIndex,
			IList<Libretto> result,
			out Int64 count,
			ConnectionString connectionString
		)
		{
			 return ReadLibrettiByFilter<Libretto>(
				 TecnicoCompilatore,
				ProtocolloAnno,
				ProtocolloNumero,
				TecnicoUfficio,
				UtenteInserimento,
				ComuId,
				ProvId,
				UffiId,
				CausId,
				StatId,
				QualId,
			    onlyValidatable,
				onlyDeletable,
				withOutValidatable,

				fromIndex,
				toIndex,
				result,
				out count,
				connectionString
			 );
		}
		
		/// <summary>
		/// Filtered and paged read. Each nullable or reference criterion is bound only when it is
		/// non-null, so null means "no condition sent for that column". The three flags are sent on
		/// every call. Rows are appended to result and the total comes back in count, exactly as in
		/// ReadAllLibretti.
		/// </summary>
		public IList<TItem> ReadLibrettiByFilter<TItem>(
			String TecnicoCompilatore,
			Int16? ProtocolloAnno,
			Int32? ProtocolloNumero,
			String TecnicoUfficio,
			String UtenteInserimento,
			Int64? ComuId,
			String ProvId,
			Int64? UffiId,
			Int64? CausId,
			Int64? StatId,
			Int64? QualId,
			Boolean onlyValidatable,
			Boolean onlyDeletable,
			Boolean withOutValidatable,

			Int64? fromIndex,
			Int64? toIndex,
			IList<TItem> result,
			out Int64 count,
			ConnectionString connectionString
		) where TItem: Libretto, new()
		{
			OracleCommand myCMD = new OracleCommand("PCK_LIBR_R_MSORACLE_GEN.SPC_RF_LIBR");
			myCMD.CommandType = CommandType.StoredProcedure;

			OracleParameter parameter;
			
			// Strings are checked only for null, so an empty string is still bound and sent as a
			// criterion.
			if (TecnicoCompilatore != null)
			{
				parameter = new OracleParameter("PVAR_LIBR_TECNICO_COMPILATORE", OracleType.VarChar);
				parameter.Value = (string)TecnicoCompilatore;
				myCMD.Parameters.Add(parameter);
			}			
			// The nullable numeric criteria are unwrapped with a cast only after the null check,
			// so the cast cannot fail on a missing value.
			if (ProtocolloAnno != null)
			{
				parameter = new OracleParameter("PNUM_LIBR_PROTOCOLLO_ANNO", OracleType.Number);
				parameter.Value = (Int16)ProtocolloAnno;
				myCMD.Parameters.Add(parameter);
			}			
			if (ProtocolloNumero != null)
			{
				parameter = new OracleParameter("PNUM_LIBR_PROTOCOLLO_NUMERO", OracleType.Number);
				parameter.Value = (Int32)ProtocolloNumero;
				myCMD.Parameters.Add(parameter);
			}			
			if (TecnicoUfficio != null)
			{
				parameter = new OracleParameter("PVAR_LIBR_TECNICO_UFFICIO", OracleType.VarChar);
				parameter.Value = (string)TecnicoUfficio;
				myCMD.Parameters.Add(parameter);
			}			
			if (UtenteInserimento != null)
			{
				parameter = new OracleParameter("PVAR_LIBR_UTENTE_INSERIMENTO", OracleType.VarChar);
				parameter.Value = (string)UtenteInserimento;
				myCMD.Parameters.Add(parameter);
			}			
			if (ComuId != null)
			{
				parameter = new OracleParameter("PNUM_LIBR_COMU_ID", OracleType.Number);
				parameter.Value = (Int64)ComuId;
				myCMD.Parameters.Add(parameter);
			}			
			if (ProvId != null)
			{
				parameter = new OracleParameter("PVAR_LIBR_PROV_ID", OracleType.VarChar);
				parameter.Value = (string)ProvId;
				myCMD.Parameters.Add(parameter);
			}			
			if (UffiId != null)
			{
				parameter = new OracleParameter("PNUM_LIBR_UFFI_ID", OracleType.Number);
				parameter.Value = (Int64)UffiId;
				myCMD.Parameters.Add(parameter);
			}			
			if (CausId != null)
			{
				parameter = new OracleParameter("PNUM_LIBR_CAUS_ID", OracleType.Number);
				parameter.Value = (Int64)CausId;
				myCMD.Parameters.Add(parameter);
			}			
			if (StatId != null)
			{
				parameter = new OracleParameter("PNUM_LIBR_STAT_ID", OracleType.Number);
				parameter.Value = (Int64)StatId;
				myCMD.Parameters.Add(parameter);
			}			
			if (QualId != null)
			{
				parameter = new OracleParameter("PNUM_LIBR_QUAL_ID", OracleType.Number);
				parameter.Value = (Int64)QualId;
				myCMD.Parameters.Add(parameter);
			}
			
			// The three flags are bound on every call, including when they are false. Each bool is
			// assigned directly as the value of a NUMBER parameter, unlike Locked and DatValido in
			// PersistLibretto, which are turned into 1 or 0 first.
			parameter = new OracleParameter("PNUM_ONLYVALIDATABLE", OracleType.Number);
			parameter.Value = onlyValidatable;
			myCMD.Parameters.Add(parameter);			
			
			parameter = new OracleParameter("PNUM_ONLYDELETABLE", OracleType.Number);
			parameter.Value = onlyDeletable;
			myCMD.Parameters.Add(parameter);			

			// withOutValidatable is sent under the name PNUM_WOVALIDATED.
			parameter = new OracleParameter("PNUM_WOVALIDATED", OracleType.Number);
			parameter.Value = withOutValidatable;
			myCMD.Parameters.Add(parameter);	
			
			// The paging bounds follow the same rule as in ReadAllLibretti: they are left off the
			// command when null.
			if (fromIndex != null)
			{
				parameter = new OracleParameter("PNUM_FROM_INDEX", OracleType.Number);
				parameter.Value = (Int64)fromIndex;
				myCMD.Parameters.Add(parameter);
			}

			if (toIndex != null)
			{
				parameter = new OracleParameter("PNUM_TO_INDEX", OracleType.Number);
				parameter.Value = (Int64)toIndex;
				myCMD.Parameters.Add(parameter);
			}
		
			// The count output and the cursor are always bound last, whatever criteria were given.
			parameter = new OracleParameter("PNUM_COUNT", OracleType.Number);
			parameter.Direction = ParameterDirection.Output;
			myCMD.Parameters.Add(parameter);
		
			parameter = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
			parameter.Direction = ParameterDirection.Output;
			myCMD.Parameters.Add(parameter);
		
			DataAccessHelper.LogDbCommand(myCMD.CommandText, new String[] {"General"}, myCMD, "command");

			// As in ReadAllLibretti, a null list becomes a new empty list, so callers always get a
			// list back.
			if (result == null)
				result = new List<TItem>();	

			// This remains 0 unless the procedure finishes and the count output is read.
			Int64 count2 = 0;
			try
			{
				using (OracleConnection myConn = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"))
				{
					myCMD.Connection = myConn;
					ConnectionProcessorConfigurationSection.Open(myConn);

					using (OracleDataReader myDataReader = myCMD.ExecuteReader())
					{
						// Same column set again. SPC_RF_LIBR must return all 27 names read here,
						// or GetOrdinal throws before any row is mapped.
						Int32 LIBR_ATTENDIBILITAOrd0 = myDataReader.GetOrdinal("LIBR_ATTENDIBILITA");
						Int32 LIBR_CAUS_IDOrd0 = myDataReader.GetOrdinal("LIBR_CAUS_ID");
						Int32 LIBR_COMU_IDOrd0 = myDataReader.GetOrdinal("LIBR_COMU_ID");
						Int32 LIBR_DATA_ANNULLAMENTOOrd0 = myDataReader.GetOrdinal("LIBR_DATA_ANNULLAMENTO");
						Int32 LIBR_DATA_CREAZIONEOrd0 = myDataReader.GetOrdinal("LIBR_DATA_CREAZIONE");
						Int32 LIBR_DATA_INSERIMENTOOrd0 = myDataReader.GetOrdinal("LIBR_DATA_INSERIMENTO");
						Int32 LIBR_DATA_MODIFICAOrd0 = myDataReader.GetOrdinal("LIBR_DATA_MODIFICA");
						Int32 LIBR_DATA_SOSPENSIONEOrd0 = myDataReader.GetOrdinal("LIBR_DATA_SOSPENSIONE");
						Int32 LIBR_DATA_VALIDAZIONEOrd0 = myDataReader.GetOrdinal("LIBR_DATA_VALIDAZIONE");
						Int32 LIBR_IDOrd0 = myDataReader.GetOrdinal("LIBR_ID");
						Int32 LIBR_LINGUAOrd0 = myDataReader.GetOrdinal("LIBR_LINGUA");
						Int32 LIBR_LOCKEDOrd0 = myDataReader.GetOrdinal("LIBR_LOCKED");
						Int32 LIBR_NUMERO_ISCRIZIONEOrd0 = myDataReader.GetOrdinal("LIBR_NUMERO_ISCRIZIONE");
						Int32 LIBR_PROTOCOLLO_ANNOOrd0 = myDataReader.GetOrdinal("LIBR_PROTOCOLLO_ANNO");
						Int32 LIBR_PROTOCOLLO_NUMEROOrd0 = myDataReader.GetOrdinal("LIBR_PROTOCOLLO_NUMERO");
						Int32 LIBR_PROTOCOLLO_UFF_ANNOOrd0 = myDataReader.GetOrdinal("LIBR_PROTOCOLLO_UFF_ANNO");
						Int32 LIBR_PROTOCOLLO_UFF_NUMEROOrd0 = myDataReader.GetOrdinal("LIBR_PROTOCOLLO_UFF_NUMERO");
						Int32 LIBR_PROV_IDOrd0 = myDataReader.GetOrdinal("LIBR_PROV_ID");
						Int32 LIBR_QUAL_IDOrd0 = myDataReader.GetOrdinal("LIBR_QUAL_ID");
						Int32 LIBR_RECORD_VEROrd0 = myDataReader.GetOrdinal("LIBR_RECORD_VER");
						Int32 LIBR_STAT_IDOrd0 = myDataReader.GetOrdinal("LIBR_STAT_ID");
						Int32 LIBR_TECNICO_COMPILATOREOrd0 = myDataReader.GetOrdinal("LIBR_TECNICO_COMPILATORE");
						Int32 LIBR_TECNICO_UFFICIOOrd0 = myDataReader.GetOrdinal("LIBR_TECNICO_UFFICIO");
						Int32 LIBR_UFFI_IDOrd0 = myDataReader.GetOrdinal("LIBR_UFFI_ID");
						Int32 LIBR_UTENTE_INSERIMENTOOrd0 = myDataReader.GetOrdinal("LIBR_UTENTE_INSERIMENTO");
						Int32 LIBR_UTENTE_MODIFICAOrd0 = myDataReader.GetOrdinal("LIBR_UTENTE_MODIFICA");
						Int32 LIBR_DAT_VALIDOOrd0 = myDataReader.GetOrdinal("LIBR_DAT_VALIDO");
						
						// Each matching row becomes one appended entity. An empty cursor leaves
						// result unchanged and only updates count.
						while (myDataReader.Read())
						{
							TItem toAppend = new TItem();

							
							toAppend.Attendibilita = (myDataReader.IsDBNull(LIBR_ATTENDIBILITAOrd0) ? (byte?)null : (byte?)myDataReader.GetInt32(LIBR_ATTENDIBILITAOrd0));
							toAppend.CausId = myDataReader.GetInt64(LIBR_CAUS_IDOrd0);
							toAppend.ComuId = myDataReader.GetInt64(LIBR_COMU_IDOrd0);
							toAppend.DataAnnullamento = (myDataReader.IsDBNull(LIBR_DATA_ANNULLAMENTOOrd0) ? (DateTime?)null : (DateTime?)myDataReader.GetDateTime(LIBR_DATA_ANNULLAMENTOOrd0));
							toAppend.DataCreazione = myDataReader.GetDateTime(LIBR_DATA_CREAZIONEOrd0);
							toAppend.DataInserimento = myDataReader.GetDateTime(LIBR_DATA_INSERIMENTOOrd0);
							toAppend.DataModifica = (myDataReader.IsDBNull(LIBR_DATA_MODIFICAOrd0) ? (DateTime?)null : (DateTime?)myDataReader.GetDateTime(LIBR_DATA_MODIFICAOrd0));
							toAppend.DataSospensione = (myDataReader.IsDBNull(LIBR_DATA_SOSPENSIONEOrd0) ? (DateTime?)null : (DateTime?)myDataReader.GetDateTime(LIBR_DATA_SOSPENSIONEOrd0));
							toAppend.DataValidazione = (myDataReader.IsDBNull(LIBR_DATA_VALIDAZIONEOrd0) ? (DateTime?)null : (DateTime?)myDataReader.GetDateTime(LIBR_DATA_VALIDAZIONEOrd0));
							toAppend.Id = myDataReader.GetInt64(LIBR_IDOrd0);
							toAppend.Lingua = myDataReader.GetString(LIBR_LINGUAOrd0);
							toAppend.Locked = myDataReader.GetInt32(LIBR_LOCKEDOrd0) > 0;
							toAppend.NumeroIscrizione = (myDataReader.IsDBNull(LIBR_NUMERO_ISCRIZIONEOrd0) ? (Double?)null : (Double?)myDataReader.GetInt64(LIBR_NUMERO_ISCRIZIONEOrd0));
							toAppend.ProtocolloAnno = (short)myDataReader.GetInt32(LIBR_PROTOCOLLO_ANNOOrd0);
							toAppend.ProtocolloNumero = myDataReader.GetInt32(LIBR_PROTOCOLLO_NUMEROOrd0);
							toAppend.ProtocolloUffAnno = (myDataReader.IsDBNull(LIBR_PROTOCOLLO_UFF_ANNOOrd0) ? (short?)null : (short?)myDataReader.GetInt32(LIBR_PROTOCOLLO_UFF_ANNOOrd0));
							toAppend.ProtocolloUffNumero = (myDataReader.IsDBNull(LIBR_PROTOCOLLO_UFF_NUMEROOrd0) ? (Int32?)null : (Int32?)myDataReader.GetInt32(LIBR_PROTOCOLLO_UFF_NUMEROOrd0));
							toAppend.ProvId = myDataReader.GetString(LIBR_PROV_IDOrd0);
							toAppend.QualId = myDataReader.GetInt64(LIBR_QUAL_IDOrd0);
							toAppend.RecordVer = myDataReader.GetInt32(LIBR_RECORD_VEROrd0);
							toAppend.StatId = myDataReader.GetInt64(LIBR_STAT_IDOrd0);
							toAppend.TecnicoCompilatore = myDataReader.GetString(LIBR_TECNICO_COMPILATOREOrd0);
							toAppend.TecnicoUfficio = (myDataReader.IsDBNull(LIBR_TECNICO_UFFICIOOrd0) ? null : myDataReader.GetString(LIBR_TECNICO_UFFICIOOrd0));
							toAppend.UffiId = (myDataReader.IsDBNull(LIBR_UFFI_IDOrd0) ? (Int64?)null : (Int64?)myDataReader.GetInt64(LIBR_UFFI_IDOrd0));
							toAppend.UtenteInserimento = myDataReader.GetString(LIBR_UTENTE_INSERIMENTOOrd0);
							toAppend.UtenteModifica = (myDataReader.IsDBNull(LIBR_UTENTE_MODIFICAOrd0) ? null : myDataReader.GetString(LIBR_UTENTE_MODIFICAOrd0));
							toAppend.DatValido = myDataReader.GetInt32(LIBR_DAT_VALIDOOrd0) > 0;

							// Imposto lo stato dell'entità come "non_modificata" poichè è stata appena caricata dal DB
							((BaseEntity)(object)toAppend).Status = EntityStatus.non_modificata;

							result.Add(toAppend);
						}
						myDataReader.Close();
						myConn.Close();
					}
					// The total comes from the procedure, not from the list, so it can differ from
					// the number of rows appended on this page.
					count2 = Convert.ToInt64(myCMD.Parameters["PNUM_COUNT"].Value);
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
		/// Returns true when the procedure reports a count above zero for id. A swallowed exception
		/// returns false, the same answer as a missing record, so the result alone cannot tell the
		/// two apart.
		/// </summary>
		public Boolean ExistsLibretto(Int64 id, ConnectionString connectionString)
		{
			OracleCommand myCMD = new OracleCommand("PCK_LIBR_R_MSORACLE_GEN.SPC_E_LIBR");
			myCMD.CommandType = CommandType.StoredProcedure;

			OracleParameter parameter;
			
			parameter = new OracleParameter("PNUM_LIBR_ID", OracleType.Number);
			parameter.Value = (Int64)id;
			myCMD.Parameters.Add(parameter);

			// PNUM_COUNT is the only result. No cursor is bound, so ExecuteNonQuery is enough.
			parameter = new OracleParameter("PNUM_COUNT", OracleType.Number);
			parameter.Direction = ParameterDirection.Output;
			myCMD.Parameters.Add(parameter);
		
			DataAccessHelper.LogDbCommand(myCMD.CommandText, new String[] {"General"}, myCMD, "command");
		
			// Starts as false, so both a zero count and a swallowed error return false.
			bool exists = false;
			try
			{
				// The connection comes through the obsolete GetConnection wrapper, which calls the
				// same configuration helper as the other methods.
				using (OracleConnection myConn = GetConnection(connectionString))
				{
					myCMD.Connection = myConn;
					ConnectionProcessorConfigurationSection.Open(myConn);
					myCMD.ExecuteNonQuery();
					myConn.Close();
					// Output values stay on the parameter object after execution, so reading after
					// Close works. The cast expects the NUMBER to be boxed as decimal; a NULL
					// count would fail the cast and go to the policy.
					exists = (decimal)myCMD.Parameters["PNUM_COUNT"].Value > 0;
				}
			}
			catch (Exception ex)
			{
				if(BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
					throw;
			}
			return exists;
		}
		
		/// <summary>
		/// Non-generic overload. It returns the entity rebuilt from the write procedure's cursor,
		/// as the generic version does.
		/// </summary>
		public Libretto PersistLibretto(Libretto toPersist, Boolean checkversion, ConnectionString connectionString)
		{
			 return PersistLibretto<Libretto>(toPersist, checkversion, connectionString);
		}  		
		
		/// <summary>
		/// Inserts, updates or deletes the entity, choosing the operation from its state via
		/// GetOperationTypeChar. It returns the row the write procedure sends back in its cursor,
		/// as a fresh TItem. toPersist itself is not changed, so callers have to use the returned
		/// instance.
		/// </summary>
		public TItem PersistLibretto<TItem>(TItem toPersist, Boolean checkversion, ConnectionString connectionString) where TItem: Libretto, new()
		{
			// A null operation means there is nothing to write. The entity is returned as passed,
			// and no script is built and no connection is opened.
			char? operation = DataAccessHelper.GetOperationTypeChar(toPersist);
			if (operation == null)
				return toPersist;

			// aSB builds an anonymous PL/SQL block that matches this call, with the same values
			// written in. It is only written to the log; the database receives myCMD.
			StringBuilder aSB = new StringBuilder();

			aSB.AppendLine("DECLARE");
			// The declarations take their types from the table columns through %TYPE, so the
			// logged block follows column type changes with no edit here.
			aSB.AppendLine("	PCHA_OPER_TYPE PCK_BELDETOR_DECLARATIONS.gtyp_cha_dboperation;");
			aSB.AppendFormat("	PNUM_LIBR_ATTENDIBILITA {0}%TYPE;", "PGEO_LIBRETTI.LIBR_ATTENDIBILITA");
			aSB.AppendFormat("	PNUM_LIBR_CAUS_ID {0}%TYPE;", "PGEO_LIBRETTI.LIBR_CAUS_ID");
			aSB.AppendFormat("	PNUM_LIBR_COMU_ID {0}%TYPE;", "PGEO_LIBRETTI.LIBR_COMU_ID");
			aSB.AppendFormat("	PDTM_LIBR_DATA_ANNULLAMENTO {0}%TYPE;", "PGEO_LIBRETTI.LIBR_DATA_ANNULLAMENTO");
			aSB.AppendFormat("	PDTM_LIBR_DATA_CREAZIONE {0}%TYPE;", "PGEO_LIBRETTI.LIBR_DATA_CREAZIONE");
			aSB.AppendFormat("	PDTM_LIBR_DATA_INSERIMENTO {0}%TYPE;", "PGEO_LIBRETTI.LIBR_DATA_INSERIMENTO");
			aSB.AppendFormat("	PDTM_LIBR_DATA_MODIFICA {0}%TYPE;", "PGEO_LIBRETTI.LIBR_DATA_MODIFICA");
			aSB.AppendFormat("	PDTM_LIBR_DATA_SOSPENSIONE {0}%TYPE;", "PGEO_LIBRETTI.LIBR_DATA_SOSPENSIONE");
			aSB.AppendFormat("	PDTM_LIBR_DATA_VALIDAZIONE {0}%TYPE;", "PGEO_LIBRETTI.LIBR_DATA_VALIDAZIONE");
			aSB.AppendFormat("	PNUM_LIBR_ID {0}%TYPE;", "PGEO_LIBRETTI.LIBR_ID");
			aSB.AppendFormat("	PVAR_LIBR_LINGUA {0}%TYPE;", "PGEO_LIBRETTI.LIBR_LINGUA");
			aSB.AppendFormat("	PNUM_LIBR_LOCKED {0}%TYPE;", "PGEO_LIBRETTI.LIBR_LOCKED");
			aSB.AppendFormat("	PNUM_LIBR_NUMERO_ISCRIZIONE {0}%TYPE;", "PGEO_LIBRETTI.LIBR_NUMERO_ISCRIZIONE");
			aSB.AppendFormat("	PNUM_LIBR_PROTOCOLLO_ANNO {0}%TYPE;", "PGEO_LIBRETTI.LIBR_PROTOCOLLO_ANNO");
			aSB.AppendFormat("	PNUM_LIBR_PROTOCOLLO_NUMERO {0}%TYPE;", "PGEO_LIBRETTI.LIBR_PROTOCOLLO_NUMERO");
			aSB.AppendFormat("	PNUM_LIBR_PROTOCOLLO_UFF_ANNO {0}%TYPE;", "PGEO_LIBRETTI.LIBR_PROTOCOLLO_UFF_ANNO");
			// The local variable and the bound parameter are both spelled ...UFF_NUMER, while the
			// table column is LIBR_PROTOCOLLO_UFF_NUMERO. The declaration, the assignment and the
			// call list must all keep this same spelling.
			aSB.AppendFormat("	PNUM_LIBR_PROTOCOLLO_UFF_NUMER {0}%TYPE;", "PGEO_LIBRETTI.LIBR_PROTOCOLLO_UFF_NUMERO");
			aSB.AppendFormat("	PVAR_LIBR_PROV_ID {0}%TYPE;", "PGEO_LIBRETTI.LIBR_PROV_ID");
			aSB.AppendFormat("	PNUM_LIBR_QUAL_ID {0}%TYPE;", "PGEO_LIBRETTI.LIBR_QUAL_ID");
			aSB.AppendFormat("	PNUM_LIBR_RECORD_VER {0}%TYPE;", "PGEO_LIBRETTI.LIBR_RECORD_VER");
			aSB.AppendFormat("	PNUM_LIBR_STAT_ID {0}%TYPE;", "PGEO_LIBRETTI.LIBR_STAT_ID");
			aSB.AppendFormat("	PVAR_LIBR_TECNICO_COMPILATORE {0}%TYPE;", "PGEO_LIBRETTI.LIBR_TECNICO_COMPILATORE");
			aSB.AppendFormat("	PVAR_LIBR_TECNICO_UFFICIO {0}%TYPE;", "PGEO_LIBRETTI.LIBR_TECNICO_UFFICIO");
			aSB.AppendFormat("	PNUM_LIBR_UFFI_ID {0}%TYPE;", "PGEO_LIBRETTI.LIBR_UFFI_ID");
			aSB.AppendFormat("	PVAR_LIBR_UTENTE_INSERIMENTO {0}%TYPE;", "PGEO_LIBRETTI.LIBR_UTENTE_INSERIMENTO");
			aSB.AppendFormat("	PVAR_LIBR_UTENTE_MODIFICA {0}%TYPE;", "PGEO_LIBRETTI.LIBR_UTENTE_MODIFICA");
			aSB.AppendFormat("	PNUM_LIBR_DAT_VALIDO {0}%TYPE;", "PGEO_LIBRETTI.LIBR_DAT_VALIDO");

			// These three locals are typed by the write package's cursor and record types, not by
			// table columns.
			aSB.AppendLine("	PNUM_CHECK_RECORD_VER NUMBER;");
			aSB.AppendLine("	PCUR_CURSOR PCK_LIBR_W_MSORACLE_GEN.GCUR_P_LIBR;");
			aSB.AppendLine("	LREC PCK_LIBR_W_MSORACLE_GEN.GREC_P_LIBR;");
			aSB.AppendLine("BEGIN");

			// This is the only command that reaches the database. Everything appended to aSB
			// mirrors its parameters.
			OracleCommand myCMD = new OracleCommand("PCK_LIBR_W_MSORACLE_GEN.SPC_P_LIBR");
			myCMD.CommandType = CommandType.StoredProcedure;

			OracleParameter parameter;


			// The operation character comes from GetOperationTypeChar. DeleteLibretto passes 'D'
			// to this same procedure directly.
			parameter = new OracleParameter("PCHA_OPER_TYPE", OracleType.Char);
			parameter.Value = (char)operation;
			myCMD.Parameters.Add(parameter);
			aSB.AppendFormat("	PCHA_OPER_TYPE:='{0}';", (char)operation);
			aSB.AppendLine();

			parameter = new OracleParameter("PNUM_CHECK_RECORD_VER", OracleType.Number);
			// checkversion is sent as 1 or 0. The script line below prints parameter.Value, so the
			// log shows the same number that was bound.
			parameter.Value = (bool)checkversion ? 1 : 0;
			myCMD.Parameters.Add(parameter);
			aSB.AppendFormat("	PNUM_CHECK_RECORD_VER:={0};", parameter.Value);
			aSB.AppendLine();

			// This output cursor is where the returned entity comes from. It gets no script
			// assignment because the block declares PCUR_CURSOR and passes it in the call.
			parameter = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
			parameter.Direction = ParameterDirection.Output;
			myCMD.Parameters.Add(parameter);


			// Optional values are bound only when present. A null property leaves out both the
			// parameter and its script assignment, so the script variable stays NULL, as every
			// uninitialised PL/SQL variable starts.
			if (toPersist.Attendibilita != null)
			{
				parameter = new OracleParameter("PNUM_LIBR_ATTENDIBILITA", OracleType.Number);
				parameter.Value = (byte?)toPersist.Attendibilita;
				myCMD.Parameters.Add(parameter);
				// FormatParameterForOracleExecute renders the bound value as script text. The
				// trailing \n keeps one assignment per line.
				aSB.AppendFormat("	PNUM_LIBR_ATTENDIBILITA:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(parameter));
			}

			// Non-nullable properties are always bound, so these columns receive the entity's
			// value even when it is 0 or a default date.
			parameter = new OracleParameter("PNUM_LIBR_CAUS_ID", OracleType.Number);
			parameter.Value = (Int64)toPersist.CausId;
			myCMD.Parameters.Add(parameter);
			aSB.AppendFormat("	PNUM_LIBR_CAUS_ID:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(parameter));

			parameter = new OracleParameter("PNUM_LIBR_COMU_ID", OracleType.Number);
			parameter.Value = (Int64)toPersist.ComuId;
			myCMD.Parameters.Add(parameter);
			aSB.AppendFormat("	PNUM_LIBR_COMU_ID:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(parameter));

			if (toPersist.DataAnnullamento != null)
			{
				parameter = new OracleParameter("PDTM_LIBR_DATA_ANNULLAMENTO", OracleType.DateTime);
				parameter.Value = (DateTime?)toPersist.DataAnnullamento;
				myCMD.Parameters.Add(parameter);
				aSB.AppendFormat("	PDTM_LIBR_DATA_ANNULLAMENTO:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(parameter));
			}

			parameter = new OracleParameter("PDTM_LIBR_DATA_CREAZIONE", OracleType.DateTime);
			parameter.Value = (DateTime)toPersist.DataCreazione;
			myCMD.Parameters.Add(parameter);
			aSB.AppendFormat("	PDTM_LIBR_DATA_CREAZIONE:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(parameter));

			parameter = new OracleParameter("PDTM_LIBR_DATA_INSERIMENTO", OracleType.DateTime);
			parameter.Value = (DateTime)toPersist.DataInserimento;
			myCMD.Parameters.Add(parameter);
			aSB.AppendFormat("	PDTM_LIBR_DATA_INSERIMENTO:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(parameter));

			if (toPersist.DataModifica != null)
			{
				parameter = new OracleParameter("PDTM_LIBR_DATA_MODIFICA", OracleType.DateTime);
				parameter.Value = (DateTime?)toPersist.DataModifica;
				myCMD.Parameters.Add(parameter);
				aSB.AppendFormat("	PDTM_LIBR_DATA_MODIFICA:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(parameter));
			}

			if (toPersist.DataSospensione != null)
			{
				parameter = new OracleParameter("PDTM_LIBR_DATA_SOSPENSIONE", OracleType.DateTime);
				parameter.Value = (DateTime?)toPersist.DataSospensione;
				myCMD.Parameters.Add(parameter);
				aSB.AppendFormat("	PDTM_LIBR_DATA_SOSPENSIONE:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(parameter));
			}

			if (toPersist.DataValidazione != null)
			{
				parameter = new OracleParameter("PDTM_LIBR_DATA_VALIDAZIONE", OracleType.DateTime);
				parameter.Value = (DateTime?)toPersist.DataValidazione;
				myCMD.Parameters.Add(parameter);
				aSB.AppendFormat("	PDTM_LIBR_DATA_VALIDAZIONE:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(parameter));
			}

			// Id is sent for every operation, with whatever value the entity holds.
			parameter = new OracleParameter("PNUM_LIBR_ID", OracleType.Number);
			parameter.Value = (Int64)toPersist.Id;
			myCMD.Parameters.Add(parameter);
			aSB.AppendFormat("	PNUM_LIBR_ID:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(parameter));

			parameter = new OracleParameter("PVAR_LIBR_LINGUA", OracleType.VarChar);
			// Reference-type properties such as Lingua are bound without a null check, so a null
			// string is passed as the parameter value.
			parameter.Value = (string)toPersist.Lingua;
			myCMD.Parameters.Add(parameter);
			aSB.AppendFormat("	PVAR_LIBR_LINGUA:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(parameter));

			parameter = new OracleParameter("PNUM_LIBR_LOCKED", OracleType.Number);
			// Locked is sent as 1 or 0, which matches the above-zero test used when reading.
			parameter.Value = (bool)toPersist.Locked ? 1 : 0;
			myCMD.Parameters.Add(parameter);
			aSB.AppendFormat("	PNUM_LIBR_LOCKED:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(parameter));

			if (toPersist.NumeroIscrizione != null)
			{
				parameter = new OracleParameter("PNUM_LIBR_NUMERO_ISCRIZIONE", OracleType.Number);
				parameter.Value = (Double?)toPersist.NumeroIscrizione;
				myCMD.Parameters.Add(parameter);
				aSB.AppendFormat("	PNUM_LIBR_NUMERO_ISCRIZIONE:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(parameter));
			}

			parameter = new OracleParameter("PNUM_LIBR_PROTOCOLLO_ANNO", OracleType.Number);
			parameter.Value = (Int16)toPersist.ProtocolloAnno;
			myCMD.Parameters.Add(parameter);
			aSB.AppendFormat("	PNUM_LIBR_PROTOCOLLO_ANNO:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(parameter));

			parameter = new OracleParameter("PNUM_LIBR_PROTOCOLLO_NUMERO", OracleType.Number);
			parameter.Value = (Int32)toPersist.ProtocolloNumero;
			myCMD.Parameters.Add(parameter);
			aSB.AppendFormat("	PNUM_LIBR_PROTOCOLLO_NUMERO:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(parameter));

			if (toPersist.ProtocolloUffAnno != null)
			{
				parameter = new OracleParameter("PNUM_LIBR_PROTOCOLLO_UFF_ANNO", OracleType.Number);
				parameter.Value = (Int16?)toPersist.ProtocolloUffAnno;
				myCMD.Parameters.Add(parameter);
				aSB.AppendFormat("	PNUM_LIBR_PROTOCOLLO_UFF_ANNO:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(parameter));
			}

			if (toPersist.ProtocolloUffNumero != null)
			{
				parameter = new OracleParameter("PNUM_LIBR_PROTOCOLLO_UFF_NUMER", OracleType.Number);
				parameter.Value = (Int32?)toPersist.ProtocolloUffNumero;
				myCMD.Parameters.Add(parameter);
				aSB.AppendFormat("	PNUM_LIBR_PROTOCOLLO_UFF_NUMER:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(parameter));
			}

			parameter = new OracleParameter("PVAR_LIBR_PROV_ID", OracleType.VarChar);
			parameter.Value = (string)toPersist.ProvId;
			myCMD.Parameters.Add(parameter);
			aSB.AppendFormat("	PVAR_LIBR_PROV_ID:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(parameter));

			parameter = new OracleParameter("PNUM_LIBR_QUAL_ID", OracleType.Number);
			parameter.Value = (Int64)toPersist.QualId;
			myCMD.Parameters.Add(parameter);
			aSB.AppendFormat("	PNUM_LIBR_QUAL_ID:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(parameter));

			parameter = new OracleParameter("PNUM_LIBR_RECORD_VER", OracleType.Number);
			// RecordVer is read back as an Int32 and is widened to Int64 here.
			parameter.Value = (Int64)toPersist.RecordVer;
			myCMD.Parameters.Add(parameter);
			aSB.AppendFormat("	PNUM_LIBR_RECORD_VER:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(parameter));

			parameter = new OracleParameter("PNUM_LIBR_STAT_ID", OracleType.Number);
			parameter.Value = (Int64)toPersist.StatId;
			myCMD.Parameters.Add(parameter);
			aSB.AppendFormat("	PNUM_LIBR_STAT_ID:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(parameter));

			parameter = new OracleParameter("PVAR_LIBR_TECNICO_COMPILATORE", OracleType.VarChar);
			parameter.Value = (string)toPersist.TecnicoCompilatore;
			myCMD.Parameters.Add(parameter);
			aSB.AppendFormat("	PVAR_LIBR_TECNICO_COMPILATORE:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(parameter));

			if (toPersist.TecnicoUfficio != null)
			{
				parameter = new OracleParameter("PVAR_LIBR_TECNICO_UFFICIO", OracleType.VarChar);
				parameter.Value = (string)toPersist.TecnicoUfficio;
				myCMD.Parameters.Add(parameter);
				aSB.AppendFormat("	PVAR_LIBR_TECNICO_UFFICIO:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(parameter));
			}

			if (toPersist.UffiId != null)
			{
				parameter = new OracleParameter("PNUM_LIBR_UFFI_ID", OracleType.Number);
				parameter.Value = (Int64?)toPersist.UffiId;
				myCMD.Parameters.Add(parameter);
				aSB.AppendFormat("	PNUM_LIBR_UFFI_ID:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(parameter));
			}

			parameter = new OracleParameter("PVAR_LIBR_UTENTE_INSERIMENTO", OracleType.VarChar);
			parameter.Value = (string)toPersist.UtenteInserimento;
			myCMD.Parameters.Add(parameter);
			aSB.AppendFormat("	PVAR_LIBR_UTENTE_INSERIMENTO:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(parameter));

			if (toPersist.UtenteModifica != null)
			{
				parameter = new OracleParameter("PVAR_LIBR_UTENTE_MODIFICA", OracleType.VarChar);
				parameter.Value = (string)toPersist.UtenteModifica;
				myCMD.Parameters.Add(parameter);
				aSB.AppendFormat("	PVAR_LIBR_UTENTE_MODIFICA:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(parameter));
			}

			parameter = new OracleParameter("PNUM_LIBR_DAT_VALIDO", OracleType.Number);
			// DatValido uses the same 1 or 0 encoding as Locked.
			parameter.Value = (bool)toPersist.DatValido ? 1 : 0;
			myCMD.Parameters.Add(parameter);
			aSB.AppendFormat("	PNUM_LIBR_DAT_VALIDO:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(parameter));


			// The script's call passes its arguments by position in this order, which has to match
			// the procedure's parameter order.
			aSB.AppendLine("	PCK_LIBR_W_MSORACLE_GEN.SPC_P_LIBR(PNUM_LIBR_ATTENDIBILITA,PNUM_LIBR_CAUS_ID,PNUM_LIBR_COMU_ID,PDTM_LIBR_DATA_ANNULLAMENTO,PDTM_LIBR_DATA_CREAZIONE,PDTM_LIBR_DATA_INSERIMENTO,PDTM_LIBR_DATA_MODIFICA,PDTM_LIBR_DATA_SOSPENSIONE,PDTM_LIBR_DATA_VALIDAZIONE,PNUM_LIBR_ID,PVAR_LIBR_LINGUA,PNUM_LIBR_LOCKED,PNUM_LIBR_NUMERO_ISCRIZIONE,PNUM_LIBR_PROTOCOLLO_ANNO,PNUM_LIBR_PROTOCOLLO_NUMERO,PNUM_LIBR_PROTOCOLLO_UFF_ANNO,PNUM_LIBR_PROTOCOLLO_UFF_NUMER,PVAR_LIBR_PROV_ID,PNUM_LIBR_QUAL_ID,PNUM_LIBR_RECORD_VER,PNUM_LIBR_STAT_ID,PVAR_LIBR_TECNICO_COMPILATORE,PVAR_LIBR_TECNICO_UFFICIO,PNUM_LIBR_UFFI_ID,PVAR_LIBR_UTENTE_INSERIMENTO,PVAR_LIBR_UTENTE_MODIFICA,PNUM_LIBR_DAT_VALIDO,PCHA_OPER_TYPE,PNUM_CHECK_RECORD_VER,PCUR_CURSOR);");
			// The block prints a tab-separated header, then one line per cursor row through
			// dbms_output, closes the cursor and commits. These statements exist only in the
			// logged text.
			aSB.AppendLine("	dbms_output.put_line('LIBR_ATTENDIBILITA'||chr(9)||'LIBR_CAUS_ID'||chr(9)||'LIBR_COMU_ID'||chr(9)||'LIBR_DATA_ANNULLAMENTO'||chr(9)||'LIBR_DATA_CREAZIONE'||chr(9)||'LIBR_DATA_INSERIMENTO'||chr(9)||'LIBR_DATA_MODIFICA'||chr(9)||'LIBR_DATA_SOSPENSIONE'||chr(9)||'LIBR_DATA_VALIDAZIONE'||chr(9)||'LIBR_ID'||chr(9)||'LIBR_LINGUA'||chr(9)||'LIBR_LOCKED'||chr(9)||'LIBR_NUMERO_ISCRIZIONE'||chr(9)||'LIBR_PROTOCOLLO_ANNO'||chr(9)||'LIBR_PROTOCOLLO_NUMERO'||chr(9)||'LIBR_PROTOCOLLO_UFF_ANNO'||chr(9)||'LIBR_PROTOCOLLO_UFF_NUMERO'||chr(9)||'LIBR_PROV_ID'||chr(9)||'LIBR_QUAL_ID'||chr(9)||'LIBR_RECORD_VER'||chr(9)||'LIBR_STAT_ID'||chr(9)||'LIBR_TECNICO_COMPILATORE'||chr(9)||'LIBR_TECNICO_UFFICIO'||chr(9)||'LIBR_UFFI_ID'||chr(9)||'LIBR_UTENTE_INSERIMENTO'||chr(9)||'LIBR_UTENTE_MODIFICA'||chr(9)||'LIBR_DAT_VALIDO');");
			aSB.AppendLine("	LOOP");
			aSB.AppendLine("		FETCH PCUR_CURSOR INTO LREC;");
			aSB.AppendLine("		EXIT WHEN PCUR_CURSOR%NOTFOUND;");
			aSB.AppendLine("		dbms_output.put_line(LREC.LIBR_ATTENDIBILITA||chr(9)||LREC.LIBR_CAUS_ID||chr(9)||LREC.LIBR_COMU_ID||chr(9)||LREC.LIBR_DATA_ANNULLAMENTO||chr(9)||LREC.LIBR_DATA_CREAZIONE||chr(9)||LREC.LIBR_DATA_INSERIMENTO||chr(9)||LREC.LIBR_DATA_MODIFICA||chr(9)||LREC.LIBR_DATA_SOSPENSIONE||chr(9)||LREC.LIBR_DATA_VALIDAZIONE||chr(9)||LREC.LIBR_ID||chr(9)||LREC.LIBR_LINGUA||chr(9)||LREC.LIBR_LOCKED||chr(9)||LREC.LIBR_NUMERO_ISCRIZIONE||chr(9)||LREC.LIBR_PROTOCOLLO_ANNO||chr(9)||LREC.LIBR_PROTOCOLLO_NUMERO||chr(9)||LREC.LIBR_PROTOCOLLO_UFF_ANNO||chr(9)||LREC.LIBR_PROTOCOLLO_UFF_NUMERO||chr(9)||LREC.LIBR_PROV_ID||chr(9)||LREC.LIBR_QUAL_ID||chr(9)||LREC.LIBR_RECORD_VER||chr(9)||LREC.LIBR_STAT_ID||chr(9)||LREC.LIBR_TECNICO_COMPILATORE||chr(9)||LREC.LIBR_TECNICO_UFFICIO||chr(9)||LREC.LIBR_UFFI_ID||chr(9)||LREC.LIBR_UTENTE_INSERIMENTO||chr(9)||LREC.LIBR_UTENTE_MODIFICA||chr(9)||LREC.LIBR_DAT_VALIDO);");
			aSB.AppendLine("	END LOOP;");
			aSB.AppendLine("	CLOSE PCUR_CURSOR;");
			aSB.AppendLine("	COMMIT;");
			aSB.AppendLine("END;");
			// The script is logged at Information level under General before the connection is
			// opened, so it is recorded even when the write fails.
			BeldetorLogger.Write(new LogEntry(aSB, "General", 0, 0, System.Diagnostics.TraceEventType.Information, string.Empty, null));


			// This stays null unless the cursor yields a row, so a write whose cursor is empty
			// returns null, not toPersist.
			TItem toReturn = default(TItem);
			try
			{

				using (OracleConnection myConn = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"))
				{
					myCMD.Connection = myConn;
					ConnectionProcessorConfigurationSection.Open(myConn);

					// ExecuteReader runs the write procedure and opens the returned cursor in a
					// single call.
					using (OracleDataReader myDataReader = myCMD.ExecuteReader())
					{
						// The write procedure's cursor must have the same 27 columns as the read
						// cursors, since the same names are looked up.
						Int32 LIBR_ATTENDIBILITAOrd0 = myDataReader.GetOrdinal("LIBR_ATTENDIBILITA");
						Int32 LIBR_CAUS_IDOrd0 = myDataReader.GetOrdinal("LIBR_CAUS_ID");
						Int32 LIBR_COMU_IDOrd0 = myDataReader.GetOrdinal("LIBR_COMU_ID");
						Int32 LIBR_DATA_ANNULLAMENTOOrd0 = myDataReader.GetOrdinal("LIBR_DATA_ANNULLAMENTO");
						Int32 LIBR_DATA_CREAZIONEOrd0 = myDataReader.GetOrdinal("LIBR_DATA_CREAZIONE");
						Int32 LIBR_DATA_INSERIMENTOOrd0 = myDataReader.GetOrdinal("LIBR_DATA_INSERIMENTO");
						Int32 LIBR_DATA_MODIFICAOrd0 = myDataReader.GetOrdinal("LIBR_DATA_MODIFICA");
						Int32 LIBR_DATA_SOSPENSIONEOrd0 = myDataReader.GetOrdinal("LIBR_DATA_SOSPENSIONE");
						Int32 LIBR_DATA_VALIDAZIONEOrd0 = myDataReader.GetOrdinal("LIBR_DATA_VALIDAZIONE");
						Int32 LIBR_IDOrd0 = myDataReader.GetOrdinal("LIBR_ID");
						Int32 LIBR_LINGUAOrd0 = myDataReader.GetOrdinal("LIBR_LINGUA");
						Int32 LIBR_LOCKEDOrd0 = myDataReader.GetOrdinal("LIBR_LOCKED");
						Int32 LIBR_NUMERO_ISCRIZIONEOrd0 = myDataReader.GetOrdinal("LIBR_NUMERO_ISCRIZIONE");
						Int32 LIBR_PROTOCOLLO_ANNOOrd0 = myDataReader.GetOrdinal("LIBR_PROTOCOLLO_ANNO");
						Int32 LIBR_PROTOCOLLO_NUMEROOrd0 = myDataReader.GetOrdinal("LIBR_PROTOCOLLO_NUMERO");
						Int32 LIBR_PROTOCOLLO_UFF_ANNOOrd0 = myDataReader.GetOrdinal("LIBR_PROTOCOLLO_UFF_ANNO");
						Int32 LIBR_PROTOCOLLO_UFF_NUMEROOrd0 = myDataReader.GetOrdinal("LIBR_PROTOCOLLO_UFF_NUMERO");
						Int32 LIBR_PROV_IDOrd0 = myDataReader.GetOrdinal("LIBR_PROV_ID");
						Int32 LIBR_QUAL_IDOrd0 = myDataReader.GetOrdinal("LIBR_QUAL_ID");
						Int32 LIBR_RECORD_VEROrd0 = myDataReader.GetOrdinal("LIBR_RECORD_VER");
						Int32 LIBR_STAT_IDOrd0 = myDataReader.GetOrdinal("LIBR_STAT_ID");
						Int32 LIBR_TECNICO_COMPILATOREOrd0 = myDataReader.GetOrdinal("LIBR_TECNICO_COMPILATORE");
						Int32 LIBR_TECNICO_UFFICIOOrd0 = myDataReader.GetOrdinal("LIBR_TECNICO_UFFICIO");
						Int32 LIBR_UFFI_IDOrd0 = myDataReader.GetOrdinal("LIBR_UFFI_ID");
						Int32 LIBR_UTENTE_INSERIMENTOOrd0 = myDataReader.GetOrdinal("LIBR_UTENTE_INSERIMENTO");
						Int32 LIBR_UTENTE_MODIFICAOrd0 = myDataReader.GetOrdinal("LIBR_UTENTE_MODIFICA");
						Int32 LIBR_DAT_VALIDOOrd0 = myDataReader.GetOrdinal("LIBR_DAT_VALIDO");

						// Unlike in ReadLibrettoById, found is set at the end of the loop body.
						// The effect is the same: a second row throws before it is mapped.
						bool found = false;
						while (myDataReader.Read())
						{
							if (found)
								throw new ResultSetExceedsExpectedSizeException();

							// Built only from cursor values. Nothing is copied over from
							// toPersist.
							toReturn = new TItem();


							toReturn.Attendibilita = (myDataReader.IsDBNull(LIBR_ATTENDIBILITAOrd0) ? (byte?)null : (byte?)myDataReader.GetInt32(LIBR_ATTENDIBILITAOrd0));
							toReturn.CausId = myDataReader.GetInt64(LIBR_CAUS_IDOrd0);
							toReturn.ComuId = myDataReader.GetInt64(LIBR_COMU_IDOrd0);
							toReturn.DataAnnullamento = (myDataReader.IsDBNull(LIBR_DATA_ANNULLAMENTOOrd0) ? (DateTime?)null : (DateTime?)myDataReader.GetDateTime(LIBR_DATA_ANNULLAMENTOOrd0));
							toReturn.DataCreazione = myDataReader.GetDateTime(LIBR_DATA_CREAZIONEOrd0);
							toReturn.DataInserimento = myDataReader.GetDateTime(LIBR_DATA_INSERIMENTOOrd0);
							toReturn.DataModifica = (myDataReader.IsDBNull(LIBR_DATA_MODIFICAOrd0) ? (DateTime?)null : (DateTime?)myDataReader.GetDateTime(LIBR_DATA_MODIFICAOrd0));
							toReturn.DataSospensione = (myDataReader.IsDBNull(LIBR_DATA_SOSPENSIONEOrd0) ? (DateTime?)null : (DateTime?)myDataReader.GetDateTime(LIBR_DATA_SOSPENSIONEOrd0));
							toReturn.DataValidazione = (myDataReader.IsDBNull(LIBR_DATA_VALIDAZIONEOrd0) ? (DateTime?)null : (DateTime?)myDataReader.GetDateTime(LIBR_DATA_VALIDAZIONEOrd0));
							toReturn.Id = myDataReader.GetInt64(LIBR_IDOrd0);
							toReturn.Lingua = myDataReader.GetString(LIBR_LINGUAOrd0);
							toReturn.Locked = myDataReader.GetInt32(LIBR_LOCKEDOrd0) > 0;
							toReturn.NumeroIscrizione = (myDataReader.IsDBNull(LIBR_NUMERO_ISCRIZIONEOrd0) ? (Double?)null : (Double?)myDataReader.GetInt64(LIBR_NUMERO_ISCRIZIONEOrd0));
							toReturn.ProtocolloAnno = (short)myDataReader.GetInt32(LIBR_PROTOCOLLO_ANNOOrd0);
							toReturn.ProtocolloNumero = myDataReader.GetInt32(LIBR_PROTOCOLLO_NUMEROOrd0);
							toReturn.ProtocolloUffAnno = (myDataReader.IsDBNull(LIBR_PROTOCOLLO_UFF_ANNOOrd0) ? (short?)null : (short?)myDataReader.GetInt32(LIBR_PROTOCOLLO_UFF_ANNOOrd0));
							toReturn.ProtocolloUffNumero = (myDataReader.IsDBNull(LIBR_PROTOCOLLO_UFF_NUMEROOrd0) ? (Int32?)null : (Int32?)myDataReader.GetInt32(LIBR_PROTOCOLLO_UFF_NUMEROOrd0));
							toReturn.ProvId = myDataReader.GetString(LIBR_PROV_IDOrd0);
							toReturn.QualId = myDataReader.GetInt64(LIBR_QUAL_IDOrd0);
							toReturn.RecordVer = myDataReader.GetInt32(LIBR_RECORD_VEROrd0);
							toReturn.StatId = myDataReader.GetInt64(LIBR_STAT_IDOrd0);
							toReturn.TecnicoCompilatore = myDataReader.GetString(LIBR_TECNICO_COMPILATOREOrd0);
							toReturn.TecnicoUfficio = (myDataReader.IsDBNull(LIBR_TECNICO_UFFICIOOrd0) ? null : myDataReader.GetString(LIBR_TECNICO_UFFICIOOrd0));
							toReturn.UffiId = (myDataReader.IsDBNull(LIBR_UFFI_IDOrd0) ? (Int64?)null : (Int64?)myDataReader.GetInt64(LIBR_UFFI_IDOrd0));
							toReturn.UtenteInserimento = myDataReader.GetString(LIBR_UTENTE_INSERIMENTOOrd0);
							toReturn.UtenteModifica = (myDataReader.IsDBNull(LIBR_UTENTE_MODIFICAOrd0) ? null : myDataReader.GetString(LIBR_UTENTE_MODIFICAOrd0));
							toReturn.DatValido = myDataReader.GetInt32(LIBR_DAT_VALIDOOrd0) > 0;

							// Imposto lo stato dell'entità come "non_modificata" poichè è appena stata letta dal DB
							((BaseEntity)(object)toReturn).Status = EntityStatus.non_modificata;

							found = true;
						}

						myDataReader.Close();
						myConn.Close();
					}
				}
			}
			catch (Exception ex)
			{
				// When the policy swallows the error, the result is null, or the first entity if
				// the failure was a second cursor row.
				if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
					throw;
			}
			return toReturn;
		}
		
		/// <summary>
		/// Deletes by id through the same write procedure as PersistLibretto, binding only the key,
		/// the operation 'D' and the cursor. No other field is sent and no version check flag is
		/// bound.
		/// </summary>
		public void DeleteLibretto(Int64 id, ConnectionString connectionString)
		{
			OracleCommand myCMD = new OracleCommand("PCK_LIBR_W_MSORACLE_GEN.SPC_P_LIBR");
			myCMD.CommandType = CommandType.StoredProcedure;

			OracleParameter parameter;
						
			
			parameter = new OracleParameter("PNUM_LIBR_ID", OracleType.Number);
			parameter.Value = (Int64)id;
			myCMD.Parameters.Add(parameter);

			parameter = new OracleParameter("PCHA_OPER_TYPE", OracleType.Char);
			parameter.Value = 'D'; // delete
			myCMD.Parameters.Add(parameter);

			// The cursor output is bound but never read, because the call runs through
			// ExecuteNonQuery.
			parameter = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
			parameter.Direction = ParameterDirection.Output;
			myCMD.Parameters.Add(parameter);


			// This command is logged under the DataAccess category, while the other methods log
			// under General.
			DataAccessHelper.LogDbCommand("PCK_LIBR_W_MSORACLE_GEN.SPC_P_LIBR", new String[] { "DataAccess" }, myCMD, "command");

			try
			{
				// There is no explicit Close here. Leaving the using block disposes the
				// connection.
				using (OracleConnection myConn = GetConnection(connectionString))
				{
					myCMD.Connection = myConn;
					ConnectionProcessorConfigurationSection.Open(myConn);
					myCMD.ExecuteNonQuery();
				}
			}
			catch (Exception ex)
			{
				// With no return value, the policy's decision is the only signal. When it returns
				// false, a failed delete is not reported to the caller.
				if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
					throw;
			}
		}
	}
}
