namespace uEye
{
    /// <summary>
    /// The numeric value of an enum member, for the calls that take the raw number.
    /// </summary>
    internal static class EnumExtensions
    {
        internal static int Int(this System.Enum value)
        {
            return System.Convert.ToInt32(value);
        }
    }
}
