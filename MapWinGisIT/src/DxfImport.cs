/*
 * Declares an empty class whose constructor does nothing.
 */
namespace MapWinGisIT
{
    public class DxfImport
    {
        public DxfImport()
        {

        }
    }
}
