/*
 * Checks that triangulation joins the surveyed fiducial points into triangles and leaves out user
 * points. The points sit at metre-scale offsets around one corner. The test also shows that
 * Elabora replaces the triangle list instead of adding to it.
 */
using System.Linq;
using IT.JALNORIA.Elab.Triangolarizzazione;
using IT.JALNORIA.Libretto.ELAB;
using Xunit;

namespace Beldetor.Tests
{
    public class TriangolazioneTests
    {
        /// <summary>
        /// Builds a surveyed point from its name, east and north coordinates. The type is assigned
        /// after the initializer.
        /// </summary>
        static PuntoFiducialeRilevato Pf(string n, double e, double no, PuntoFiducialeRilevato.TipiPuntoFiduciale t)
        {
            PuntoFiducialeRilevato p = new PuntoFiducialeRilevato { Nome = n, CoordinataEst = e, CoordinataNord = no };
            p.TipoPuntoFiduciale = t;
            return p;
        }

        [Fact]
        public void PfOfTheResultAreJoinedIntoTriangles()
        {
            Elaborazione el = new Elaborazione();
            var t3 = PuntoFiducialeRilevato.TipiPuntoFiduciale.PF3D;
            el.PFRilevati.Add(Pf("A", 650000, 5100000, t3));
            el.PFRilevati.Add(Pf("B", 650100, 5100000, PuntoFiducialeRilevato.TipiPuntoFiduciale.PF2P5D));
            el.PFRilevati.Add(Pf("C", 650110, 5100080, t3));
            el.PFRilevati.Add(Pf("D", 649995, 5100070, t3));
            el.PFRilevati.Add(Pf("U", 650050, 5100040, PuntoFiducialeRilevato.TipiPuntoFiduciale.PuntoUtente));
            // Afterwards the list holds exactly the two expected triangles, so this placeholder
            // cannot survive Elabora.
            el.TriangolazioniPF.Add(new TriangoloPF());
            new Triangolarizzazione().Elabora(el);
            // the shorter diagonal B-D splits the quadrilateral; the user point takes no part
            Assert.Equal(new[] { "ABD", "BCD" }, el.TriangolazioniPF.Select(t => string.Concat(t.Punti.Select(p => p.Nome).OrderBy(n => n))).OrderBy(s => s));
            // The point reached through the triangles still carries C's input coordinate.
            Assert.Equal(650110, el.TriangolazioniPF.SelectMany(t => t.Punti).First(p => p.Nome == "C").CoordinataEst);
        }
    }
}
