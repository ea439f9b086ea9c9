namespace Beldetor.Base.BusinessLogic.Rules
{
    using System;

    /// <summary> 
    /// EntityStatus can either be singular such as New, Modified, etc.
    /// In this case, business rules will apply only when the entity
    /// state is equal to the business rule's EntityStatusCondition value.
    /// Or, EntityStatus can be an OR'd combination of values, such as
    /// New | Modified. In this case, the value will be OR'd against the
    /// entity's EntityStatus, with the expectation that the result will
    /// be equal to the business rule's EntityState. For instance, if an
    /// entity's EntityStatus is Modified, but the the business rule's 
    /// EntityStatusCondition is New | Modified, the rule would apply.
    /// </summary>
    [Flags]
    public enum EntityStatusCondition : byte
    {
        /// <summary>
        /// Unchanged is 0x80 here, while EntityStatus.Unchanged is 0, so an unchanged entity cannot
        /// match by a bitwise test alone.
        /// </summary>
        Unchanged = 0x80,
        New = 0x01,
        Modified = 0x02,
        Deleted = 0x04,
        ReferencedChanged = 0x08,
        /// <summary>
        /// 0xFB is 0xFF with the Deleted bit 0x04 cleared, so it keeps Unchanged, New, Modified and
        /// ReferencedChanged.
        /// </summary>
        AlwaysExceptDeleted = 0xFB,
        Always = 0xFF,
        Insert = New,
        Modify = Modified,
        Merge = Unchanged,
        NewOrModifiedOrDeleted = New | Modified | Deleted,
        ForPerist = New | Modified,
        AllEntities = Always,
        AllEntityStatus = Always,
        AlwaysError = Always,
        ForegroundAndBackground = Always
    }
}
