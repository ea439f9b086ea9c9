namespace Beldetor.PGEO.Transversal
{
    public class AuthConnectionString
    {
        /// <summary>
        /// main connectionstring
        /// </summary>
        public static string ConnectionString;

        /// <summary>
        /// taf connectionstring
        /// </summary>
        public static string TAFConnectionString;

        /// <summary>
        /// A non-empty static ConnectionString always replaces the argument; null or empty leaves
        /// the argument as passed.
        /// </summary>
        public static string GetConnectionString(string connectionString)
        {
            // se è impostato uso il parametro di AuthConnectionString
            // (usato prevalentenmente per i webservices)
            //
            if (!string.IsNullOrEmpty(ConnectionString))
            {
                connectionString = ConnectionString;
            }
            return connectionString;
        }


        /// <summary>
        /// Same rule as GetConnectionString, using the static TAFConnectionString.
        /// </summary>
        public static string GetTAFConnectionString(string connectionString)
        {
            // se è impostato uso il parametro di AuthConnectionString
            // (usato prevalentenmente per i webservices)
            //
            if (!string.IsNullOrEmpty(TAFConnectionString))
            {
                connectionString = TAFConnectionString;
            }
            return connectionString;
        }
    }
}
