/*
 * Row position and row-type id, which GetFormatedString reads to prefix validation messages.
 */
namespace Beldetor.PGEO.Common
{
    public interface IRowIndex
    {
        int Index { get; set; }

        int IdTipoRiga { get; }
    }
}
