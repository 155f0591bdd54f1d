/*
 * Implicit values 0 and 1 for the rising or falling vsync edge.
 */
namespace uEye.Defines
{
    public enum ExternalInterfaceEvent : int
    {
        RisingVsync,
        FallingVsync
    }
}
