#region "using" block

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Text;

using Beldetor.Base;
using Beldetor.Base.Configuration;
using Beldetor.Base.DataAccess;
using Beldetor.Base.DataAccess.Configuration;
using Beldetor.Base.DataAccess.Exceptions;
using Beldetor.Base.Entities;
using Beldetor.Base.ExceptionHandling;
using Beldetor.Base.Logging;

using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;

#endregion

namespace Beldetor.PGEO.DataAccess.MSOracle
{
  /// <summary>
  /// Data Access Object di Beldetor.PGEO.Entities.Ufficio
  /// </summary>
  public class UffiDAO : Beldetor.PGEO.DataAccessInterface.IUffiDAO, Beldetor.Base.DataAccess.IDataAccess
  {

    /// <summary>
    /// Still used by ExistsUfficio below; keep it until that call moves to the helper.
    /// </summary>
    [Obsolete("Use 'Beldetor.Base.DataAccess.DataAccessHelper.GetConnectionFromConfigFile<System.Data.OracleClient.OracleConnection>()' instead!")]
    private OracleConnection GetConnection(ConnectionString connectionString)
    {
      // "OracleConnection" minus "Connection" gives the "Oracle" provider key for the configured
      // connection.
      return (OracleConnection)DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), typeof(OracleConnection).Name.Replace("Connection", string.Empty));
    }

    #region Operazioni automatiche sull'entità Ufficio

    /// <summary>
    /// Metodo che consente di recuperare l'oggetto Ufficio dato l'id univoco.
    /// <para>SP: spc_r_uffi_byid</para>
    /// </summary>
    /// <param name="id">L'identificativo univoco dell'oggetto</param>
    /// <returns>L'entità Ufficio con l'id passato</returns>
    public Beldetor.PGEO.Entities.Ufficio ReadUfficioById(long id, ConnectionString connectionString)
    {
      // Non-generic entry point for the interface, fixing TItem to Ufficio.
      return ReadUfficioById<Beldetor.PGEO.Entities.Ufficio>(id, connectionString);
    }

    /// <summary>
    /// Metodo che consente di recuperare l'oggetto TItem dato l'id univoco.
    /// <para>SP: spc_r_uffi_byid</para>
    /// </summary>
    /// <param name="id">L'identificativo univoco dell'oggetto</param>
    /// <returns>L'entità generica con l'id passato</returns>
    public TItem ReadUfficioById<TItem>(long id, ConnectionString connectionString) where TItem : Beldetor.PGEO.Entities.Ufficio, new()
    {

      #region Prepare the command

      OracleCommand cmd = new OracleCommand("PCK_UFFI_R_MSORACLE_GEN.SPC_R_UFFI_BYID");
      cmd.CommandType = CommandType.StoredProcedure;
      OracleParameter param;

      param = new OracleParameter("PNUM_UFFI_ID", OracleType.Number);
      param.Value = id;
      cmd.Parameters.Add(param);

      param = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
      param.Direction = ParameterDirection.Output;
      cmd.Parameters.Add(param);

      DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "General" }, (IDbCommand)cmd, "command");

      #endregion

      #region Execute the command

      // Null when no office has the id.
      TItem result = null;

      try
      {
        using (OracleConnection conn = (OracleConnection)DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), typeof(OracleConnection).Name.Replace("Connection", string.Empty)))
        {

          cmd.Connection = conn;

          ConnectionProcessorConfigurationSection.Open(conn);

          using (OracleDataReader dr = cmd.ExecuteReader())
          {
            // Office columns are matched by name; the UTENTE, PASSWORD and PATH_LOCALE columns
            // feed the FtpUser, FtpPwd and FtpPath properties.
            int indiceColonnaDenominazioneDe = dr.GetOrdinal("UFFI_DENOMINAZIONE_DE");
            int indiceColonnaDenominazioneIt = dr.GetOrdinal("UFFI_DENOMINAZIONE_IT");
            int indiceColonnaId = dr.GetOrdinal("UFFI_ID");
            int indiceColonnaRecordVer = dr.GetOrdinal("UFFI_RECORD_VER");
            int indiceColonnaFtpIp = dr.GetOrdinal("UFFI_IP");
            int indiceColonnaFtpUser = dr.GetOrdinal("UFFI_UTENTE");
            int indiceColonnaFtpPwd = dr.GetOrdinal("UFFI_PASSWORD");
            int indiceColonnaFtpPath = dr.GetOrdinal("UFFI_PATH_LOCALE");

            // More than one row for an id throws instead of silently keeping the last office.
            bool bIsFirst = true;

            while (dr.Read())
            {
              if (!bIsFirst) {
                throw new ResultSetExceedsExpectedSizeException();
              }

              bIsFirst = false;

              result = new TItem();
              // Unlike the line type reader, every text column here may be null and maps to a null
              // string, while id and record version must be present.
              result.DenominazioneDe = dr.IsDBNull(indiceColonnaDenominazioneDe) ? null : dr.GetString(indiceColonnaDenominazioneDe);
              result.DenominazioneIt = dr.IsDBNull(indiceColonnaDenominazioneIt) ? null : dr.GetString(indiceColonnaDenominazioneIt);
              result.Id = dr.GetInt64(indiceColonnaId);
              result.RecordVer = dr.GetInt32(indiceColonnaRecordVer);
              result.FtpIp = dr.IsDBNull(indiceColonnaFtpIp) ? null : dr.GetString(indiceColonnaFtpIp);
              result.FtpUser = dr.IsDBNull(indiceColonnaFtpUser) ? null : dr.GetString(indiceColonnaFtpUser);
              result.FtpPwd = dr.IsDBNull(indiceColonnaFtpPwd) ? null : dr.GetString(indiceColonnaFtpPwd);
              result.FtpPath = dr.IsDBNull(indiceColonnaFtpPath) ? null : dr.GetString(indiceColonnaFtpPath);
            
              // Flags the office as already stored for later save logic.
              result.Status = EntityStatus.AlreadyPersisted;

            }
            dr.Close();

            conn.Close();
          }
        }
      }
      catch (Exception ex)
      {
        // If the policy swallows the error the method returns null, the same as for an id that
        // does not exist.
        if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
          throw;
      }

      #endregion

      return result;
    }

    /// <summary>
    /// Metodo che consente di recuperare tutti i Ufficio presenti in base dati attraverso una paginazione e un risultato già allocato fornito dall'utente
    /// <para>SP: spc_r_uffi</para>
    /// </summary>
    /// <param name="fromIndex">L'indice, compreso, da cui partire per il recupero dei valori dalla base dati.</param>
    /// <param name="toIndex">L'indice, compreso, al quale terminare il recupero dei valori dalla base dati.</param>
    /// <param name="result">Il risultato precedentemente allocato che il metodo andrà a popolare</params>
    /// <param name="count">L'ammontare di valori presenti nella base dati corrispondenti ai parametri passati</param>
    /// <returns>La collezione popolata partendo dal risultato fornito in base ai parametri di ricerca</returns>
    public IList<Beldetor.PGEO.Entities.Ufficio> ReadAllUffici(long? fromIndex, long? toIndex, IList<Beldetor.PGEO.Entities.Ufficio> result, out long count, ConnectionString connectionString)
    {
      // Non-generic entry point for the interface, fixing TItem to Ufficio.
      return ReadAllUffici<Beldetor.PGEO.Entities.Ufficio>(fromIndex, toIndex, result, out count, connectionString);
    }

    /// <summary>
    /// Metodo che consente di recuperare tutti i TItem presenti in base dati attraverso una paginazione e un risultato già allocato fornito dall'utente
    /// <para>SP: spc_r_uffi</para>
    /// </summary>
    /// <param name="fromIndex">L'indice, compreso, da cui partire per il recupero dei valori dalla base dati.</param>
    /// <param name="toIndex">L'indice, compreso, al quale terminare il recupero dei valori dalla base dati.</param>
    /// <param name="result">Il risultato precedentemente allocato che il metodo andrà a popolare</params>
    /// <param name="count">L'ammontare di valori presenti nella base dati corrispondenti ai parametri passati</param>
    /// <returns>La collezione popolata partendo dal risultato fornito in base ai parametri di ricerca</returns>
    public IList<TItem> ReadAllUffici<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : Beldetor.PGEO.Entities.Ufficio, new()
    {

      #region Prepare the command

      OracleCommand cmd = new OracleCommand("PCK_UFFI_R_MSORACLE_GEN.SPC_R_UFFI");
      cmd.CommandType = CommandType.StoredProcedure;
      OracleParameter param;

      // Inclusive optional bounds; omitted parameters fall back to the procedure's defaults.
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

      OracleParameter paramCount = new OracleParameter("PNUM_COUNT", OracleType.Number);
      paramCount.Direction = ParameterDirection.Output;
      cmd.Parameters.Add(paramCount);

      param = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
      param.Direction = ParameterDirection.Output;
      cmd.Parameters.Add(param);

      DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "General" }, (IDbCommand)cmd, "command");

      #endregion

      #region Allocate the result if not provided

      // A supplied list is appended to, not replaced or cleared.
      if (result == null)
        result = new List<TItem>();

      #endregion


      long countLocal = 0;

      #region Execute the command

      try
      {
        using (OracleConnection conn = (OracleConnection)DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), typeof(OracleConnection).Name.Replace("Connection", string.Empty)))
        {

          cmd.Connection = conn;

          ConnectionProcessorConfigurationSection.Open(conn);

          using (OracleDataReader dr = cmd.ExecuteReader())
          {
            int indiceColonnaDenominazioneDe = dr.GetOrdinal("UFFI_DENOMINAZIONE_DE");
            int indiceColonnaDenominazioneIt = dr.GetOrdinal("UFFI_DENOMINAZIONE_IT");
            int indiceColonnaId = dr.GetOrdinal("UFFI_ID");
            int indiceColonnaRecordVer = dr.GetOrdinal("UFFI_RECORD_VER");
            int indiceColonnaFtpIp = dr.GetOrdinal("UFFI_IP");
            int indiceColonnaFtpUser = dr.GetOrdinal("UFFI_UTENTE");
            int indiceColonnaFtpPwd = dr.GetOrdinal("UFFI_PASSWORD");
            int indiceColonnaFtpPath = dr.GetOrdinal("UFFI_PATH_LOCALE");

            while (dr.Read())
            {
              TItem item = new TItem();
              // Null text columns become null strings; a null id or record version throws.
              item.DenominazioneDe = dr.IsDBNull(indiceColonnaDenominazioneDe) ? null : dr.GetString(indiceColonnaDenominazioneDe);
              item.DenominazioneIt = dr.IsDBNull(indiceColonnaDenominazioneIt) ? null : dr.GetString(indiceColonnaDenominazioneIt);
              item.Id = dr.GetInt64(indiceColonnaId);
              item.RecordVer = dr.GetInt32(indiceColonnaRecordVer);
              item.FtpIp = dr.IsDBNull(indiceColonnaFtpIp) ? null : dr.GetString(indiceColonnaFtpIp);
              item.FtpUser = dr.IsDBNull(indiceColonnaFtpUser) ? null : dr.GetString(indiceColonnaFtpUser);
              item.FtpPwd = dr.IsDBNull(indiceColonnaFtpPwd) ? null : dr.GetString(indiceColonnaFtpPwd);
              item.FtpPath = dr.IsDBNull(indiceColonnaFtpPath) ? null : dr.GetString(indiceColonnaFtpPath);
               
              item.Status = EntityStatus.AlreadyPersisted;

              result.Add(item);

            }
            dr.Close();

            conn.Close();
          }

          // Total number of offices, read after the reader has closed so the output value is
          // filled in.
          countLocal = Convert.ToInt64(paramCount.Value);
        }

      }
      catch (Exception ex)
      {
        if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
          throw;
      }
      #endregion

      count = countLocal;

      return result;
    }

    /// <summary>
    /// Metodo che consente di verificare l'esistenza di una entità Ufficio sul database
    /// Si appoggia ad una funzione di base dati.
    /// <para>SP: SPC_E_UFFI</para>
    /// </summary>
    /// <param name="id">L'identificativo univoco dell'oggetto</param>
    /// <returns>Se la Ufficio esiste o meno nella base dati</returns>
    public bool ExistsUfficio(long id, ConnectionString connectionString)
    {

      #region Prepare the command

      // Existence is answered through the output count rather than a cursor.
      OracleCommand cmd = new OracleCommand("PCK_UFFI_R_MSORACLE_GEN.SPC_E_UFFI");
      cmd.CommandType = CommandType.StoredProcedure;
      OracleParameter param;

      param = new OracleParameter("PNUM_UFFI_ID", OracleType.Number);
      param.Value = id;
      cmd.Parameters.Add(param);

      param = new OracleParameter("PNUM_COUNT", OracleType.Number);
      param.Direction = ParameterDirection.Output;
      cmd.Parameters.Add(param);

      DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "General" }, (IDbCommand)cmd, "command");

      #endregion
      #region Execute the command

      bool result = false;

      try
      {
        using (OracleConnection conn = GetConnection(connectionString))
        {


          cmd.Connection = conn;

          ConnectionProcessorConfigurationSection.Open(conn);


          cmd.ExecuteNonQuery();

          conn.Close();

          // The decimal cast assumes the provider's type for Number; a count greater than 0 means
          // the office exists.
          result = ((decimal)cmd.Parameters["PNUM_COUNT"].Value) > 0;
        }
      }
      catch (Exception ex)
      {
        // A swallowed error returns false, the same as a missing office.
        if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
          throw;
      }

      #endregion

      return result;
    }


    #endregion
  }
}
