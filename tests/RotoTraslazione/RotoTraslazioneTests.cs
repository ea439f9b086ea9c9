/*
 * Checks that a processed booklet, roto-translated in its form onto fiducial points stored in the
 * archive, is saved with coordinates back in the archive frame, and that a point with two archive
 * entries cannot be picked. Each test places archive PFs and detail points at fixed offsets around
 * a station, writes A rows with gon bearings and distances divided by ElaboraTests.Scala,
 * validates the booklet and opens FormRotoTraslate. Origin and orientation are picked by selecting
 * a single grid row and clicking a button. The theory's arguments reach the body as domain data
 * read back with GetData, not as captured variables.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using IT.JALNORIA.Libretto.ELAB;
using IT.JALNORIA.RotoTraslazione;
using Xunit;
using Libretto = IT.JALNORIA.Libretto.DAT.Libretto;
using static Beldetor.Tests.TestDomain;

namespace Beldetor.Tests
{
    public class RotoTraslazioneTests
    {
        /// <summary>Runs a body with the local config; one domain for all, as it shows forms.</summary>
        internal static void Run(CrossAppDomainDelegate body, params (string, object)[] data) => TestDomain.Run("BusinessLogic/local.config", body, keep: true, data: data);

        /// <summary>
        /// A booklet processed as the form does it: station 1 sees PF01, PF02 (and PF03) of Trento, put in the archive, and
        /// points from 101 on. Turned and shifted as if computed in its own frame, the survey goes back onto the archive points
        /// and to its host. Also with the scale of a small mean East ('C'), which stays that of the booklet for every point,
        /// and with three PF distances, where the scale of each end is taken in its own frame: there the frame lies across
        /// the central meridian, where the scale is the same.
        /// </summary>
        [Theory]
        [InlineData(650000, 664300.0, 2, 1, 1000.0)]
        [InlineData(20000, 20000.0, 2, 6, 1000.0)]
        [InlineData(650000, 664300.0, 3, 1, 335700.0)]
        public void ProcessedBookletIsRotoTranslatedOntoTheArchivePointsAndSaved(int estMedia, double est, int pf, int dettagli, double estProprio) => Run(() =>
        {
            // The casts below must match the boxed types given to Run: est and estProprio are
            // doubles, while pf, dettagli and estMedia are ints.
            Func<string, object> arg = AppDomain.CurrentDomain.GetData;
            // Station position as East, North.
            double[] s = { (double)arg("est"), 5103600 };
            // The first three offsets are for PFs and the rest for detail points; with pf 2 the
            // third offset is unused, and dettagli 6 uses all six offsets after the third.
            var vicini = new[] { (-89.65, -79.88), (88.02, 101.55), (-50.0, 90.0), (50.0, -40.0), (-120.0, 10.0), (30.0, 140.0), (110.0, 60.0), (-70.0, -110.0), (140.0, -90.0) };
            // For example, pf 2 and dettagli 1 give PF01/0010/0100, PF02/0010/0100 and 101.
            var punti = vicini.Take((int)arg("pf")).Select((v, i) => ("PF0" + (i + 1) + "/0010/0100", s[0] + v.Item1, s[1] + v.Item2))
                .Concat(vicini.Skip(3).Take((int)arg("dettagli")).Select((v, i) => ((101 + i).ToString(), s[0] + v.Item1, s[1] + v.Item2))).ToArray();
            // Each PF's archive entry holds the same archive coordinates that its observation is
            // computed from.
            for (int n = 1; n <= (int)arg("pf"); n++)
                Assert.NotNull(BL.PersistPuntoFiducialeTE(new Beldetor.PGEO.Entities.PuntoFiduciale { AtteId = 3, ComuId = 100, CentinaiaPf = 10, Numero = n, ProgressivoPf = 1,
                    DataInizio = new DateTime(2020, 1, 1), XUtm = punti[n - 1].Item2, YUtm = punti[n - 1].Item3, OrigineDato = Beldetor.PGEO.Entities.PuntoFiduciale.Origine.TAVOLARIO }, false, out var errore));
            // The bearing is atan2(dE, dN) converted to gon, and +400 then %400 keeps it within
            // [0, 400). PF01's offset (-89.65, -79.88) gives about 253.6 gon and a distance of
            // about 120.07 before division by the scale.
            string righe = string.Concat(punti.Select(p =>
                string.Format(CultureInfo.InvariantCulture, "2|{0}|{1:0.00000}|{2:0.0000}||\r\n", p.Item1, (Math.Atan2(p.Item2 - s[0], p.Item3 - s[1]) * 200 / Math.PI + 400) % 400,
                    Math.Sqrt(Math.Pow(p.Item2 - s[0], 2) + Math.Pow(p.Item3 - s[1], 2)) / ElaboraTests.Scala((int)arg("estMedia")))));
            // The mean East goes into row 9, so the scale comes from estMedia, not from the
            // station's own East.
            Libretto lib = LibrettoTests.Load("0|15032023|123|0100|0010|F123|ROSSI MARIO|GEOMETRA|TN|1234|\r\n9|500|10|20|" + arg("estMedia") + "|1.0-RTAA|FR||\r\n1|1|\r\n" + righe);
            BL.ValidateLibrettoCustom(lib);
            double a = 30 * Math.PI / 180;
            // Rotates 30° about the station and shifts it to (estProprio, 2000), so the station
            // maps exactly to that point.
            Func<double, double, double[]> proprio = (e, n) => new[] { (e - s[0]) * Math.Cos(a) - (n - s[1]) * Math.Sin(a) + (double)arg("estProprio"), (e - s[0]) * Math.Sin(a) + (n - s[1]) * Math.Cos(a) + 2000 };
            Elaborazione salvata = null, el;
            System.Collections.Generic.Dictionary<string, double[]> calcolati;
            using (var form = new FormRotoTraslate(lib))
            {
                form.OnSave += (f, e) => salvata = e.Elab;
                form.Show();
                el = form.RotoTraslation.Elab;
                var grid = (DataGridView)form.Controls.Find("dgvReferncePoints", true)[0];
                Assert.Equal(punti.Take((int)arg("pf")).Select(p => p.Item1), grid.Rows.Cast<DataGridViewRow>().Select(r => ((PuntoFiducialeRilevato)r.DataBoundItem).Nome));
                Assert.True(((Button)form.Controls.Find("btnRototraslate", true)[0]).Enabled);
                // Copied before the frame change; these are the values the saved coordinates must
                // return to, and the keys are station 1 plus the detail points.
                calcolati = el.CoordinatePunti.Take(el.NumeroStazioni + el.NumeroPuntiDettaglio).ToDictionary(p => p.NomePunto, p => new[] { p.CoordinataEst, p.CoordinataNord });
                foreach (var p in el.CoordinatePunti) { double[] v = proprio(p.CoordinataEst, p.CoordinataNord); p.CoordinataEst = v[0]; p.CoordinataNord = v[1]; }
                // Both the point coordinates and the surveyed PFs are moved into the local frame,
                // so the roto-translation has to undo the whole change.
                foreach (var p in el.PFRilevati) { double[] v = proprio(p.CoordinataEst, p.CoordinataNord); p.CoordinataEst = v[0]; p.CoordinataNord = v[1]; }
                // Clearing the selection first means only row r is selected when the button is
                // clicked.
                Action<string, int> scegli = (b, r) => { grid.ClearSelection(); grid.Rows[r].Selected = true; ((Button)form.Controls.Find(b, true)[0]).PerformClick(); };
                // PF01 is the origin, PF02 the orientation.
                scegli("btnOrigin", 0);
                scegli("btnOrientation", 1);
                scegli("btnRototraslate", 0);
                using (Answer(DialogResult.Yes))
                    scegli("btnConfirm", 0);
            }
            Assert.Same(el, salvata);
            Assert.Equal(new[] { "1" }.Concat(punti.Skip((int)arg("pf")).Select(p => p.Item1)), calcolati.Keys);
            foreach (var p in salvata.CoordinatePunti.Where(c => calcolati.ContainsKey(c.NomePunto)))
            {
                // Each point must land within 2 mm of its value in the archive frame.
                Assert.InRange(p.CoordinataEst - calcolati[p.NomePunto][0], -0.002, 0.002);
                Assert.InRange(p.CoordinataNord - calcolati[p.NomePunto][1], -0.002, 0.002);
            }
            Assert.Contains(salvata.Testi.Esito, t => t.Contains("PF01/0010/0100") && t.Contains("PF02/0010/0100"));
        }, ("estMedia", estMedia), ("est", est), ("pf", pf), ("dettagli", dettagli), ("estProprio", estProprio));

        /// <summary>PF03 stands twice in the archive, so it has no unique reference point: choosing it as origin or orientation is ignored.</summary>
        [Fact]
        public void PointWithoutAUniqueArchiveMatchIsNotTaken() => Run(() =>
        {
            double[] s = { 664300, 5103600 };
            var punti = new[] { ("PF01/0010/0100", 664210.35, 5103520.12), ("PF02/0010/0100", 664388.02, 5103701.55), ("PF03/0010/0100", 664250.0, 5103690.0) };
            // PF03 is stored twice, with progressives 1 and 2, and both entries share the same
            // coordinates.
            foreach (var (n, progressivo) in new[] { (1, 1), (2, 1), (3, 1), (3, 2) })
                Assert.NotNull(BL.PersistPuntoFiducialeTE(new Beldetor.PGEO.Entities.PuntoFiduciale { AtteId = 3, ComuId = 100, CentinaiaPf = 10, Numero = n, ProgressivoPf = progressivo,
                    DataInizio = new DateTime(2020, 1, 1), XUtm = punti[n - 1].Item2, YUtm = punti[n - 1].Item3, OrigineDato = Beldetor.PGEO.Entities.PuntoFiduciale.Origine.TAVOLARIO }, false, out var errore));
            string righe = string.Concat(punti.Select(p =>
                string.Format(CultureInfo.InvariantCulture, "2|{0}|{1:0.00000}|{2:0.0000}||\r\n", p.Item1, (Math.Atan2(p.Item2 - s[0], p.Item3 - s[1]) * 200 / Math.PI + 400) % 400,
                    Math.Sqrt(Math.Pow(p.Item2 - s[0], 2) + Math.Pow(p.Item3 - s[1], 2)) / ElaboraTests.Scala())));
            Libretto lib = LibrettoTests.Load("0|15032023|123|0100|0010|F123|ROSSI MARIO|GEOMETRA|TN|1234|\r\n9|500|10|20|650000|1.0-RTAA|FR||\r\n1|1|\r\n" + righe);
            BL.ValidateLibrettoCustom(lib);
            using (var form = new FormRotoTraslate(lib))
            {
                form.Show();
                var grid = (DataGridView)form.Controls.Find("dgvReferncePoints", true)[0];
                DataGridViewRow doppio = grid.Rows.Cast<DataGridViewRow>().Single(r => ((PuntoFiducialeRilevato)r.DataBoundItem).Nome == "PF03/0010/0100");
                // Both buttons are tried with the duplicated row selected.
                foreach (string b in new[] { "btnOrigin", "btnOrientation" })
                {
                    grid.ClearSelection();
                    doppio.Selected = true;
                    ((Button)form.Controls.Find(b, true)[0]).PerformClick();
                }
                // Neither choice is taken.
                Assert.Null(form.PFOrigine);
                Assert.Null(form.PFOrientamento);
            }
        });
    }
}
