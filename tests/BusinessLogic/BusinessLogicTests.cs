/*
 * Integration tests that drive the business logic against real databases. TestDomain.Run executes
 * each body in its own application domain, loaded with the local or central configuration.
 * Booklets are built from the shared Survey and Parcel texts, often altered by a string Replace to
 * produce one specific fault. Most theories run once per mode, and the Local flag lets an
 * assertion branch where the two database layouts differ. Some tests persist data such as booklets
 * and fiducial points, then read it back and delete it within the same body.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Beldetor.Authentication.Entities;
using Beldetor.Base.Agent.Configuration;
using Beldetor.Base.BusinessLogic.Rules;
using Beldetor.PGEO.BusinessLogicInterface;
using Beldetor.PGEO.Common.Helpers;
using Beldetor.PGEO.Common.Helpers.CoordinateSystem;
using Beldetor.PGEO.Entities;
using IT.JALNORIA.Libretto.DAT;
using Libretto = IT.JALNORIA.Libretto.DAT.Libretto;
using Xunit;
using static Beldetor.Tests.TestDomain;

namespace Beldetor.Tests
{
    /// <summary>
    /// Business logic through the agent, as the program joins it: each test runs in an application domain whose config is
    /// the local (MS Access) or the central (ODP) one, on a copy of the databases, with the user's principal set.
    /// </summary>
    public class BusinessLogicTests
    {
        /// <summary>
        /// The mode selects the config file, and only "central" sets the central flag. The named
        /// values travel into the new domain, where the body reads them back with
        /// AppDomain.GetData.
        /// </summary>
        static void Run(string mode, CrossAppDomainDelegate body, params (string, object)[] data) =>
            TestDomain.Run("BusinessLogic/" + mode + ".config", body, central: mode == "central", data: data);

        /// <summary>
        /// True inside a domain whose friendly name is "local.config", so the body can tell which
        /// mode it is running in.
        /// </summary>
        static bool Local => AppDomain.CurrentDomain.FriendlyName == "local.config";

        /// <summary>
        /// The text is turned into bytes with the system default code page before Libretto parses
        /// it. Without an argument, the booklet is the full valid survey plus its parcel division.
        /// </summary>
        static Libretto Booklet(string text = Survey + Parcel) => new Libretto(Encoding.Default.GetBytes(text));

        /// <summary>
        /// Null entries are skipped, because a null ValidationError stands for "no violation". Only
        /// error-type rule keys are kept, flattened in order, so an empty array means the booklet
        /// passed.
        /// </summary>
        static string[] Keys(System.Collections.Generic.IEnumerable<ValidationError> errors) =>
            errors.Where(e => e != null).SelectMany(e => e.GetViolatedRules(RuleType.Error)).Select(r => r.Key).ToArray();

        [Theory, InlineData("local"), InlineData("central")]
        public void StartupCheckConnectsAndModeFollowsTheMapping(string mode) => Run(mode, () =>
        {
            Assert.True(BL.TestConnectionAndPreCache());
            Assert.Equal(!Local, BL.IsCentralOracleDatabaseUsed());
            var agent = BlAgentConfigurationSection.GetAgent("blSection");
            // The expected value is the standard CRC-32 check value for the ASCII string
            // "123456789".
            Assert.Equal("cbf43926", agent.Get<ICrc32BL>().ComputeHash(Encoding.ASCII.GetBytes("123456789")));
            Assert.All(new object[] { agent.Get<IScavalchiBL>(), agent.Get<IPdfUtilBL>(), agent.Get<ITAFBL>(), agent.Get<Beldetor.PGEO.BusinessLogicInterface.Prints.IPrintManager>() }, Assert.NotNull);
        });

        [Theory, InlineData("local"), InlineData("central")]
        public void BookletIsSavedLoadedFoundLockedAndRemoved(string mode) => Run(mode, () =>
        {
            Libretto booklet = Booklet();
            // Saving assigns IdInDatabase, sets the state to Digitalizzato and leaves the booklet
            // locked by the current user. The following asserts rely on all three.
            Assert.Empty(Keys(BL.SaveBooklet(booklet, false, true)));
            long id = booklet.IdInDatabase;
            Assert.Equal(enumStato.Digitalizzato, booklet.Stato);
            Assert.True(BL.CheckIfLibrettoLocked(booklet));

            Libretto loaded = BL.LoadBooklet(id, true);
            // Comparing the serialised bytes checks that saving and loading lose nothing in the
            // booklet's content.
            Assert.Equal(booklet.SerializeLibrettoAsByteArray(), loaded.SerializeLibrettoAsByteArray());
            // a booklet validated without processing (dispensed) has no result to build the APR from
            Assert.NotNull(BL.SetStateToValid(loaded));
            Assert.Null(loaded.APRArcInfo);
            // A filter matching the saved booklet returns exactly that booklet. Changing only the
            // booklet number from 123 to 124 returns nothing.
            Assert.Equal(id, BL.ReadLibrettiByFilter("ROSSI", 2023, 123, null, null, 100, "TN", 101, null, null, null, false, false, false, null, null, null, out long count).Single().Id);
            Assert.Empty(BL.ReadLibrettiByFilter("ROSSI", 2023, 124, null, null, null, null, null, null, null, null, false, false, false, null, null, null, out count));

            // another user, at another machine, opens the locked booklet for editing
            Thread.CurrentPrincipal = new BeldetorPrincipal(new BeldetorIdentity { Username = "lverdi" }, ((BeldetorPrincipal)Thread.CurrentPrincipal).QualificationsResolved);
            // A fresh instance of the same business-logic type is created under the new principal.
            // The lock, taken by mrossi, must then surface as LibrettoIsLockedException naming the
            // lock holder.
            var other = (ILibrettoBL)Activator.CreateInstance(BL.GetType());
            Assert.EndsWith("mrossi", Assert.Throws<Beldetor.PGEO.Common.Exceptions.LibrettoIsLockedException>(() => other.LoadBooklet(id, true)).Username);

            // The first removal reports no error and the booklet can no longer be read. A second
            // removal of the same booklet reports LibrettoNotExistentInDb.
            Assert.Empty(Keys(new[] { BL.RemoveLibretto(booklet) }));
            Assert.Null(BL.ReadLibrettoById(id));
            Assert.Equal("LibrettoNotExistentInDb", Keys(new[] { BL.RemoveLibretto(booklet) }).Single());
        });

        [Theory, InlineData("local"), InlineData("central")]
        public void FaultyBookletReportsItsError(string mode) => Run(mode, () =>
        {
            // the derived parcel named in row 0 is missing from the parcel division
            Assert.Equal(new[] { "Row0ParcelNotInProspetto" }, Keys(BL.ValidateLibrettoCustom(Booklet(Survey))));
        });

        [Theory, InlineData("local"), InlineData("central")]
        public void SurveyIsProcessedAndTheResultKept(string mode) => Run(mode, () =>
        {
            // Called before the booklet is saved and processed, so its fiducial points are already
            // in place when processing runs.
            AddSurveyPfs();
            Libretto booklet = Booklet();
            Assert.Empty(Keys(BL.SaveBooklet(booklet, false)));
            // Processing returns the result and, through the out parameter, the processed booklet.
            // A clean run has no errors and the Corretto outcome.
            var result = BL.ElaborazioneCompletaDat(booklet, out Libretto processed);
            Assert.Empty(result.Errori);
            Assert.Equal(IT.JALNORIA.Libretto.ELAB.RisultatoElaborazione.Corretto, result.TipoElaborazione);
            var p101 = result.CoordinatePunti.Single(c => c.NomePunto == "101");
            // The coordinates of point 101 are compared to two decimal places.
            Assert.Equal(650120.0, p101.CoordinataEst, 2);
            Assert.Equal(5100080.0, p101.CoordinataNord, 2);

            // The result is stored under the booklet's number 123 and year 2023. Saving it moves
            // the booklet to Completato, and loading it back gives the same easting for point 101.
            Assert.Null(BL.SaveProcessed(123, 2023, result));
            Assert.Equal((long)enumStato.Completato, BL.ReadLibrettoById(booklet.IdInDatabase).StatId);
            Assert.Equal(p101.CoordinataEst, BL.LoadProcessed(123, 2023).CoordinatePunti.Single(c => c.NomePunto == "101").CoordinataEst);
        });

        [Theory, InlineData("local"), InlineData("central")]
        public void IncomesComeFromTheTariffTable(string mode) => Run(mode, () =>
        {
            // Blanking the two income fields leaves CalculateTheRedditi to fill them from the
            // tariff table.
            Libretto booklet = Booklet(Survey + Parcel.Replace("|      0.04|      0.03|", "|          |          |"));
            BL.CalculateTheRedditi(booklet);
            // municipality 100 is in district 1: crop 1 class 1 yields 160000 (dominical) and 95000 (agrarian) lire per hectare, on 100 ha
            DatiParticelle parcel = booklet.ProspettoDivisioneDatiParticelle.Single();
            // 160000 lire times 100 ha is 16,000,000 lire, and 16,000,000 divided by 1936.27 is
            // 8263.31. In the same way, 9,500,000 lire gives 4906.34, so the expected values are
            // the lira amounts at the fixed lira-per-euro rate, rounded to cents.
            Assert.Equal(8263.31, parcel.ParticellaStatoNuovoRedditoDominicale);
            Assert.Equal(4906.34, parcel.ParticellaStatoNuovoRedditoAgrario);
        });

        [Theory, InlineData("local"), InlineData("central")]
        public void ReferencePointsAreReadPersistedAndDeleted(string mode) => Run(mode, () =>
        {
            // the archive point PF01/0020/0100 of Trento: once locally (archive in the TAF file); the central test reads one database as archive and as digitised points
            var te = BL.ReadPuntiFiducialiTE(100, 1, 20, null, null, null, out long count);
            Assert.Equal(Local ? 1 : 2, te.Count(p => p.XUtm == 664210.35));
            // The out count must agree with the number of points actually returned, both for a
            // filtered read and for the unfiltered one.
            Assert.Equal(te.Count, count);
            Assert.Equal(BL.ReadAllPuntiFiducialiTE(null, null, null, out count).Count, count);

            // The point is stored with origin UfficioLocale. It is read back unchanged from the
            // office list, while the TE list reports it with origin Digitalizzazione.
            var pf = new PuntoFiduciale { AtteId = 2, ComuId = 100, CentinaiaPf = 3, Numero = 5, ProgressivoPf = 1, DataInizio = new DateTime(2021, 5, 1), XUtm = 664500.5, YUtm = 5103900.25, OrigineDato = PuntoFiduciale.Origine.UfficioLocale };
            PuntoFiduciale stored = BL.PersistPuntoFiducialeTE(pf, false, out ValidationError error);
            Assert.Null(error);
            Assert.Equal(664500.5, BL.ReadPuntiFiducialiUFF(100, 5, 3, null, null, null, out count).Single().XUtm);
            Assert.Equal(PuntoFiduciale.Origine.Digitalizzazione, BL.ReadPuntiFiducialiTE(100, 5, 3, null, null, null, out count).Last().OrigineDato);

            // Same municipality, hundreds block and number as the stored point but a different
            // progressive and date. Persisting it returns null and reports PFAlreadyExists.
            var again = new PuntoFiduciale { AtteId = 2, ComuId = 100, CentinaiaPf = 3, Numero = 5, ProgressivoPf = 2, DataInizio = new DateTime(2022, 1, 1), XUtm = 1, YUtm = 1, OrigineDato = PuntoFiduciale.Origine.UfficioLocale };
            Assert.Null(BL.PersistPuntoFiducialeTE(again, false, out error));
            Assert.Equal("PFAlreadyExists", error.ViolatedRules.Single().Key);

            // A successful delete returns null and removes the point from both the office and the
            // TE lists.
            Assert.Null(BL.DeletePuntoFiduciale(stored.Id));
            Assert.Empty(BL.ReadPuntiFiducialiUFF(100, 5, 3, null, null, null, out count));
            Assert.Empty(BL.ReadPuntiFiducialiTE(100, 5, 3, null, null, null, out count));
        });

        [Fact]
        public void ArchivePointWithAMissingParentComesBackAsAnError() => Run("central", () =>
        {
            // Municipality 99 is used only in this central test. The single violated rule must be
            // a CheckParent instance, not an exception.
            var pf = new PuntoFiduciale { AtteId = 2, ComuId = 99, CentinaiaPf = 3, Numero = 5, ProgressivoPf = 1, DataInizio = new DateTime(2021, 5, 1), XUtm = 1, YUtm = 1, OrigineDato = PuntoFiduciale.Origine.TAVOLARIO };
            Assert.Null(BL.PersistPuntoFiducialeTE(pf, false, out ValidationError error));
            Assert.IsType<CheckParent>(error.ViolatedRules.Single());
        });

        [Theory, InlineData("local"), InlineData("central")]
        public void ProvinceIsFoundByCodeOrName(string mode) => Run(mode, () =>
        {
            // The ref argument is rewritten to the canonical code: the partial name "bolz" becomes
            // BZ and the lowercase code "tn" becomes TN. "Roma" is rejected.
            string province = "bolz";
            Assert.True(BL.ValidateProvince(ref province));
            Assert.Equal("BZ", province);
            province = "tn";
            Assert.True(BL.ValidateProvince(ref province));
            Assert.Equal("TN", province);
            province = "Roma";
            Assert.False(BL.ValidateProvince(ref province));
        });

        [Theory, InlineData("local"), InlineData("central")]
        public void CropListWithTheDeadParcelLeavesTheCacheAlone(string mode) => Run(mode, () =>
        {
            // The full list adds exactly one entry, with Id -1. Calling it twice gives the same
            // count, and the plain list is unchanged afterwards, so the extra entry never enters
            // the cached list.
            int crops = BL.ReadAllColtures().Count;
            Assert.Equal(crops + 1, BL.ReadColtureFullList().Count);
            Assert.Equal(crops + 1, BL.ReadColtureFullList().Count);
            Assert.Equal(-1, BL.ReadColtureFullList().Last().Id);
            Assert.Equal(crops, BL.ReadAllColtures().Count);
        });

        /// <summary>
        /// Each row gives a fragment of Parcel, its replacement, text appended after the parcels
        /// and the expected error keys joined by commas, in order. The empty row is the unchanged,
        /// valid division. For example, changing one surface from 1000000 to 999999 must give
        /// SumSuperficieNotEquals.
        /// </summary>
        [Theory]
        [InlineData("", "", "", "")]
        [InlineData("|1| 1000000|      0.04", "|1|  999999|      0.04", "", "SumSuperficieNotEquals")]
        [InlineData("6|1|  1|", "6|1|  2|", "", "WrongBlockNumber")]
        [InlineData("|F123       |01      |", "|F124       |01      |", "", "DatiParticelle_Identificativo_Nuovo_Vecchio_Equals")]
        [InlineData("|      0.04|      0.03|", "|          |          |", "", "DatiParticelle_ParticellaStatoNuovoRedditoDominicale_IsNotSet,DatiParticelle_ParticellaStatoNuovoRedditoAgrario_IsNotSet")]
        [InlineData("", "", Parcel, "ParcelOldInManyBlocks,ParcelNewInManyBlocks,CheckParcelColturClassNew,CheckParcelColturClassOld")]
        [InlineData("", "", "6|2|  1|F123       |1|F123       | 1000000|\r\n", "Particella1EqualParticella2AndType1")]
        [InlineData("|01|1| 1000000|    |      |F123       |01      |", "|20|1| 1000000|    |      |F123       |20      |", "6|1|  2|F124       |01|1| 1000000|    |      |F124       |01      |1| 1000000|      0.04|      0.03| |\r\n", "OnlySurfaceRightInBlock")]
        public void ParcelDivisionAndSurfaceMovementsAreChecked(string text, string changed, string added, string errors) => Run("local", () =>
        {
            // The body reads its inputs from the domain data instead of capturing the theory
            // parameters, because a delegate that crosses into another application domain has to
            // be serializable.
            Func<string, string> arg = name => (string)AppDomain.CurrentDomain.GetData(name);
            string parcels = (arg("text") == "" ? Parcel : Parcel.Replace(arg("text"), arg("changed"))) + arg("added");
            var result = BL.ValidateLibrettoCustom(Booklet(Survey + parcels));
            Assert.Equal(arg("errors"), string.Join(",", Keys(result)));
            // Appending Parcel a second time places the same parcels in two blocks, and the first
            // error message names the parcel and block 1.
            if (arg("added") == Parcel)
                Assert.Equal("La particella Vecchia F123 non può appartenere a più di un blocco.\nBlocchi appartenenti:\n1",
                    result.Where(e => e != null).SelectMany(e => e.GetViolatedRules(RuleType.Error)).First().GetErrorMessage());
            // a block of fixed-point rows only, told when the next block begins
            if (arg("errors") == "OnlySurfaceRightInBlock")
                Assert.StartsWith("Il blocco 1 ", result.Where(e => e != null).SelectMany(e => e.GetViolatedRules(RuleType.Error)).Single().GetErrorMessage());
        }, ("text", text), ("changed", changed), ("added", added), ("errors", errors));

        [Fact]
        public void ProcessedPolygonsEndWithTheirClosingSection() => Run("local", () =>
        {
            var processed = new IT.JALNORIA.Libretto.ELAB.Elaborazione();
            processed.Testi.CodaPoligonali.Add("CODA");
            // The closing section is written last, as its own line followed by a newline.
            Assert.EndsWith(Environment.NewLine + "CODA" + Environment.NewLine, BL.GetProcessedPolygons(processed));
        });

        [Fact]
        public void FiducialPointNamesAreChecked() => Run("local", () =>
        {
            // a PF with number, sheet ending in 0 and municipality, a short PF, or a point number of up to five digits
            foreach (var (name, wrong) in new[] { ("PF01/0010/0100", false), ("PF01", false), ("12345", false), ("123456", true), ("PF1/0010/0100", true), ("PF01/0011/0100", true), ("A1", true) })
            {
                // A fresh booklet is built on each pass, so a name set on row 2 never carries over
                // into the next case.
                Libretto booklet = Booklet();
                ((Riga2)booklet.RigheLibrettoWithoutRow0andRow9[1]).IdentificativoPunto = name;
                // Only the names marked wrong may report Riga2_Celerimetrica_CheckFiducialPoint;
                // valid names must not add it.
                Assert.Equal(wrong, Keys(BL.ValidateLibrettoCustom(booklet)).Contains("Riga2_Celerimetrica_CheckFiducialPoint"));
            }
        });

        [Fact]
        public void GpsPreProcessingGivesTheRoverMapCoordinatesAndChecksTheBooklet() => Run("local", () =>
        {
            // a GPS station on a primary point of the GPS network (municipality 500), a rover measured twice 2 cm apart
            BL.PersistPuntoFiduciale(new PuntoFiduciale { AtteId = 4, ComuId = 500, CentinaiaPf = 10, Numero = 2, ProgressivoPf = 1, DataInizio = new DateTime(2020, 1, 1), XUtm = 650000, YUtm = 5100000, ZEllissoidica = 250 }, false, out ValidationError error);
            // The rover rows carry vectors from the station to each rover position, in geocentric
            // coordinates. They are written with four decimals in the invariant culture so the
            // decimal separator stays a dot.
            var station = GPSConverter.UTMToGeocentric(new UTM(650000.0, 5100000.0, 250.0));
            Func<double, string> rover = e =>
            {
                var r = GPSConverter.UTMToGeocentric(new UTM(e, 5100020.0, 252.0));
                return string.Format(CultureInfo.InvariantCulture, "2|1001|{0:0.0000},{1:0.0000},{2:0.0000}|0.001,0.001,0.001,0,0,0|PDOP=2|1.5|ROVER|\r\n", r.X - station.X, r.Y - station.Y, r.Z - station.Z);
            };
            // Keeps the booklet header, meaning everything before the first station row that
            // starts with "1|1|".
            string head = Survey.Substring(0, Survey.IndexOf("1|1|"));
            // Builds one station row named s, its session row and two measurements of rover 1001,
            // at eastings 650010 and 650010.02.
            Func<string, string> stazione = s => "1|" + s + "|4300000,900000,4600000|1.5|BASE|\r\n6|L1|01022023-10.30|01022023-11.00|BAS|PDOP=3|\r\n" + rover(650010) + rover(650010.02);
            Func<string, Libretto> gps = s => Booklet(head + stazione(s));

            Libretto booklet = gps("PF02/0010/0500");
            BL.ValidateLibrettoCustom(booklet);
            Libretto pre = BL.GetLibrettoElaborazione(booklet, out var notes);
            Riga8 point = pre.RigheLibretto.OfType<Riga8>().Single(r => r.IdentificativoPunto == "1001");
            // The expected easting 650010.01 is the mean of the two rover measurements, (650010 +
            // 650010.02) / 2.
            Assert.Equal(650010.01, (double)point.CoordinataEst, 2);
            Assert.Equal(5100020.0, (double)point.CoordinataNord, 2);
            Assert.True(booklet.SoloGPS);
            // The GPS pre-processing adds an information-level note that mentions rover 1001.
            Assert.Contains(notes, n => n.Errore.Contains("1001") && n.LivelloErrore == System.Diagnostics.EventLogEntryType.Information);

            // a rover station listed before the primary station that measures it meets the requirements
            booklet = Booklet(head + "1|1001|4300010,900010,4600010|1.5|ROVER|\r\n6|L1|01022023-11.10|01022023-11.40|BAS|PDOP=3|\r\n" + rover(650030).Replace("2|1001|", "2|1002|")
                + stazione("PF02/0010/0500"));
            // Here the rover station 1002 comes first in the booklet. Validation and
            // pre-processing must complete without an exception.
            BL.ValidateLibrettoCustom(booklet);
            BL.GetLibrettoElaborazione(booklet, out notes);

            // a station tied to no primary point fails the requirements
            booklet = gps("PF02/0010/0100");
            BL.ValidateLibrettoCustom(booklet);
            // With the station named on a municipality-100 point, pre-processing throws, and the
            // message must equal the GPSrequisitiPuntiKO resource text.
            Assert.Equal(IT.JALNORIA.ResourceManager.ResourceManager.GetString("GPSrequisitiPuntiKO"), Assert.ThrowsAny<Exception>(() => BL.GetLibrettoElaborazione(booklet, out notes)).Message);

            // a contour vertex that nothing measured
            booklet = Booklet(Survey.Replace("7|5|101|104|102|103|101|RC|", "7|5|101|104|105|103|101|RC|") + Parcel);
            BL.ValidateLibrettoCustom(booklet);
            BL.GetLibrettoElaborazione(booklet, out notes);
            // Vertex 105 of the contour is measured by nothing, which gives exactly one note at
            // error level. The booklet is not flagged as containing GPS.
            Assert.Equal(System.Diagnostics.EventLogEntryType.Error, Assert.Single(notes).LivelloErrore);
            Assert.False(booklet.HasGPS);
        });
    }
}
