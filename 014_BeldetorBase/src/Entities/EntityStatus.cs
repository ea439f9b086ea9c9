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
        ReferencedChanged = 0x08
    }
}
