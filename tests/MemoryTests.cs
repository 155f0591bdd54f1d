#pragma warning disable CS0618 // DeviceParameter and the old image-queue calls are marked obsolete in src/ but are public jobs
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using uEye.Defines;
using uEye.Types;
using Xunit;

namespace uEye.Tests
{
    // Memory jobs through uEye.Camera against the stand-in in stubs/ (feat_sequence.c,
    // feat_imagebuffer.c): pixels, copies, locks, histograms, sequences, the image queue, capture
    // buffering, camera-side image memory, image info and colour depth.
    public class MemoryTests : CameraTest
    {
        /// <summary>
        /// The result is not checked; the tests rely on the 1024-pixel size through px.Length and
        /// fixed offsets.
        /// </summary>
        public MemoryTests() => cam.Size.AOI.Set(0, 0, 64, 16);

        private int[] Buffers(int n, ColorMode mode = ColorMode.Mono8)
        {
            Assert.Equal(Status.Success, cam.PixelFormat.Set(mode));
            var ids = new int[n];
            // Only the first allocation passes true; later buffers stay idle until they are added
            // to a sequence.
            for (int i = 0; i < n; i++) Assert.Equal(Status.Success, cam.Memory.Allocate(out ids[i], i == 0));
            return ids;
        }

        /// <summary>
        /// Frame numbers count captures on this camera, starting at 1, so the sequence tests can
        /// tell which buffer got which frame.
        /// </summary>
        private ulong FrameNo(int id)
        {
            Assert.Equal(Status.Success, cam.Information.GetImageInfo(id, out ImageInfo info));
            return info.FrameNumber;
        }

        /// <summary>
        /// Tests that expect a capture to fail call Acquisition.Freeze directly instead of this
        /// helper.
        /// </summary>
        private void Freeze() => Assert.Equal(Status.Success, cam.Acquisition.Freeze(DeviceParameter.Wait));

        [Fact]
        public void AllocateSizedByThePixelFormat()
        {
            cam.PixelFormat.Set(ColorMode.Mono12);
            // Bits per pixel come from Mono12: 12, stored in two bytes, so a 10-pixel row has a
            // pitch of 20.
            Assert.Equal(Status.Success, cam.Memory.Allocate(10, 4));                      // bits from the pixel format
            // 24 bits is three bytes, so a 30-pixel row has a pitch of 90; rows are not padded,
            // because 90 is not a multiple of 4.
            Assert.Equal(Status.Success, cam.Memory.Allocate(new Size<int>(30, 6), 24));
            Assert.Equal(Status.Success, cam.Memory.GetList(out int[] ids));
            // GetList returns the ids in allocation order, so ids[0] is the 10×4 memory.
            Assert.Equal(2, ids.Length);
            cam.Memory.Inquire(ids[0], out int w, out int h, out int bpp, out int pitch);
            Assert.Equal(new[] { 10, 4, 12, 20 }, new[] { w, h, bpp, pitch });
            cam.Memory.Inquire(ids[1], out w, out h, out bpp, out pitch);
            Assert.Equal(new[] { 30, 6, 24, 90 }, new[] { w, h, bpp, pitch });
            Assert.Equal(Status.Success, cam.Memory.Free(ids));
            cam.Memory.GetList(out ids);
            Assert.Empty(ids);
        }

        [Fact]
        public void FramesGoIntoTheCallersOwnBuffer()
        {
            IntPtr mine = Marshal.AllocHGlobal(64 * 16);
            try
            {
                cam.PixelFormat.Set(ColorMode.Mono8);
                // Registers the caller's 1024 bytes as image memory; the library writes frames
                // there, but the test still frees the buffer itself, after Free.
                Assert.Equal(Status.Success, cam.Memory.Allocate(64, 16, 8, mine, out int id));
                Assert.Equal(Status.Success, cam.Memory.SetActive(id));
                Freeze();
                // Byte 5 is pixel (5, 0), so it holds (5 + frame) % 128.
                Assert.Equal((int)((5 + FrameNo(id)) % 128), Marshal.ReadByte(mine, 5));
                // GetLast names the memory that received the most recent frame.
                Assert.Equal(Status.Success, cam.Memory.GetLast(out int last));
                Assert.Equal(id, last);
                Assert.Equal(Status.Success, cam.Memory.Free(id));
            }
            finally
            {
                // Freed only after the library has released the memory with Free(id).
                Marshal.FreeHGlobal(mine);
            }
        }

        // GetValues reads each layout; the stand-in's colour pixel (v, 127 - v, 64) at the given channel depths
        [Theory]
        [InlineData(ColorMode.Mono12, 12, 0, 0)]
        [InlineData(ColorMode.BGR5Packed, 5, 5, 5)]
        [InlineData(ColorMode.BGR565Packed, 5, 6, 5)]
        [InlineData(ColorMode.RGB10Packed, 10, 10, 10)]
        [InlineData(ColorMode.BGR10Packed, 10, 10, 10)]
        [InlineData(ColorMode.BGR12Unpacked, 12, 12, 12)]
        [InlineData(ColorMode.RGBA12Unpacked, 12, 12, 12)]
        public void PixelValuesOfEachLayout(ColorMode mode, int rBits, int gBits, int bBits)
        {
            int[] ids = Buffers(1, mode);
            Freeze();
            // Pixel (20, 1) counted from 1 is (19, 0) counted from 0. For frame 1, v = 20.
            int v = (int)((19 + FrameNo(ids[0])) % 128);                                   // pixel (20, 1), counted from 1
            // Rescales an 8-bit channel to the layout's width: a 0 width gives 0 for channels that
            // mono lacks; wider widths shift left (20 at 12 bits is 320); narrower ones shift
            // right (107 at 6 bits is 26).
            Func<int, int, int> depth = (c, bits) => bits == 0 ? 0 : bits >= 8 ? c << (bits - 8) : c >> (8 - bits);
            Assert.Equal(Status.Success, cam.Image.GetValues(ids[0], mode, 20, 1, out int r, out int g, out int b));
            // For frame 1 in BGR565 this expects r = 20>>3 = 2, g = 107>>2 = 26 and b = 64>>3 = 8.
            Assert.Equal(new[] { depth(v, rBits), depth(127 - v, gBits), depth(64, bBits) }, new[] { r, g, b });
        }

        [Fact]
        public void CopyToIntArrayAndClearWideSamples()
        {
            int[] ids = Buffers(1, ColorMode.Mono12);
            Freeze();
            Assert.Equal(Status.Success, cam.Memory.CopyToArray(ids[0], ColorMode.Mono12, out int[] px));
            Assert.Equal(64 * 16, px.Length);
            // 12-bit samples are the 8-bit pattern shifted left by 4, so row 2, column 5 is 16 ×
            // ((5 + 2 + frame) % 128).
            Assert.Equal(16 * (int)((5 + 2 + FrameNo(ids[0])) % 128), px[2 * 64 + 5]);
            // Clear with a value fills every 12-bit sample with it; the overload without a value
            // zeroes the memory.
            Assert.Equal(Status.Success, cam.Memory.Clear(ids[0], ColorMode.Mono12, 1000));
            cam.Memory.CopyToArray(ids[0], ColorMode.Mono12, out px);
            Assert.All(px, p => Assert.Equal(1000, p));
            Assert.Equal(Status.Success, cam.Memory.Clear(ids[0]));
            cam.Memory.CopyToArray(ids[0], ColorMode.Mono12, out px);
            Assert.All(px, p => Assert.Equal(0, p));
        }

        [Fact]
        public void CopyImageMemAndLines()
        {
            int[] ids = Buffers(3);
            Freeze();
            cam.Memory.ToIntPtr(ids[0], out IntPtr src);
            cam.Memory.ToIntPtr(ids[1], out IntPtr all);
            cam.Memory.ToIntPtr(ids[2], out IntPtr lines);
            // The source pointer and id both refer to ids[0]; the whole image is copied into
            // ids[1].
            Assert.Equal(Status.Success, cam.Memory.CopyImageMem(src, ids[0], all));
            // Two Mono8 lines are 2 × 64 = 128 bytes; the rest of ids[2] was never captured into
            // and stays zero.
            Assert.Equal(Status.Success, cam.Memory.CopyImageMemLines(src, ids[0], 2, lines));
            cam.Memory.CopyToArray(ids[0], out byte[] a);
            cam.Memory.CopyToArray(ids[1], out byte[] b);
            cam.Memory.CopyToArray(ids[2], out byte[] c);
            Assert.Equal(a, b);
            Assert.Equal(a.Take(128), c.Take(128));
            Assert.All(c.Skip(128), v => Assert.Equal(0, v));
            // 17 lines exceed the 16-line image, so the copy is refused.
            Assert.Equal(Status.InvalidParameter, cam.Memory.CopyImageMemLines(src, ids[0], 17, lines));
        }

        [Fact]
        public void HistogramCountsThePixels()
        {
            int[] ids = Buffers(1, ColorMode.BGR8Packed);
            Freeze();
            cam.Memory.CopyToArray(ids[0], out byte[] px);
            Assert.Equal(Status.Success, cam.Image.GetHistogram(ids[0], ColorMode.BGR8Packed, out uint[] hist));
            var expected = new uint[768];
            // BGR8Packed stores each pixel as blue, green, red bytes, while the 768 histogram bins
            // are red 0–255, green 256–511 and blue 512–767.
            for (int i = 0; i < px.Length; i += 3)
            {
                expected[px[i + 2]]++;
                expected[256 + px[i + 1]]++;
                expected[512 + px[i]]++;
            }
            Assert.Equal(expected, hist);

            // A Mono8 histogram of a BGR buffer is refused as a colour format mismatch.
            Assert.Equal(Status.INVALID_COLOR_FORMAT, cam.Image.GetHistogram(ids[0], ColorMode.Mono8, out hist));
        }

        [Fact]
        public void LockedBufferIsNotOverwritten()
        {
            int[] ids = Buffers(1);
            Freeze();
            ulong first = FrameNo(ids[0]);
            // While the only target memory is locked, a capture has nowhere to go and fails,
            // leaving the frame number unchanged.
            Assert.Equal(Status.Success, cam.Memory.Lock(ids[0]));
            cam.Memory.GetLocked(ids[0], out bool locked);
            Assert.True(locked);
            Assert.NotEqual(Status.Success, cam.Acquisition.Freeze(DeviceParameter.Wait));
            Assert.Equal(first, FrameNo(ids[0]));
            Assert.Equal(Status.Success, cam.Memory.Unlock(ids[0]));
            Freeze();
            // After Unlock, capture works again and writes a newer frame.
            Assert.True(FrameNo(ids[0]) > first);
        }

        [Fact]
        public void ImageInfoPerFrame()
        {
            int[] ids = Buffers(1);
            Freeze();
            Freeze();
            Assert.Equal(Status.Success, cam.Information.GetImageInfo(ids[0], out ImageInfo info));
            // Two captures on a fresh camera give frame number 2.
            Assert.Equal(2ul, info.FrameNumber);
            Assert.Equal(new[] { 64, 16 }, new[] { info.ImageSize.Width, info.ImageSize.Height });
            // Only a loose five-minute window is checked, so slow machines and clock offsets do
            // not fail the test.
            Assert.True(Math.Abs((DateTime.Now - info.TimestampSystem).TotalMinutes) < 5);
            // An id that was never allocated is rejected.
            Assert.NotEqual(Status.Success, cam.Information.GetImageInfo(ids[0] + 100, out info));
        }

        [Fact]
        public void SequenceFillsBuffersInTurnSkippingLockedOnes()
        {
            int[] ids = Buffers(3);
            Assert.Equal(Status.Success, cam.Memory.Sequence.Add(ids));
            // Four captures fill sequence positions 1, 2, 3 and then 1 again, so the frame numbers
            // are 4, 2 and 3.
            for (int i = 0; i < 4; i++) Freeze();
            Assert.Equal(new ulong[] { 4, 2, 3 }, ids.Select(FrameNo).ToArray());
            Assert.Equal(Status.Success, cam.Memory.Sequence.GetLast(out int last));
            // GetLast and GetActive return 1-based sequence positions, not memory ids: position 1
            // was filled last, and position 2 is next.
            Assert.Equal(1, last);
            Assert.Equal(Status.Success, cam.Memory.Sequence.GetActive(out int active));
            Assert.Equal(2, active);
            cam.Memory.Sequence.ToMemoryID(2, out int mem2);
            Assert.Equal(ids[1], mem2);
            cam.Memory.Sequence.GetList(out int[] seqIds);
            Assert.Equal(new[] { 1, 2, 3 }, seqIds);

            Assert.Equal(Status.Success, cam.Memory.Sequence.Lock(2));
            // Position 2 is next but locked, so it is skipped, and frame 5 goes to position 3.
            Freeze();
            Assert.Equal(new ulong[] { 4, 2, 5 }, ids.Select(FrameNo).ToArray());
            Assert.Equal(Status.Success, cam.Memory.Sequence.Unlock(2));
            // Filling continues after position 3 by wrapping to position 1, so frame 6 lands there
            // and position 2 keeps frame 2.
            Freeze();
            Assert.Equal(new ulong[] { 6, 2, 5 }, ids.Select(FrameNo).ToArray());

            Assert.Equal(Status.Success, cam.Memory.Sequence.Clear());
            // After Clear, no active or last position exists.
            Assert.Equal(Status.SEQUENCE_LIST_EMPTY, cam.Memory.Sequence.GetActive(out _));
            Assert.Equal(Status.SEQUENCE_LIST_EMPTY, cam.Memory.Sequence.GetLast(out _));
            cam.Memory.Sequence.GetList(out seqIds);
            Assert.Empty(seqIds);
            // 12345 is not an allocated memory id.
            Assert.Equal(Status.InvalidParameter, cam.Memory.Sequence.Add(12345));
        }

        [Fact]
        public void FreeingOldBuffersKeepsANewSequence()
        {
            int[] old = Buffers(4);
            cam.Memory.Sequence.Add(old);
            // Clearing the sequence comes before the old buffers are freed, so freeing them cannot
            // touch the new sequence.
            Assert.Equal(Status.Success, cam.Memory.Sequence.Clear());
            int[] ids = Buffers(3);
            cam.Memory.Sequence.Add(ids);
            foreach (int id in old) Assert.Equal(Status.Success, cam.Memory.Free(id));
            cam.Memory.Sequence.GetList(out int[] seqIds);
            // Positions restart at 1 for the new sequence, even after four earlier entries.
            Assert.Equal(new[] { 1, 2, 3 }, seqIds);
            Assert.Equal(Status.Success, cam.Memory.Sequence.ToMemoryID(2, out int mem2));
            Assert.Equal(ids[1], mem2);
            Assert.Equal(Status.Success, cam.Memory.Sequence.ImageQueue.Init());
            Freeze();
            // The first frame after Init is reported as position 1, holding ids[0].
            Assert.Equal(Status.Success, cam.Memory.Sequence.ImageQueue.Wait(out int mem, out int seq, 5000));
            Assert.Equal((ids[0], 1), (mem, seq));
        }

        [Fact]
        public void SequenceEventAfterTheLastBuffer()
        {
            var seq = new ManualResetEventSlim();
            cam.EventSequence += (s, e) => seq.Set();
            int[] ids = Buffers(2);
            cam.Memory.Sequence.Add(ids);
            Freeze();
            // The first capture fills only position 1 of 2, so no event comes within 200 ms.
            Assert.False(seq.Wait(200));
            Freeze();
            // The event fires once the last buffer of the sequence has been filled.
            Assert.True(seq.Wait(5000));
        }

        [Fact]
        public void AllSequenceBuffersLockedSkipsTheFrame()
        {
            int[] ids = Buffers(2);
            cam.Memory.Sequence.Add(ids);
            cam.Memory.Sequence.Lock(1);
            cam.Memory.Sequence.Lock(2);
            // With every sequence buffer locked, the capture fails with NO_ACTIVE_IMG_MEM and
            // writes nothing.
            Assert.Equal(Status.NO_ACTIVE_IMG_MEM, cam.Acquisition.Freeze(DeviceParameter.Wait));
            Assert.Equal(new ulong[] { 0, 0 }, ids.Select(FrameNo).ToArray());
        }

        [Fact]
        public void ImageQueueDeliversFilledBuffersInOrder()
        {
            int[] ids = Buffers(3);
            cam.Memory.Sequence.Add(ids);
            Assert.Equal(Status.Success, cam.Memory.Sequence.ImageQueue.Init());
            // Continuous capture; DontWait returns at once, and the frames come through the queue.
            Assert.Equal(Status.Success, cam.Acquisition.Capture(DeviceParameter.DontWait));
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(Status.Success, cam.Memory.Sequence.ImageQueue.Wait(out int mem, out int seq, 5000));
                Assert.Equal(ids[i], mem);
                Assert.Equal(i + 1, seq);
                // A buffer handed out by Wait stays locked, so continuous capture cannot overwrite
                // it.
                cam.Memory.Sequence.GetLocked(seq, out bool locked);
                Assert.True(locked);
            }
            cam.Acquisition.Stop();
            Assert.Equal(new ulong[] { 1, 2, 3 }, ids.Select(FrameNo).ToArray());
            // All three buffers are locked and delivered, so nothing more arrives within 50 ms.
            Assert.Equal(Status.TIMED_OUT, cam.Memory.Sequence.ImageQueue.Wait(out _, out _, 50));
            // delivered buffers stay locked until unlocked; queued ones are not overwritten either
            Assert.Equal(Status.Success, cam.Memory.Sequence.Unlock(1));
            // Only position 1 is free again; this frame fills it and waits in the queue.
            Freeze();
            // Positions 2 and 3 are still locked, and the queued position 1 is not overwritten, so
            // no buffer is left.
            Assert.Equal(Status.NO_ACTIVE_IMG_MEM, cam.Acquisition.Freeze(DeviceParameter.Wait));
            cam.Memory.Sequence.ImageQueue.GetPending(out uint pending);
            Assert.Equal(1u, pending);
            // Discarding more items than are pending (2 against 1) is refused.
            Assert.Equal(Status.InvalidParameter, cam.Memory.Sequence.ImageQueue.DiscardNItems(2));
            Assert.Equal(Status.Success, cam.Memory.Sequence.ImageQueue.DiscardNItems(1));
            // Discarding the pending item freed position 1 again, because 2 and 3 remain locked,
            // so this capture succeeds.
            Freeze();
            Assert.Equal(Status.Success, cam.Memory.Sequence.ImageQueue.Flush());
            cam.Memory.Sequence.ImageQueue.GetPending(out pending);
            Assert.Equal(0u, pending);
            Assert.Equal(Status.Success, cam.Memory.Sequence.ImageQueue.Exit());
        }

        [Fact]
        public void ImageQueueCancelWaitEndsAWait()
        {
            int[] ids = Buffers(1);
            cam.Memory.Sequence.Add(ids);
            // The return value is not checked here; a single-buffer sequence is enough for Init.
            cam.Memory.Sequence.ImageQueue.Init();
            // Starts as Success, so the OPERATION_ABORTED check below proves that Wait returned
            // and wrote the result.
            Status result = Status.Success;
            var waiter = new Thread(() => result = cam.Memory.Sequence.ImageQueue.Wait(out _, out _, 10000));
            waiter.Start();
            // Gives the thread time to enter Wait before the wait is cancelled.
            Thread.Sleep(100);
            Assert.Equal(Status.Success, cam.Memory.Sequence.ImageQueue.CancelWait());
            // The 10-second wait must end well before its timeout once it is cancelled.
            Assert.True(waiter.Join(5000));
            Assert.Equal(Status.OPERATION_ABORTED, result);
        }

        [Fact]
        public void ImageQueueNeedsASequence()
        {
            // The queue cannot start without a sequence.
            Assert.Equal(Status.SEQUENCE_LIST_EMPTY, cam.Memory.Sequence.ImageQueue.Init());
        }

        [Fact]
        public void OldImageQueueCalls()
        {
            int[] ids = Buffers(2);
            cam.Memory.Sequence.Add(ids);
            Assert.Equal(Status.Success, cam.Memory.Sequence.InitImageQueue());
            Freeze();
            // The older call takes the timeout first and reports the same memory id and position
            // as ImageQueue.Wait.
            Assert.Equal(Status.Success, cam.Memory.Sequence.WaitForNextImage(1000, out int mem, out int seq));
            Assert.Equal(new[] { ids[0], 1 }, new[] { mem, seq });
            // Only one frame was captured, so a second wait times out.
            Assert.Equal(Status.TIMED_OUT, cam.Memory.Sequence.WaitForNextImage(50, out _, out _));
            Assert.Equal(Status.Success, cam.Memory.Sequence.ExitImageQueue());
        }

        [Fact]
        public void QueueBufferCountLimitsPendingImages()
        {
            int[] ids = Buffers(3);
            cam.Memory.Sequence.Add(ids);
            // At most two images may wait in the queue.
            Assert.Equal(Status.Success, cam.Memory.CaptureConfiguration.SetQueueBufferCount(2));
            cam.Memory.CaptureConfiguration.GetQueueBufferCount(out uint count);
            Assert.Equal(2u, count);
            cam.Memory.Sequence.ImageQueue.Init();
            Freeze();
            Freeze();
            // The queue holds 2 unread images, so the third capture fails, even though ids[2] is
            // free and stays at frame 0.
            Assert.NotEqual(Status.Success, cam.Acquisition.Freeze(DeviceParameter.Wait));
            Assert.Equal(0ul, FrameNo(ids[2]));
            // A queue limit of 0 is refused.
            Assert.Equal(Status.InvalidParameter, cam.Memory.CaptureConfiguration.SetQueueBufferCount(0));
        }

        [Fact]
        public void InternalBuffers()
        {
            cam.Memory.CaptureConfiguration.GetInternalBufferSizeDefault(out uint sizeDefault);
            Assert.Equal(1280u * 1024 * 3, sizeDefault);      // one full frame in the default BGR8 mode
            // 64 × 16 × 3 = 3072 bytes holds exactly one frame at the current AOI in BGR8.
            Assert.Equal(Status.Success, cam.Memory.CaptureConfiguration.SetInternalBufferSize(64 * 16 * 3));
            cam.Memory.CaptureConfiguration.GetInternalBufferSize(out uint size);
            Assert.Equal(64u * 16 * 3, size);
            // 1024 bytes is smaller than one BGR8 frame at this AOI, so it is refused.
            Assert.Equal(Status.InvalidParameter, cam.Memory.CaptureConfiguration.SetInternalBufferSize(64 * 16));
            cam.Memory.CaptureConfiguration.GetInternalBufferCountDefault(out uint countDefault);
            // The count is set relative to the default, so the test does not depend on the default
            // value.
            Assert.Equal(Status.Success, cam.Memory.CaptureConfiguration.SetInternalBufferCount(countDefault + 2));
            cam.Memory.CaptureConfiguration.GetInternalBufferCount(out uint countNow);
            Assert.Equal(countDefault + 2, countNow);
        }

        [Fact]
        public void ColorDepthFollowsTheSensor()
        {
            Assert.Equal(Status.Success, cam.Color.Depth.Get(out int depth, out ColorMode mode));
            Assert.Equal(24, depth);
            Assert.Equal(ColorMode.BGR8Packed, mode);
            // The second camera given by With reports 8 bits and Mono8 instead of the first
            // camera's 24-bit BGR.
            With(2, mono =>
            {
                mono.Color.Depth.Get(out depth, out mode);
                Assert.Equal(new object[] { 8, ColorMode.Mono8 }, new object[] { depth, mode });
            });
        }

        [Fact]
        public void ConvertGreyToRgbWithGamma()
        {
            int[] ids = Buffers(1);
            Freeze();
            // The target memory has 24 bits per pixel, one RGB8 pixel for each grey byte.
            Assert.Equal(Status.Success, cam.Memory.Allocate(64, 16, 24, out int rgb));
            var p = new ConversionParameter { SrcMemID = ids[0], DstMemID = rgb, DstPixelFormat = ColorMode.RGB8Packed, DstGamma = 200 };
            Assert.Equal(Status.Success, cam.Image.Convert(p));
            cam.Memory.CopyToArray(ids[0], out byte[] grey);
            cam.Memory.CopyToArray(rgb, out byte[] px);
            // Every 37th pixel is checked, which covers the image without comparing all 1024.
            for (int i = 0; i < grey.Length; i += 37)
            {
                // DstGamma 200 acts as the exponent 100/200 = 0.5: grey 64 gives 255 × √(64/255) ≈
                // 127.75, which rounds to 128, on all three channels.
                byte expected = (byte)Math.Round(255 * Math.Pow(grey[i] / 255.0, 0.5));
                Assert.Equal(new[] { expected, expected, expected }, px.Skip(3 * i).Take(3));
            }
            p.DstPixelFormat = ColorMode.BGRA8Packed;
            // BGRA8 needs 32 bits per pixel, but the target memory has 24, so the buffer is too
            // small.
            Assert.Equal(Status.INVALID_BUFFER_SIZE, cam.Image.Convert(p));
            p.DstPixelFormat = ColorMode.UYVYPacked;
            // UYVY is not accepted as a conversion target.
            Assert.Equal(Status.INVALID_COLOR_FORMAT, cam.Image.Convert(p));
        }

        [Fact]
        public void ConvertRawToBgrThroughTheConvertClass()
        {
            int[] ids = Buffers(1, ColorMode.SensorRaw8);
            Freeze();
            Assert.Equal(Status.Success, cam.Memory.Allocate(64, 16, 24, out int bgr));
            var p = new ConversionParameter { SrcMemID = ids[0], DstMemID = bgr, DstPixelFormat = ColorMode.BGR8Packed };
            // The Convert class gets the same parameters as Image.Convert here, through its own
            // entry point.
            Assert.Equal(Status.Success, new Convert(cam).ApplyParamsAndConvertBuffer(p));
            cam.Image.GetValues(bgr, ColorMode.BGR8Packed, 3, 3, out int r, out int g, out int b);
            int v = (2 + 2 + 1) % 128;                  // red pixel of the cell at sensor (2, 2), frame 1
            // Green is expected from the neighbouring pattern value v + 1 = 6, giving 127 − 6 =
            // 121; blue is the fixed 64.
            Assert.Equal(new[] { v, 127 - (v + 1), 64 }, new[] { r, g, b });
        }

        [Fact]
        public void CameraSideImageMemory()
        {
            With(2, eth =>
            {
                eth.Size.AOI.Set(0, 0, 64, 16);
                Assert.True(eth.Memory.ImageBuffer.Supported);
                // The first camera has no camera-side memory, so enabling it reports
                // NOT_SUPPORTED.
                Assert.False(cam.Memory.ImageBuffer.Supported);
                Assert.Equal(Status.NOT_SUPPORTED, cam.Memory.ImageBuffer.SetEnable(true));

                Assert.Equal(Status.Success, eth.Memory.Allocate(out int id, true));
                Assert.Equal(Status.Success, eth.Memory.ImageBuffer.SetEnable(true));
                Assert.True(eth.Memory.ImageBuffer.Enabled);
                // With the camera-side memory enabled, both frames stay on the camera.
                for (int i = 0; i < 2; i++) Assert.Equal(Status.Success, eth.Acquisition.Freeze(DeviceParameter.Wait));
                Assert.Equal(Status.Success, eth.Information.GetImageInfo(id, out ImageInfo info));
                Assert.Equal(0ul, info.FrameNumber);                 // nothing reached the host

                Assert.Equal(Status.Success, eth.Memory.ImageBuffer.GetIterationRange(out int first, out int last));
                // Each capture formed one iteration, numbered 1 and 2.
                Assert.Equal(new[] { 1, 2 }, new[] { first, last });
                Assert.Equal(Status.Success, eth.Memory.ImageBuffer.GetImageRange(2, out int img0, out int img1));
                // Iteration 2 contains one image, numbered 1.
                Assert.Equal(new[] { 1, 1 }, new[] { img0, img1 });
                // Copies image 1 of iteration 2 to the host memory, which then shows frame 2 and
                // the pixel (0 + 0 + 2) % 128.
                Assert.Equal(Status.Success, eth.Memory.ImageBuffer.TransferImage(2, 1));
                eth.Information.GetImageInfo(id, out info);
                Assert.Equal(2ul, info.FrameNumber);
                eth.Memory.CopyToArray(id, out byte[] px);
                Assert.Equal((0 + 0 + 2) % 128, px[0]);
                // Iteration 2 has no image 2.
                Assert.Equal(Status.InvalidParameter, eth.Memory.ImageBuffer.TransferImage(2, 2));

                // Releasing iteration 1 leaves only iteration 2 on the camera.
                Assert.Equal(Status.Success, eth.Memory.ImageBuffer.ReleaseIteration(1));
                eth.Memory.ImageBuffer.GetIterationRange(out first, out last);
                Assert.Equal(new[] { 2, 2 }, new[] { first, last });
                Assert.Equal(Status.Success, eth.Memory.ImageBuffer.SetEnable(false));
                // With the camera-side memory disabled, frames reach the host directly; the number
                // 3 shows that the count continued through the frames kept on the camera.
                Assert.Equal(Status.Success, eth.Acquisition.Freeze(DeviceParameter.Wait));
                eth.Information.GetImageInfo(id, out info);
                Assert.Equal(3ul, info.FrameNumber);
            });
        }
    }
}
