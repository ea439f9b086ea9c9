/*
 * Reads booklet states (StatoLibretto) from Oracle through the PCK_STAT_R_MSORACLE_GEN stored
 * procedures: one by id, all of them with optional paging, or an existence check. It follows the
 * same path as the other MSOracle DAOs: log the command, open a per-call connection, map cursor
 * rows onto new entities marked Unchanged, and route failures through BeldetorExceptionPolicy
 * under "DataAccess".
 */
namespace Beldetor.PGEO.DataAccess.MSOracle
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using Beldetor.Base.DataAccess;
	using System.Data.OracleClient;
	using Beldetor.Base.DataAccess.Exceptions;
	using Beldetor.PGEO.DataAccessInterface;
	using Beldetor.PGEO.Transversal;
	using Beldetor.PGEO.Entities;
	using Beldetor.Base.Entities;
	using Beldetor.Base.ExceptionHandling;

	/// <summary>
	/// Has no fields; every call is independent and creates its own command and connection.
	/// </summary>
	public class StatDAO : IStatDAO, IDataAccess
	{
		#region private methods

			#region GetConnection
			[Obsolete("Use 'Beldetor.Base.DataAccess.DataAccessHelper.GetConnectionFromConfigFile<System.Data.OracleClient.OracleConnection>()' instead!")]
			private OracleConnection GetConnection(ConnectionString connectionString)
			{
				return DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle");
			}
			#endregion GetConnection

		#endregion private methods
		
		#region public methods

			#region Read

				#region ReadStatoLibrettoById
				public StatoLibretto ReadStatoLibrettoById(
					long id,
					ConnectionString connectionString)
				{
					return ReadStatoLibrettoById<StatoLibretto>(id, connectionString);
				}

				/// <summary>
				/// Sends PNUM_STAT_ID and reads the PCUR_CURSOR output. It returns null for no rows
				/// and raises ResultSetExceedsExpectedSizeException, routed through the catch, if a
				/// second row arrives.
				/// </summary>
				public TItem ReadStatoLibrettoById<TItem>(
					long id,
					ConnectionString connectionString)
					where TItem : StatoLibretto, new()
				{
					OracleCommand cmd = new OracleCommand("PCK_STAT_R_MSORACLE_GEN.SPC_R_STAT_BYID");
					cmd.CommandType = CommandType.StoredProcedure;
					OracleParameter param;
					param = new OracleParameter("PNUM_STAT_ID", OracleType.Number);
					param.Value = id;
					cmd.Parameters.Add(param);
					param = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
					param.Direction = ParameterDirection.Output;
					cmd.Parameters.Add(param);
					DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] {"General"}, cmd, "command");
					TItem item = null;
					try
					{
						using (OracleConnection conn = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"))
						{
							cmd.Connection = conn;
							Beldetor.Base.DataAccess.Configuration.ConnectionProcessorConfigurationSection.Open(conn);
							using (OracleDataReader reader = cmd.ExecuteReader())
							{
								int DenominazioneDeOrdinal = reader.GetOrdinal("STAT_DENOMINAZIONE_DE");
								int DenominazioneItOrdinal = reader.GetOrdinal("STAT_DENOMINAZIONE_IT");
								int IdOrdinal = reader.GetOrdinal("STAT_ID");
								int RecordVerOrdinal = reader.GetOrdinal("STAT_RECORD_VER");
								// The first row clears single; any later row throws before it is
								// mapped, so at most one entity is built.
								bool single = true;
								while (reader.Read())
								{
									if (single == false) throw new ResultSetExceedsExpectedSizeException();
									single = false;
									item = new TItem();
									// Both names and the id and version are read without null
									// checks, so a null in any of these columns makes the getter
									// throw into the catch block.
									item.DenominazioneDe = reader.GetString(DenominazioneDeOrdinal);
									item.DenominazioneIt = reader.GetString(DenominazioneItOrdinal);
									item.Id = reader.GetInt64(IdOrdinal);
									item.RecordVer = reader.GetInt32(RecordVerOrdinal);
									((BaseEntity) item).Status = EntityStatus.Unchanged;
								}
								reader.Close();
								conn.Close();
							}
						}
					}
					catch (Exception e)
					{
						// The exception is rethrown only when the policy asks for it; otherwise
						// the method returns item as it stands, which is null if no row was
						// mapped.
						if (BeldetorExceptionPolicy.HandleException(e, "DataAccess")) throw;
					}
					return item;
				}
				#endregion ReadStatoLibrettoById

				#region ReadAllStatiLibretti
				public IList<StatoLibretto> ReadAllStatiLibretti(
					Nullable<long> fromIndex,
					Nullable<long> toIndex,
					IList<StatoLibretto> result,
					out long count,
					ConnectionString connectionString)
				{
					return ReadAllStatiLibretti<StatoLibretto>(
						fromIndex,
						toIndex,
						result,
						out count,
						connectionString);
				}

				/// <summary>
				/// The paging bounds are sent only when set. Rows are appended to the supplied
				/// list, or to a new one when result is null, and that list is returned along with
				/// the PNUM_COUNT output in count.
				/// </summary>
				public IList<TItem> ReadAllStatiLibretti<TItem>(
					Nullable<long> fromIndex,
					Nullable<long> toIndex,
					IList<TItem> result,
					out long count,
					ConnectionString connectionString)
					where TItem : StatoLibretto, new()
				{
					OracleCommand cmd = new OracleCommand("PCK_STAT_R_MSORACLE_GEN.SPC_R_STAT");
					cmd.CommandType = CommandType.StoredProcedure;
					OracleParameter param;
					if (fromIndex != null)
					{
						param = new OracleParameter("PNUM_FROM_INDEX", OracleType.Number);
						param.Value = fromIndex.Value;
						cmd.Parameters.Add(param);
					}
					if (toIndex != null)
					{
						param = new OracleParameter("PNUM_TO_INDEX", OracleType.Number);
						param.Value = toIndex.Value;
						cmd.Parameters.Add(param);
					}
					OracleParameter countParam = new OracleParameter("PNUM_COUNT", OracleType.Number);
					countParam.Direction = ParameterDirection.Output;
					cmd.Parameters.Add(countParam);
					param = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
					param.Direction = ParameterDirection.Output;
					cmd.Parameters.Add(param);
					DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] {"General"}, cmd, "command");
					if (result == null) result = new List<TItem>();
					long count_ = 0;
					try
					{
						using (OracleConnection conn = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"))
						{
							cmd.Connection = conn;
							Beldetor.Base.DataAccess.Configuration.ConnectionProcessorConfigurationSection.Open(conn);
							using (OracleDataReader reader = cmd.ExecuteReader())
							{
								int DenominazioneDeOrdinal = reader.GetOrdinal("STAT_DENOMINAZIONE_DE");
								int DenominazioneItOrdinal = reader.GetOrdinal("STAT_DENOMINAZIONE_IT");
								int IdOrdinal = reader.GetOrdinal("STAT_ID");
								int RecordVerOrdinal = reader.GetOrdinal("STAT_RECORD_VER");
								while (reader.Read())
								{
									TItem item = new TItem();
									item.DenominazioneDe = reader.GetString(DenominazioneDeOrdinal);
									item.DenominazioneIt = reader.GetString(DenominazioneItOrdinal);
									item.Id = reader.GetInt64(IdOrdinal);
									item.RecordVer = reader.GetInt32(RecordVerOrdinal);
									((BaseEntity) item).Status = EntityStatus.Unchanged;
									result.Add(item);
								}
								reader.Close();
								conn.Close();
							}
							// The total is taken from the output parameter, independent of how
							// many rows were appended; it stays 0 if an exception is swallowed.
							count_ = Convert.ToInt64(countParam.Value);
						}
					}
					catch (Exception e)
					{
						if (BeldetorExceptionPolicy.HandleException(e, "DataAccess")) throw;
					}
					count = count_;
					return result;
				}
				#endregion ReadAllStatiLibretti

			#endregion Read

			#region Exists

				#region ExitsStatoLibretto
				/// <summary>
				/// Calls SPC_E_STAT and reports whether the returned PNUM_COUNT is greater than
				/// zero, opening the connection through the private GetConnection wrapper.
				/// </summary>
				public bool ExistsStatoLibretto(
						long id,
						ConnectionString connectionString)
				{
					OracleCommand cmd = new OracleCommand("PCK_STAT_R_MSORACLE_GEN.SPC_E_STAT");
					cmd.CommandType = CommandType.StoredProcedure;
					OracleParameter param;
					param = new OracleParameter("PNUM_STAT_ID", OracleType.Number);
					param.Value = id;
					cmd.Parameters.Add(param);
					param = new OracleParameter("PNUM_COUNT", OracleType.Number);
					param.Direction = ParameterDirection.Output;
					cmd.Parameters.Add(param);
					DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] {"General"}, cmd, "command");
					bool result = false;
					try
					{
						using (OracleConnection conn = GetConnection(connectionString))
						{
							cmd.Connection = conn;
							Beldetor.Base.DataAccess.Configuration.ConnectionProcessorConfigurationSection.Open(conn);
							cmd.ExecuteNonQuery();
							conn.Close();
							// For example, a returned count of 2 gives true and 0 gives false; the
							// cast to decimal relies on the provider returning the Number output
							// as a decimal.
							result = (decimal) cmd.Parameters["PNUM_COUNT"].Value > (decimal) 0;
						}
					}
					catch (Exception e)
					{
						if (BeldetorExceptionPolicy.HandleException(e, "DataAccess")) throw;
					}
					return result;
				}
				#endregion ExitsStatoLibretto
				
			#endregion Exists


		#endregion public methods

	}
}
