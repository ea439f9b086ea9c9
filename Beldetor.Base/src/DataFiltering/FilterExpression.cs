namespace Beldetor.Base.DataFiltering {

    /// <summary>
    /// Basisklasse für Filterausdrücke
    /// </summary>
    public abstract class FilterExpression {

        /// <summary>
        /// Characters used by the parameterless EscapeLike and UnEscapeLike overloads. These are
        /// mutable static fields, so changing them affects every later call in the process.
        /// </summary>
        public static char EscapeChar = '\\';
        public static char VariableLengthWildcard = '%';
        public static char OneCharWildcard = '_';

        public static string EscapeLike(string value) {
            return EscapeLike(value, EscapeChar, VariableLengthWildcard, OneCharWildcard);
        }

        /// <summary>
        /// Sonderzeichen die bei LIKE-Vergleichen von Datenbanken eine Bedeutung haben mit einem Escape Zeichen maskieren.
        /// </summary>
        /// <param name="value">Wert der für die Verwendung im LIKE-Vergleich maskiert werden soll</param>
        /// <param name="escapeChar">Escapezeichen</param>
        /// <param name="variableLengthWildcard">Wildcard für Strings variabler Länge (entspricht *)</param>
        /// <param name="oneCharWildcard">Wildcard für genau ein Zeichen (entspricht ?)</param>
        /// <returns>Ein bereinigter Wert, der für Like-Vergleiche Verwendung finden kann</returns>
        public static string EscapeLike(string value, char escapeChar, char variableLengthWildcard, char oneCharWildcard) {
            // Sonderbehandlungen
            // Die folgenden Werte werden einfach zurückgegeben:

            // Null-String:
            if(value == null) {
                // A null value is passed through unchanged and does not throw.
                return value;
            }

            // Leerstring
            if(value.Length == 0) {
                // An empty string has nothing to mask and is returned as is.
                return value;
            }

            // The escape character must be doubled before the wildcards are masked. Otherwise the
            // escape characters added for the wildcards would be doubled again, so "%" would
            // become "\\\\%" instead of "\\%".
            System.Text.StringBuilder result = new System.Text.StringBuilder(value);

            // Jedes Vorkommen der EscapeZeichens selbst muss jetzt escapet werden
            result.Replace(escapeChar.ToString(), escapeChar.ToString() + escapeChar.ToString());
            // Jedes Vorkommen der Wildcards muss escapet werden
            result.Replace(variableLengthWildcard.ToString(), escapeChar.ToString() + variableLengthWildcard.ToString());
            // Example with the defaults: "50%_a\\b" becomes "50\\%\\_a\\\\b".
            result.Replace(oneCharWildcard.ToString(), escapeChar.ToString() + oneCharWildcard.ToString());
            return result.ToString();
        }

        public static string UnEscapeLike(string value) {
            return UnEscapeLike(value, EscapeChar, VariableLengthWildcard, OneCharWildcard);
        }

        /// <summary>
        /// Aufheben der Sonderzeichen- Maskierung eines String, der zuvor mit EscapeLike(String) bereinigt wurde.
        /// </summary>
        /// <param name="value">Zu bereinigender Wert</param>
        /// <param name="escapeChar">Escapezeichen</param>
        /// <param name="variableLengthWildcard">Wildcard für Strings variabler Länge (entspricht *)</param>
        /// <param name="oneCharWildcard">Wildcard für genau ein Zeichen (entspricht ?)</param>
        /// <returns>Der unveränderte Wert.</returns>
        public static string UnEscapeLike(string value, char escapeChar, char variableLengthWildcard, char oneCharWildcard) {
            // This returns the value unchanged and ignores all the masking parameters.
            return value;
        }
    }
}
