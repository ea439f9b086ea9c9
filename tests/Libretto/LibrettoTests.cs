/*
 * Checks that the booklet parser reads every row kind of a sample text and writes it back
 * unchanged, that a bad row is reported with its position, and that the ArcInfo export and the
 * computation result survive a save and reload. Each test builds its text from Sample, usually
 * filling the {V} placeholder with a version string. Parsing goes through Load, which sets the
 * Italian culture on the thread first; reloads then use the byte-array constructor on the same
 * thread. Text comparisons go through Text, which drops a leading byte-order mark.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using IT.JALNORIA.Libretto.DAT;
using IT.JALNORIA.Libretto.ELAB;
using Xunit;

namespace Beldetor.Tests
{
    public class LibrettoTests
    {
        // One row of each kind: header, precisions, comment, stations, A/B/C observations, alignment,
        // traverse, contour, isolated point, PF and known point, GPS station and rover, prospetto.
        internal const string Sample =
            "0|15032023|123|0021|0010|F123|ROSSI MARIO|GEOMETRA|TN|1234|RSSMRA80A01L378X|mario.rossi@pec.it|\r\n" +
            "9|500|10|20|650000|{V}|FR||\r\n" +
            "6|Rilievo di prova|\r\n" +
            "1|100|1.55|STAZIONE 1|\r\n" +
            "2|PF01/0010/0021|12.3456|150.123||\r\n" +
            "2|101|123.4567|45.678|SPIGOLO|\r\n" +
            "2|102|150.1234|99.8765|50.123|CON ZENIT|\r\n" +
            "2|103|180|100|60|1.6|CON MIRA|\r\n" +
            "1|200||\r\n" +
            "4|200|100|0||\r\n" +
            "2|201|300|30||\r\n" +
            "5|202|12.34|1.5|ALLINEAMENTO|\r\n" +
            "3|4|100|200|101|100|\r\n" +
            "7|5|101|102|103|201|101|RC|\r\n" +
            "7|1|202|PS|\r\n" +
            "8|PF01/0010/0021|5100000.123|650000.456|1||\r\n" +
            "8|300|5100100|650100|9|?|\r\n" +
            "1|1000|4300000.123,900000.456,4600000.789|1.5|BASE|\r\n" +
            "6|L1|01022023-10.30|01022023-11.00|BAS|PDOP=3|\r\n" +
            "2|1001|1.234,2.345,3.456|0.001,0.001,0.001,0,0,0|PDOP=2|1.5|ROVER|\r\n";
        /// <summary>
        /// Division-statement rows of kind 6, with their space padding kept exactly, because the
        /// write-back test compares the serialized text character for character; TNBZ_F appears
        /// once, so the first test can swap it for TNBZ_M.
        /// </summary>
        const string Prospetto =
            "6|RILIEVO PARTICELLE / APPROSSIMATO                                                      |\r\n" +
            "6|TNBZ_F|2| |\r\n" +
            "6|1|  1|F123       |01|1|    1000|    |      |F123/1     |01      |1|     600|      1.23|      0.98| |\r\n" +
            "6|2|  1|F123       |1|F123/1     |     600|\r\n";

        internal static Libretto Load(string text)
        {
            // Both culture and UI culture become it-IT and stay so for the rest of the test on
            // this thread, so culture-dependent parsing and formatting inside the library run
            // under the Italian culture.
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("it-IT");
            return new Libretto(Encoding.Default.GetBytes(text));
        }

        /// <summary>
        /// Decodes with the same Encoding.Default that Load encodes with, and trims a leading
        /// U+FEFF so a byte-order mark written by the serializer does not break string equality.
        /// </summary>
        static string Text(byte[] b) { return Encoding.Default.GetString(b).TrimStart('\uFEFF'); }

        [Fact]
        public void EveryRowTypeParsesAndWritesBack()
        {
            // The version comes from a fresh Riga9, and line endings become Environment.NewLine,
            // because the written text must equal this source exactly.
            string src = (Sample.Replace("{V}", new Riga9().Versione) + Prospetto.Replace("TNBZ_F", "TNBZ_M")).Replace("\r\n", Environment.NewLine);
            Libretto lib = Load(src);
            Assert.Equal(src, Text(lib.SerializeLibrettoAsByteArray()));
            // the survey rows in the form of the computation, on a stream read from its start
            Libretto survey = Load(Sample.Substring(0, Sample.IndexOf("1|1000|")).Replace("{V}", new Riga9().Versione));
            // Cutting at the first GPS station leaves only the total-station rows; the expected
            // content is each row's RigaElaborazione plus Environment.NewLine, concatenated in
            // order.
            using (var rows = new StreamReader(survey.SerializeLibrettoElaborazione(), Encoding.Default))
                Assert.Equal(string.Concat(survey.RigheLibretto.Select(r => r.RigaElaborazione() + Environment.NewLine)), rows.ReadToEnd());
            // Eighteen types, one per Sample row after rows 0 and 9; the four division-statement
            // rows are not in this list. Kind depends on context and content: a 1 row with a
            // comma-separated triple becomes Riga1_GPS and the 6 row after it Riga6_GPS, 2 rows
            // become A, B or C with two, three or four numbers after the point name, 7 rows split
            // on their second field, and 8 rows split between the PF name and a plain number.
            Assert.Equal(new[] { typeof(Riga6), typeof(Riga1_Celerimetrica), typeof(Riga2_Celerimetrica_A), typeof(Riga2_Celerimetrica_A),
                typeof(Riga2_Celerimetrica_B), typeof(Riga2_Celerimetrica_C), typeof(Riga1_Celerimetrica), typeof(Riga4), typeof(Riga2_Celerimetrica_A),
                typeof(Riga5), typeof(Riga3), typeof(Riga7_Contorno), typeof(Riga7_PuntoIsolato), typeof(Riga8_PuntoFiduciale), typeof(Riga8_PuntoNoto),
                typeof(Riga1_GPS), typeof(Riga6_GPS), typeof(Riga2_GPS) }, lib.RigheLibrettoWithoutRow0andRow9.Select(r => r.GetType()));
            // The division-statement rows yield exactly one parcel entry and one area movement.
            Assert.Single(lib.ProspettoDivisione.DatiParticelle);
            Assert.Single(lib.ProspettoDivisione.MovimentiSuperfici);
            // the zenith row is written for the computation as a plain A row with the horizontal distance
            string[] a = lib.RigheLibrettoWithoutRow0andRow9[4].RigaElaborazione().Split('|');
            Assert.Equal(new[] { "2", "102", "150.1234" }, a.Take(3));
            // Parsed with the invariant culture, so the figure uses a dot even under it-IT; 50.123
            // × sin(99.8765 gon) ≈ 50.12291, which rounds to 50.1229 at four places.
            Assert.Equal(50.1229, double.Parse(a[3], CultureInfo.InvariantCulture), 4);
        }

        [Fact]
        public void DecimalHeightWithoutNoteAndUnknownReferenceSurviveSaveAndReload()
        {
            // The station row keeps its decimal height 1.55 but loses its note, and the known
            // point's reference field becomes *** instead of ?.
            Libretto lib = Load(Sample.Replace("{V}", new Riga9().Versione).Replace("1|100|1.55|STAZIONE 1|", "1|100|1.55||").Replace("|9|?|", "|9|***|"));
            byte[] saved = lib.SerializeLibrettoAsByteArray();
            // The *** reference must be written as it was read.
            Assert.Contains("8|300|5100100|650100|9|***|", Text(saved));
            // Index 1 is the first station, right after the comment row.
            Riga1_Celerimetrica station = (Riga1_Celerimetrica)new Libretto(saved).RigheLibrettoWithoutRow0andRow9[1];
            // Compared as a decimal, so 1.55 must come back exactly, not as a nearby binary value.
            Assert.Equal(1.55m, station.AltezzaStrumentale);
            Assert.True(string.IsNullOrEmpty(station.Nota));
        }

        [Fact]
        public void BadRowIsReportedWithItsLineInTheFormatException()
        {
            // Only the bearing of point 101 is corrupted, with an x among its digits.
            string src = Sample.Replace("{V}", "1.0.0-RTAA").Replace("2|101|123.4567|45.678|SPIGOLO|", "2|101|12x.4|45.678|SPIGOLO|");
            FormatException ex = Assert.Throws<FormatException>(() => Load(src));
            // The corrupted row is the sixth line of Sample counting from 1, and the message also
            // carries the raw line.
            Assert.StartsWith("Row 6: ", ex.Message);
            Assert.Contains("2|101|12x.4|45.678|SPIGOLO|", ex.Message);
        }

        [Fact]
        public void ArcInfoOfBookletAndResultSerializes()
        {
            Libretto lib = Load(Sample.Replace("{V}", "1.0.0-RTAA") + Prospetto);
            // Coordinates are given only for the PF, station 100 and point 101; other points have
            // none.
            Elaborazione el = new Elaborazione();
            el.CoordinatePunti.Add(new CoordinatePunto { NomePunto = "PF01/0010/0021", CoordinataNord = 5100000.123, CoordinataEst = 650000.456 });
            el.CoordinatePunti.Add(new CoordinatePunto { NomePunto = "100", CoordinataNord = 5100010.5, CoordinataEst = 650020.25 });
            el.CoordinatePunti.Add(new CoordinatePunto { NomePunto = "101", CoordinataNord = 5100030, CoordinataEst = 650040 });
            byte[] apr = new IT.JALNORIA.Libretto.APR.ArcInfo(lib, el).SerializeAsByteArray();
            string[] lines = Text(apr).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            // Nine lines in all; the next asserts check that the second, third and fourth lines
            // carry the PF, point 101 and station 100.
            Assert.Equal(new[] { "0", "1", "2", "3", "6", "6", "7", "7", "7" }, lines.Select(l => l.Split('|')[0]));
            Assert.Contains("PF01/0010/0021", lines[1]);
            Assert.Contains("101", lines[2]);
            Assert.Contains("100", lines[3]);
            // read back, the station keeps its name, coordinates and note, and the point its note
            var back = new IT.JALNORIA.Libretto.APR.ArcInfo(apr);
            // Exactly one graphic station is read back: station 100, with its coordinates from the
            // result and its note from the booklet.
            Assert.Equal(new object[] { "100", 5100010.5, 650020.25, "STAZIONE 1" },
                back.StazioniGrafiche.Select(r => new object[] { r.IdentificativoPunto, r.CoordNord, r.CoordEst, r.Nota }).Single());
            // Only one observed point is read back, and it keeps the booklet's note.
            Assert.Equal("SPIGOLO", back.PuntiOsservati.Single().Nota);
        }

        [Fact]
        public void ElaborazioneSurvivesXmlSaveAndLoad()
        {
            Elaborazione el = new Elaborazione { Anno = 2023, Protocollo = 123, Cartografia = 'G', TipoElaborazione = RisultatoElaborazione.Corretto };
            el.CoordinatePunti.Add(new CoordinatePunto { NomePunto = "101", CoordinataNord = 5100030.125, CoordinataEst = 650040.5, SqmCoordinataNord = 0.004 });
            // The name's commune part is 21 without leading zeros; Comune is never set here, yet
            // after the round trip it is expected to be 21.
            PuntoFiducialeRilevato pf = new PuntoFiducialeRilevato { Nome = "PF01/0010/21", CoordinataNord = 5100000.123 };
            pf.TipoPuntoFiduciale = PuntoFiducialeRilevato.TipiPuntoFiduciale.PF3D;
            el.PFRilevati.Add(pf);
            el.Errori.Add(new ErroreElaborazione { Riga = 7, LivelloErrore = System.Diagnostics.EventLogEntryType.Warning, Errore = "w" });
            TablesPoligonaliAperte t = new TablesPoligonaliAperte();
            // Nine values; the last one, "7", is expected back under column Y.
            t.tablePoligonaliAppendRow("0", "101", "1", "2", "3", "4", "5", "6", "7");
            el.Testi.tPoligonali.Add(t);
            // The second argument is the key: EsitoWithKey.Get with "sqmAPost" returns "sqm".
            el.Testi.esitoAppend("sqm", "sqmAPost");

            Elaborazione back = Elaborazione.deserializeELAB(el.SerializeAsByteArray());
            Assert.Equal(RisultatoElaborazione.Corretto, back.TipoElaborazione);
            Assert.Equal(5100030.125, back.CoordinatePunti[0].CoordinataNord);
            Assert.Equal(PuntoFiducialeRilevato.TipiPuntoFiduciale.PF3D, back.PFRilevati[0].TipoPuntoFiduciale);
            Assert.Equal(21, back.PFRilevati[0].Comune);
            Assert.Equal(7, back.Errori[0].Riga);
            Assert.Equal("7", ((TablesPoligonaliAperte)back.Testi.tPoligonali[0]).tablePoligonali.Rows[0]["Y"]);
            Assert.Equal("sqm", back.Testi.EsitoWithKey.Get("sqmAPost"));
        }
    }
}
