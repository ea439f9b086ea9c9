/*
 * Pins down the numeric helpers in Util. angdir gives the bearing in radians, clockwise from
 * north, and returns the distance through ref. The tests also cover angle wrapping into a full
 * turn, and the round trip between packed sexagesimal degrees and gon. pfcompleto builds full
 * fiducial-point names.
 */
using IT.JALNORIA.Util;
using Xunit;

namespace Beldetor.Tests
{
    public class UtilTests
    {
        [Fact]
        public void AngdirGivesBearingFromNorthClockwiseInRadians()
        {
            // angdir writes its outputs through these refs. Only the distance dz is checked here.
            double dz = 0, cd = 0, sd = 0;
            // east of the station: 100 gon, i.e. PI/2; south-west: 250 gon
            Assert.Equal(System.Math.PI / 2, Util.angdir(0, 0, 10, 0, ref dz, ref cd, ref sd), 12);
            Assert.Equal(10.0, dz, 12);
            // From (100,100) to (97,97) the offset is (-3,-3). Multiplying the radians by RGC
            // gives gon, so the result is 250.
            Assert.Equal(250.0, Util.angdir(100, 100, 97, 97, ref dz, ref cd, ref sd) * Costanti.RGC, 9);
            Assert.Equal(System.Math.Sqrt(18), dz, 12);
            // Coincident points give a bearing and a distance of 0, not NaN.
            Assert.Equal(0.0, Util.angdir(5, 5, 5, 5, ref dz, ref cd, ref sd));
            Assert.Equal(0.0, dz);
        }

        [Fact]
        public void HypotAndAngleNormalisation()
        {
            Assert.Equal(5.0, Util.hypot(-3, 4), 12);
            Assert.Equal(0.0, Util.hypot(0, 0));
            // Angles wrap into [0, 400) gon: -1 becomes 399 and 810 becomes 810 - 800 = 10.
            Assert.Equal(399.0, Util.anomalia(-1), 9);
            Assert.Equal(10.0, Util.anomalia(810), 9);
            Assert.Equal(399.0, Util.adjang(-1, 400), 9);
            // The radian form wraps by whole turns of 2π, so 0.5 + 4π comes back to 0.5.
            Assert.Equal(0.5, Util.adjangp(0.5 + 4 * System.Math.PI), 9);
        }

        [Fact]
        public void SexagesimalAndCentesimalConversionsAreInverse()
        {
            // 45 degrees 00' 00" = 50 gon; 41 deg 30' 30" = 41.508333 deg = 46.120370 gon
            Assert.Equal(50.0, Util.daRadiantiAGradi(45.0), 9);
            // The input is packed as degrees.minutesseconds, so 41.3030 reads as 41°30'30". The
            // reverse call rebuilds that packed form from gon.
            Assert.Equal(46.1203704, Util.daRadiantiAGradi(41.3030), 6);
            Assert.Equal(45.0, Util.dagac(50.0), 9);
            Assert.Equal(41.3030, Util.dagac(46.12037037037), 6);
        }

        [Fact]
        public void PfcompletoCompletesSheetAndComune()
        {
            // The number is padded to four digits, then the comune code is added after a slash.
            Assert.Equal("PF12/0007/A123", Util.pfcompleto("PF12", 7, "A123"));
            // A number already given after the slash is kept, and 7 is ignored.
            Assert.Equal("PF12/0003/A123", Util.pfcompleto("PF12/0003", 7, "A123"));
            // A name like P12 comes back unchanged.
            Assert.Equal("P12", Util.pfcompleto("P12", 7, "A123"));
        }
    }
}
