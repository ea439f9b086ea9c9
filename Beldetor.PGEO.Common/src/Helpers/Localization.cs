/*
 * Holds the current thread's UI language. CheckCurrentUICulture forces Italian when the UI culture
 * is neither German nor Italian, and a static field caches the Pascal-cased two-letter code. Each
 * method here that changes CurrentUICulture sets the cache to null, so the next read recomputes
 * it.
 */
using System;
using System.Globalization;
using Beldetor.Base.Entities;

namespace Beldetor.PGEO.Common.Helpers
{
    public static class Localization
    {
        public static string NullString = "";

        #region per CurrentUICultureTwoLetterISOLanguageName
        /// <summary>
        /// This field is static and so shared by all threads, even though CurrentUICulture is set
        /// per thread; null means the code has not been read yet.
        /// </summary>
        private static string _currentUICultureTwoLetterISOLanguageName = null;

        /// <summary>
        /// These are suffixes with a leading space, not bare codes, and the int overload returns
        /// them.
        /// </summary>
        public static string De { get { return " (DE)"; } }
        public static string It { get { return " (IT)"; } }
        #endregion

        /// <summary>
        /// Se nessuna lingua č impostata, il programma forza it.
        /// </summary>
        public static bool CheckCurrentUICulture()
        {
            bool isForced = false;
            // The cache holds "It" or "De", so ToUpper is needed before comparing with "IT" and
            // "DE".
            string currentUICultureTwoLetterISOLanguageName = GetCurrentUICultureTwoLetterISOLanguageName().ToUpper();

            if (currentUICultureTwoLetterISOLanguageName != "DE"
                    && currentUICultureTwoLetterISOLanguageName != "IT")
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo("it");
                _currentUICultureTwoLetterISOLanguageName = null;

                isForced = true;
            }

            return isForced;
        }

        /// <summary>
        /// Imposta la cultura corrente come quella impostata manualmente come unica fonte di informazioni culturali.
        /// </summary>
        public static void SetCurrentUICultureAsCurrentCulture()
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            _currentUICultureTwoLetterISOLanguageName = null;
        }

        /// <summary>
        /// Recupera il valore per la lingua corrente.
        /// </summary>
        public static string GetCurrentUICultureTwoLetterISOLanguageName()
        {
            if (_currentUICultureTwoLetterISOLanguageName == null)
            {
                _currentUICultureTwoLetterISOLanguageName = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
                // For example, "de" becomes "De", which CheckCurrentUICulture uppercases again
                // before comparing.
                _currentUICultureTwoLetterISOLanguageName = StringUtils.ToPasalCase(_currentUICultureTwoLetterISOLanguageName);
            }

            return _currentUICultureTwoLetterISOLanguageName;
        }

        /// <summary>
        ///  Restituice un valore di TwoLetterISOLanguageName dalla stringa della lingua.
        /// </summary>
        /// <param name="language">Enumerativo della lingua burocratica.</param>
        /// <returns>TwoLetterISOLanguageName.</returns>
        public static string GetCurrentUICultureTwoLetterISOLanguageName(int language)
        {
            // 0 gives " (DE)" and 1 gives " (IT)"; any other value throws NotSupportedException.
            switch (language)
            {
                case 0:
                    return De;
                case 1: 
                    return It;
                default:
                    throw new NotSupportedException("This switch is not supported: " + language.ToString());
            }
        }

        public static string GetDisplayName(CultureInfo cultureInfo)
        {
            return cultureInfo.DisplayName;
        }
    }
}
