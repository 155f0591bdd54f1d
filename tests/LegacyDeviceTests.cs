/*
 * Builds each older wrapper class directly on a camera and checks that values it sets read back
 * with Success and, where Camera also exposes the same setting, that the value shows there too.
 * The class does not derive from the test base, so there is no shared cam field; the using static
 * import brings in With, which hands each lambda a camera for the given number. Camera 2 serves
 * the Ethernet transfer settings and camera 1 the rest, with each test asking for its own camera.
 */
using System;
using uEye.Defines;
using uEye.Defines.Whitebalance;
using uEye.Types;
using Xunit;
using static uEye.Tests.CameraTest;

namespace uEye.Tests
{
    // The older public classes of src/ that a caller builds with new X(camera) (they import the
    // "*.dll"-named library and are not reached from Camera's properties): transfer, sensor auto
    // switches, LED, flash, PWM, trigger counter / delay / debounce / burst, window messages and the
    // XS/HS mode, against the stand-in. Camera 1: USB colour, every sensor auto feature, flash
    // delay 0..2000 µs, PWM 1..10000 Hz step 0.1, trigger delay 0..4000 µs, debounce 1..5000 µs,
    // burst 1..255, XS/HS mode; camera 2: Ethernet (image delay, packet interval).
    public class LegacyDeviceTests
    {
        [Fact]
        public void PacketIntervalSetGet() => With(2, cam =>
        {
            // The interval is read back both through the wrapper and through
            // GigE.Transfer.PacketInterval, showing both reach the same setting.
            var interval = new PacketInterval(cam);
            Assert.True(interval.Supported);
            Assert.Equal(Status.Success, interval.GetRange(out Range<uint> range));
            // The range is only checked to bracket 500, so the Set below is valid whatever the
            // exact limits are.
            Assert.True(range.Minimum < 500 && range.Maximum >= 500);
            Assert.Equal(Status.Success, interval.Set(500));
            Assert.Equal(Status.Success, interval.Get(out uint value));
            Assert.Equal(500u, value);
            cam.GigE.Transfer.PacketInterval.Get(out value);
            Assert.Equal(500u, value);
        });

        [Fact]
        public void ImageDelaySetGet() => With(2, cam =>
        {
            var delay = new ImageDelay(cam);
            Assert.True(delay.Supported);
            Assert.Equal(Status.Success, delay.Set(300));
            Assert.Equal(Status.Success, delay.Get(out uint value));
            Assert.Equal(300u, value);
            // The same cross-check as for the packet interval, here for the image delay.
            cam.GigE.Transfer.ImageDelay.Get(out value);
            Assert.Equal(300u, value);
        });

        [Fact]
        public void TransferSettingsAreNotOfferedByTheUsbCamera() => With(1, cam =>
        {
            Assert.False(new PacketInterval(cam).Supported);
            Assert.False(new ImageDelay(cam).Supported);
            // On the USB camera Supported is false, GetRange answers NOT_SUPPORTED and all three
            // outs come back zero.
            Assert.Equal(Status.NOT_SUPPORTED, new PacketInterval(cam).GetRange(out uint min, out uint max, out uint inc));
            Assert.Equal((0u, 0u, 0u), (min, max, inc));
        });

        [Fact]
        public void SensorAutoSwitchesAndModes() => With(1, cam =>
        {
            var sensor = new Sensor(cam);
            // Each Set and Get returns a Status, and the value set is the value read back.
            Assert.Equal(Status.Success, sensor.SetEnableAutoGain(true));
            Assert.Equal(Status.Success, sensor.GetEnableAutoGain(out bool on));
            Assert.True(on);
            // The anti-flicker mode is an enum and contrast correction a double, each checked the
            // same way.
            Assert.Equal(Status.Success, sensor.SetAntiFlickerMode(AntiFlickerMode.Sensor50Fixed));
            Assert.Equal(Status.Success, sensor.GetAntiFlickerMode(out AntiFlickerMode mode));
            Assert.Equal(AntiFlickerMode.Sensor50Fixed, mode);
            Assert.Equal(Status.Success, sensor.SetAutoContrastCorrection(0.5));
            Assert.Equal(Status.Success, sensor.GetAutoContrastCorrection(out double contrast));
            Assert.Equal(0.5, contrast);
        });

        [Fact]
        public void LedStateAndToggle() => With(1, cam =>
        {
            var led = new LED(cam);
            // The LED state is a plain number: set to 1, then toggled to 0.
            Assert.Equal(Status.Success, led.SetState(1));
            Assert.Equal(Status.Success, led.GetState(out uint state));
            Assert.Equal(1u, state);
            Assert.Equal(Status.Success, led.ToggleState());
            led.GetState(out state);
            Assert.Equal(0u, state);
        });

        [Fact]
        public void FlashModeAndParams() => With(1, cam =>
        {
            var flash = new Flash(cam);
            // The flash mode is a plain uint here, read back as 2.
            Assert.Equal(Status.Success, flash.SetMode(2));
            Assert.Equal(Status.Success, flash.GetMode(out uint mode));
            Assert.Equal(2u, mode);
            Assert.Equal(Status.Success, flash.SetParams(100, 500));
            Assert.Equal(Status.Success, flash.GetParams(out uint delay, out uint duration));
            Assert.Equal((100u, 500u), (delay, duration));
            // The delay range is 0..2000 in steps of 1, which holds the 100 µs set above.
            Assert.Equal(Status.Success, flash.GetDelayRange(out uint min, out uint max, out uint inc));
            Assert.Equal((0u, 2000u, 1u), (min, max, inc));
        });

        [Fact]
        public void PwmModeAndParams() => With(1, cam =>
        {
            var pwm = new PWM(cam);
            Assert.Equal(Status.Success, pwm.SetMode(1));
            Assert.Equal(Status.Success, pwm.GetMode(out uint mode));
            Assert.Equal(1u, mode);
            // Frequency 100 and duty 0.25 are set as doubles; the range matches Camera's Pwm
            // range, 1..10000 in steps of 0.1.
            Assert.Equal(Status.Success, pwm.SetParams(100, 0.25));
            Assert.Equal(Status.Success, pwm.GetParams(out double frequency, out double duty));
            Assert.Equal((100.0, 0.25), (frequency, duty));
            Assert.Equal(Status.Success, pwm.GetFrequencyRange(out double min, out double max, out double inc));
            Assert.Equal((1.0, 10000.0, 0.1), (min, max, inc));
        });

        [Fact]
        public void CounterCountsForcedTriggers() => With(1, cam =>
        {
            var counter = new Counter(cam);
            // The trigger mode is set to Software before Force; one forced trigger moves the count
            // to 1, and Reset brings it back to 0.
            Assert.Equal(Status.Success, cam.Trigger.Set(TriggerMode.Software));
            Assert.Equal(Status.Success, cam.Trigger.Force());
            Assert.Equal(Status.Success, counter.Get(out int count));
            Assert.Equal(1, count);
            Assert.Equal(Status.Success, counter.Reset());
            counter.Get(out count);
            Assert.Equal(0, count);
        });

        [Fact]
        public void DelaySetGetAndRange() => With(1, cam =>
        {
            var delay = new Delay(cam);
            // The range comes back as Range<int>, 0..4000 in steps of 1, which holds the 100 set
            // below.
            Assert.Equal(Status.Success, delay.GetRange(out Range<int> range));
            Assert.Equal((0, 4000, 1), (range.Minimum, range.Maximum, range.Increment));
            Assert.Equal(Status.Success, delay.Set(100));
            Assert.Equal(Status.Success, delay.Get(out int value));
            Assert.Equal(100, value);
        });

        [Fact]
        public void DebounceModeAndDelayTime() => With(1, cam =>
        {
            var debounce = new Debounce(cam);
            Assert.Equal(Status.Success, debounce.Set(TriggerDebounceMode.RisingEdge));
            Assert.Equal(Status.Success, debounce.Get(out TriggerDebounceMode mode));
            Assert.Equal(TriggerDebounceMode.RisingEdge, mode);
            // A delay time of 100 lies inside the reported 1..5000 range.
            Assert.Equal(Status.Success, debounce.SetDelayTime(100));
            Assert.Equal(Status.Success, debounce.GetDelayTime(out uint time));
            Assert.Equal(100u, time);
            Assert.Equal(Status.Success, debounce.GetDelayTimeRange(out uint min, out uint max, out uint inc));
            Assert.Equal((1u, 5000u, 1u), (min, max, inc));
        });

        [Fact]
        public void BurstSizeSetGet()
        {
            With(1, cam =>
            {
                var burst = new BurstSize(cam);
                // Camera 1 offers burst size and 5 lies inside 1..255; camera 2 is checked
                // separately below.
                Assert.True(burst.Supported);
                Assert.Equal(Status.Success, burst.Set(5));
                Assert.Equal(Status.Success, burst.Get(out uint size));
                Assert.Equal(5u, size);
            });
            With(2, cam => Assert.False(new BurstSize(cam).Supported));   // not offered by the Ethernet camera
        }

        [Fact]
        public void EnableMessageRegistersWindows() => With(1, cam =>
        {
            var messages = new EnableMessage(cam);
            // The same handle value is registered for frame, white-balance-finished and new-device
            // messages, and each call is only checked to return Success.
            Assert.Equal(Status.Success, messages.Frame(0x1234));
            Assert.Equal(Status.Success, messages.AWBFinished(0x1234));
            Assert.Equal(Status.Success, messages.NewDevice(0x1234));
        });

        [Fact]
        public void XSHSModeSetGet() => With(1, cam =>
        {
            var xshs = new XSHSMode(cam);
            // Hs is checked as supported before it is set; the value set through the wrapper is
            // then read through Device.Feature.XSHSMode as well.
            Assert.True(xshs.IsSupported(XSMode.Hs));
            Assert.Equal(Status.Success, xshs.Set(XSMode.Hs));
            Assert.Equal(Status.Success, xshs.Get(out XSMode mode));
            Assert.Equal(XSMode.Hs, mode);
            cam.Device.Feature.XSHSMode.Get(out mode);
            Assert.Equal(XSMode.Hs, mode);
        });
    }
}
