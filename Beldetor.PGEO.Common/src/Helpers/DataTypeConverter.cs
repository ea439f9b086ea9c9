using System;
using System.Globalization;
using System.Threading;
using Beldetor.PGEO.Common.Properties;

using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;

namespace Beldetor.PGEO.Common.Helpers
{
    public static class DataTypeConverter
    {
        /// <summary>
        /// Accepts 1 to 5 digits, "PF" plus two digits, or the longer PF form with slashes.
        /// </summary>
        private static Regex regex = new Regex(@"^((\d{1,5})|(PF\d\d/\d{3}0/\d{4})|(PF\d\d))$");

        /// <summary>
        /// A comma-separated list of parcels, with spaces allowed around the commas. Each parcel is
        /// G or B, then a number from 1 to 99999 with no leading zero, then optionally "/" and 1 to
        /// 9999. Example: "G12/3, B45".
        /// </summary>
        private static Regex regexParticelleDe = new Regex(@"^\s*(G|B)[1-9]\d{0,4}(/[1-9]\d{0,3})?(\s*,\s*(G|B)[1-9]\d{0,4}(/[1-9]\d{0,3})?)*\s*$");
        /// <summary>
        /// The same list shape as the German pattern, but with E or F as the prefix. Example:
        /// "E12/3, F45".
        /// </summary>
        private static Regex regexParticelleIt = new Regex(@"^\s*(E|F)[1-9]\d{0,4}(/[1-9]\d{0,3})?(\s*,\s*(E|F)[1-9]\d{0,4}(/[1-9]\d{0,3})?)*\s*$");

        private static Regex regexSingleParticellaDe = new Regex(@"^(G|B)[1-9]\d{0,4}(/[1-9]\d{0,3})?$");
        private static Regex regexSingleParticellaIt = new Regex(@"^(E|F)[1-9]\d{0,4}(/[1-9]\d{0,3})?$");
        
        /// <summary>
        /// Matches a single parcel only. An optional N marks a new parcel, and the main number may
        /// have up to six digits. The part after "/" may be empty or start with 0, so "GN12/N0"
        /// passes.
        /// </summary>
        private static Regex regexSingleParticellaWithNewOnesDe = new Regex(@"^(G|B)N?[1-9]\d{0,5}(/N?\d{0,4})?$");
        private static Regex regexSingleParticellaWithNewOnesIt = new Regex(@"^(E|F)N?[1-9]\d{0,5}(/N?\d{0,4})?$");

        public static string DateFormatForDat = "ddMMyyyy";
        public static string DateFormatForDat2DigitYear = "ddMMyy";
        public static string DateTimeFormatForDat = "ddMMyyyy-HH.mm";

        /// <summary>
        /// A null value counts as valid. An empty string does not, because it matches no branch of
        /// the pattern.
        /// </summary>
        public static bool ValidateFiducialPointString(string p)
        {
            if (p == null)
                return true;
            return regex.IsMatch(p);
        }

        public static void ValidateFiducialPointString(string p, int idTipoRiga, string[] values)
        {
            if (!ValidateFiducialPointString(p))
                throw new FormatException(
                    string.Format(Beldetor.PGEO.Common.Properties.Resources.FiducialPointValidationFailed,
                        string.Join("|", values), p));
        }

        public static bool ValidateParticelleString(string p)
        {
            if (string.IsNullOrEmpty(p))
                return true;

            // The letter set follows the thread's culture. Only "de" selects G/B; every other
            // language selects E/F.
            if (Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName == "de")
            {
                return regexParticelleDe.IsMatch(p);
            }
            else
            {
                return regexParticelleIt.IsMatch(p);

            }
        }

        public static bool ValidateSingleParticellaStringWithNewOnes(string p)
        {
            if (string.IsNullOrEmpty(p))
                return true;

            if (Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName == "de")
            {
                return regexSingleParticellaWithNewOnesDe.IsMatch(p);
            }
            else
            {
                return regexSingleParticellaWithNewOnesIt.IsMatch(p);
            }
        }

        // test for perfect particelle "locally"....
        // don't rely or use this (public!) method: 
        // rather use ValidateParticleString()
        public static bool ValidateSingleParticellaString(string p)
        {
            if (string.IsNullOrEmpty(p))
                return true;

            if (Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName == "de")
            {
                return regexSingleParticellaDe.IsMatch(p);
            }
            else
            {
                return regexSingleParticellaIt.IsMatch(p);
            }
        }

        public static void ValidateParticelleString(string p, int idTipoRiga, string[] values)
        {
            ValidateParticelleString(p, idTipoRiga, values, false);
        }

        // fundamental, the entry point of all particle validation in effectiv rule to use!
        public static void ValidateParticelleString(string p, int idTipoRiga, string[] values, bool enableNewParcels)
        {
            // first use standard particle pattern
            if (!ValidateParticelleString(p))
            {
                // optiona second try with new particle pattern
                if (enableNewParcels)
                {
                    // in case both tests fail, exception thrown
                    if (!ValidateSingleParticellaStringWithNewOnes(p))
                    {
                        throw new FormatException(string.Format(Beldetor.PGEO.Common.Properties.Resources.ParcelValidationFailed,
                        string.Join("|", values), p));
                    }
                }
                else
                {
                    throw new FormatException(string.Format(Beldetor.PGEO.Common.Properties.Resources.ParcelValidationFailed,
                        string.Join("|", values), p));
                }
            }

        }

        public static bool IsNumeric(string value, NumberStyles tipoNumerico)
        {
            double result;
            // The null provider means the current culture's separators are used.
            return double.TryParse(value, tipoNumerico, null, out result);
        }

        public static string ToStringForDat(DateTime dateTime)
        {
            return dateTime.ToString(DateFormatForDat);
        }

        public static string ToStringForDatWithTime(DateTime dateTime)
        {
            return dateTime.ToString(DateTimeFormatForDat);
        }

        /// <summary>
        /// Attempts to parse the given string and convert to a double, also handles the removal of trailing spaces
        /// </summary>
        /// <param name="p">The string to convert.</param>
        /// <param name="idTipoRiga">could be used in the exception</param>
        /// <param name="values">could be used in the exception</param>
        /// <returns></returns>
        public static double? ConvertToDoubleNullableAndSpaces(string p, int idTipoRiga, string[] values)
        {
            double? result = null;
            if (p != null)
            {
                // Removes every space, including inner ones, so "1 234" is read as "1234". A value
                // made only of spaces gives null.
                p = p.Replace(" ", "");
                if (!string.IsNullOrEmpty(p))
                {
                    result = ConvertToDouble(p, idTipoRiga, values);
                }
            }
            return result;
        }

        /// <summary>
        /// Converts the specified string to its equivalent double-precision floating-point number. 
        /// Throws a FormatException if it fails.
        /// </summary>
        /// <param name="p">The string to convert.</param>
        /// <param name="idTipoRiga">The id_tipo_riga to report in case of an exception.</param>
        /// <param name="values">The fields of the line to report in the exception if unsuccessful.</param>
        /// <returns>The converted double</returns>
        public static double ConvertToDouble(string p, int idTipoRiga, string[] values)
        {
            bool successFull;
            double res = ConvertToDouble(p, out successFull);

            if (!successFull)
                throw new FormatException(
                    string.Format(Beldetor.PGEO.Common.Properties.Resources.NumberValidationFailed,
                        string.Join("|", values), p));

            return res;
        }

        /// <summary>
        /// Converts the specified string to its equivalent double-precision floating-point number, 
        /// reporting the success of the conversion through the parameter successFull
        /// </summary>
        /// <param name="p">The string to convert.</param>
        /// <param name="successFull">Set to true if the conversion was successful</param>
        /// <returns>The converted double</returns>
        public static double ConvertToDouble(string p, out bool successFull)
        {
            // double.MinValue is the failure signal, so an input that really parses to MinValue is
            // reported as a failure.
            double res = ConvertToDouble(p, double.MinValue);
            successFull = (res != double.MinValue);
            return res;
        }

        /// <summary>
        /// Converts the specified string to its equivalent double-precision floating-point number. 
        /// If the string passed is not a valid double, the value returned is (returnValueIfError).
        /// </summary>
        /// <param name="p">The string to convert.</param>
        /// <param name="returnValueIfError">The value returned if the conversion is unsuccessful.</param>
        /// <returns>The converted double</returns>
        public static double ConvertToDouble(string p, double returnValueIfError)
        {
            double res = returnValueIfError;
            if (!string.IsNullOrEmpty(p))
            {
                // Comma and point are both treated as the decimal mark, so "12,5" becomes 12.5. A
                // string holding both marks fails to parse.
                p = p.Replace(",", ".");
                double result;
                // A leading sign and a decimal point are accepted, but exponents and thousands
                // groups are rejected and return returnValueIfError.
                if (Double.TryParse(p, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out result))
                {
                    res = result;
                }
            }
            return res;
        }

        /// <summary>
        /// Converts the specified string (with a point as decimal separator) to its equivalent decimal-precision floating-point number.
        /// If the string passed is not a valid decimal, the value returned is (returnValueIfError).
        /// </summary>
        /// <param name="p">The string to convert.</param>
        /// <param name="returnValueIfError">The value returned if the conversion is unsuccessful.</param>
        /// <returns>The converted decimal</returns>
        public static decimal ConvertToDecimal(string p, decimal returnValueIfError)
        {
            decimal res = returnValueIfError;
            if (!string.IsNullOrEmpty(p))
            {
                // Turns the point into the current culture's currency decimal separator, then
                // parses with the current culture. Under it-IT, "12.5" becomes "12,5", which gives
                // 12.5.
                p = p.Replace(".", Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
                decimal result;
                if (decimal.TryParse(p, out result))
                {
                    res = result;
                }
            }
            return res;
        }

        /// <summary>
        /// Converts the specified string (with a point as decimal separator) to its equivalent decimal-precision floating-point number.
        /// Reports the success of the conversion through the parameter successFull
        /// </summary>
        /// <param name="p">The string to convert.</param>
        /// <param name="successFull">Set to true if the conversion was successful</param>
        /// <returns>The converted decimal</returns>
        public static decimal ConvertToDecimal(string p, out bool successFull)
        {
            // decimal.MinValue is the failure signal, in the same way as in the double version.
            decimal res = ConvertToDecimal(p, decimal.MinValue);
            successFull = (res != decimal.MinValue);
            return res;
        }

        /// <summary>
        /// Converts the specified string (with a point as decimal separator) to its equivalent decimal-precision floating-point number.
        /// Throws a FormatException if it fails.
        /// </summary>
        /// <param name="p">The string to convert.</param>
        /// <param name="idTipoRiga">The id_tipo_riga to report if an exception is thrown.</param>
        /// <param name="values">The fields of the line to report in the exception if unsuccessful.</param>
        /// <returns>The converted decimal</returns>
        public static decimal ConvertToDecimal(string p, int idTipoRiga, string[] values)
        {
            return ConvertToDecimal(p, idTipoRiga, values, "|");
        }
        public static decimal ConvertToDecimal(string p, int idTipoRiga, string[] values, string DELIMITER)
        {
            bool successFull;
            decimal res = ConvertToDecimal(p, out successFull);
            if (!successFull)
                throw new FormatException(
                    string.Format(Beldetor.PGEO.Common.Properties.Resources.NumberValidationFailed,
                        string.Join(DELIMITER, values), p));
            return res;
        }


        /// <summary>
        /// Converts the specified string to its equivalent decimal-precision floating-point number,
        /// correctly handling spaces.
        /// Throws a FormatException if it fails.
        /// </summary>
        /// <param name="p">The string to convert.</param>
        /// <param name="idTipoRiga">The id_tipo_riga to report if an exception is thrown.</param>
        /// <param name="values">The fields of the line to report in the exception if unsuccessful.</param>
        /// <returns>The converted decimal</returns>
        public static decimal ConvertToDecimalNullableAndSpaces(string p, int idTipoRiga, string[] values)
        {
            // Null or blank input gives 0 here, while the double and int versions give null.
            decimal result = 0;
            if (p != null)
            {
                p = p.Replace(" ", "");
                if (!string.IsNullOrEmpty(p))
                {
                    result = ConvertToDecimal(p, idTipoRiga, values);
                }
            }
            return result;
        }

        public static long ConvertToLong(string p, long returnValueIfError)
        {
            long res = returnValueIfError;
            if (!string.IsNullOrEmpty(p))
            {
                // Points and commas are both removed, so "1.234" gives 1234 and "12.5" gives 125.
                p = RemovePointAndComma(p);
                long result;
                if (Int64.TryParse(p, out result))
                {
                    res = result;
                }
            }
            return res;
        }





        /// <summary>
        /// Converts the specified nullable decimal to its equivalent double-precision floating-point number.
        /// </summary>
        /// <param name="input">The string to convert.</param>
        /// <param name="returnValueIfError">The value returned if the string is null.</param>
        /// <returns>The converted double</returns>
        public static double ConvertToDouble(decimal? input, double returnValueIfError)
        {
            double res = returnValueIfError;
            if (input.HasValue)
            {
                res = Convert.ToDouble(input.Value);
            }
            return res;
        }

        /// <summary>
        /// Converts the specified string to its equivalent integer floating-point number. 
        /// If the string passed is not a valid integer, the value returned is (returnValueIfError).
        /// </summary>
        /// <param name="p">The string to convert.</param>
        /// <param name="returnValueIfError">The value returned if the conversion is unsuccessful.</param>
        /// <returns>The converted integer</returns>
        public static int ConvertToInt(string p, int returnValueIfError)
        {
            int res = returnValueIfError;
            if (!string.IsNullOrEmpty(p))
            {
                p = RemovePointAndComma(p);
                int result;
                if (Int32.TryParse(p, out result))
                {
                    res = result;
                }
            }
            return res;
        }

        public static int ConvertToInt(string p, out bool successFull)
        {
            // int.MinValue is the failure signal, so that exact value is reported as failed.
            int res = ConvertToInt(p, int.MinValue);
            successFull = (res != int.MinValue);
            return res;
        }

        /// <summary>
        /// Converts the specified string to its equivalent integer.
        /// Throws a formatException if it fails.
        /// </summary>
        /// <param name="p">The string to convert.</param>
        /// <param name="values">The fields of the line to report in the exception if unsuccessful.</param>
        /// <returns>The converted integer</returns>
        public static int ConvertToInt(string p, int idTipoRiga, string[] values)
        {
            bool successFull;
            int res = ConvertToInt(p, out successFull);
            if (!successFull)
                throw new FormatException(
                    string.Format(Beldetor.PGEO.Common.Properties.Resources.NumberValidationFailed,
                        string.Join("|", values), p));
            return res;
        }

        /// <summary>
        /// Converts the specified string to its equivalent integer.
        /// Throws a formatException if it fails.
        /// Throws a FormatException if it fails.
        /// </summary>
        /// <param name="p">The string to convert.</param>
        /// <param name="m_IdTipoRiga">The id_tipo_riga to report if an exception is thrown.</param>
        /// <param name="values">The fields of the line to report in the exception if unsuccessful.</param>
        /// <returns>The converted integer</returns>
        public static int? ConvertToIntNullableAndSpaces(string p, int m_IdTipoRiga, string[] values)
        {
            int? result = null;
            if (p != null)
            {
                p = p.Replace(" ", "");
                if (!string.IsNullOrEmpty(p))
                {
                    result = ConvertToInt(p, m_IdTipoRiga, values);
                }
            }
            return result;
        }


        // see http://msdn.microsoft.com/library/default.asp?url=/library/en-us/csref/html/vcrefDateTimeFormatting.asp
        //     http://msdn.microsoft.com/en-us/library/system.datetime.parseexact.aspx
        public static DateTime ToDateTimeFromStringDat(string p)
        {
            IFormatProvider provider = null;
            // A colon selects de-DE and anything else selects it-IT. The formats use only digits
            // and literal separators, so this choice barely affects the result. A null p throws
            // NullReferenceException here.
            if (p.Contains(":"))
                provider = new CultureInfo("de-DE", true);
            else
                provider = new CultureInfo("it-IT", true);

            DateTime result;
            // The dotted time form is tried first, then the colon form. Example: "01022003-14.30"
            // and "01022003-14:30" both give 1 Feb 2003 14:30.
            if (DateTime.TryParseExact(p, DateTimeFormatForDat, provider, DateTimeStyles.None, out result))
            {
                return result;
            }

            if (DateTime.TryParseExact(p, "ddMMyyyy-HH:mm", provider, DateTimeStyles.None, out result))
            {
                return result;
            }

            throw new FormatException(
                    string.Format(Beldetor.PGEO.Common.Properties.Resources.DateTimeValidationFailed, p));
        }

        public static DateTime ToDateFromStringDat(string p)
        {
            IFormatProvider provider = null;
            if (p.Contains(":"))
                provider = new CultureInfo("de-DE", true);
            else
                provider = new CultureInfo("it-IT", true);

            DateTime result;
            // Only the eight-digit day-month-year form is accepted. Example: "01022003" gives 1
            // Feb 2003. The two-digit year format is not tried.
            if (DateTime.TryParseExact(p, DateFormatForDat, provider, DateTimeStyles.None, out result))
            {
                return result;
            }
            throw new FormatException(
                    string.Format(Beldetor.PGEO.Common.Properties.Resources.DateTimeValidationFailed, p));
        }

        // remove thousand separator
        // and decimal separator too
        public static string RemovePointAndComma(string value)
        {
            return value.Replace(",", "").Replace(".", "");
        }

        public static string AddLeadingZeroIfPoint(string value)
        {
            if (value.StartsWith("."))
            {
                value = "0" + value;
            }
            return value;
        }

        public static double? ConvertToEuroFromLire(double? lire)
        {
            double? result = null;
            if (lire.HasValue)
            {
                // 1936.27 lire make 1 euro, and the result is rounded to 5 decimals. Example:
                // 1,000,000 lire gives 516.45669.
                result = Math.Round((lire.Value / 1936.27),5);
            }
            return result;
        }

        public static string ApplyTemporaryParcelConversionFromPregeo750(string p)
        {
            const string TEMPORARY_PARCEL_MARKER = "N0";
            // Adds "N0" to a bare one-letter prefix or to a value ending in "/". Example: "E"
            // becomes "EN0" and "E12/" becomes "E12/N0".
            if (!string.IsNullOrEmpty(p))
            {
                if (p.Length == 1)
                {
                    p = p + TEMPORARY_PARCEL_MARKER;
                }
                else if (p.EndsWith("/"))
                {
                    p = p + TEMPORARY_PARCEL_MARKER;
                }
            }
            return p;
        }

        public static double? FormatEuro(double? nullable)
        {
            if (nullable.HasValue)
            {
                // Formats and parses back with the same current culture, which rounds to two
                // decimals. Example: 3.14159 becomes 3.14.
                return double.Parse(nullable.Value.ToString("####0.00"));
            }
            else
            {
                return nullable;
            }
        }

        public static double? ConvertToDoubleRedditi(decimal reddito, int superficie)
        {
            double? result;
            double tmp = DataTypeConverter.ConvertToEuroFromLire(Convert.ToDouble(reddito)).Value;
            // Converts from lire, scales by superficie / 10000, and rounds to cents. Example:
            // 1936.27 lire with superficie 5000 gives 1 × 0.5 = 0.50.
            tmp = Math.Round((tmp * superficie / 10000),2);
            // A positive area never gives less than 0.01, while a zero area gives 0. A negative
            // area also gets 0.01.
            if(tmp <= 0)
            {
                if(superficie != 0)
                    tmp = 0.01;
                else
                    tmp = 0.00;
            }
            result = tmp;
            return result;
        }
    }
}
