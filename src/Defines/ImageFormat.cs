/*
 * Save formats take the values 0, 1, 2, 4 and 8 but have no Flags attribute.
 */
namespace uEye.Defines
{
    public enum ImageFormat : int
    {
        Bmp = 0,
        Jpeg = 1,
        Png = 2,
        Raw = 4,
        Tiff = 8,
    }
}
