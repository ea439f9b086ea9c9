// Stand-in for ODP.NET's Oracle.DataAccess.Client.OracleException: an Oracle error with its ORA- number.
using System;

namespace Oracle.DataAccess.Client
{
    public sealed class OracleException : Exception
    {
        public OracleException(int number, string message) : base(message) { Number = number; }

        public int Number { get; private set; }
    }
}
