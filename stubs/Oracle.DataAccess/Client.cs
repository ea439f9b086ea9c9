// Stand-in for ODP.NET's Oracle.DataAccess.Client: connection, command, parameters and data reader over the
// procedure engine (Engine.cs); "Data Source" names the SQLite file, {0} standing for the startup folder.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using Oracle.DataAccess.Types;

namespace Oracle.DataAccess.Client
{
    /// <summary>
    /// Only part of ODP.NET's OracleDbType is here, and members such as NVarchar2, Raw or XmlType
    /// are absent.
    /// </summary>
    public enum OracleDbType { Blob, Byte, Char, Clob, Date, Decimal, Double, Int16, Int32, Int64, Long, RefCursor, Single, TimeStamp, Varchar2 }

    public sealed class OracleConnection : IDbConnection
    {
        internal SqliteConnection Inner;
        public OracleConnection(string connectionString) { ConnectionString = connectionString; }
        public string ConnectionString { get; set; }
        public string DataSource
        {
            get
            {
                var m = Regex.Match(ConnectionString ?? "", @"Data Source\s*=\s*([^;]*)", RegexOptions.IgnoreCase);
                return m.Groups[1].Value.Trim().Replace("{0}", AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\'));
            }
        }
        public int ConnectionTimeout => 15;
        public string Database => "";
        public ConnectionState State => Inner == null ? ConnectionState.Closed : ConnectionState.Open;
        public void Open()
        {
            if (Inner != null) throw new InvalidOperationException("Connection is already open");
            var c = new SqliteConnection("Data Source=" + DataSource.Replace('\\', '/') + ";FailIfMissing=True;Enlist=N");
            try
            {
                c.Open();
                using (var pragma = new SqliteCommand("PRAGMA foreign_keys = ON", c)) pragma.ExecuteNonQuery();
            }
            catch (SqliteException e) { c.Dispose(); throw new OracleException(12154, "ORA-12154: TNS:could not resolve the connect identifier specified (" + e.Message + ")"); }
            Inner = c;
        }
        public void Close() { Inner?.Dispose(); Inner = null; }
        public void Dispose() => Close();
        public OracleCommand CreateCommand() => new OracleCommand { Connection = this };
        IDbCommand IDbConnection.CreateCommand() => CreateCommand();
        IDbTransaction IDbConnection.BeginTransaction() => Inner.BeginTransaction();
        IDbTransaction IDbConnection.BeginTransaction(IsolationLevel il) => Inner.BeginTransaction(il);
        void IDbConnection.ChangeDatabase(string databaseName) => throw new NotSupportedException();
    }

    public sealed class OracleParameter : IDbDataParameter
    {
        public OracleParameter() { }
        public OracleParameter(string parameterName, OracleDbType type) { ParameterName = parameterName; OracleDbType = type; }
        public OracleDbType OracleDbType { get; set; }
        public object Value { get; set; }
        public string ParameterName { get; set; }
        public ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public int Size { get; set; }
        public DbType DbType { get; set; } = DbType.Object;
        public bool IsNullable => true;
        public string SourceColumn { get; set; }
        public DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public byte Precision { get; set; }
        public byte Scale { get; set; }
    }

    public sealed class OracleParameterCollection : List<OracleParameter>, IDataParameterCollection
    {
        public OracleParameter this[string name]
        {
            get { int i = IndexOf(name); if (i < 0) throw new IndexOutOfRangeException(name); return this[i]; }
            set { this[IndexOf(name)] = value; }
        }
        object IDataParameterCollection.this[string name] { get => this[name]; set => this[name] = (OracleParameter)value; }
        public bool Contains(string name) => IndexOf(name) >= 0;
        public int IndexOf(string name) => FindIndex(p => string.Equals(p.ParameterName, name, StringComparison.OrdinalIgnoreCase));
        public void RemoveAt(string name) => RemoveAt(IndexOf(name));
    }

    public sealed class OracleCommand : IDbCommand
    {
        public OracleCommand() { }
        public OracleCommand(string commandText) { CommandText = commandText; }
        public string CommandText { get; set; }
        public CommandType CommandType { get; set; } = CommandType.Text;
        public OracleConnection Connection { get; set; }
        public OracleParameterCollection Parameters { get; } = new OracleParameterCollection();
        public int CommandTimeout { get; set; }
        public UpdateRowSource UpdatedRowSource { get; set; }
        IDbConnection IDbCommand.Connection { get => Connection; set => Connection = (OracleConnection)value; }
        IDataParameterCollection IDbCommand.Parameters => Parameters;
        IDbTransaction IDbCommand.Transaction { get; set; }
        public void Cancel() { }
        public void Prepare() { }
        public void Dispose() { }
        public OracleParameter CreateParameter() => new OracleParameter();
        IDbDataParameter IDbCommand.CreateParameter() => CreateParameter();

        public int ExecuteNonQuery() { Execute(); return -1; }
        public object ExecuteScalar() { var r = Execute(); return r.Read() ? r.GetValue(0) : null; }
        public OracleDataReader ExecuteReader() => Execute();
        /// <summary>
        /// The CommandBehavior is ignored here, so CloseConnection or SingleRow change nothing,
        /// unlike ODP.NET.
        /// </summary>
        public OracleDataReader ExecuteReader(CommandBehavior behavior) => Execute();
        IDataReader IDbCommand.ExecuteReader() => Execute();
        IDataReader IDbCommand.ExecuteReader(CommandBehavior behavior) => Execute();

        OracleDataReader Execute()
        {
            if (Connection == null || Connection.Inner == null) throw new InvalidOperationException("Connection must be open for this operation");
            // Plain SQL text is refused with ORA-00900 unless it is ALTER SESSION, which returns
            // an empty reader without effect, while ODP.NET would send any statement to the
            // server.
            if (CommandType != CommandType.StoredProcedure)
            {
                if (Regex.IsMatch(CommandText ?? "", @"^\s*ALTER\s+SESSION\s", RegexOptions.IgnoreCase)) return new OracleDataReader(null, null);
                throw new OracleException(900, "ORA-00900: invalid SQL statement");
            }
            return Engine.Call(CommandText, Parameters, Connection.Inner);
        }
    }

    public sealed class OracleDataReader : IDataReader
    {
        readonly string[] names;
        readonly List<object[]> rows;
        int row = -1;
        internal OracleDataReader(string[] names, List<object[]> rows) { this.names = names ?? new string[0]; this.rows = rows ?? new List<object[]>(); }
        public bool Read() => ++row < rows.Count;
        public int FieldCount => names.Length;
        public int GetOrdinal(string name)
        {
            int i = Array.FindIndex(names, n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
            if (i < 0) throw new IndexOutOfRangeException("Unable to find specified column in result set: " + name);
            return i;
        }
        public string GetName(int i) => names[i];
        public object GetValue(int i) => rows[row][i];
        public bool IsDBNull(int i) => GetValue(i) == null || GetValue(i) is DBNull;
        public object this[int i] => GetValue(i);
        public object this[string name] => GetValue(GetOrdinal(name));
        static IFormatProvider Inv => CultureInfo.InvariantCulture;
        /// <summary>
        /// Each typed getter converts the stored value using Convert and the invariant culture,
        /// while ODP.NET throws InvalidCastException for a column of another type.
        /// </summary>
        public string GetString(int i) => Convert.ToString(GetValue(i), Inv);
        public byte GetByte(int i) => Convert.ToByte(GetValue(i), Inv);
        public short GetInt16(int i) => Convert.ToInt16(GetValue(i), Inv);
        public int GetInt32(int i) => Convert.ToInt32(GetValue(i), Inv);
        public long GetInt64(int i) => Convert.ToInt64(GetValue(i), Inv);
        public decimal GetDecimal(int i) => Convert.ToDecimal(GetValue(i), Inv);
        public double GetDouble(int i) => Convert.ToDouble(GetValue(i), Inv);
        public float GetFloat(int i) => Convert.ToSingle(GetValue(i), Inv);
        public bool GetBoolean(int i) => Convert.ToDecimal(GetValue(i), Inv) != 0;
        public DateTime GetDateTime(int i) => Convert.ToDateTime(GetValue(i), Inv);
        public OracleDecimal GetOracleDecimal(int i) => IsDBNull(i) ? OracleDecimal.Null : new OracleDecimal(GetDecimal(i));
        public OracleBlob GetOracleBlob(int i) => new OracleBlob(IsDBNull(i) ? null : (byte[])GetValue(i));
        public void Close() { row = rows.Count; }
        public void Dispose() => Close();
        /// <summary>
        /// This is true once Read has passed the last row, not only after Close as in ODP.NET, and
        /// because the rows are held in memory, Close releases nothing on the server.
        /// </summary>
        public bool IsClosed => row >= rows.Count;
        public int Depth => 0;
        public int RecordsAffected => -1;
        public bool NextResult() => false;
        /// <summary>
        /// This is not supported here, while ODP.NET returns a table describing the result's
        /// columns.
        /// </summary>
        public DataTable GetSchemaTable() => throw new NotSupportedException();
        public char GetChar(int i) => GetString(i)[0];
        public long GetBytes(int i, long offset, byte[] buffer, int bufferOffset, int length)
        {
            var data = (byte[])GetValue(i);
            if (buffer == null) return data.Length;
            int n = (int)Math.Max(0, Math.Min(length, data.Length - offset));
            Array.Copy(data, offset, buffer, bufferOffset, n);
            return n;
        }
        public long GetChars(int i, long offset, char[] buffer, int bufferOffset, int length) => throw new NotSupportedException();
        public Guid GetGuid(int i) => new Guid(GetString(i));
        public string GetDataTypeName(int i) => GetFieldType(i).Name;
        /// <summary>
        /// The type is guessed from the value in the first row, so an empty result or a null there
        /// gives object, while ODP.NET reports the column's declared type.
        /// </summary>
        public Type GetFieldType(int i) => rows.Count > 0 && !IsDBNullAt(0, i) ? rows[0][i].GetType() : typeof(object);
        bool IsDBNullAt(int r, int i) => rows[r][i] == null || rows[r][i] is DBNull;
        public int GetValues(object[] values) { int n = Math.Min(values.Length, names.Length); Array.Copy(rows[row], values, n); return n; }
        public IDataReader GetData(int i) => throw new NotSupportedException();
    }
}
