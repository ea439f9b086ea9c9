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
  /// Data Access Object di Beldetor.PGEO.Entities.TipoLinea
  /// </summary>
  public class TpliDAO : Beldetor.PGEO.DataAccessInterface.ITpliDAO, Beldetor.Base.DataAccess.IDataAccess
  {

    /// <summary>
    /// Kept beside the helper it points to; the Exists methods below still open their connection
    /// through this wrapper, so removing it means rewriting those calls first.
    /// </summary>
    [Obsolete("Use 'Beldetor.Base.DataAccess.DataAccessHelper.GetConnectionFromConfigFile<System.Data.OracleClient.OracleConnection>()' instead!")]
    private OracleConnection GetConnection(ConnectionString connectionString)
    {
      // The provider key is the type name without "Connection": "OracleConnection" becomes
      // "Oracle", and that key picks the connection entry from the configuration file.
      return (OracleConnection)DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), typeof(OracleConnection).Name.Replace("Connection", string.Empty));
    }

    #region Operazioni automatiche sull'entità TipoLinea

    /// <summary>
    /// Metodo che consente di recuperare l'oggetto TipoLinea dato l'id univoco.
    /// <para>SP: spc_r_tpli_byid</para>
    /// </summary>
    /// <param name="id">L'identificativo univoco dell'oggetto</param>
    /// <returns>L'entità TipoLinea con l'id passato</returns>
    public Beldetor.PGEO.Entities.TipoLinea ReadTipoLineaById(long id, ConnectionString connectionString)
    {
      // Non-generic entry point for the interface, which fixes TItem to TipoLinea itself.
      return ReadTipoLineaById<Beldetor.PGEO.Entities.TipoLinea>(id, connectionString);
    }

    /// <summary>
    /// Metodo che consente di recuperare l'oggetto TItem dato l'id univoco.
    /// <para>SP: spc_r_tpli_byid</para>
    /// </summary>
    /// <param name="id">L'identificativo univoco dell'oggetto</param>
    /// <returns>L'entità generica con l'id passato</returns>
    public TItem ReadTipoLineaById<TItem>(long id, ConnectionString connectionString) where TItem : Beldetor.PGEO.Entities.TipoLinea, new()
    {

      #region Prepare the command

      // The command is built before any connection exists, so the parameter list can be logged
      // even when opening the connection fails.
      OracleCommand cmd = new OracleCommand("PCK_TPLI_R_MSORACLE_GEN.SPC_R_TPLI_BYID");
      cmd.CommandType = CommandType.StoredProcedure;
      OracleParameter param;

      param = new OracleParameter("PNUM_TPLI_ID", OracleType.Number);
      param.Value = id;
      cmd.Parameters.Add(param);

      // The procedure hands back its rows through this output ref cursor; ExecuteReader reads that
      // cursor, so the parameter name must match the procedure signature.
      param = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
      param.Direction = ParameterDirection.Output;
      cmd.Parameters.Add(param);

      DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "General" }, (IDbCommand)cmd, "command");

      #endregion

      #region Execute the command

      // Stays null when the cursor is empty, so callers get null rather than an exception for an
      // unknown id.
      TItem result = null;

      try
      {
        using (OracleConnection conn = (OracleConnection)DataAccessHelper.GetConnectionFromConfigFile<OracleConnection>(connectionString.ToString(), typeof(OracleConnection).Name.Replace("Connection", string.Empty)))
        {

          cmd.Connection = conn;

          ConnectionProcessorConfigurationSection.Open(conn);

          using (OracleDataReader dr = cmd.ExecuteReader())
          {
            // Ordinals are looked up once by column name, which keeps the mapping correct if the
            // procedure reorders its select list; a missing column throws here, before any row is
            // read.
            int indiceColonnaCodice = dr.GetOrdinal("TPLI_CODICE");
            int indiceColonnaDenominazioneDe = dr.GetOrdinal("TPLI_DENOMINAZIONE_DE");
            int indiceColonnaDenominazioneIt = dr.GetOrdinal("TPLI_DENOMINAZIONE_IT");
            int indiceColonnaId = dr.GetOrdinal("TPLI_ID");
            int indiceColonnaRecordVer = dr.GetOrdinal("TPLI_RECORD_VER");

            // A lookup by id must yield at most one row; a second row means the key is not unique
            // and is treated as an error, not resolved by keeping the last one.
            bool bIsFirst = true;

            while (dr.Read())
            {
              if (!bIsFirst) {
                throw new ResultSetExceedsExpectedSizeException();
              }

              bIsFirst = false;

              result = new TItem();
              // GetString is called without an IsDBNull check, so a null in any of these columns
              // throws; these columns are expected to be non-null.
              result.Codice = dr.GetString(indiceColonnaCodice);
              result.DenominazioneDe = dr.GetString(indiceColonnaDenominazioneDe);
              result.DenominazioneIt = dr.GetString(indiceColonnaDenominazioneIt);
              result.Id = dr.GetInt64(indiceColonnaId);
              result.RecordVer = dr.GetInt32(indiceColonnaRecordVer);
            
              // Marks the entity as loaded from the database, so later save logic treats it as
              // existing instead of new.
              result.Status = EntityStatus.AlreadyPersisted;

            }
            dr.Close();

            conn.Close();
          }
        }
      }
      catch (Exception ex)
      {
        // The "DataAccess" policy decides the outcome: a true return rethrows the original
        // exception with its stack, a false one swallows it and the method returns null.
        if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
          throw;
      }

      #endregion

      return result;
    }

    /// <summary>
    /// Metodo che consente di recuperare tutti i TipoLinea presenti in base dati attraverso una paginazione e un risultato già allocato fornito dall'utente
    /// <para>SP: spc_r_tpli</para>
    /// </summary>
    /// <param name="fromIndex">L'indice, compreso, da cui partire per il recupero dei valori dalla base dati.</param>
    /// <param name="toIndex">L'indice, compreso, al quale terminare il recupero dei valori dalla base dati.</param>
    /// <param name="result">Il risultato precedentemente allocato che il metodo andrà a popolare</params>
    /// <param name="count">L'ammontare di valori presenti nella base dati corrispondenti ai parametri passati</param>
    /// <returns>La collezione popolata partendo dal risultato fornito in base ai parametri di ricerca</returns>
    public IList<Beldetor.PGEO.Entities.TipoLinea> ReadAllTipoLinee(long? fromIndex, long? toIndex, IList<Beldetor.PGEO.Entities.TipoLinea> result, out long count, ConnectionString connectionString)
    {
      // Non-generic entry point for the interface, fixing TItem to TipoLinea.
      return ReadAllTipoLinee<Beldetor.PGEO.Entities.TipoLinea>(fromIndex, toIndex, result, out count, connectionString);
    }

    /// <summary>
    /// Metodo che consente di recuperare tutti i TItem presenti in base dati attraverso una paginazione e un risultato già allocato fornito dall'utente
    /// <para>SP: spc_r_tpli</para>
    /// </summary>
    /// <param name="fromIndex">L'indice, compreso, da cui partire per il recupero dei valori dalla base dati.</param>
    /// <param name="toIndex">L'indice, compreso, al quale terminare il recupero dei valori dalla base dati.</param>
    /// <param name="result">Il risultato precedentemente allocato che il metodo andrà a popolare</params>
    /// <param name="count">L'ammontare di valori presenti nella base dati corrispondenti ai parametri passati</param>
    /// <returns>La collezione popolata partendo dal risultato fornito in base ai parametri di ricerca</returns>
    public IList<TItem> ReadAllTipoLinee<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : Beldetor.PGEO.Entities.TipoLinea, new()
    {

      #region Prepare the command

      OracleCommand cmd = new OracleCommand("PCK_TPLI_R_MSORACLE_GEN.SPC_R_TPLI");
      cmd.CommandType = CommandType.StoredProcedure;
      OracleParameter param;

      // Bounds are inclusive and optional; a null bound leaves the parameter out so the procedure
      // applies its own default, e.g. fromIndex 11 and toIndex 20 asks for the second page of ten.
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

      // Kept in its own variable because its value is read after the reader is closed; it is the
      // total number of matching rows, not the size of this page.
      OracleParameter paramCount = new OracleParameter("PNUM_COUNT", OracleType.Number);
      paramCount.Direction = ParameterDirection.Output;
      cmd.Parameters.Add(paramCount);

      param = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
      param.Direction = ParameterDirection.Output;
      cmd.Parameters.Add(param);

      DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "General" }, (IDbCommand)cmd, "command");

      #endregion

      #region Allocate the result if not provided

      // A caller-supplied list is appended to and never cleared, so passing the same list twice
      // accumulates two pages.
      if (result == null)
        result = new List<TItem>();

      #endregion


      // Defaults to 0, so when the exception policy swallows an error the out parameter is still
      // assigned and reports no rows.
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
            int indiceColonnaCodice = dr.GetOrdinal("TPLI_CODICE");
            int indiceColonnaDenominazioneDe = dr.GetOrdinal("TPLI_DENOMINAZIONE_DE");
            int indiceColonnaDenominazioneIt = dr.GetOrdinal("TPLI_DENOMINAZIONE_IT");
            int indiceColonnaId = dr.GetOrdinal("TPLI_ID");
            int indiceColonnaRecordVer = dr.GetOrdinal("TPLI_RECORD_VER");

            while (dr.Read())
            {
              TItem item = new TItem();
              item.Codice = dr.GetString(indiceColonnaCodice);
              item.DenominazioneDe = dr.GetString(indiceColonnaDenominazioneDe);
              item.DenominazioneIt = dr.GetString(indiceColonnaDenominazioneIt);
              item.Id = dr.GetInt64(indiceColonnaId);
              item.RecordVer = dr.GetInt32(indiceColonnaRecordVer);
            
              item.Status = EntityStatus.AlreadyPersisted;

              result.Add(item);

            }
            dr.Close();

            conn.Close();
          }

          // Read only after the reader is closed, because output values other than the cursor are
          // only filled in once the reader is done; Convert turns the provider decimal into a
          // long.
          countLocal = Convert.ToInt64(paramCount.Value);
        }

      }
      catch (Exception ex)
      {
        // When the error is swallowed, the result may already hold the rows read before the
        // failure, while count stays 0.
        if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
          throw;
      }
      #endregion

      count = countLocal;

      return result;
    }

    /// <summary>
    /// Metodo che consente di recuperare tutti i TipoLinea presenti in base dati filtrati per i criteri passati, attraverso una paginazione e un risultato già allocato fornito dall'utente
    /// <para>SP: spc_rf_tpli</para>
    /// </summary>
    /// <param name="fromIndex">L'indice, compreso, da cui partire per il recupero dei valori dalla base dati.</param>
    /// <param name="toIndex">L'indice, compreso, al quale terminare il recupero dei valori dalla base dati.</param>
    /// <param name="result">Il risultato precedentemente allocato che il metodo andrà a popolare</params>
    /// <param name="count">L'ammontare di valori presenti nella base dati corrispondenti ai parametri passati</param>
    /// <returns>La collezione popolata partendo dal risultato fornito in base ai parametri di ricerca</returns>
    public IList<Beldetor.PGEO.Entities.TipoLinea> ReadTipoLineeByFilter(
		string codice, long? fromIndex, long? toIndex, IList<Beldetor.PGEO.Entities.TipoLinea> result, out long count, ConnectionString connectionString)
    {
      // Non-generic entry point for the interface, fixing TItem to TipoLinea.
      return ReadTipoLineeByFilter<Beldetor.PGEO.Entities.TipoLinea>(codice, fromIndex, toIndex, result, out count, connectionString);
    }

    /// <summary>
    /// Metodo che consente di recuperare tutti i TipoLinea presenti in base dati filtrati per i criteri passati, attraverso una paginazione e un risultato già allocato fornito dall'utente
    /// <para>SP: spc_rf_tpli</para>
    /// </summary>
    /// <param name="fromIndex">L'indice, compreso, da cui partire per il recupero dei valori dalla base dati.</param>
    /// <param name="toIndex">L'indice, compreso, al quale terminare il recupero dei valori dalla base dati.</param>
    /// <param name="result">Il risultato precedentemente allocato che il metodo andrà a popolare</params>
    /// <param name="count">L'ammontare di valori presenti nella base dati corrispondenti ai parametri passati</param>
    /// <returns>La collezione popolata partendo dal risultato fornito in base ai parametri di ricerca</returns>
    public IList<TItem> ReadTipoLineeByFilter<TItem>(
		string codice, long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : Beldetor.PGEO.Entities.TipoLinea, new()
    {

      #region Prepare the command

      OracleCommand cmd = new OracleCommand("PCK_TPLI_R_MSORACLE_GEN.SPC_RF_TPLI");
      cmd.CommandType = CommandType.StoredProcedure;
      OracleParameter param;

        // A null code leaves the parameter out, so the filter does not restrict on code; an empty
        // string is still sent as a value.
        if (codice != null)
          {
            param = new OracleParameter("PVAR_CODICE", OracleType.VarChar);
            param.Value = codice;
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

      // Total of rows matching the filter, independent of the page bounds.
      OracleParameter paramCount = new OracleParameter("PNUM_COUNT", OracleType.Number);
      paramCount.Direction = ParameterDirection.Output;
      cmd.Parameters.Add(paramCount);

      param = new OracleParameter("PCUR_CURSOR", OracleType.Cursor);
      param.Direction = ParameterDirection.Output;
      cmd.Parameters.Add(param);

      DataAccessHelper.LogDbCommand(cmd.CommandText, new string[] { "General" }, (IDbCommand)cmd, "command");

      #endregion

      #region Allocate the result if not provided

      // Rows are appended to a supplied list without clearing it.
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
            int indiceColonnaCodice = dr.GetOrdinal("TPLI_CODICE");
            int indiceColonnaDenominazioneDe = dr.GetOrdinal("TPLI_DENOMINAZIONE_DE");
            int indiceColonnaDenominazioneIt = dr.GetOrdinal("TPLI_DENOMINAZIONE_IT");
            int indiceColonnaId = dr.GetOrdinal("TPLI_ID");
            int indiceColonnaRecordVer = dr.GetOrdinal("TPLI_RECORD_VER");

            while (dr.Read())
            {
              TItem item = new TItem();
              item.Codice = dr.GetString(indiceColonnaCodice);
              item.DenominazioneDe = dr.GetString(indiceColonnaDenominazioneDe);
              item.DenominazioneIt = dr.GetString(indiceColonnaDenominazioneIt);
              item.Id = dr.GetInt64(indiceColonnaId);
              item.RecordVer = dr.GetInt32(indiceColonnaRecordVer);
            
              item.Status = EntityStatus.AlreadyPersisted;

              result.Add(item);

            }
            dr.Close();

            conn.Close();
          }

          // Must follow reader close, as the output parameter is populated only then.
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
    /// Metodo che consente di verificare l'esistenza di una entità TipoLinea sul database
    /// Si appoggia ad una funzione di base dati.
    /// <para>SP: SPC_E_TPLI</para>
    /// </summary>
    /// <param name="id">L'identificativo univoco dell'oggetto</param>
    /// <returns>Se la TipoLinea esiste o meno nella base dati</returns>
    public bool ExistsTipoLinea(long id, ConnectionString connectionString)
    {

      #region Prepare the command

      // Despite the summary, this runs as a stored procedure that returns its answer through an
      // output count, not through a return value.
      OracleCommand cmd = new OracleCommand("PCK_TPLI_R_MSORACLE_GEN.SPC_E_TPLI");
      cmd.CommandType = CommandType.StoredProcedure;
      OracleParameter param;

      param = new OracleParameter("PNUM_TPLI_ID", OracleType.Number);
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
        // Connection comes from the obsolete wrapper, which resolves to the same helper as the
        // read methods.
        using (OracleConnection conn = GetConnection(connectionString))
        {


          cmd.Connection = conn;

          ConnectionProcessorConfigurationSection.Open(conn);


          // No cursor is returned, so ExecuteNonQuery is enough to fill the output parameter.
          cmd.ExecuteNonQuery();

          conn.Close();

          // The cast assumes the provider returns Number as decimal; any count above 0 counts as
          // existing, so duplicate rows still give true.
          result = ((decimal)cmd.Parameters["PNUM_COUNT"].Value) > 0;
        }
      }
      catch (Exception ex)
      {
        // A swallowed error leaves the result false, which callers cannot tell apart from a
        // missing record.
        if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
          throw;
      }

      #endregion

      return result;
    }


    #endregion

  }
}
