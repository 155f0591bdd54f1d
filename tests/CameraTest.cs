#pragma warning disable CS0618 // DeviceParameter is marked obsolete in src/ but is the documented wait argument
using System;
using uEye.Defines;
using uEye.Types;
using Xunit;

namespace uEye.Tests
{
    // Base of the test classes: opens simulated camera 1 for each test and closes it afterwards,
    // even when an assert fails. A class that needs more cleanup overrides Dispose.
    public abstract class CameraTest : IDisposable
    {
        protected readonly Camera cam;

        protected CameraTest()
        {
            cam = new Camera();
            Assert.Equal(Status.Success, cam.Init(1));
        }

        public virtual void Dispose() => cam.Exit();

        // opens camera id, runs test on it and closes it again
        public static void With(int id, Action<Camera> test)
        {
            var other = new Camera();
            Assert.Equal(Status.Success, other.Init(id));
            try { test(other); }
            finally { other.Exit(); }
        }

        // scene brightness of camera 1 at sensor position (x, y) in frame n (stubs/sim_capture.c)
        protected static int V(int x, int y, ulong n) => (int)((ulong)(x + y) + n) % 128;

        // a frame of the current AOI in the given pixel format into a new active buffer; returns its ID
        protected int Frame(ColorMode mode, out ImageInfo info)
        {
            Assert.Equal(Status.Success, cam.PixelFormat.Set(mode));
            Assert.Equal(Status.Success, cam.Memory.Allocate(out int id, true));
            Assert.Equal(Status.Success, cam.Acquisition.Freeze(DeviceParameter.Wait));
            Assert.Equal(Status.Success, cam.Information.GetImageInfo(id, out info));
            return id;
        }

        // the pixels and frame number of a Mono8 frame of the current AOI
        protected byte[] MonoFrame(out ulong n)
        {
            int id = Frame(ColorMode.Mono8, out ImageInfo info);
            n = info.FrameNumber;
            Assert.Equal(Status.Success, cam.Memory.CopyToArray(id, out byte[] px));
            return px;
        }
    }
}
