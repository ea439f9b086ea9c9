namespace Beldetor.PGEO.DataAccess.ODP
{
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
    using Beldetor.Base.ExceptionHandling;
    using Beldetor.Base.Utils;

    using Beldetor.PGEO.DataAccessInterface;
    using Beldetor.PGEO.Entities;
    using Beldetor.PGEO.Transversal;

    /// <summary>
    /// DA0 utente ufficio
    /// </summary>
    public class UserDAO : IUserDAO, IDataAccess
    {
        #region IUserDAO Members

        /// <summary>
        /// Restituisce la connessione
        /// </summary>
        /// <param name="connectionString">Flag per ottenere la connessione (Internet o Intranet).</param>
        /// <returns>la connessione al database</returns>
        private OracleConnection GetConnection(ConnectionString connectionString)
        {
            // The key is the enum name plus "Oracle", so a value X reads "XOracle". An empty
            // resolved string raises a configuration exception instead of returning a connection.
            string actualConnectionString = connectionString.ToString() + "Oracle";

            string connectionStringValue = AuthConnectionString.GetConnectionString(ConfigurationManager.ConnectionStrings[actualConnectionString].ConnectionString);

            if (string.IsNullOrEmpty(connectionStringValue))
            {
                throw new BeldetorConfigurationException(string.Format("No connection string '{0}' found in .config file!", actualConnectionString));
            }

            return new OracleConnection(connectionStringValue);
        }

        /// <summary>
        /// Legge dalla sorgente un oggetto 'utente_ufficio' identificato dal suo ID.
        /// </summary>
        /// <param name="id">ID Utente ufficio.</param>
        /// <param name="connectionString">Flag per ottenere la connessione (Internet o Intranet).</param>
        /// <returns>l'oggetto trovato, <c>null</c> se non esiste.</returns>
        public UtenteUfficio ReadUtenteUfficioById(string id, ConnectionString connectionString)
        {
            return ReadUtenteUfficioById<UtenteUfficio>(id, connectionString);
        }

        /// <summary>
        /// (See <see cref="M:Beldetor.PGEO.DataAccessInterface.IUserDAO.ReadUtenteUfficioById`1(System.String,Beldetor.PGEO.Transversal.ConnectionString)"/>)
        /// </summary>
        public TItem ReadUtenteUfficioById<TItem>(string id, ConnectionString connectionString) where TItem : UtenteUfficio, new()
        {
            // Parameters are bound by position, so the ID must stay ahead of the cursor.
            OracleCommand command = new OracleCommand("PCK_USER_R_ODP_GEN.SPC_R_USER_BYID");
            command.CommandType = CommandType.StoredProcedure;

            OracleParameter parameter = new OracleParameter("PVAR_USER_ID", OracleDbType.Varchar2);
            parameter.Value = id;
            command.Parameters.Add(parameter);

            parameter = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
            parameter.Direction = ParameterDirection.Output;
            command.Parameters.Add(parameter);

            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "DataAccess" }, command, "command");

            // Stays null, the default for this class type, when the cursor returns no row.
            TItem result = default(TItem);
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
                            int indexId = reader.GetOrdinal("USER_ID");
                            int indexLastAccess = reader.GetOrdinal("USER_LAST_ACCESS");
                            int indexNominativo = reader.GetOrdinal("USER_NOMINATIVO");
                            int indexPwd = reader.GetOrdinal("USER_PWD");
                            int indexRecordVer = reader.GetOrdinal("USER_RECORD_VER");
                            int indexUffiId = reader.GetOrdinal("USER_UFFI_ID");

                            // Guards a single-row lookup, because a second row throws
                            // ResultSetExceedsExpectedSizeException. If the policy swallows that
                            // exception, the object built from the first row is still returned.
                            bool once = true;
                            while (reader.Read())
                            {
                                if (!once)
                                {
                                    throw new Beldetor.Base.DataAccess.Exceptions.ResultSetExceedsExpectedSizeException();
                                }
                                once = false;

                                result = new TItem();
                                // USER_ID and USER_NOMINATIVO are read without a null check, so a
                                // null in either column aborts the lookup.
                                result.Id = reader.GetString(indexId);
                                result.LastAccess = reader.IsDBNull(indexLastAccess) ? (DateTime?)null : reader.GetDateTime(indexLastAccess);
                                result.Nominativo = reader.GetString(indexNominativo);
                                result.Pwd = reader.IsDBNull(indexPwd) ? null : reader.GetString(indexPwd);
                                // NUMBER columns are read as decimal and cast to long. The cast
                                // truncates any fraction (12.7 becomes 12) and throws
                                // OverflowException beyond the long range.
                                result.RecordVer = (long)reader.GetDecimal(indexRecordVer);
                                result.UffiId = (long)reader.GetDecimal(indexUffiId);

                                // Marked Unchanged so a freshly loaded object is not treated as
                                // carrying edits.
                                result.Status = Beldetor.Base.Entities.EntityStatus.Unchanged;
                            }

                            reader.Close();
                            connection.Close();
                        }
                    }
                    // Not reached when a second row or a read error throws, so the scope is
                    // disposed without committing.
                    transactionScope.Complete();
                }
            }
            catch (global::System.Exception ex)
            {
                // siamo in una catch clause, l'eccezione non può essere propagata, a meno che la ratifica non ritorni true
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
                {
                    throw;
                }
            }
            // Null both when no user matches and when the policy swallowed an exception raised
            // before the first row.
            return result;
        }

        /// <summary>
		/// Legge dalla sorgente tutti i record relativi ad un oggetto 'utente_ufficio'.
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
        public IList<UtenteUfficio> ReadAllUtentiUfficio(long? fromIndex, long? toIndex, IList<UtenteUfficio> result, out long count, ConnectionString connectionString)
        {
            return ReadAllUtentiUfficio<UtenteUfficio>(fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// (See <see cref="M:Beldetor.PGEO.DataAccessInterface.IUserDAO.ReadAllUtentiUfficio`1(System.Nullable`1[System.Int64],System.Nullable`1[System.Int64],System.Collections.Generic.IList`1[T],System.Int64@,Beldetor.PGEO.Transversal.ConnectionString)"/>)
        /// </summary>
        public IList<TItem> ReadAllUtentiUfficio<TItem>(long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : UtenteUfficio, new()
        {
			// Parameter order must match the procedure: from, to, count, cursor.
			OracleCommand command = new OracleCommand("PCK_USER_R_ODP_GEN.SPC_R_USER");
            command.CommandType = CommandType.StoredProcedure;

			OracleParameter parameter = new OracleParameter("PNUM_FROM_INDEX", OracleDbType.Decimal);

			// An omitted index leaves the parameter without a value. Per the contract above, a
			// missing toIndex means up to the end of the result set.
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

            // Total of all users available, independent of the page bounds.
            OracleParameter countParameter = new OracleParameter("PNUM_COUNT", OracleDbType.Decimal);
            countParameter.Direction = ParameterDirection.Output;
            command.Parameters.Add(countParameter);

            parameter = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
            parameter.Direction = ParameterDirection.Output;
            command.Parameters.Add(parameter);

			DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "DataAccess" }, command, "command");

            // Rows are appended to a caller's list, and nothing already in it is removed.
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
                            // Column ordinals are resolved once, so a column missing from the
                            // cursor throws before the first row.
                            int indexId = reader.GetOrdinal("USER_ID");
							int indexLastAccess = reader.GetOrdinal("USER_LAST_ACCESS");
                            int indexNominativo = reader.GetOrdinal("USER_NOMINATIVO");
                            int indexPwd = reader.GetOrdinal("USER_PWD");
                            int indexRecordVer = reader.GetOrdinal("USER_RECORD_VER");
                            int indexUffiId = reader.GetOrdinal("USER_UFFI_ID");

                            while (reader.Read())
                            {
								TItem item = new TItem();
                                item.Id = reader.GetString(indexId);
                                item.LastAccess = reader.IsDBNull(indexLastAccess) ? (DateTime?)null : reader.GetDateTime(indexLastAccess);
                                item.Nominativo = reader.GetString(indexNominativo);
                                item.Pwd = reader.IsDBNull(indexPwd) ? null : reader.GetString(indexPwd);
                                // Same truncating decimal-to-long cast as in the lookup by ID.
                                item.RecordVer = (long)reader.GetDecimal(indexRecordVer);
                                item.UffiId = (long)reader.GetDecimal(indexUffiId);

                                item.Status = Beldetor.Base.Entities.EntityStatus.Unchanged;
                                result.Add(item);
                            }

                            reader.Close();
                            connection.Close();
                        }

						// Read once the reader is closed. A null count throws inside the try and
						// is handled by the policy.
						actualCount = (long)((OracleDecimal)countParameter.Value).Value;
                    }
                    transactionScope.Complete();
                }
            }
            catch (global::System.Exception ex)
            {
                // siamo in una catch clause, l'eccezione non può essere propagata, a meno che la ratifica non ritorni true
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
                {
                    // Rethrown only when the policy says so. Otherwise the partly filled list is
                    // returned, and count keeps 0 unless it was read before the failure.
                    throw;
                }
                else
                {
                    // Se siamo qui non deve essere rilanciata l'eccezione e la funzione di default deve inghiottire l'eccezione senza restituire nulla
                }
            }
            // Assigned on every path that returns, including after a swallowed exception.
            count = actualCount;
            return result;
        }


        /// <summary>
		/// Legge dalla sorgente tutti i record relativi ad un oggetto 'utente_ufficio'.
		/// </summary>
        /// <param name="nominativo">Filtro sul cognome</param>
        /// <param name="ufficio">Filtro sull'ufficio</param>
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
        public IList<UtenteUfficio> ReadUtentiUfficioByFilter(string nominativo, long ufficio, long? fromIndex, long? toIndex, IList<UtenteUfficio> result, out long count, ConnectionString connectionString)
        {
            return ReadUtentiUfficioByFilter<UtenteUfficio>(nominativo, ufficio, fromIndex, toIndex, result, out count, connectionString);
        }

        /// <summary>
        /// (See <see cref="M:Beldetor.PGEO.DataAccessInterface.IUserDAO.ReadUtentiUfficioByFilter`1(System.String,System.Int64,System.Nullable`1[System.Int64],System.Nullable`1[System.Int64],System.Collections.Generic.IList`1[T],System.Int64@,Beldetor.PGEO.Transversal.ConnectionString)"/>)
        /// </summary>
        public IList<TItem> ReadUtentiUfficioByFilter<TItem>(string nominativo, long ufficio, long? fromIndex, long? toIndex, IList<TItem> result, out long count, ConnectionString connectionString) where TItem : UtenteUfficio, new()
        {
            // Bound by position in this order: name filter, office ID, from, to, count, cursor.
            OracleCommand command = new OracleCommand("PCK_USER_R_ODP_GEN.SPC_RF_USER");
            command.CommandType = CommandType.StoredProcedure;

            OracleParameter parameter = new OracleParameter("PVAR_NOMINAT", OracleDbType.Varchar2);
            // The name filter is sent as given, with no trimming or escaping here.
            parameter.Value = nominativo;
            command.Parameters.Add(parameter);

            parameter = new OracleParameter("PVAR_UFFI_ID", OracleDbType.Decimal);
            // The office ID is a non-nullable long, so this filter is always bound with a value,
            // unlike the page bounds.
            parameter.Value = ufficio;
            command.Parameters.Add(parameter);

            parameter = new OracleParameter("PNUM_FROM_INDEX", OracleDbType.Decimal);

            // Page bounds are optional, and an omitted one is sent without a value.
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

            // Total of users matching both filters, not only the returned page.
            OracleParameter countParameter = new OracleParameter("PNUM_COUNT", OracleDbType.Decimal);
            countParameter.Direction = ParameterDirection.Output;
            command.Parameters.Add(countParameter);

            parameter = new OracleParameter("PCUR_CURSOR", OracleDbType.RefCursor);
            parameter.Direction = ParameterDirection.Output;
            command.Parameters.Add(parameter);

            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "DataAccess" }, command, "command");

            // The caller's list is extended in place and returned.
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
                            int indexId = reader.GetOrdinal("USER_ID");
                            int indexLastAccess = reader.GetOrdinal("USER_LAST_ACCESS");
                            int indexNominativo = reader.GetOrdinal("USER_NOMINATIVO");
                            int indexPwd = reader.GetOrdinal("USER_PWD");
                            int indexRecordVer = reader.GetOrdinal("USER_RECORD_VER");
                            int indexUffiId = reader.GetOrdinal("USER_UFFI_ID");

                            while (reader.Read())
                            {
                                TItem item = new TItem();
                                item.Id = reader.GetString(indexId);
                                item.LastAccess = reader.IsDBNull(indexLastAccess) ? (DateTime?)null : reader.GetDateTime(indexLastAccess);
                                item.Nominativo = reader.GetString(indexNominativo);
                                item.Pwd = reader.IsDBNull(indexPwd) ? null : reader.GetString(indexPwd);
                                // RecordVer and UffiId are truncated to whole numbers by the cast
                                // to long.
                                item.RecordVer = (long)reader.GetDecimal(indexRecordVer);
                                item.UffiId = (long)reader.GetDecimal(indexUffiId);

                                item.Status = Beldetor.Base.Entities.EntityStatus.Unchanged;
                                result.Add(item);
                            }

                            reader.Close();
                            connection.Close();
                        }

                        // A null count makes OracleDecimal.Value throw. If the policy swallows
                        // that exception, the rows already added stay in the list.
                        actualCount = (long)((OracleDecimal)countParameter.Value).Value;
                    }
                    // Completed only after the count was read, so no failure leaves the scope
                    // committed.
                    transactionScope.Complete();
                }
            }
            catch (global::System.Exception ex)
            {
                // siamo in una catch clause, l'eccezione non può essere propagata, a meno che la ratifica non ritorni true
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
                {
                    throw;
                }
                else
                {
                    // Se siamo qui non deve essere rilanciata l'eccezione e la funzione di default deve inghiottire l'eccezione senza restituire nulla
                }
            }
            // Count is 0 when the failure came before the output was read.
            count = actualCount;
            return result;
        }

        /// <summary>
        /// Verifica se esiste nella sorgente un oggetto 'utente_ufficio'.
        /// </summary>
        /// <param name="id">ID Utente ufficio.</param>
        /// <param name="connectionString">Flag per ottenere la connessione (Internet o Intranet).</param>
        /// <returns>il valore <c>true</c> se esiste l'utente ufficio.</returns>
        public bool ExistsUtenteUfficio(string id, ConnectionString connectionString)
        {
            // The existence check uses an output count rather than a cursor, so no reader is
            // opened.
            OracleCommand command = new OracleCommand("PCK_USER_W_ODP_GEN.SPC_E_USER");
            command.CommandType = CommandType.StoredProcedure;

            // Named PNUM but bound as Varchar2 to match the string ID. Only position matters while
            // BindByName is off.
            OracleParameter parameter = new OracleParameter("PNUM_USER_ID", OracleDbType.Varchar2);
            parameter.Value = id;
            command.Parameters.Add(parameter);

            parameter = new OracleParameter("PNUM_COUNT", OracleDbType.Decimal);
            parameter.Direction = ParameterDirection.Output;
            command.Parameters.Add(parameter);

            DataAccessHelper.LogDbCommand(command.CommandText, new string[] { "DataAccess" }, command, "command");

            bool actualResult = false;
            try
            {
                using (TransactionScope transactionScope = TransactionScopeFactory.Create())
                {
                    using (OracleConnection connection = GetConnection(connectionString))
                    {
                        command.Connection = connection;
                        ConnectionProcessorConfigurationSection.Open(connection);

                        // Output parameter values are filled in when ExecuteNonQuery returns, so
                        // closing the connection next does not lose the count.
                        command.ExecuteNonQuery();

                        connection.Close();

                        // Any count above zero means the user is present, so 2 matching rows still
                        // give true. A null count throws and is handled by the policy.
                        actualResult = ((OracleDecimal)command.Parameters["PNUM_COUNT"].Value).Value > 0;
                    }
                    transactionScope.Complete();
                }
            }
            catch (global::System.Exception ex)
            {
                // siamo in una catch clause, l'eccezione non può essere propagata, a meno che la ratifica non ritorni true
                if (BeldetorExceptionPolicy.HandleException(ex, "DataAccess"))
                {
                    throw;
                }
                else
                {
                    // Se siamo qui non deve essere rilanciata l'eccezione e la funzione di default deve inghiottire l'eccezione senza restituire nulla
                }
            }
            // False both when the user is absent and when an exception was swallowed, so callers
            // cannot tell the two cases apart.
            return actualResult;
        }
        #endregion
    }
}
