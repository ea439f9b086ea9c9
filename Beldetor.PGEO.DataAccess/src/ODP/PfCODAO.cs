namespace Beldetor.PGEO.DataAccess.ODP
{
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.Transactions;

    using Oracle.DataAccess.Client;
    using Oracle.DataAccess.Types;

    using Beldetor.Base.Configuration.Exceptions;
    using Beldetor.Base.DataAccess;
    using Beldetor.Base.DataAccess.Configuration;
    using Beldetor.Base.ExceptionHandling;
    using Beldetor.Base.Utils;

    using Beldetor.PGEO.DataAccessInterface;
    using Beldetor.PGEO.Entities;
    using Beldetor.PGEO.Transversal;

    /// <summary>
    /// Data Access Object per l'accesso ai dati di un 'slft_punti_fiduciali'.
    /// </summary>
    public class PfCODAO : IPfCODAO
    {
        #region IPfCODAO Members

        /// <summary>
        /// The configuration key is the enum name followed by "Oracle", so a value named X reads
        /// the entry "XOracle". An empty resolved string stops here with a configuration exception.
        /// </summary>
        private OracleConnection GetConnection(ConnectionString connectionString)
        {
            string actualConnectionString = connectionString.ToString() + "Oracle";

            string connectionStringValue = AuthConnectionString.GetConnectionString(ConfigurationManager.ConnectionStrings[actualConnectionString].ConnectionString);

            if (string.IsNullOrEmpty(connectionStringValue))
            {
                throw new BeldetorConfigurationException(string.Format("No connection string '{0}' found in .config file!", actualConnectionString));
            }

            return new OracleConnection(connectionStringValue);
        }
        /// <summary>
		/// Legge dalla sorgente tutti i record relativi ad un oggetto 'slft_punti_fiduciali'.
		/// </summary>
		/// <param name="fromIndex">L'indice iniziale del resultset da restituire.</param>
		/// <param name="toIndex">
		/// L'indice finale del resultset da restituire, se omesso vengono restituiti tutti i record
		/// da fromIndex a fine resultset.
		/// </param>
        /// <param name="result">
        /// La lista da popolare con i record restituiti dalla sorgente; se omessa o specificata null
        /// verra' creata una nuova lista.
        /// </param>
        /// <param name="count">
        /// Il numero totale di record disponibili in sorgente per la query corrente.
        /// Verra' assegnato anche in caso di eccezione.
        /// </param>
        /// <param name="connectionString">Flag per ottenere la connessione (Internet o Intranet).</param>
		/// <returns>il parametro <c>result</c> con i risultati della query estratti dalla sorgente.</returns>
        public IList<SlftePuntiFiduciali> ReadAllSlftePuntiFiduciali(long? fromIndex, long? toIndex, IList<SlftePuntiFiduciali> result, out long count, ConnectionString connectionString)
        {
            return ReadAllSlftePuntiFiduciali<SlftePuntiFiduciali>(fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// (See <see cref="M:Beldetor.PGEO.DataAccessInterface.IPfCODAO.ReadAllSlftePuntiFiduciali`1(System.Nullable`1[System.Int64],System.Nullable`1[System.Int64],System.Collections.Generic.IList`1[T],System.Int64@,Beldetor.PGEO.Transversal.ConnectionString)"/>)
        /// </summary>
        public IList<TItem> ReadAllSlftePuntiFiduciali<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : SlftePuntiFiduciali, new()
        {
			// ODP.NET binds parameters by position unless BindByName is set, so they must be added
			// in the procedure's order: from, to, count, cursor.
			OracleCommand command = new OracleCommand("PCK_PFCO_R_ODP_GEN.SPC_R_PFCO");
            command.CommandType = CommandType.StoredProcedure;

			// Left without a value when fromIndex is omitted, so the procedure receives no lower
			// bound.
			OracleParameter parameter = new OracleParameter("PNUM_FROM_INDEX", OracleDbType.Decimal);

			if (fromIndex.HasValue)
			{
				parameter.Value = fromIndex.Value;
			}

			command.Parameters.Add(parameter);

            parameter = new OracleParameter("PNUM_TO_INDEX", OracleDbType.Decimal);

            if (toIndex.HasValue)
            {
                parameter.Value = toIndex.Value;
            }

            command.Parameters.Add(parameter);

            // Receives the total number of matching records, not the size of the returned page.
            OracleParameter countParameter = new OracleParameter("PNUM_COUNT", OracleDbType.Decimal);
            countParameter.Direction = ParameterDirection.Output;
            command.Parameters.Add(countParameter);

            parameter = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
            parameter.Direction = ParameterDirection.Output;
            command.Parameters.Add(parameter);

			// Logged before any connection is opened, so the call is recorded even when opening
			// fails.
			DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "DataAccess" }, command, "command");

            // A list passed in is appended to and never cleared, so items already in it stay ahead
            // of the new rows.
            if (result == null)
            {
                result = new List<TItem>();
            }

            long actualCount = 0;
            try
            {
                using (TransactionScope transactionScope = TransactionScopeFactory.Create())
                {
                    using (OracleConnection connection = GetConnection(connectionString))
                    {
                        command.Connection = connection;
                        ConnectionProcessorConfigurationSection.Open(connection);

                        using (OracleDataReader reader = command.ExecuteReader())
                        {
                            // Ordinals are resolved once per cursor. A renamed or dropped column
                            // throws IndexOutOfRangeException before any row is read.
                            int indexATTENDIBILITA = reader.GetOrdinal("ATTENDIBILITA");
							int indexCOD_CC = reader.GetOrdinal("COD_CC");
							int indexCOORD_E = reader.GetOrdinal("COORD_E");
							int indexCOORD_N = reader.GetOrdinal("COORD_N");
							int indexNOME_ITA = reader.GetOrdinal("NOME_ITA");
							int indexNUMERO = reader.GetOrdinal("NUMERO");
							int indexQUOTA_PF = reader.GetOrdinal("QUOTA_PF");

                            while (reader.Read())
                            {
								TItem item = new TItem();
                                item.Attendibilita = reader.IsDBNull(indexATTENDIBILITA) ? (byte?)null : reader.GetByte(indexATTENDIBILITA);
								// COD_CC and NUMERO are read without a null check, so a null in
								// either column aborts the read.
								item.CodCc = reader.GetString(indexCOD_CC);
								item.CoordE = reader.IsDBNull(indexCOORD_E) ? (decimal?)null : reader.GetOracleDecimal(indexCOORD_E).Value;
								item.CoordN = reader.IsDBNull(indexCOORD_N) ? (decimal?)null : reader.GetOracleDecimal(indexCOORD_N).Value;
								item.NomeIta = reader.IsDBNull(indexNOME_ITA) ? null : reader.GetString(indexNOME_ITA);
								item.Numero = reader.GetOracleDecimal(indexNUMERO).Value;
								item.QuotaPf = reader.IsDBNull(indexQUOTA_PF) ? (decimal?)null : reader.GetOracleDecimal(indexQUOTA_PF).Value;

                                item.Status = Beldetor.Base.Entities.EntityStatus.Unchanged;
                                result.Add(item);
                            }

                            reader.Close();
                            connection.Close();
                        }

						// Read after the cursor is consumed. A null count makes
						// OracleDecimal.Value throw, and that goes through the exception policy
						// like any other failure.
						actualCount = (long)((OracleDecimal)countParameter.Value).Value;
                    }
                    // Reached only after every row and the count were read. Any exception skips
                    // it, so the scope does not commit.
                    transactionScope.Complete();
                }
            }
            catch (global::System.Exception ex)
            {
                // siamo in una catch clause, l'eccezione non può essere propagata, a meno che la ratifica non ritorni true
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
                {
                    // Rethrown only when the policy asks for it. Otherwise the method returns the
                    // rows added so far, with count 0 if the failure came before the count was
                    // read.
                    throw;
                }
                else
                {
                    // Se siamo qui non deve essere rilanciata l'eccezione e la funzione di default deve inghiottire l'eccezione senza restituire nulla
                }
            }
            // Count is assigned on every path that returns, including after a swallowed exception.
            count = actualCount;
            return result;
        }
        #endregion
    }
}
