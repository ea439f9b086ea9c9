/*
 * Event data carrying a connection string that handlers may read and replace; the constructor
 * stores the initial value through the same settable property.
 */
namespace Beldetor.Base.DataAccess
{
    using System;

    public class CustomizeConnectionStringEventArgs : EventArgs
    {
        string connectionString;

        public string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }

        public CustomizeConnectionStringEventArgs(string connectionString)
        {
            ConnectionString = connectionString;
        }


    }
}
