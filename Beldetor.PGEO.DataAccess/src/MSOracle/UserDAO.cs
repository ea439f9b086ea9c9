using Beldetor.Base.Entities;
using Beldetor.Base.DataAccess;
using Beldetor.Base.DataAccess.Configuration;
using Beldetor.Base.DataAccess.Exceptions;
using Beldetor.Base.ExceptionHandling;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Beldetor.PGEO.DataAccessInterface;
using System;
using System.Data;
using System.Data.OracleClient;
using System.Data.Common;
using System.Collections.Generic;


namespace Beldetor.PGEO.DataAccess.MSOracle
{
	/// <summary>
	/// Reads office users through the stored procedures of one Oracle package. Every method opens
	/// its own connection and closes it before returning.
	/// </summary>
	public class UserDAO : IUserDAO, IDataAccess
	{
		[Obsolete("Use 'Beldetor.Base.DataAccess.DataAccessHelper.GetConnectionFromConfigFile<System.Data.OracleClient.OracleConnection>()' instead!")]
		private OracleConnection GetConnection(ConnectionString connectionString)
		{
            // The section name selects the Oracle entry in the configuration file.
            return DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), @"Oracle");
		}

		#region Select methods
		/// <summary>
		/// Reads a UtenteUfficio by id.
		/// </summary>
		/// <param name="id">The requested UtenteUfficio's id.</param> 
		/// <param name="connectionString">The connection string.</param> 
		/// <returns>The requested UtenteUfficio's instance.</returns> 
		public UtenteUfficio ReadUtenteUfficioById(string id, ConnectionString connectionString)
		{ 
			return ReadUtenteUfficioById<UtenteUfficio>(id, connectionString);
		} 

		/// <summary>
		/// Reads a TItem by id.
		/// </summary>
		/// <typeparam name="TItem">A type that implements UtenteUfficio and has a public default constructor.</typeparam> 
		/// <param name="id">The requested TItem's id.</param> 
		/// <param name="connectionString">The connection string.</param> 
		/// <returns>The requested TItem's instance.</returns> 
		public TItem ReadUtenteUfficioById<TItem>(string id, ConnectionString connectionString)
			where TItem : UtenteUfficio, new()
		{ 
			OracleCommand command = new OracleCommand(@"PCK_USER_R_MSORACLE_GEN.SPC_R_USER_BYID");
			command.CommandType = CommandType.StoredProcedure;
			if (id != null)
			{
				OracleParameter parameterId = new OracleParameter(@"PVAR_USER_ID", OracleType.VarChar);
				parameterId.Value = id;
				command.Parameters.Add(parameterId);
			}
			OracleParameter parameterResultSet = new OracleParameter(@"PCUR_CURSOR", OracleType.Cursor);
			parameterResultSet.Direction = ParameterDirection.Output;
			command.Parameters.Add(parameterResultSet);
			DataAccessHelper.LogDbCommand(command.CommandText, new string[] {"General"}, command, "command");

			TItem returnValue = default(TItem);
			try
			{
				using (OracleConnection connection = GetConnection(connectionString))
				{
					command.Connection = connection;
					// The connection is opened through the configured connection processor rather
					// than directly.
					ConnectionProcessorConfigurationSection.Open(connection);

					// Column ordinals are looked up once before the loop so each row is read by
					// position, not by name.
					using (OracleDataReader reader = command.ExecuteReader())
					{
						int ordinalId = reader.GetOrdinal("USER_ID");
						int ordinalLastAccess = reader.GetOrdinal("USER_LAST_ACCESS");
						int ordinalNominativo = reader.GetOrdinal("USER_NOMINATIVO");
						int ordinalPwd = reader.GetOrdinal("USER_PWD");
						int ordinalRecordVer = reader.GetOrdinal("USER_RECORD_VER");
						int ordinalUffiId = reader.GetOrdinal("USER_UFFI_ID");


						bool first = true;
						while (reader.Read())
						{
							// A second row means the id matched more than one user; the procedure
							// must return at most one row, otherwise the read fails rather than
							// picking one.
							if (!first) throw new ResultSetExceedsExpectedSizeException();
							first = false;

							returnValue = new TItem();
    						// USER_ID is read without a null check, so the procedure must never
    						// return a null id.
    						returnValue.Id = reader.GetString(ordinalId);
							// A null last access becomes a null date rather than
							// DateTime.MinValue.
							returnValue.LastAccess = (reader.IsDBNull(ordinalLastAccess) ? default(DateTime?) : reader.GetDateTime(ordinalLastAccess));
							returnValue.Nominativo = (reader.IsDBNull(ordinalNominativo) ? null : reader.GetString(ordinalNominativo));
							returnValue.Pwd = (reader.IsDBNull(ordinalPwd) ? null : reader.GetString(ordinalPwd));
							// The procedure must return USER_RECORD_VER as a value that fits in 32
							// bits; it is widened to long only after reading.
							returnValue.RecordVer = (long)reader.GetInt32(ordinalRecordVer);
							returnValue.UffiId = reader.GetInt64(ordinalUffiId);
							// Marked Clean so that freshly loaded entities do not count as
							// changed.
							returnValue.Status = EntityStatus.Clean;
						}
						reader.Close();
						// Closed explicitly inside the using block; disposing it again afterwards
						// is harmless.
						connection.Close();
					}
				}
			}
            catch (Exception ex)
            {
                // When the policy says not to rethrow, the error is swallowed and the caller gets
                // the default value, null here, the same as when no row matches.
                if (BeldetorExceptionPolicy.HandleException(ex, @"DataAccess"))
				throw;
            }
			return returnValue;
		}

		/// <summary>
		/// Reads every UtenteUfficio available.
		/// </summary> 
		/// <param name="fromIndex">The lower bound of UtenteUfficio's set to be retrieved.</param> 
		/// <param name="toIndex">The upper bound of UtenteUfficio's set to be retrieved.</param> 
		/// <param name="result">The list to store the result into</param> 
		/// <param name="count">The result set's total item count.</param> 
		/// <param name="connectionString">The connection string.</param> 
		/// <returns>An IList containing instances of type UtenteUfficio. If no data is found then an empty list is returned.</returns>  
		public IList<UtenteUfficio> ReadAllUtentiUfficio(long? fromIndex, long? toIndex, IList<UtenteUfficio> result, out long count, ConnectionString connectionString)
		{ 
			return ReadAllUtentiUfficio<UtenteUfficio>(fromIndex, toIndex, result, out count, connectionString);
		} 

		/// <summary>
		/// Reads every TItem available.
		/// </summary> 
		/// <typeparam name="TItem">A type that implements UtenteUfficio and has a public default constructor.</typeparam> 
		/// <param name="fromIndex">The lower bound of TItem's set to be retrieved.</param> 
		/// <param name="toIndex">The upper bound of TItem's set to be retrieved.</param> 
		/// <param name="result">The list to store the result into</param> 
		/// <param name="count">The result set's total item count.</param> 
		/// <param name="connectionString">The connection string.</param> 
		/// <returns>An IList containing instances of type TItem. If no data is found then an empty list is returned.</returns>  
		public IList<TItem> ReadAllUtentiUfficio<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString)
			where TItem : UtenteUfficio, new()
		{ 
			OracleCommand command = new OracleCommand(@"PCK_USER_R_MSORACLE_GEN.SPC_R_USER");
			command.CommandType = CommandType.StoredProcedure;
			if (fromIndex != null)
			{
				OracleParameter parameterFromIndex = new OracleParameter(@"PNUM_FROM_INDEX", OracleType.Number);
				parameterFromIndex.Value = fromIndex.Value;
				command.Parameters.Add(parameterFromIndex);
			}
			if (toIndex != null)
			{
				OracleParameter parameterToIndex = new OracleParameter(@"PNUM_TO_INDEX", OracleType.Number);
				parameterToIndex.Value = toIndex.Value;
				command.Parameters.Add(parameterToIndex);
			}
			OracleParameter parameterCount = new OracleParameter(@"PNUM_COUNT", OracleType.Number);
			parameterCount.Direction = ParameterDirection.Output;
			command.Parameters.Add(parameterCount);
			OracleParameter parameterResultSet = new OracleParameter(@"PCUR_CURSOR", OracleType.Cursor);
			parameterResultSet.Direction = ParameterDirection.Output;
			command.Parameters.Add(parameterResultSet);
			DataAccessHelper.LogDbCommand(command.CommandText, new string[] {"General"}, command, "command");

			if (result == null) result = new List<TItem>();
			long returnCountValue = 0;
			try
			{
				using (OracleConnection connection = GetConnection(connectionString))
				{
					command.Connection = connection;
					ConnectionProcessorConfigurationSection.Open(connection);

					using (OracleDataReader reader = command.ExecuteReader())
					{
						int ordinalId = reader.GetOrdinal("USER_ID");
						int ordinalLastAccess = reader.GetOrdinal("USER_LAST_ACCESS");
						int ordinalNominativo = reader.GetOrdinal("USER_NOMINATIVO");
						int ordinalPwd = reader.GetOrdinal("USER_PWD");
						int ordinalRecordVer = reader.GetOrdinal("USER_RECORD_VER");
						int ordinalUffiId = reader.GetOrdinal("USER_UFFI_ID");


						while (reader.Read())
						{
							TItem item = new TItem();
    						item.Id = reader.GetString(ordinalId);
							item.LastAccess = (reader.IsDBNull(ordinalLastAccess) ? default(DateTime?) : reader.GetDateTime(ordinalLastAccess));
							item.Nominativo = (reader.IsDBNull(ordinalNominativo) ? null : reader.GetString(ordinalNominativo));
							item.Pwd = (reader.IsDBNull(ordinalPwd) ? null : reader.GetString(ordinalPwd));
							item.RecordVer = (long)reader.GetInt32(ordinalRecordVer);
							item.UffiId = reader.GetInt64(ordinalUffiId);
							item.Status = EntityStatus.Clean;
							result.Add(item);
						}
						reader.Close();
						connection.Close();
					}

					// The output count is read only after the reader is closed, since the value
					// stays unset until the cursor is released. It is the total of matching rows,
					// not the number in this page.
					returnCountValue = Convert.ToInt64(parameterCount.Value);
				}
			}
            catch (Exception ex)
            {
                // When the policy swallows the error, count is 0 and the list may already hold the
                // rows added before the failure.
                if (BeldetorExceptionPolicy.HandleException(ex, @"DataAccess"))
				throw;
            }
			count = returnCountValue;
			return result;
		}

		/// <summary>
		/// Reads UtenteUfficio objects by filter.
		/// </summary>
		/// <param name="nominativo">Parameter used to filter UtenteUfficio objects by field Nominativo.</param>
		/// <param name="ufficio">Parameter used to filter UtenteUfficio objects by field Ufficio.</param>
		/// <param name="fromIndex">The lower bound of UtenteUfficio's set to be retrieved.</param> 
		/// <param name="toIndex">The upper bound of UtenteUfficio's set to be retrieved.</param> 
		/// <param name="result">The list to store the result into</param> 
		/// <param name="count">The result set's total item count.</param> 
		/// <param name="connectionString">The connection string.</param> 
		/// <returns>An IList containing instances of type UtenteUfficio. If no data is found then an empty list is returned.</returns>  
		public IList<UtenteUfficio> ReadUtentiUfficioByFilter(string nominativo, long ufficio, long? fromIndex, long? toIndex, IList<UtenteUfficio> result, out long count, ConnectionString connectionString)
		{ 
			return ReadUtentiUfficioByFilter<UtenteUfficio>(nominativo, ufficio, fromIndex, toIndex, result, out count, connectionString);
		} 

		/// <summary>
		/// Reads TItem objects by filter.
		/// </summary>
		/// <typeparam name="TItem">A type that implements UtenteUfficio and has a public default constructor.</typeparam> 
		/// <param name="nominativo">Parameter used to filter TItem objects by field Nominativo.</param>
		/// <param name="ufficio">Parameter used to filter TItem objects by field Ufficio.</param>
		/// <param name="fromIndex">The lower bound of TItem's set to be retrieved.</param> 
		/// <param name="toIndex">The upper bound of TItem's set to be retrieved.</param> 
		/// <param name="result">The list to store the result into</param> 
		/// <param name="count">The result set's total item count.</param> 
		/// <param name="connectionString">The connection string.</param> 
		/// <returns>An IList containing instances of type TItem. If no data is found then an empty list is returned.</returns>  
		public IList<TItem> ReadUtentiUfficioByFilter<TItem>(string nominativo, long ufficio, long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString)
			where TItem : UtenteUfficio, new()
		{ 
			OracleCommand command = new OracleCommand(@"PCK_USER_R_MSORACLE_GEN.SPC_RF_USER");
			command.CommandType = CommandType.StoredProcedure;

			if (nominativo != null)
			{
				OracleParameter parameterNominativo = new OracleParameter(@"PVAR_NOMINAT", OracleType.VarChar);
				parameterNominativo.Value = nominativo;
				command.Parameters.Add(parameterNominativo);
			}
			OracleParameter parameterUfficio = new OracleParameter(@"PVAR_UFFI_ID", OracleType.Number);
			parameterUfficio.Value = ufficio;
			command.Parameters.Add(parameterUfficio);
			if (fromIndex != null)
			{
				OracleParameter parameterFromIndex = new OracleParameter(@"PNUM_FROM_INDEX", OracleType.Number);
				parameterFromIndex.Value = fromIndex.Value;
				command.Parameters.Add(parameterFromIndex);
			}
			if (toIndex != null)
			{
				OracleParameter parameterToIndex = new OracleParameter(@"PNUM_TO_INDEX", OracleType.Number);
				parameterToIndex.Value = toIndex.Value;
				command.Parameters.Add(parameterToIndex);
			}
			OracleParameter parameterCount = new OracleParameter(@"PNUM_COUNT", OracleType.Number);
			parameterCount.Direction = ParameterDirection.Output;
			command.Parameters.Add(parameterCount);
			OracleParameter parameterResultSet = new OracleParameter(@"PCUR_CURSOR", OracleType.Cursor);
			parameterResultSet.Direction = ParameterDirection.Output;
			command.Parameters.Add(parameterResultSet);
			DataAccessHelper.LogDbCommand(command.CommandText, new string[] {"General"}, command, "command");

			if (result == null) result = new List<TItem>();
			long returnCountValue = 0;
			try
			{
				using (OracleConnection connection = GetConnection(connectionString))
				{
					command.Connection = connection;
					ConnectionProcessorConfigurationSection.Open(connection);

					using (OracleDataReader reader = command.ExecuteReader())
					{
						int ordinalId = reader.GetOrdinal("USER_ID");
						int ordinalLastAccess = reader.GetOrdinal("USER_LAST_ACCESS");
						int ordinalNominativo = reader.GetOrdinal("USER_NOMINATIVO");
						int ordinalPwd = reader.GetOrdinal("USER_PWD");
						int ordinalRecordVer = reader.GetOrdinal("USER_RECORD_VER");
						int ordinalUffiId = reader.GetOrdinal("USER_UFFI_ID");


						while (reader.Read())
						{
							TItem item = new TItem();
    						item.Id = reader.GetString(ordinalId);
							item.LastAccess = (reader.IsDBNull(ordinalLastAccess) ? default(DateTime?) : reader.GetDateTime(ordinalLastAccess));
							item.Nominativo = (reader.IsDBNull(ordinalNominativo) ? null : reader.GetString(ordinalNominativo));
							item.Pwd = (reader.IsDBNull(ordinalPwd) ? null : reader.GetString(ordinalPwd));
							item.RecordVer = (long)reader.GetInt32(ordinalRecordVer);
							item.UffiId = reader.GetInt64(ordinalUffiId);
							item.Status = EntityStatus.Clean;
							result.Add(item);
						}
						reader.Close();
						connection.Close();
					}

					// The output count is read only after the reader is closed, since the value
					// stays unset until the cursor is released. It is the total matching the
					// filter, not the number in this page.
					returnCountValue = Convert.ToInt64(parameterCount.Value);
				}
			}
            catch (Exception ex)
            {
                // When the policy swallows the error, count is 0 and the list may already hold the
                // rows added before the failure.
                if (BeldetorExceptionPolicy.HandleException(ex, @"DataAccess"))
				throw;
            }
			count = returnCountValue;
			return result;
		}
		#endregion


		/// <summary>
		/// Checks whether a entity instance exists in the repository.
		/// </summary>
		/// <param name="id">Id for which we want to know if exists or not</param> 
		/// <param name="connectionString">The connection string.</param>
		/// <returns>
		/// True if the instance exists; otherwise false.
		/// </returns>
		public bool ExistsUtenteUfficio(string id, ConnectionString connectionString)
		{
			OracleCommand command = new OracleCommand(@"PCK_USER_R_MSORACLE_GEN.SPC_E_USER");
			command.CommandType = CommandType.StoredProcedure;
			// Unlike the other reads, the id is always bound, even when null.
			OracleParameter parameterId = new OracleParameter(@"PNUM_USER_ID", OracleType.VarChar);
			parameterId.Value = id;
			command.Parameters.Add(parameterId);
			OracleParameter parameterCountRetValue = new OracleParameter(@"PNUM_COUNT", OracleType.Number);
			parameterCountRetValue.Direction = ParameterDirection.Output;
			command.Parameters.Add(parameterCountRetValue);
			DataAccessHelper.LogDbCommand(command.CommandText, new string[] {"General"}, command, "command");
 

			bool returnValue = false;
			try
			{
				using (OracleConnection connection = GetConnection(connectionString))
				{
					command.Connection = connection;
					ConnectionProcessorConfigurationSection.Open(connection);

					command.ExecuteNonQuery();
					connection.Close();

					// PNUM_COUNT comes back as a decimal; the cast fails if the procedure leaves
					// it null, and that failure goes to the exception policy like any other error.
					returnValue = ((decimal)command.Parameters["PNUM_COUNT"].Value > 0);
				}
			}
            catch (Exception ex)
            {
                // When the policy swallows the error, the method reports that the user does not
                // exist.
                if (BeldetorExceptionPolicy.HandleException(ex, @"DataAccess"))
				throw;
            }
			return returnValue;
		}
	} 
} //end of root namespace
