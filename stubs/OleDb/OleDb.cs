// Stand-in for System.Data.OleDb with the MS Access (Jet) provider, which cannot run here: the classes the
// MSAccess DAOs call, carrying out their Jet SQL on the SQLite file named by "Data Source" (Mono.Data.Sqlite).
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbException : DbException
    {
        internal OleDbException(string message, Exception inner) : base(message, inner) { }
    }

    public sealed class OleDbConnection : IDbConnection
    {
        internal SqliteConnection Inner;
        public OleDbConnection(string connectionString) { ConnectionString = connectionString; }
        public string ConnectionString { get; set; }
        public string DataSource
        {
            get { var m = Regex.Match(ConnectionString ?? "", @"Data Source\s*=\s*([^;]*)", RegexOptions.IgnoreCase); return m.Success ? m.Groups[1].Value.Trim() : ""; }
        }
        public int ConnectionTimeout => 15;
        public string Database => "";
        public ConnectionState State => Inner == null ? ConnectionState.Closed : ConnectionState.Open;
        public void Open()
        {
            if (Inner != null) throw new InvalidOperationException("The connection is already open.");
            var c = new SqliteConnection("Data Source=" + DataSource.Replace('\\', '/') + ";FailIfMissing=True;Enlist=N");
            try { c.Open(); }
            catch (SqliteException e) { c.Dispose(); throw new OleDbException("Could not find or open the database '" + DataSource + "': " + e.Message, e); }
            Inner = c;
        }
        public void Close() { Inner?.Dispose(); Inner = null; }
        public void Dispose() => Close();
        public OleDbCommand CreateCommand() => new OleDbCommand { Connection = this };
        IDbCommand IDbConnection.CreateCommand() => CreateCommand();
        /// <summary>
        /// Hands back the SQLite transaction itself, not an OleDbTransaction as System.Data.OleDb
        /// does.
        /// </summary>
        IDbTransaction IDbConnection.BeginTransaction() => Inner.BeginTransaction();
        IDbTransaction IDbConnection.BeginTransaction(IsolationLevel il) => Inner.BeginTransaction(il);
        void IDbConnection.ChangeDatabase(string databaseName) => throw new NotSupportedException();
    }

    public sealed class OleDbParameter : IDbDataParameter
    {
        public OleDbParameter() { }
        public OleDbParameter(string name, OleDbType dataType) { ParameterName = name; OleDbType = dataType; }
        /// <summary>
        /// Only Boolean or Variant is set here, while System.Data.OleDb infers the OleDbType from
        /// the value's type, such as Integer for an int.
        /// </summary>
        public OleDbParameter(string name, object value) { ParameterName = name; Value = value; OleDbType = value is bool ? OleDbType.Boolean : OleDbType.Variant; }
        public OleDbType OleDbType { get; set; }
        public object Value { get; set; }
        public string ParameterName { get; set; }
        public DbType DbType { get; set; } = DbType.Object;
        public ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public bool IsNullable => true;
        public string SourceColumn { get; set; }
        public DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public byte Precision { get; set; }
        public byte Scale { get; set; }
        public int Size { get; set; }

        // Jet stores a true Yes/No value as -1.
        internal object JetValue => Value == null || Value is DBNull ? DBNull.Value
            : OleDbType == OleDbType.Boolean || Value is bool ? (Convert.ToBoolean(Value) ? -1 : 0) : Value;
    }

    public sealed class OleDbParameterCollection : List<OleDbParameter>, IDataParameterCollection
    {
        public OleDbParameter AddWithValue(string parameterName, object value)
        {
            var p = new OleDbParameter(parameterName, value);
            Add(p);
            return p;
        }
        object IDataParameterCollection.this[string name] { get => this[IndexOf(name)]; set => this[IndexOf(name)] = (OleDbParameter)value; }
        public bool Contains(string name) => IndexOf(name) >= 0;
        public int IndexOf(string name) => FindIndex(p => string.Equals(p.ParameterName, name, StringComparison.OrdinalIgnoreCase));
        public void RemoveAt(string name) => RemoveAt(IndexOf(name));
    }

    public sealed class OleDbCommand : IDbCommand
    {
        public OleDbCommand() { }
        public OleDbCommand(string commandText) { CommandText = commandText; }
        public string CommandText { get; set; }
        /// <summary>
        /// Run ignores CommandType and CommandTimeout and always sends CommandText as translated
        /// SQL, while System.Data.OleDb would call a stored query for StoredProcedure and stop
        /// after the timeout.
        /// </summary>
        public int CommandTimeout { get; set; } = 30;
        public CommandType CommandType { get; set; } = CommandType.Text;
        public OleDbConnection Connection { get; set; }
        public OleDbParameterCollection Parameters { get; } = new OleDbParameterCollection();
        public UpdateRowSource UpdatedRowSource { get; set; }
        IDbConnection IDbCommand.Connection { get => Connection; set => Connection = (OleDbConnection)value; }
        IDataParameterCollection IDbCommand.Parameters => Parameters;
        /// <summary>
        /// Run never reads this, so commands run on the open SQLite connection whatever it holds,
        /// while System.Data.OleDb throws if a pending transaction is not set here.
        /// </summary>
        IDbTransaction IDbCommand.Transaction { get; set; }
        /// <summary>
        /// Both do nothing here, unlike System.Data.OleDb, which passes the cancel or prepare
        /// request to the provider.
        /// </summary>
        public void Cancel() { }
        public void Prepare() { }
        public void Dispose() { }
        public OleDbParameter CreateParameter() => new OleDbParameter();
        IDbDataParameter IDbCommand.CreateParameter() => CreateParameter();

        public int ExecuteNonQuery() => Run(c => c.ExecuteNonQuery());
        public object ExecuteScalar() => Run(c => c.ExecuteScalar());
        public OleDbDataReader ExecuteReader() => Run(c => new OleDbDataReader(c.ExecuteReader()));
        public OleDbDataReader ExecuteReader(CommandBehavior behavior) => Run(c => new OleDbDataReader(c.ExecuteReader(behavior)));
        /// <summary>
        /// This interface path returns the SqliteDataReader itself, so its errors stay
        /// SqliteException, while System.Data.OleDb returns an OleDbDataReader.
        /// </summary>
        IDataReader IDbCommand.ExecuteReader() => ExecuteReader().Inner;
        IDataReader IDbCommand.ExecuteReader(CommandBehavior behavior) => ExecuteReader(behavior).Inner;

        T Run<T>(Func<SqliteCommand, T> execute)
        {
            if (Connection == null || Connection.Inner == null) throw new InvalidOperationException("ExecuteReader requires an open and available Connection.");
            var names = new List<string>();
            var command = new SqliteCommand(Translate(CommandText, names), Connection.Inner);
            if (names.Count > Parameters.Count) throw new OleDbException("No value given for one or more required parameters.", null);
            for (int i = 0; i < names.Count; i++) command.Parameters.Add(new SqliteParameter("@p" + (i + 1), Parameters[i].JetValue));
            try { return execute(command); }
            catch (SqliteException e) { throw new OleDbException(e.Message, e); }
        }

        // Jet SQL to SQLite: placeholders (each ? and each distinct @name, in order of first appearance) become @p1..@pn,
        // @@IDENTITY, & concatenation, UCase, DELETE *, TOP n (moved to a LIMIT at the end of its SELECT).
        internal static string Translate(string sql, List<string> names)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < sql.Length; i++)
            {
                char ch = sql[i];
                if (ch == '\'' || ch == '"')
                {
                    int end = sql.IndexOf(ch, i + 1);
                    while (end >= 0 && end + 1 < sql.Length && sql[end + 1] == ch) end = sql.IndexOf(ch, end + 2);
                    if (end < 0) end = sql.Length - 1;
                    sb.Append(sql, i, end - i + 1);
                    i = end;
                }
                else if (ch == '?') { names.Add("?"); sb.Append("@p").Append(names.Count); }
                else if (ch == '&') sb.Append("||");
                else if (ch == '@' && string.Compare(sql, i, "@@IDENTITY", 0, 10, StringComparison.OrdinalIgnoreCase) == 0) { sb.Append("last_insert_rowid()"); i += 9; }
                else if (ch == '@')
                {
                    var m = Regex.Match(sql.Substring(i), @"^@[\w.]+");
                    string name = m.Value.ToUpperInvariant();
                    int n = names.IndexOf(name);
                    if (n < 0) { names.Add(name); n = names.Count - 1; }
                    sb.Append("@p").Append(n + 1);
                    i += m.Length - 1;
                }
                else sb.Append(ch);
            }
            string s = Regex.Replace(sb.ToString(), @"\bUCase\s*\(", "UPPER(", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"\bDELETE\s+\*\s+FROM\b", "DELETE FROM", RegexOptions.IgnoreCase);
            Match top;
            while ((top = Regex.Match(s, @"\bSELECT\s+TOP\s+(\d+)\s", RegexOptions.IgnoreCase | RegexOptions.RightToLeft)).Success)
            {
                int depth = 0, at = top.Index + top.Length;
                for (; at < s.Length; at++)
                {
                    if (s[at] == '(') depth++;
                    else if (s[at] == ')' && --depth < 0) break;
                    else if (s[at] == ';' && depth == 0) break;
                    else if (s[at] == '\'' && (at = s.IndexOf('\'', at + 1)) < 0) at = s.Length - 1;
                }
                s = s.Substring(0, at).TrimEnd() + " LIMIT " + top.Groups[1].Value + " " + s.Substring(at);
                s = s.Remove(top.Index, top.Length).Insert(top.Index, "SELECT ");
            }
            return s;
        }
    }

    /// <summary>
    /// This implements only IDisposable, not IDataReader as the System.Data.OleDb class does, and
    /// only Read turns SQLite errors into OleDbException.
    /// </summary>
    public sealed class OleDbDataReader : IDisposable
    {
        internal readonly SqliteDataReader Inner;
        internal OleDbDataReader(SqliteDataReader inner) { Inner = inner; }
        T Get<T>(Func<T> get) { try { return get(); } catch (SqliteException e) { throw new OleDbException(e.Message, e); } }
        public bool Read() => Get(() => Inner.Read());
        public int GetOrdinal(string name) => Inner.GetOrdinal(name);
        public bool IsDBNull(int i) => Inner.IsDBNull(i);
        /// <summary>
        /// The typed getters convert whatever SQLite stored using Convert and the invariant
        /// culture, while the System.Data.OleDb reader throws InvalidCastException when the
        /// column's type differs.
        /// </summary>
        public string GetString(int i) => Convert.ToString(Inner.GetValue(i), CultureInfo.InvariantCulture);
        public int GetInt32(int i) => Convert.ToInt32(Inner.GetValue(i), CultureInfo.InvariantCulture);
        public byte GetByte(int i) => Convert.ToByte(Inner.GetValue(i), CultureInfo.InvariantCulture);
        public bool GetBoolean(int i) => Convert.ToInt64(Inner.GetValue(i), CultureInfo.InvariantCulture) != 0;
        public double GetDouble(int i) => Convert.ToDouble(Inner.GetValue(i), CultureInfo.InvariantCulture);
        public DateTime GetDateTime(int i) => Convert.ToDateTime(Inner.GetValue(i), CultureInfo.InvariantCulture);
        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferOffset, int length)
        {
            var data = (byte[])Inner.GetValue(i);
            if (buffer == null) return data.Length;
            int n = (int)Math.Max(0, Math.Min(length, data.Length - fieldOffset));
            Array.Copy(data, fieldOffset, buffer, bufferOffset, n);
            return n;
        }
        public void Close() => Inner.Close();
        public void Dispose() => Inner.Dispose();
    }
}
