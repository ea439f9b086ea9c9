namespace Beldetor.Base.Entities
{
    /// <summary>Synchronisation state of a record, cast to EntityStatus.</summary>
    public enum TypeStatus : byte
    {
        AllSynchronized = EntityStatus.Unchanged
    }
}
