/*
 * Checks timing and gain on camera 1 and camera 2: the exposure ranges and their fine, long and
 * dual modes, frame rate against pixel clock, measured rate and sync counters, automatic timing
 * choice, and gain in factor and scaled form. The numbers asserted here follow two rules. The top
 * frame rate scales with the pixel clock from 50 fps at 40, and the normal exposure ceiling is the
 * frame time, 1000 divided by fps. Frames read through MonoFrame give pixel 5 of frame n as (5 +
 * n) % 128, which the gain tests expect doubled.
 */
#pragma warning disable CS0618 // DeviceParameter is marked obsolete in src/ but is the documented wait argument
using System;
using System.Threading;
using uEye.Defines;
using uEye.Types;
using Xunit;

namespace uEye.Tests
{
    // Exposure, frame rate, pixel clock and gain through uEye.Camera against the stand-in.
    // Camera 1 (stubs/sim_core.c): exposure 0.05..2000 ms step 0.01 with fine increment and dual
    // exposure, 0.5..50 fps at pixel clock 40 (10..40 step 10), master gain 100 = factor 3.
    // Camera 2: long exposure, no red/green/blue gain.
    public class TimingTests : CameraTest
    {
        [Fact]
        public void ExposureFineIncrementRange()
        {
            Assert.True(cam.Timing.Exposure.Fine.Supported);
            // At 40 fps a frame lasts 1000 / 40 = 25 ms, so the fine range tops out at 25 ms
            // instead of 2000 ms. Its step is 0.001 rather than the normal 0.01.
            Assert.Equal(Status.Success, cam.Timing.Framerate.Set(40));
            Assert.Equal(Status.Success, cam.Timing.Exposure.Fine.GetRange(out double min, out double max, out double inc));
            Assert.Equal(new[] { 0.05, 1000.0 / 40, 0.001 }, new[] { min, max, inc });
        }

        [Fact]
        public void LongExposure()
        {
            // Camera 1 has no long exposure, and enabling it is refused with NOT_SUPPORTED instead
            // of being ignored.
            Assert.False(cam.Timing.Exposure.Long.Supported);
            Assert.Equal(Status.NOT_SUPPORTED, cam.Timing.Exposure.Long.SetEnable(true));
            With(2, mono =>
            {
                Assert.True(mono.Timing.Exposure.Long.Supported);
                Assert.Equal(Status.Success, mono.Timing.Exposure.Long.SetEnable(true));
                Assert.Equal(Status.Success, mono.Timing.Exposure.Long.GetEnable(out bool on));
                Assert.True(on);
                mono.Timing.Exposure.Long.GetRange(out Range<double> range);
                Assert.Equal(5000.0, range.Minimum);
                Assert.Equal(50000.0, range.Maximum);

                // on, the exposure range is the long one, free of the frame time
                Assert.Equal(Status.Success, mono.Timing.Framerate.Set(0.2));
                // At 0.2 fps a frame lasts 5000 ms, so 12000 ms fits only because the long range
                // of 5000 to 50000 ms applies.
                Assert.Equal(Status.Success, mono.Timing.Exposure.Set(12000));
                mono.Timing.Exposure.Get(out double exposure);
                Assert.Equal(12000.0, exposure);
                mono.Timing.Exposure.GetRange(out Range<double> exposures);
                Assert.Equal((5000.0, 50000.0), (exposures.Minimum, exposures.Maximum));
                Assert.Equal(Status.Success, mono.Timing.Exposure.Long.SetEnable(false));
                // Switching long mode off pulls the 12000 ms exposure down to 5000 ms, the frame
                // time at 0.2 fps. The rejected Set then leaves it there.
                Assert.Equal(Status.InvalidParameter, mono.Timing.Exposure.Set(12000));
                mono.Timing.Exposure.Get(out exposure);
                Assert.Equal(5000.0, exposure);
            });
        }

        [Fact]
        public void DualExposureRatio()
        {
            Assert.True(cam.Timing.Exposure.Dual.Supported);
            cam.Timing.Exposure.Dual.GetDefault(out uint def);
            cam.Timing.Exposure.Dual.GetRange(out Range<uint> range);
            Assert.Equal(1u, def);
            // The ratio runs from 1 to 8 in steps of 1, with 1 as the default. After 9 is
            // rejected, the earlier 4 remains.
            Assert.Equal(new[] { 1u, 8u, 1u }, new[] { range.Minimum, range.Maximum, range.Increment });
            Assert.Equal(Status.Success, cam.Timing.Exposure.Dual.Set(4));
            Assert.Equal(Status.InvalidParameter, cam.Timing.Exposure.Dual.Set(9));
            cam.Timing.Exposure.Dual.Get(out uint ratio);
            Assert.Equal(4u, ratio);
        }

        [Fact]
        public void FramerateFollowsPixelClock()
        {
            // The out argument returns the rate actually applied, which matches the request when
            // it is in range. The default of 20 differs from the 10 just set, so Get is shown to
            // report the current rate.
            Assert.Equal(Status.Success, cam.Timing.Framerate.Set(10, out double applied));
            Assert.Equal(10.0, applied);
            cam.Timing.Framerate.Get(out double fps);
            cam.Timing.Framerate.GetDefault(out double def);
            Assert.Equal(new[] { 10.0, 20.0 }, new[] { fps, def });

            // The minimum frame time is 1/25 s and the maximum is 1/0.5 = 2 s. The rate range is
            // their reciprocal, and the lower end does not depend on the clock. The comparisons
            // use 9 decimal places because 1/25 is not exact in binary.
            Assert.Equal(Status.Success, cam.Timing.PixelClock.Set(20));
            cam.Timing.Framerate.GetFrameTimeRange(out double tmin, out double tmax, out _);
            Assert.Equal(1.0 / 25, tmin, 9);                 // 50 fps at 40 MHz -> 25 fps at 20 MHz
            Assert.Equal(1.0 / 0.5, tmax, 9);
            cam.Timing.Framerate.GetFrameRateRange(out Range<double> rate);
            Assert.Equal(0.5, rate.Minimum, 9);
            Assert.Equal(25.0, rate.Maximum, 9);
            // The status of this over-range Set is not checked; only the clamped rate it reports
            // matters.
            cam.Timing.Framerate.Set(100, out applied);
            Assert.Equal(25.0, applied, 9);                  // limited to the new maximum
        }

        [Fact]
        public void PixelClock()
        {
            cam.Timing.PixelClock.GetList(out int[] list);
            // The list, the range and Set agree on 10 to 40 in steps of 10. 25 falls between steps
            // and is rejected, leaving 30.
            Assert.Equal(new[] { 10, 20, 30, 40 }, list);
            cam.Timing.PixelClock.GetDefault(out int def);
            Assert.Equal(40, def);
            cam.Timing.PixelClock.GetRange(out Range<int> range);
            Assert.Equal(new[] { 10, 40, 10 }, new[] { range.Minimum, range.Maximum, range.Increment });
            Assert.Equal(Status.Success, cam.Timing.PixelClock.Set(30));
            Assert.Equal(Status.InvalidParameter, cam.Timing.PixelClock.Set(25));
            cam.Timing.PixelClock.Get(out int clock);
            Assert.Equal(30, clock);
        }

        [Fact]
        public void PixelClockExtendedRange()
        {
            Assert.True(cam.Timing.PixelClock.ExtendedRange.Supported);
            cam.Timing.PixelClock.ExtendedRange.GetDefault(out ExtendedRangeMode def);
            Assert.Equal(ExtendedRangeMode.Off, def);
            Assert.Equal(Status.Success, cam.Timing.PixelClock.ExtendedRange.Set(ExtendedRangeMode.On));
            Assert.Equal(Status.Success, cam.Timing.PixelClock.ExtendedRange.Get(out ExtendedRangeMode mode));
            Assert.Equal(ExtendedRangeMode.On, mode);
            cam.Timing.PixelClock.GetList(out int[] list);
            // Extended range adds 50 and 60 to the clock list, and 60 is accepted only while it is
            // on.
            Assert.Equal(new[] { 10, 20, 30, 40, 50, 60 }, list);
            Assert.Equal(Status.Success, cam.Timing.PixelClock.Set(60));
            cam.Timing.Framerate.GetFrameRateRange(out Range<double> rate);
            Assert.Equal(75.0, rate.Maximum, 9);             // 50 fps at 40 MHz -> 75 fps at 60 MHz

            // Turning extended range off while at 60 brings the range back to 10 to 40 and moves
            // the clock to 40, the top of the normal range.
            Assert.Equal(Status.Success, cam.Timing.PixelClock.ExtendedRange.Set(ExtendedRangeMode.Off));
            cam.Timing.PixelClock.GetRange(out Range<int> range);
            Assert.Equal((10, 40), (range.Minimum, range.Maximum));
            cam.Timing.PixelClock.Get(out int clock);
            Assert.Equal(40, clock);
            With(2, mono =>
            {
                Assert.False(mono.Timing.PixelClock.ExtendedRange.Supported);
                Assert.Equal(Status.NOT_SUPPORTED, mono.Timing.PixelClock.ExtendedRange.Set(ExtendedRangeMode.On));
            });
        }

        [Fact]
        public void CurrentFpsMeasuredOverLiveCapture()
        {
            cam.Size.AOI.Set(0, 0, 64, 16);
            cam.Timing.Framerate.Set(20);
            cam.Memory.Allocate(out _, true);
            // Before capture starts, the measured rate is 0.
            cam.Timing.Framerate.GetCurrentFps(out double idle);
            Assert.Equal(0.0, idle);
            Assert.Equal(Status.Success, cam.Acquisition.Capture());
            try
            {
                Thread.Sleep(1000);
                cam.Timing.Framerate.GetCurrentFps(out double fps);
                // At a requested 20 fps, the 15 to 22 window allows for scheduling jitter over the
                // one-second sample.
                Assert.InRange(fps, 15.0, 22.0);
            }
            finally
            {
                // Stop runs in finally, so a failed range check still ends live capture.
                cam.Acquisition.Stop(DeviceParameter.Wait);
            }
        }

        [Fact]
        public void VsyncCountCountsFrames()
        {
            // The frame-sync count before is discarded and the checks are relative. Two single
            // frames must add exactly 2 to vsync, and frame sync must end equal to it.
            cam.Timing.VsyncCount.Get(out long before, out _);
            cam.Size.AOI.Set(0, 0, 64, 16);
            MonoFrame(out _);
            MonoFrame(out _);
            Assert.Equal(Status.Success, cam.Timing.VsyncCount.Get(out long vsync, out long fsync));
            Assert.Equal(before + 2, vsync);
            Assert.Equal(vsync, fsync);
        }

        [Fact]
        public void OptimalTimingPicksHighestPixelClock()
        {
            cam.Timing.PixelClock.Set(10);
            // Starting from the lowest clock, Optimal chooses 40 and reports 50 fps, and it also
            // applies that clock to the camera. A value of 0 is rejected.
            Assert.Equal(Status.Success, cam.Timing.Optimal(4000, out int pclk, out double fps));
            Assert.Equal(40, pclk);
            Assert.Equal(50.0, fps);
            cam.Timing.PixelClock.Get(out int clock);
            Assert.Equal(40, clock);
            Assert.Equal(Status.InvalidParameter, cam.Timing.Optimal(0, out _, out _));
        }

        [Fact]
        public void GainFactor()
        {
            // Factors are scaled by 100, so 200 means 2.0. Scaled gain 0 to 100 maps linearly onto
            // factor 100 to 300 (factor = 100 + 2 × scaled), so 50 gives 200 and 100 gives 300.
            Assert.Equal(Status.Success, cam.Gain.Hardware.Factor.SetMaster(200, out int applied));
            Assert.Equal(200, applied);                      // factor 2 = scaled 50 of max factor 3
            cam.Gain.Hardware.Scaled.GetMaster(out int scaled);
            Assert.Equal(50, scaled);
            cam.Gain.Hardware.ConvertScaledToFactor.Master(100, out int top);
            cam.Gain.Hardware.Factor.GetDefaultRed(out int defRed);
            Assert.Equal(new[] { 300, 100 }, new[] { top, defRed });
            // 301 exceeds the top factor of 300. It gives NoSuccess instead of InvalidParameter,
            // and the factor stays at 200.
            Assert.Equal(Status.NoSuccess, cam.Gain.Hardware.Factor.SetMaster(301));
            cam.Gain.Hardware.Factor.GetMaster(out int factor);
            Assert.Equal(200, factor);
            cam.Size.AOI.Set(0, 0, 64, 16);
            byte[] px = MonoFrame(out ulong n);
            // Factor 2 doubles each pixel. For frame n = 1, pixel 5 is (5 + 1) % 128 = 6, which is
            // read as 12.
            Assert.Equal(2 * (int)((5 + n) % 128), px[5]);
        }

        [Fact]
        public void ScaledGainLeavesOtherChannels()
        {
            // Red and blue are set first, so the master-only call must leave them at 10 and 30 and
            // green at its default of 0.
            Assert.Equal(Status.Success, cam.Gain.Hardware.Scaled.SetRed(10));
            Assert.Equal(Status.Success, cam.Gain.Hardware.Scaled.SetBlue(30));
            Assert.Equal(Status.Success, cam.Gain.Hardware.Scaled.SetMaster(20));   // the others are passed as -1
            cam.Gain.Hardware.Scaled.GetRed(out int red);
            cam.Gain.Hardware.Scaled.GetGreen(out int green);
            cam.Gain.Hardware.Scaled.GetBlue(out int blue);
            Assert.Equal(new[] { 10, 0, 30 }, new[] { red, green, blue });
        }

        [Fact]
        public void ColourGainsOnlyOnAColourSensor()
        {
            With(2, mono =>
            {
                // Camera 2 reports only a master gain, so red is refused while master is accepted.
                Assert.Equal(Status.Success, mono.Gain.Hardware.GetSupported(out bool master, out bool red, out bool green, out bool blue));
                Assert.Equal(new[] { true, false, false, false }, new[] { master, red, green, blue });
                Assert.Equal(Status.NOT_SUPPORTED, mono.Gain.Hardware.Scaled.SetRed(10));
                Assert.Equal(Status.Success, mono.Gain.Hardware.Scaled.SetMaster(10));
            });
        }

        [Fact]
        public void GainBoostDoublesThePixels()
        {
            // Boost is expected to double the pixels exactly as factor 2 does in GainFactor, so
            // the pixel formula is the same.
            Assert.True(cam.Gain.Hardware.Boost.Supported);
            Assert.Equal(Status.Success, cam.Gain.Hardware.Boost.SetEnable(true));
            cam.Gain.Hardware.Boost.GetEnable(out bool on);
            Assert.True(on);
            cam.Size.AOI.Set(0, 0, 64, 16);
            byte[] px = MonoFrame(out ulong n);
            Assert.Equal(2 * (int)((5 + n) % 128), px[5]);
        }
    }
}
