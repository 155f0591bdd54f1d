/*
 * Holds one integration time and one pause time in milliseconds as plain doubles, stored without
 * checks.
 */
namespace uEye.Types
{
    public class MultiIntegrationCycles
    {
        public double Integration_ms { set { _f64Integration_ms = value; } get { return _f64Integration_ms; } }
        public double Pause_ms { set { _f64Pause_ms = value; } get { return _f64Pause_ms; } }

        double _f64Integration_ms;
        double _f64Pause_ms;
    }
}
