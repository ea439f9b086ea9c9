/*
 * Runs the Oracle data-access objects of the central config against a private copy of central.db.
 * The base class copies the file and builds the DAO agent, the constructor points the shared
 * connection string at the copy, and each test gets its DAO from the agent and passes the Master
 * or Taf connection. The tests read and page lookups, insert booklets, update them under a record
 * version and delete them, store reference points and binary blobs, and run the config's
 * connection processor on an open connection.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using Beldetor.Base.DataAccess;
using Beldetor.Base.DataAccess.Configuration;
using Beldetor.Base.DataAccess.Exceptions;
using Beldetor.Base.Entities;
using Beldetor.PGEO.DataAccessInterface;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using Oracle.DataAccess.Client;
using Xunit;

namespace Beldetor.Tests
{
    public class CentralDataAccessTests : DbTestBase
    {
        /// <summary>
        /// Only the main connection string is set here, and the base class's Dispose clears it
        /// again.
        /// </summary>
        public CentralDataAccessTests() : base(Path.Combine("DataAccess", "central.config"), "central.db")
        {
            AuthConnectionString.ConnectionString = "Data Source=" + Path.Combine(Folder, "central.db");
        }

        [Fact]
        public void LookupsAreReadThroughTheProcedures()
        {
            long count;
            var m = ConnectionString.Master;
            Assert.Equal("Bozen", Dao.Get<IProvDAO>().ReadProvinceById("BZ", m).DenominazioneDe);
            // The paging pair is a zero-based start and an exclusive end, and count is the total
            // before paging. So (0, 3) gives the first three of the six BZ municipalities in
            // Italian order, and (8, 11) gives rows 9 to 11 of twelve in German order.
            Assert.Equal(new[] { "Bolzano", "Bressanone", "Brunico" }, Dao.Get<IComuDAO>().ReadComuniCatastaliByFilter(null, null, null, "BZ", DaoSortingSetReadComuniCatastaliByFilter.SortingSetIT, 0, 3, null, out count, m).Select(c => c.DenominazioneIt));
            Assert.Equal(6, count);
            Assert.Equal(new long[] { 250, 150, 800 }, Dao.Get<IComuDAO>().ReadAllComuniCatastali(DaoSortingSetReadAllComuniCatastali.SortingSetDE, 8, 11, null, out count, m).Select(c => c.Id));
            Assert.Equal(12, count);
            Assert.True(Dao.Get<IUffiDAO>().ExistsUfficio(210, m));
            Assert.Equal("Laura Verdi", Dao.Get<IUserDAO>().ReadUtentiUfficioByFilter("verdi", 102, null, null, null, out count, m).Single().Nominativo);
            Assert.Equal(new long[] { 11 }, Dao.Get<IColtDAO>().ReadColturesByFilter("G", "N", null, null, null, out count, m).Select(c => c.Id));
            Assert.Equal("VP", Dao.Get<ITpliDAO>().ReadTipoLineeByFilter("VP", null, null, null, out count, m).Single().Codice);
            Assert.Equal(10000m, Dao.Get<IReddDAO>().ReadRedditiCatastaliByFilter(null, 5, 6, null, null, null, out count, m).Single().RedditoAgrario);
            Assert.False(Dao.Get<IStatDAO>().ReadAllStatiLibretti(null, null, null, out count, m).Any(s => s.Id > 6));
            Assert.Equal("GPS", Dao.Get<IAtteDAO>().ReadAttendibilitaPFById(5, m).DenominazioneDe);
            Assert.True(Dao.Get<ICausDAO>().ExistsCausale(4, m));
            Assert.Equal(6, Dao.Get<IQualDAO>().ReadAllQualificheTecnici(null, null, null, out count, m).Count);
        }

        [Fact]
        public void BookletIsInsertedUpdatedWithVersionCheckAndDeleted()
        {
            var dao = Dao.Get<ILibrDAO>();
            var inserted = dao.PersistLibretto(NewLibretto(51, "Giulia Bianchi"), true, ConnectionString.Master);
            Assert.True(inserted.Id > 0);
            // A new booklet gets a positive id and record version 0, and keeps the creation date
            // it was given.
            Assert.Equal(0, inserted.RecordVer);
            Assert.Equal(new DateTime(2024, 3, 1, 10, 30, 0), inserted.DataCreazione);

            inserted.TecnicoUfficio = "fhofer";
            var updated = dao.PersistLibretto(inserted, true, ConnectionString.Master);
            // Each update raises the record version by one.
            Assert.Equal(1, updated.RecordVer);
            Assert.Equal("fhofer", dao.ReadLibrettoById(inserted.Id, ConnectionString.Master).TecnicoUfficio);

            inserted.TecnicoUfficio = "agruber";
            // inserted still carries version 0, so persisting it after the update is refused with
            // a DataAccessException wrapping an OracleException whose number is 20001.
            var stale = Assert.Throws<DataAccessException>(() => dao.PersistLibretto(inserted, true, ConnectionString.Master));
            Assert.Equal(20001, ((OracleException)stale.InnerException).Number);

            updated.Status = EntityStatus.Deleted;
            // A Deleted status turns the persist into a delete, which returns null.
            Assert.Null(dao.PersistLibretto(updated, true, ConnectionString.Master));
            Assert.False(dao.ExistsLibretto(inserted.Id, ConnectionString.Master));
        }

        [Fact]
        public void BookletsAreFilteredAndPaged()
        {
            var dao = Dao.Get<ILibrDAO>();
            // Of these three, 61 has another technician; 63 is added in state 4.
            foreach (int n in new[] { 60, 61, 62 }) dao.PersistLibretto(NewLibretto(n, n == 61 ? "Paolo Neri" : "Giulia Bianchi"), false, ConnectionString.Master);
            var validated = NewLibretto(63, "Giulia Bianchi");
            validated.StatId = 4;
            dao.PersistLibretto(validated, false, ConnectionString.Master);
            long count;
            var page = dao.ReadLibrettiByFilter("bianchi", 2024, null, null, null, 100, "TN", null, null, null, null, false, false, true, 1, 2, null, out count, ConnectionString.Master);
            // Of the booklets saved above, the filter on bianchi counts two, and page (1, 2) must
            // hold number 62 alone.
            Assert.Equal(2, count);
            Assert.Equal(62, page.Single().ProtocolloNumero);
        }

        [Fact]
        public void ReferencePointsAreReadByKeyPersistedAndBinaryBlobsStored()
        {
            long count;
            var pfid = Dao.Get<IPfidDAO>();
            var pf = pfid.ReadPuntiFiduciali(100, 2, 20, null, null, null, out count, ConnectionString.Master).Single();
            Assert.Equal(664388.02, pf.XUtm);
            pf.Commento = "Cippo";
            // The key read returns one point, and persisting it back with a comment returns the
            // stored comment.
            Assert.Equal("Cippo", pfid.PersistPuntoFiduciale(pf, true, ConnectionString.Master).Commento);
            Assert.Equal(2, pfid.ReadPuntiFiducialiByFilter(20, 100, null, null, null, null, out count, ConnectionString.Master).Count);
            pfid.DeletePuntoFiduciale(pf.Id, ConnectionString.Master);
            Assert.False(pfid.ExistsPuntoFiduciale(pf.Id, ConnectionString.Master));

            // A blob row shares its booklet's id. Once the blob exists, deleting the booklet
            // throws ChildrenFoundOnDeleteException instead of removing both.
            long id = Dao.Get<ILibrDAO>().PersistLibretto(NewLibretto(70, "Giulia Bianchi"), false, ConnectionString.Master).Id;
            var bina = Dao.Get<IBinaDAO>();
            Assert.Equal(new byte[] { 4, 5 }, bina.PersistBinary(new Binary { Id = id, Apr = new byte[] { 4, 5 } }, false, ConnectionString.Master).Apr);
            Assert.Throws<ChildrenFoundOnDeleteException>(() => Dao.Get<ILibrDAO>().DeleteLibretto(id, ConnectionString.Master));
        }

        [Fact]
        public void TafPointListComesFromTheArchive()
        {
            long count;
            // The TAF archive list is read through the Taf connection. count is the total, and
            // north coordinates come back as decimals.
            var points = Dao.Get<IPfCODAO>().ReadAllSlftePuntiFiduciali(null, null, null, out count, ConnectionString.Taf);
            Assert.Equal(4, count);
            Assert.Equal(new[] { "100", "100", "100", "600" }, points.Select(p => p.CodCc));
            Assert.Equal(5103520.12m, points[0].CoordN);
        }

        [Fact]
        public void ConnectionProcessorOfTheConfigSetsTheSchema()
        {
            // The processor type is named in the central config, created by reflection and run on
            // an open Oracle connection; the test passes if Process throws nothing.
            var map = new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataAccess", "central.config") };
            var section = (ConnectionProcessorConfigurationSection)ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).GetSection("connectionProcessorSection");
            var processor = (IConnectionProcessor)Activator.CreateInstance(Type.GetType(section.ConnectionProcessorType));
            using (var connection = new OracleConnection(AuthConnectionString.ConnectionString))
            {
                connection.Open();
                processor.Process(connection, false, null);
            }
        }
    }
}
