/*
 * Exercises the data-access helpers. Connection strings read from configuration pass through the
 * static CustomizeConnectionString event before the connection is built. An entity's status flags
 * map to a one-letter operation code, and property setters mark loaded entities modified. An
 * Oracle child-record constraint error is turned into a ChildrenFoundOnDeleteException.
 * StatusTestEntity is the smallest BaseEntity subclass that lets these tests set a status and
 * change a property.
 */
using System;
using System.Data.SqlClient;
using Beldetor.Base.Configuration.Exceptions;
using Beldetor.Base.DataAccess;
using Beldetor.Base.DataAccess.Exceptions;
using Beldetor.Base.Entities;
using Beldetor.Base.ExceptionHandling;
using Xunit;

namespace Beldetor.Tests
{
    public class StatusTestEntity : BaseEntity
    {
        private string name;
        public StatusTestEntity(bool isNew) : base(isNew) { }
        public string Name
        {
            get { return name; }
            // changed is computed before the field is overwritten, because after the assignment
            // the two values would always be equal.
            set { bool changed = name != value; name = value; SetModifiedIfPropertyChanged(changed, "Name"); }
        }
    }

    public class DataAccessTests
    {
        [Fact]
        public void ConnectionStringIsCustomizedBeforeUse()
        {
            string seen = null;
            EventHandler<CustomizeConnectionStringEventArgs> handler = (s, e) => { seen = e.ConnectionString; e.ConnectionString = e.ConnectionString.Replace("{0}", "base"); };
            // The event is static, so the handler is removed in finally; otherwise it would keep
            // rewriting connection strings in later tests.
            DataAccessHelper.CustomizeConnectionString += handler;
            try
            {
                SqlConnection connection = DataAccessHelper.GetConnectionFromConfigFile<SqlConnection>("BaseTest", "Oracle");
                // The handler sees the raw configured string with its {0} placeholder, while the
                // connection gets the rewritten one, so the event runs before the connection is
                // created.
                Assert.Equal("Data Source={0};Initial Catalog=test", seen);
                Assert.Equal("Data Source=base;Initial Catalog=test", connection.ConnectionString);
                Assert.Throws<BeldetorConfigurationException>(() => DataAccessHelper.GetConnectionFromConfigFile<SqlConnection>("BaseTest", "MSAccess"));
            }
            finally { DataAccessHelper.CustomizeConnectionString -= handler; }
        }

        /// <summary>
        /// Deleted wins when it is combined with Modified, giving 'D'; Unchanged and Cached need no
        /// write and give null.
        /// </summary>
        [Theory]
        [InlineData(EntityStatus.New, 'I')]
        [InlineData(EntityStatus.Modified, 'U')]
        [InlineData(EntityStatus.Deleted, 'D')]
        [InlineData(EntityStatus.Modified | EntityStatus.Deleted, 'D')]
        [InlineData(EntityStatus.Unchanged, null)]
        [InlineData(EntityStatus.Cached, null)]
        public void OperationTypeFollowsTheStatus(EntityStatus status, char? expected)
        {
            Assert.Equal(expected, DataAccessHelper.GetOperationTypeChar(new StatusTestEntity(false) { Status = status }));
        }

        [Fact]
        public void ChangedPropertyMarksOnlyUnchangedEntitiesModified()
        {
            var loaded = new StatusTestEntity(false);
            int raised = 0;
            loaded.StatusChanged += (s, e) => raised++;
            loaded.Name = "a";
            // The second change finds the entity already Modified, so StatusChanged is raised
            // once, not twice.
            loaded.Name = "b";
            Assert.Equal(EntityStatus.Modified, loaded.Status);
            Assert.Equal(1, raised);
            // A new entity keeps New after a change; only entities loaded as unchanged become
            // Modified.
            var fresh = new StatusTestEntity(true) { Name = "a" };
            Assert.Equal(EntityStatus.New, fresh.Status);
        }

        [Fact]
        public void SavePromptSkipsFreshSavedAndProcessedBooklets()
        {
            var noPrompt = new[] { EntityStatus.Cached, EntityStatus.New, EntityStatus.NewWithoutCrossOracle };
            // Assert.Contains compares by value, so these pass only while Original, NotModified
            // and Unmodified each share a numeric value with one of the three listed members. The
            // last two asserts require that ToBeInsertedOrUpdated and Updated share none.
            Assert.Contains(EntityStatus.Original, noPrompt);
            Assert.Contains(EntityStatus.NotModified, noPrompt);
            Assert.Contains(EntityStatus.Unmodified, noPrompt);
            Assert.DoesNotContain(EntityStatus.ToBeInsertedOrUpdated, noPrompt);
            Assert.DoesNotContain(EntityStatus.Updated, noPrompt);
        }

        [Fact]
        public void OracleChildRecordErrorBecomesChildrenFoundOnDelete()
        {
            var oracle = new Oracle.DataAccess.Client.OracleException(2292, "ORA-02292: integrity constraint (PGEO.FK_BINA_LIBR) violated - child record found");
            var mapped = Assert.Throws<ChildrenFoundOnDeleteException>(() => BeldetorExceptionPolicy.HandleException(oracle, "DataAccess"));
            // The relation is the constraint name from the message without its schema prefix:
            // PGEO.FK_BINA_LIBR gives FK_BINA_LIBR.
            Assert.Equal("FK_BINA_LIBR", mapped.Relation);
            // An exception the policy does not map is not thrown; HandleException returns true.
            Assert.True(BeldetorExceptionPolicy.HandleException(new InvalidOperationException(), "DataAccess"));
        }
    }
}
