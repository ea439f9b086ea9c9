namespace Beldetor.Base.Entities
{
    using System;

    /// <summary>
    /// Returns a flag that identifies whether a merge was performed, and, if
    /// not, what caused the merge to not be performed or to return a warning.
    /// </summary>
    [Flags]
    public enum MergeResult : byte
    {
        /// <summary>
        /// Zero, so success means no flag is set; the other values can combine.
        /// </summary>
        OK = 0x00,
        RecordTypesDoNotMatch = 0x01,
        RecordStatusConflicts = 0x02,
        Success = OK,
        Successful = OK,
        Ok = OK,
        CorrectMerge = OK,
        Failed_DifferentType = RecordTypesDoNotMatch,
        ChangeTypeRejected = RecordTypesDoNotMatch,
        IncompatibleTypes = RecordTypesDoNotMatch,
        SourceObjectNotValid = RecordTypesDoNotMatch,
        OtherEntityMerged = RecordTypesDoNotMatch,
        Skipped_EntityIsChanged = RecordStatusConflicts,
        CurrentEntityChanged = RecordStatusConflicts,
        NotMergeable = RecordStatusConflicts,
        ExceptionThrown = RecordStatusConflicts,
        ChangesLost = RecordStatusConflicts,
        OverwriteChangesIsFalse = RecordStatusConflicts,
        Failed = RecordStatusConflicts,
        Conflict = RecordStatusConflicts
    }
}
