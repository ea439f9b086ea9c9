/*
 * Reads cadastral municipality rows from Oracle stored procedures and checks whether one exists.
 * Each public method builds an OracleCommand with named parameters, logs it, and opens a
 * connection from GetConnection inside a TransactionScope. It then reads either a ref cursor or an
 * output number, mapping each row onto ComuneCatastale or a subtype chosen through TItem. The
 * non-generic overloads only forward with the base entity type. Exceptions go to
 * BeldetorExceptionPolicy, and when it does not ask for a rethrow the method returns what it had
 * built so far.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Transactions;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;
using Beldetor.Base.Configuration.Exceptions;
using Beldetor.Base.DataAccess;
using Beldetor.Base.DataAccess.Configuration;
using Beldetor.Base.DataAccess.Exceptions;
using Beldetor.Base.Entities;
using Beldetor.Base.ExceptionHandling;
using Beldetor.Base.Utils;
using Beldetor.PGEO.DataAccessInterface;
using Beldetor.PGEO.Transversal;

namespace Beldetor.PGEO.DataAccess.ODP
{
    /// <summary>
    /// Holds no fields, so each call works only with its own command, connection and reader.
    /// </summary>
    public class ComuDAO : IComuDAO, IDataAccess
    {
        #region Metodi privati

        /// <summary>
        /// Ritorna la connessione al database.
        /// </summary>
        private OracleConnection GetConnection(ConnectionString connectionString)
        {
            // The configuration key is the text of connectionString with "Oracle" appended.
            string name = connectionString + "Oracle";

            // The raw configuration value goes through AuthConnectionString first, so the
            // emptiness check below tests that method's result, not the value in the file.
            string conn = AuthConnectionString.GetConnectionString(ConfigurationManager.ConnectionStrings[name].ConnectionString);
            if (string.IsNullOrEmpty(conn))
            {
                throw new BeldetorConfigurationException(string.Format("No connection string '{0}' found in .config file!", name));
            }

            // The connection is returned unopened; callers open it through
            // ConnectionProcessorConfigurationSection.Open and dispose it with a using block.
            return new OracleConnection(conn);
        }

        #endregion Metodi privati
        
        public Beldetor.PGEO.Entities.ComuneCatastale ReadComuneCatastaleById(long id, Beldetor.PGEO.Transversal.ConnectionString connectionString)
        {

			// Forwards to the generic version with the base entity type, so both paths share one
			// mapping.
			return this.ReadComuneCatastaleById<Beldetor.PGEO.Entities.ComuneCatastale>( id, connectionString);

		}

        /// <summary>
        /// The new() constraint lets the caller get a subtype of ComuneCatastale filled with the
        /// same columns.
        /// </summary>
        public TItem ReadComuneCatastaleById<TItem>(long id, Beldetor.PGEO.Transversal.ConnectionString connectionString) where TItem : Beldetor.PGEO.Entities.ComuneCatastale, new()
        {

			const string PCK_NAME = "PCK_COMU_R_ODP_GEN";
			const string SP_NAME = "SPC_R_COMU_BYID";

			// The command text is "package.procedure"; the connection is attached only later,
			// inside the transaction scope.
			OracleCommand dbCommand = new OracleCommand( PCK_NAME + "." + SP_NAME );
			dbCommand.CommandType = CommandType.StoredProcedure;

			/* parametri di ingresso */
			OracleParameter param;

			// The id is sent as an Oracle Decimal, which is the type the row's COMU_ID is also
			// read back as.
			param = new OracleParameter( "PNUM_COMU_ID", OracleDbType.Decimal );
			param.Value = id;
			dbCommand.Parameters.Add( param );

			/* parametri di uscita */

			param = new OracleParameter( "PCUR_CURSOR", OracleDbType.RefCursor );
			// The procedure returns its rows through this ref cursor, which ExecuteReader exposes
			// as the data reader.
			param.Direction = ParameterDirection.Output;
			dbCommand.Parameters.Add( param );


			// Logging happens before execution, so only the input values are set on the logged
			// command.
			DataAccessHelper.LogDbCommand( dbCommand.CommandText , new[] { "DataAccess" } , dbCommand , "command" );

			// Stays null when the cursor returns no row, so callers must handle a null result for
			// an unknown id.
			TItem result = null;

			try
			{
				// Opening the connection inside the scope lets it take part in the ambient
				// transaction created by the factory.
				using ( TransactionScope ts = TransactionScopeFactory.Create() )
				{
					using ( OracleConnection con = this.GetConnection(connectionString) )
					{
						dbCommand.Connection = con;
						ConnectionProcessorConfigurationSection.Open( con );

						using ( OracleDataReader dr = dbCommand.ExecuteReader() )
						{
							//--- recupero degli indici di colonna
							int COL_COMU_CODICE_DISTRETTO_ESTIMO = dr.GetOrdinal( "COMU_CODICE_DISTRETTO_ESTIMO" );
							int COL_COMU_DENOMINAZIONE_DE = dr.GetOrdinal( "COMU_DENOMINAZIONE_DE" );
							int COL_COMU_DENOMINAZIONE_IT = dr.GetOrdinal( "COMU_DENOMINAZIONE_IT" );
							int COL_COMU_ID = dr.GetOrdinal( "COMU_ID" );
							int COL_COMU_PROV_ID = dr.GetOrdinal( "COMU_PROV_ID" );
							int COL_COMU_RECORD_VER = dr.GetOrdinal( "COMU_RECORD_VER" );

							//-- fine

							bool firstPass = true;
							// Zero rows leave result null, one row fills it, and a second row
							// makes the loop throw ResultSetExceedsExpectedSizeException.
							while ( dr.Read() )
							{
								if ( !firstPass )
								{
									throw new ResultSetExceedsExpectedSizeException();
								}
								else
								{
									firstPass = false;
								}

								result = new TItem(); // v2.2.2 supporto per sottotipi
								// Only the two names are checked with IsDBNull; the other columns
								// are read directly, so a database null in any of them ends in an
								// exception.
								result.CodiceDistrettoEstimo = (int)dr.GetDecimal( COL_COMU_CODICE_DISTRETTO_ESTIMO );
								result.DenominazioneDe = dr.IsDBNull( COL_COMU_DENOMINAZIONE_DE ) ? null : dr.GetString( COL_COMU_DENOMINAZIONE_DE );
								result.DenominazioneIt = dr.IsDBNull( COL_COMU_DENOMINAZIONE_IT ) ? null : dr.GetString( COL_COMU_DENOMINAZIONE_IT );
								result.Id = (long)dr.GetDecimal( COL_COMU_ID );
								result.ProvId = dr.GetString( COL_COMU_PROV_ID );
								result.RecordVer = (long)dr.GetDecimal( COL_COMU_RECORD_VER );
								// Marks the freshly loaded entity as matching the database row.
								result.Status = EntityStatus.Clean;
								} //fine ciclo while elementi della lista

							// Reader and connection are closed explicitly here, and the using
							// blocks dispose them again on exit.
							dr.Close();
							con.Close();

						} //fine using OracleDataReader
					}
					// Reached only when nothing above threw; without Complete the scope ends the
					// transaction as not completed on dispose.
					ts.Complete();
				}
			}
			catch ( Exception ex )
			{
				// A true result rethrows the original exception with its stack trace; false
				// swallows it and the method returns whatever result holds.
				if ( BeldetorExceptionPolicy.HandleException( ex, "DataAccess" ) ) throw;
			}

			return result;


		}

		public IList<Beldetor.PGEO.Entities.ComuneCatastale> ReadAllComuniCatastali(Beldetor.PGEO.DataAccessInterface.DaoSortingSetReadAllComuniCatastali sortingSet, System.Nullable<long> fromIndex, System.Nullable<long> toIndex, IList<Beldetor.PGEO.Entities.ComuneCatastale> result, out long count, Beldetor.PGEO.Transversal.ConnectionString connectionString)
        {

			// Forwards to the generic version with the base entity type.
			return this.ReadAllComuniCatastali<Beldetor.PGEO.Entities.ComuneCatastale>( sortingSet,  fromIndex,  toIndex,  result, out count,  connectionString);

		}

        public IList<TItem> ReadAllComuniCatastali<TItem>(Beldetor.PGEO.DataAccessInterface.DaoSortingSetReadAllComuniCatastali sortingSet, System.Nullable<long> fromIndex, System.Nullable<long> toIndex, IList<TItem> result, out long count, Beldetor.PGEO.Transversal.ConnectionString connectionString) where TItem : Beldetor.PGEO.Entities.ComuneCatastale, new()
        {

			const string PCK_NAME = "PCK_COMU_R_ODP_GEN";
			const string SP_NAME = "SPC_R_COMU";

			OracleCommand dbCommand = new OracleCommand( PCK_NAME + "." + SP_NAME );
			dbCommand.CommandType = CommandType.StoredProcedure;

			/* parametri di ingresso */
			OracleParameter param;
			/* PNUM_SORTINGSET*/
			param = new OracleParameter( "PNUM_SORTINGSET", OracleDbType.Decimal );
			// The sorting set value is passed as it is, so the procedure receives its numeric
			// value.
			param.Value = sortingSet;
			dbCommand.Parameters.Add( param );
			/* PNUM_FROM_INDEX*/
			param = new OracleParameter( "PNUM_FROM_INDEX", OracleDbType.Decimal );
			// When fromIndex is null the parameter Value is left unset rather than assigned.
			if ( fromIndex.HasValue )
				param.Value = fromIndex.Value;
			dbCommand.Parameters.Add( param );
			/* PNUM_TO_INDEX*/
			param = new OracleParameter( "PNUM_TO_INDEX", OracleDbType.Decimal );
			if ( toIndex.HasValue )
				param.Value = toIndex.Value;
			dbCommand.Parameters.Add( param );

			/* parametri di uscita */
			param = new OracleParameter( "PNUM_COUNT", OracleDbType.Decimal );
			// PNUM_COUNT comes back next to the cursor and is read once the rows are consumed.
			param.Direction = ParameterDirection.Output;
			dbCommand.Parameters.Add( param );
			param = new OracleParameter( "PCUR_CURSOR", OracleDbType.RefCursor );
			param.Direction = ParameterDirection.Output;
			dbCommand.Parameters.Add( param );

			DataAccessHelper.LogDbCommand( dbCommand.CommandText , new[] { "DataAccess" } , dbCommand , "command" );

			// A list passed in is appended to, not cleared, so items it already holds stay ahead
			// of the new rows; null gets a fresh list.
			if ( result == null )
			{
				result = new List<TItem>();
			}
			// Stays 0 if the call fails before the output parameter is read.
			long count_ = 0;
			try
			{
				using ( TransactionScope ts = TransactionScopeFactory.Create() )
				{
					using ( OracleConnection con = this.GetConnection(connectionString) )
					{
						dbCommand.Connection = con;
						ConnectionProcessorConfigurationSection.Open( con );

						using ( OracleDataReader dr = dbCommand.ExecuteReader() )
						{
							//--- recupero degli indici di colonna
							int COL_COMU_CODICE_DISTRETTO_ESTIMO = dr.GetOrdinal( "COMU_CODICE_DISTRETTO_ESTIMO" );
							int COL_COMU_DENOMINAZIONE_DE = dr.GetOrdinal( "COMU_DENOMINAZIONE_DE" );
							int COL_COMU_DENOMINAZIONE_IT = dr.GetOrdinal( "COMU_DENOMINAZIONE_IT" );
							int COL_COMU_ID = dr.GetOrdinal( "COMU_ID" );
							int COL_COMU_PROV_ID = dr.GetOrdinal( "COMU_PROV_ID" );
							int COL_COMU_RECORD_VER = dr.GetOrdinal( "COMU_RECORD_VER" );

							//-- fine

							while ( dr.Read() )
							{
								// Each row becomes a new TItem, mapped the same way as in
								// ReadComuneCatastaleById.
								TItem entity = new TItem(); // v2.2.2 supporto per sottotipi
								entity.CodiceDistrettoEstimo = (int)dr.GetDecimal( COL_COMU_CODICE_DISTRETTO_ESTIMO );
								entity.DenominazioneDe = dr.IsDBNull( COL_COMU_DENOMINAZIONE_DE ) ? null : dr.GetString( COL_COMU_DENOMINAZIONE_DE );
								entity.DenominazioneIt = dr.IsDBNull( COL_COMU_DENOMINAZIONE_IT ) ? null : dr.GetString( COL_COMU_DENOMINAZIONE_IT );
								entity.Id = (long)dr.GetDecimal( COL_COMU_ID );
								entity.ProvId = dr.GetString( COL_COMU_PROV_ID );
								entity.RecordVer = (long)dr.GetDecimal( COL_COMU_RECORD_VER );
								entity.Status = EntityStatus.Clean;
								result.Add( entity );
							} //fine ciclo while elementi della lista

							dr.Close();
							con.Close();
						}
						// The output count is cast from OracleDecimal to decimal to long once the
						// reader has been closed.
						count_ = (long)( (OracleDecimal)dbCommand.Parameters[ "PNUM_COUNT" ].Value ).Value; //ottengo valore OUT COUNT
					}
					ts.Complete();
				}
			}
			catch ( Exception ex )
			{
				if ( BeldetorExceptionPolicy.HandleException( ex, "DataAccess" ) ) throw;
			}

			// Assigned outside the try, so the out parameter is set even when the exception policy
			// swallows an error; then it is 0.
			count = count_;
			return result;

		}

		public IList<Beldetor.PGEO.Entities.ComuneCatastale> ReadComuniCatastaliByFilter(string denominazioneDe, string denominazioneIt, System.Nullable<int> codiceDistrettoEstimo, string provinceId, Beldetor.PGEO.DataAccessInterface.DaoSortingSetReadComuniCatastaliByFilter sortingSet, System.Nullable<long> fromIndex, System.Nullable<long> toIndex, IList<Beldetor.PGEO.Entities.ComuneCatastale> result, out long count, Beldetor.PGEO.Transversal.ConnectionString connectionString)
        {

			// Forwards to the generic version with the base entity type.
			return this.ReadComuniCatastaliByFilter<Beldetor.PGEO.Entities.ComuneCatastale>( denominazioneDe,  denominazioneIt,  codiceDistrettoEstimo,  provinceId,  sortingSet,  fromIndex,  toIndex,  result, out count,  connectionString);

		}

        public IList<TItem> ReadComuniCatastaliByFilter<TItem>(string denominazioneDe, string denominazioneIt, System.Nullable<int> codiceDistrettoEstimo, string provinceId, Beldetor.PGEO.DataAccessInterface.DaoSortingSetReadComuniCatastaliByFilter sortingSet, System.Nullable<long> fromIndex, System.Nullable<long> toIndex, IList<TItem> result, out long count, Beldetor.PGEO.Transversal.ConnectionString connectionString) where TItem : Beldetor.PGEO.Entities.ComuneCatastale, new()
        {

			const string PCK_NAME = "PCK_COMU_R_ODP_GEN";
			const string SP_NAME = "SPC_RF_COMU";

			OracleCommand dbCommand = new OracleCommand( PCK_NAME + "." + SP_NAME );
			dbCommand.CommandType = CommandType.StoredProcedure;

			/* parametri di ingresso */
			OracleParameter param;
			/* PVAR_DEN_DE*/
			param = new OracleParameter( "PVAR_DEN_DE", OracleDbType.Varchar2 );
			// Each filter value is passed as given, including null; how a null or empty filter
			// narrows the rows is decided by the procedure.
			param.Value = denominazioneDe;
			dbCommand.Parameters.Add( param );
			/* PVAR_DEN_IT*/
			param = new OracleParameter( "PVAR_DEN_IT", OracleDbType.Varchar2 );
			param.Value = denominazioneIt;
			dbCommand.Parameters.Add( param );
			/* PVAR_CODICE*/
			param = new OracleParameter( "PVAR_CODICE", OracleDbType.Decimal );
			// The nullable int is assigned boxed, so a null filter gives a null parameter value.
			param.Value = codiceDistrettoEstimo;
			dbCommand.Parameters.Add( param );
			/* PVAR_PROV_ID*/
			param = new OracleParameter( "PVAR_PROV_ID", OracleDbType.Varchar2 );
			param.Value = provinceId;
			dbCommand.Parameters.Add( param );
			/* PNUM_SORTINGSET*/
			param = new OracleParameter( "PNUM_SORTINGSET", OracleDbType.Decimal );
			// Uses the enum specific to this filtered read, not the one used by
			// ReadAllComuniCatastali.
			param.Value = sortingSet;
			dbCommand.Parameters.Add( param );
			/* PNUM_FROM_INDEX*/
			param = new OracleParameter( "PNUM_FROM_INDEX", OracleDbType.Decimal );
			// Same paging handling as in ReadAllComuniCatastali: a missing index leaves Value
			// unset.
			if ( fromIndex.HasValue )
				param.Value = fromIndex.Value;
			dbCommand.Parameters.Add( param );
			/* PNUM_TO_INDEX*/
			param = new OracleParameter( "PNUM_TO_INDEX", OracleDbType.Decimal );
			if ( toIndex.HasValue )
				param.Value = toIndex.Value;
			dbCommand.Parameters.Add( param );

			/* parametri di uscita */
			param = new OracleParameter( "PNUM_COUNT", OracleDbType.Decimal );
			param.Direction = ParameterDirection.Output;
			dbCommand.Parameters.Add( param );
			param = new OracleParameter( "PCUR_CURSOR", OracleDbType.RefCursor );
			param.Direction = ParameterDirection.Output;
			dbCommand.Parameters.Add( param );

			DataAccessHelper.LogDbCommand( dbCommand.CommandText , new[] { "DataAccess" } , dbCommand , "command" );

			// A list passed in is appended to, not replaced.
			if ( result == null )
			{
				result = new List<TItem>();
			}
			long count_ = 0;
			try
			{
				using ( TransactionScope ts = TransactionScopeFactory.Create() )
				{
					using ( OracleConnection con = this.GetConnection(connectionString) )
					{
						dbCommand.Connection = con;
						ConnectionProcessorConfigurationSection.Open( con );

						using ( OracleDataReader dr = dbCommand.ExecuteReader() )
						{
							//--- recupero degli indici di colonna
							int COL_COMU_CODICE_DISTRETTO_ESTIMO = dr.GetOrdinal( "COMU_CODICE_DISTRETTO_ESTIMO" );
							int COL_COMU_DENOMINAZIONE_DE = dr.GetOrdinal( "COMU_DENOMINAZIONE_DE" );
							int COL_COMU_DENOMINAZIONE_IT = dr.GetOrdinal( "COMU_DENOMINAZIONE_IT" );
							int COL_COMU_ID = dr.GetOrdinal( "COMU_ID" );
							int COL_COMU_PROV_ID = dr.GetOrdinal( "COMU_PROV_ID" );
							int COL_COMU_RECORD_VER = dr.GetOrdinal( "COMU_RECORD_VER" );

							//-- fine

							while ( dr.Read() )
							{
								// Row mapping is identical to the other read methods; a change to
								// the columns must be made in all three places.
								TItem entity = new TItem(); // v2.2.2 supporto per sottotipi
								entity.CodiceDistrettoEstimo = (int)dr.GetDecimal( COL_COMU_CODICE_DISTRETTO_ESTIMO );
								entity.DenominazioneDe = dr.IsDBNull( COL_COMU_DENOMINAZIONE_DE ) ? null : dr.GetString( COL_COMU_DENOMINAZIONE_DE );
								entity.DenominazioneIt = dr.IsDBNull( COL_COMU_DENOMINAZIONE_IT ) ? null : dr.GetString( COL_COMU_DENOMINAZIONE_IT );
								entity.Id = (long)dr.GetDecimal( COL_COMU_ID );
								entity.ProvId = dr.GetString( COL_COMU_PROV_ID );
								entity.RecordVer = (long)dr.GetDecimal( COL_COMU_RECORD_VER );
								entity.Status = EntityStatus.Clean;
								result.Add( entity );
							} //fine ciclo while elementi della lista

							dr.Close();
							con.Close();
						}
						// The count is read the same way as in ReadAllComuniCatastali, after the
						// reader is closed.
						count_ = (long)( (OracleDecimal)dbCommand.Parameters[ "PNUM_COUNT" ].Value ).Value; //ottengo valore OUT COUNT
					}
					ts.Complete();
				}
			}
			catch ( Exception ex )
			{
				if ( BeldetorExceptionPolicy.HandleException( ex, "DataAccess" ) ) throw;
			}

			// The out parameter is always set here, 0 if the call failed early and the error was
			// swallowed.
			count = count_;
			return result;

		}

		public bool ExistsComuneCatastale(long id, Beldetor.PGEO.Transversal.ConnectionString connectionString)
        {

			// Unlike the read methods, this one calls a procedure in the package used for writes.
			const string PCK_NAME = "PCK_COMU_W_ODP_GEN";
			const string SP_NAME = "SPC_E_COMU";

			OracleCommand dbCommand = new OracleCommand( PCK_NAME + "." + SP_NAME );
			dbCommand.CommandType = CommandType.StoredProcedure;

			/* parametri di ingresso */
			OracleParameter param;

			param = new OracleParameter( "PNUM_COMU_ID", OracleDbType.Decimal );
			// The id is the only input; the procedure reports through PNUM_COUNT how many rows it
			// matched.
			param.Value = id;
			dbCommand.Parameters.Add( param );
			
			/* parametri di uscita */

			param = new OracleParameter( "PNUM_COUNT", OracleDbType.Decimal );
			param.Direction = ParameterDirection.Output;
			dbCommand.Parameters.Add( param );


			DataAccessHelper.LogDbCommand( dbCommand.CommandText , new[] { "DataAccess" } , dbCommand , "command" );

			// Stays false when a swallowed exception stops the call before the count is read.
			bool result = false;
			try
			{
				using ( TransactionScope ts = TransactionScopeFactory.Create() )
				{
					using ( OracleConnection con = this.GetConnection(connectionString) )
					{
						dbCommand.Connection = con;
						ConnectionProcessorConfigurationSection.Open( con );


						// No cursor is returned, so ExecuteNonQuery is enough to fill the output
						// parameter.
						dbCommand.ExecuteNonQuery();

						con.Close();

						// The output value is read after the connection is closed; any count above
						// 0, for example 1 or 2, gives true.
						result = ((OracleDecimal) dbCommand.Parameters["PNUM_COUNT"].Value).Value > 0;


					} //fine using oracleConnection
					// Completes the scope only after the count has been read without error.
					ts.Complete();
				}

			}
			catch ( Exception ex )
			{
				// Same policy as the read methods: false swallows the error and the method returns
				// false.
				if ( BeldetorExceptionPolicy.HandleException( ex, "DataAccess" ) ) throw;
			}

			return result;


		}
    }
}
