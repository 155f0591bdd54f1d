/*
 * Tests round trips of camera frames through image files, AVI recording and RTSP-style streaming
 * sessions, using the camera that the base class CameraTest opens. Each test instance gets its own
 * temporary folder, and Dispose removes it after the base class is disposed. The Frame helper
 * fixes a 64×48 AOI before capturing, so file sizes and the AVI header fields stay small and
 * known. The streaming tests use no camera frames: they drive Streaming.Stream directly with an
 * unmanaged buffer, and they always end the stream with Exit in a finally block.
 */
#pragma warning disable CS0618 // DeviceParameter is marked obsolete in src/ but is the documented wait argument
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using uEye.Defines;
using uEye.Streaming;
using Xunit;
using StreamStatus = uEye.Streaming.Defines.Status;

namespace uEye.Tests
{
    using ImageFormat = uEye.Defines.ImageFormat;

    // Image files (JPEG, PNG, TIFF, RAW), AVI recording and the streaming stand-in, through the
    // library against stubs/ (feat_imagefile_formats.c, tools_avi.c, stream_sessions.c).
    public class MediaTests : CameraTest
    {
        // made before the base class opens the camera
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "media-tests-" + Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>
        /// Disposes the base camera first and then deletes the folder; the recursive flag is needed
        /// because the tests leave image and video files in it.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            Directory.Delete(dir, true);
        }

        private int Frame(ColorMode mode)
        {
            // A 64×48 AOI keeps frames small; RecordAvi later reads these two numbers back from
            // the AVI header.
            Assert.Equal(Status.Success, cam.Size.AOI.Set(0, 0, 64, 48));
            // Returns the id of the memory holding the captured frame, which the tests pass to
            // Save, Load and CopyToArray.
            return Frame(mode, out _);
        }

        [Theory]
        [InlineData(ImageFormat.Jpeg, ".jpg", ColorMode.BGR8Packed)]
        [InlineData(ImageFormat.Png, ".png", ColorMode.Mono12)]
        [InlineData(ImageFormat.Tiff, ".tif", ColorMode.RGB8Packed)]
        [InlineData(ImageFormat.Raw, ".raw", ColorMode.BGR8Packed)]
        public void SaveAndLoadImage(ImageFormat format, string ext, ColorMode mode)
        {
            int id = Frame(mode);
            string file = Path.Combine(dir, "frame" + ext);
            // Quality 90 only matters for JPEG, the one lossy format here.
            Assert.Equal(Status.Success, cam.Image.Save(file, id, format, 90));
            // Load puts the file into a new memory, so the original frame stays available to
            // compare with.
            Assert.Equal(Status.Success, cam.Image.Load(file, out int loaded));
            Assert.NotEqual(id, loaded);
            // Both memories are read in the same colour mode, so the two arrays can be compared
            // sample by sample.
            Assert.Equal(Status.Success, cam.Memory.CopyToArray(id, mode, out int[] saved));
            Assert.Equal(Status.Success, cam.Memory.CopyToArray(loaded, mode, out int[] back));
            Assert.Equal(saved.Length, back.Length);
            // PNG, TIFF and RAW must give back the exact samples; for JPEG the mean absolute
            // difference per sample must stay below 4.
            if (format != ImageFormat.Jpeg)
                Assert.Equal(saved, back);
            else
                Assert.True(saved.Zip(back, (a, b) => Math.Abs(a - b)).Average() < 4);
        }

        [Fact]
        public void LoadIntoActiveMemory()
        {
            int id = Frame(ColorMode.BGR8Packed);
            string file = Path.Combine(dir, "frame.png");
            // This overload gets only a path; the final comparison shows that it wrote the
            // contents of id.
            Assert.Equal(Status.Success, cam.Image.Save(file));
            cam.Memory.CopyToArray(id, out byte[] saved);
            // A second capture changes id, so the reload below visibly restores the saved pixels
            // instead of matching them by chance.
            Assert.Equal(Status.Success, cam.Acquisition.Freeze(DeviceParameter.Wait));
            cam.Memory.CopyToArray(id, out byte[] next);
            Assert.NotEqual(saved, next);
            // Without an id, Load writes into the existing active memory rather than allocating a
            // new one.
            Assert.Equal(Status.Success, cam.Image.Load(file));
            cam.Memory.CopyToArray(id, out byte[] back);
            Assert.Equal(saved, back);
        }

        [Fact]
        public void UnknownImageTypeRefused()
        {
            Frame(ColorMode.BGR8Packed);
            // The format is taken from the extension, and .gif is not one of the accepted ones.
            Assert.Equal(Status.InvalidParameter, cam.Image.Save(Path.Combine(dir, "frame.gif")));
            string text = Path.Combine(dir, "notes.png");
            File.WriteAllText(text, "not an image");
            // A .png extension is not enough; the contents are checked on load.
            Assert.Equal(Status.FILE_READ_INVALID_BMP_ID, cam.Image.Load(text, out _));
        }

        [Fact]
        public void ImageFileThatCannotBeOpened()
        {
            int id = Frame(ColorMode.BGR8Packed);
            // The subfolder "no" is never created, so opening fails for both the explicit-format
            // and the extension-based overload.
            Assert.Equal(Status.FILE_WRITE_OPEN_ERROR, cam.Image.Save(Path.Combine(dir, "no", "frame.tif"), id, ImageFormat.Tiff));
            Assert.Equal(Status.FILE_WRITE_OPEN_ERROR, cam.Image.Save(Path.Combine(dir, "no", "frame.jpg")));
        }

        [Fact]
        public void RecordAvi()
        {
            Frame(ColorMode.BGR8Packed);
            string file = Path.Combine(dir, "video.avi");
            // The rate and quality set here reappear in the header as 12500 and 6000.
            cam.Video.SetFrameRate(12.5);
            cam.Video.SetQuality(60);
            Assert.Equal(Status.Success, cam.Video.Start(file));
            try
            {
                Assert.True(cam.Video.Running);
                // Only one recording can run at a time; a second Start is refused while the first
                // is running.
                Assert.Equal(Status.NoSuccess, cam.Video.Start(Path.Combine(dir, "second.avi")));
                uint frames = 0;
                for (uint i = 1; i <= 4; i++)
                {
                    // each frame event adds the frame; wait for it before the next frame
                    Assert.Equal(Status.Success, cam.Acquisition.Freeze(DeviceParameter.Wait));
                    // Polls up to 100 times, sleeping 20 ms after each poll, which gives each
                    // frame about two seconds to be counted.
                    for (int t = 0; t < 100 && frames < i; t++, Thread.Sleep(20))
                        cam.Video.GetFrameCount(out frames);
                    Assert.Equal(i, frames);
                }
                cam.Video.GetLostCount(out uint lost);
                Assert.Equal(0u, lost);
                cam.Video.GetSize(out float mb);
                // GetSize reports megabytes; for example, a 1048576-byte file must give 1.000 to
                // three decimals.
                Assert.Equal(new FileInfo(file).Length / 1048576.0, mb, 3);
                // ResetCount zeroes only the counter; the file still holds four frames, as the
                // header check below shows.
                Assert.Equal(Status.Success, cam.Video.ResetCount());
                cam.Video.GetFrameCount(out frames);
                Assert.Equal(0u, frames);
            }
            finally
            {
                // Stop in finally closes the file even when an assertion fails, and the header
                // checks after this need a closed, complete file.
                Assert.Equal(Status.Success, cam.Video.Stop());
            }
            Assert.False(cam.Video.Running);
            byte[] avi = File.ReadAllBytes(file);
            Assert.Equal("RIFF", Encoding.ASCII.GetString(avi, 0, 4));
            // The RIFF size field counts everything after the 8-byte "RIFF" tag and size field.
            Assert.Equal(avi.Length - 8, BitConverter.ToInt32(avi, 4));
            Assert.Equal("AVI ", Encoding.ASCII.GetString(avi, 8, 4));
            Assert.Equal(4, BitConverter.ToInt32(avi, 48));                        // total frames
            Assert.Equal(new[] { 64, 48 }, new[] { BitConverter.ToInt32(avi, 64), BitConverter.ToInt32(avi, 68) });
            Assert.Equal(12500, BitConverter.ToInt32(avi, 132));                   // rate / scale 1000
            Assert.Equal(6000, BitConverter.ToInt32(avi, 148));                    // quality * 100
            Assert.Equal("MJPG", Encoding.ASCII.GetString(avi, 112, 4));
            // The bytes FF D8 (the JPEG start-of-image marker) read as a little-endian ushort give
            // 0xD8FF.
            Assert.Equal(0xD8FF, BitConverter.ToUInt16(avi, 232));                 // first frame is a JPEG
            // The idx1 chunk comes last: an 8-byte chunk header followed by four 16-byte entries,
            // one per frame.
            int index = avi.Length - 8 - 4 * 16;
            Assert.Equal("idx1", Encoding.ASCII.GetString(avi, index, 4));
        }

        [Fact]
        public void VideoStopWithoutStartAndUnwritableFile()
        {
            Frame(ColorMode.BGR8Packed);
            // Stop without a running recording reports NoSuccess.
            Assert.Equal(Status.NoSuccess, cam.Video.Stop());
            // A path in a folder that does not exist fails at Start and leaves no recording
            // running.
            Assert.Equal(Status.AVI_ERR_FILE_NOT_OPEN, cam.Video.Start(Path.Combine(dir, "no", "video.avi")));
            Assert.False(cam.Video.Running);
        }

        [Fact]
        public void StreamSession()
        {
            var stream = new Streaming.Stream();
            // The port passed to Init becomes part of every session URL.
            Assert.Equal(StreamStatus.SUCCESS, stream.Init(8600));
            try
            {
                var session = new SessionInfo { strName = "cam1", strInfo = "lab", strDescription = "front" };
                Assert.Equal(StreamStatus.SUCCESS, stream.AddSession(ref session));
                // AddSession fills in the URL and the session id through the ref argument.
                Assert.Equal("rtsp://127.0.0.1:8600/cam1", session.strURL);

                // The stream is attached to the session through idSession.
                var info = new VideoStreamInfo { idSession = session.idSession };
                info.videoConfiguration = new VideoConfiguration {
                    srcWidth = 64, srcHeight = 48, srcPixelformat = Streaming.Defines.PixelFormat.BGR24,
                    dstPixelformat = Streaming.Defines.PixelFormat.BGR24, dstCodec = Streaming.Defines.Codec.MJPEG, framerate = 10 };
                Assert.Equal(StreamStatus.SUCCESS, stream.AddStream(ref info));
                Assert.NotEqual(IntPtr.Zero, info.idStream);

                // One BGR24 frame is 64×48×3 = 9216 bytes; the buffer contents are never written,
                // and the checks depend only on cbSizeOfData.
                IntPtr frame = Marshal.AllocHGlobal(64 * 48 * 3);
                try
                {
                    var data = new PayloadData { idSession = session.idSession, idStream = info.idStream, pData = frame, cbSizeOfData = 64 * 48 * 3 };
                    for (int i = 0; i < 3; i++)
                        Assert.Equal(StreamStatus.SUCCESS, stream.SubmitData(data));
                    data.cbSizeOfData = 64 * 48;
                    // 64×48 = 3072 bytes does not match the configured 9216-byte frame, so it is
                    // rejected.
                    Assert.Equal(StreamStatus.INVALID_PARAMETER, stream.SubmitData(data));

                    // Removing the session also invalidates its id for SubmitData and
                    // GetSessionInfo.
                    Assert.Equal(StreamStatus.SUCCESS, stream.RemoveSession(session.idSession));
                    data.cbSizeOfData = 64 * 48 * 3;
                    Assert.Equal(StreamStatus.INVALID_ID, stream.SubmitData(data));
                    Assert.Equal(StreamStatus.INVALID_ID, stream.GetSessionInfo(session.idSession, out _));
                }
                finally
                {
                    // The buffer is freed only after the session that referred to it has been
                    // removed.
                    Marshal.FreeHGlobal(frame);
                }
            }
            finally
            {
                Assert.Equal(StreamStatus.SUCCESS, stream.Exit());
            }
        }

        [Fact]
        public void SessionInfoReadsBackTheTextsAsGiven()
        {
            var stream = new Streaming.Stream();
            // Init without a port; the duplicate test below shows the default URL then ends in
            // :8554.
            Assert.Equal(StreamStatus.SUCCESS, stream.Init());
            try
            {
                var session = new SessionInfo { strName = "lineA", strInfo = "lab", strDescription = "front" };
                Assert.Equal(StreamStatus.SUCCESS, stream.AddSession(ref session));
                // The strings come back unchanged, and the URL matches the one AddSession filled
                // in.
                Assert.Equal(StreamStatus.SUCCESS, stream.GetSessionInfo(session.idSession, out SessionInfo read));
                Assert.Equal(new[] { "lineA", "lab", "front", session.strURL },
                             new[] { read.strName, read.strInfo, read.strDescription, read.strURL });
            }
            finally
            {
                Assert.Equal(StreamStatus.SUCCESS, stream.Exit());
            }
        }

        [Fact]
        public void StreamRefusesUnknownSessionAndDuplicates()
        {
            var stream = new Streaming.Stream();
            Assert.Equal(StreamStatus.SUCCESS, stream.Init());
            try
            {
                // A second Init on a running stream is refused without ending it.
                Assert.Equal(StreamStatus.ALREADY_INITIALIZED, stream.Init());
                // This session handle was never returned by AddSession, so AddStream rejects it.
                var info = new VideoStreamInfo { idSession = new IntPtr(0x7777) };
                info.videoConfiguration = new VideoConfiguration { srcWidth = 64, srcHeight = 48, srcCodec = Streaming.Defines.Codec.MJPEG, framerate = 10 };
                Assert.Equal(StreamStatus.INVALID_ID, stream.AddStream(ref info));
                var session = new SessionInfo { strName = "cam1", strInfo = "", strDescription = "" };
                Assert.Equal(StreamStatus.SUCCESS, stream.AddSession(ref session));
                Assert.EndsWith(":8554/cam1", session.strURL);
                var again = new SessionInfo { strName = "cam1", strInfo = "", strDescription = "" };
                // Session names must be unique within a stream.
                Assert.Equal(StreamStatus.NAME_IN_USE, stream.AddSession(ref again));
            }
            finally
            {
                Assert.Equal(StreamStatus.SUCCESS, stream.Exit());
            }
            // After Exit, a second Exit reports NOT_INITIALIZED.
            Assert.Equal(StreamStatus.NOT_INITIALIZED, stream.Exit());
        }
    }
}
