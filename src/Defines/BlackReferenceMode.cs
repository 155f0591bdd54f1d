/*
 * Black reference off, from the left columns, or from the top rows.
 */
namespace uEye.Defines
{
    public enum BlackReferenceMode : int
    {
        Off = 0,
        ColumnsLeft = 1,
        RowsTop = 2
    }
}
