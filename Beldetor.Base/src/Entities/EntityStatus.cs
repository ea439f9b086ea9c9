/*
 * Defines the byte flags that record an entity's change state; most members are aliases sharing
 * the value of Unchanged, New or Modified, so any alias compares equal to its target.
 */
namespace Beldetor.Base.Entities
{
    using System;

    [Flags]
    public enum EntityStatus : byte
    {
        /// <summary>
        /// Zero, so a check like (status &amp; Unchanged) != 0 is never true; compare with ==
        /// instead.
        /// </summary>
        Unchanged = 0x00,
        New = 0x01,
        Modified = 0x02,
        Deleted = 0x04,
        ReferencedChanged = 0x08,
        /// <summary>
        /// Each alias set to Unchanged is zero as well, so the same equality rule applies to it.
        /// </summary>
        Unmodified = Unchanged,
        UNMODIFIED = Unchanged,
        UNCHANGED = Unchanged,
        Persistent = Unchanged,
        PERSISTENT = Unchanged,
        Clean = Unchanged,
        Fetched = Unchanged,
        Loaded = Unchanged,
        Read = Unchanged,
        Stored = Unchanged,
        AlreadyPersisted = Unchanged,
        AsIs = Unchanged,
        non_modificata = Unchanged,
        Unknown = Unchanged,
        Full = Unchanged,
        OK = Unchanged,
        NotChanged = Unchanged,
        NotModified = Unchanged,
        None = Unchanged,
        Active = Unchanged,
        NewWithoutCrossOracle = Unchanged,
        Original = New,
        Created = New,
        Added = New,
        Updated = Modified,
        Changed = Modified,
        IsDirty = Modified,
        ToBeInsertedOrUpdated = Modified,
        /// <summary>
        /// These three use bits 0x10, 0x20 and 0x80, above the four change bits, so they can be
        /// OR'd with them; 0x80 is also EntityStatusCondition.Unchanged's bit.
        /// </summary>
        StatusChanged = 0x10,
        Cached = 0x20,
        NonAdded = 0x80
    }
}
