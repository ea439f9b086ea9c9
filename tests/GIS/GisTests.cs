/*
 * Opens the GIS form on a small synthetic survey and drives it through its handlers and map
 * clicks. It checks the layers and table of contents built on opening, distance and area
 * measuring, and vectorised lines and an alignment saved back as booklet rows. It also checks that
 * a DXF export is read back by the DXF import, and that printing gives a PDF. Layer keys start
 * with the survey's year and protocol, here "2024_15". The constructor sets the it-IT culture,
 * which the expected label texts follow.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IT.JALNORIA.Libretto.DAT;
using IT.JALNORIA.Libretto.ELAB;
using MapWinGIS;
using Xunit;
using ZALROVEX;
using Libretto = IT.JALNORIA.Libretto.DAT.Libretto;
using static Beldetor.Tests.TestDomain;

namespace Beldetor.Tests
{
    /// <summary>
    /// The GIS view (008 FrmMain over the 012 map wrapper) opened on a processed booklet, driven through its own handlers
    /// and the map's mouse events as a user would.
    /// </summary>
    public class GisTests
    {
        public GisTests()
        {
            // The thread culture and the resource manager both use it-IT, so texts such as
            // "Totale: 40 m" come out in that language.
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("it-IT");
            IT.JALNORIA.ResourceManager.ResourceManager.Culture = Thread.CurrentThread.CurrentCulture;
        }

        /// <summary>A processed survey: two stations, the 20 x 20 m parcel 1-2-3-4, one PF; traverse 100-200.</summary>
        internal static Elaborazione Rilievo()
        {
            // Year 2024 and protocol 15 give the layer key prefix and the "15/2024" title.
            var e = new Elaborazione { Anno = 2024, Protocollo = 15 };
            // Points 100 and 200 lie 40 m apart on an east line; points 1 to 4 are the corners
            // from (1010, 2010) to (1030, 2030).
            foreach (var p in new[] { ("100", 1000.0, 2000.0), ("200", 1040.0, 2000.0), ("1", 1010.0, 2010.0), ("2", 1030.0, 2010.0), ("3", 1030.0, 2030.0), ("4", 1010.0, 2030.0) })
                e.CoordinatePunti.Add(new CoordinatePunto { NomePunto = p.Item1, CoordinataEst = p.Item2, CoordinataNord = p.Item3, SqmCoordinataEst = 0.02, SqmCoordinataNord = 0.01 });
            // The PF becomes the seventh shape of the point layer.
            e.PFRilevati.Add(new PuntoFiducialeRilevato { Nome = "PF01/0010/0322", CoordinataEst = 1020, CoordinataNord = 2050 });
            e.Poligonali.Add(new Poligonale { Vertici = new List<Vertice> { new Vertice { Nome = "100", TipoLinea = "PV" }, new Vertice { Nome = "200", TipoLinea = "PV" } } });
            e.SchemaRilievo.Add(new SchemaRilievo { Punti = new List<string> { "100", "1", "2" } });
            e.CollegamentiStazioneStazione.Add(new SegmentoOsservazioni("100", "200"));
            e.CollegamentiStazionePuntoNoto.Add(new SegmentoOsservazioni("100", "PF01/0010/0322"));
            return e;
        }

        /// <summary>The sample booklet without its GPS rows, moved to municipality 100 (Trento), checked as the program does on opening it.</summary>
        static Libretto Booklet()
        {
            // The text is cut before its first "1|1000|" row, the {V} placeholder becomes the
            // version of a new Riga9, and "0021" becomes "0100".
            Libretto lib = LibrettoTests.Load(LibrettoTests.Sample.Substring(0, LibrettoTests.Sample.IndexOf("1|1000|")).Replace("{V}", new Riga9().Versione).Replace("0021", "0100"));
            BL.ValidateLibrettoCustom(lib);
            return lib;
        }

        static FrmMain Open(Elaborazione e, Libretto lib = null)
        {
            // A missing booklet becomes an empty Libretto; the fixed size keeps the map's pixel
            // extent the same on each run.
            var f = new FrmMain(lib ?? new Libretto(), e) { Size = new System.Drawing.Size(1100, 900) };
            f.Show();
            // DoEvents lets the messages queued by Show run before the layers are read.
            Application.DoEvents();
            return f;
        }

        /// <summary>
        /// Resolves the layer key to a handle on the map and casts that layer's object to a
        /// Shapefile.
        /// </summary>
        static Shapefile Layer(FrmMain f, string key) =>
            (Shapefile)f.Mappa.MapMain.get_GetObject(MapWinGisIT.Support.LayerKeyToLayerHandle(f.Mappa.MapMain, key));

        [Fact]
        public void GisViewOpensTheProcessedBookletWithItsLayers()
        {
            using (var f = Open(Rilievo()))
            {
                Assert.Equal(6, f.Mappa.MapMain.NumLayers);
                // Seven shapes: the six survey points and the PF.
                Assert.Equal(7, Layer(f, "2024_15Point").NumShapes);
                // The two vertex shapes are the traverse vertices, and the two observation shapes
                // are the two station links.
                Assert.Equal(2, Layer(f, "2024_15Vertex").NumShapes);
                Assert.Equal(1, Layer(f, "2024_15Poly").NumShapes);
                Assert.Equal(2, Layer(f, "2024_15Oss").NumShapes);
                // Field 0 of shape 6 holds the PF's name.
                Assert.Equal("PF01/0010/0322", Layer(f, "2024_15Point").get_CellValue(0, 6));
                TreeNode main = f.trwTOC.Nodes.Find("LibrettoPrincipale", false)[0];
                Assert.EndsWith("15/2024", main.Text);
                // the PF triangle layer is empty, so its legend node went
                Assert.Equal(4, main.Nodes.Count);
                Assert.Equal(7, Field<DataGridView>(f, "dgrViewPunti").Rows.Count);
            }
        }

        [Fact]
        public void MeasuresADistanceAndAnAreaOnSnappedPoints()
        {
            using (var f = Open(Rilievo()))
            {
                Field<ToolStripButton>(f, "butMisuraLung").PerformClick();
                // The lines from 1 to 2 and from 2 to 3 are two 20 m legs; the right click ends
                // the measure at 40 m.
                Click(f, 1010, 2010); Click(f, 1030, 2010); Click(f, 1030, 2030, MouseButtons.Right);
                Assert.Equal("Totale: 40 m", Field<Label>(f, "lblTotale").Text);
                Field<ToolStripButton>(f, "butMisuraArea").PerformClick();
                // The four corners of the parcel give 20 × 20 = 400 m² and a perimeter of 80 m.
                Click(f, 1010, 2010); Click(f, 1030, 2010); Click(f, 1030, 2030); Click(f, 1010, 2030, MouseButtons.Right);
                Assert.Equal("Area: 400 m²", Field<Label>(f, "lblTotale").Text);
                Assert.Equal("Perimetro: 80 m", Field<Label>(f, "lblSegmento").Text);
            }
        }

        [Fact]
        public void VectorisedContourAndAlignmentComeBackAsBookletRows()
        {
            using (var f = Open(Rilievo()))
            {
                List<RigaLibretto> righe = null;
                // Captures the rows the form raises on saving.
                f.SaveLibrettoEvent += (r, reload) => righe = r;
                Call(f, "butNewVettorizzazione_Click", f, EventArgs.Empty);
                Click(f, 1010, 2010); Click(f, 1030, 2010);
                // Switching colour after two vertices splits the polyline: the saved rows below
                // hold the vertices before and after the switch.
                Field<RadioButton>(f, "rbtNero").Checked = true;
                Click(f, 1030, 2030); Click(f, 1010, 2030); Click(f, 1010, 2010);
                Call(f, "butAcceptPoligonale_Click", f, EventArgs.Empty);
                // a second polyline started and discarded leaves the first one to be saved
                Call(f, "butNewVettorizzazione_Click", f, EventArgs.Empty);
                Call(f, "butDiscardPoligonale_Click", f, EventArgs.Empty);
                Assert.True(Field<MenuItem>(f, "menuItemSalva").Enabled);
                // alignment 100 -> 200 (due east); point 10 at 5 m along it and 3 m to its right
                Call(f, "btnAvviaAllineamento_Click", f, EventArgs.Empty);
                // Clicking 100 and then 200 sets an alignment due east.
                Click(f, 1000, 2000); Click(f, 1040, 2000);
                Call(f, "btnAccettaAllineamento_Click", f, EventArgs.Empty);
                Field<TextBox>(f, "fldNomePunto").Text = "10";
                Field<TextBox>(f, "fldProgressiva").Text = "5";
                Field<TextBox>(f, "fldSquadro").Text = "3";
                // Facing due east, 3 m to the right is 3 m south, so point 10 lands at (1000 + 5,
                // 2000 − 3) = (1005, 1997) as the eighth point shape.
                Call(f, "btnInsertPoint_Click", f, EventArgs.Empty);
                Button fine = Field<Button>(f, "btnFineAllineamento");
                // The end handler is raised with the end button as sender.
                Call(f, "btnFineAll", fine, EventArgs.Empty);
                Shapefile punti = Layer(f, "2024_15Point");
                Assert.Equal(8, punti.NumShapes);
                Assert.Equal(1005, punti.get_Shape(7).get_Point(0).x, 6);
                Assert.Equal(1997, punti.get_Shape(7).get_Point(0).y, 6);
                Call(f, "menuItemSalva_Click", f, EventArgs.Empty);
                // Four rows in order: the alignment, its point, then the two parts of the contour.
                Assert.Equal(4, righe.Count);
                var r4 = Assert.IsType<Riga4>(righe[0]);
                // Origin 100, orientation 200 and angle 0.
                Assert.Equal(("100", "200", 0), (r4.IdentificativoOrigine, r4.IdentificativoOrientamento, r4.Angolo));
                var r5 = Assert.IsType<Riga5>(righe[1]);
                Assert.Equal(("10", 5m, 3m), (r5.NomePunto, r5.DistanzaProgressiva, r5.Squadro));
                var c1 = Assert.IsType<Riga7_Contorno>(righe[2]);
                var c2 = Assert.IsType<Riga7_Contorno>(righe[3]);
                Assert.Equal(("RC", 5, "1 2"), (c1.ColoreTipoLinea, c1.NumeroVertici, string.Join(" ", c1.ListaVertici.Select(v => v.NomePunto))));
                // The first part, RC, takes the whole polyline's five vertices as its count and
                // lists 1 and 2; the black part continues as NC with a count of 0 and lists 3, 4
                // and 1.
                Assert.Equal(("NC", 0, "3 4 1"), (c2.ColoreTipoLinea, c2.NumeroVertici, string.Join(" ", c2.ListaVertici.Select(v => v.NomePunto))));
            }
        }

        [Fact]
        public void DxfExportWritesWhatTheDxfImportReadsBack()
        {
            var rilievo = Rilievo();
            // A second scheme over 200, 3 and 4 brings the scheme points to six.
            rilievo.SchemaRilievo.Add(new SchemaRilievo { Punti = new List<string> { "200", "3", "4" } });
            using (var f = Open(rilievo))
            {
                var geo = Field<Geometry>(f, "geometrie");
                string file = Path.Combine(geo.ShpPath, "rilievo.dxf");
                // The export and each import step are expected to return an empty string.
                Assert.Equal("", DxfExport.GeometryToDxf(geo, file));
                // The converter class is created by reflection, which allows a non-public
                // constructor.
                object dxf = Activator.CreateInstance(typeof(FrmMain).Assembly.GetType("ZALROVEX.DxfToShape"), true);
                Assert.Equal("", Call(dxf, "ConvertToShp", file, geo.ShpPath, "rilievo", true));
                Assert.Equal("", Call(dxf, "Load", f.Mappa.MapMain));
                Shapefile punti = Layer(f, "DxfPoint"), testi = Layer(f, "DxfFileText");
                // Points come back in the same order and at the same coordinates, and field 1 of
                // each text holds the matching point name.
                Assert.Equal(geo.Punti.Lista.Select(p => (p.x, p.y)), Enumerable.Range(0, punti.NumShapes).Select(i => (punti.get_Shape(i).get_Point(0).x, punti.get_Shape(i).get_Point(0).y)));
                Assert.Equal(geo.Punti.Lista.Select(p => p.Nome), Enumerable.Range(0, testi.NumShapes).Select(i => testi.get_CellValue(1, i)));
                // lines: the traverse segment, the two survey schemes, two station links; closed: two vertex circles, the error ellipses
                // of the schemes' six points
                Assert.Equal(5, Layer(f, "DxfLine").NumShapes);
                Assert.Equal(8, Layer(f, "DxfPoly").NumShapes);
            }
        }

        /// <summary>
        /// In scale on A4 and A3, and the current view: one picture inside the page, as wide as the stated scale gives its
        /// frame plus the 0.4 cm margins.
        /// </summary>
        [Fact]
        public void MapPrintGivesAPdfOfTheView() => RotoTraslazioneTests.Run(() =>
        {
            // Three runs: A4 in scale, A3 in scale, and the current view on A4.
            using (var f = Open(Rilievo(), Booklet()))
                foreach (var (inScale, a4) in new[] { (true, true), (true, false), (false, true) })
                {
                    string error, pdf = new Stampa(f.Mappa).createMappa(inScale, a4, true, true, Field<Geometry>(f, "geometrie"), out error);
                    Assert.True(pdf != null && File.Exists(pdf), error);
                    using (var d = UglyToad.PdfPig.PdfDocument.Open(pdf))
                    {
                        var page = d.GetPages().Single();
                        string text = string.Join("\n", d.GetPages().Select(p => p.Text));
                        Assert.Contains("15/2024", text);
                        // Reads the number after a label on the page, parsed with the invariant
                        // culture, so a dot is the decimal separator.
                        Func<string, double> value = label => double.Parse(System.Text.RegularExpressions.Regex.Match(text, label + @"\s*([\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
                        // The frame width in cm is the east extent in metres over the scale
                        // denominator, times 100: for example, 40 m at 1:500 gives 8 cm.
                        double frameCm = (value("destra, Est:") - value("sinistra, Est:")) / value("Scala: 1:") * 100;
                        var bounds = page.GetImages().Single().Bounds;
                        // Adding the two 0.4 cm margins and converting to points gives, for 8 cm,
                        // 8.8 / 2.54 × 72 ≈ 249.4 pt, which must be within 1% of the image width.
                        Assert.Equal((frameCm + 0.8) / 2.54 * 72, bounds.Width, 0.01 * bounds.Width);
                        // The picture must lie within the page; the message prints its bounds and
                        // the page size.
                        Assert.True(bounds.Left >= 0 && bounds.Right <= page.Width && bounds.Bottom >= 0 && bounds.Top <= page.Height, bounds + " on " + page.Width + " x " + page.Height);
                    }
                }
        });
    }
}
