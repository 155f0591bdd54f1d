/*
 * Checks triggered acquisition on camera 1 and camera 2: arming a single frame and firing it in
 * software, timeouts when no trigger arrives, which trigger options each camera exposes and the
 * limits on their values, and burst size during live capture. Until is the shared polling helper
 * for state changed by background work. It rechecks a condition every 5 ms for up to 3 s and
 * returns a final check, so slow success still passes and failure is left to the surrounding
 * assert.
 */
#pragma warning disable CS0618 // DeviceParameter is marked obsolete in src/ but is the documented wait argument
using System;
using System.Diagnostics;
using System.Threading;
using uEye.Defines;
using uEye.Types;
using Xunit;

namespace uEye.Tests
{
    // Trigger and timeout jobs through uEye.Camera against the stand-in (stubs/feat_trigger.c).
    // Camera 1 (camera table in stubs/sim_core.c): trigger modes Hi_Lo, Lo_Hi, Software; delay
    // 0..4000 µs; debounce all modes, 1..5000 µs; burst 1..255; level-controlled input; no
    // prescalers. Camera 2: also the Sync/Pre modes, frame prescaler 1..100, line prescaler 1..4000,
    // no burst.
    public class TriggerTests : CameraTest
    {
        private static bool Until(Func<bool> done)
        {
            var sw = Stopwatch.StartNew();
            while (!done() && sw.ElapsedMilliseconds < 3000) Thread.Sleep(5);
            // Checking once more after the loop means a condition that turns true right at the
            // deadline still counts.
            return done();
        }

        [Fact]
        public void ForcedTriggerTakesTheFrameAndCounts()
        {
            // The handler only signals, so the wait below shows whether the event fired at all,
            // not when.
            var edge = new ManualResetEventSlim();
            cam.EventExtTrigger += (s, e) => edge.Set();   // the library enables it on its event thread
            Assert.Equal(Status.Success, cam.Trigger.Set(TriggerMode.Lo_Hi));
            cam.Trigger.Get(out TriggerMode mode);
            Assert.Equal(TriggerMode.Lo_Hi, mode);
            Assert.Equal(Status.Success, cam.Trigger.Counter.Reset());
            Assert.Equal(Status.Success, cam.Memory.Allocate(out int id, true));

            // DontWait returns at once. After 50 ms the frame must still be pending, and a trigger
            // status of 1 shows the capture is armed.
            Assert.Equal(Status.Success, cam.Acquisition.Freeze(DeviceParameter.DontWait));
            Thread.Sleep(50);
            cam.Acquisition.IsFinished(out bool finished);
            Assert.False(finished);                     // waits for the trigger
            cam.Trigger.GetStatus(out int armed);
            Assert.Equal(1, armed);

            // Force supplies the trigger. The frame then completes, the event fires, the image is
            // frame 1, and the counter reset above reads 1.
            Assert.Equal(Status.Success, cam.Trigger.Force());
            Assert.True(Until(() => { cam.Acquisition.IsFinished(out bool f); return f; }));
            Assert.True(edge.Wait(5000));
            cam.Information.GetImageInfo(id, out ImageInfo info);
            Assert.Equal(1UL, info.FrameNumber);
            cam.Trigger.Counter.Get(out int count);
            Assert.Equal(1, count);
        }

        [Fact]
        public void CaptureInTriggerModeTimesOutWithoutTrigger()
        {
            Assert.Equal(Status.Success, cam.Trigger.Set(TriggerMode.Hi_Lo));
            // With a 200 ms trigger timeout and no trigger, a waiting Freeze returns TIMED_OUT.
            // The 150 to 2000 ms window shows it really waited, without depending on exact
            // scheduling.
            Assert.Equal(Status.Success, cam.Timeout.Set(TimeoutMode.Trigger, 200));
            cam.Timeout.Get(TimeoutMode.Trigger, out uint timeout);
            Assert.Equal(200u, timeout);
            Assert.Equal(Status.Success, cam.Memory.Allocate(out int id, true));

            var sw = Stopwatch.StartNew();
            Assert.Equal(Status.TIMED_OUT, cam.Acquisition.Freeze(DeviceParameter.Wait));
            Assert.InRange(sw.ElapsedMilliseconds, 150, 2000);

            // in software trigger mode the same capture triggers itself
            Assert.Equal(Status.Success, cam.Trigger.Set(TriggerMode.Software));
            // Only the mode differs from the timed-out call above, so its success comes from the
            // software trigger.
            Assert.Equal(Status.Success, cam.Acquisition.Freeze(DeviceParameter.Wait));
        }

        [Fact]
        public void ForcedTriggerOutsideTriggerModeFails()
        {
            // The trigger mode is off by default, so Force fails and the counter stays at 0.
            Assert.Equal(Status.TRIGGER_NOT_ACTIVATED, cam.Trigger.Force());
            cam.Trigger.Counter.Get(out int count);
            Assert.Equal(0, count);
        }

        [Fact]
        public void SupportedModesComeFromTheCamera()
        {
            cam.Trigger.GetSupported(out TriggerMode supported);
            Assert.Equal(TriggerMode.Hi_Lo | TriggerMode.Lo_Hi | TriggerMode.Software, supported);
            // Hi_Lo_Sync belongs to camera 2's modes, so camera 1 rejects it and the mode stays
            // Off.
            Assert.Equal(Status.InvalidParameter, cam.Trigger.Set(TriggerMode.Hi_Lo_Sync));
            cam.Trigger.Get(out TriggerMode mode);
            Assert.Equal(TriggerMode.Off, mode);
        }

        [Fact]
        public void DelayAndDebounceKeepValuesInRange()
        {
            cam.Trigger.Delay.GetRange(out Range<int> delay);
            Assert.Equal((0, 4000, 1), (delay.Minimum, delay.Maximum, delay.Increment));
            Assert.Equal(Status.Success, cam.Trigger.Delay.Set(1500));
            // 4001 is one past the 4000 µs maximum. It is rejected, and 1500 remains.
            Assert.Equal(Status.InvalidParameter, cam.Trigger.Delay.Set(4001));
            cam.Trigger.Delay.Get(out int value);
            Assert.Equal(1500, value);

            cam.Trigger.Debounce.GetSupported(out TriggerDebounceMode modes);
            Assert.Equal(TriggerDebounceMode.FallingEdge | TriggerDebounceMode.RisingEdge | TriggerDebounceMode.BothEdges | TriggerDebounceMode.Automatic, modes);
            Assert.Equal(Status.Success, cam.Trigger.Debounce.Set(TriggerDebounceMode.RisingEdge));
            // Debounce takes one mode at a time. Combining two edge flags is rejected even though
            // each is supported alone, and RisingEdge stays.
            Assert.Equal(Status.InvalidParameter, cam.Trigger.Debounce.Set(TriggerDebounceMode.RisingEdge | TriggerDebounceMode.FallingEdge));
            cam.Trigger.Debounce.Get(out TriggerDebounceMode debounce);
            Assert.Equal(TriggerDebounceMode.RisingEdge, debounce);
            cam.Trigger.Debounce.GetDelayTimeRange(out Range<uint> times);
            Assert.Equal((1u, 5000u), (times.Minimum, times.Maximum));
            Assert.Equal(Status.Success, cam.Trigger.Debounce.SetDelayTime(250));
            cam.Trigger.Debounce.GetDelayTime(out uint time);
            Assert.Equal(250u, time);
        }

        [Fact]
        public void BurstPrescalerAndLevelControlledFollowTheCamera()
        {
            Assert.True(cam.Trigger.Burst.Supported);
            cam.Trigger.Burst.GetRange(out Range<uint> burst);
            Assert.Equal(255u, burst.Maximum);
            Assert.Equal(Status.Success, cam.Trigger.Burst.Set(3));
            // 256 is one past the burst maximum of 255, so the earlier 3 remains.
            Assert.Equal(Status.InvalidParameter, cam.Trigger.Burst.Set(256));
            cam.Trigger.Burst.Get(out uint size);
            Assert.Equal(3u, size);
            Assert.False(cam.Trigger.Prescaler.Frame.Supported);
            // Camera 1 has no frame prescaler, and setting one reports NOT_SUPPORTED.
            Assert.Equal(Status.NOT_SUPPORTED, cam.Trigger.Prescaler.Frame.Set(2));

            Assert.True(cam.Trigger.LevelControlled.Supported);
            Assert.Equal(Status.Success, cam.Trigger.LevelControlled.Set(TriggerLevelControlledInputMode.On));
            cam.Trigger.LevelControlled.Get(out TriggerLevelControlledInputMode level);
            Assert.Equal(TriggerLevelControlledInputMode.On, level);

            With(2, other =>
            {
                Assert.False(other.Trigger.Burst.Supported);
                Assert.False(other.Trigger.LevelControlled.Supported);
                other.Trigger.Prescaler.Frame.GetRange(out Range<uint> frame);
                Assert.Equal(100u, frame.Maximum);
                Assert.Equal(Status.Success, other.Trigger.Prescaler.Frame.Set(4));
                other.Trigger.Prescaler.Frame.Get(out uint count);
                Assert.Equal(4u, count);
                Assert.Equal(Status.Success, other.Trigger.Prescaler.Line.Set(7));
                // The line prescaler runs from 1 to 4000, so 4001 is rejected and 7 remains.
                Assert.Equal(Status.InvalidParameter, other.Trigger.Prescaler.Line.Set(4001));
                other.Trigger.Prescaler.Line.Get(out uint lines);
                Assert.Equal(7u, lines);
            });
        }

        [Fact]
        public void BurstGivesFramesPerTriggerInLiveCapture()
        {
            Assert.Equal(Status.Success, cam.Trigger.Set(TriggerMode.Hi_Lo));
            Assert.Equal(Status.Success, cam.Trigger.Burst.Set(3));
            Assert.Equal(Status.Success, cam.Memory.Allocate(out int id, true));
            // In live capture with a burst of 3, one forced trigger yields three frames, so the
            // buffer's frame number reaches 3. The 300 ms pause afterwards shows that no fourth
            // frame arrives without a second trigger.
            Assert.Equal(Status.Success, cam.Acquisition.Capture(DeviceParameter.DontWait));
            try
            {
                Assert.Equal(Status.Success, cam.Trigger.Force());
                Assert.True(Until(() => { cam.Information.GetImageInfo(id, out ImageInfo i); return i.FrameNumber == 3; }));
                Thread.Sleep(300);
                cam.Information.GetImageInfo(id, out ImageInfo info);
                Assert.Equal(3UL, info.FrameNumber);   // then it waits for the next trigger
            }
            finally { cam.Acquisition.Stop(); }
        }
    }
}
