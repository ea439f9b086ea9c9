// Stand-in for ODP.NET's Oracle.DataAccess.Types: NUMBER and BLOB values as the ODP DAOs read them.
using System;
using System.Globalization;

namespace Oracle.DataAccess.Types
{
    public struct OracleDecimal
    {
        private readonly decimal? value;
        public OracleDecimal(decimal value) { this.value = value; }
        public static readonly OracleDecimal Null = new OracleDecimal();
        public bool IsNull => !value.HasValue;
        public decimal Value => value ?? throw new OracleNullValueException();
        public override string ToString() => IsNull ? "null" : value.Value.ToString(CultureInfo.InvariantCulture);
    }

    public sealed class OracleBlob
    {
        /// <summary>
        /// ODP.NET creates an OracleBlob on an OracleConnection; this stub only wraps a byte array.
        /// </summary>
        public OracleBlob(byte[] value) { Value = value; }
        public byte[] Value { get; private set; }
    }

    public sealed class OracleNullValueException : Exception
    {
        public OracleNullValueException() : base("Value is null") { }
    }
}
