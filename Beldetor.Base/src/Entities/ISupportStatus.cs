/*
 * Exposes the current EntityStatus of an entity as read-only.
 */
namespace Beldetor.Base.Entities
{
    public interface ISupportStatus
    {
        EntityStatus Status { get; }
    }
}
