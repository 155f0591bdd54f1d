/*
 * Runs the core camera jobs on two simulated cameras: listing and opening devices, hot-plug
 * events, event-ID reuse, frame buffers, AOI, exposure, gain, pixel format, live and single
 * capture, and bitmap files. Most tests work on the open camera `cam` from the base class, which
 * is camera 1, and use the base helpers to grab one frame or to run a block on camera 2. The
 * hot-plug tests pull devices through a native hook, then wait on events raised from other
 * threads. Their finally blocks plug the device back in and remove the handlers, so later tests
 * find both cameras present.
 */
#pragma warning disable CS0618 // DeviceParameter is marked obsolete in src/ but is the documented wait argument
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using uEye.Defines;
using uEye.Types;
using Xunit;

namespace uEye.Tests
{
    // The core jobs through uEye.Camera / uEye.Info.Camera against the stand-in in stubs/.
    // The simulated cameras (stubs/sim_core.c): ID 1 colour, 1280 x 1024, default exposure 10 ms,
    // 20 fps, master gain 100 = factor 3; ID 2 mono. Frame pattern: see stubs/sim_capture.c.
    public class CoreTests : CameraTest
    {
        /// <summary>
        /// The simulated list holds exactly two cameras. Entry 0 must report InUse because `cam`
        /// already holds camera 1, and entry 1 must be free.
        /// </summary>
        [Fact]
        public void EnumerateCameras()
        {
            Assert.Equal(Status.Success, Info.Camera.GetCameraList(out CameraInformation[] list));
            Assert.Equal(2, list.Length);
            Assert.Equal(new[] { 1, 2 }, new[] { list[0].CameraID, list[1].CameraID });
            Assert.True(list[0].InUse);
            Assert.False(list[1].InUse);
            // Comparing serial numbers ties list entry 0 to the camera that `cam` actually opened,
            // not only to ID 1.
            cam.Information.GetCameraInfo(out CameraInfo info);
            Assert.Equal(list[0].SerialNumber, info.SerialNumber);
        }

        [Fact]
        public void OpenAndClose()
        {
            Assert.True(cam.IsOpened);
            // A second Init on a camera that is already open is refused with CANT_OPEN_DEVICE. It
            // does not reopen or switch devices.
            Assert.Equal(Status.CANT_OPEN_DEVICE, cam.Init(1));
            var other = new Camera();
            try
            {
                // Camera 1 is held by `cam`, so a second Camera object cannot claim it. Asking for
                // an unknown ID gives the same status.
                Assert.Equal(Status.CANT_OPEN_DEVICE, other.Init(1));
                Assert.Equal(Status.CANT_OPEN_DEVICE, other.Init(99));   // no such camera
                Assert.False(other.IsOpened);
                // Init(0) asks for the first free camera. With camera 1 taken, the test expects to
                // land on camera 2.
                Assert.Equal(Status.Success, other.Init(0));
                Assert.Equal(Status.Success, other.Device.GetCameraID(out int id));
                Assert.Equal(2, id);
                Assert.Equal(Status.Success, other.Exit());
                Assert.False(other.IsOpened);
            }
            finally
            {
                // Exit runs only if an assertion failed before the explicit Exit. This keeps
                // camera 2 from staying claimed for later tests.
                if (other.IsOpened) other.Exit();
            }
        }

        // the stand-in's hook that plugs a simulated camera out (0) or in (1)
        [DllImport("ueye_api_64")]
        private static extern int sim_hotplug(int deviceId, int plugged);

        [Fact]
        public void HotPlugRaisesDeviceEvents()
        {
            // A concurrent queue is used because the handlers run on the event threads, not on the
            // test thread.
            var seen = new System.Collections.Concurrent.ConcurrentQueue<string>();
            // Each handler is kept in a variable so that the same delegate instance can be removed
            // in finally. A lambda written again there would be a new delegate and would not
            // unsubscribe.
            EventHandler removed = (s, e) => seen.Enqueue("removed"), removedEth = (s, e) => seen.Enqueue("removed ETH"),
                added = (s, e) => seen.Enqueue("new"), addedEth = (s, e) => seen.Enqueue("new ETH");
            Info.Camera.EventDeviceRemoved += removed;
            Info.Camera.EventDeviceRemovedETH += removedEth;
            Info.Camera.EventNewDevice += added;
            Info.Camera.EventNewDeviceETH += addedEth;
            var eth = new Camera();
            // The per-camera remove event gives a reliable point to wait on before the device list
            // is checked.
            var pulled = new ManualResetEventSlim();
            eth.EventDeviceRemove += (s, e) => pulled.Set();
            try
            {
                Assert.Equal(Status.Success, eth.Init(2));
                Thread.Sleep(300);   // the event threads enable their events first
                // The hook returns 0 on success. Plugging out camera 2 should raise both the
                // camera-level and the global remove events.
                Assert.Equal(0, sim_hotplug(2, 0));
                Assert.True(pulled.Wait(2000));
                Assert.Equal(Status.Success, Info.Camera.GetCameraList(out CameraInformation[] list));
                // With camera 2 unplugged, the single remaining entry must be camera 1.
                Assert.Equal(1, Assert.Single(list).CameraID);
                Assert.Equal(0, sim_hotplug(2, 1));
                // Polls at most 40 × 50 ms = 2 s and stops as soon as all four global events have
                // arrived.
                for (int i = 0; i < 40 && seen.Count < 4; i++) Thread.Sleep(50);
                // The events come from different threads in no fixed order, so the queue is sorted
                // before comparing. Camera 2 raises both the generic and the ETH variant, once for
                // removal and once for re-adding.
                Assert.Equal(new[] { "new", "new ETH", "removed", "removed ETH" }, seen.OrderBy(x => x));
                Assert.Equal(Status.Success, Info.Camera.GetNumberOfDevices(out int n));
                Assert.Equal(2, n);
            }
            finally
            {
                // Plugging in again here, without a condition, leaves camera 2 present even if an
                // assertion failed while it was out.
                sim_hotplug(2, 1);
                eth.Exit();
                Info.Camera.EventDeviceRemoved -= removed;
                Info.Camera.EventDeviceRemovedETH -= removedEth;
                Info.Camera.EventNewDevice -= added;
                Info.Camera.EventNewDeviceETH -= addedEth;
            }
        }

        [Fact]
        public void UsbCameraPulledOutAndReconnected()
        {
            var seen = new System.Collections.Concurrent.ConcurrentQueue<string>();
            EventHandler removed = (s, e) => seen.Enqueue("removed USB"), added = (s, e) => seen.Enqueue("new USB");
            Info.Camera.EventDeviceRemovedUSB += removed;
            Info.Camera.EventNewDeviceUSB += added;
            var back = new ManualResetEventSlim();
            // Camera 1 is `cam` itself, so its own remove and reconnect events fire here in
            // addition to the global USB events.
            cam.EventDeviceRemove += (s, e) => seen.Enqueue("camera removed");
            cam.EventDeviceReconnect += (s, e) => back.Set();
            try
            {
                Thread.Sleep(300);   // the event threads enable their events first
                // Out and back in with no pause between them. The reconnect event on `cam` is the
                // signal that the driver has seen both steps.
                Assert.Equal(0, sim_hotplug(1, 0));
                Assert.Equal(0, sim_hotplug(1, 1));
                Assert.True(back.Wait(2000));
                // Three entries are expected: one camera-level removal plus one USB removal and
                // one USB arrival.
                for (int i = 0; i < 40 && seen.Count < 3; i++) Thread.Sleep(50);
                // Ordinal sort order puts "camera removed" before "new USB" before "removed USB",
                // whatever order the threads enqueued them in.
                Assert.Equal(new[] { "camera removed", "new USB", "removed USB" }, seen.OrderBy(x => x));
            }
            finally
            {
                sim_hotplug(1, 1);
                Info.Camera.EventDeviceRemovedUSB -= removed;
                Info.Camera.EventNewDeviceUSB -= added;
            }
        }

        [Fact]
        public void ApiVersion()
        {
            Assert.Equal(Status.Success, Info.System.GetApiVersion(out Version version));
            // The simulated API reports version 1.0.3. The comparison covers exactly three
            // components.
            Assert.Equal(new Version(1, 0, 3), version);
        }

        [Fact]
        public void CamerasGivenUpFreeTheirEventIds()
        {
            // each Camera holds one of 200 interrupt event IDs until it is collected
            for (int i = 0; i < 250; i++)
            {
                // The loop makes 250 cameras, more than the 200 IDs, and never opens them.
                // Collections at i = 49, 99, 149, 199 and 249 run the finalizers, so at most 50
                // uncollected cameras pile up between them. The test has no assertion: it passes
                // when no constructor throws.
                new Camera();
                if (i % 50 == 49) { GC.Collect(); GC.WaitForPendingFinalizers(); }
            }
        }

        [Fact]
        public void ConstructorsOpenTheCameraOrThrow()
        {
            // Four ways of opening a camera. Every one should end on camera 2, because camera 1 is
            // held by `cam`.
            var opens = new Func<Camera>[]
            {
                () => new Camera(2), () => new Camera(2, IntPtr.Zero), () => new Camera(2, 0),
                () => { var c = new Camera(); Assert.Equal(Status.Success, c.Init()); return c; },   // first free camera
            };
            foreach (var open in opens)
            {
                Camera other = open();
                try
                {
                    Assert.Equal(Status.Success, other.Device.GetCameraID(out int id));
                    Assert.Equal(2, id);
                }
                finally
                {
                    // Each opened camera is closed before the next constructor runs. Otherwise
                    // camera 2 would still be claimed and the next open would fail.
                    other.Exit();
                }
            }
            // The constructors that take an ID throw a CameraException carrying the status,
            // whereas Init returns it.
            Assert.Equal(Status.CANT_OPEN_DEVICE, Assert.Throws<CameraException>(() => new Camera(1)).Status);
            Assert.Equal(Status.CANT_OPEN_DEVICE, Assert.Throws<CameraException>(() => new Camera(1, 0)).Status);
        }

        [Fact]
        public void AllocateAndActivateMemory()
        {
            // This allocation does not make the buffer active; only the overload with `true` does.
            // The test relies on this when it reads back `second` as the active buffer.
            Assert.Equal(Status.Success, cam.Memory.Allocate(100, 50, 24, out int first));
            Assert.Equal(Status.Success, cam.Memory.Allocate(64, 32, 12, true, out int second));
            Assert.NotEqual(first, second);
            cam.Memory.GetActive(out int active);
            Assert.Equal(second, active);
            Assert.Equal(Status.Success, cam.Memory.SetActive(first));
            cam.Memory.GetActive(out active);
            Assert.Equal(first, active);
            cam.Memory.Inquire(second, out int w, out int h, out int bpp, out int pitch);
            // The pitch is asserted as 128 bytes, not the 96 that 64 pixels × 12 bits would need.
            // The row pitch is therefore not simply width × bpp / 8.
            Assert.Equal(new[] { 64, 32, 12, 128 }, new[] { w, h, bpp, pitch });
            Assert.Equal(Status.Success, cam.Memory.Free(first));
            // Once freed, the ID is no longer a valid buffer, so activating it again must fail.
            Assert.NotEqual(Status.Success, cam.Memory.SetActive(first));
        }

        [Fact]
        public void FramePixelsFollowAoiExposureAndGain()
        {
            // Buffer pixel (x, y) comes from sensor position (16 + x, 8 + y). That is why the
            // expected value is taken at the offset coordinates.
            cam.Size.AOI.Set(16, 8, 64, 32);
            cam.Timing.Exposure.Set(20.0);           // twice the default
            cam.Gain.Hardware.Scaled.SetMaster(50);  // factor 2
            int id = Frame(ColorMode.Mono8, out ImageInfo info);
            Assert.Equal(Status.Success, cam.Memory.CopyToArray(id, out byte[] px));
            Assert.Equal(64 * 32, px.Length);
            // Mono8 stores one byte per pixel with rows packed at width 64, so index y * 64 + x
            // holds 2048 bytes in all. The factor 4 is exposure × 2 times gain × 2, capped at 255
            // by the 8-bit range.
            for (int y = 0; y < 32; y++)
                for (int x = 0; x < 64; x++)
                    Assert.Equal(Math.Min(255, 4 * V(16 + x, 8 + y, info.FrameNumber)), px[y * 64 + x]);
        }

        [Fact]
        public void PixelFormat()
        {
            cam.Size.AOI.Set(0, 0, 64, 16);
            int id = Frame(ColorMode.RGB8Packed, out ImageInfo info);
            cam.PixelFormat.Get(out ColorMode mode);
            Assert.Equal(ColorMode.RGB8Packed, mode);
            cam.Image.GetValues(id, mode, 3, 2, out int r, out int g, out int b);
            int v = V(2, 1, info.FrameNumber);
            // In the RGB frame, green is 127 minus red and blue is fixed at 64. The test checks
            // all three channels against the frame's own frame number.
            Assert.Equal(new[] { v, 127 - v, 64 }, new[] { r, g, b });

            With(2, mono =>
            {
                // The monochrome camera rejects a colour format and keeps Mono8.
                Assert.Equal(Status.INVALID_COLOR_FORMAT, mono.PixelFormat.Set(ColorMode.RGB8Packed));
                mono.PixelFormat.Get(out ColorMode monoMode);
                Assert.Equal(ColorMode.Mono8, monoMode);
            });
        }

        [Fact]
        public void Aoi()
        {
            Assert.Equal(Status.Success, cam.Size.AOI.Set(40, 20, 320, 240));
            cam.Size.AOI.Get(out Rectangle aoi);
            Assert.Equal(new Rectangle(40, 20, 320, 240), aoi);
            cam.Size.AOI.GetSizeRange(out Range<int> w, out Range<int> h);
            Assert.Equal(1280, w.Maximum);
            // x = 1000 plus width 320 gives 1320, beyond the 1280-pixel sensor, so the AOI is
            // refused. The previous AOI must stay in place.
            Assert.Equal(Status.InvalidParameter, cam.Size.AOI.Set(1000, 0, 320, 240));
            cam.Size.AOI.Get(out aoi);
            Assert.Equal(new Rectangle(40, 20, 320, 240), aoi);
        }

        [Fact]
        public void Exposure()
        {
            Assert.Equal(Status.Success, cam.Timing.Exposure.Set(12.5));
            cam.Timing.Exposure.Get(out double value);
            Assert.Equal(12.5, value);
            cam.Timing.Exposure.GetRange(out double min, out double max, out double inc);
            // At 20 fps a frame lasts 1000 / 20 = 50 ms, and exposure cannot exceed it.
            Assert.Equal(1000.0 / 20, max);          // limited by the frame time
            // A refused exposure leaves the earlier 12.5 ms unchanged.
            Assert.Equal(Status.InvalidParameter, cam.Timing.Exposure.Set(max + 1));
            cam.Timing.Exposure.Get(out value);
            Assert.Equal(12.5, value);
        }

        [Fact]
        public void Gain()
        {
            cam.Gain.Hardware.Scaled.GetDefaultMaster(out int def);
            Assert.Equal(0, def);
            Assert.Equal(Status.Success, cam.Gain.Hardware.Scaled.SetMaster(35));
            Assert.Equal(Status.Success, cam.Gain.Hardware.Scaled.SetRed(10));
            cam.Gain.Hardware.Scaled.GetMaster(out int master);
            cam.Gain.Hardware.Scaled.GetRed(out int red);
            Assert.Equal(new[] { 35, 10 }, new[] { master, red });
            // Scaled gain runs from 0 to 100, so 101 is rejected.
            Assert.Equal(Status.InvalidParameter, cam.Gain.Hardware.Scaled.SetMaster(101));
        }

        [Fact]
        public void FrameEventAfterFreeze()
        {
            var frame = new ManualResetEventSlim();
            cam.EventFrame += (s, e) => frame.Set();
            cam.Size.AOI.Set(0, 0, 64, 16);
            Frame(ColorMode.Mono8, out _);
            // The frame event comes from the capture made by the helper. The test waits for it
            // before checking that a further freeze finishes.
            Assert.True(frame.Wait(5000));
            Assert.Equal(Status.Success, cam.Acquisition.Freeze());
            cam.Acquisition.IsFinished(out bool finished);
            Assert.True(finished);
        }

        [Fact]
        public void LiveCaptureRunsUntilStopped()
        {
            cam.Size.AOI.Set(0, 0, 64, 16);
            int id = Frame(ColorMode.Mono8, out ImageInfo first);
            // Live capture keeps writing into the buffer from the helper, so that buffer's frame
            // number keeps advancing.
            Assert.Equal(Status.Success, cam.Acquisition.Capture(DeviceParameter.Wait));
            try
            {
                cam.Acquisition.HasStarted(out bool started);
                Assert.True(started);
                Thread.Sleep(300);                       // 20 fps
                cam.Information.GetImageInfo(id, out ImageInfo live);
                // 300 ms at 20 fps is about 6 frames. Requiring only 3 leaves room for timing
                // jitter.
                Assert.True(live.FrameNumber >= first.FrameNumber + 3);
            }
            finally
            {
                Assert.Equal(Status.Success, cam.Acquisition.Stop());
            }
            cam.Acquisition.HasStarted(out bool running);
            Assert.False(running);
            cam.Information.GetImageInfo(id, out ImageInfo stopped);
            // After Stop the frame number must not move over 200 ms, which is four frame periods
            // at 20 fps.
            Thread.Sleep(200);
            cam.Information.GetImageInfo(id, out ImageInfo later);
            Assert.Equal(stopped.FrameNumber, later.FrameNumber);
        }

        [Fact]
        public void FreezeWithATimeoutGivesUpOnALongExposure()
        {
            // Lowering the frame rate to 1 fps raises the exposure limit to 1000 ms, so the 800 ms
            // exposure can be accepted.
            cam.Timing.Framerate.Set(1);
            Assert.Equal(Status.Success, cam.Timing.Exposure.Set(800));
            cam.Size.AOI.Set(0, 0, 64, 16);
            Assert.Equal(Status.Success, cam.Memory.Allocate(out _, true));
            // A 100 ms timeout is shorter than the 800 ms exposure, so the freeze gives up with
            // TIMED_OUT. A 3000 ms timeout covers a whole frame and succeeds.
            Assert.Equal(Status.TIMED_OUT, cam.Acquisition.Freeze(100));
            Assert.Equal(Status.Success, cam.Acquisition.Freeze(3000));
        }

        [Fact]
        public void ExposureEndAndSkippedFrameEvents()
        {
            var exposed = new ManualResetEventSlim();
            var skipped = new ManualResetEventSlim();
            var status = new ManualResetEventSlim();
            cam.EventEndOfExposure += (s, e) => exposed.Set();
            cam.EventFrameSkipped += (s, e) => skipped.Set();
            cam.EventCaptureStatus += (s, e) => status.Set();
            cam.Size.AOI.Set(0, 0, 64, 16);
            int id = Frame(ColorMode.Mono8, out _);
            Assert.True(exposed.Wait(5000));
            // A single capture into a free buffer must not count as a skipped frame.
            Assert.False(skipped.IsSet);
            // live capture into a buffer the caller holds locked: the frames have nowhere to go
            Assert.Equal(Status.Success, cam.Acquisition.Capture(DeviceParameter.Wait));
            try
            {
                // Locking the buffer after live capture starts leaves the incoming frames with no
                // target. This should raise the skipped-frame and capture-status events.
                Assert.Equal(Status.Success, cam.Memory.Lock(id));
                Assert.True(skipped.Wait(5000));
                Assert.True(status.Wait(5000));
            }
            finally
            {
                cam.Acquisition.Stop();
            }
        }

        [Fact]
        public void SaveThenLoadBmp()
        {
            // A GUID makes the file name unique, so parallel or repeated runs do not collide in
            // the temp folder.
            string file = Path.Combine(Path.GetTempPath(), "core-test-" + Guid.NewGuid() + ".bmp");
            try
            {
                cam.Size.AOI.Set(0, 0, 64, 16);
                int id = Frame(ColorMode.BGR8Packed, out _);
                Assert.Equal(Status.Success, cam.Image.Save(file, id));
                // Load creates a new buffer. Its bytes are then compared with the saved buffer
                // byte for byte.
                Assert.Equal(Status.Success, cam.Image.Load(file, out int loaded));
                cam.Memory.CopyToArray(id, out byte[] saved);
                cam.Memory.CopyToArray(loaded, out byte[] back);
                Assert.Equal(saved, back);
                // A missing file gives FILE_READ_OPEN_ERROR.
                Assert.Equal(Status.FILE_READ_OPEN_ERROR, cam.Image.Load(file + ".missing", out _));
            }
            finally
            {
                // File.Delete does not throw when the file is absent, so cleanup also works if
                // Save failed.
                File.Delete(file);
            }
        }
    }
}
