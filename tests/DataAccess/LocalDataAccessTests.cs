/*
 * Runs the data-access layer against a private copy of an Access database. The base constructor
 * copies the file made by the build into a fresh temp folder and builds the DAO agent from a
 * mapped config file. The derived constructor then points the static connection strings at that
 * copy. xUnit builds a new instance for each test, so every test starts from the unchanged file
 * and rows it inserts never reach another test. Dispose clears the shared connection strings and
 * deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.IO;
using System.Linq;
using Beldetor.Base.Agent;
using Beldetor.Base.Agent.Configuration;
using Beldetor.Base.Entities;
using Beldetor.PGEO.DataAccessInterface;
using Beldetor.PGEO.Entities;
using Beldetor.PGEO.Transversal;
using enumStato = IT.JALNORIA.Libretto.DAT.enumStato;
using Xunit;

namespace Beldetor.Tests
{
    /// <summary>Copies a database file made by the build into a folder of its own and opens the DAO agent of a config.</summary>
    public abstract class DbTestBase : IDisposable
    {
        /// <summary>
        /// The name is unique per instance through a new GUID in its 32-digit form without hyphens;
        /// as a field initializer it is set before the constructor body creates the folder.
        /// </summary>
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "pgeo-" + Guid.NewGuid().ToString("N"));
        protected readonly IAgent Dao;

        protected DbTestBase(string configFile, string dbFile)
        {
            Directory.CreateDirectory(Folder);
            // Copies from the build output directory under the same file name; File.Copy throws if
            // the build did not place the file there.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dbFile), Path.Combine(Folder, dbFile));
            // Mapping the config file lets the test read its own "daoSection" instead of the test
            // host's configuration file; the cast expects that section type.
            var map = new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, configFile) };
            var section = (DaoAgentConfigurationSection)ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).GetSection("daoSection");
            // The agent is built from the section's agent list under the key "PGEO".
            Dao = new Beldetor.Base.Agent.Agent(section.Agents, "PGEO");
        }

        public void Dispose()
        {
            // Both connection strings are static and shared by every test, so they are cleared
            // before the folder they point into is deleted.
            AuthConnectionString.ConnectionString = AuthConnectionString.TAFConnectionString = null;
            // The recursive delete also removes files the tests create beside the database, such
            // as the lock file.
            Directory.Delete(Folder, true);
        }

        /// <summary>
        /// Every booklet gets the same fixed fields in state Inserted; only the protocol number and
        /// technician change, so tests tell rows apart by them and search by the technician's name.
        /// </summary>
        protected static Libretto NewLibretto(int numero, string tecnico) => new Libretto
        {
            CausId = 1, ComuId = 100, ProvId = "TN", QualId = 1, StatId = (long)enumStato.Inserted, Lingua = "it",
            DataCreazione = new DateTime(2024, 3, 1, 10, 30, 0), DataInserimento = new DateTime(2024, 3, 2), ProtocolloAnno = 2024,
            ProtocolloNumero = numero, TecnicoCompilatore = tecnico, UtenteInserimento = "mrossi", NumeroIscrizione = 1234,
        };
    }

    public class LocalDataAccessTests : DbTestBase
    {
        public LocalDataAccessTests() : base(Path.Combine("DataAccess", "local.config"), "pregeo.mdb")
        {
            // Jet OLE DB connection to the copied file, not to the one in the build directory.
            AuthConnectionString.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Path.Combine(Folder, "pregeo.mdb");
            // The TAF connection uses the same file, so calls made with ConnectionString.Taf read
            // and write the same copy.
            AuthConnectionString.TAFConnectionString = AuthConnectionString.ConnectionString;
        }

        [Fact]
        public void LookupsReadByIdReadAllWithCountAndExist()
        {
            long count;
            // m selects the Master connection for every read below.
            var m = ConnectionString.Master;
            Assert.Equal("Bolzano", Dao.Get<IProvDAO>().ReadProvinceById("BZ", m).DenominazioneIt);
            // Null paging and sorting arguments read every row; the total comes back through the
            // out parameter.
            Assert.Equal(2, Dao.Get<IProvDAO>().ReadAllProvinces(null, null, null, out count, m).Count);
            Assert.True(Dao.Get<IProvDAO>().ExistsProvince("TN", m));
            Assert.False(Dao.Get<IProvDAO>().ExistsProvince("XX", m));
            Assert.Equal("Validato", Dao.Get<IStatDAO>().ReadStatoLibrettoById((long)enumStato.Validated, m).DenominazioneIt);
            Assert.Equal(7, Dao.Get<IStatDAO>().ReadAllStatiLibretti(null, null, null, out count, m).Count);
            // Without paging, the out count equals the number of rows returned.
            Assert.Equal(7, count);
            Assert.Equal("Meran", Dao.Get<IComuDAO>().ReadComuneCatastaleById(650, m).DenominazioneDe);
            Assert.True(Dao.Get<IComuDAO>().ExistsComuneCatastale(900, m));
            Assert.Equal(22, Dao.Get<IUffiDAO>().ReadAllUffici(null, null, null, out count, m).Count);
            Assert.Equal(201, Dao.Get<IUserDAO>().ReadUtenteUfficioById("fhofer", m).UffiId);
            // "%hof%" is a LIKE pattern, combined here with office 201; the single match and the
            // count of 1 show both conditions applied.
            Assert.Equal(new[] { "fhofer" }, Dao.Get<IUserDAO>().ReadUtentiUfficioByFilter("%hof%", 201, null, null, null, out count, m).Select(u => u.Id));
            Assert.Equal(1, count);
            Assert.False(Dao.Get<IUserDAO>().ExistsUtenteUfficio("nobody", m));
            Assert.Equal(6, Dao.Get<IQualDAO>().ReadAllQualificheTecnici(null, null, null, out count, m).Count);
            Assert.Equal("Rettifica", Dao.Get<ICausDAO>().ReadCausaleById(3, m).DenominazioneIt);
            Assert.True(Dao.Get<IAtteDAO>().ExistsAttendibilitaPF(4, m));
            Assert.Equal("G", Dao.Get<IColtDAO>().ReadColtureById(6, m).TipoParticella);
            Assert.Equal(410000m, Dao.Get<IReddDAO>().ReadRedditoCatastaleById(4, m).RedditoDominicale);
            Assert.Equal("RT", Dao.Get<ITpliDAO>().ReadTipoLineaById(5, m).Codice);
            // With nine line types in all, a page that starts after the first seven has only ids 8
            // and 9; they are sorted before comparing because the call fixes no order.
            Assert.Equal(9, Dao.Get<ITpliDAO>().ReadAllTipoLinee(null, null, null, out count, m).Count);
            // a short last page holds only the rows after the ones already shown
            Assert.Equal(new long[] { 8, 9 }, Dao.Get<ITpliDAO>().ReadAllTipoLinee(7, 10, null, out count, m).Select(x => x.Id).OrderBy(i => i));
        }

        [Fact]
        public void FiltersSelectAndSortRows()
        {
            long count;
            // "%O" matches names ending in o in either letter case, as the five lower-case endings
            // show; province BZ narrows the set, and the Italian sorting set returns the names in
            // alphabetical order.
            var comuni = Dao.Get<IComuDAO>().ReadComuniCatastaliByFilter(null, "%O", null, "BZ", DaoSortingSetReadComuniCatastaliByFilter.SortingSetIT, null, null, null, out count, ConnectionString.Master);
            Assert.Equal(new[] { "Bolzano", "Brunico", "Merano", "Rete GPS Bolzano", "Vipiteno" }, comuni.Select(c => c.DenominazioneIt));
            Assert.Equal(5, count);
            var redditi = Dao.Get<IReddDAO>().ReadRedditiCatastaliByFilter(null, 1, 1, null, null, null, out count, ConnectionString.Master);
            // Two rows match both filter values; their ids come back as 1 then 2.
            Assert.Equal(new long[] { 1, 2 }, redditi.Select(r => r.Id));
            Assert.Equal(2, count);
            // Particle type "G" matches coltura 6, read above, plus 7 and 11.
            Assert.Equal(new long[] { 6, 7, 11 }, Dao.Get<IColtDAO>().ReadColturesByFilter("G", null, null, null, null, out count, ConnectionString.Master).Select(c => c.Id));
            Assert.Equal(3, count);
        }

        [Fact]
        public void LibrettoIsInsertedFilteredUpdatedAndDeleted()
        {
            var dao = Dao.Get<ILibrDAO>();
            // Both booklets are new, so persisting inserts them and returns the saved entity with
            // its generated id.
            var first = dao.PersistLibretto(NewLibretto(17, "Giulia Bianchi"), false, ConnectionString.Master);
            var second = dao.PersistLibretto(NewLibretto(18, "Paolo Neri"), false, ConnectionString.Master);
            // Ids grow with each insert, so the second id is greater.
            Assert.True(second.Id > first.Id);
            // The returned entity is marked Unchanged, and the creation time keeps its time of
            // day.
            Assert.Equal(EntityStatus.Unchanged, first.Status);
            Assert.Equal(new DateTime(2024, 3, 1, 10, 30, 0), first.DataCreazione);
            // NewLibretto sets no UffiId, and the stored row keeps it null.
            Assert.Null(first.UffiId);

            long count;
            // The lower-case "bianchi" finds "Giulia Bianchi", so the name filter ignores case;
            // year 2024, municipality 100 and province TN all match the fixed fields.
            var found = dao.ReadLibrettiByFilter("bianchi", 2024, null, null, null, 100, "TN", null, null, null, null, false, false, false, null, null, null, out count, ConnectionString.Master);
            Assert.Equal(first.Id, found.Single().Id);
            Assert.Equal(1, count);
            // a page past the last row holds only the rows after the ones already shown
            Assert.Equal(new[] { second.Id }, dao.ReadLibrettiByFilter(null, null, null, null, null, null, null, null, null, null, null, false, false, false, 1, 10, null, out count, ConnectionString.Master).Select(l => l.Id));

            first.Locked = true;
            first.ProtocolloUffAnno = 2024;
            // Persisting the saved booklet again updates it in place; the result carries the new
            // lock flag and office protocol year.
            var updated = dao.PersistLibretto(first, false, ConnectionString.Master);
            Assert.True(updated.Locked);
            Assert.Equal((short)2024, updated.ProtocolloUffAnno);
            Assert.Empty(dao.ReadLibrettiByFilter(null, null, 17, null, null, null, null, null, null, null, null, true, false, false, null, null, null, out count, ConnectionString.Master));

            updated.Status = EntityStatus.Deleted;
            // A booklet marked Deleted is removed, and the call returns null instead of an entity.
            Assert.Null(dao.PersistLibretto(updated, false, ConnectionString.Master));
            Assert.False(dao.ExistsLibretto(first.Id, ConnectionString.Master));
            // Only the second booklet is left, so reading all gives one row and a count of 1.
            Assert.Single(dao.ReadAllLibretti(null, null, null, out count, ConnectionString.Master));
            Assert.Equal(1, count);
        }

        [Fact]
        public void BinaryBlobsAreStoredReplacedAndDeleted()
        {
            // The blob row takes the booklet's id as its own, so a booklet is saved first.
            var libretto = Dao.Get<ILibrDAO>().PersistLibretto(NewLibretto(30, "Giulia Bianchi"), false, ConnectionString.Master);
            var dao = Dao.Get<IBinaDAO>();
            // The 70000-byte array is checked by its length on the way back; Apr is not set and
            // comes back null.
            var stored = dao.PersistBinary(new Binary { Id = libretto.Id, Dat = new byte[] { 1, 2, 3 }, PdfTecnico = new byte[70000] }, false, ConnectionString.Master);
            Assert.Equal(new byte[] { 1, 2, 3 }, stored.Dat);
            Assert.Equal(70000, stored.PdfTecnico.Length);
            Assert.Null(stored.Apr);

            stored.Dat = new byte[] { 9 };
            // Persisting the stored blob again replaces its Dat column with the one-byte array.
            Assert.Equal(new byte[] { 9 }, dao.PersistBinary(stored, false, ConnectionString.Master).Dat);

            // Rereading by id gives the entity that the delete is then applied to.
            stored = dao.ReadBinaryById(libretto.Id, ConnectionString.Master);
            stored.Status = EntityStatus.Deleted;
            dao.PersistBinary(stored, false, ConnectionString.Master);
            Assert.False(dao.ExistsBinary(libretto.Id, ConnectionString.Master));
        }

        [Fact]
        public void ReferencePointsArePersistedReadByKeyAndLoadedInBulk()
        {
            var dao = Dao.Get<IPfidDAO>();
            // Municipality 150, hundreds 2 and number 7 form the key read back below; ZUtm is left
            // unset.
            var pf = dao.PersistPuntoFiduciale(new PuntoFiduciale { AtteId = 3, ComuId = 150, CentinaiaPf = 2, Numero = 7, ProgressivoPf = 1, DataInizio = new DateTime(2020, 1, 1), XUtm = 655000.5, YUtm = 5085000.25 }, false, ConnectionString.Taf);
            Assert.True(pf.Id > 0);
            Assert.Null(pf.ZUtm);
            long count;
            // Reading by municipality 150, number 7 and hundreds 2 finds only the point just
            // saved.
            Assert.Equal(pf.Id, dao.ReadPuntiFiduciali(150, 7, 2, null, null, null, out count, ConnectionString.Taf).Single().Id);

            pf.ZUtm = 210.4;
            // The second persist updates the height in place.
            Assert.Equal(210.4, dao.PersistPuntoFiduciale(pf, false, ConnectionString.Taf).ZUtm);
            Assert.Equal(pf.Id, dao.ReadPuntiFiducialiByFilter(null, 150, null, null, null, null, out count, ConnectionString.Taf).Single().Id);

            var bulk = Dao.Get<IPfidDAOMsAccess>();
            // The bulk interface empties the table first, so the row count below depends only on
            // the list.
            Assert.True(bulk.DeleteAllPuntiFiducialiFromMsAccess(ConnectionString.Taf));
            long ok, failed;
            // The same instance is listed twice and both entries are written: ok is 2, and the
            // table then holds 2 rows.
            bulk.PersistPuntiFiducialiToMsAccessBulk(new List<PuntoFiduciale> { pf, pf }, ConnectionString.Taf, out ok, out failed);
            Assert.Equal(2, ok);
            Assert.Equal(2, dao.ReadAllPuntiFiduciali(null, null, null, out count, ConnectionString.Taf).Count);
        }

        [Fact]
        public void DatabaseLockFileIsTakenCheckedAndReleased()
        {
            var dao = Dao.Get<ILibrDAO>();
            // The agent hands back the same DAO instance on each Get.
            Assert.Same(dao, Dao.Get<ILibrDAO>());
            string lockFile;
            // An empty string means no other user holds the database; the lock file is created
            // beside it with the extension .lck.
            Assert.Equal("", dao.LockMsAccessDb(ConnectionString.Master, "anna", out lockFile));
            Assert.Equal(Path.Combine(Folder, "pregeo.lck"), lockFile);

            // A DAO created directly acts as a second user of the same file.
            var otherUser = new Beldetor.PGEO.DataAccess.MSAccess.LibrDAO();
            Assert.Equal("anna", otherUser.CheckIfMsAccessDbLocked(ConnectionString.Master, "bruno"));
            // A lock attempt by another user does not take the lock; like the check, it returns
            // the holder's name.
            Assert.Equal("anna", otherUser.LockMsAccessDb(ConnectionString.Master, "bruno", out lockFile));

            // Unlocking deletes the lock file, after which the check returns an empty string
            // again.
            dao.UnlockMsAccessDb(lockFile);
            Assert.False(File.Exists(lockFile));
            Assert.Equal("", otherUser.CheckIfMsAccessDbLocked(ConnectionString.Master, "bruno"));
        }

        [Fact]
        public void UnlockAllClearsBookletLocks()
        {
            var dao = Dao.Get<ILibrDAO>();
            var locked = NewLibretto(40, "Giulia Bianchi");
            locked.Locked = true;
            long id = dao.PersistLibretto(locked, false, ConnectionString.Master).Id;
            Assert.True(dao.ReadLibrettoById(id, ConnectionString.Master).Locked);
            // UnlockAll clears the Locked flag stored on booklets.
            dao.UnlockAll(ConnectionString.Master);
            Assert.False(dao.ReadLibrettoById(id, ConnectionString.Master).Locked);
        }

        [Fact]
        public void MissingDatabaseFileSurfacesAsOleDbException()
        {
            // Only the Master connection string changes, and Dispose clears it after the test.
            AuthConnectionString.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Path.Combine(Folder, "missing.mdb");
            // ThrowsAny accepts any DbException subtype; the next line pins the provider's type by
            // its full name.
            var e = Assert.ThrowsAny<DbException>(() => Dao.Get<IQualDAO>().ExistsQualificaTecnica(1, ConnectionString.Master));
            Assert.Equal("System.Data.OleDb.OleDbException", e.GetType().FullName);
        }
    }
}
