/*
 * Redeclares Status with a setter, hiding the read-only ISupportStatus version.
 */
namespace Beldetor.Base.Entities
{
    public interface ISupportSetStatus : ISupportStatus
    {
        new EntityStatus Status { get; set; }
    }
}
