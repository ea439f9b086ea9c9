/*
 * Moves Libretto records between Oracle stored procedures and entity objects, for reads by id,
 * full paged reads, filtered paged reads, existence checks, writes and deletes. Each database
 * method follows the same steps. It builds a command with its input parameters and output
 * parameters, gets a fresh unopened connection from GetConnection, and opens it. It then runs the
 * procedure and maps the cursor rows by column name into new TItem instances marked UNMODIFIED.
 * Persist and delete call the same write procedure, and an operation character picks the branch.
 * Errors in these methods pass through BeldetorExceptionPolicy under "DataAccess", which either
 * rethrows them or leaves the method to return its default value.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Transactions;

using Beldetor.Base.ExceptionHandling;
using Beldetor.Base.DataAccess;
using Beldetor.Base.DataAccess.Configuration;
using Beldetor.Base.DataAccess.Exceptions;
using Beldetor.Base.Entities;
using Beldetor.Base.Utils;

using Beldetor.PGEO.DataAccessInterface;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;

using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;

#endregion

namespace Beldetor.PGEO.DataAccess.ODP
{

	/// <summary>
	/// Oracle implementation of ILibrDAO. Every database call goes through a stored procedure in
	/// PCK_LIBR_R_ODP_GEN for reads or PCK_LIBR_W_ODP_GEN for writes. Each method builds its
	/// command, logs it under the "DataAccess" category and opens its own connection. The members
	/// that take a lock or an operation argument are not served by this class.
	/// </summary>
	public class LibrDAO : ILibrDAO, IDataAccess
	{
        /// <summary>
        /// This overload, which takes an operation argument, is not supported by the Oracle
        /// implementation and always throws.
        /// </summary>
        public TItem PersistLibretto<TItem>(TItem toPersist, bool checkversion, ConnectionString connectionString, char? operation) where TItem : Libretto, new()
        {
            // The three-argument PersistLibretto is the usable path in this class. It derives the
            // operation from the entity through DataAccessHelper instead of taking it as an
            // argument.
            throw new NotSupportedException();
        }
        /// <summary>
        /// The MS Access locking members below are not supported here and always throw
        /// NotSupportedException.
        /// </summary>
        public void DeleteMsAccessDbLock(ConnectionString connectionString, string username)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// lockFileFullPath is never assigned. This still compiles because a method body that
        /// always throws satisfies the C# definite-assignment rule for out parameters.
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
        /// <summary>
        /// Not supported here and always throws.
        /// </summary>
        public void UnlockAll(ConnectionString connectionString)
        {
            throw new NotSupportedException();
        }
        #region Private Methods

        /// <summary>
        /// Each database method here calls this helper. It returns a new OracleConnection on every
        /// call, and the class has no fields, so no connection or other state is kept between
        /// calls.
        /// </summary>
        private OracleConnection GetConnection(ConnectionString connectionString)
        {
            // The configuration key is the ConnectionString value's text with "Oracle" appended.
            // For example, a value that prints as "Main" looks up the connectionStrings entry
            // "MainOracle". The raw entry is then passed through
            // AuthConnectionString.GetConnectionString. An empty or null result raises a
            // configuration exception that names the key.
            string connstring = connectionString.ToString() + "Oracle";
            // The value stored in configuration is not used directly.
            // AuthConnectionString.GetConnectionString transforms it first, and the emptiness
            // check below tests that transformed result, not the raw entry.
            string connectionStringValue = Transversal.AuthConnectionString.GetConnectionString(System.Configuration.ConfigurationManager.ConnectionStrings[connstring].ConnectionString);
            if (string.IsNullOrEmpty(connectionStringValue))
            {
                // This throws outside any try block in this helper. Every caller invokes
                // GetConnection inside its own try, however, so a missing connection string still
                // goes through BeldetorExceptionPolicy like any other failure.
                throw new Beldetor.Base.Configuration.Exceptions.BeldetorConfigurationException(string.Format("No connection string '{0}' found in .config file!", connstring));
            }
            // The connection is returned unopened. Callers own it, open it through
            // ConnectionProcessorConfigurationSection.Open, and dispose it with a using block.
            return new OracleConnection(connectionStringValue);
        }

        #endregion

        /// <summary>
        /// Non-generic overload. It forwards with TItem fixed to Libretto.
        /// </summary>
        public Libretto ReadLibrettoById(long id, ConnectionString connectionString)
        {
            return ReadLibrettoById<Libretto>(id, connectionString);
        }
        /// <summary>
        /// Returns a new TItem for the row whose id matches, or null if there is none. The new()
        /// constraint is there because each row is created through
        /// Activator.CreateInstance&lt;TItem&gt;(). A subclass of Libretto can therefore be filled
        /// in, but only the base Libretto properties below are set.
        /// </summary>
        public TItem ReadLibrettoById<TItem>(long id, ConnectionString connectionString) where TItem : Libretto, new()
		{
			// The command is built before any connection exists. It is attached to the connection
			// inside the try block, once GetConnection has succeeded.
			OracleCommand command = new OracleCommand("PCK_LIBR_R_ODP_GEN.SPC_R_LIBR_BYID");
			command.CommandType = CommandType.StoredProcedure;
			// The long id is bound as an Oracle Decimal. Decimal can hold any Int64 value exactly,
			// so no precision is lost on the way in.
			OracleParameter idParameter = new OracleParameter("PNUM_LIBR_ID", OracleDbType.Decimal);
			idParameter.Value = id;
			command.Parameters.Add(idParameter);
			// With ODP.NET, ExecuteReader on a command that has a RefCursor output parameter
			// returns a reader over that cursor. That is why the result columns below come from
			// PCUR_CURSOR rather than from a SELECT statement.
			OracleParameter cursorParameter = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
			cursorParameter.Direction = ParameterDirection.Output;
			command.Parameters.Add(cursorParameter);
			// Logging happens before the connection is opened. A command is therefore logged even
			// when the connection or the call later fails. At this point only the input values are
			// set, and the output parameters are still empty.
			DataAccessHelper.LogDbCommand(command.CommandText, new string[]
			{
				"DataAccess"
			}, command, "command");
			// Stays null when the cursor is empty or when the exception policy swallows an error.
			TItem item = default(TItem);
			// The try block covers the scope, the connection and the reader. A failure at any of
			// these steps, including a missing column in GetOrdinal, reaches the same policy
			// handler.
			try
			{
				// The read runs inside a scope from TransactionScopeFactory. The scope is
				// completed only after the reader and the connection are closed.
				using (TransactionScope scope = Beldetor.Base.Utils.TransactionScopeFactory.Create())
				{
					// The using blocks are nested so that they are disposed in reverse order:
					// reader, then connection, then scope. An exception disposes the scope without
					// Complete having run.
					using (OracleConnection oracleConnection = this.GetConnection(connectionString))
					{
						command.Connection = oracleConnection;
						// The connection is opened through
						// ConnectionProcessorConfigurationSection.Open rather than through
						// oracleConnection.Open. Any processing that this section applies on open
						// therefore happens here too.
						ConnectionProcessorConfigurationSection.Open(oracleConnection);
						using (OracleDataReader reader = command.ExecuteReader())
						{
							// Ordinals are resolved once by column name before the loop. The
							// procedure's cursor must expose every one of these LIBR_ columns,
							// whatever their order.
							int attendibilitaOrdinal = reader.GetOrdinal("LIBR_ATTENDIBILITA");
							int causIdOrdinal = reader.GetOrdinal("LIBR_CAUS_ID");
							int comuIdOrdinal = reader.GetOrdinal("LIBR_COMU_ID");
							int dataAnnullamentoOrdinal = reader.GetOrdinal("LIBR_DATA_ANNULLAMENTO");
							int dataCreazioneOrdinal = reader.GetOrdinal("LIBR_DATA_CREAZIONE");
							int dataInserimentoOrdinal = reader.GetOrdinal("LIBR_DATA_INSERIMENTO");
							int dataModificaOrdinal = reader.GetOrdinal("LIBR_DATA_MODIFICA");
							int dataSospensioneOrdinal = reader.GetOrdinal("LIBR_DATA_SOSPENSIONE");
							int dataValidazioneOrdinal = reader.GetOrdinal("LIBR_DATA_VALIDAZIONE");
							int idOrdinal = reader.GetOrdinal("LIBR_ID");
							int linguaOrdinal = reader.GetOrdinal("LIBR_LINGUA");
							int lockedOrdinal = reader.GetOrdinal("LIBR_LOCKED");
							int numeroIscrizioneOrdinal = reader.GetOrdinal("LIBR_NUMERO_ISCRIZIONE");
							int protocolloAnnoOrdinal = reader.GetOrdinal("LIBR_PROTOCOLLO_ANNO");
							int protocolloNumeroOrdinal = reader.GetOrdinal("LIBR_PROTOCOLLO_NUMERO");
							int protocolloUffAnnoOrdinal = reader.GetOrdinal("LIBR_PROTOCOLLO_UFF_ANNO");
							int protocolloUffNumeroOrdinal = reader.GetOrdinal("LIBR_PROTOCOLLO_UFF_NUMERO");
							int provIdOrdinal = reader.GetOrdinal("LIBR_PROV_ID");
							int qualIdOrdinal = reader.GetOrdinal("LIBR_QUAL_ID");
							int recordVerOrdinal = reader.GetOrdinal("LIBR_RECORD_VER");
							int statIdOrdinal = reader.GetOrdinal("LIBR_STAT_ID");
							int tecnicoCompilatoreOrdinal = reader.GetOrdinal("LIBR_TECNICO_COMPILATORE");
							int tecnicoUfficioOrdinal = reader.GetOrdinal("LIBR_TECNICO_UFFICIO");
							int uffiIdOrdinal = reader.GetOrdinal("LIBR_UFFI_ID");
							int utenteInserimentoOrdinal = reader.GetOrdinal("LIBR_UTENTE_INSERIMENTO");
							int utenteModificaOrdinal = reader.GetOrdinal("LIBR_UTENTE_MODIFICA");
							int datValidoOrdinal = reader.GetOrdinal("LIBR_DAT_VALIDO");
							// ReadLibrettoById expects at most one row. A second row throws
							// ResultSetExceedsExpectedSizeException. No row leaves item as
							// default(TItem), so callers get null for an unknown id.
							bool firstRow = true;
							while (reader.Read())
							{
								if (!firstRow)
								{
									throw new ResultSetExceedsExpectedSizeException();
								}
								firstRow = false;
								// A fresh instance is created for each row. If a second row
								// arrived, the single-row check would throw before this point, so
								// item never holds data from more than one row.
								item = Activator.CreateInstance<TItem>();
								// Nullable columns map DB null to a null property value. The other
								// columns are read directly.
								item.Attendibilita = (reader.IsDBNull(attendibilitaOrdinal) ? null : new byte?(reader.GetByte(attendibilitaOrdinal)));
								// Columns read without an IsDBNull check must be non-null in the
								// result set; otherwise the typed getter throws. This applies to
								// CAUS_ID, COMU_ID, the creation and insert dates, LINGUA, LOCKED,
								// the protocol year and number, PROV_ID, QUAL_ID, RECORD_VER,
								// STAT_ID, TECNICO_COMPILATORE, UTENTE_INSERIMENTO and DAT_VALIDO.
								item.CausId = reader.GetInt64(causIdOrdinal);
								item.ComuId = reader.GetInt64(comuIdOrdinal);
								item.DataAnnullamento = (reader.IsDBNull(dataAnnullamentoOrdinal) ? null : new DateTime?(reader.GetDateTime(dataAnnullamentoOrdinal)));
								item.DataCreazione = reader.GetDateTime(dataCreazioneOrdinal);
								item.DataInserimento = reader.GetDateTime(dataInserimentoOrdinal);
								item.DataModifica = (reader.IsDBNull(dataModificaOrdinal) ? null : new DateTime?(reader.GetDateTime(dataModificaOrdinal)));
								item.DataSospensione = (reader.IsDBNull(dataSospensioneOrdinal) ? null : new DateTime?(reader.GetDateTime(dataSospensioneOrdinal)));
								item.DataValidazione = (reader.IsDBNull(dataValidazioneOrdinal) ? null : new DateTime?(reader.GetDateTime(dataValidazioneOrdinal)));
								// LIBR_ID is read through GetDecimal and then narrowed to long.
								// The other id columns use GetInt64 directly.
								item.Id = (long)reader.GetDecimal(idOrdinal);
								item.Lingua = reader.GetString(linguaOrdinal);
								// GetByte needs the stored value to fit in a byte. Within that
								// range, any positive value gives true. For example, 1 or 2 both
								// read as Locked, and only 0 reads as false.
								item.Locked = (reader.GetByte(lockedOrdinal) > 0);
								// The registration number is read as a double. Integral values
								// come back as whole doubles, for example 123.0.
								item.NumeroIscrizione = (reader.IsDBNull(numeroIscrizioneOrdinal) ? null : new double?(reader.GetDouble(numeroIscrizioneOrdinal)));
								// ProtocolloAnno is read as Int16 and ProtocolloNumero as Int32.
								// Stored values outside those ranges fail on read.
								item.ProtocolloAnno = reader.GetInt16(protocolloAnnoOrdinal);
								// ProtocolloAnno is mapped to a short and ProtocolloNumero to an
								// int. These are the same widths the filter method uses for its
								// ProtocolloAnno and ProtocolloNumero arguments.
								item.ProtocolloNumero = reader.GetInt32(protocolloNumeroOrdinal);
								item.ProtocolloUffAnno = (reader.IsDBNull(protocolloUffAnnoOrdinal) ? null : new short?(reader.GetInt16(protocolloUffAnnoOrdinal)));
								item.ProtocolloUffNumero = (reader.IsDBNull(protocolloUffNumeroOrdinal) ? null : new int?(reader.GetInt32(protocolloUffNumeroOrdinal)));
								item.ProvId = reader.GetString(provIdOrdinal);
								item.QualId = reader.GetInt64(qualIdOrdinal);
								item.RecordVer = reader.GetInt32(recordVerOrdinal);
								item.StatId = reader.GetInt64(statIdOrdinal);
								item.TecnicoCompilatore = reader.GetString(tecnicoCompilatoreOrdinal);
								item.TecnicoUfficio = (reader.IsDBNull(tecnicoUfficioOrdinal) ? null : reader.GetString(tecnicoUfficioOrdinal));
								item.UffiId = (reader.IsDBNull(uffiIdOrdinal) ? null : new long?(reader.GetInt64(uffiIdOrdinal)));
								item.UtenteInserimento = reader.GetString(utenteInserimentoOrdinal);
								item.UtenteModifica = (reader.IsDBNull(utenteModificaOrdinal) ? null : reader.GetString(utenteModificaOrdinal));
								item.DatValido = (reader.GetByte(datValidoOrdinal) > 0);
								// A freshly read entity is marked UNMODIFIED, so it matches the
								// stored row until the caller changes it.
								item.Status = EntityStatus.UNMODIFIED;
							}
							// The reader is closed before the connection, while the scope is still
							// open.
							reader.Close();
						}
						// The explicit Close runs before Dispose at the end of the using block. It
						// runs only on the success path, and it runs before the scope is
						// completed.
						oracleConnection.Close();
					}
					// Complete is reached only when mapping finished without an exception. If an
					// exception is thrown, the scope is disposed uncompleted and the ambient
					// transaction is not committed.
					scope.Complete();
				}
			}
			catch (Exception ex)
			{
				// HandleException returning true means rethrow with the original stack. When it
				// returns false, the error is swallowed and the method returns whatever was built
				// so far, here null.
				if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
				{
					throw;
				}
			}
			return item;
		}
		/// <summary>
		/// Non-generic overload. It forwards with TItem fixed to Libretto.
		/// </summary>
		public IList<Libretto> ReadAllLibretti(long? fromIndex, long? toIndex, IList<Libretto> result, out long count, ConnectionString connectionString)
        {
            return ReadAllLibretti<Libretto>(fromIndex, toIndex, result, out count, connectionString);
        }
        /// <summary>
        /// Appends every row returned by SPC_R_LIBR to result and reports the total in count.
        /// fromIndex and toIndex are handed to the procedure unchanged, so the procedure alone
        /// decides what the bounds mean, including whether they are inclusive.
        /// </summary>
        public IList<TItem> ReadAllLibretti<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : Libretto, new()
		{
			// This procedure takes no filter arguments, only the two bounds. The filtered variant,
			// SPC_RF_LIBR, receives the same bounds and count parameters after its filter values.
			Oracle.DataAccess.Client.OracleCommand command = new Oracle.DataAccess.Client.OracleCommand("PCK_LIBR_R_ODP_GEN.SPC_R_LIBR");
			command.CommandType = CommandType.StoredProcedure;
			Oracle.DataAccess.Client.OracleParameter fromIndexParameter = new Oracle.DataAccess.Client.OracleParameter("PNUM_FROM_INDEX", Oracle.DataAccess.Client.OracleDbType.Decimal);
			// A null fromIndex leaves the parameter without a value, so the procedure receives
			// null for that bound. The same applies to toIndex.
			if (fromIndex.HasValue)
			{
                fromIndexParameter.Value = fromIndex.Value;
			}
			command.Parameters.Add(fromIndexParameter);
			Oracle.DataAccess.Client.OracleParameter toIndexParameter = new Oracle.DataAccess.Client.OracleParameter("PNUM_TO_INDEX", Oracle.DataAccess.Client.OracleDbType.Decimal);
			if (toIndex.HasValue)
			{
                toIndexParameter.Value = toIndex.Value;
			}
			command.Parameters.Add(toIndexParameter);
			// PNUM_COUNT is an output NUMBER. The procedure fills it in, and it is read back as
			// OracleDecimal once the reader is done.
			Oracle.DataAccess.Client.OracleParameter countParameter = new Oracle.DataAccess.Client.OracleParameter("PNUM_COUNT", Oracle.DataAccess.Client.OracleDbType.Decimal);
			countParameter.Direction = ParameterDirection.Output;
			command.Parameters.Add(countParameter);
			Oracle.DataAccess.Client.OracleParameter cursorParameter = new Oracle.DataAccess.Client.OracleParameter("PCUR_CURSOR", Oracle.DataAccess.Client.OracleDbType.RefCursor);
			cursorParameter.Direction = ParameterDirection.Output;
			command.Parameters.Add(cursorParameter);
			DataAccessHelper.LogDbCommand(command.CommandText, new string[]
			{
				"DataAccess"
			}, command, "command");
			// A list passed in is appended to, not cleared. A null list is replaced by a new
			// List<TItem>, which is returned.
			if (result == null)
			{
                result = new List<TItem>();
			}
			// If the exception policy swallows an error, count stays 0. The returned list may then
			// hold the rows added before the failure.
			long totalCount = 0L;
			try
			{
				using (TransactionScope scope = Beldetor.Base.Utils.TransactionScopeFactory.Create())
				{
					using (Oracle.DataAccess.Client.OracleConnection oracleConnection = this.GetConnection(connectionString))
					{
						command.Connection = oracleConnection;
						ConnectionProcessorConfigurationSection.Open(oracleConnection);
						// The reader has the same 27 columns, mapped the same way, as in
						// ReadLibrettoById. A change to the column list or to a mapping has to be
						// made in all four reader blocks of this class.
						using (Oracle.DataAccess.Client.OracleDataReader reader = command.ExecuteReader())
						{
							int attendibilitaOrdinal = reader.GetOrdinal("LIBR_ATTENDIBILITA");
							int causIdOrdinal = reader.GetOrdinal("LIBR_CAUS_ID");
							int comuIdOrdinal = reader.GetOrdinal("LIBR_COMU_ID");
							int dataAnnullamentoOrdinal = reader.GetOrdinal("LIBR_DATA_ANNULLAMENTO");
							int dataCreazioneOrdinal = reader.GetOrdinal("LIBR_DATA_CREAZIONE");
							int dataInserimentoOrdinal = reader.GetOrdinal("LIBR_DATA_INSERIMENTO");
							int dataModificaOrdinal = reader.GetOrdinal("LIBR_DATA_MODIFICA");
							int dataSospensioneOrdinal = reader.GetOrdinal("LIBR_DATA_SOSPENSIONE");
							int dataValidazioneOrdinal = reader.GetOrdinal("LIBR_DATA_VALIDAZIONE");
							int idOrdinal = reader.GetOrdinal("LIBR_ID");
							int linguaOrdinal = reader.GetOrdinal("LIBR_LINGUA");
							int lockedOrdinal = reader.GetOrdinal("LIBR_LOCKED");
							int numeroIscrizioneOrdinal = reader.GetOrdinal("LIBR_NUMERO_ISCRIZIONE");
							int protocolloAnnoOrdinal = reader.GetOrdinal("LIBR_PROTOCOLLO_ANNO");
							int protocolloNumeroOrdinal = reader.GetOrdinal("LIBR_PROTOCOLLO_NUMERO");
							int protocolloUffAnnoOrdinal = reader.GetOrdinal("LIBR_PROTOCOLLO_UFF_ANNO");
							int protocolloUffNumeroOrdinal = reader.GetOrdinal("LIBR_PROTOCOLLO_UFF_NUMERO");
							int provIdOrdinal = reader.GetOrdinal("LIBR_PROV_ID");
							int qualIdOrdinal = reader.GetOrdinal("LIBR_QUAL_ID");
							int recordVerOrdinal = reader.GetOrdinal("LIBR_RECORD_VER");
							int statIdOrdinal = reader.GetOrdinal("LIBR_STAT_ID");
							int tecnicoCompilatoreOrdinal = reader.GetOrdinal("LIBR_TECNICO_COMPILATORE");
							int tecnicoUfficioOrdinal = reader.GetOrdinal("LIBR_TECNICO_UFFICIO");
							int uffiIdOrdinal = reader.GetOrdinal("LIBR_UFFI_ID");
							int utenteInserimentoOrdinal = reader.GetOrdinal("LIBR_UTENTE_INSERIMENTO");
							int utenteModificaOrdinal = reader.GetOrdinal("LIBR_UTENTE_MODIFICA");
							int datValidoOrdinal = reader.GetOrdinal("LIBR_DAT_VALIDO");
							// Unlike the single-row reads, this loop has no row limit. Every row
							// the cursor returns becomes one list entry.
							while (reader.Read())
							{
								// Each row gets its own instance, so the items in the list never
								// share state.
								TItem item = Activator.CreateInstance<TItem>();
								item.Attendibilita = (reader.IsDBNull(attendibilitaOrdinal) ? null : new byte?(reader.GetByte(attendibilitaOrdinal)));
								item.CausId = reader.GetInt64(causIdOrdinal);
								item.ComuId = reader.GetInt64(comuIdOrdinal);
								item.DataAnnullamento = (reader.IsDBNull(dataAnnullamentoOrdinal) ? null : new DateTime?(reader.GetDateTime(dataAnnullamentoOrdinal)));
								item.DataCreazione = reader.GetDateTime(dataCreazioneOrdinal);
								item.DataInserimento = reader.GetDateTime(dataInserimentoOrdinal);
								item.DataModifica = (reader.IsDBNull(dataModificaOrdinal) ? null : new DateTime?(reader.GetDateTime(dataModificaOrdinal)));
								item.DataSospensione = (reader.IsDBNull(dataSospensioneOrdinal) ? null : new DateTime?(reader.GetDateTime(dataSospensioneOrdinal)));
								item.DataValidazione = (reader.IsDBNull(dataValidazioneOrdinal) ? null : new DateTime?(reader.GetDateTime(dataValidazioneOrdinal)));
								item.Id = (long)reader.GetDecimal(idOrdinal);
								item.Lingua = reader.GetString(linguaOrdinal);
								item.Locked = (reader.GetByte(lockedOrdinal) > 0);
								item.NumeroIscrizione = (reader.IsDBNull(numeroIscrizioneOrdinal) ? null : new double?(reader.GetDouble(numeroIscrizioneOrdinal)));
								item.ProtocolloAnno = reader.GetInt16(protocolloAnnoOrdinal);
								item.ProtocolloNumero = reader.GetInt32(protocolloNumeroOrdinal);
								item.ProtocolloUffAnno = (reader.IsDBNull(protocolloUffAnnoOrdinal) ? null : new short?(reader.GetInt16(protocolloUffAnnoOrdinal)));
								item.ProtocolloUffNumero = (reader.IsDBNull(protocolloUffNumeroOrdinal) ? null : new int?(reader.GetInt32(protocolloUffNumeroOrdinal)));
								item.ProvId = reader.GetString(provIdOrdinal);
								item.QualId = reader.GetInt64(qualIdOrdinal);
								item.RecordVer = reader.GetInt32(recordVerOrdinal);
								item.StatId = reader.GetInt64(statIdOrdinal);
								item.TecnicoCompilatore = reader.GetString(tecnicoCompilatoreOrdinal);
								item.TecnicoUfficio = (reader.IsDBNull(tecnicoUfficioOrdinal) ? null : reader.GetString(tecnicoUfficioOrdinal));
								item.UffiId = (reader.IsDBNull(uffiIdOrdinal) ? null : new long?(reader.GetInt64(uffiIdOrdinal)));
								item.UtenteInserimento = reader.GetString(utenteInserimentoOrdinal);
								item.UtenteModifica = (reader.IsDBNull(utenteModificaOrdinal) ? null : reader.GetString(utenteModificaOrdinal));
								item.DatValido = (reader.GetByte(datValidoOrdinal) > 0);
								item.Status = EntityStatus.UNMODIFIED;
                                // Items go into the caller's list as soon as each one is mapped.
                                // If the list rejects Add, as a read-only collection does, the
                                // exception goes to the policy handler like a database error.
                                result.Add(item);
							}
							reader.Close();
						}
						// PNUM_COUNT is read after the reader has been consumed and closed. It
						// holds the total number of matching rows, not the size of the returned
						// page. For example, a page of 10 out of 42 matches returns 10 items with
						// count 42.
						totalCount = (long)((OracleDecimal)command.Parameters["PNUM_COUNT"].Value).Value;
						oracleConnection.Close();
					}
					// The scope is completed only after PNUM_COUNT has been read. If the
					// conversion of the count throws, the scope is disposed uncompleted.
					scope.Complete();
				}
			}
			catch (Exception ex)
			{
				if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
				{
					throw;
				}
			}
			// count is assigned on every path that returns, including after a swallowed exception.
			count = totalCount;
			// When the caller supplied a list, the same instance comes back, now holding the
			// earlier entries followed by the new ones.
			return result;
		}
		/// <summary>
		/// Non-generic overload. It forwards with TItem fixed to Libretto.
		/// </summary>
		public IList<Libretto> ReadLibrettiByFilter(string TecnicoCompilatore, short? ProtocolloAnno, int? ProtocolloNumero, string TecnicoUfficio, string UtenteInserimento, long? ComuId, string ProvId, long? UffiId, long? CausId, long? StatId, long? QualId, bool onlyValidatable, bool onlyDeletable, bool withOutValidatable, long? fromIndex, long? toIndex, IList<Libretto> result, out long count, ConnectionString connectionString)
        {
            return ReadLibrettiByFilter<Libretto>(TecnicoCompilatore, ProtocolloAnno, ProtocolloNumero, TecnicoUfficio, UtenteInserimento, ComuId, ProvId, UffiId, CausId, StatId, QualId, onlyValidatable, onlyDeletable, withOutValidatable, fromIndex, toIndex, result, out count, connectionString);
        }
        /// <summary>
        /// Runs SPC_RF_LIBR with one parameter per filter field, the three flags, and the paging
        /// bounds. It then appends the matching rows to result and returns the total number of
        /// matches in count. How a null filter is handled, and what each flag restricts, is decided
        /// inside the procedure.
        /// </summary>
        public IList<TItem> ReadLibrettiByFilter<TItem>(string TecnicoCompilatore, short? ProtocolloAnno, int? ProtocolloNumero, string TecnicoUfficio, string UtenteInserimento, long? ComuId, string ProvId, long? UffiId, long? CausId, long? StatId, long? QualId, bool onlyValidatable, bool onlyDeletable, bool withOutValidatable, long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : Libretto, new()
		{
			// The parameters are bound by name, so the order of the Add calls below only matters
			// if the command is switched to positional binding.
			OracleCommand command = new OracleCommand("PCK_LIBR_R_ODP_GEN.SPC_RF_LIBR");
			command.CommandType = CommandType.StoredProcedure;
			OracleParameter tecnicoCompilatoreParameter = new OracleParameter("PVAR_LIBR_TECNICO_COMPILATORE", OracleDbType.Varchar2);
			// The Size values for the strings match those used in the persist and delete calls for
			// the same columns. A longer column on the database side needs the same change in all
			// three places.
			tecnicoCompilatoreParameter.Size = 100;
			tecnicoCompilatoreParameter.Value = TecnicoCompilatore;
			command.Parameters.Add(tecnicoCompilatoreParameter);
			OracleParameter protocolloAnnoParameter = new OracleParameter("PNUM_LIBR_PROTOCOLLO_ANNO", OracleDbType.Decimal);
			// Nullable filter values are passed as they are. A null filter reaches the procedure
			// as a null parameter.
			protocolloAnnoParameter.Value = ProtocolloAnno;
			command.Parameters.Add(protocolloAnnoParameter);
			OracleParameter protocolloNumeroParameter = new OracleParameter("PNUM_LIBR_PROTOCOLLO_NUMERO", OracleDbType.Decimal);
			protocolloNumeroParameter.Value = ProtocolloNumero;
			command.Parameters.Add(protocolloNumeroParameter);
			// TecnicoUfficio is limited to 50 characters. The other name fields use 100.
			OracleParameter tecnicoUfficioParameter = new OracleParameter("PVAR_LIBR_TECNICO_UFFICIO", OracleDbType.Varchar2);
			tecnicoUfficioParameter.Size = 50;
			tecnicoUfficioParameter.Value = TecnicoUfficio;
			command.Parameters.Add(tecnicoUfficioParameter);
			OracleParameter utenteInserimentoParameter = new OracleParameter("PVAR_LIBR_UTENTE_INSERIMENTO", OracleDbType.Varchar2);
			utenteInserimentoParameter.Size = 100;
			utenteInserimentoParameter.Value = UtenteInserimento;
			command.Parameters.Add(utenteInserimentoParameter);
			OracleParameter comuIdParameter = new OracleParameter("PNUM_LIBR_COMU_ID", OracleDbType.Decimal);
			comuIdParameter.Value = ComuId;
			command.Parameters.Add(comuIdParameter);
			// ProvId is a short code of up to 5 characters, mapped as a string, not as a number
			// like the other ids.
			OracleParameter provIdParameter = new OracleParameter("PVAR_LIBR_PROV_ID", OracleDbType.Varchar2);
			provIdParameter.Size = 5;
			provIdParameter.Value = ProvId;
			command.Parameters.Add(provIdParameter);
			OracleParameter uffiIdParameter = new OracleParameter("PNUM_LIBR_UFFI_ID", OracleDbType.Decimal);
			uffiIdParameter.Value = UffiId;
			command.Parameters.Add(uffiIdParameter);
			OracleParameter causIdParameter = new OracleParameter("PNUM_LIBR_CAUS_ID", OracleDbType.Decimal);
			causIdParameter.Value = CausId;
			command.Parameters.Add(causIdParameter);
			OracleParameter statIdParameter = new OracleParameter("PNUM_LIBR_STAT_ID", OracleDbType.Decimal);
			statIdParameter.Value = StatId;
			command.Parameters.Add(statIdParameter);
			OracleParameter qualIdParameter = new OracleParameter("PNUM_LIBR_QUAL_ID", OracleDbType.Decimal);
			qualIdParameter.Value = QualId;
			command.Parameters.Add(qualIdParameter);
			// The three flags are passed as Int32 parameters named PNUM_ONLYVALIDATABLE,
			// PNUM_ONLYDELETABLE and PNUM_WOVALIDATED. The last one receives withOutValidatable.
			OracleParameter onlyValidatableParameter = new OracleParameter("PNUM_ONLYVALIDATABLE", OracleDbType.Int32);
			onlyValidatableParameter.Value = onlyValidatable;
			command.Parameters.Add(onlyValidatableParameter);
			OracleParameter onlyDeletableParameter = new OracleParameter("PNUM_ONLYDELETABLE", OracleDbType.Int32);
			onlyDeletableParameter.Value = onlyDeletable;
			command.Parameters.Add(onlyDeletableParameter);
			OracleParameter withOutValidatableParameter = new OracleParameter("PNUM_WOVALIDATED", OracleDbType.Int32);
			withOutValidatableParameter.Value = withOutValidatable;
			command.Parameters.Add(withOutValidatableParameter);
			OracleParameter fromIndexParameter = new OracleParameter("PNUM_FROM_INDEX", OracleDbType.Decimal);
			// fromIndex and toIndex are bound only when they have a value. This follows the same
			// pattern as ReadAllLibretti, while the nullable filter values above are assigned
			// directly.
			if (fromIndex.HasValue)
			{
                fromIndexParameter.Value = fromIndex.Value;
			}
			command.Parameters.Add(fromIndexParameter);
			OracleParameter toIndexParameter = new OracleParameter("PNUM_TO_INDEX", OracleDbType.Decimal);
			if (toIndex.HasValue)
			{
                toIndexParameter.Value = toIndex.Value;
			}
			command.Parameters.Add(toIndexParameter);
			// The count and cursor output parameters come last, as in ReadAllLibretti, with the
			// same names, so the count is read the same way.
			OracleParameter countParameter = new OracleParameter("PNUM_COUNT", OracleDbType.Decimal);
			countParameter.Direction = ParameterDirection.Output;
			command.Parameters.Add(countParameter);
			OracleParameter cursorParameter = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
			cursorParameter.Direction = ParameterDirection.Output;
			command.Parameters.Add(cursorParameter);
			DataAccessHelper.LogDbCommand(command.CommandText, new string[]
			{
				"DataAccess"
			}, command, "command");
			// As in ReadAllLibretti, a list passed in is appended to, and a new list is created
			// only when result is null.
			if (result == null)
			{
                result = new List<TItem>();
			}
			// totalCount starts at 0. A swallowed failure therefore reports count 0 even when some
			// rows were already added to result.
			long totalCount = 0L;
			try
			{
				using (TransactionScope scope = Beldetor.Base.Utils.TransactionScopeFactory.Create())
				{
					using (OracleConnection oracleConnection = this.GetConnection(connectionString))
					{
						command.Connection = oracleConnection;
						ConnectionProcessorConfigurationSection.Open(oracleConnection);
						using (OracleDataReader reader = command.ExecuteReader())
						{
							int attendibilitaOrdinal = reader.GetOrdinal("LIBR_ATTENDIBILITA");
							int causIdOrdinal = reader.GetOrdinal("LIBR_CAUS_ID");
							int comuIdOrdinal = reader.GetOrdinal("LIBR_COMU_ID");
							int dataAnnullamentoOrdinal = reader.GetOrdinal("LIBR_DATA_ANNULLAMENTO");
							int dataCreazioneOrdinal = reader.GetOrdinal("LIBR_DATA_CREAZIONE");
							int dataInserimentoOrdinal = reader.GetOrdinal("LIBR_DATA_INSERIMENTO");
							int dataModificaOrdinal = reader.GetOrdinal("LIBR_DATA_MODIFICA");
							int dataSospensioneOrdinal = reader.GetOrdinal("LIBR_DATA_SOSPENSIONE");
							int dataValidazioneOrdinal = reader.GetOrdinal("LIBR_DATA_VALIDAZIONE");
							int idOrdinal = reader.GetOrdinal("LIBR_ID");
							int linguaOrdinal = reader.GetOrdinal("LIBR_LINGUA");
							int lockedOrdinal = reader.GetOrdinal("LIBR_LOCKED");
							int numeroIscrizioneOrdinal = reader.GetOrdinal("LIBR_NUMERO_ISCRIZIONE");
							int protocolloAnnoOrdinal = reader.GetOrdinal("LIBR_PROTOCOLLO_ANNO");
							int protocolloNumeroOrdinal = reader.GetOrdinal("LIBR_PROTOCOLLO_NUMERO");
							int protocolloUffAnnoOrdinal = reader.GetOrdinal("LIBR_PROTOCOLLO_UFF_ANNO");
							int protocolloUffNumeroOrdinal = reader.GetOrdinal("LIBR_PROTOCOLLO_UFF_NUMERO");
							int provIdOrdinal = reader.GetOrdinal("LIBR_PROV_ID");
							int qualIdOrdinal = reader.GetOrdinal("LIBR_QUAL_ID");
							int recordVerOrdinal = reader.GetOrdinal("LIBR_RECORD_VER");
							int statIdOrdinal = reader.GetOrdinal("LIBR_STAT_ID");
							int tecnicoCompilatoreOrdinal = reader.GetOrdinal("LIBR_TECNICO_COMPILATORE");
							int tecnicoUfficioOrdinal = reader.GetOrdinal("LIBR_TECNICO_UFFICIO");
							int uffiIdOrdinal = reader.GetOrdinal("LIBR_UFFI_ID");
							int utenteInserimentoOrdinal = reader.GetOrdinal("LIBR_UTENTE_INSERIMENTO");
							int utenteModificaOrdinal = reader.GetOrdinal("LIBR_UTENTE_MODIFICA");
							int datValidoOrdinal = reader.GetOrdinal("LIBR_DAT_VALIDO");
							// Every matching row within the requested bounds is added. There is no
							// single-row check.
							while (reader.Read())
							{
								TItem item = Activator.CreateInstance<TItem>();
								item.Attendibilita = (reader.IsDBNull(attendibilitaOrdinal) ? null : new byte?(reader.GetByte(attendibilitaOrdinal)));
								item.CausId = reader.GetInt64(causIdOrdinal);
								item.ComuId = reader.GetInt64(comuIdOrdinal);
								item.DataAnnullamento = (reader.IsDBNull(dataAnnullamentoOrdinal) ? null : new DateTime?(reader.GetDateTime(dataAnnullamentoOrdinal)));
								item.DataCreazione = reader.GetDateTime(dataCreazioneOrdinal);
								item.DataInserimento = reader.GetDateTime(dataInserimentoOrdinal);
								item.DataModifica = (reader.IsDBNull(dataModificaOrdinal) ? null : new DateTime?(reader.GetDateTime(dataModificaOrdinal)));
								item.DataSospensione = (reader.IsDBNull(dataSospensioneOrdinal) ? null : new DateTime?(reader.GetDateTime(dataSospensioneOrdinal)));
								item.DataValidazione = (reader.IsDBNull(dataValidazioneOrdinal) ? null : new DateTime?(reader.GetDateTime(dataValidazioneOrdinal)));
								item.Id = (long)reader.GetDecimal(idOrdinal);
								item.Lingua = reader.GetString(linguaOrdinal);
								item.Locked = (reader.GetByte(lockedOrdinal) > 0);
								item.NumeroIscrizione = (reader.IsDBNull(numeroIscrizioneOrdinal) ? null : new double?(reader.GetDouble(numeroIscrizioneOrdinal)));
								item.ProtocolloAnno = reader.GetInt16(protocolloAnnoOrdinal);
								item.ProtocolloNumero = reader.GetInt32(protocolloNumeroOrdinal);
								item.ProtocolloUffAnno = (reader.IsDBNull(protocolloUffAnnoOrdinal) ? null : new short?(reader.GetInt16(protocolloUffAnnoOrdinal)));
								item.ProtocolloUffNumero = (reader.IsDBNull(protocolloUffNumeroOrdinal) ? null : new int?(reader.GetInt32(protocolloUffNumeroOrdinal)));
								item.ProvId = reader.GetString(provIdOrdinal);
								item.QualId = reader.GetInt64(qualIdOrdinal);
								item.RecordVer = reader.GetInt32(recordVerOrdinal);
								item.StatId = reader.GetInt64(statIdOrdinal);
								item.TecnicoCompilatore = reader.GetString(tecnicoCompilatoreOrdinal);
								item.TecnicoUfficio = (reader.IsDBNull(tecnicoUfficioOrdinal) ? null : reader.GetString(tecnicoUfficioOrdinal));
								item.UffiId = (reader.IsDBNull(uffiIdOrdinal) ? null : new long?(reader.GetInt64(uffiIdOrdinal)));
								item.UtenteInserimento = reader.GetString(utenteInserimentoOrdinal);
								item.UtenteModifica = (reader.IsDBNull(utenteModificaOrdinal) ? null : reader.GetString(utenteModificaOrdinal));
								item.DatValido = (reader.GetByte(datValidoOrdinal) > 0);
								item.Status = EntityStatus.UNMODIFIED;
                                result.Add(item);
							}
							reader.Close();
						}
						// As in ReadAllLibretti, the total comes from the output parameter after
						// the reader is closed. It is independent of fromIndex and toIndex.
						totalCount = (long)((OracleDecimal)command.Parameters["PNUM_COUNT"].Value).Value;
						oracleConnection.Close();
					}
					scope.Complete();
				}
			}
			catch (Exception ex)
			{
				if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
				{
					throw;
				}
			}
			count = totalCount;
			// result is the caller's list, or the new one created above, so the same reference is
			// returned even after a swallowed error.
			return result;
		}
		/// <summary>
		/// Returns whether a Libretto with this id exists, by asking SPC_E_LIBR for a count. No
		/// entity is read or mapped.
		/// </summary>
		public bool ExistsLibretto(long id, ConnectionString connectionString)
		{
			// This check lives in the write package PCK_LIBR_W_ODP_GEN, while the row reads use
			// the read package.
			OracleCommand command = new OracleCommand("PCK_LIBR_W_ODP_GEN.SPC_E_LIBR");
			command.CommandType = CommandType.StoredProcedure;
			OracleParameter idParameter = new OracleParameter("PNUM_LIBR_ID", OracleDbType.Decimal);
			idParameter.Value = id;
			command.Parameters.Add(idParameter);
			// The only output is PNUM_COUNT. There is no cursor parameter, which is why
			// ExecuteNonQuery is enough.
			OracleParameter countParameter = new OracleParameter("PNUM_COUNT", OracleDbType.Decimal);
			countParameter.Direction = ParameterDirection.Output;
			command.Parameters.Add(countParameter);
			DataAccessHelper.LogDbCommand(command.CommandText, new string[]
			{
				"DataAccess"
			}, command, "command");
			// Stays false when the exception policy swallows an error.
			bool exists = false;
			try
			{
				using (TransactionScope scope = Beldetor.Base.Utils.TransactionScopeFactory.Create())
				{
					using (OracleConnection oracleConnection = this.GetConnection(connectionString))
					{
						command.Connection = oracleConnection;
						ConnectionProcessorConfigurationSection.Open(oracleConnection);
						// ExecuteNonQuery fills in the output parameter when it runs. The count
						// can still be read from the parameter object after the connection is
						// closed on the next statement.
						command.ExecuteNonQuery();
						oracleConnection.Close();
						// Any count above zero means the record exists. The value of PNUM_COUNT is
						// read only after ExecuteNonQuery has filled it in.
						exists = (((OracleDecimal)command.Parameters["PNUM_COUNT"].Value).Value > 0m);
					}
					// The scope is completed after exists has been set. A failure while converting
					// the count skips Complete.
					scope.Complete();
				}
			}
			catch (Exception ex)
			{
				if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
				{
					throw;
				}
			}
			return exists;
		}
		/// <summary>
		/// Non-generic overload. It forwards with TItem fixed to Libretto.
		/// </summary>
		public Libretto PersistLibretto(Libretto toPersist, bool checkversion, ConnectionString connectionString)
        {
            return PersistLibretto<Libretto>(toPersist, checkversion, connectionString);
        }
        /// <summary>
        /// Writes the entity through SPC_P_LIBR and returns a new TItem built from the row the
        /// procedure returns. None of the statements in this method assign to toPersist. Callers
        /// have to use the return value to see the state after the write, for example the new
        /// RecordVer.
        /// </summary>
        public TItem PersistLibretto<TItem>(TItem toPersist, bool checkversion, ConnectionString connectionString) where TItem : Libretto, new()
		{
			// result is still null if the policy swallows an error or the cursor returns no row.
			TItem result = default(TItem);
			try
			{
				// The write and the read of the returned row happen under one scope. The write
				// counts as committed only when Complete runs at the end.
				using (TransactionScope scope = Beldetor.Base.Utils.TransactionScopeFactory.Create())
				{
					using (Oracle.DataAccess.Client.OracleConnection oracleConnection = this.GetConnection(connectionString))
					{
						// The connection is opened before the operation type is checked. Even an
						// entity with nothing to write therefore costs a connection open.
						ConnectionProcessorConfigurationSection.Open(oracleConnection);
						// A null operation character means there is nothing to write for this
						// entity. It is then returned as passed, and no command is built or
						// executed.
						char? operationTypeChar = DataAccessHelper.GetOperationTypeChar(toPersist);
						// The operation character comes from
						// DataAccessHelper.GetOperationTypeChar. This method sends it through
						// unchanged, except that null stops the method before any command is
						// built.
						if (!operationTypeChar.HasValue)
						{
							// Completing the scope and then returning from inside both using
							// blocks still disposes the connection and the scope. The no-write
							// path therefore ends the same way as a normal write.
							scope.Complete();
							return toPersist;
						}
						else
						{
							// The command is built only on the write path. Its parameter list has
							// to stay identical to the one in DeleteLibretto, because both call
							// the same procedure.
							Oracle.DataAccess.Client.OracleCommand command = new Oracle.DataAccess.Client.OracleCommand("PCK_LIBR_W_ODP_GEN.SPC_P_LIBR");
							command.CommandType = CommandType.StoredProcedure;
							Oracle.DataAccess.Client.OracleParameter attendibilitaParameter = new Oracle.DataAccess.Client.OracleParameter("PNUM_LIBR_ATTENDIBILITA", Oracle.DataAccess.Client.OracleDbType.Decimal);
							// Nullable entity properties are assigned directly, so a null property
							// reaches the procedure as a null parameter.
							attendibilitaParameter.Value = toPersist.Attendibilita;
							command.Parameters.Add(attendibilitaParameter);
							Oracle.DataAccess.Client.OracleParameter causIdParameter = new Oracle.DataAccess.Client.OracleParameter("PNUM_LIBR_CAUS_ID", Oracle.DataAccess.Client.OracleDbType.Decimal);
							causIdParameter.Value = toPersist.CausId;
							command.Parameters.Add(causIdParameter);
							Oracle.DataAccess.Client.OracleParameter comuIdParameter = new Oracle.DataAccess.Client.OracleParameter("PNUM_LIBR_COMU_ID", Oracle.DataAccess.Client.OracleDbType.Decimal);
							comuIdParameter.Value = toPersist.ComuId;
							command.Parameters.Add(comuIdParameter);
							Oracle.DataAccess.Client.OracleParameter dataAnnullamentoParameter = new Oracle.DataAccess.Client.OracleParameter("PDTM_LIBR_DATA_ANNULLAMENTO", Oracle.DataAccess.Client.OracleDbType.Date);
							dataAnnullamentoParameter.Value = toPersist.DataAnnullamento;
							command.Parameters.Add(dataAnnullamentoParameter);
							Oracle.DataAccess.Client.OracleParameter dataCreazioneParameter = new Oracle.DataAccess.Client.OracleParameter("PDTM_LIBR_DATA_CREAZIONE", Oracle.DataAccess.Client.OracleDbType.Date);
							dataCreazioneParameter.Value = toPersist.DataCreazione;
							command.Parameters.Add(dataCreazioneParameter);
							Oracle.DataAccess.Client.OracleParameter dataInserimentoParameter = new Oracle.DataAccess.Client.OracleParameter("PDTM_LIBR_DATA_INSERIMENTO", Oracle.DataAccess.Client.OracleDbType.Date);
							dataInserimentoParameter.Value = toPersist.DataInserimento;
							command.Parameters.Add(dataInserimentoParameter);
							Oracle.DataAccess.Client.OracleParameter dataModificaParameter = new Oracle.DataAccess.Client.OracleParameter("PDTM_LIBR_DATA_MODIFICA", Oracle.DataAccess.Client.OracleDbType.Date);
							dataModificaParameter.Value = toPersist.DataModifica;
							command.Parameters.Add(dataModificaParameter);
							Oracle.DataAccess.Client.OracleParameter dataSospensioneParameter = new Oracle.DataAccess.Client.OracleParameter("PDTM_LIBR_DATA_SOSPENSIONE", Oracle.DataAccess.Client.OracleDbType.Date);
							dataSospensioneParameter.Value = toPersist.DataSospensione;
							command.Parameters.Add(dataSospensioneParameter);
							Oracle.DataAccess.Client.OracleParameter dataValidazioneParameter = new Oracle.DataAccess.Client.OracleParameter("PDTM_LIBR_DATA_VALIDAZIONE", Oracle.DataAccess.Client.OracleDbType.Date);
							dataValidazioneParameter.Value = toPersist.DataValidazione;
							command.Parameters.Add(dataValidazioneParameter);
							Oracle.DataAccess.Client.OracleParameter idParameter = new Oracle.DataAccess.Client.OracleParameter("PNUM_LIBR_ID", Oracle.DataAccess.Client.OracleDbType.Decimal);
							// The entity's Id is sent for every operation type. What the procedure
							// does with it, for example on an insert, is decided inside
							// SPC_P_LIBR.
							idParameter.Value = toPersist.Id;
							command.Parameters.Add(idParameter);
							Oracle.DataAccess.Client.OracleParameter linguaParameter = new Oracle.DataAccess.Client.OracleParameter("PVAR_LIBR_LINGUA", Oracle.DataAccess.Client.OracleDbType.Varchar2);
							// Varchar2 sizes mirror the procedure's parameter widths: 2 for
							// LINGUA, 5 for PROV_ID, 50 for TECNICO_UFFICIO, and 100 for the
							// technician and user names. The same sizes are repeated in the filter
							// and delete calls, so change them together.
							linguaParameter.Size = 2;
							linguaParameter.Value = toPersist.Lingua;
							command.Parameters.Add(linguaParameter);
							Oracle.DataAccess.Client.OracleParameter lockedParameter = new Oracle.DataAccess.Client.OracleParameter("PNUM_LIBR_LOCKED", Oracle.DataAccess.Client.OracleDbType.Decimal);
							// Booleans travel as NUMBER 1 or 0. On read they come back through
							// GetByte and "> 0", so any non-zero stored value reads as true.
							lockedParameter.Value = (toPersist.Locked ? 1 : 0);
							command.Parameters.Add(lockedParameter);
							Oracle.DataAccess.Client.OracleParameter numeroIscrizioneParameter = new Oracle.DataAccess.Client.OracleParameter("PNUM_LIBR_NUMERO_ISCRIZIONE", Oracle.DataAccess.Client.OracleDbType.Double);
							// NumeroIscrizione is a nullable double bound as OracleDbType.Double.
							// On read it comes back through GetDouble.
							numeroIscrizioneParameter.Value = toPersist.NumeroIscrizione;
							command.Parameters.Add(numeroIscrizioneParameter);
							Oracle.DataAccess.Client.OracleParameter protocolloAnnoParameter = new Oracle.DataAccess.Client.OracleParameter("PNUM_LIBR_PROTOCOLLO_ANNO", Oracle.DataAccess.Client.OracleDbType.Decimal);
							protocolloAnnoParameter.Value = toPersist.ProtocolloAnno;
							command.Parameters.Add(protocolloAnnoParameter);
							Oracle.DataAccess.Client.OracleParameter protocolloNumeroParameter = new Oracle.DataAccess.Client.OracleParameter("PNUM_LIBR_PROTOCOLLO_NUMERO", Oracle.DataAccess.Client.OracleDbType.Decimal);
							protocolloNumeroParameter.Value = toPersist.ProtocolloNumero;
							command.Parameters.Add(protocolloNumeroParameter);
							Oracle.DataAccess.Client.OracleParameter protocolloUffAnnoParameter = new Oracle.DataAccess.Client.OracleParameter("PNUM_LIBR_PROTOCOLLO_UFF_ANNO", Oracle.DataAccess.Client.OracleDbType.Decimal);
							protocolloUffAnnoParameter.Value = toPersist.ProtocolloUffAnno;
							command.Parameters.Add(protocolloUffAnnoParameter);
							// The parameter name ends in "NUMER", not "NUMERO". It must match the
							// procedure's parameter name exactly as written, because Oracle
							// identifiers here are limited to 30 characters, and this name is
							// exactly 30. The result column read back is still
							// LIBR_PROTOCOLLO_UFF_NUMERO.
							Oracle.DataAccess.Client.OracleParameter protocolloUffNumeroParameter = new Oracle.DataAccess.Client.OracleParameter("PNUM_LIBR_PROTOCOLLO_UFF_NUMER", Oracle.DataAccess.Client.OracleDbType.Decimal);
							protocolloUffNumeroParameter.Value = toPersist.ProtocolloUffNumero;
							command.Parameters.Add(protocolloUffNumeroParameter);
							Oracle.DataAccess.Client.OracleParameter provIdParameter = new Oracle.DataAccess.Client.OracleParameter("PVAR_LIBR_PROV_ID", Oracle.DataAccess.Client.OracleDbType.Varchar2);
							provIdParameter.Size = 5;
							provIdParameter.Value = toPersist.ProvId;
							command.Parameters.Add(provIdParameter);
							Oracle.DataAccess.Client.OracleParameter qualIdParameter = new Oracle.DataAccess.Client.OracleParameter("PNUM_LIBR_QUAL_ID", Oracle.DataAccess.Client.OracleDbType.Decimal);
							qualIdParameter.Value = toPersist.QualId;
							command.Parameters.Add(qualIdParameter);
							Oracle.DataAccess.Client.OracleParameter recordVerParameter = new Oracle.DataAccess.Client.OracleParameter("PNUM_LIBR_RECORD_VER", Oracle.DataAccess.Client.OracleDbType.Decimal);
							// RecordVer is sent as the caller's current version. It works together
							// with PNUM_CHECK_RECORD_VER, set further down.
							recordVerParameter.Value = toPersist.RecordVer;
							command.Parameters.Add(recordVerParameter);
							Oracle.DataAccess.Client.OracleParameter statIdParameter = new Oracle.DataAccess.Client.OracleParameter("PNUM_LIBR_STAT_ID", Oracle.DataAccess.Client.OracleDbType.Decimal);
							statIdParameter.Value = toPersist.StatId;
							command.Parameters.Add(statIdParameter);
							Oracle.DataAccess.Client.OracleParameter tecnicoCompilatoreParameter = new Oracle.DataAccess.Client.OracleParameter("PVAR_LIBR_TECNICO_COMPILATORE", Oracle.DataAccess.Client.OracleDbType.Varchar2);
							tecnicoCompilatoreParameter.Size = 100;
							tecnicoCompilatoreParameter.Value = toPersist.TecnicoCompilatore;
							command.Parameters.Add(tecnicoCompilatoreParameter);
							Oracle.DataAccess.Client.OracleParameter tecnicoUfficioParameter = new Oracle.DataAccess.Client.OracleParameter("PVAR_LIBR_TECNICO_UFFICIO", Oracle.DataAccess.Client.OracleDbType.Varchar2);
							// Value is set before Size here and after Size elsewhere. The order
							// makes no difference to the parameter.
							tecnicoUfficioParameter.Value = toPersist.TecnicoUfficio;
							tecnicoUfficioParameter.Size = 50;
							command.Parameters.Add(tecnicoUfficioParameter);
							Oracle.DataAccess.Client.OracleParameter uffiIdParameter = new Oracle.DataAccess.Client.OracleParameter("PNUM_LIBR_UFFI_ID", Oracle.DataAccess.Client.OracleDbType.Decimal);
							uffiIdParameter.Value = toPersist.UffiId;
							command.Parameters.Add(uffiIdParameter);
							Oracle.DataAccess.Client.OracleParameter utenteInserimentoParameter = new Oracle.DataAccess.Client.OracleParameter("PVAR_LIBR_UTENTE_INSERIMENTO", Oracle.DataAccess.Client.OracleDbType.Varchar2);
							utenteInserimentoParameter.Size = 100;
							utenteInserimentoParameter.Value = toPersist.UtenteInserimento;
							command.Parameters.Add(utenteInserimentoParameter);
							Oracle.DataAccess.Client.OracleParameter utenteModificaParameter = new Oracle.DataAccess.Client.OracleParameter("PVAR_LIBR_UTENTE_MODIFICA", Oracle.DataAccess.Client.OracleDbType.Varchar2);
							utenteModificaParameter.Size = 100;
							utenteModificaParameter.Value = toPersist.UtenteModifica;
							command.Parameters.Add(utenteModificaParameter);
							Oracle.DataAccess.Client.OracleParameter datValidoParameter = new Oracle.DataAccess.Client.OracleParameter("PNUM_LIBR_DAT_VALIDO", Oracle.DataAccess.Client.OracleDbType.Decimal);
							// Same 1/0 encoding as Locked. DatValido is read back with "> 0".
							datValidoParameter.Value = (toPersist.DatValido ? 1 : 0);
							command.Parameters.Add(datValidoParameter);
							// OPER_TYPE is a Varchar2 parameter with no Size set, and it carries a
							// single character.
							Oracle.DataAccess.Client.OracleParameter operationTypeParameter = new Oracle.DataAccess.Client.OracleParameter("PCHA_OPER_TYPE", Oracle.DataAccess.Client.OracleDbType.Varchar2);
							// The operation character is sent as a one-character Varchar2 in
							// PCHA_OPER_TYPE.
							operationTypeParameter.Value = operationTypeChar.Value;
							command.Parameters.Add(operationTypeParameter);
							Oracle.DataAccess.Client.OracleParameter checkRecordVerParameter = new Oracle.DataAccess.Client.OracleParameter("PNUM_CHECK_RECORD_VER", Oracle.DataAccess.Client.OracleDbType.Decimal);
							// checkversion is sent as 1 or 0 together with RecordVer. The
							// procedure uses this pair to decide whether the stored version has to
							// match.
							checkRecordVerParameter.Value = (checkversion ? 1 : 0);
							command.Parameters.Add(checkRecordVerParameter);
							Oracle.DataAccess.Client.OracleParameter cursorParameter = new Oracle.DataAccess.Client.OracleParameter("PCUR_CURSOR", Oracle.DataAccess.Client.OracleDbType.RefCursor);
							cursorParameter.Direction = ParameterDirection.Output;
							command.Parameters.Add(cursorParameter);
							// Logging happens after every parameter, including the operation
							// character and the version flag, has its value, so the log shows the
							// full input of the call.
							DataAccessHelper.LogDbCommand(command.CommandText, new string[]
							{
								"DataAccess"
							}, command, "command");
							// The connection is attached here, after logging, and not right after
							// creation. It was already opened at the start of the scope.
							command.Connection = oracleConnection;
							// The reader is the cursor the procedure returns after the write. Its
							// columns have to match the mapping below exactly, as in the read
							// methods.
							using (Oracle.DataAccess.Client.OracleDataReader reader = command.ExecuteReader())
							{
								int attendibilitaOrdinal = reader.GetOrdinal("LIBR_ATTENDIBILITA");
								int causIdOrdinal = reader.GetOrdinal("LIBR_CAUS_ID");
								int comuIdOrdinal = reader.GetOrdinal("LIBR_COMU_ID");
								int dataAnnullamentoOrdinal = reader.GetOrdinal("LIBR_DATA_ANNULLAMENTO");
								int dataCreazioneOrdinal = reader.GetOrdinal("LIBR_DATA_CREAZIONE");
								int dataInserimentoOrdinal = reader.GetOrdinal("LIBR_DATA_INSERIMENTO");
								int dataModificaOrdinal = reader.GetOrdinal("LIBR_DATA_MODIFICA");
								int dataSospensioneOrdinal = reader.GetOrdinal("LIBR_DATA_SOSPENSIONE");
								int dataValidazioneOrdinal = reader.GetOrdinal("LIBR_DATA_VALIDAZIONE");
								int idOrdinal = reader.GetOrdinal("LIBR_ID");
								int linguaOrdinal = reader.GetOrdinal("LIBR_LINGUA");
								int lockedOrdinal = reader.GetOrdinal("LIBR_LOCKED");
								int numeroIscrizioneOrdinal = reader.GetOrdinal("LIBR_NUMERO_ISCRIZIONE");
								int protocolloAnnoOrdinal = reader.GetOrdinal("LIBR_PROTOCOLLO_ANNO");
								int protocolloNumeroOrdinal = reader.GetOrdinal("LIBR_PROTOCOLLO_NUMERO");
								int protocolloUffAnnoOrdinal = reader.GetOrdinal("LIBR_PROTOCOLLO_UFF_ANNO");
								int protocolloUffNumeroOrdinal = reader.GetOrdinal("LIBR_PROTOCOLLO_UFF_NUMERO");
								int provIdOrdinal = reader.GetOrdinal("LIBR_PROV_ID");
								int qualIdOrdinal = reader.GetOrdinal("LIBR_QUAL_ID");
								int recordVerOrdinal = reader.GetOrdinal("LIBR_RECORD_VER");
								int statIdOrdinal = reader.GetOrdinal("LIBR_STAT_ID");
								int tecnicoCompilatoreOrdinal = reader.GetOrdinal("LIBR_TECNICO_COMPILATORE");
								int tecnicoUfficioOrdinal = reader.GetOrdinal("LIBR_TECNICO_UFFICIO");
								int uffiIdOrdinal = reader.GetOrdinal("LIBR_UFFI_ID");
								int utenteInserimentoOrdinal = reader.GetOrdinal("LIBR_UTENTE_INSERIMENTO");
								int utenteModificaOrdinal = reader.GetOrdinal("LIBR_UTENTE_MODIFICA");
								int datValidoOrdinal = reader.GetOrdinal("LIBR_DAT_VALIDO");
								bool firstRow = true;
								while (reader.Read())
								{
									// Persist must give back exactly one row. A second row raises
									// ResultSetExceedsExpectedSizeException and does not overwrite
									// result.
									if (!firstRow)
									{
										// Throwing here leaves through the reader, the connection
										// and the scope without Complete. The write is not
										// committed, and the policy decides whether the caller
										// sees the error.
										throw new ResultSetExceedsExpectedSizeException();
									}
									// The returned entity is built from the row that the procedure
									// hands back, not from toPersist. Values set on the database
									// side, such as RecordVer, come only from this instance. If
									// the cursor yields no row, the method returns default(TItem),
									// which is null.
									result = Activator.CreateInstance<TItem>();
									result.Attendibilita = (reader.IsDBNull(attendibilitaOrdinal) ? null : new byte?(reader.GetByte(attendibilitaOrdinal)));
									result.CausId = reader.GetInt64(causIdOrdinal);
									result.ComuId = reader.GetInt64(comuIdOrdinal);
									result.DataAnnullamento = (reader.IsDBNull(dataAnnullamentoOrdinal) ? null : new DateTime?(reader.GetDateTime(dataAnnullamentoOrdinal)));
									result.DataCreazione = reader.GetDateTime(dataCreazioneOrdinal);
									result.DataInserimento = reader.GetDateTime(dataInserimentoOrdinal);
									result.DataModifica = (reader.IsDBNull(dataModificaOrdinal) ? null : new DateTime?(reader.GetDateTime(dataModificaOrdinal)));
									result.DataSospensione = (reader.IsDBNull(dataSospensioneOrdinal) ? null : new DateTime?(reader.GetDateTime(dataSospensioneOrdinal)));
									result.DataValidazione = (reader.IsDBNull(dataValidazioneOrdinal) ? null : new DateTime?(reader.GetDateTime(dataValidazioneOrdinal)));
									result.Id = (long)reader.GetDecimal(idOrdinal);
									result.Lingua = reader.GetString(linguaOrdinal);
									result.Locked = (reader.GetByte(lockedOrdinal) > 0);
									result.NumeroIscrizione = (reader.IsDBNull(numeroIscrizioneOrdinal) ? null : new double?(reader.GetDouble(numeroIscrizioneOrdinal)));
									result.ProtocolloAnno = reader.GetInt16(protocolloAnnoOrdinal);
									result.ProtocolloNumero = reader.GetInt32(protocolloNumeroOrdinal);
									result.ProtocolloUffAnno = (reader.IsDBNull(protocolloUffAnnoOrdinal) ? null : new short?(reader.GetInt16(protocolloUffAnnoOrdinal)));
									result.ProtocolloUffNumero = (reader.IsDBNull(protocolloUffNumeroOrdinal) ? null : new int?(reader.GetInt32(protocolloUffNumeroOrdinal)));
									result.ProvId = reader.GetString(provIdOrdinal);
									result.QualId = reader.GetInt64(qualIdOrdinal);
									// RecordVer on the returned entity comes from the database
									// row. A caller that persists again with checkversion set must
									// use this returned entity, not the original.
									result.RecordVer = reader.GetInt32(recordVerOrdinal);
									result.StatId = reader.GetInt64(statIdOrdinal);
									result.TecnicoCompilatore = reader.GetString(tecnicoCompilatoreOrdinal);
									result.TecnicoUfficio = (reader.IsDBNull(tecnicoUfficioOrdinal) ? null : reader.GetString(tecnicoUfficioOrdinal));
									result.UffiId = (reader.IsDBNull(uffiIdOrdinal) ? null : new long?(reader.GetInt64(uffiIdOrdinal)));
									result.UtenteInserimento = reader.GetString(utenteInserimentoOrdinal);
									result.UtenteModifica = (reader.IsDBNull(utenteModificaOrdinal) ? null : reader.GetString(utenteModificaOrdinal));
									result.DatValido = (reader.GetByte(datValidoOrdinal) > 0);
									// The returned entity is marked UNMODIFIED because it mirrors
									// the row just written.
									result.Status = EntityStatus.UNMODIFIED;
									// firstRow is cleared only after the whole row has been
									// mapped. A mapping failure on the first row therefore reaches
									// the catch block before the single-row check ever runs.
									firstRow = false;
								}
								// The reader and then the connection are closed inside the
								// reader's using block, before the scope is completed on the
								// success path.
								reader.Close();
								oracleConnection.Close();
							}
						}
					}
					// Complete runs only if the whole row was mapped and no second row appeared.
					scope.Complete();
				}
			}
			catch (Exception ex)
			{
				if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
				{
					throw;
				}
			}
			// Returns null if the cursor yielded no row or an error was swallowed. On success it
			// returns a new instance, never toPersist itself. The no-write branch returns earlier
			// with toPersist.
			return result;
		}
		/// <summary>
		/// Deletes by id through the persist procedure and returns nothing. Unlike the other
		/// database methods, it creates no TransactionScope of its own, so the call joins whatever
		/// ambient transaction the caller has.
		/// </summary>
		public void DeleteLibretto(long id, ConnectionString connectionString)
		{
			// Delete reuses the persist procedure SPC_P_LIBR rather than a separate one. Only the
			// id, the operation type 'D' and a zero version check get values. Every other
			// parameter is bound with no value so that the procedure's full parameter list is
			// still supplied. Removing any of them would change the call signature the procedure
			// sees.
			OracleCommand command = new OracleCommand("PCK_LIBR_W_ODP_GEN.SPC_P_LIBR");
			command.CommandType = CommandType.StoredProcedure;
			// The parameters below are added without a Value. They exist only so that the named
			// parameter list matches SPC_P_LIBR.
			OracleParameter attendibilitaParameter = new OracleParameter("PNUM_LIBR_ATTENDIBILITA", OracleDbType.Decimal);
			command.Parameters.Add(attendibilitaParameter);
			OracleParameter causIdParameter = new OracleParameter("PNUM_LIBR_CAUS_ID", OracleDbType.Decimal);
			command.Parameters.Add(causIdParameter);
			OracleParameter comuIdParameter = new OracleParameter("PNUM_LIBR_COMU_ID", OracleDbType.Decimal);
			command.Parameters.Add(comuIdParameter);
			OracleParameter dataAnnullamentoParameter = new OracleParameter("PDTM_LIBR_DATA_ANNULLAMENTO", OracleDbType.Date);
			command.Parameters.Add(dataAnnullamentoParameter);
			OracleParameter dataCreazioneParameter = new OracleParameter("PDTM_LIBR_DATA_CREAZIONE", OracleDbType.Date);
			command.Parameters.Add(dataCreazioneParameter);
			OracleParameter dataInserimentoParameter = new OracleParameter("PDTM_LIBR_DATA_INSERIMENTO", OracleDbType.Date);
			command.Parameters.Add(dataInserimentoParameter);
			OracleParameter dataModificaParameter = new OracleParameter("PDTM_LIBR_DATA_MODIFICA", OracleDbType.Date);
			command.Parameters.Add(dataModificaParameter);
			OracleParameter dataSospensioneParameter = new OracleParameter("PDTM_LIBR_DATA_SOSPENSIONE", OracleDbType.Date);
			command.Parameters.Add(dataSospensioneParameter);
			OracleParameter dataValidazioneParameter = new OracleParameter("PDTM_LIBR_DATA_VALIDAZIONE", OracleDbType.Date);
			command.Parameters.Add(dataValidazioneParameter);
			OracleParameter idParameter = new OracleParameter("PNUM_LIBR_ID", OracleDbType.Decimal);
			// The id is the only entity value passed on delete, so the procedure has to identify
			// the row by PNUM_LIBR_ID alone.
			idParameter.Value = id;
			command.Parameters.Add(idParameter);
			OracleParameter linguaParameter = new OracleParameter("PVAR_LIBR_LINGUA", OracleDbType.Varchar2);
			linguaParameter.Size = 2;
			command.Parameters.Add(linguaParameter);
			OracleParameter lockedParameter = new OracleParameter("PNUM_LIBR_LOCKED", OracleDbType.Decimal);
			command.Parameters.Add(lockedParameter);
			OracleParameter numeroIscrizioneParameter = new OracleParameter("PNUM_LIBR_NUMERO_ISCRIZIONE", OracleDbType.Double);
			command.Parameters.Add(numeroIscrizioneParameter);
			OracleParameter protocolloAnnoParameter = new OracleParameter("PNUM_LIBR_PROTOCOLLO_ANNO", OracleDbType.Decimal);
			command.Parameters.Add(protocolloAnnoParameter);
			OracleParameter protocolloNumeroParameter = new OracleParameter("PNUM_LIBR_PROTOCOLLO_NUMERO", OracleDbType.Decimal);
			command.Parameters.Add(protocolloNumeroParameter);
			OracleParameter protocolloUffAnnoParameter = new OracleParameter("PNUM_LIBR_PROTOCOLLO_UFF_ANNO", OracleDbType.Decimal);
			command.Parameters.Add(protocolloUffAnnoParameter);
			// Same truncated 30-character name as in PersistLibretto. It has to stay identical to
			// the procedure's parameter name.
			OracleParameter protocolloUffNumeroParameter = new OracleParameter("PNUM_LIBR_PROTOCOLLO_UFF_NUMER", OracleDbType.Decimal);
			command.Parameters.Add(protocolloUffNumeroParameter);
			OracleParameter provIdParameter = new OracleParameter("PVAR_LIBR_PROV_ID", OracleDbType.Varchar2);
			provIdParameter.Size = 5;
			command.Parameters.Add(provIdParameter);
			OracleParameter qualIdParameter = new OracleParameter("PNUM_LIBR_QUAL_ID", OracleDbType.Decimal);
			command.Parameters.Add(qualIdParameter);
			OracleParameter recordVerParameter = new OracleParameter("PNUM_LIBR_RECORD_VER", OracleDbType.Decimal);
			command.Parameters.Add(recordVerParameter);
			OracleParameter statIdParameter = new OracleParameter("PNUM_LIBR_STAT_ID", OracleDbType.Decimal);
			command.Parameters.Add(statIdParameter);
			OracleParameter tecnicoCompilatoreParameter = new OracleParameter("PVAR_LIBR_TECNICO_COMPILATORE", OracleDbType.Varchar2);
			tecnicoCompilatoreParameter.Size = 100;
			command.Parameters.Add(tecnicoCompilatoreParameter);
			OracleParameter tecnicoUfficioParameter = new OracleParameter("PVAR_LIBR_TECNICO_UFFICIO", OracleDbType.Varchar2);
			tecnicoUfficioParameter.Size = 50;
			command.Parameters.Add(tecnicoUfficioParameter);
			OracleParameter uffiIdParameter = new OracleParameter("PNUM_LIBR_UFFI_ID", OracleDbType.Decimal);
			command.Parameters.Add(uffiIdParameter);
			OracleParameter utenteInserimentoParameter = new OracleParameter("PVAR_LIBR_UTENTE_INSERIMENTO", OracleDbType.Varchar2);
			utenteInserimentoParameter.Size = 100;
			command.Parameters.Add(utenteInserimentoParameter);
			OracleParameter utenteModificaParameter = new OracleParameter("PVAR_LIBR_UTENTE_MODIFICA", OracleDbType.Varchar2);
			utenteModificaParameter.Size = 100;
			command.Parameters.Add(utenteModificaParameter);
			OracleParameter datValidoParameter = new OracleParameter("PNUM_LIBR_DAT_VALIDO", OracleDbType.Decimal);
			command.Parameters.Add(datValidoParameter);
			OracleParameter operationTypeParameter = new OracleParameter("PCHA_OPER_TYPE", OracleDbType.Varchar2);
			// 'D' selects the delete branch of SPC_P_LIBR. PersistLibretto sends whatever
			// character DataAccessHelper.GetOperationTypeChar derives for the entity.
			operationTypeParameter.Value = 'D';
			command.Parameters.Add(operationTypeParameter);
			OracleParameter checkRecordVerParameter = new OracleParameter("PNUM_CHECK_RECORD_VER", OracleDbType.Decimal);
			// With 0, the procedure is asked not to compare record versions. RecordVer is left
			// without a value on this call anyway.
			checkRecordVerParameter.Value = 0;
			command.Parameters.Add(checkRecordVerParameter);
			OracleParameter cursorParameter = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
			cursorParameter.Direction = ParameterDirection.Output;
			// The cursor output is declared to match the persist signature. The command runs
			// through ExecuteNonQuery, so no row is read back.
			command.Parameters.Add(cursorParameter);
			// The logged name is the same literal as the command text. Keep the two in step if the
			// procedure is renamed.
			DataAccessHelper.LogDbCommand("PCK_LIBR_W_ODP_GEN.SPC_P_LIBR", new string[]
			{
				"DataAccess"
			}, command, "command");
			try
			{
				// There is no explicit Close. The using block disposes the connection when the
				// call ends or throws.
				using (OracleConnection oracleConnection = this.GetConnection(connectionString))
				{
					command.Connection = oracleConnection;
					ConnectionProcessorConfigurationSection.Open(oracleConnection);
					// The result of ExecuteNonQuery is not checked. Whether a row was actually
					// removed is not reported to the caller.
					command.ExecuteNonQuery();
				}
			}
			catch (Exception ex)
			{
				// When the policy swallows an error, the method returns normally, so the caller
				// cannot tell a failed delete from a successful one.
				if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
				{
					throw;
				}
			}
		}
	}
}
