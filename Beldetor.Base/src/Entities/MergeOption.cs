/*
 * Bit flags steering a merge: type checks, partial merges, adding missing records, conflict
 * detection and atomicity; values combine with |, so ExactType | AddSourceRecordIfRequired is
 * 0x09.
 */
namespace Beldetor.Base.Entities
{
    using System;

    [Flags]
    public enum MergeOption : byte
    {
        /// <summary>
        /// Zero, so it is what remains when no other flag is set, and a HasFlag test for it is true
        /// for every value.
        /// </summary>
        PropertyMerge = 0x00, // Copies modified properties into the destination
        ExactType = 0x01,
        SourceMustInheritFromDestination = 0x02,
        PartialPropertyMerge = 0x04, // Used by merge list, modified properties+entitystatus modified
        AddSourceRecordIfRequired = 0x08,
        CheckForRecordStatusConflicts = 0x10, // return conflicting entities (both changed, by sourc and destination)
        /// <summary>
        /// These aliases all equal 0x10, so code cannot tell them apart.
        /// </summary>
        IgnoreChanges = CheckForRecordStatusConflicts,
        NoExceptionOnMerge = CheckForRecordStatusConflicts,
        NotMergeableIfModified = CheckForRecordStatusConflicts,
        Strict = CheckForRecordStatusConflicts,
        PreserveChanges = CheckForRecordStatusConflicts,
        OverwriteChanges = CheckForRecordStatusConflicts,
        UpdateNeededFail = CheckForRecordStatusConflicts,
        CheckForConflict = CheckForRecordStatusConflicts,
        CheckStatusConflict = CheckForRecordStatusConflicts,
        AddMissing = AddSourceRecordIfRequired,
        RequireExactRecordType = ExactType,
        RequirePolymorphicRecordType = SourceMustInheritFromDestination,
        AtomicOperation = 0x20
    }
}
