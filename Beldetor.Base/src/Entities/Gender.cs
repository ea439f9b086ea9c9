/*
 * Two-valued gender enumeration stored in a byte, Male first.
 */
namespace Beldetor.Base.Entities
{
    public enum Gender : byte
    {
        Male,
        Female
    }
}
