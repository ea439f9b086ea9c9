/*
 * Checks the resource lookup: a key read under Italian and German gives two different non-empty
 * texts, the n3d key formats 1.23456 as 1.235 under the invariant culture, and the overload
 * without a culture depends on the static Culture.
 */
using System;
using System.Globalization;
using Xunit;
using RM = IT.JALNORIA.ResourceManager.ResourceManager;

namespace Beldetor.Tests
{
    public class ResourceManagerTests
    {
        [Fact]
        public void ResReturnsTheItalianAndGermanTextOfAKey()
        {
            string it = RM.GetString("Attenzione", new CultureInfo("it-IT"));
            string de = RM.GetString("Attenzione", new CultureInfo("de-DE"));
            Assert.False(string.IsNullOrEmpty(it));
            Assert.NotEqual("Attenzione", de);
            Assert.NotEqual(it, de);
            // the number formats the computation texts use
            Assert.Equal("1.235", string.Format(CultureInfo.InvariantCulture, RM.GetString("n3d", CultureInfo.InvariantCulture), 1.23456));
        }

        [Fact]
        public void GetStringWithoutCultureNeedsTheCultureSet()
        {
            // Culture is static and shared by every later test, so it and the thread's UI culture
            // are saved here and put back in finally.
            CultureInfo old = RM.Culture, oldUi = System.Threading.Thread.CurrentThread.CurrentUICulture;
            try
            {
                RM.Culture = null;
                // With Culture null, the overload without a culture throws instead of using the
                // thread's culture.
                Assert.Throws<ApplicationException>(() => RM.GetString("Attenzione"));
                RM.Culture = System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
                Assert.Equal(RM.GetString("Attenzione", new CultureInfo("de-DE")), RM.GetString("Attenzione"));
            }
            finally { RM.Culture = old; System.Threading.Thread.CurrentThread.CurrentUICulture = oldUi; }
        }
    }
}
