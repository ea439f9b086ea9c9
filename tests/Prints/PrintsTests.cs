/*
 * Prints each report type inside a separate application domain and reads the PDFs back as text.
 * Booklet builds the shared input from LibrettoTests' sample, and Header adds a CRC over that
 * booklet's bytes. Print renders one report in the three template sets in turn, switching culture
 * before each and checking the set's heading, and AllHold then requires every expected value in
 * every text. Each test builds its own inputs for processing results, archive lists, reference
 * point lists, monographs and map prints.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Beldetor.PGEO.BusinessLogic.Prints.Models;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.BusinessLogicInterface.Prints;
using Beldetor.PGEO.Common.Helpers;
using Beldetor.PGEO.Transversal.Additional;
using Beldetor.PGEO.Transversal.Printing;
using IT.JALNORIA.Libretto.APR;
using IT.JALNORIA.Libretto.DAT;
using IT.JALNORIA.Libretto.ELAB;
using IT.JALNORIA.Libretto.OUT;
using UglyToad.PdfPig;
using Xunit;
using static Beldetor.Tests.TestDomain;

namespace Beldetor.Tests
{
    /// <summary>
    /// Prints through the agent of the local config (PrintManager, LibrettoBL over a copy of the databases): every report
    /// type a caller passes, in the three template sets, read back from the PDF text.
    /// </summary>
    public class PrintsTests
    {
        /// <summary>
        /// Same prospetto rows as in LibrettoTests but with the heading's trailing padding trimmed;
        /// Booklet appends them to the sample.
        /// </summary>
        const string Prospetto =
            "6|RILIEVO PARTICELLE / APPROSSIMATO|\r\n6|TNBZ_F|2| |\r\n" +
            "6|1|  1|F123       |01|1|    1000|    |      |F123/1     |01      |1|     600|      1.23|      0.98| |\r\n" +
            "6|2|  1|F123       |1|F123/1     |     600|\r\n";

        // Trento set (its language does not count), Bolzano German, Bolzano Italian.
        static readonly string[][] Sets = { new[] { "TN", "de-DE", "Trento" }, new[] { "BZ", "de-DE", "Bozen" }, new[] { "BZ", "it-IT", "Bolzano" } };

        static void Run(CrossAppDomainDelegate body) => TestDomain.Run("BusinessLogic/local.config", body);

        /// <summary>
        /// The resource manager copies CurrentUICulture, so it is set last.
        /// </summary>
        static void Culture(string name)
        {
            // as the program's change of language does
            Thread.CurrentThread.CurrentCulture = new CultureInfo(name);
            Localization.SetCurrentUICultureAsCurrentCulture();
            IT.JALNORIA.ResourceManager.ResourceManager.Culture = Thread.CurrentThread.CurrentUICulture;
        }

        /// <summary>The sample booklet moved to municipality 100 (Trento), read in Italian and checked as the program does.</summary>
        static Libretto Booklet(bool gps = true)
        {
            string rows = LibrettoTests.Sample.Replace("{V}", new Riga9().Versione);
            // Without GPS, the text is cut before the GPS station row '1|1000|', dropping it and
            // the two GPS rows after it. Every '0021' then becomes '0100', which moves both the
            // header's municipality and the PF name, e.g. PF01/0010/0021 to PF01/0010/0100.
            Libretto lib = LibrettoTests.Load(((gps ? rows : rows.Substring(0, rows.IndexOf("1|1000|"))) + Prospetto).Replace("0021", "0100"));
            // Validation must only not throw; its outcome is not checked.
            Get<ILibrettoBL>().ValidateLibrettoCustom(lib);
            return lib;
        }

        /// <summary>
        /// The CRC covers the booklet's serialized bytes, so any change to the sample changes it,
        /// and several prints must show this exact value.
        /// </summary>
        static ReportPrintData Header(Libretto lib) =>
            new ReportPrintData { Version = "9.8.7", Office = "UFFICIO DI PROVA", CRC = Get<ICrc32BL>().ComputeHash(lib.SerializeLibrettoAsByteArray()), Filter = "100" };

        /// <summary>Prints in each template set and checks the set's heading; gives the texts.</summary>
        static string[] Print(ReportType type, object data, ReportPrintData header = null)
        {
            // Sets run in the order TN, BZ German, BZ Italian, so it-IT is the culture left set
            // afterwards.
            return Sets.Select(s =>
            {
                Culture(s[1]);
                // Each set writes into its own folder, named province plus culture, e.g. BZit-IT;
                // a null path means failure, with the reason in error.
                string error, pdf = Get<IPrintManager>().Print(type, data, header, s[0], out error, null, Path.Combine(Folder, s[0] + s[1]), false);
                Assert.True(pdf != null, type + ": " + error);
                string text = PdfText(pdf);
                // The set's city must appear in the first 40 characters, the page heading; the
                // German Bolzano set shows Bozen.
                Assert.Contains(s[2], text.Substring(0, 40));
                Assert.DoesNotContain("«", text);
                return text;
            }).ToArray();
        }

        static void AllHold(string[] texts, params string[] values)
        {
            foreach (string text in texts)
                foreach (string v in values)
                    Assert.True(text.Contains(v), "'" + v + "' missing from: " + text);
        }

        [Fact]
        public void TemplateSetFollowsProvinceAndLanguage()
        {
            // TN uses the Trento/Italiano folder even under de-DE, while BZ picks Tedesco or
            // Italiano by culture.
            foreach (var s in new[] { new[] { "TN", "de-DE", "Trento", "Italiano" }, new[] { "BZ", "de-DE", "Bolzano", "Tedesco" }, new[] { "BZ", "it-IT", "Bolzano", "Italiano" } })
            {
                Culture(s[1]);
                foreach (ReportType type in Enum.GetValues(typeof(ReportType)).Cast<ReportType>().Where(t => t != ReportType.Undefined))
                {
                    string path = new ModelFactory().GetTemplateName(type, s[0]);
                    Assert.Contains(Path.Combine("Templates", s[2], s[3]), path);
                    Assert.True(File.Exists(path), path);
                }
            }
            Culture("it-IT");
        }

        [Fact]
        public void BookletPrintsHoldTheBooklet() => Run(() =>
        {
            Libretto lib = Booklet();
            ReportPrintData header = Header(lib);
            // '123/2023' is the protocol 123 with the year of the header date 15032023, and
            // '9.8.7' is the header's Version.
            AllHold(Print(ReportType.LibrettoProspetto, lib, header), "ROSSI MARIO", "123/2023", header.CRC, "9.8.7", "2|101|123.4567|45.678|SPIGOLO|");
            // The enumerated print numbers rows with three digits: the header row is 001 and the
            // GPS rover, the sample's twentieth row, is 020. The header shows municipality 0100
            // after the replacement.
            AllHold(Print(ReportType.LibrettoEnum, lib, header), "RSSMRA80A01L378X", "001> 0|15032023|123|0100", "020> 2|1001|");
            // '123.457' is the angle 123.4567 with three decimals, and '5100100.00' is the known
            // point's north with two.
            AllHold(Print(ReportType.ProduzioniCampagna, lib, header), "UFFICIO DI PROVA", "F123", "PF01/0010/0100", "123.457", "SPIGOLO", "1000", "ROVER", "5100100.00");
            // Printed without a header, yet it must still show the CRC computed from this booklet.
            AllHold(Print(ReportType.ProspettoDivisione, lib), "F123/1", "1000", "600", header.CRC);
            AllHold(Print(ReportType.Libretto, new LibrettoExportPdf { LibrettoDAT = lib }), "ROSSI MARIO", "7|5|101|102|103|201|101|RC|", "F123/1", header.CRC);
        });

        [Fact]
        public void ResultPrintsHoldTheProcessing() => Run(() =>
        {
            Libretto lib = Booklet(false), pre;
            Elaborazione el = Get<ILibrettoBL>().ElaborazioneCompletaDat(lib, out pre);
            ReportPrintData header = Header(lib);
            string[] points = el.CoordinatePunti.Select(p => p.NomePunto).ToArray(), errors = el.Errori.Select(e => e.Errore).ToArray();
            // Points or errors must exist, so the coordinate report check below cannot pass on
            // empty lists.
            Assert.NotEmpty(points.Concat(errors));
            foreach (ReportType type in new[] { ReportType.CalcoloPoligonali, ReportType.RisultatiCoordinate, ReportType.RisultatiParziali, ReportType.SuperficiEContorni })
                AllHold(Print(type, el, header), "123/2023", header.CRC);
            // Every computed point name and every error message must be in the coordinate report
            // of all three sets.
            AllHold(Print(ReportType.RisultatiCoordinate, el, header), points.Concat(errors).ToArray());
        });

        [Fact]
        public void ReferencePointListHoldsThePointsAndATwentyFourHourStamp() => Run(() =>
        {
            long count;
            IList<Beldetor.PGEO.Entities.PuntoFiduciale> points = Get<ILibrettoBL>().ReadPuntiFiducialiByFilterTE(null, 100, null, null, null, null, out count);
            Assert.NotEmpty(points);
            AllHold(Print(ReportType.PuntiFiduciali, points, new ReportPrintData { Version = "9.8.7", Office = "UFFICIO DI PROVA", Filter = "100" }),
                points.Select(p => p.Name).Concat(points.Select(p => p.YUtm.ToString("0.00", CultureInfo.InvariantCulture))).Concat(new[] { "9.8.7" }).ToArray());
            DateTime before = DateTime.Now;
            // Printed once more into Folder with the last flag true; the file name must then end
            // in '_' and a stamp whose first two characters are the hour.
            string error, pdf = Get<IPrintManager>().Print(ReportType.PuntiFiduciali, points, new ReportPrintData { Filter = "100" }, "TN", out error, null, Folder, true);
            string stamp = Path.GetFileNameWithoutExtension(pdf).Split('_').Last();
            // Comparing with the hour both before and after printing lets a print that crosses the
            // hour still pass; 'HH' is the 24-hour form, e.g. 15 rather than 03.
            Assert.Contains(stamp.Substring(0, 2), new[] { before.ToString("HH"), DateTime.Now.ToString("HH") });
        });

        [Fact]
        public void ArchivePrintsListTheBooklets() => Run(() =>
        {
            Libretto lib = Booklet(false), pre;
            ArcInfo arc = new ArcInfo(lib, Get<ILibrettoBL>().ElaborazioneCompletaDat(lib, out pre));
            ReportPrintData header = Header(lib);
            // The archive list gets a year and parcel filter and one archive-info entry built from
            // the booklet and its computed result.
            AllHold(Print(ReportType.ArchivioTipiValidati, new ArchivioLibretti { Ordinamento = "ANNO", Filter = new ArchivioLibrettiFilter { Year = 2023, Particelle = "F123" }, LibrettiArchInfo = new List<ArcInfo> { arc } }, header),
                "ROSSI MARIO", "F123/1", "2023");
            AllHold(Print(ReportType.ElencoParticelleTrattate, new ParcelsListPrintingData { ComuneId = 100, Anno = 2023, Particella = "F123", Libretti = new List<Libretto> { lib } }, header),
                "F123", "2023", "123");
            var validated = new Beldetor.PGEO.Entities.Libretto { ProtocolloAnno = 2023, ProtocolloNumero = 123, StatId = 4, DataValidazione = new DateTime(2023, 4, 5) };
            string[] texts = Print(ReportType.ArchivioAttiValidati, new ElencoAttiValidati { Anno = 2023, Libretti = new List<Beldetor.PGEO.Entities.Libretto> { validated } }, header);
            AllHold(texts, "2023", "123");
            // texts[1] comes from the German Bolzano set and texts[2] from the Italian one, so
            // each must show the validation word in its own language.
            AllHold(new[] { texts[1] }, "Validiert");
            AllHold(new[] { texts[2] }, "Validato");
            AllHold(Print(ReportType.AttoValidato, new AttoValidatoPrintingData { ArcInfo = arc, LibrettoDAT = lib }, header), "123/2023", "101|102|103|201|101", "5100100.00");
        });

        [Fact]
        public void MonographAndGraphicPrintsHoldTheirImagesAndPageSize() => Run(() =>
        {
            string image = Path.Combine(Folder, "map.png");
            using (var bmp = new Bitmap(400, 300)) { using (var g = Graphics.FromImage(bmp)) g.Clear(Color.SteelBlue); bmp.Save(image); }
            var info = new FiducialPointAdditionalInfo { PuntoFiduciale = "PF01/0001/0100", ComuCatastale = "TRENTO", Particella = "F123", DescMonograf = "SPIGOLO DEL MURO", ImageSketchFilename = image, ImageMainFilename = image };
            AllHold(Print(ReportType.Monografia, info), "PF01/0001/0100", "TRENTO", "SPIGOLO DEL MURO");
            var graphic = new LibrettoGraphicsData { Libretto = "123/2023", Particelle = "F123", ComCat = "100", Scala = "500", RiquadroPuntoBassoSinistra = new PointF(664000, 5103000), RiquadroPuntoAltoDestra = new PointF(664500, 5103600), ImageFilePath = image };
            // Expected page heights in PDF points: 842 for the A4 mapping print and 1191 for the
            // A3 one.
            foreach (var p in new[] { Tuple.Create(ReportType.LibrettoMappingPdf, 842), Tuple.Create(ReportType.LibrettoMappingA3Pdf, 1191) })
            {
                // '1:500' comes from Scala, and '5103600.000' is the top-right corner's Y with
                // three decimals.
                AllHold(Print(p.Item1, graphic), "123/2023", "1:500", "5103600.000");
                string error, pdf = Get<IPrintManager>().Print(p.Item1, graphic, null, "TN", out error, "g.pdf", Folder, false);
                using (var d = PdfDocument.Open(pdf))
                {
                    Assert.Equal(p.Item2, (int)Math.Round(d.GetPage(1).Height));
                    Assert.Single(d.GetPage(1).GetImages());
                }
            }
        });

        [Fact]
        public void BookletAndMonographPdfsArePrintedThenStopAtTheAttachmentLicence() => Run(() =>
        {
            // Aspose.Pdf.Kit's licence is set before any attachment and is never granted: the job stops there.
            Libretto lib = Booklet();
            string sketch = Path.Combine(Folder, "sketch.png");
            using (var bmp = new Bitmap(200, 100)) bmp.Save(sketch, System.Drawing.Imaging.ImageFormat.Png);
            var pdfUtil = Get<IPdfUtilBL>();
            // The booklet PDF is written before the licence step throws, so its text can still be
            // read after the exception.
            Assert.Throws<InvalidOperationException>(() => pdfUtil.CreateLibrettoPdf("libretto.pdf", Folder, lib, "", "", "", new List<string>(), ""));
            Assert.Contains("ROSSI MARIO", PdfText(Path.Combine(Folder, "libretto.pdf")));
            Assert.Throws<InvalidOperationException>(() => pdfUtil.CreateMonografiaPdf("monografia.pdf", new FiducialPointAdditionalInfo { PuntoFiduciale = "PF01/0001/0100", ImageSketchFilename = sketch }, "TN", Folder));
            Assert.Contains("PF01", PdfText(Path.Combine(Folder, "monografia.pdf")));
        });
    }
}
