/*
 * Checks the auto features of simulated camera 1, which the CameraTest base class opens for each
 * test, and of camera 2, which is opened through With. The settings tests write values, read them
 * back and compare them as tuples, and the refusal tests expect InvalidParameter or NOT_SUPPORTED.
 * Each control-loop test first attaches a handler for the finished event and applies its settings.
 * It then calls CaptureUntil to run live capture until the loop reports completion, and finally
 * checks the brightness status and the resulting exposure or gain against numbers derived from the
 * scene.
 */
#pragma warning disable CS0618 // PeakWhite is marked obsolete in src/ but is still offered
using System;
using System.Threading;
using uEye.Defines;
using uEye.Defines.Whitebalance;
using uEye.Types;
using Xunit;

namespace uEye.Tests
{
    // Auto features through uEye.Camera against the stand-in (stubs/feat_auto.c). Camera 1 (colour)
    // offers the software and sensor-side auto features, camera 2 (mono) only software brightness and
    // frame rate. The scene's mean brightness is about 63.7 at the default exposure.
    public class AutoFeatureTests : CameraTest
    {
        // runs live capture until the event fires
        private bool CaptureUntil(ManualResetEventSlim done)
        {
            // The buffer is allocated with its flag set to true, matching Frame's new active
            // buffer, so live capture has somewhere to write.
            Assert.Equal(Status.Success, cam.Memory.Allocate(out int _, true));
            Assert.Equal(Status.Success, cam.Acquisition.Capture());
            // The method waits up to 15 s and returns false on timeout, which fails the caller's
            // Assert.True. Stop runs in finally, so capture ends even when the wait times out.
            try { return done.Wait(15000); } finally { cam.Acquisition.Stop(); }
        }

        [Fact]
        public void InfoReportsTheAbilitiesOfTheCamera()
        {
            Assert.Equal(Status.Success, cam.AutoFeatures.GetInfo(out Types.AutoFeature.Information info));
            // Masking tests only the SensorGain bit, so any other abilities the colour camera
            // reports do not affect this check.
            Assert.Equal(AutoAbilityMode.SensorGain, info.AutoAbility & AutoAbilityMode.SensorGain);
            Assert.Equal(AntiFlickerMode.SensorAuto | AntiFlickerMode.Sensor50Fixed | AntiFlickerMode.Sensor60Fixed, info.AAntiFlickerMode);
            Assert.True(cam.AutoFeatures.Sensor.Whitebalance.Supported);
            With(2, mono =>
            {
                Assert.Equal(Status.Success, mono.AutoFeatures.GetInfo(out Types.AutoFeature.Information monoInfo));
                // This is an exact comparison: the mono camera must report shutter, gain and frame
                // rate, and nothing more.
                Assert.Equal(AutoAbilityMode.Shutter | AutoAbilityMode.Gain | AutoAbilityMode.Framerate, monoInfo.AutoAbility);
            });
        }

        [Fact]
        public void SensorSideSettingsReadBack()
        {
            var s = cam.AutoFeatures.Sensor;
            Assert.Equal(Status.Success, s.Gain.SetEnable(true));
            Assert.Equal(Status.Success, s.GainShutter.SetEnable(true));
            Assert.Equal(Status.Success, s.Framerate.SetEnable(true));
            Assert.Equal(Status.Success, s.BacklightCompensation.SetEnable(true));
            Assert.Equal(Status.Success, s.Contrast.FaceDetectionAoi.SetEnable(true));
            Assert.True(s.Gain.Enabled && s.GainShutter.Enabled && s.Framerate.Enabled && s.BacklightCompensation.Enabled);
            // Enabling GainShutter leaves the separate Shutter flag off; it is only switched on at
            // the end of the test.
            Assert.False(s.Shutter.Enabled);
            Assert.Equal(Status.Success, s.Contrast.FaceDetectionAoi.GetEnable(out bool fdt));
            Assert.True(fdt);
            Assert.Equal(Status.Success, s.Whitebalance.SetEnable(WhiteBalanceMode.OutdoorCloudy));
            s.Whitebalance.GetEnable(out WhiteBalanceMode wb);
            Assert.Equal(WhiteBalanceMode.OutdoorCloudy, wb);
            Assert.Equal(Status.Success, s.Shutter.SetPhotom(ShutterPhotomMode.CenterAverage));
            s.Shutter.GetPhotom(out ShutterPhotomMode sp);
            Assert.Equal(ShutterPhotomMode.CenterAverage, sp);
            Assert.Equal(Status.Success, s.Gain.SetPhotom(GainPhotomMode.Landscape));
            s.Gain.GetPhotom(out GainPhotomMode gp);
            Assert.Equal(GainPhotomMode.Landscape, gp);
            Assert.Equal(Status.Success, s.AntiFlicker.Set(AntiFlickerMode.Sensor50Fixed));
            s.AntiFlicker.Get(out AntiFlickerMode af);
            Assert.Equal(AntiFlickerMode.Sensor50Fixed, af);
            Assert.Equal(Status.Success, s.Contrast.Correction.GetRange(out Range<double> range));
            // The tuple compares minimum, maximum and increment in one assert. The maximum of 1.0
            // is what makes the 1.5 in ValuesOutsideTheirRangeAreRefused invalid.
            Assert.Equal((0.0, 1.0, 0.01), (range.Minimum, range.Maximum, range.Increment));
            Assert.Equal(Status.Success, s.Contrast.Correction.Set(0.25));
            s.Contrast.Correction.Get(out double cc);
            Assert.Equal(0.25, cc);
            Assert.Equal(Status.Success, s.Shutter.SetEnable(true));
            Assert.True(s.Shutter.Enabled);
        }

        [Fact]
        public void ValuesOutsideTheirRangeAreRefused()
        {
            var s = cam.AutoFeatures.Sensor;
            // The gain photometry setter accepts one mode, so a combination of two flags is
            // refused.
            Assert.Equal(Status.InvalidParameter, s.Gain.SetPhotom(GainPhotomMode.CenterWeighted | GainPhotomMode.Portrait));
            Assert.Equal(Status.InvalidParameter, s.Contrast.Correction.Set(1.5));
            // 11 is refused, while 5 is accepted in SoftwareSideSettingsReadBack.
            Assert.Equal(Status.InvalidParameter, cam.AutoFeatures.Software.Hysteresis.Set(11));
            // An offset of 60 is refused, while -5/7 and 20/-10 are accepted elsewhere.
            Assert.Equal(Status.InvalidParameter, cam.AutoFeatures.Software.WhiteBalance.Offset.Set(60, 0));
            cam.AutoFeatures.Software.Peak.GetConfiguration(out AesPeakConfiguration peak);
            // 300 lies above the reference maximum of 255 that GetConfigurationRange reports.
            peak.Reference = 300;
            Assert.Equal(Status.InvalidParameter, cam.AutoFeatures.Software.Peak.SetConfiguration(peak));
        }

        [Fact]
        public void FeaturesTheCameraLacksAreNotSupported()
        {
            With(2, mono =>
            {
                Assert.False(mono.AutoFeatures.Sensor.Gain.Supported);
                // Camera 2 has no sensor-side auto features and no software white balance, but
                // software shutter succeeds, consistent with the Shutter, Gain and Framerate
                // abilities checked for it earlier.
                Assert.Equal(Status.NOT_SUPPORTED, mono.AutoFeatures.Sensor.Gain.SetEnable(true));
                Assert.Equal(Status.NOT_SUPPORTED, mono.AutoFeatures.Sensor.AntiFlicker.Set(AntiFlickerMode.SensorAuto));
                Assert.Equal(Status.NOT_SUPPORTED, mono.AutoFeatures.Software.WhiteBalance.SetEnable(true));
                Assert.Equal(Status.Success, mono.AutoFeatures.Software.Shutter.SetEnable(true));
            });
        }

        [Fact]
        public void SoftwareSideSettingsReadBack()
        {
            var s = cam.AutoFeatures.Software;
            s.Reference.GetDefault(out uint refDefault);
            Assert.Equal(128u, refDefault);
            Assert.Equal(Status.Success, s.Reference.Set(90));
            Assert.Equal(Status.Success, s.Speed.Set(70));
            Assert.Equal(Status.Success, s.Hysteresis.Set(5));
            Assert.Equal(Status.Success, s.FrameSkip.Set(3));
            Assert.Equal(Status.Success, s.Gain.SetMax(60));
            Assert.Equal(Status.Success, s.Shutter.SetMax(25.0));
            Assert.Equal(Status.Success, s.Framerate.SetEnable(true));
            s.Reference.Get(out uint reference);
            s.Speed.Get(out uint speed);
            s.Hysteresis.Get(out uint hyst);
            s.FrameSkip.Get(out uint skip);
            s.Gain.GetMax(out int gainMax);
            s.Shutter.GetMax(out double shutterMax);
            s.Framerate.GetEnable(out bool fps);
            // All seven read-back values are compared as one tuple, so a failure shows every value
            // at once.
            Assert.Equal((90u, 70u, 5u, 3u, 60, 25.0, true), (reference, speed, hyst, skip, gainMax, shutterMax, fps));
            // Once reads back as Once immediately after being set. In
            // AutoWhiteBalanceSettlesOnTheOffsets, Once reverts to Disable after the loop has
            // finished.
            Assert.Equal(Status.Success, s.Shutter.SetEnable(ActivateMode.Once));
            s.Shutter.GetEnable(out ActivateMode once);
            Assert.Equal(ActivateMode.Once, once);

            var wb = s.WhiteBalance;
            Assert.Equal(Status.Success, wb.SetType(Defines.Whitebalance.Type.ColorTemperature));
            Assert.Equal(Status.Success, wb.SetColorModel(ColorTemperatureRgbMode.ADOBE_RGB_D65));
            Assert.Equal(Status.Success, wb.Speed.Set(40));
            Assert.Equal(Status.Success, wb.Hysteresis.Set(4));
            Assert.Equal(Status.Success, wb.FrameSkip.Set(2));
            Assert.Equal(Status.Success, wb.Gain.SetRange(10, 80));
            Assert.Equal(Status.Success, wb.Offset.Set(-5, 7));
            wb.GetType(out Defines.Whitebalance.Type type);
            wb.GetColorModel(out ColorTemperatureRgbMode model);
            wb.Speed.Get(out uint wbSpeed);
            wb.Hysteresis.Get(out uint wbHyst);
            wb.FrameSkip.Get(out uint wbSkip);
            wb.Gain.GetRange(out int gMin, out int gMax, out int _);
            wb.Offset.Get(out int red, out int blue);
            Assert.Equal((Defines.Whitebalance.Type.ColorTemperature, ColorTemperatureRgbMode.ADOBE_RGB_D65), (type, model));
            Assert.Equal((40u, 4u, 2u, 10, 80, -5, 7), (wbSpeed, wbHyst, wbSkip, gMin, gMax, red, blue));

            // Starting from the default configuration leaves every field not set below at its
            // default value.
            Assert.Equal(Status.Success, s.Peak.GetConfigurationDefault(out AesPeakConfiguration peak));
            peak.Reference = 180;
            peak.Hysteresis = 6;
            peak.Channel = AesPeakChannel.Green;
            // Only the minimum and maximum are set, so the increment keeps its default value in
            // the new Range.
            peak.ShutterRange = new Range<double> { Minimum = 1.0, Maximum = 40.0 };
            Assert.Equal(Status.Success, s.Peak.SetConfiguration(peak));
            Assert.Equal(Status.Success, s.Peak.SetEnable(true));
            s.Peak.GetConfiguration(out AesPeakConfiguration back);
            s.Peak.GetEnable(out bool peakOn);
            Assert.Equal((180u, 6u, AesPeakChannel.Green, 1.0, 40.0, true),
                (back.Reference, back.Hysteresis, back.Channel, back.ShutterRange.Minimum, back.ShutterRange.Maximum, peakOn));
            Assert.Equal(Status.Success, s.Peak.GetConfigurationRange(out AesPeakConfigurationRange range));
            Assert.Equal(255u, range.ReferenceRange.Maximum);
            // the older peak-white layout (88 bytes) shows the same configuration
            Assert.Equal(Status.Success, s.PeakWhite.GetConfiguration(out AesPeakWhiteConfiguration white));
            // Reference 180 and shutter maximum 40.0 written through Peak must appear through
            // PeakWhite too.
            Assert.Equal((180u, 40.0), (white.Reference, white.ShutterRange.Maximum));
        }

        [Fact]
        public void AutoBrightnessDrivesTheFrameToTheReference()
        {
            var finished = new ManualResetEventSlim();
            cam.EventAutoBrightnessFinished += (s, e) => finished.Set();
            Assert.Equal(Status.Success, cam.AutoFeatures.Software.Reference.Set(100));
            // A frame skip of 0 leaves no frames skipped between adjustments, which keeps the loop
            // short within CaptureUntil's 15 s limit.
            Assert.Equal(Status.Success, cam.AutoFeatures.Software.FrameSkip.Set(0));
            Assert.Equal(Status.Success, cam.AutoFeatures.Software.Shutter.SetEnable(true));
            Assert.True(CaptureUntil(finished));
            cam.AutoFeatures.GetInfo(out Types.AutoFeature.Information info);
            Assert.InRange(info.BrightStatus.Value, 98, 102);
            // The error is the reference minus the measured value; for example, a measured 99
            // gives an error of 1.
            Assert.Equal(100 - info.BrightStatus.Value, info.BrightStatus.Error);
            // brightness is proportional to the exposure: 10 ms gave a mean of 63.7
            cam.Timing.Exposure.Get(out double exposure);
            // Brightness scales with exposure, so 10 ms × 100 / 63.7 ≈ 15.70 ms. The accepted
            // status of 98 to 102 maps to about 15.38 to 16.01 ms, hence the bounds 15.3 to 16.1.
            Assert.InRange(exposure, 15.3, 16.1);
        }

        [Fact]
        public void AutoGainAloneDrivesTheMasterGain()
        {
            var finished = new ManualResetEventSlim();
            cam.EventAutoBrightnessFinished += (s, e) => finished.Set();
            Assert.Equal(Status.Success, cam.AutoFeatures.Software.Reference.Set(100));
            Assert.Equal(Status.Success, cam.AutoFeatures.Software.FrameSkip.Set(0));
            Assert.Equal(Status.Success, cam.AutoFeatures.Software.Gain.SetEnable(true));
            cam.AutoFeatures.Software.Gain.GetEnable(out bool on);
            Assert.True(on);
            Assert.True(CaptureUntil(finished));
            cam.AutoFeatures.GetInfo(out Types.AutoFeature.Information info);
            Assert.InRange(info.BrightStatus.Value, 98, 102);
            cam.Timing.Exposure.Get(out double exposure);
            cam.Gain.Hardware.Scaled.GetMaster(out int gain);
            // With only auto gain enabled, the exposure must stay exactly at its 10 ms default.
            Assert.Equal(10.0, exposure);   // the exposure is left alone
            // Raising the mean from 63.7 to about 100 at a fixed exposure requires a positive
            // gain.
            Assert.True(gain > 0);
        }

        [Fact]
        public void PeakControlDrivesTheBrightestPixelToItsReference()
        {
            var finished = new ManualResetEventSlim();
            cam.EventAutoBrightnessFinished += (s, e) => finished.Set();
            var peak = cam.AutoFeatures.Software.Peak;
            peak.GetConfiguration(out AesPeakConfiguration config);
            config.Reference = 200;
            // FrameSkip is set inside the peak configuration, separately from the software
            // FrameSkip used by the other brightness tests.
            config.FrameSkip = 0;
            config.Channel = AesPeakChannel.Red;
            Assert.Equal(Status.Success, peak.SetConfiguration(config));
            Assert.Equal(Status.Success, peak.SetEnable(true));
            Assert.True(CaptureUntil(finished));
            cam.AutoFeatures.GetInfo(out Types.AutoFeature.Information info);
            Assert.InRange(info.BrightStatus.Value, 198, 202);
            // the brightest red value of the scene is 127 at 10 ms
            cam.Timing.Exposure.Get(out double exposure);
            // The red peak of 127 at 10 ms, raised to 200, needs 10 × 200 / 127 ≈ 15.75 ms. A
            // status of 198 to 202 maps to about 15.59 to 15.91 ms, which lies inside 15.5 to
            // 16.0.
            Assert.InRange(exposure, 15.5, 16.0);
        }

        [Fact]
        public void AutoWhiteBalanceSettlesOnTheOffsets()
        {
            var finished = new ManualResetEventSlim();
            cam.EventWhitebalanceFinished += (s, e) => finished.Set();
            var wb = cam.AutoFeatures.Software.WhiteBalance;
            Assert.Equal(Status.Success, wb.Offset.Set(20, -10));
            Assert.Equal(Status.Success, wb.FrameSkip.Set(0));
            // A hysteresis of 1 keeps the loop running until each channel is close to its target,
            // which lets the asserts below use a tolerance of ±2.
            Assert.Equal(Status.Success, wb.Hysteresis.Set(1));
            Assert.Equal(Status.Success, wb.SetEnable(ActivateMode.Once));
            Assert.True(CaptureUntil(finished));
            cam.AutoFeatures.GetInfo(out Types.AutoFeature.Information info);
            var st = info.WhitebalanceStatus;
            // The red and blue offsets of 20 and -10 are checked as differences from green, each
            // within ±2.
            Assert.InRange(st.RedChannel.Value - st.GreenChannel.Value, 18, 22);
            Assert.InRange(st.BlueChannel.Value - st.GreenChannel.Value, -12, -8);
            wb.GetEnable(out ActivateMode mode);
            // After a Once run completes, the mode reads back as Disable.
            Assert.Equal(ActivateMode.Disable, mode);
        }
    }
}
