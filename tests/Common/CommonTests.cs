/*
 * Checks helpers used across the program: the DAT text converters for dates and numbers under
 * different thread cultures, and the GPS conversions between geocentric, geographical and UTM
 * coordinates against fixed reference values. It also checks how the read-only flag is cleared on
 * an Access file, named either in a connection string or in the user's Access folder setting.
 * Culture-dependent tests switch the thread cultures only for the length of one action. Each file
 * test works on an empty read-only file in a new temporary folder.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Beldetor.PGEO.Common.Helpers;
using Beldetor.PGEO.Common.Helpers.CoordinateSystem;
using Xunit;

namespace Beldetor.Tests
{
    public class DataTypeConverterTests
    {
        /// <summary>
        /// Sets both the formatting and the UI culture, because parsing and the localised messages
        /// below depend on culture. Both are restored in finally, so a failing assertion does not
        /// leave the next test in this culture.
        /// </summary>
        private static void InCulture(string name, Action action)
        {
            CultureInfo c = Thread.CurrentThread.CurrentCulture, ui = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo(name);
            try { action(); }
            finally { Thread.CurrentThread.CurrentCulture = c; Thread.CurrentThread.CurrentUICulture = ui; }
        }

        [Fact]
        public void DatDatesGoBothWays()
        {
            DateTime d = new DateTime(2003, 2, 1, 14, 30, 0);
            // DAT dates are day, month and four-digit year with no separators. With a time, a dash
            // follows and hours and minutes are joined by a point; reading also accepts a colon
            // there.
            Assert.Equal("01022003", DataTypeConverter.ToStringForDat(d));
            Assert.Equal("01022003-14.30", DataTypeConverter.ToStringForDatWithTime(d));
            Assert.Equal(d.Date, DataTypeConverter.ToDateFromStringDat("01022003"));
            Assert.Equal(d, DataTypeConverter.ToDateTimeFromStringDat("01022003-14.30"));
            Assert.Equal(d, DataTypeConverter.ToDateTimeFromStringDat("01022003-14:30"));
        }

        [Fact]
        public void ABadDateGivesTheValidationMessage()
        {
            InCulture("it-IT", () =>
            {
                // 31 February does not exist, so parsing fails with a FormatException whose
                // Italian message quotes the value. An hour of 25 fails the same way.
                var ex = Assert.Throws<FormatException>(() => DataTypeConverter.ToDateFromStringDat("31022003"));
                Assert.Equal("Il campo non può essere interpretato come una data. Valore: 31022003.", ex.Message);
                ex = Assert.Throws<FormatException>(() => DataTypeConverter.ToDateTimeFromStringDat("01022003-25.00"));
                Assert.EndsWith("Valore: 01022003-25.00.", ex.Message);
            });
            // The same kind of failure under de-DE gives a German message.
            InCulture("de-DE", () => Assert.StartsWith("Das Feld",
                Assert.Throws<FormatException>(() => DataTypeConverter.ToDateFromStringDat("x")).Message));
        }

        [Fact]
        public void DatNumbersAreReadWithPointOrComma()
        {
            string[] row = { "1", "PF01", "12,5" };
            InCulture("it-IT", () =>
            {
                // Under it-IT, a comma reads as the decimal separator, a point in a decimal also
                // reads as one, and the integer 1.234 gives 1234. Blank input gives null, and
                // inner spaces are dropped, so 1 234.5 reads as 1234.5.
                Assert.Equal(12.5, DataTypeConverter.ConvertToDouble("12,5", 1, row));
                Assert.Equal(12.5m, DataTypeConverter.ConvertToDecimal("12.5", 1, row));
                Assert.Equal(1234, DataTypeConverter.ConvertToInt("1.234", 1, row));
                Assert.Null(DataTypeConverter.ConvertToDoubleNullableAndSpaces("  ", 1, row));
                Assert.Equal(1234.5, DataTypeConverter.ConvertToDoubleNullableAndSpaces("1 234.5", 1, row));
            });
            // The padded .25 must read as 0.25 even under de-DE, where the decimal separator is a
            // comma.
            InCulture("de-DE", () => Assert.Equal(0.25m, DataTypeConverter.ConvertToDecimal(DataTypeConverter.AddLeadingZeroIfPoint(".25"), 1, row)));
        }

        [Fact]
        public void ABadNumberNamesTheRowAndTheValue()
        {
            InCulture("it-IT", () =>
            {
                var ex = Assert.Throws<FormatException>(() => DataTypeConverter.ConvertToDouble("3-", 1, new[] { "1", "3-" }));
                // The message joins the row's fields with | and ends with the bad value.
                Assert.Equal("Il campo 1|3- non può essere interpretato come un numero. Valore: 3-.", ex.Message);
                // 1.2.3, with two points, is refused as a decimal.
                Assert.Throws<FormatException>(() => DataTypeConverter.ConvertToDecimal("1.2.3", 1, new[] { "x" }));
            });
        }
    }

    public class GPSConverterTests
    {
        // Reference values worked out with Krueger's 6th-order series (Karney 2011) and an iterated
        // geodetic latitude, GRS80/WGS84 ellipsoid, central meridian 9 deg, k0 0.9996, FE 500000.
        [Fact]
        public void Wgs84GeocentricGoesToUtm32()
        {
            UTM u = GPSConverter.GeocentricToUTM(new Geocentric(4312657.778346863, 864634.4151003334, 4603844.201502279));
            // Lengths are compared within 0.01 m.
            Assert.Equal(679307.217, u.Est, 0.01);
            Assert.Equal(5152147.565, u.Nord, 0.01);
            Assert.Equal(329.117, u.H, 0.01);
        }

        [Fact]
        public void Utm32GoesBackToWgs84()
        {
            Geographical g = GPSConverter.UTMToGeographical(new UTM(671398.0, 5100885.0, 858));
            // Angles are compared within 1e-7 degrees.
            Assert.Equal(46.04006903, g.Latitude, 1e-7);
            Assert.Equal(11.21513911, g.Longitude, 1e-7);
            Geocentric c = GPSConverter.UTMToGeocentric(new UTM(671398.0, 5100885.0, 858));
            Assert.Equal(4351005.630, c.X, 0.01);
            Assert.Equal(862717.105, c.Y, 0.01);
            Assert.Equal(4568957.859, c.Z, 0.01);
            // Converting the computed geocentric point back must land within 1 cm of the starting
            // easting and northing.
            UTM back = GPSConverter.GeocentricToUTM(c);
            Assert.Equal(671398.0, back.Est, 0.01);
            Assert.Equal(5100885.0, back.Nord, 0.01);
        }
    }

    public class FileUtilsTests
    {
        /// <summary>
        /// Creates an empty pregeo.mdb in a new temporary folder and sets it read-only, asserting
        /// that the flag took. A flag cleared later in a test can then only come from the code
        /// under test.
        /// </summary>
        private static string ReadOnlyMdb()
        {
            string dir = Path.Combine(Path.GetTempPath(), "t03_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string mdb = Path.Combine(dir, "pregeo.mdb");
            File.WriteAllText(mdb, "");
            File.SetAttributes(mdb, FileAttributes.ReadOnly);
            Assert.True((File.GetAttributes(mdb) & FileAttributes.ReadOnly) != 0);
            return mdb;
        }

        [Fact]
        public void TheReadOnlyFlagOfTheMdbInAnOledbStringIsCleared()
        {
            string mdb = ReadOnlyMdb();
            // For a Jet OLEDB string whose Data Source names the file, the report contains NOW is
            // and the read-only flag is gone.
            string report = FileUtils.RemoveReadOnlyFlagFromConnectionStringFile("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + mdb + ";Persist Security Info=False");
            Assert.Contains("NOW is", report);
            Assert.Equal(0, (int)(File.GetAttributes(mdb) & FileAttributes.ReadOnly));
        }

        [Fact]
        public void StringsThatNameNoMdbAreOnlyReported()
        {
            string mdb = ReadOnlyMdb();
            // Three strings are refused, each with its own report, and the file keeps its flag:
            // one without OLEDB, one where the provider follows the Data Source, and one naming a
            // file that does not exist.
            Assert.StartsWith("ConnectionString is not for MsAccess", FileUtils.RemoveReadOnlyFlagFromConnectionStringFile("Data Source=" + mdb));
            Assert.StartsWith("ConnectionString is not correct", FileUtils.RemoveReadOnlyFlagFromConnectionStringFile("Data Source=" + mdb + ";Provider=OLEDB"));
            Assert.StartsWith("File doesnt exist", FileUtils.RemoveReadOnlyFlagFromConnectionStringFile("OLEDB;Data Source=" + Path.ChangeExtension(mdb, "x.mdb")));
            Assert.True((File.GetAttributes(mdb) & FileAttributes.ReadOnly) != 0);
        }

        [Fact]
        public void TheUserMSAccessPathCopyIsClearedAtStart()
        {
            string mdb = ReadOnlyMdb();
            // Settings.Default is shared by the whole test run, so the folder points at the
            // temporary file only inside try and is put back in finally. The report must list the
            // file path followed by NOW is.
            var settings = Beldetor.PGEO.Transversal.Properties.Settings.Default;
            string old = settings.UserMSAccessPath;
            settings.UserMSAccessPath = Path.GetDirectoryName(mdb);
            try { Assert.Contains(mdb + " NOW is", FileUtils.RemoveReadOnlyFlagAccessFile()); }
            finally { settings.UserMSAccessPath = old; }
            Assert.Equal(0, (int)(File.GetAttributes(mdb) & FileAttributes.ReadOnly));
        }
    }
}
