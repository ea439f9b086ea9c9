/*
 * Checks the change tracking of the database booklet entity. Setting a property to a different
 * value moves an Unchanged entity to Modified, an equal value leaves it Unchanged, a new entity
 * stays New, and a cancelled edit restores only what changed after BeginEdit. Merge under
 * PreserveChanges refuses a Modified entity, and it takes over an unchanged one's values while
 * keeping it Unchanged.
 */
using Beldetor.Base.Entities;
using Beldetor.PGEO.Entities;
using Xunit;

namespace Beldetor.Tests
{
    public class EntitiesTests
    {
        private static Libretto Loaded(string tecnico)
        {
            // Status is set after the name in the initializer, so the assignment itself is not
            // tracked, as for an entity just read.
            return new Libretto { TecnicoCompilatore = tecnico, Status = EntityStatus.Unchanged };
        }

        [Fact]
        public void APropertyChangeMarksALoadedEntityModified()
        {
            Libretto l = Loaded("Rossi");
            l.TecnicoCompilatore = "Rossi";
            Assert.Equal(EntityStatus.Unchanged, l.Status);
            l.TecnicoCompilatore = "Bianchi";
            Assert.Equal(EntityStatus.Modified, l.Status);
            Libretto n = new Libretto();
            n.TecnicoCompilatore = "Verdi";
            Assert.Equal(EntityStatus.New, n.Status);
            // an edit cancelled on a changed entity keeps the change to be saved
            l.BeginEdit();
            l.TecnicoCompilatore = "Verdi";
            l.CancelEdit();
            Assert.Equal("Bianchi", l.TecnicoCompilatore);
            Assert.Equal(EntityStatus.Modified, l.Status);
        }

        [Fact]
        public void MergeRefusesAChangedEntityAndTakesOverAnUnchangedOne()
        {
            Libretto changed = Loaded("Rossi");
            changed.TecnicoCompilatore = "Bianchi";
            Assert.Equal(MergeResult.CurrentEntityChanged, changed.Merge(Loaded("Verdi"), MergeOption.PreserveChanges));
            Assert.Equal("Bianchi", changed.TecnicoCompilatore);
            Assert.Equal(EntityStatus.Modified, changed.Status);

            Libretto clean = Loaded("Rossi");
            Assert.Equal(MergeResult.Success, clean.Merge((object)Loaded("Verdi"), MergeOption.PreserveChanges));
            Assert.Equal("Verdi", clean.TecnicoCompilatore);
            Assert.Equal(EntityStatus.Unchanged, clean.Status);
        }
    }
}
