using System;
using System.Linq;

namespace Beldetor.Base.Utils
{
    /// <summary>
    /// Older version of C# do not implement simple methods to parse and scan a string so we've created an extension.
    /// It implements the In operator from SQL and a String.At(index) operator.
    /// </summary>
    public static class StringExtender
    {
       /// <summary>
        /// Creates a simple/easy way for us to try if a certain string occurs inside of another string, for example if we write "ab".In("cde") we wilol get a false, but "cde".In("cde") will give us the boolean true.
        /// </summary>
        /// <param name="thisString"></param>
        /// <param name="values"></param>
        /// <returns></returns>
        public static bool In(this string thisString, params string[] values)
        {
            // With no values the loop does not run and the method returns false.
            foreach (string value in values)
            {
                // Matching is whole-string equality that ignores case, not substring search:
                // "ab".In("AB") is true and "ab".In("abc") is false. A null entry in values gives
                // false, but a null thisString throws.
                if (thisString.Equals(value, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Implements a String.At(index) operator.
        /// </summary>
        /// <param name="thisString">The string that will be parsed</param>
        /// <param name="index">The index where we will start the parse</param>
        /// <returns>Returns a string character</returns>
        public static String StringAt(this String thisString, int index)
        {
            return CharAt(thisString, index).ToString();
        }

        /// <summary>
        /// Obtain the chracter of the supplied string at the supplied index.
        /// </summary>
        /// <param name="thisString">The string that will be parsed</param>
        /// <param name="index">The index where we will start the parse</param>
        /// <returns>Returns a string character</returns>
        public static char CharAt(this String thisString, int index)
        {
            // The whole string is copied on every call. An index outside 0 to Length-1 throws
            // IndexOutOfRangeException.
            char[] chars = thisString.ToCharArray();
            return chars[index];
        }

        /// <summary>
        /// Extension method to case-insensitively replace instances of one string with another, same as new method added to .Net 3.5
        /// </summary>
        /// <param name="text">String being parsed and replaced.</param>
        /// <param name="toReplace">String that shall be replaced.</param>
        /// <param name="replacement">String that is replacing the given string.</param>
        /// <returns>String with the replaced value(s).</returns>
        public static string CaseInsensitiveReplace(this string text, string toReplace, string replacement)
        {
            return StringHelper.CaseInsensitiveReplace(text, toReplace, replacement);
        }

    }
}
