/*
 * Reads cadastral income records (RedditoCatastale) from Oracle through stored procedures in the
 * PCK_REDD_R_MSORACLE_GEN package: by id, as an optionally paged list, as a filtered paged list,
 * and as an existence check. Each read method logs its command, opens its own connection from the
 * config file, maps each cursor row onto a fresh entity marked Unchanged, and sends every
 * exception through BeldetorExceptionPolicy with the "DataAccess" policy. Each non-generic
 * overload forwards to its generic twin with RedditoCatastale as the item type, so the mapping
 * code lives only in the generic versions. No state is kept between calls, so the methods can be
 * called in any order.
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
	/// Stateless: it has no fields, so each call builds its own command and connection and shares
	/// nothing with other calls.
	/// </summary>
	public class ReddDAO : IReddDAO, IDataAccess
	{
		#region private methods

			#region GetConnection
			/// <summary>
			/// Gets a connection from the config file using the "Oracle" entry;
			/// ExistsRedditoCatastale opens its connection through this wrapper, while the read
			/// methods call DataAccessHelper directly.
			/// </summary>
			[Obsolete("Use 'Beldetor.Base.DataAccess.DataAccessHelper.GetConnectionFromConfigFile<System.Data.OracleClient.OracleConnection>()' instead!")]
			private OracleConnection GetConnection(ConnectionString connectionString)
			{
				return DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle");
			}
			#endregion GetConnection

		#endregion private methods
		
		#region public methods

			#region Read

				#region ReadRedditoCatastaleById
				/// <summary>
				/// Forwards to the generic overload, so the returned object is a plain
				/// RedditoCatastale.
				/// </summary>
				public RedditoCatastale ReadRedditoCatastaleById(
					long id,
					ConnectionString connectionString)
				{
					return ReadRedditoCatastaleById<RedditoCatastale>(id, connectionString);
				}

				/// <summary>
				/// Sends the id as PNUM_REDD_ID and reads the PCUR_CURSOR output cursor. It returns
				/// null when the cursor has no rows and throws
				/// ResultSetExceedsExpectedSizeException, routed through the catch, when it has
				/// more than one. TItem must have a parameterless constructor so that rows can be
				/// mapped onto subclasses of RedditoCatastale.
				/// </summary>
				public TItem ReadRedditoCatastaleById<TItem>(
					long id,
					ConnectionString connectionString)
					where TItem : RedditoCatastale, new()
				{
					OracleCommand cmd = new OracleCommand("PCK_REDD_R_MSORACLE_GEN.SPC_R_REDD_BYID");
					cmd.CommandType = CommandType.StoredProcedure;
					OracleParameter param;
					param = new OracleParameter("PNUM_REDD_ID", OracleType.Number);
					param.Value = id;
					cmd.Parameters.Add(param);
					param = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
					param.Direction = ParameterDirection.Output;
					cmd.Parameters.Add(param);
					DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] {"General"}, cmd, "command");
					TItem item = null;
					try
					{
						// The connection is created per call and disposed when the using block
						// ends, even if reading throws.
						using (OracleConnection conn = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"))
						{
							cmd.Connection = conn;
							// The connection is opened through the configuration section helper,
							// and it must be open before ExecuteReader runs.
							Beldetor.Base.DataAccess.Configuration.ConnectionProcessorConfigurationSection.Open(conn);
							using (OracleDataReader reader = cmd.ExecuteReader())
							{
								// Column ordinals are looked up once before the loop so each row
								// is read by index; if a named column is missing from the cursor,
								// GetOrdinal throws before any row is read.
								int ClasseOrdinal = reader.GetOrdinal("REDD_CLASSE");
								int CodiceDistrettoEstimoOrdinal = reader.GetOrdinal("REDD_CODICE_DISTRETTO_ESTIMO");
								int ColtIdOrdinal = reader.GetOrdinal("REDD_COLT_ID");
								int IdOrdinal = reader.GetOrdinal("REDD_ID");
								int RecordVerOrdinal = reader.GetOrdinal("REDD_RECORD_VER");
								int RedditoAgrarioOrdinal = reader.GetOrdinal("REDD_REDDITO_AGRARIO");
								int RedditoDominicaleOrdinal = reader.GetOrdinal("REDD_REDDITO_DOMINICALE");
								// Guards against a result with more than one row: the first row
								// sets single to false, so a second row hits the throw before it
								// is mapped. With zero rows the loop never runs and item stays
								// null.
								bool single = true;
								while (reader.Read())
								{
									if (single == false) throw new ResultSetExceedsExpectedSizeException();
									single = false;
									item = new TItem();
									// These columns are read without an IsDBNull check, so a null
									// in any of them makes the typed getter throw, and the catch
									// block handles that.
									item.Classe = reader.GetString(ClasseOrdinal);
									item.CodiceDistrettoEstimo = reader.GetInt32(CodiceDistrettoEstimoOrdinal);
									item.ColtId = reader.GetInt64(ColtIdOrdinal);
									item.Id = reader.GetInt64(IdOrdinal);
									item.RecordVer = reader.GetInt32(RecordVerOrdinal);
									// The IsDBNull check comes first so that a null amount becomes
									// a null decimal rather than reaching OracleNumber.Value; a
									// non-null value is read as an OracleNumber and converted to
									// decimal.
									item.RedditoAgrario = reader.IsDBNull(RedditoAgrarioOrdinal) ? (Decimal?)null : reader.GetOracleNumber(RedditoAgrarioOrdinal).Value;
									item.RedditoDominicale = reader.IsDBNull(RedditoDominicaleOrdinal) ? (Decimal?)null : reader.GetOracleNumber(RedditoDominicaleOrdinal).Value;
									((BaseEntity) item).Status = EntityStatus.Unchanged;
								}
								reader.Close();
								conn.Close();
							}
						}
					}
					catch (Exception e)
					{
						// If the policy returns true the original exception is rethrown with its
						// stack trace; if it returns false the exception is swallowed and the
						// method returns whatever item holds, which may be null.
						if (BeldetorExceptionPolicy.HandleException(e, "DataAccess")) throw;
					}
					return item;
				}
				#endregion ReadRedditoCatastaleById

				#region ReadAllRedditiCatastali
				public IList<RedditoCatastale> ReadAllRedditiCatastali(
					Nullable<long> fromIndex,
					Nullable<long> toIndex,
					IList<RedditoCatastale> result,
					out long count,
					ConnectionString connectionString)
				{
					return ReadAllRedditiCatastali<RedditoCatastale>(
						fromIndex,
						toIndex,
						result,
						out count,
						connectionString);
				}

				/// <summary>
				/// PNUM_FROM_INDEX and PNUM_TO_INDEX are optional, and PNUM_COUNT and the cursor
				/// are outputs. Mapped rows are appended to the caller's list, or to a new List
				/// when result is null, and the same list is returned. count receives the
				/// PNUM_COUNT output, or 0 if the policy swallows an exception.
				/// </summary>
				public IList<TItem> ReadAllRedditiCatastali<TItem>(
					Nullable<long> fromIndex,
					Nullable<long> toIndex,
					IList<TItem> result,
					out long count,
					ConnectionString connectionString)
					where TItem : RedditoCatastale, new()
				{
					OracleCommand cmd = new OracleCommand("PCK_REDD_R_MSORACLE_GEN.SPC_R_REDD");
					cmd.CommandType = CommandType.StoredProcedure;
					OracleParameter param;
					if (fromIndex != null)
					{
						// A bound is added only when it has a value, so a null fromIndex or
						// toIndex is left out of the call entirely rather than sent as a null
						// parameter.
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
								int ClasseOrdinal = reader.GetOrdinal("REDD_CLASSE");
								int CodiceDistrettoEstimoOrdinal = reader.GetOrdinal("REDD_CODICE_DISTRETTO_ESTIMO");
								int ColtIdOrdinal = reader.GetOrdinal("REDD_COLT_ID");
								int IdOrdinal = reader.GetOrdinal("REDD_ID");
								int RecordVerOrdinal = reader.GetOrdinal("REDD_RECORD_VER");
								int RedditoAgrarioOrdinal = reader.GetOrdinal("REDD_REDDITO_AGRARIO");
								int RedditoDominicaleOrdinal = reader.GetOrdinal("REDD_REDDITO_DOMINICALE");
								while (reader.Read())
								{
									TItem item = new TItem();
									item.Classe = reader.GetString(ClasseOrdinal);
									item.CodiceDistrettoEstimo = reader.GetInt32(CodiceDistrettoEstimoOrdinal);
									item.ColtId = reader.GetInt64(ColtIdOrdinal);
									item.Id = reader.GetInt64(IdOrdinal);
									item.RecordVer = reader.GetInt32(RecordVerOrdinal);
									item.RedditoAgrario = reader.IsDBNull(RedditoAgrarioOrdinal) ? (Decimal?)null : reader.GetOracleNumber(RedditoAgrarioOrdinal).Value;
									item.RedditoDominicale = reader.IsDBNull(RedditoDominicaleOrdinal) ? (Decimal?)null : reader.GetOracleNumber(RedditoDominicaleOrdinal).Value;
									((BaseEntity) item).Status = EntityStatus.Unchanged;
									// Items already in a list passed by the caller stay in front
									// of the newly read rows.
									result.Add(item);
								}
								reader.Close();
								conn.Close();
							}
							// count comes from the PNUM_COUNT output parameter, not from the
							// number of rows added, so the two can differ, for example when the
							// cursor returns only one page. If the value were DBNull,
							// Convert.ToInt64 would throw and the catch would handle it.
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
				#endregion ReadAllRedditiCatastali

				#region ReadRedditiCatastaliByFilter
				public IList<RedditoCatastale> ReadRedditiCatastaliByFilter(
						string classe,
						Nullable<int> codiceDistrettoEstimo,
						Nullable<long> coltureId,
						Nullable<long> fromIndex,
						Nullable<long> toIndex,
						IList<RedditoCatastale> result,
						out long count,
						ConnectionString connectionString)
				{
					return ReadRedditiCatastaliByFilter<RedditoCatastale>(
						classe,						
						codiceDistrettoEstimo,
						coltureId,
						fromIndex,
						toIndex,
						result,
						out count,
						connectionString);
				}

				/// <summary>
				/// Works like ReadAllRedditiCatastali but calls SPC_RF_REDD and also sends classe,
				/// codiceDistrettoEstimo and coltureId as PVAR_CLASSE, PVAR_CODICE and
				/// PVAR_COLT_ID. Each filter is added only when it is non-null, so a call with
				/// every filter null sends only the paging and output parameters.
				/// </summary>
				public IList<TItem> ReadRedditiCatastaliByFilter<TItem>(
						string classe,
						Nullable<int> codiceDistrettoEstimo,
						Nullable<long> coltureId,
						Nullable<long> fromIndex,
						Nullable<long> toIndex,
						IList<TItem> result,
						out long count,
						ConnectionString connectionString)
					where TItem : RedditoCatastale, new()
				{
					OracleCommand cmd = new OracleCommand("PCK_REDD_R_MSORACLE_GEN.SPC_RF_REDD");
					cmd.CommandType = CommandType.StoredProcedure;
					OracleParameter param;
					if (classe != null)
					{
						param = new OracleParameter("PVAR_CLASSE", OracleType.VarChar);
						param.Value = classe;
						cmd.Parameters.Add(param);
					}
					if (codiceDistrettoEstimo != null)
					{
						param = new OracleParameter("PVAR_CODICE", OracleType.Number);
						// The Nullable<int> is assigned directly; it is known to be non-null here,
						// so boxing yields the boxed int itself.
						param.Value = codiceDistrettoEstimo;
						cmd.Parameters.Add(param);
					}
					if (coltureId != null)
					{
						param = new OracleParameter("PVAR_COLT_ID", OracleType.Number);
						param.Value = coltureId;
						cmd.Parameters.Add(param);
					}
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
								int ClasseOrdinal = reader.GetOrdinal("REDD_CLASSE");
								int CodiceDistrettoEstimoOrdinal = reader.GetOrdinal("REDD_CODICE_DISTRETTO_ESTIMO");
								int ColtIdOrdinal = reader.GetOrdinal("REDD_COLT_ID");
								int IdOrdinal = reader.GetOrdinal("REDD_ID");
								int RecordVerOrdinal = reader.GetOrdinal("REDD_RECORD_VER");
								int RedditoAgrarioOrdinal = reader.GetOrdinal("REDD_REDDITO_AGRARIO");
								int RedditoDominicaleOrdinal = reader.GetOrdinal("REDD_REDDITO_DOMINICALE");
								while (reader.Read())
								{
									TItem item = new TItem();
									item.Classe = reader.GetString(ClasseOrdinal);
									item.CodiceDistrettoEstimo = reader.GetInt32(CodiceDistrettoEstimoOrdinal);
									item.ColtId = reader.GetInt64(ColtIdOrdinal);
									item.Id = reader.GetInt64(IdOrdinal);
									item.RecordVer = reader.GetInt32(RecordVerOrdinal);
									item.RedditoAgrario = reader.IsDBNull(RedditoAgrarioOrdinal) ? (Decimal?)null : reader.GetOracleNumber(RedditoAgrarioOrdinal).Value;
									item.RedditoDominicale = reader.IsDBNull(RedditoDominicaleOrdinal) ? (Decimal?)null : reader.GetOracleNumber(RedditoDominicaleOrdinal).Value;
									((BaseEntity) item).Status = EntityStatus.Unchanged;
									result.Add(item);
								}
								reader.Close();
								conn.Close();
							}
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
				#endregion ReadRedditiCatastaliByFilter

			#endregion Read

			#region Exists

				#region ExitsRedditoCatastale
				/// <summary>
				/// Calls SPC_E_REDD with the id and reads the PNUM_COUNT output. It returns true
				/// when that count is positive, and false when it is zero or when the policy
				/// swallows an exception.
				/// </summary>
				public bool ExistsRedditoCatastale(
						long id,
						ConnectionString connectionString)
				{
					OracleCommand cmd = new OracleCommand("PCK_REDD_R_MSORACLE_GEN.SPC_E_REDD");
					cmd.CommandType = CommandType.StoredProcedure;
					OracleParameter param;
					param = new OracleParameter("PNUM_REDD_ID", OracleType.Number);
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
							// The output value is cast straight to decimal: a count of 1 gives 1 >
							// 0, so the result is true, and 0 gives false.
							result = (decimal) cmd.Parameters["PNUM_COUNT"].Value > (decimal) 0;
						}
					}
					catch (Exception e)
					{
						if (BeldetorExceptionPolicy.HandleException(e, "DataAccess")) throw;
					}
					return result;
				}
				#endregion ExitsRedditoCatastale
				
			#endregion Exists


		#endregion public methods

	}
}
