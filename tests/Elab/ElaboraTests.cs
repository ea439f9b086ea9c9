/*
 * Runs the survey processing on booklets built from a table of true coordinates and checks what it
 * returns. The ILibrettoBL it calls is answered by ArchivioProva, a remoting proxy that handles
 * only ReadPuntiFiducialiTE. It serves PF coordinates from a static dictionary that Elabora fills
 * before each run. Readings are derived from the true coordinates, so a clean booklet must
 * reproduce them; each error test shifts chosen readings or leaves a PF out of the archive. xUnit
 * runs one class's tests one after another, so the shared dictionary holds one run's points at a
 * time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using Beldetor.Base.Agent;
using Beldetor.PGEO.BusinessLogicInterface;
using IT.JALNORIA.Elab;
using IT.JALNORIA.Libretto.ELAB;
using IT.JALNORIA.Util;
using Xunit;
using RM = IT.JALNORIA.ResourceManager.ResourceManager;

namespace Beldetor.Tests
{
    /// <summary>PF archive of the tests: the ILibrettoBL of the "blSection" agent (fetcher Custom), answering the PF reads.</summary>
    public class ArchivioProva : RealProxy, IInstanceFetcher
    {
        /// <summary>
        /// Keyed by PF number; each value holds the point's east and north.
        /// </summary>
        public static Dictionary<int, double[]> Pf = new Dictionary<int, double[]>();

        public ArchivioProva() : base(typeof(ILibrettoBL)) { }

        /// <summary>
        /// Whatever type or key is asked for, the same transparent proxy is returned.
        /// </summary>
        public object Get(Type requestedType, string additionalKey) { return GetTransparentProxy(); }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage c = (IMethodCallMessage)msg;
            object[] a = c.Args;
            // Every method other than ReadPuntiFiducialiTE returns false.
            object r = false;
            if (c.MethodName == "ReadPuntiFiducialiTE")
            {
                var l = new List<Beldetor.PGEO.Entities.PuntoFiduciale>();
                double[] p;
                // The casts expect argument 0 as a long municipality, 1 as an int number and 2 as
                // a short sheet; only municipality 21 and sheet 10 are answered, with zero or one
                // point.
                if ((long)a[0] == 21 && (short)a[2] == 10 && Pf.TryGetValue((int)a[1], out p))
                    l.Add(new Beldetor.PGEO.Entities.PuntoFiduciale { XUtm = p[0], YUtm = p[1], AtteId = 1 });
                // Argument 6 is the out count; returning the whole argument array as out arguments
                // carries it back to the caller.
                a[6] = (long)l.Count;
                r = l;
            }
            return new ReturnMessage(r, a, a.Length, c.LogicalCallContext, c);
        }
    }

    public class ElaboraTests
    {
        // true map coordinates E, N; PF in the archive of municipality 21, sheet 10
        static readonly Dictionary<string, double[]> Vero = new Dictionary<string, double[]>
        {
            { "PF01", new[] { 650000.0, 5100000.0 } }, { "PF02", new[] { 650300.0, 5100050.0 } },
            { "PF03", new[] { 650120.0, 5100260.0 } }, { "PF04", new[] { 650380.0, 5100300.0 } },
            { "1", new[] { 650100.0, 5100100.0 } }, { "2", new[] { 650250.0, 5100150.0 } },
            { "101", new[] { 650120.0, 5100080.0 } }, { "104", new[] { 650200.0, 5100090.0 } },
            { "102", new[] { 650190.0, 5100140.0 } }, { "103", new[] { 650130.0, 5100150.0 } },
            { "201", new[] { 650151.0, 5100107.5 } }, { "3", new[] { 650500.0, 5100500.0 } }, { "301", new[] { 650520.0, 5100530.0 } }
        };

        /// <summary>
        /// angdor works on the segment from (0,0) to (0,1) and sets m by reference; dividing a map
        /// distance by this factor gives the ground distance written in readings. The default mean
        /// east matches the 650000 in the booklet's row 9.
        /// </summary>
        internal static double Scala(int estMedia = 650000)
        {
            double m = 1, dz = 0, cd = 0, sd = 0;
            Util.angdor(0, 0, 0, 1, ref dz, ref cd, ref sd, ref m, estMedia < 300000 ? 'C' : 'G', 0, estMedia);
            return m;
        }

        /// <summary>
        /// Azimuth from a to b in radians, clockwise from north: for 1 to 2 it is atan2(150, 50),
        /// about 1.249.
        /// </summary>
        static double Az(string a, string b) { return Math.Atan2(Vero[b][0] - Vero[a][0], Vero[b][1] - Vero[a][1]); }
        static double Dist(string a, string b) { return Math.Sqrt(Math.Pow(Vero[b][0] - Vero[a][0], 2) + Math.Pow(Vero[b][1] - Vero[a][1], 2)); }

        /// <summary>Station row and its readings: circle turned by om, ground distances; err adds to a reading "station-point:dDir:dDist".</summary>
        static string Stazione(string s, double om, string punti, params string[] err)
        {
            StringBuilder b = new StringBuilder("1|" + s + "|\r\n");
            foreach (string p in punti.Split(','))
            {
                // Takes the first err entry for this station and point, parsed with the invariant
                // culture; without one, both offsets are zero.
                double[] e = err.Select(x => x.Split(':')).Where(x => x[0] == s + "-" + p).Select(x => new[] { double.Parse(x[1], CultureInfo.InvariantCulture), double.Parse(x[2], CultureInfo.InvariantCulture) }).FirstOrDefault() ?? new double[2];
                // PF names get the sheet and municipality suffix. The reading is the azimuth in
                // the readings' angle unit, minus the circle orientation, plus the direction
                // offset, normalised by anomalia. The distance is the map distance divided by the
                // scale, plus the distance offset.
                b.AppendFormat(CultureInfo.InvariantCulture, "2|{0}|{1:0.00000}|{2:0.0000}||\r\n", p.StartsWith("PF") ? p + "/0010/0021" : p, Util.anomalia(Az(s, p) * Costanti.RGC - om + e[0]), Dist(s, p) / Scala() + e[1]);
            }
            return b.ToString();
        }

        static string Libretto(string altro = "", params string[] err)
        {
            double t = Az("1", "2"), x = Vero["201"][0] - Vero["1"][0], y = Vero["201"][1] - Vero["1"][1];
            // Row 5 places 201 on the line from 1 towards 2: x·sin t + y·cos t along it and x·cos
            // t − y·sin t across it, positive to the right. With x 51 and y 7.5 that is about
            // 50.76 m along and 9.01 m right, before dividing by the scale. The traverse row, the
            // closed contour row and any extra text follow.
            return "0|15032023|123|0021|0010|F123|ROSSI MARIO|GEOMETRA|TN|1234|RSSMRA80A01L378X|mario.rossi@pec.it|\r\n9|500|10|20|650000|1.0-RTAA|FR||\r\n" +
                Stazione("1", 37.1234, "PF01,PF03,2,101,102,103,104", err) + Stazione("2", 312.5, "1,PF02,PF04,101,102,103,104", err) +
                string.Format(CultureInfo.InvariantCulture, "4|1|2|0||\r\n5|201|{0:0.0000}|{1:0.0000}||\r\n", (x * Math.Sin(t) + y * Math.Cos(t)) / Scala(), (x * Math.Cos(t) - y * Math.Sin(t)) / Scala()) +
                "3|4|PF01|1|2|PF02|\r\n7|5|101|104|102|103|101|RC|\r\n" + altro;
        }

        static Elaborazione Elabora(string dat, params int[] pf)
        {
            // Only the PF numbers passed are in the archive; leaving out 4 makes PF04 unknown.
            ArchivioProva.Pf = pf.ToDictionary(i => i, i => Vero["PF0" + i]);
            // Messages are compared using the it-IT resources.
            RM.Culture = new CultureInfo("it-IT");
            var lib = LibrettoTests.Load(dat);
            Elabora e = new Elabora();
            // execute builds the result, and CodaElaborazione then completes it by reference.
            Elaborazione el = e.execute(lib, false);
            e.CodaElaborazione(lib, ref el);
            return el;
        }

        [Fact]
        public void SurveyComesBackWithTrueCoordinatesAreaAndTraverseClosure()
        {
            Elaborazione el = Elabora(Libretto(), 1, 2, 3, 4);
            Assert.Empty(el.Errori);
            Assert.Equal(RisultatoElaborazione.Corretto, el.TipoElaborazione);
            // PFs come from the archive, and names starting with 3 belong to a station that only
            // other tests add; each remaining point must lie within 3 mm of its true position.
            foreach (var v in Vero.Where(v => !v.Key.StartsWith("PF") && v.Key[0] != '3'))
            {
                CoordinatePunto p = el.CoordinatePunti.Single(c => c.NomePunto == v.Key);
                Assert.True(Math.Abs(p.CoordinataEst - v.Value[0]) < 0.003 && Math.Abs(p.CoordinataNord - v.Value[1]) < 0.003, v.Key);
            }
            // Stations come first in the coordinate list, in booklet order.
            Assert.Equal(new[] { "1", "2" }, el.CoordinatePunti.Take(el.NumeroStazioni).Select(c => c.NomePunto));
            // Five detail points: 101 to 104 and 201.
            Assert.Equal(5, el.NumeroPuntiDettaglio);
            // contour 101-104-102-103: shoelace area of the true corners
            string[] k = { "101", "104", "102", "103" };
            // Relative to 101 the corners are (0,0), (80,10), (70,60) and (10,70), giving 4100 +
            // 4300 = 8400 and an area of 4200 m².
            double area = Math.Abs(Enumerable.Range(0, 4).Sum(i => Vero[k[i]][0] * Vero[k[(i + 1) % 4]][1] - Vero[k[(i + 1) % 4]][0] * Vero[k[i]][1])) / 2;
            Assert.Equal(area, Assert.Single(el.Aree).AreaAssociata, 1);
            // open traverse PF01-1-2-PF02: closes within tolerance on PF02
            TablesPoligonali t = Assert.Single(el.Testi.tPoligonali);
            Assert.Contains(RM.GetString("POLINTOLL"), t.AfterTable);
            DataRow ultimo = t.tablePoligonali.Rows.Cast<DataRow>().Last(r => r["NomeVertice"] as string == "PF02/0010/0021");
            // The X column holds the north coordinate and the Y column the east.
            Assert.Equal(Vero["PF02"][1], double.Parse((string)ultimo["X"]), 2);
            Assert.Equal(Vero["PF02"][0], double.Parse((string)ultimo["Y"]), 2);
            Assert.Equal(2, el.CoppiePF.Count);
            Assert.All(el.CoppiePF, c => Assert.True(Math.Abs(c.Differenza) < 0.005));
            Assert.All(el.PFRilevati, p => Assert.Equal(PuntoFiducialeRilevato.TipiPuntoFiduciale.TAF, p.TipoPuntoFiduciale));
            Assert.Equal(2, el.TriangolazioniPF.Count);
            Assert.Contains(el.CollegamentiStazioneStazione, s => s.PuntoInizio == "1" && s.PuntoFine == "2");
        }

        [Fact]
        public void PfGivenByARow8IsFixedTriangulatedAndTypedAsSurveyed()
        {
            // Row 8 writes north before east; PF04 comes from this row instead of the archive,
            // which holds only PF01 to PF03.
            Elaborazione el = Elabora(Libretto(string.Format(CultureInfo.InvariantCulture, "8|PF04/0010/0021|{1:0.000}|{0:0.000}|1||\r\n", Vero["PF04"][0], Vero["PF04"][1])), 1, 2, 3);
            Assert.Empty(el.Errori);
            Assert.Equal(2, el.TriangolazioniPF.Count);
            // Sorted by name, PF04 is last and is the only point typed Rilevato.
            Assert.Equal(new[] { "TAF", "TAF", "TAF", "Rilevato" }, el.PFRilevati.OrderBy(p => p.Nome).Select(p => p.TipoPuntoFiduciale.ToString()));
        }

        [Fact]
        public void PfMissingFromTheArchiveIsAnError()
        {
            Elaborazione el = Elabora(Libretto(), 1, 2, 3);
            ErroreElaborazione e = Assert.Single(el.Errori, x => x.LivelloErrore == EventLogEntryType.Error);
            Assert.Equal(string.Format(RM.GetString("PuntoNonTrovatoInTAF"), "PF04/0010/0021"), e.Errore);
            // Row 14 is station 2's reading to PF04: two header rows, station 1 with seven
            // readings, station 2, then 1, PF02 and PF04.
            Assert.Equal(14, e.Riga);
            Assert.Equal(PuntoFiducialeRilevato.TipiPuntoFiduciale.Nebbia, el.PFRilevati.Single(p => p.Nome == "PF04/0010/0021").TipoPuntoFiduciale);
            Assert.Equal(RisultatoElaborazione.Errori, el.TipoElaborazione);
        }

        [Fact]
        public void StationWithoutCommonPointsIsNotOriented()
        {
            Elaborazione el = Elabora(Libretto(Stazione("3", 10, "301")), 1, 2, 3, 4);
            ErroreElaborazione e = Assert.Single(el.Errori);
            Assert.Equal(string.Format(RM.GetString("StazNonOrientata"), "3"), e.Errore);
            // Station 3 is the 23rd row, after the 22 rows of the base booklet.
            Assert.Equal(23, e.Riga);
            Assert.DoesNotContain(el.CoordinatePunti, c => c.NomePunto == "301");
        }

        [Fact]
        public void TraverseOutOfToleranceIsAnError()
        {
            Elaborazione el = Elabora(Libretto("", "1-2:0:0.5", "2-1:0:0.5"), 1, 2, 3, 4);
            ErroreElaborazione e = Assert.Single(el.Errori, x => x.LivelloErrore == EventLogEntryType.Error);
            Assert.Equal(RM.GetString("POLOUTTOLL"), e.Errore);
            // Row 21 is the traverse row, after rows 4 and 5 at 19 and 20.
            Assert.Equal(21, e.Riga);
        }

        [Fact]
        public void RepeatedStationWhoseForwardReadingsStraddleZeroStillCloses()
        {
            // station 1 is set up twice; its readings to 2 are 399.9999 and, turned into the first setup, 0.0002 gon
            const string punti = "PF01,PF03,2,101,102,103,104";
            // om puts the reading to 2 at −0.0001 before normalising; the extra setup, turned by
            // 50 and shifted by 0.0003, reads −49.9998, which is 0.0002 once the 50 is taken back.
            double om = Az("1", "2") * Costanti.RGC + 0.0001;
            Elaborazione el = Elabora(Libretto(Stazione("1", om + 50, "PF01,2", "1-2:0.0003:0")).Replace(Stazione("1", 37.1234, punti), Stazione("1", om, punti)), 1, 2, 3, 4);
            Assert.DoesNotContain(el.Errori, x => x.LivelloErrore == EventLogEntryType.Error);
            Assert.Contains(RM.GetString("POLINTOLL"), Assert.Single(el.Testi.tPoligonali).AfterTable);
        }

        [Fact]
        public void BlunderShowsAsTheLargestNormalisedResidual()
        {
            // 103 is seen from both stations with direction and distance: its distance from 2 is 0.5 m off
            Elaborazione el = Elabora(Libretto("", "2-103:0:0.5"), 1, 2, 3, 4);
            ErroreElaborazione e = Assert.Single(el.Errori);
            Assert.Equal(EventLogEntryType.Warning, e.LivelloErrore);
            // Row 17 is station 2's reading to 103, after 1, PF02, PF04, 101 and 102.
            Assert.Equal(17, e.Riga);
            Assert.Contains("103", e.Errore);
        }
    }
}
