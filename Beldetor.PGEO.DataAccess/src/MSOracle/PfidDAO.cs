/*
 * Reads and writes PuntoFiduciale entities through Oracle stored procedures using
 * System.Data.OracleClient, with one procedure per operation. Most methods build an OracleCommand
 * with named parameters, log it, and open a connection resolved from configuration. They then run
 * the procedure and, for reads and persists, map the rows of the PCUR_CURSOR output into new
 * entities marked EntityStatus.Unknown. Exceptions go to BeldetorExceptionPolicy under
 * "DataAccess", which either rethrows them or lets the method return its default result. The three
 * TAF methods wrap their calls in a TransactionScope that commits only when Complete is reached.
 * PersistPuntiFiducialiBULK keeps its command in an instance field and reuses it on later calls.
 */
using System;
using System.Collections.Generic;
using System.Transactions;
using System.Data;
using System.Data.Common;
using System.Data.OracleClient;
using System.Diagnostics;
using System.Text;

using Microsoft.Practices.EnterpriseLibrary.Logging;

using Beldetor.Base;
using Beldetor.Base.Entities;
using Beldetor.Base.DataAccess;
using Beldetor.Base.DataAccess.Configuration;
using Beldetor.Base.DataAccess.Exceptions;
using Beldetor.Base.Logging;
using Beldetor.Base.Utils;
using Beldetor.Base.ExceptionHandling;

using Beldetor.PGEO.Entities;
using Beldetor.PGEO.DataAccessInterface;
using Beldetor.PGEO.Transversal;

namespace Beldetor.PGEO.DataAccess.MSOracle
{
    /// <summary>
    /// Classe di accesso ai dati per la gestione delle istanze di Beldetor.PGEO.Entities.PuntoFiduciale tramite Microsoft Oracle
    /// </summary>
	public class PfidDAO:IPfidDAO, IDataAccess
	{

        /// <summary>
        /// Istanza del comando per l'utilizzo del metodo PersistPuntiFiducialiBULK
        /// </summary>
        OracleCommand command;

        
        /// <summary>
        /// Restituisce una connessione al database Oracle con i parametri in input
        /// </summary>
        [Obsolete("Use 'Beldetor.Base.DataAccess.DataAccessHelper.GetConnectionFromConfigFile<System.Data.OracleClient.OracleConnection>()' instead!")]
        OracleConnection GetConnection(ConnectionString connectionString)
        {
            // Always the "Oracle" provider entry; the connection string is resolved by name from
            // configuration.
            return DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"); 
        }

        /// <summary>
        /// Restituisce l'istanza di Beldetor.PGEO.Entities.PuntoFiduciale con id specificato
        /// </summary>
        public Beldetor.PGEO.Entities.PuntoFiduciale ReadPuntoFiducialeById(Int64 id, ConnectionString connectionString)
        {
            // Forwards to the generic overload with PuntoFiduciale as the item type, so both share
            // one mapping and one null-on-no-row result.
            return ReadPuntoFiducialeById<Beldetor.PGEO.Entities.PuntoFiduciale>(id, connectionString);
        }

        /// <summary>
        /// Restituisce l'istanza di TItem una sottoclasse di Beldetor.PGEO.Entities.PuntoFiduciale con id specificato
        /// </summary>
        public TItem ReadPuntoFiducialeById<TItem>(Int64 id, ConnectionString connectionString) where TItem : Beldetor.PGEO.Entities.PuntoFiduciale, new()
        {
            // A new local command is built on every call. It hides the instance field of the same
            // name, which only PersistPuntiFiducialiBULK uses, so read calls never touch the
            // cached bulk command.
            OracleCommand command = new OracleCommand("PCK_PFID_R_MSORACLE_GEN.SPC_R_PFID_BYID");
            command.CommandType = System.Data.CommandType.StoredProcedure;
            // The command binds parameters by name, so PNUM_PFID_ID must be spelled as the
            // procedure's formal parameter. The Int64 id is sent as an Oracle NUMBER.
            var OraPNUM_PFID_ID = new OracleParameter("PNUM_PFID_ID", OracleType.Number);
            OraPNUM_PFID_ID.Value = id;
            command.Parameters.Add(OraPNUM_PFID_ID);
            // The procedure returns its rows through this REF CURSOR output. ExecuteReader below
            // exposes that cursor as the reader's result set, so no SELECT text is needed on this
            // side.
            var OraPCUR_CURSOR = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
            OraPCUR_CURSOR.Direction = System.Data.ParameterDirection.Output;
            command.Parameters.Add(OraPCUR_CURSOR);
            // Logged under the General category before the connection is opened, so the call is
            // recorded even when opening or executing fails afterwards.
            DataAccessHelper.LogDbCommand(command.CommandText, new String[] { "General" }, command, "command");
            // Stays null when the id matches no row, so callers get null rather than an exception
            // for a missing point.
            TItem result = null;
            try
            {
                // The entry named by connectionString is looked up with the "Oracle" provider
                // name. The using block disposes the connection on every exit path, including the
                // size exception thrown inside the loop.
                using (OracleConnection connection = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"))
                {
                    command.Connection = connection;
                    // Opened through ConnectionProcessorConfigurationSection rather than by
                    // calling connection.Open; every method in this class opens its connection
                    // this way, after the command has been given the connection.
                    ConnectionProcessorConfigurationSection.Open(connection);
                    
                    using (OracleDataReader dataReader = command.ExecuteReader())
                    {
                        // Ordinals are resolved once here rather than per row. If the cursor lacks
                        // any of these seventeen columns, GetOrdinal throws before the first row
                        // is read and the exception goes to the policy in the catch.
                        Int32 IndexPFIDATTEID = dataReader.GetOrdinal("PFID_ATTE_ID");
                        Int32 IndexPFIDCENTINAIAPF = dataReader.GetOrdinal("PFID_CENTINAIA_PF");
                        Int32 IndexPFIDCOMMENTO = dataReader.GetOrdinal("PFID_COMMENTO");
                        Int32 IndexPFIDCOMUID = dataReader.GetOrdinal("PFID_COMU_ID");
                        Int32 IndexPFIDDATAFINE = dataReader.GetOrdinal("PFID_DATA_FINE");
                        Int32 IndexPFIDDATAINIZIO = dataReader.GetOrdinal("PFID_DATA_INIZIO");
                        Int32 IndexPFIDID = dataReader.GetOrdinal("PFID_ID");
                        Int32 IndexPFIDNUMERO = dataReader.GetOrdinal("PFID_NUMERO");
                        Int32 IndexPFIDPROGRESSIVOPF = dataReader.GetOrdinal("PFID_PROGRESSIVO_PF");
                        Int32 IndexPFIDRECORDVER = dataReader.GetOrdinal("PFID_RECORD_VER");
                        Int32 IndexPFIDXGB = dataReader.GetOrdinal("PFID_X_GB");
                        Int32 IndexPFIDXUTM = dataReader.GetOrdinal("PFID_X_UTM");
                        Int32 IndexPFIDYGB = dataReader.GetOrdinal("PFID_Y_GB");
                        Int32 IndexPFIDYUTM = dataReader.GetOrdinal("PFID_Y_UTM");
                        Int32 IndexPFIDZUTM = dataReader.GetOrdinal("PFID_Z_UTM");
                        Int32 IndexPFIDDATADEMOLIZIONE = dataReader.GetOrdinal("PFID_DATA_DEMOLIZIONE");
                        Int32 IndexPFIDZELLISSOIDICA = dataReader.GetOrdinal("PFID_Z_ELLISSOIDICA");

                        // At most one row is accepted. A second row means the id is not unique in
                        // the result and throws.
                        Boolean isFirstElement = true;

                        // Each Read advances to the next cursor row; an empty cursor skips the
                        // body and leaves result null.
                        while (dataReader.Read())
                        {
                            if (!isFirstElement)
                            {
                                // Thrown inside both using blocks, so reader and connection are
                                // disposed before the catch runs. If the policy swallows it, the
                                // method returns the entity already built from the first row.
                                throw new ResultSetExceedsExpectedSizeException();
                            }
                            isFirstElement = false;


                            // The same seventeen-column mapping is repeated in
                            // ReadAllPuntiFiduciali, ReadPuntiFiduciali,
                            // ReadPuntiFiducialiByFilter and PersistPuntoFiduciale; a column
                            // change must be made in all five. Only base PuntoFiduciale properties
                            // are filled, so extra members of a TItem subclass keep their
                            // constructor values.
                            result = new TItem();
                            // Columns read without IsDBNull here (ATTE_ID, CENTINAIA_PF, COMU_ID,
                            // DATA_INIZIO, ID, NUMERO, PROGRESSIVO_PF, RECORD_VER) must be
                            // non-null in the cursor, or the typed getter throws and the row is
                            // never completed.
                            result.AtteId = dataReader.GetInt64(IndexPFIDATTEID);
                            // The column is read as Int32 and narrowed without a check. Only
                            // values within −32768..32767 come through intact, for example 40000
                            // would become −25536.
                            result.CentinaiaPf = (Int16)dataReader.GetInt32(IndexPFIDCENTINAIAPF);
                            // Nullable columns are tested with IsDBNull first, so a database NULL
                            // becomes a C# null, or an empty Nullable for value types, instead of
                            // a default such as 0 or DateTime.MinValue.
                            result.Commento = dataReader.IsDBNull(IndexPFIDCOMMENTO) ? null : dataReader.GetString(IndexPFIDCOMMENTO);
                            result.ComuId = dataReader.GetInt64(IndexPFIDCOMUID);
                            result.DataFine = dataReader.IsDBNull(IndexPFIDDATAFINE) ? (Nullable<DateTime>)null : dataReader.GetDateTime(IndexPFIDDATAFINE);
                            // DATA_INIZIO has no IsDBNull test, unlike DATA_FINE above, so every
                            // row must carry a start date.
                            result.DataInizio = dataReader.GetDateTime(IndexPFIDDATAINIZIO);
                            result.Id = dataReader.GetInt64(IndexPFIDID);
                            // Whole-number columns use GetInt32 or GetInt64 to match each entity
                            // property's width, while the coordinate columns below go through
                            // GetOracleNumber instead.
                            result.Numero = dataReader.GetInt32(IndexPFIDNUMERO);
                            result.ProgressivoPf = dataReader.GetInt64(IndexPFIDPROGRESSIVOPF);
                            result.RecordVer = dataReader.GetInt32(IndexPFIDRECORDVER);
                            // NUMBER columns come back as OracleNumber. Its decimal Value is cast
                            // to Double, so digits beyond double precision are rounded.
                            result.XGb = dataReader.IsDBNull(IndexPFIDXGB) ? (Nullable<Double>)null : (Double)dataReader.GetOracleNumber(IndexPFIDXGB).Value;
                            // The UTM X and Y columns are read without an IsDBNull check, so they
                            // must never be NULL in the cursor.
                            result.XUtm = (Double)dataReader.GetOracleNumber(IndexPFIDXUTM).Value;
                            result.YGb = dataReader.IsDBNull(IndexPFIDYGB) ? (Nullable<Double>)null : (Double)dataReader.GetOracleNumber(IndexPFIDYGB).Value;
                            result.YUtm = (Double)dataReader.GetOracleNumber(IndexPFIDYUTM).Value;
                            result.ZUtm = dataReader.IsDBNull(IndexPFIDZUTM) ? (Nullable<Double>)null : (Double)dataReader.GetOracleNumber(IndexPFIDZUTM).Value;
                            // DATA_DEMOLIZIONE and Z_ELLISSOIDICA are read here, but the TAF bulk
                            // methods further down have no parameters for them, so those two
                            // fields only travel through the non-bulk persist.
                            result.DataDemolizione = dataReader.IsDBNull(IndexPFIDDATADEMOLIZIONE) ? (Nullable<DateTime>)null : dataReader.GetDateTime(IndexPFIDDATADEMOLIZIONE);
                            result.ZEllissoidica = dataReader.IsDBNull(IndexPFIDZELLISSOIDICA) ? (Nullable<Double>)null : (Double)dataReader.GetOracleNumber(IndexPFIDZELLISSOIDICA).Value;
                            // Marked Unknown so that a later persist does not take the loaded
                            // object as new or modified by default.
                            result.Status = EntityStatus.Unknown;

                        }
                        // The reader is closed before the connection. The enclosing using blocks
                        // would dispose both anyway, so these calls only release them a little
                        // earlier.
                        dataReader.Close();
                        connection.Close();
                    }

                }
            }
            catch (Exception ex)
            {
                // When the exception policy returns false, the error is swallowed and the method
                // returns whatever result holds, usually null.
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
                    throw;
            }

            // Null when the cursor had no rows, or when an exception was swallowed before the
            // first row was mapped.
            return result;
        }


        /// <summary>
        /// Restituisce la lista di tutte le istanze di Beldetor.PGEO.Entities.PuntoFiduciale paginate
        /// </summary>
        public IList<Beldetor.PGEO.Entities.PuntoFiduciale> ReadAllPuntiFiduciali(Int64? fromIndex, Int64? toIndex, IList<Beldetor.PGEO.Entities.PuntoFiduciale> result, out Int64 count, ConnectionString connectionString)
        {
            // Forwards with PuntoFiduciale as the item type. A list passed by the caller is filled
            // in place and is also the returned reference.
            return ReadAllPuntiFiduciali<Beldetor.PGEO.Entities.PuntoFiduciale>(fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// Restituisce la lista di tutte le istanze di TItem una sottoclasse di Beldetor.PGEO.Entities.PuntoFiduciale paginate
        /// </summary>
        public IList<TItem> ReadAllPuntiFiduciali<TItem>(Int64? fromIndex, Int64? toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : Beldetor.PGEO.Entities.PuntoFiduciale, new()
        {
            // SPC_R_PFID takes no search criteria, only the optional paging bounds, and returns
            // the page through PCUR_CURSOR and the count through PNUM_COUNT.
            OracleCommand command = new OracleCommand("PCK_PFID_R_MSORACLE_GEN.SPC_R_PFID");
            command.CommandType = System.Data.CommandType.StoredProcedure;
            // Paging bounds are sent only when given. Without them the parameters are absent from
            // the call.
            if (fromIndex.HasValue)
            {
                // The two bounds are independent. For example, with fromIndex null and toIndex 20,
                // only PNUM_TO_INDEX is added to the command.
                var OraPNUM_FROM_INDEX = new OracleParameter("PNUM_FROM_INDEX", OracleType.Number);
                OraPNUM_FROM_INDEX.Value = fromIndex.Value;
                command.Parameters.Add(OraPNUM_FROM_INDEX);
            }
            if (toIndex.HasValue)
            {
                var OraPNUM_TO_INDEX = new OracleParameter("PNUM_TO_INDEX", OracleType.Number);
                OraPNUM_TO_INDEX.Value = toIndex.Value;
                command.Parameters.Add(OraPNUM_TO_INDEX);
            }
            // PNUM_COUNT is output only: nothing is sent in it, and its value is read back after
            // the reader has been consumed.
            var OraPNUM_COUNT = new OracleParameter("PNUM_COUNT", OracleType.Number);
            OraPNUM_COUNT.Direction = System.Data.ParameterDirection.Output;
            command.Parameters.Add(OraPNUM_COUNT);
            var OraPCUR_CURSOR = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
            OraPCUR_CURSOR.Direction = System.Data.ParameterDirection.Output;
            command.Parameters.Add(OraPCUR_CURSOR);
            // Logged under General before execution, as in the other read methods, with only the
            // parameters actually added.
            DataAccessHelper.LogDbCommand(command.CommandText, new String[] { "General" }, command, "command");
            // A list passed in is appended to, never cleared, so callers can accumulate several
            // pages in one list.
            if (result == null)
            {
                result = new List<TItem>();
            }
            // Local holder for the total, so the out parameter is assigned once, after the try, on
            // both the normal and the swallowed-error path.
            Int64 numCount = 0;
            try
            {
                // Each call opens and disposes its own connection; the read methods share no
                // connection or command between calls.
                using (OracleConnection connection = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"))
                {
                    command.Connection = connection;
                    ConnectionProcessorConfigurationSection.Open(connection);
                    
                    // The cursor rows are streamed, so the connection stays open for the whole
                    // mapping loop and is released only after the last row.
                    using (OracleDataReader dataReader = command.ExecuteReader())
                    {
                        Int32 IndexPFIDATTEID = dataReader.GetOrdinal("PFID_ATTE_ID");
                        Int32 IndexPFIDCENTINAIAPF = dataReader.GetOrdinal("PFID_CENTINAIA_PF");
                        Int32 IndexPFIDCOMMENTO = dataReader.GetOrdinal("PFID_COMMENTO");
                        Int32 IndexPFIDCOMUID = dataReader.GetOrdinal("PFID_COMU_ID");
                        Int32 IndexPFIDDATAFINE = dataReader.GetOrdinal("PFID_DATA_FINE");
                        Int32 IndexPFIDDATAINIZIO = dataReader.GetOrdinal("PFID_DATA_INIZIO");
                        Int32 IndexPFIDID = dataReader.GetOrdinal("PFID_ID");
                        Int32 IndexPFIDNUMERO = dataReader.GetOrdinal("PFID_NUMERO");
                        Int32 IndexPFIDPROGRESSIVOPF = dataReader.GetOrdinal("PFID_PROGRESSIVO_PF");
                        Int32 IndexPFIDRECORDVER = dataReader.GetOrdinal("PFID_RECORD_VER");
                        Int32 IndexPFIDXGB = dataReader.GetOrdinal("PFID_X_GB");
                        Int32 IndexPFIDXUTM = dataReader.GetOrdinal("PFID_X_UTM");
                        Int32 IndexPFIDYGB = dataReader.GetOrdinal("PFID_Y_GB");
                        Int32 IndexPFIDYUTM = dataReader.GetOrdinal("PFID_Y_UTM");
                        Int32 IndexPFIDZUTM = dataReader.GetOrdinal("PFID_Z_UTM");
                        Int32 IndexPFIDDATADEMOLIZIONE = dataReader.GetOrdinal("PFID_DATA_DEMOLIZIONE");
                        Int32 IndexPFIDZELLISSOIDICA = dataReader.GetOrdinal("PFID_Z_ELLISSOIDICA");

                        // No row limit is applied on this side. Every row the cursor yields
                        // becomes an item, so paging depends entirely on the bounds sent to the
                        // procedure.
                        while (dataReader.Read())
                        {
                            // A fresh TItem per row, so no entity instance is shared between list
                            // entries.
                            TItem resultElement = new TItem();
                            resultElement.AtteId = dataReader.GetInt64(IndexPFIDATTEID);
                            resultElement.CentinaiaPf = (Int16)dataReader.GetInt32(IndexPFIDCENTINAIAPF);
                            resultElement.Commento = dataReader.IsDBNull(IndexPFIDCOMMENTO) ? null : dataReader.GetString(IndexPFIDCOMMENTO);
                            resultElement.ComuId = dataReader.GetInt64(IndexPFIDCOMUID);
                            resultElement.DataFine = dataReader.IsDBNull(IndexPFIDDATAFINE) ? (Nullable<DateTime>)null : dataReader.GetDateTime(IndexPFIDDATAFINE);
                            resultElement.DataInizio = dataReader.GetDateTime(IndexPFIDDATAINIZIO);
                            resultElement.Id = dataReader.GetInt64(IndexPFIDID);
                            resultElement.Numero = dataReader.GetInt32(IndexPFIDNUMERO);
                            resultElement.ProgressivoPf = dataReader.GetInt64(IndexPFIDPROGRESSIVOPF);
                            resultElement.RecordVer = dataReader.GetInt32(IndexPFIDRECORDVER);
                            resultElement.XGb = dataReader.IsDBNull(IndexPFIDXGB) ? (Nullable<Double>)null : (Double)dataReader.GetOracleNumber(IndexPFIDXGB).Value;
                            resultElement.XUtm = (Double)dataReader.GetOracleNumber(IndexPFIDXUTM).Value;
                            resultElement.YGb = dataReader.IsDBNull(IndexPFIDYGB) ? (Nullable<Double>)null : (Double)dataReader.GetOracleNumber(IndexPFIDYGB).Value;
                            resultElement.YUtm = (Double)dataReader.GetOracleNumber(IndexPFIDYUTM).Value;
                            resultElement.ZUtm = dataReader.IsDBNull(IndexPFIDZUTM) ? (Nullable<Double>)null : (Double)dataReader.GetOracleNumber(IndexPFIDZUTM).Value;
                            resultElement.DataDemolizione = dataReader.IsDBNull(IndexPFIDDATADEMOLIZIONE) ? (Nullable<DateTime>)null : dataReader.GetDateTime(IndexPFIDDATADEMOLIZIONE);
                            resultElement.ZEllissoidica = dataReader.IsDBNull(IndexPFIDZELLISSOIDICA) ? (Nullable<Double>)null : (Double)dataReader.GetOracleNumber(IndexPFIDZELLISSOIDICA).Value;
                            resultElement.Status = EntityStatus.Unknown;
                            // Rows are appended in cursor order after whatever the list already
                            // held. For example, a list holding 10 items and a 5-row cursor give
                            // result.Count 15 on return.
                            result.Add(resultElement);
                        }
                        dataReader.Close();
                        connection.Close();
                    }
                    // PNUM_COUNT is read after the reader is closed. It is the total the procedure
                    // reports, not the number of rows added here, and with paging it can exceed
                    // result.Count.
                    numCount = Convert.ToInt64(OraPNUM_COUNT.Value);
                }
            }
            catch (Exception ex)
            {
                // A bare throw keeps the original stack trace. When the policy returns false,
                // execution continues to the count assignment and returns the list with any rows
                // added before the failure.
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
                    throw;
            }
            // Stays 0 when the exception policy swallows an error, so a 0 count does not by itself
            // mean no matching rows.
            count = numCount;
            
            // The reference the caller passed in, or the new list when null was passed.
            return result;
        }

        /// <summary>
        /// Restituisce la lista di istanze di Beldetor.PGEO.Entities.PuntoFiduciale filtrata
        /// </summary>
        public IList<Beldetor.PGEO.Entities.PuntoFiduciale> ReadPuntiFiduciali(Int64 comuneId, Int32 numero, Int16 centinaiaPF, Int64? fromIndex, Int64? toIndex, IList<Beldetor.PGEO.Entities.PuntoFiduciale> result, out Int64 count, ConnectionString connectionString)
        {
            // Forwards with PuntoFiduciale as the item type. All three search values are required
            // here, unlike the ByFilter overloads, which accept nulls.
            return ReadPuntiFiduciali<Beldetor.PGEO.Entities.PuntoFiduciale>(comuneId, numero, centinaiaPF, fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// Restituisce la lista di istanze di TItem una sottoclasse di Beldetor.PGEO.Entities.PuntoFiduciale filtrata
        /// </summary>
        public IList<TItem> ReadPuntiFiduciali<TItem>(Int64 comuneId, Int32 numero, Int16 centinaiaPF, Int64? fromIndex, Int64? toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : Beldetor.PGEO.Entities.PuntoFiduciale, new()
        {
            // SPC_RF_PFID receives the three search values plus the optional paging bounds. Apart
            // from those parameters, the reading, mapping and count handling are the same as in
            // ReadAllPuntiFiduciali.
            OracleCommand command = new OracleCommand("PCK_PFID_R_MSORACLE_GEN.SPC_RF_PFID");
            command.CommandType = System.Data.CommandType.StoredProcedure;
            // Unlike the filter variant, all three search values are always sent, even when zero.
            var OraPNUM_COMU_ID = new OracleParameter("pnum_COMU_ID", OracleType.Number);
            OraPNUM_COMU_ID.Value = comuneId;
            command.Parameters.Add(OraPNUM_COMU_ID);
            var OraPNUM_NUMERO = new OracleParameter("pnum_NUMERO", OracleType.Number);
            OraPNUM_NUMERO.Value = numero;
            command.Parameters.Add(OraPNUM_NUMERO);
            var OraPNUM_CENTINAIA_PF = new OracleParameter("PNUM_CENTINAIA_PF", OracleType.Number);
            // centinaiaPF is an Int16, the same width as the CentinaiaPf property it is compared
            // against, so values above 32767 cannot be passed in at all.
            OraPNUM_CENTINAIA_PF.Value = centinaiaPF;
            command.Parameters.Add(OraPNUM_CENTINAIA_PF);
            // Paging bounds follow the same present-only rule as in ReadAllPuntiFiduciali.
            if (fromIndex.HasValue)
            {
                var OraPNUM_FROM_INDEX = new OracleParameter("PNUM_FROM_INDEX", OracleType.Number);
                OraPNUM_FROM_INDEX.Value = fromIndex.Value;
                command.Parameters.Add(OraPNUM_FROM_INDEX);
            }
            if (toIndex.HasValue)
            {
                var OraPNUM_TO_INDEX = new OracleParameter("PNUM_TO_INDEX", OracleType.Number);
                OraPNUM_TO_INDEX.Value = toIndex.Value;
                command.Parameters.Add(OraPNUM_TO_INDEX);
            }
            var OraPNUM_COUNT = new OracleParameter("PNUM_COUNT", OracleType.Number);
            OraPNUM_COUNT.Direction = System.Data.ParameterDirection.Output;
            command.Parameters.Add(OraPNUM_COUNT);
            var OraPCUR_CURSOR = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
            OraPCUR_CURSOR.Direction = System.Data.ParameterDirection.Output;
            command.Parameters.Add(OraPCUR_CURSOR);
            DataAccessHelper.LogDbCommand(command.CommandText, new String[] { "General" }, command, "command");
            // Null-list handling and appending match ReadAllPuntiFiduciali, so pages from this
            // search can be collected in one list too.
            if (result == null)
            {
                result = new List<TItem>();
            }
            Int64 numCount = 0;
            try
            {
                using (OracleConnection connection = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"))
                {
                    command.Connection = connection;
                    ConnectionProcessorConfigurationSection.Open(connection);
                    
                    using (OracleDataReader dataReader = command.ExecuteReader())
                    {
                        Int32 IndexPFIDATTEID = dataReader.GetOrdinal("PFID_ATTE_ID");
                        Int32 IndexPFIDCENTINAIAPF = dataReader.GetOrdinal("PFID_CENTINAIA_PF");
                        Int32 IndexPFIDCOMMENTO = dataReader.GetOrdinal("PFID_COMMENTO");
                        Int32 IndexPFIDCOMUID = dataReader.GetOrdinal("PFID_COMU_ID");
                        Int32 IndexPFIDDATAFINE = dataReader.GetOrdinal("PFID_DATA_FINE");
                        Int32 IndexPFIDDATAINIZIO = dataReader.GetOrdinal("PFID_DATA_INIZIO");
                        Int32 IndexPFIDID = dataReader.GetOrdinal("PFID_ID");
                        Int32 IndexPFIDNUMERO = dataReader.GetOrdinal("PFID_NUMERO");
                        Int32 IndexPFIDPROGRESSIVOPF = dataReader.GetOrdinal("PFID_PROGRESSIVO_PF");
                        Int32 IndexPFIDRECORDVER = dataReader.GetOrdinal("PFID_RECORD_VER");
                        Int32 IndexPFIDXGB = dataReader.GetOrdinal("PFID_X_GB");
                        Int32 IndexPFIDXUTM = dataReader.GetOrdinal("PFID_X_UTM");
                        Int32 IndexPFIDYGB = dataReader.GetOrdinal("PFID_Y_GB");
                        Int32 IndexPFIDYUTM = dataReader.GetOrdinal("PFID_Y_UTM");
                        Int32 IndexPFIDZUTM = dataReader.GetOrdinal("PFID_Z_UTM");
                        Int32 IndexPFIDDATADEMOLIZIONE = dataReader.GetOrdinal("PFID_DATA_DEMOLIZIONE");
                        Int32 IndexPFIDZELLISSOIDICA = dataReader.GetOrdinal("PFID_Z_ELLISSOIDICA");

                        // Same row mapping as the other list reads; every row of the cursor is
                        // appended, with no check on how many arrive.
                        while (dataReader.Read())
                        {
                            TItem resultElement = new TItem();
                            resultElement.AtteId = dataReader.GetInt64(IndexPFIDATTEID);
                            resultElement.CentinaiaPf = (Int16)dataReader.GetInt32(IndexPFIDCENTINAIAPF);
                            resultElement.Commento = dataReader.IsDBNull(IndexPFIDCOMMENTO) ? null : dataReader.GetString(IndexPFIDCOMMENTO);
                            resultElement.ComuId = dataReader.GetInt64(IndexPFIDCOMUID);
                            resultElement.DataFine = dataReader.IsDBNull(IndexPFIDDATAFINE) ? (Nullable<DateTime>)null : dataReader.GetDateTime(IndexPFIDDATAFINE);
                            resultElement.DataInizio = dataReader.GetDateTime(IndexPFIDDATAINIZIO);
                            resultElement.Id = dataReader.GetInt64(IndexPFIDID);
                            resultElement.Numero = dataReader.GetInt32(IndexPFIDNUMERO);
                            resultElement.ProgressivoPf = dataReader.GetInt64(IndexPFIDPROGRESSIVOPF);
                            resultElement.RecordVer = dataReader.GetInt32(IndexPFIDRECORDVER);
                            resultElement.XGb = dataReader.IsDBNull(IndexPFIDXGB) ? (Nullable<Double>)null : (Double)dataReader.GetOracleNumber(IndexPFIDXGB).Value;
                            resultElement.XUtm = (Double)dataReader.GetOracleNumber(IndexPFIDXUTM).Value;
                            resultElement.YGb = dataReader.IsDBNull(IndexPFIDYGB) ? (Nullable<Double>)null : (Double)dataReader.GetOracleNumber(IndexPFIDYGB).Value;
                            resultElement.YUtm = (Double)dataReader.GetOracleNumber(IndexPFIDYUTM).Value;
                            resultElement.ZUtm = dataReader.IsDBNull(IndexPFIDZUTM) ? (Nullable<Double>)null : (Double)dataReader.GetOracleNumber(IndexPFIDZUTM).Value;
                            resultElement.DataDemolizione = dataReader.IsDBNull(IndexPFIDDATADEMOLIZIONE) ? (Nullable<DateTime>)null : dataReader.GetDateTime(IndexPFIDDATADEMOLIZIONE);
                            resultElement.ZEllissoidica = dataReader.IsDBNull(IndexPFIDZELLISSOIDICA) ? (Nullable<Double>)null : (Double)dataReader.GetOracleNumber(IndexPFIDZELLISSOIDICA).Value;
                            resultElement.Status = EntityStatus.Unknown;
                            result.Add(resultElement);
                        }
                        dataReader.Close();
                        connection.Close();
                    }
                    // Read inside the connection's using block, after the reader has closed. A
                    // NULL output reaches Convert.ToInt64 as DBNull, which throws and is handed to
                    // the policy.
                    numCount = Convert.ToInt64(OraPNUM_COUNT.Value);
                }
            }
            catch (Exception ex)
            {
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
                    throw;
            }
            // Zero when the policy swallowed an error, as in ReadAllPuntiFiduciali.
            count = numCount;
            return result;
        }

        /// <summary>
        /// Restituisce la lista di istanze di Beldetor.PGEO.Entities.PuntoFiduciale 
        /// filtrata in modo da restituire zero o 
        /// più risultati che soddisfino la condizione di ricerca imposta dai parametri
        /// </summary>
        public IList<Beldetor.PGEO.Entities.PuntoFiduciale> ReadPuntiFiducialiByFilter(Int16? centinaiaPF, Int64? comuneId, Int32? numero, Int64? fromIndex, Int64? toIndex, IList<Beldetor.PGEO.Entities.PuntoFiduciale> result, out Int64 count, ConnectionString connectionString)
        {
            // Forwards with PuntoFiduciale as the item type. The argument order here is
            // centinaiaPF, comuneId, numero, which differs from ReadPuntiFiduciali.
            return ReadPuntiFiducialiByFilter<Beldetor.PGEO.Entities.PuntoFiduciale>(centinaiaPF, comuneId, numero, fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// Restituisce la lista di istanze di TItem una sottoclasse di Beldetor.PGEO.Entities.PuntoFiduciale 
        /// filtrata in modo da restituire zero o 
        /// più risultati che soddisfino la condizione di ricerca imposta dai parametri
        /// </summary>
        public IList<TItem> ReadPuntiFiducialiByFilter<TItem>(Int16? centinaiaPF, Int64? comuneId, Int32? numero, Int64? fromIndex, Int64? toIndex, IList<TItem> result, out Int64 count, ConnectionString connectionString) where TItem : Beldetor.PGEO.Entities.PuntoFiduciale, new()
        {
            // SPC_RF_PFID_FILTER receives only the criteria that hold values. With all three
            // criteria null, the call carries just the paging bounds, if any, and the two outputs.
            OracleCommand command = new OracleCommand("PCK_PFID_R_MSORACLE_GEN.SPC_RF_PFID_FILTER");
            command.CommandType = System.Data.CommandType.StoredProcedure;
            // Each criterion is sent only when it has a value. A null criterion leaves the
            // parameter absent.
            if (centinaiaPF.HasValue)
            {
                // The filter parameters carry a PVAR_ prefix but are bound as NUMBER, like the
                // other numeric inputs.
                var OraPVAR_CENTINAIA_PF = new OracleParameter("PVAR_CENTINAIA_PF", OracleType.Number);
                OraPVAR_CENTINAIA_PF.Value = centinaiaPF.Value;
                command.Parameters.Add(OraPVAR_CENTINAIA_PF);
            }
            if (comuneId.HasValue)
            {
                var OraPVAR_COMU_ID = new OracleParameter("PVAR_COMU_ID", OracleType.Number);
                OraPVAR_COMU_ID.Value = comuneId.Value;
                command.Parameters.Add(OraPVAR_COMU_ID);
            }
            if (numero.HasValue)
            {
                var OraPVAR_NUMERO = new OracleParameter("PVAR_NUMERO", OracleType.Number);
                OraPVAR_NUMERO.Value = numero.Value;
                command.Parameters.Add(OraPVAR_NUMERO);
            }
            if (fromIndex.HasValue)
            {
                var OraPNUM_FROM_INDEX = new OracleParameter("PNUM_FROM_INDEX", OracleType.Number);
                OraPNUM_FROM_INDEX.Value = fromIndex.Value;
                command.Parameters.Add(OraPNUM_FROM_INDEX);
            }
            if (toIndex.HasValue)
            {
                var OraPNUM_TO_INDEX = new OracleParameter("PNUM_TO_INDEX", OracleType.Number);
                OraPNUM_TO_INDEX.Value = toIndex.Value;
                command.Parameters.Add(OraPNUM_TO_INDEX);
            }
            var OraPNUM_COUNT = new OracleParameter("PNUM_COUNT", OracleType.Number);
            OraPNUM_COUNT.Direction = System.Data.ParameterDirection.Output;
            command.Parameters.Add(OraPNUM_COUNT);
            var OraPCUR_CURSOR = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
            OraPCUR_CURSOR.Direction = System.Data.ParameterDirection.Output;
            command.Parameters.Add(OraPCUR_CURSOR);
            // Logged under General before execution, with only the criteria and bounds actually
            // added.
            DataAccessHelper.LogDbCommand(command.CommandText, new String[] { "General" }, command, "command");
            if (result == null)
            {
                result = new List<TItem>();
            }
            Int64 numCount = 0;
            try
            {

                using (OracleConnection connection = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"))
                {
                    command.Connection = connection;
                    ConnectionProcessorConfigurationSection.Open(connection);
                    
                    // Same reader handling as the other list reads: ordinals first, then one TItem
                    // appended per cursor row.
                    using(OracleDataReader dataReader = command.ExecuteReader())
                    {
                    
                        Int32 IndexPFIDATTEID = dataReader.GetOrdinal("PFID_ATTE_ID");
                        Int32 IndexPFIDCENTINAIAPF = dataReader.GetOrdinal("PFID_CENTINAIA_PF");
                        Int32 IndexPFIDCOMMENTO = dataReader.GetOrdinal("PFID_COMMENTO");
                        Int32 IndexPFIDCOMUID = dataReader.GetOrdinal("PFID_COMU_ID");
                        Int32 IndexPFIDDATAFINE = dataReader.GetOrdinal("PFID_DATA_FINE");
                        Int32 IndexPFIDDATAINIZIO = dataReader.GetOrdinal("PFID_DATA_INIZIO");
                        Int32 IndexPFIDID = dataReader.GetOrdinal("PFID_ID");
                        Int32 IndexPFIDNUMERO = dataReader.GetOrdinal("PFID_NUMERO");
                        Int32 IndexPFIDPROGRESSIVOPF = dataReader.GetOrdinal("PFID_PROGRESSIVO_PF");
                        Int32 IndexPFIDRECORDVER = dataReader.GetOrdinal("PFID_RECORD_VER");
                        Int32 IndexPFIDXGB = dataReader.GetOrdinal("PFID_X_GB");
                        Int32 IndexPFIDXUTM = dataReader.GetOrdinal("PFID_X_UTM");
                        Int32 IndexPFIDYGB = dataReader.GetOrdinal("PFID_Y_GB");
                        Int32 IndexPFIDYUTM = dataReader.GetOrdinal("PFID_Y_UTM");
                        Int32 IndexPFIDZUTM = dataReader.GetOrdinal("PFID_Z_UTM");
                        Int32 IndexPFIDDATADEMOLIZIONE = dataReader.GetOrdinal("PFID_DATA_DEMOLIZIONE");
                        Int32 IndexPFIDZELLISSOIDICA = dataReader.GetOrdinal("PFID_Z_ELLISSOIDICA");

                        // Each row is mapped and appended exactly as in ReadAllPuntiFiduciali.
                        while (dataReader.Read())
                        {
                            TItem resultElement = new TItem();
                            resultElement.AtteId = dataReader.GetInt64(IndexPFIDATTEID);
                            resultElement.CentinaiaPf = (Int16)dataReader.GetInt32(IndexPFIDCENTINAIAPF);
                            resultElement.Commento = dataReader.IsDBNull(IndexPFIDCOMMENTO) ? null : dataReader.GetString(IndexPFIDCOMMENTO);
                            resultElement.ComuId = dataReader.GetInt64(IndexPFIDCOMUID);
                            resultElement.DataFine = dataReader.IsDBNull(IndexPFIDDATAFINE) ? (Nullable<DateTime>)null : dataReader.GetDateTime(IndexPFIDDATAFINE);
                            resultElement.DataInizio = dataReader.GetDateTime(IndexPFIDDATAINIZIO);
                            resultElement.Id = dataReader.GetInt64(IndexPFIDID);
                            resultElement.Numero = dataReader.GetInt32(IndexPFIDNUMERO);
                            resultElement.ProgressivoPf = dataReader.GetInt64(IndexPFIDPROGRESSIVOPF);
                            resultElement.RecordVer = dataReader.GetInt32(IndexPFIDRECORDVER);
                            resultElement.XGb = dataReader.IsDBNull(IndexPFIDXGB) ? (Nullable<Double>)null : (Double)dataReader.GetOracleNumber(IndexPFIDXGB).Value;
                            resultElement.XUtm = (Double)dataReader.GetOracleNumber(IndexPFIDXUTM).Value;
                            resultElement.YGb = dataReader.IsDBNull(IndexPFIDYGB) ? (Nullable<Double>)null : (Double)dataReader.GetOracleNumber(IndexPFIDYGB).Value;
                            resultElement.YUtm = (Double)dataReader.GetOracleNumber(IndexPFIDYUTM).Value;
                            resultElement.ZUtm = dataReader.IsDBNull(IndexPFIDZUTM) ? (Nullable<Double>)null : (Double)dataReader.GetOracleNumber(IndexPFIDZUTM).Value;
                            resultElement.DataDemolizione = dataReader.IsDBNull(IndexPFIDDATADEMOLIZIONE) ? (Nullable<DateTime>)null : dataReader.GetDateTime(IndexPFIDDATADEMOLIZIONE);
                            resultElement.ZEllissoidica = dataReader.IsDBNull(IndexPFIDZELLISSOIDICA) ? (Nullable<Double>)null : (Double)dataReader.GetOracleNumber(IndexPFIDZELLISSOIDICA).Value;
                            resultElement.Status = EntityStatus.Unknown;
                            result.Add(resultElement);
                        }
                        dataReader.Close();
                        connection.Close();
                    }
                    // As in the other list reads, the count comes from PNUM_COUNT and can be
                    // larger than the number of rows appended in this call.
                    numCount = Convert.ToInt64(OraPNUM_COUNT.Value);
                }
            }
            catch (Exception ex)
            {
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
                    throw;
            }
            count = numCount;
            // The caller's list, or a new one, holding any rows read before an error the policy
            // swallowed.
            return result;
        }

        /// <summary>
        /// Restituisce true se l'istanza di Beldetor.PGEO.Entities.PuntoFiduciale con id specificato è presente nell'archivio
        /// </summary>
        public Boolean ExistsPuntoFiduciale(Int64 id, ConnectionString connectionString)
        {
            // SPC_E_PFID returns no cursor, only a count for the id, so the command is run with
            // ExecuteNonQuery further down.
            OracleCommand command = new OracleCommand("PCK_PFID_R_MSORACLE_GEN.SPC_E_PFID");
            command.CommandType = System.Data.CommandType.StoredProcedure;
            // The id is the only input; PNUM_COUNT carries the answer back.
            var OraPNUM_PFID_ID = new OracleParameter("PNUM_PFID_ID", OracleType.Number);
            OraPNUM_PFID_ID.Value = id;
            command.Parameters.Add(OraPNUM_PFID_ID);
            var OraPNUM_COUNT = new OracleParameter("PNUM_COUNT", OracleType.Number);
            OraPNUM_COUNT.Direction = System.Data.ParameterDirection.Output;
            command.Parameters.Add(OraPNUM_COUNT);
            DataAccessHelper.LogDbCommand(command.CommandText, new String[] { "General" }, command, "command");
            // Defaults to false and changes only after the procedure has run and its output has
            // been read.
            Boolean result = false;
            try
            {
                // Uses the obsolete helper, which forwards to the same config-file lookup as the
                // other methods.
                using (OracleConnection connection = GetConnection(connectionString))
                {
                    command.Connection = connection;
                    ConnectionProcessorConfigurationSection.Open(connection);
                    // ExecuteNonQuery fills the output parameter without opening a reader.
                    command.ExecuteNonQuery();
                    // The connection is closed before the output is read; the value remains on the
                    // parameter object after Close.
                    connection.Close();
                    // The output NUMBER is unboxed directly as Decimal. Any count above zero means
                    // the point exists, and a swallowed exception returns false.
                    result = (Decimal)command.Parameters["PNUM_COUNT"].Value > 0;
                }
                
            }
            catch (Exception ex)
            {
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
                    throw;
            }
            // For example, a PNUM_COUNT of 1 returns true and 0 returns false.
            return result;
        }

        /// <summary>
        /// Persiste l'istanza di Beldetor.PGEO.Entities.PuntoFiduciale
        /// </summary>
        public Beldetor.PGEO.Entities.PuntoFiduciale PersistPuntoFiduciale(Beldetor.PGEO.Entities.PuntoFiduciale toPersist, Boolean checkversion, ConnectionString connectionString)
        {
            // Forwards with PuntoFiduciale as the item type. The returned instance is a new object
            // built from the database row, except when no operation applies.
            return PersistPuntoFiduciale<Beldetor.PGEO.Entities.PuntoFiduciale>(toPersist, checkversion, connectionString);
        }

        /// <summary>
        /// Persiste l'istanza di TItem una sottoclasse di Beldetor.PGEO.Entities.PuntoFiduciale
        /// </summary>
        public TItem PersistPuntoFiduciale<TItem>(TItem toPersist, Boolean checkversion, ConnectionString connectionString) where TItem : Beldetor.PGEO.Entities.PuntoFiduciale, new()
        {
            // The operation type sent as PCHA_OPER_TYPE is derived from the entity's state. The
            // same character is written into the logged script.
            Char? c_oper_type = DataAccessHelper.GetOperationTypeChar(toPersist);
            // When GetOperationTypeChar yields no value, nothing is logged or executed, and the
            // caller gets back the same instance it passed in rather than a re-read copy.
            if (!c_oper_type.HasValue)
                return toPersist;
            
            // This script is written only to the log. It restates the same call as a standalone
            // PL/SQL block so the operation can be read or rerun by hand. The command executed
            // below is the parameterised OracleCommand, not this text.
            StringBuilder sqlStatement = new StringBuilder();
            // DECLARE opens the script's declaration section. Each variable is typed against a
            // PGEO_PUNTIFIDUCIALI column with %TYPE, so the script follows the table's column
            // types.
            sqlStatement.AppendLine("DECLARE");
            sqlStatement.AppendLine("	PCHA_OPER_TYPE PCK_BELDETOR_DECLARATIONS.gtyp_cha_dboperation;");
            // AppendFormat adds no line break, so the declarations from here through
            // PNUM_CHECK_RECORD_VER land on one line of the logged script. PL/SQL still reads them
            // because each ends with a semicolon.
            sqlStatement.AppendFormat("	PNUM_PFID_ATTE_ID PGEO_PUNTIFIDUCIALI.PFID_ATTE_ID%TYPE;");
            sqlStatement.AppendFormat("	PNUM_PFID_CENTINAIA_PF PGEO_PUNTIFIDUCIALI.PFID_CENTINAIA_PF%TYPE;");
            sqlStatement.AppendFormat("	PVAR_PFID_COMMENTO PGEO_PUNTIFIDUCIALI.PFID_COMMENTO%TYPE;");
            sqlStatement.AppendFormat("	PNUM_PFID_COMU_ID PGEO_PUNTIFIDUCIALI.PFID_COMU_ID%TYPE;");
            sqlStatement.AppendFormat("	PDTM_PFID_DATA_FINE PGEO_PUNTIFIDUCIALI.PFID_DATA_FINE%TYPE;");
            sqlStatement.AppendFormat("	PDTM_PFID_DATA_INIZIO PGEO_PUNTIFIDUCIALI.PFID_DATA_INIZIO%TYPE;");
            sqlStatement.AppendFormat("	PNUM_PFID_ID PGEO_PUNTIFIDUCIALI.PFID_ID%TYPE;");
            sqlStatement.AppendFormat("	PNUM_PFID_NUMERO PGEO_PUNTIFIDUCIALI.PFID_NUMERO%TYPE;");
            sqlStatement.AppendFormat("	PNUM_PFID_PROGRESSIVO_PF PGEO_PUNTIFIDUCIALI.PFID_PROGRESSIVO_PF%TYPE;");
            sqlStatement.AppendFormat("	PNUM_PFID_RECORD_VER PGEO_PUNTIFIDUCIALI.PFID_RECORD_VER%TYPE;");
            sqlStatement.AppendFormat("	PNUM_PFID_X_GB PGEO_PUNTIFIDUCIALI.PFID_X_GB%TYPE;");
            sqlStatement.AppendFormat("	PNUM_PFID_X_UTM PGEO_PUNTIFIDUCIALI.PFID_X_UTM%TYPE;");
            sqlStatement.AppendFormat("	PNUM_PFID_Y_GB PGEO_PUNTIFIDUCIALI.PFID_Y_GB%TYPE;");
            sqlStatement.AppendFormat("	PNUM_PFID_Y_UTM PGEO_PUNTIFIDUCIALI.PFID_Y_UTM%TYPE;");
            sqlStatement.AppendFormat("	PNUM_PFID_Z_UTM PGEO_PUNTIFIDUCIALI.PFID_Z_UTM%TYPE;");
            sqlStatement.AppendFormat("	PDTM_PFID_DATA_DEMOLIZIONE PGEO_PUNTIFIDUCIALI.PFID_DATA_DEMOLIZIONE%TYPE;");
            sqlStatement.AppendFormat("	PNUM_PFID_Z_ELLISSOIDICA PGEO_PUNTIFIDUCIALI.PFID_Z_ELLISSOIDICA%TYPE;");
            // PNUM_CHECK_RECORD_VER has no table column to anchor on, so it is declared as a plain
            // NUMBER.
            sqlStatement.AppendLine("	PNUM_CHECK_RECORD_VER NUMBER;");
            // The cursor and record variables use types declared in PCK_PFID_W_MSORACLE_GEN. LREC
            // receives one fetched row at a time in the LOOP further down.
            sqlStatement.AppendLine("	PCUR_CURSOR PCK_PFID_W_MSORACLE_GEN.GCUR_P_PFID;");
            sqlStatement.AppendLine("	LREC PCK_PFID_W_MSORACLE_GEN.GREC_P_PFID;");
            // BEGIN starts the executable part. The assignments appended next follow the order in
            // which the command parameters are added.
            sqlStatement.AppendLine("BEGIN");
            // The same procedure serves DeletePuntoFiduciale with operation type 'D'. Parameter
            // names here must stay in step with that method and with the procedure signature.
            OracleCommand command = new OracleCommand("PCK_PFID_W_MSORACLE_GEN.SPC_P_PFID");
            command.CommandType = System.Data.CommandType.StoredProcedure;
            // c_oper_type is a Char? that is known to hold a value here because of the early
            // return above.
            var OraPCHA_OPER_TYPE = new OracleParameter("PCHA_OPER_TYPE", OracleType.Char);
            OraPCHA_OPER_TYPE.Value = c_oper_type;
            command.Parameters.Add(OraPCHA_OPER_TYPE);
            // Embeds the character inside quotes. For an operation type of D, the line reads
            // PCHA_OPER_TYPE:='D'; and comes from the same variable sent to the procedure.
            sqlStatement.AppendFormat("	PCHA_OPER_TYPE:='{0}';", c_oper_type);
            // AppendFormat does not end the line, so each of the first two assignments is followed
            // by an explicit AppendLine; the later assignments carry \n in their format strings
            // instead.
            sqlStatement.AppendLine();
            var OraPNUM_CHECK_RECORD_VER = new OracleParameter("PNUM_CHECK_RECORD_VER", OracleType.Number);
            // 1 asks the procedure to compare PNUM_PFID_RECORD_VER with the stored version, 0
            // skips the check. A bool is not sent because the parameter is numeric.
            OraPNUM_CHECK_RECORD_VER.Value = (checkversion ? 1 : 0);
            command.Parameters.Add(OraPNUM_CHECK_RECORD_VER);
            // Writes the same 1 or 0 that the command sends, read back from the parameter's Value.
            sqlStatement.AppendFormat("	PNUM_CHECK_RECORD_VER:={0};", OraPNUM_CHECK_RECORD_VER.Value);
            sqlStatement.AppendLine();
            // The cursor output is added before the data parameters. Since the command binds by
            // name, this position does not affect the executed call.
            var OraPCUR_CURSOR = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
            OraPCUR_CURSOR.Direction = System.Data.ParameterDirection.Output;
            command.Parameters.Add(OraPCUR_CURSOR);
            var OraPNUM_PFID_ATTE_ID = new OracleParameter("PNUM_PFID_ATTE_ID", OracleType.Number);
            // AtteId, CentinaiaPf, ComuId, DataInizio, Id, Numero, ProgressivoPf, RecordVer, XUtm
            // and YUtm are always sent. The other seven fields are sent only when they are set.
            OraPNUM_PFID_ATTE_ID.Value = toPersist.AtteId;
            command.Parameters.Add(OraPNUM_PFID_ATTE_ID);
            // FormatParameterForOracleExecute supplies the text placed to the right of := in the
            // script; the command itself still sends the typed parameter value.
            sqlStatement.AppendFormat("	PNUM_PFID_ATTE_ID:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(OraPNUM_PFID_ATTE_ID));
            var OraPNUM_PFID_CENTINAIA_PF = new OracleParameter("PNUM_PFID_CENTINAIA_PF", OracleType.Number);
            OraPNUM_PFID_CENTINAIA_PF.Value = toPersist.CentinaiaPf;
            command.Parameters.Add(OraPNUM_PFID_CENTINAIA_PF);
            sqlStatement.AppendFormat("	PNUM_PFID_CENTINAIA_PF:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(OraPNUM_PFID_CENTINAIA_PF));
            // Nullable fields add their parameter only when they hold a value. When empty, the
            // parameter is not sent at all and no line is added to the logged script, so the
            // script variable is left unassigned.
            if (toPersist.Commento != null)
            {
                // Commento is bound as VARCHAR. An empty string is not null, so it is both sent
                // and written to the script.
                var OraPVAR_PFID_COMMENTO = new OracleParameter("PVAR_PFID_COMMENTO", OracleType.VarChar);
                OraPVAR_PFID_COMMENTO.Value = toPersist.Commento;
                command.Parameters.Add(OraPVAR_PFID_COMMENTO);
                sqlStatement.AppendFormat("	PVAR_PFID_COMMENTO:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(OraPVAR_PFID_COMMENTO));
            }
            var OraPNUM_PFID_COMU_ID = new OracleParameter("PNUM_PFID_COMU_ID", OracleType.Number);
            OraPNUM_PFID_COMU_ID.Value = toPersist.ComuId;
            command.Parameters.Add(OraPNUM_PFID_COMU_ID);
            sqlStatement.AppendFormat("	PNUM_PFID_COMU_ID:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(OraPNUM_PFID_COMU_ID));
            if (toPersist.DataFine.HasValue)
            {
                var OraPDTM_PFID_DATA_FINE = new OracleParameter("PDTM_PFID_DATA_FINE", OracleType.DateTime);
                // The Nullable<DateTime> itself is assigned. Because HasValue was checked, it
                // boxes as a plain DateTime.
                OraPDTM_PFID_DATA_FINE.Value = toPersist.DataFine;
                command.Parameters.Add(OraPDTM_PFID_DATA_FINE);
                sqlStatement.AppendFormat("	PDTM_PFID_DATA_FINE:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(OraPDTM_PFID_DATA_FINE));
            }
            var OraPDTM_PFID_DATA_INIZIO = new OracleParameter("PDTM_PFID_DATA_INIZIO", OracleType.DateTime);
            OraPDTM_PFID_DATA_INIZIO.Value = toPersist.DataInizio;
            command.Parameters.Add(OraPDTM_PFID_DATA_INIZIO);
            sqlStatement.AppendFormat("	PDTM_PFID_DATA_INIZIO:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(OraPDTM_PFID_DATA_INIZIO));
            // Id is sent whatever the operation type; how a row's id is set is left to the
            // procedure, and the returned cursor reports it.
            var OraPNUM_PFID_ID = new OracleParameter("PNUM_PFID_ID", OracleType.Number);
            OraPNUM_PFID_ID.Value = toPersist.Id;
            command.Parameters.Add(OraPNUM_PFID_ID);
            sqlStatement.AppendFormat("	PNUM_PFID_ID:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(OraPNUM_PFID_ID));
            var OraPNUM_PFID_NUMERO = new OracleParameter("PNUM_PFID_NUMERO", OracleType.Number);
            OraPNUM_PFID_NUMERO.Value = toPersist.Numero;
            command.Parameters.Add(OraPNUM_PFID_NUMERO);
            sqlStatement.AppendFormat("	PNUM_PFID_NUMERO:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(OraPNUM_PFID_NUMERO));
            var OraPNUM_PFID_PROGRESSIVO_PF = new OracleParameter("PNUM_PFID_PROGRESSIVO_PF", OracleType.Number);
            OraPNUM_PFID_PROGRESSIVO_PF.Value = toPersist.ProgressivoPf;
            command.Parameters.Add(OraPNUM_PFID_PROGRESSIVO_PF);
            sqlStatement.AppendFormat("	PNUM_PFID_PROGRESSIVO_PF:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(OraPNUM_PFID_PROGRESSIVO_PF));
            var OraPNUM_PFID_RECORD_VER = new OracleParameter("PNUM_PFID_RECORD_VER", OracleType.Number);
            // Sent even when checkversion is false, so the procedure receives the caller's version
            // in both modes.
            OraPNUM_PFID_RECORD_VER.Value = toPersist.RecordVer;
            command.Parameters.Add(OraPNUM_PFID_RECORD_VER);
            sqlStatement.AppendFormat("	PNUM_PFID_RECORD_VER:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(OraPNUM_PFID_RECORD_VER));
            if (toPersist.XGb.HasValue)
            {
                var OraPNUM_PFID_X_GB = new OracleParameter("PNUM_PFID_X_GB", OracleType.Number);
                // Same pattern as the other nullable fields: the boxed Double is sent only when
                // XGb has a value.
                OraPNUM_PFID_X_GB.Value = toPersist.XGb;
                command.Parameters.Add(OraPNUM_PFID_X_GB);
                sqlStatement.AppendFormat("	PNUM_PFID_X_GB:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(OraPNUM_PFID_X_GB));
            }
            var OraPNUM_PFID_X_UTM = new OracleParameter("PNUM_PFID_X_UTM", OracleType.Number);
            // XUtm and YUtm are always sent, matching the read side, where their columns are read
            // without a NULL test.
            OraPNUM_PFID_X_UTM.Value = toPersist.XUtm;
            command.Parameters.Add(OraPNUM_PFID_X_UTM);
            sqlStatement.AppendFormat("	PNUM_PFID_X_UTM:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(OraPNUM_PFID_X_UTM));
            if (toPersist.YGb.HasValue)
            {
                var OraPNUM_PFID_Y_GB = new OracleParameter("PNUM_PFID_Y_GB", OracleType.Number);
                OraPNUM_PFID_Y_GB.Value = toPersist.YGb;
                command.Parameters.Add(OraPNUM_PFID_Y_GB);
                sqlStatement.AppendFormat("	PNUM_PFID_Y_GB:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(OraPNUM_PFID_Y_GB));
            }
            var OraPNUM_PFID_Y_UTM = new OracleParameter("PNUM_PFID_Y_UTM", OracleType.Number);
            OraPNUM_PFID_Y_UTM.Value = toPersist.YUtm;
            command.Parameters.Add(OraPNUM_PFID_Y_UTM);
            sqlStatement.AppendFormat("	PNUM_PFID_Y_UTM:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(OraPNUM_PFID_Y_UTM));
            if (toPersist.ZUtm.HasValue)
            {
                var OraPNUM_PFID_Z_UTM = new OracleParameter("PNUM_PFID_Z_UTM", OracleType.Number);
                OraPNUM_PFID_Z_UTM.Value = toPersist.ZUtm;
                command.Parameters.Add(OraPNUM_PFID_Z_UTM);
                sqlStatement.AppendFormat("	PNUM_PFID_Z_UTM:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(OraPNUM_PFID_Z_UTM));
            }
            // DataDemolizione and ZEllissoidica are included on this path; the TAF bulk methods
            // below have no parameters for them.
            if (toPersist.DataDemolizione.HasValue)
            {
                var OraPDTM_PFID_DATA_DEMOLIZIONE = new OracleParameter("PDTM_PFID_DATA_DEMOLIZIONE", OracleType.DateTime);
                OraPDTM_PFID_DATA_DEMOLIZIONE.Value = toPersist.DataDemolizione;
                command.Parameters.Add(OraPDTM_PFID_DATA_DEMOLIZIONE);
                sqlStatement.AppendFormat("	PDTM_PFID_DATA_DEMOLIZIONE:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(OraPDTM_PFID_DATA_DEMOLIZIONE));
            }
            if (toPersist.ZEllissoidica.HasValue)
            {
                var OraPNUM_PFID_Z_ELLISSOIDICA = new OracleParameter("PNUM_PFID_Z_ELLISSOIDICA", OracleType.Number);
                OraPNUM_PFID_Z_ELLISSOIDICA.Value = toPersist.ZEllissoidica;
                command.Parameters.Add(OraPNUM_PFID_Z_ELLISSOIDICA);
                sqlStatement.AppendFormat("	PNUM_PFID_Z_ELLISSOIDICA:={0};\n", DataAccessHelper.FormatParameterForOracleExecute(OraPNUM_PFID_Z_ELLISSOIDICA));
            }
            // Every script variable is passed positionally in this order. It has to match the
            // procedure's parameter order, unlike the named parameters on the command.
            sqlStatement.AppendLine("	PCK_PFID_W_MSORACLE_GEN.SPC_P_PFID(PNUM_PFID_ATTE_ID,PNUM_PFID_CENTINAIA_PF,PVAR_PFID_COMMENTO,PNUM_PFID_COMU_ID,PDTM_PFID_DATA_FINE,PDTM_PFID_DATA_INIZIO,PNUM_PFID_ID,PNUM_PFID_NUMERO,PNUM_PFID_PROGRESSIVO_PF,PNUM_PFID_RECORD_VER,PNUM_PFID_X_GB,PNUM_PFID_X_UTM,PNUM_PFID_Y_GB,PNUM_PFID_Y_UTM,PNUM_PFID_Z_UTM,PDTM_PFID_DATA_DEMOLIZIONE,PNUM_PFID_Z_ELLISSOIDICA,PCHA_OPER_TYPE,PNUM_CHECK_RECORD_VER,PCUR_CURSOR);");
            // The header and LOOP echo the returned cursor to DBMS_OUTPUT as tab-separated rows.
            // They exist only for the logged script.
            sqlStatement.AppendLine("	dbms_output.put_line('PFID_ATTE_ID'||chr(9)||'PFID_CENTINAIA_PF'||chr(9)||'PFID_COMMENTO'||chr(9)||'PFID_COMU_ID'||chr(9)||'PFID_DATA_FINE'||chr(9)||'PFID_DATA_INIZIO'||chr(9)||'PFID_ID'||chr(9)||'PFID_NUMERO'||chr(9)||'PFID_PROGRESSIVO_PF'||chr(9)||'PFID_RECORD_VER'||chr(9)||'PFID_X_GB'||chr(9)||'PFID_X_UTM'||chr(9)||'PFID_Y_GB'||chr(9)||'PFID_Y_UTM'||chr(9)||'PFID_Z_UTM'||chr(9)||'PFID_DATA_DEMOLIZIONE'||chr(9)||'PFID_Z_ELLISSOIDICA');");
            // LOOP with FETCH and EXIT WHEN %NOTFOUND reads until the cursor is exhausted; CLOSE
            // then releases it.
            sqlStatement.AppendLine("	LOOP");
            sqlStatement.AppendLine("		FETCH PCUR_CURSOR INTO LREC;");
            sqlStatement.AppendLine("		EXIT WHEN PCUR_CURSOR%NOTFOUND;");
            sqlStatement.AppendLine("		dbms_output.put_line(LREC.PFID_ATTE_ID||chr(9)||LREC.PFID_CENTINAIA_PF||chr(9)||LREC.PFID_COMMENTO||chr(9)||LREC.PFID_COMU_ID||chr(9)||LREC.PFID_DATA_FINE||chr(9)||LREC.PFID_DATA_INIZIO||chr(9)||LREC.PFID_ID||chr(9)||LREC.PFID_NUMERO||chr(9)||LREC.PFID_PROGRESSIVO_PF||chr(9)||LREC.PFID_RECORD_VER||chr(9)||LREC.PFID_X_GB||chr(9)||LREC.PFID_X_UTM||chr(9)||LREC.PFID_Y_GB||chr(9)||LREC.PFID_Y_UTM||chr(9)||LREC.PFID_Z_UTM||chr(9)||LREC.PFID_DATA_DEMOLIZIONE||chr(9)||LREC.PFID_Z_ELLISSOIDICA);");
            sqlStatement.AppendLine("	END LOOP;");
            sqlStatement.AppendLine("	CLOSE PCUR_CURSOR;");
            // The COMMIT belongs to the logged script only. The executed command relies on the
            // connection's own commit behaviour.
            sqlStatement.AppendLine("	COMMIT;");
            // END closes the anonymous block. The finished text is a complete block that can be
            // pasted into a PL/SQL client.
            sqlStatement.AppendLine("END;");
            // The script is logged before execution, so it is recorded even when the call then
            // fails.
            BeldetorLogger.Write(new LogEntry(sqlStatement, "General", 0, 0, TraceEventType.Information, string.Empty, null));
            // Declared outside the try so that it can still be returned after the policy swallows
            // an error.
            TItem result = null;
            try
            {
                // A new connection per call, resolved the same way as in the read methods.
                using (OracleConnection connection = DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), "Oracle"))
                {
                    command.Connection = connection;
                    ConnectionProcessorConfigurationSection.Open(connection);
                    // ExecuteReader runs the write and exposes its PCUR_CURSOR output, so one
                    // round trip both persists the row and returns it as stored.
                    using (OracleDataReader dataReader = command.ExecuteReader())
                    {
                        // The cursor must expose the same seventeen column names as the read
                        // procedures, since the same mapping is applied to it.
                        Int32 IndexPFIDATTEID = dataReader.GetOrdinal("PFID_ATTE_ID");
                        Int32 IndexPFIDCENTINAIAPF = dataReader.GetOrdinal("PFID_CENTINAIA_PF");
                        Int32 IndexPFIDCOMMENTO = dataReader.GetOrdinal("PFID_COMMENTO");
                        Int32 IndexPFIDCOMUID = dataReader.GetOrdinal("PFID_COMU_ID");
                        Int32 IndexPFIDDATAFINE = dataReader.GetOrdinal("PFID_DATA_FINE");
                        Int32 IndexPFIDDATAINIZIO = dataReader.GetOrdinal("PFID_DATA_INIZIO");
                        Int32 IndexPFIDID = dataReader.GetOrdinal("PFID_ID");
                        Int32 IndexPFIDNUMERO = dataReader.GetOrdinal("PFID_NUMERO");
                        Int32 IndexPFIDPROGRESSIVOPF = dataReader.GetOrdinal("PFID_PROGRESSIVO_PF");
                        Int32 IndexPFIDRECORDVER = dataReader.GetOrdinal("PFID_RECORD_VER");
                        Int32 IndexPFIDXGB = dataReader.GetOrdinal("PFID_X_GB");
                        Int32 IndexPFIDXUTM = dataReader.GetOrdinal("PFID_X_UTM");
                        Int32 IndexPFIDYGB = dataReader.GetOrdinal("PFID_Y_GB");
                        Int32 IndexPFIDYUTM = dataReader.GetOrdinal("PFID_Y_UTM");
                        Int32 IndexPFIDZUTM = dataReader.GetOrdinal("PFID_Z_UTM");
                        Int32 IndexPFIDDATADEMOLIZIONE = dataReader.GetOrdinal("PFID_DATA_DEMOLIZIONE");
                        Int32 IndexPFIDZELLISSOIDICA = dataReader.GetOrdinal("PFID_Z_ELLISSOIDICA");

                        // The procedure is expected to return the persisted row. More than one row
                        // throws, and no rows leaves result null.
                        Boolean isFirstElement = true;

                        while (dataReader.Read())
                        {
                            if (!isFirstElement)
                            {
                                throw new ResultSetExceedsExpectedSizeException();
                            }

                            // A new TItem is filled from the cursor; toPersist is left exactly as
                            // the caller passed it.
                            result = new TItem();
                            result.AtteId = dataReader.GetInt64(IndexPFIDATTEID);
                            result.CentinaiaPf = (Int16)dataReader.GetInt32(IndexPFIDCENTINAIAPF);
                            result.Commento = dataReader.IsDBNull(IndexPFIDCOMMENTO) ? null : dataReader.GetString(IndexPFIDCOMMENTO);
                            result.ComuId = dataReader.GetInt64(IndexPFIDCOMUID);
                            result.DataFine = dataReader.IsDBNull(IndexPFIDDATAFINE) ? (Nullable<DateTime>)null : dataReader.GetDateTime(IndexPFIDDATAFINE);
                            result.DataInizio = dataReader.GetDateTime(IndexPFIDDATAINIZIO);
                            result.Id = dataReader.GetInt64(IndexPFIDID);
                            result.Numero = dataReader.GetInt32(IndexPFIDNUMERO);
                            result.ProgressivoPf = dataReader.GetInt64(IndexPFIDPROGRESSIVOPF);
                            result.RecordVer = dataReader.GetInt32(IndexPFIDRECORDVER);
                            result.XGb = dataReader.IsDBNull(IndexPFIDXGB) ? (Nullable<Double>)null : (Double)dataReader.GetOracleNumber(IndexPFIDXGB).Value;
                            result.XUtm = (Double)dataReader.GetOracleNumber(IndexPFIDXUTM).Value;
                            result.YGb = dataReader.IsDBNull(IndexPFIDYGB) ? (Nullable<Double>)null : (Double)dataReader.GetOracleNumber(IndexPFIDYGB).Value;
                            result.YUtm = (Double)dataReader.GetOracleNumber(IndexPFIDYUTM).Value;
                            result.ZUtm = dataReader.IsDBNull(IndexPFIDZUTM) ? (Nullable<Double>)null : (Double)dataReader.GetOracleNumber(IndexPFIDZUTM).Value;
                            result.DataDemolizione = dataReader.IsDBNull(IndexPFIDDATADEMOLIZIONE) ? (Nullable<DateTime>)null : dataReader.GetDateTime(IndexPFIDDATADEMOLIZIONE);
                            result.ZEllissoidica = dataReader.IsDBNull(IndexPFIDZELLISSOIDICA) ? (Nullable<Double>)null : (Double)dataReader.GetOracleNumber(IndexPFIDZELLISSOIDICA).Value;
                            result.Status = EntityStatus.Unknown;
                            // The flag is cleared after mapping rather than before it as in the
                            // read methods. The effect is the same: the second row throws.
                            isFirstElement = false;
                        }
                        // Here the reader is closed inside its own using and the connection after
                        // it, outside; the read methods close both inside the reader block.
                        dataReader.Close();
                    }
                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                // If the policy swallows the error, the method returns null, or the first mapped
                // row when a second row caused the throw.
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
                    throw;
            }
            // This is the row as re-read from the database, so generated ids and the new record
            // version come from here rather than from toPersist.
            return result;
        }

        /// <summary>
        /// Elimina l'istanza di Beldetor.PGEO.Entities.PuntoFiduciale con id specificato
        /// </summary>
        public void DeletePuntoFiduciale(Int64 id, ConnectionString connectionString)
        {
            // Deletion reuses the write procedure with operation type 'D'. Only the id is sent, so
            // no version check value is passed.
            OracleCommand command = new OracleCommand("PCK_PFID_W_MSORACLE_GEN.SPC_P_PFID");
            // Runs outside any TransactionScope created here, as a single procedure call.
            command.CommandType = System.Data.CommandType.StoredProcedure;
            // Only PNUM_PFID_ID, PCHA_OPER_TYPE and the cursor are bound; every other procedure
            // parameter is left out of the call.
            var OraPNUM_PFID_ID = new OracleParameter("PNUM_PFID_ID", OracleType.Number);
            OraPNUM_PFID_ID.Value = id;
            command.Parameters.Add(OraPNUM_PFID_ID);
            var OraPCHA_OPER_TYPE = new OracleParameter("PCHA_OPER_TYPE", OracleType.Char);
            // A literal 'D' is used rather than GetOperationTypeChar, because there is no entity
            // to derive the operation type from.
            OraPCHA_OPER_TYPE.Value = 'D';
            command.Parameters.Add(OraPCHA_OPER_TYPE);
            // The cursor output is declared although ExecuteNonQuery below does not read it.
            var OraPCUR_CURSOR = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
            OraPCUR_CURSOR.Direction = System.Data.ParameterDirection.Output;
            command.Parameters.Add(OraPCUR_CURSOR);
            // Logged under the DataAccess category, unlike the reads, which use General.
            DataAccessHelper.LogDbCommand("PCK_PFID_W_MSORACLE_GEN.SPC_P_PFID", new String[] { "DataAccess" }, command, "command");
            try
            {
                // Same connection path as ExistsPuntoFiduciale, through the obsolete
                // GetConnection.
                using (OracleConnection connection = GetConnection(connectionString))
                {
                    command.Connection = connection;
                    ConnectionProcessorConfigurationSection.Open(connection);
                    
                    // The returned cursor is not read, so the method reports nothing about whether
                    // a row matched the id; only exceptions surface.
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // A swallowed error makes the method return normally, exactly like a completed
                // delete.
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
                    throw;
            }
        }
        #region PersistPfidTafBULK
        /// <summary>
        ///  PCK_TAF_BULK_UPDATE.SPC_P_PFID
        /// </summary>
        public void PersistPuntiFiducialiBULK(IList<Beldetor.PGEO.Entities.PuntoFiduciale> listPuntiFiduciali, ConnectionString connectionString, out Int64 countOk, out Int64 countFail)
        {
            // Both outs are set first so they are defined on every path, including a swallowed
            // exception.
            countFail = 0;
            // Both totals start at 0 on every call, so counts never carry over from a previous
            // list.
            countOk = 0;
            // The parameter list is created once. After that, values are assigned by position, so
            // the Add order here fixes the index used in the loop below: 0 is ATTE_ID, 14 is
            // Z_UTM, and PCUR_CURSOR is last at 15.
            if (command == null)
            {
                // Created on the first call and kept in the instance field, so later calls on the
                // same DAO instance reuse this command and its parameter objects.
                command = new OracleCommand("PCK_TAF_BULK_UPDATE.SPC_P_PFID");
                command.CommandType = System.Data.CommandType.StoredProcedure;
                // This set has no DATA_DEMOLIZIONE or Z_ELLISSOIDICA parameter, so the bulk path
                // never sends those two fields.
                OracleParameter parameter = new OracleParameter("PNUM_PFID_ATTE_ID", OracleType.Number);
                // Parameters are created without values; each item's values are written into them
                // by index inside the loop.
                command.Parameters.Add(parameter);
                parameter = new OracleParameter("PNUM_PFID_CENTINAIA_PF", OracleType.Number);
                command.Parameters.Add(parameter);
                parameter = new OracleParameter("PVAR_PFID_COMMENTO", OracleType.VarChar);
                command.Parameters.Add(parameter);
                parameter = new OracleParameter("PNUM_PFID_COMU_ID", OracleType.Number);
                command.Parameters.Add(parameter);
                parameter = new OracleParameter("PDTM_PFID_DATA_FINE", OracleType.DateTime);
                command.Parameters.Add(parameter);
                parameter = new OracleParameter("PDTM_PFID_DATA_INIZIO", OracleType.DateTime);
                command.Parameters.Add(parameter);
                parameter = new OracleParameter("PNUM_PFID_ID", OracleType.Number);
                command.Parameters.Add(parameter);
                parameter = new OracleParameter("PNUM_PFID_NUMERO", OracleType.Number);
                command.Parameters.Add(parameter);
                parameter = new OracleParameter("PNUM_PFID_PROGRESSIVO_PF", OracleType.Number);
                command.Parameters.Add(parameter);
                parameter = new OracleParameter("PNUM_PFID_RECORD_VER", OracleType.Number);
                command.Parameters.Add(parameter);
                parameter = new OracleParameter("PNUM_PFID_X_GB", OracleType.Number);
                command.Parameters.Add(parameter);
                parameter = new OracleParameter("PNUM_PFID_X_UTM", OracleType.Number);
                command.Parameters.Add(parameter);
                parameter = new OracleParameter("PNUM_PFID_Y_GB", OracleType.Number);
                command.Parameters.Add(parameter);
                parameter = new OracleParameter("PNUM_PFID_Y_UTM", OracleType.Number);
                command.Parameters.Add(parameter);
                parameter = new OracleParameter("PNUM_PFID_Z_UTM", OracleType.Number);
                command.Parameters.Add(parameter);
                // The cursor is the last parameter, at index 15. The loop assigns indexes 0 to 14
                // and leaves this one alone.
                parameter = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
                parameter.Direction = ParameterDirection.Output;
                command.Parameters.Add(parameter);
            }
            

            // Any exception from the scope, the connection or an item lands in the single catch
            // below, after the scope has been disposed.
            try
            {
                // All items go through one TransactionScope and one connection. If any item throws
                // before Complete, the scope is disposed without completing and none of the list's
                // writes are kept.
                using (TransactionScope transactionScope = TransactionScopeFactory.Create())
                {
                    // One connection serves every item in the list. It is opened inside the
                    // transaction scope, whose Complete call decides whether the items' writes are
                    // kept.
                    using (OracleConnection connection = GetConnection(connectionString))
                    {
                        // A null list throws on the foreach that follows and is handled by the
                        // policy like any other error.
                        ConnectionProcessorConfigurationSection.Open(connection);
                        
                        // An empty list opens the connection, runs no command and completes the
                        // transaction, leaving both counts at 0.
                        foreach (var item in listPuntiFiduciali)
                        {
                            // Positions must match the Add order above; moving a parameter there
                            // without updating these indexes sends values to the wrong column.
                            command.Parameters[0].Value = item.AtteId;
                            // CentinaiaPf is passed as the entity's Int16 value, with no
                            // conversion.
                            command.Parameters[1].Value = item.CentinaiaPf;
                            // Null reference and empty nullable values are assigned as they are,
                            // with no DBNull conversion as in the non-bulk path.
                            command.Parameters[2].Value = item.Commento;
                            // Values from the previous item are overwritten here, so every one of
                            // the fifteen indexes must be assigned for each item.
                            command.Parameters[3].Value = item.ComuId;
                            command.Parameters[4].Value = item.DataFine;
                            command.Parameters[5].Value = item.DataInizio;
                            command.Parameters[6].Value = item.Id;
                            command.Parameters[7].Value = item.Numero;
                            command.Parameters[8].Value = item.ProgressivoPf;
                            command.Parameters[9].Value = item.RecordVer;
                            command.Parameters[10].Value = item.XGb;
                            command.Parameters[11].Value = item.XUtm;
                            command.Parameters[12].Value = item.YGb;
                            command.Parameters[13].Value = item.YUtm;
                            command.Parameters[14].Value = item.ZUtm;
                            // Assigned per item because the cached command outlives the connection
                            // of the previous call.
                            command.Connection = connection;
                            // Each item is its own procedure call, whose cursor carries the
                            // outcome row; this item's values stay on the command until the next
                            // item overwrites them.
                            using (OracleDataReader dataReader = command.ExecuteReader())
                            {
                                // The ordinal is looked up by column name, so the cursor may
                                // change column order but must keep PFID_ID.
                                var indexPFIDID = dataReader.GetOrdinal("PFID_ID");
                                Boolean isFirstElement = true;
                                // A cursor that returns no row for an item adds to neither countOk
                                // nor countFail.
                                while (dataReader.Read())
                                {
                                    if (!isFirstElement)
                                    {
                                        // Throwing here abandons the remaining items, and the
                                        // scope is disposed without Complete.
                                        throw new ResultSetExceedsExpectedSizeException();
                                    }
                                    // A PFID_ID above zero in the returned row counts as success.
                                    // Zero or negative counts as a failure without throwing, so
                                    // the loop goes on with the next item.
                                    if (dataReader.GetDecimal(indexPFIDID) > 0)
                                    {
                                        // For example, three items returning PFID_ID 5, 0 and 12
                                        // leave countOk at 2 and countFail at 1.
                                        countOk++;
                                    }
                                    else
                                    {
                                        countFail++;
                                    }
                                    isFirstElement = false;
                                }
                                // Closed before the next item's ExecuteReader runs on the same
                                // connection.
                                dataReader.Close();
                            }
                        }
                    }
                    // Reached only when every item has run without exception. Items counted in
                    // countFail do not stop the commit.
                    transactionScope.Complete();
                }
            }
            catch (Exception ex)
            {
                // countOk and countFail are already updated per item. If the policy swallows the
                // exception they keep the partial totals, even though the scope was not completed.
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
                    throw;
            }
        }
        #endregion

        #region UpdateTafOracleBulk
        /// <summary>
        /// PCK_TAF_BULK_UPDATE.SPC_P_UPDATE_TAF_PF
        /// </summary>
        public void UpdateTafOracleBulk(out long countOK, out long countFailed, ConnectionString connectionString)
        {
            // Both outs start at 0, so they are assigned even when the policy swallows an error.
            countFailed = 0;
            countOK = 0;

            try
            {
                // The scope spans the single procedure call, and whatever the procedure changes is
                // committed only by Complete below.
                using (TransactionScope transactionScope = TransactionScopeFactory.Create())
                {
                    // Same connection path as the other bulk methods.
                    using (OracleConnection connection = GetConnection(connectionString))
                    {
                        ConnectionProcessorConfigurationSection.Open(connection);
                        
                        // The two output parameters carry the totals from the procedure. No input
                        // is sent and the whole update runs inside the transaction scope.
                        OracleCommand command = new OracleCommand("pck_taf_bulk_update.spc_p_update_taf_pf");
                        command.CommandType = System.Data.CommandType.StoredProcedure;
                        // The output names countok and countfailed must match the procedure's
                        // parameters. They are read back by index 0 and 1, which follows this Add
                        // order.
                        OracleParameter parameter = new OracleParameter("countok", OracleType.Number);
                        parameter.Direction = ParameterDirection.Output;
                        command.Parameters.Add(parameter);
                        parameter = new OracleParameter("countfailed", OracleType.Number);
                        parameter.Direction = ParameterDirection.Output;
                        command.Parameters.Add(parameter);

                        // The command is given the already opened connection just before
                        // execution.
                        command.Connection = connection;
                        // ExecuteReader is used although only the two outputs are read, and they
                        // are read while the reader is still open.
                        using (OracleDataReader reader = command.ExecuteReader())
                        {
                            // The outputs are read through ToString and Convert.ToInt64, so a
                            // fractional NUMBER would fail to parse rather than truncate. A null
                            // output gives an empty string, which also fails to parse.
                            countOK = Convert.ToInt64(command.Parameters[0].Value.ToString());
                            countFailed = Convert.ToInt64(command.Parameters[1].Value.ToString());
                            reader.Close();
                            // Reader and connection are closed before the scope completes.
                            connection.Close();
                        }
                    }

                    // Only reached if the procedure and the reads of both outputs succeeded;
                    // otherwise the scope rolls back.
                    transactionScope.Complete();
                }
            }
            catch (Exception ex)
            {
                // A swallowed error leaves countOK at its value if the failure came after it was
                // read, for example while converting countFailed; otherwise both stay 0.
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
                    throw;
            }
        }
        #endregion

        #region PersistPfidTafBULK
        /// <summary>
        ///  PCK_TAF_BULK_UPDATE.SPC_P_PFID
        /// </summary>
        public Boolean PersistPuntoFiducialeBULK(Beldetor.PGEO.Entities.PuntoFiduciale toPersist, ConnectionString connectionString)
        {
            // Stays false when the cursor returns no rows or when the policy swallows an
            // exception.
            Boolean result = false;

            // Every exit from the scope before Complete, including the size exception, leaves the
            // change uncommitted.
            try
            {
                // Even a single point runs in its own TransactionScope, so it commits only when
                // Complete is reached.
                using (TransactionScope transactionScope = TransactionScopeFactory.Create())
                {
                    // A new connection per call, opened inside the scope like the list version.
                    using (OracleConnection connection = GetConnection(connectionString))
                    {
                        ConnectionProcessorConfigurationSection.Open(connection);
                        
                        // Unlike PersistPuntiFiducialiBULK, a fresh command is built on every
                        // call, so it does not share the cached field.
                        OracleCommand command = new OracleCommand("PCK_TAF_BULK_UPDATE.SPC_P_PFID");
                        command.CommandType = System.Data.CommandType.StoredProcedure;
                        // Names and order mirror the cached command in PersistPuntiFiducialiBULK,
                        // so both methods send the same fifteen values to SPC_P_PFID.
                        OracleParameter parameter = new OracleParameter("PNUM_PFID_ATTE_ID", OracleType.Number);
                        parameter.Value = toPersist.AtteId;
                        command.Parameters.Add(parameter);
                        parameter = new OracleParameter("PNUM_PFID_CENTINAIA_PF", OracleType.Number);
                        parameter.Value = toPersist.CentinaiaPf;
                        command.Parameters.Add(parameter);
                        parameter = new OracleParameter("PVAR_PFID_COMMENTO", OracleType.VarChar);
                        // Nullable values are assigned directly, exactly as in the list version.
                        parameter.Value = toPersist.Commento;
                        command.Parameters.Add(parameter);
                        parameter = new OracleParameter("PNUM_PFID_COMU_ID", OracleType.Number);
                        parameter.Value = toPersist.ComuId;
                        command.Parameters.Add(parameter);
                        parameter = new OracleParameter("PDTM_PFID_DATA_FINE", OracleType.DateTime);
                        parameter.Value = toPersist.DataFine;
                        command.Parameters.Add(parameter);
                        parameter = new OracleParameter("PDTM_PFID_DATA_INIZIO", OracleType.DateTime);
                        parameter.Value = toPersist.DataInizio;
                        command.Parameters.Add(parameter);
                        parameter = new OracleParameter("PNUM_PFID_ID", OracleType.Number);
                        parameter.Value = toPersist.Id;
                        command.Parameters.Add(parameter);
                        parameter = new OracleParameter("PNUM_PFID_NUMERO", OracleType.Number);
                        parameter.Value = toPersist.Numero;
                        command.Parameters.Add(parameter);
                        parameter = new OracleParameter("PNUM_PFID_PROGRESSIVO_PF", OracleType.Number);
                        parameter.Value = toPersist.ProgressivoPf;
                        command.Parameters.Add(parameter);
                        parameter = new OracleParameter("PNUM_PFID_RECORD_VER", OracleType.Number);
                        parameter.Value = toPersist.RecordVer;
                        command.Parameters.Add(parameter);
                        parameter = new OracleParameter("PNUM_PFID_X_GB", OracleType.Number);
                        parameter.Value = toPersist.XGb;
                        command.Parameters.Add(parameter);
                        parameter = new OracleParameter("PNUM_PFID_X_UTM", OracleType.Number);
                        parameter.Value = toPersist.XUtm;
                        command.Parameters.Add(parameter);
                        parameter = new OracleParameter("PNUM_PFID_Y_GB", OracleType.Number);
                        parameter.Value = toPersist.YGb;
                        command.Parameters.Add(parameter);
                        parameter = new OracleParameter("PNUM_PFID_Y_UTM", OracleType.Number);
                        parameter.Value = toPersist.YUtm;
                        command.Parameters.Add(parameter);
                        parameter = new OracleParameter("PNUM_PFID_Z_UTM", OracleType.Number);
                        parameter.Value = toPersist.ZUtm;
                        command.Parameters.Add(parameter);
                        // The cursor is again the last parameter and carries the outcome row.
                        parameter = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
                        parameter.Direction = ParameterDirection.Output;
                        command.Parameters.Add(parameter);

                        // The connection is assigned only after all parameters are in place.
                        command.Connection = connection;
                        // The outcome row comes back through the cursor, as in the list version.
                        using (OracleDataReader dataReader = command.ExecuteReader())
                        {
                            // Only PFID_ID is read from the cursor; the other columns it may
                            // return are ignored.
                            var indexPFIDID = dataReader.GetOrdinal("PFID_ID");
                            Boolean isFirstElement = true;
                            while (dataReader.Read())
                            {
                                // A second row throws, which also prevents the transaction from
                                // completing.
                                if (!isFirstElement)
                                {
                                    throw new ResultSetExceedsExpectedSizeException();
                                }
                                // True only when the returned PFID_ID is above zero. Same rule as
                                // the per-item count in the list version.
                                result = dataReader.GetDecimal(indexPFIDID) > 0;
                                isFirstElement = false;
                            }
                            // Reader and connection are closed before Complete is reached.
                            dataReader.Close();
                            connection.Close();
                        }
                    }

                    // Complete runs even when result is false, so a non-positive PFID_ID does not
                    // undo the call.
                    transactionScope.Complete();
                }
            }
            catch (Exception ex)
            {
                // A swallowed error leaves result false, or the value already read when the throw
                // came from a second row.
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
                    throw;
            }
            // True only when the single returned row carried a PFID_ID above zero and no exception
            // was rethrown.
            return result;
        }
        #endregion

    }
}
