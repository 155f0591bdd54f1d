/*
 * Builds each older public class on the open camera and checks that its set and get reach the same
 * camera state as the current classes. Where a legacy class has no getter, the value is read back
 * through the current class instead. Tests that need a monochrome sensor go through OnMono. Tests
 * that need a captured frame allocate an active buffer and then call Freeze. Expected values come
 * from the simulated sensor: 1280 × 1024 pixels, a 10..40 pixel clock, gain factor up to 3, and 10
 * knee points.
 */
#pragma warning disable CS0618 // DeviceParameter and some legacy members are marked obsolete in src/ but are public jobs
using System;
using System.Drawing;
using System.Linq;
using uEye.Defines;
using uEye.Types;
using Xunit;
using DPoint = System.Drawing.Point;

namespace uEye.Tests
{
    // The older public classes beside the current ones (AOI, Multi, Sequences, Sequence, Binning, ...),
    // each built as a caller does, `new X(cam)` on an open camera, against the stand-in. They share
    // the camera's state with the current classes, so a legacy set is read back through the current
    // class where the legacy class has no get.
    public class LegacyImageTests : CameraTest
    {
        /// <summary>
        /// Runs the action on camera 2, the monochrome camera. Linescan and HDR knee points are
        /// only available there.
        /// </summary>
        private static void OnMono(Action<Camera> test) => With(2, test);

        /// <summary>
        /// Returns the active buffer's ID after a waiting freeze. The caller must have allocated
        /// and activated a buffer first, or GetActive fails.
        /// </summary>
        private int Freeze()
        {
            Assert.Equal(Status.Success, cam.Memory.GetActive(out int id));
            Assert.Equal(Status.Success, cam.Acquisition.Freeze(DeviceParameter.Wait));
            return id;
        }

        [Fact]
        public void Aoi()
        {
            var aoi = new AOI(cam);
            Assert.Equal(Status.Success, aoi.Set(new Rectangle(8, 4, 64, 32)));
            // SetPosFast moves the AOI and keeps its 64 × 32 size. (8, 4) becomes (16, 8).
            Assert.Equal(Status.Success, aoi.SetPosFast(new DPoint(16, 8)));
            aoi.Get(out Rectangle rect);
            Assert.Equal(new Rectangle(16, 8, 64, 32), rect);
            cam.Size.AOI.Get(out Rectangle current);
            Assert.Equal(rect, current);
            Assert.Equal(Status.Success, aoi.GetSizeRange(out Range<int> w, out Range<int> h));
            // Width steps by 4 from 16 to 1280 and height by 2 up to 1024. The position increments
            // below match, 4 and 2.
            Assert.Equal((16, 1280, 4, 4, 1024, 2), (w.Minimum, w.Maximum, w.Increment, h.Minimum, h.Maximum, h.Increment));
            Assert.Equal(Status.Success, aoi.GetPosRange(out Range<int> x, out Range<int> y));
            Assert.Equal((4, 2), (x.Increment, y.Increment));
            aoi.GetOriginal(out Rectangle full);
            Assert.Equal(new Rectangle(0, 0, 1280, 1024), full);
            Assert.Equal(Status.Success, aoi.SetAutoBrightness(new Rectangle(0, 0, 32, 16)));
            Assert.Equal(Status.Success, aoi.SetWhiteBalance(new Rectangle(4, 2, 32, 16)));
            aoi.GetAutoBrightness(out Rectangle ab);
            aoi.GetWhiteBalance(out Rectangle wb);
            Assert.Equal((new Rectangle(0, 0, 32, 16), new Rectangle(4, 2, 32, 16)), (ab, wb));
            Assert.Equal(Status.InvalidParameter, aoi.Set(Rectangle.Empty));   // refused without a call
        }

        [Fact]
        public void MultiAoiAxes()
        {
            // The legacy Multi object comes from a legacy AOI on the same camera, so it shares the
            // multi-AOI state with cam.Size.AOI.Multi.
            var multi = new AOI(cam).Multi;
            multi.GetSupported(out AOIMultiMode mode);
            Assert.Equal(AOIMultiMode.MultiModeAxes_X_Y, mode);
            cam.Size.AOI.Set(0, 0, 320, 256);
            var axes = new uint[] { 0, 0, 640, 0, 0, 512, 640, 512 };
            // The eight axis values are stored and read back unchanged.
            Assert.Equal(Status.Success, multi.SetAxes(axes));
            Assert.Equal(Status.Success, multi.GetAxes(out uint[] back));
            Assert.Equal(axes, back);
            // A four-element array is rejected with an ArgumentException instead of a status.
            Assert.Throws<ArgumentException>(() => multi.SetAxes(new uint[4]));
            Assert.Equal(Status.Success, multi.Disable());
            cam.Size.AOI.Multi.GetEnable(out bool enabled);
            Assert.False(enabled);
        }

        [Fact]
        public void AoiSequenceParams()
        {
            var seq = new Sequences(cam);
            seq.GetSupported(out AOISequenceMode supported);
            // The supported flags are IndexAoi_2 to IndexAoi_4. IndexAoi_1 is not among them.
            Assert.Equal(AOISequenceMode.IndexAoi_2 | AOISequenceMode.IndexAoi_3 | AOISequenceMode.IndexAoi_4, supported);
            cam.Size.AOI.Set(0, 0, 64, 16);
            var p = new AoiSequenceParameter { Index = 0, Position = new Point<int>(100, 50), NumberOfCycleRepetitions = 2, Exposure = 5.0 };
            Assert.Equal(Status.Success, seq.SetParams(p));
            Assert.Equal(Status.Success, seq.SetParams(new AoiSequenceParameter { Index = 1, Position = new Point<int>(200, 60), NumberOfCycleRepetitions = 3, Exposure = 5.0 }));
            // Index 0 set above is read back with IndexAoi_1, and Index 1 with IndexAoi_2. The
            // zero-based index maps onto the one-based mode flags.
            Assert.Equal(Status.Success, seq.GetParams(AOISequenceMode.IndexAoi_1, out AoiSequenceParameter back));
            Assert.Equal((100, 50, 2, 5.0), (back.Position.X, back.Position.Y, back.NumberOfCycleRepetitions, back.Exposure));
            Assert.Equal(Status.Success, seq.GetParams(AOISequenceMode.IndexAoi_2, out back));
            Assert.Equal((200, 60, 3), (back.Position.X, back.Position.Y, back.NumberOfCycleRepetitions));
            Assert.Equal(Status.Success, seq.SetEnable(AOISequenceMode.IndexAoi_2));
            seq.GetEnable(out AOISequenceMode enabled);
            Assert.Equal(AOISequenceMode.IndexAoi_2, enabled);
        }

        [Fact]
        public void MemorySequence()
        {
            cam.Size.AOI.Set(0, 0, 64, 16);
            var ids = new int[3];
            // Three buffers of the current AOI size. Only the first is made active.
            for (int i = 0; i < 3; i++) Assert.Equal(Status.Success, cam.Memory.Allocate(out ids[i], i == 0));
            var seq = new Sequence(cam);
            Assert.Equal(Status.Success, seq.Add(ids));
            seq.GetList(out int[] list);
            // Sequence IDs start at 1 and follow the order in which the buffers were added.
            Assert.Equal(new[] { 1, 2, 3 }, list);
            // The image queue is set up before the freeze, so the captured frame is queued and
            // WaitForNextImage can return it.
            Assert.Equal(Status.Success, seq.InitImageQueue());
            Assert.Equal(Status.Success, cam.Acquisition.Freeze(DeviceParameter.Wait));
            Assert.Equal(Status.Success, seq.WaitForNextImage(1000, out int mem, out int seqId));
            Assert.Equal((ids[0], 1), (mem, seqId));
            Assert.Equal(Status.Success, seq.ExitImageQueue());
            Assert.Equal(Status.Success, seq.GetLast(out int last));
            Assert.Equal(1, last);
            Assert.Equal(Status.Success, seq.Lock(2));
            seq.GetLocked(2, out bool locked);
            Assert.True(locked);
            Assert.Equal(Status.Success, seq.Unlock(2));
            seq.ToMemoryID(3, out int mem3);
            Assert.Equal(ids[2], mem3);
            // Sequence ID 9 is not in the list, so Lock fails with NoSuccess. An unknown memory ID
            // passed to Add gives InvalidParameter instead.
            Assert.Equal(Status.NoSuccess, seq.Lock(9));
            Assert.Equal(Status.InvalidParameter, seq.Add(12345));
            Assert.Equal(Status.Success, cam.Memory.Allocate(out int other, false));
            cam.Memory.Sequence.Add(other);   // its own first sequence ID, 1, is held by ids[0]
            for (int i = 0; i < 3; i++) cam.Acquisition.Freeze(DeviceParameter.Wait);
            // After the extra buffer is added and three more freezes run, GetLast is expected to
            // fail with NoSuccess.
            Assert.Equal(Status.NoSuccess, seq.GetLast(out _));
            Assert.Equal(Status.Success, seq.Clear());
            // After Clear the sequence holds no buffers, and GetActive reports
            // SEQUENCE_LIST_EMPTY.
            Assert.Equal(Status.SEQUENCE_LIST_EMPTY, seq.GetActive(out _));
        }

        [Fact]
        public void BinningAndSubsampling()
        {
            var binning = new Binning(cam);
            Assert.True(binning.IsSupported(BinningMode.Vertical2X | BinningMode.Horizontal2X));
            Assert.Equal(Status.Success, binning.Set(BinningMode.Vertical2X | BinningMode.Horizontal2X));
            binning.Get(out BinningMode mode);
            binning.GetFactorHorizontal(out int fh);
            binning.GetFactorVertical(out int fv);
            // 2× binning in both directions gives factors of 2 and 2. The current class must show
            // the same mode.
            Assert.Equal((BinningMode.Vertical2X | BinningMode.Horizontal2X, 2, 2), (mode, fh, fv));
            cam.Size.Binning.Get(out BinningMode current);
            Assert.Equal(mode, current);
            // Binning is switched off again before subsampling is set.
            Assert.Equal(Status.Success, binning.Set(BinningMode.Disable));

            var sub = new Subsampling(cam);
            Assert.Equal(Status.Success, sub.Set(SubsamplingMode.Vertical4X | SubsamplingMode.Horizontal4X));
            sub.Get(out SubsamplingMode sm);
            sub.GetFactorVertical(out int sv);
            // 4× subsampling gives a vertical factor of 4, while 3× is not supported.
            Assert.Equal((SubsamplingMode.Vertical4X | SubsamplingMode.Horizontal4X, 4), (sm, sv));
            Assert.False(sub.IsSupported(SubsamplingMode.Vertical3X));
        }

        [Fact]
        public void SensorScaler()
        {
            var scaler = new SensorScaler(cam);
            Assert.Equal(Status.Success, scaler.GetRange(out Range<double> range));
            Assert.Equal((1.0, 4.0, 0.25), (range.Minimum, range.Maximum, range.Increment));
            Assert.Equal(Status.Success, scaler.Set((uint)SensorScalerMode.Enable, 2.0));
            scaler.GetMode(out int mode);
            scaler.GetFactor(out double factor);
            scaler.GetNumOfSteps(out int steps);
            // The range 1.0..4.0 in steps of 0.25 holds (4 − 1) / 0.25 + 1 = 13 steps.
            Assert.Equal(((int)SensorScalerMode.Enable, 2.0, 13), (mode, factor, steps));
        }

        [Fact]
        public void ImageFormat()
        {
            var format = new ImageFormat(cam);
            Assert.Equal(Status.Success, format.Set(2));
            cam.Size.AOI.Get(out Rectangle aoi);
            // Format 2 is 640 × 480, centred on the 1280 × 1024 sensor: (1280 − 640) / 2 = 320 and
            // (1024 − 480) / 2 = 272.
            Assert.Equal(new Rectangle(320, 272, 640, 480), aoi);
            format.GetArbitraryAOISupported(out bool arbitrary);
            Assert.True(arbitrary);
        }

        [Fact]
        public void PixelClockFramerateAndOptimalTiming()
        {
            var pclk = new PixelClock(cam);
            Assert.Equal(Status.Success, pclk.GetRange(out Range<int> range));
            Assert.Equal((10, 40, 10), (range.Minimum, range.Maximum, range.Increment));
            pclk.GetDefault(out int def);
            Assert.Equal(40, def);
            Assert.Equal(Status.Success, pclk.Set(20));
            pclk.Get(out int clock);
            Assert.Equal(20, clock);

            var fps = new Framerate(cam);
            Assert.Equal(Status.Success, fps.GetFrameRateRange(out Range<double> rate));
            Assert.Equal(0.5, rate.Minimum, 6);
            // At the 20 set above, the maximum frame rate is 25 fps. That is half the 50 fps the
            // timing search reports at a clock of 40.
            Assert.Equal(25.0, rate.Maximum, 6);                 // half the frame rate at half the clock
            Assert.Equal(Status.Success, fps.Set(10, out double applied));
            fps.Get(out double now);
            fps.GetDefault(out double defFps);
            // 10 fps is applied as requested. The default frame rate stays at 20.
            Assert.Equal((10.0, 10.0, 20.0), (applied, now, defFps));

            var opt = new OptCameraTiming(cam);
            Assert.Equal(Status.Success, opt.OptimalCameraTiming(4000, out int best, out double max));
            // The timing search picks clock 40, the top of the range, with a 50 fps maximum.
            Assert.Equal((40, 50.0), (best, max));
        }

        [Fact]
        public void VsyncCount()
        {
            var vsync = new VsyncCount(cam);
            cam.Size.AOI.Set(0, 0, 64, 16);
            cam.Memory.Allocate(out int _, true);
            vsync.Get(out long before, out _);
            Freeze();
            Assert.Equal(Status.Success, vsync.Get(out long after, out long fsync));
            // One freeze raises the vsync count by exactly 1. The frame-sync count must equal the
            // new vsync count.
            Assert.Equal((before + 1, after), (after, fsync));
        }

        [Fact]
        public void GainBoostFactorAndScaled()
        {
            var boost = new Boost(cam);
            Assert.True(boost.Supported);
            // Boost is set through a property, and the current gain class must see it enabled.
            boost.Enabled = true;
            Assert.True(boost.Enabled);
            cam.Gain.Hardware.Boost.GetEnable(out bool on);
            Assert.True(on);

            var factor = new Factor(cam);
            Assert.Equal(Status.Success, factor.SetMaster(200));
            factor.GetMaster(out int master);
            factor.GetDefaultRed(out int defRed);
            // Factors are in hundredths: 200 is 2×, and the default red factor of 100 is 1×.
            Assert.Equal((200, 100), (master, defRed));
            // 301 exceeds the 3× maximum (300). The legacy class reports NoSuccess, not
            // InvalidParameter.
            Assert.Equal(Status.NoSuccess, factor.SetMaster(301));

            var scaled = new Scaled(cam);
            scaled.GetMaster(out int s);
            // Scaled gain maps factor 100..300 onto 0..100, so factor 200 gives (200 − 100) / (300
            // − 100) × 100 = 50.
            Assert.Equal(50, s);                                 // factor 2 of max factor 3
            Assert.Equal(Status.Success, scaled.SetBlue(30));
            scaled.GetBlue(out int blue);
            scaled.GetRed(out int red);
            Assert.Equal((30, 0), (blue, red));
            new ConvertScaledToFactor(cam).Master(100, out int top);
            // Working the same mapping backwards, scaled 100 gives factor 300.
            Assert.Equal(300, top);
        }

        [Fact]
        public void HardwareGamma()
        {
            var gamma = new HardwareGamma(cam);
            Assert.True(gamma.Supported);
            Assert.Equal(Status.Success, gamma.SetEnable(true));
            Assert.Equal(Status.Success, gamma.GetEnable(out bool on));
            Assert.True(on);
            cam.Gamma.Hardware.GetEnable(out bool current);
            Assert.True(current);
        }

        [Fact]
        public void ColorModels()
        {
            var rgb = new RGBColorModel(cam);
            rgb.GetSupported(out ColorModelMode supported);
            Assert.Equal(ColorModelMode.ADOBE_RGB_D65, supported & ColorModelMode.ADOBE_RGB_D65);
            Assert.Equal(Status.Success, rgb.Set(ColorModelMode.ADOBE_RGB_D65));
            var temp = new ColorTemperatureModel(cam);
            temp.Get(out ColorModelMode model);
            // Both legacy classes share one colour model. A value set through one reads back
            // through the other.
            Assert.Equal(ColorModelMode.ADOBE_RGB_D65, model);
            Assert.Equal(Status.Success, temp.Set(ColorModelMode.SRGB_D50));
            rgb.Get(out ColorModelMode back);
            rgb.GetDefault(out ColorModelMode def);
            temp.GetDefault(out ColorModelMode def2);
            // Both classes report the same default model.
            Assert.Equal((ColorModelMode.SRGB_D50, def), (back, def2));
        }

        [Fact]
        public void SoftwareWhiteBalance()
        {
            var wb = new Software(cam).WhiteBalance;
            Assert.Equal(Status.Success, wb.SetType(Defines.Whitebalance.Type.ColorTemperature));
            Assert.Equal(Status.Success, wb.SetColorModel(ColorModelMode.ADOBE_RGB_D65));
            Assert.Equal(Status.Success, wb.SetEnable(true));
            wb.GetType(out Defines.Whitebalance.Type type);
            wb.GetColorModel(out ColorModelMode model);
            // Enabled is read through a property, next to the two getters.
            Assert.Equal((Defines.Whitebalance.Type.ColorTemperature, ColorModelMode.ADOBE_RGB_D65, true), (type, model, wb.Enabled));
        }

        [Fact]
        public void SoftwareAutoParameters()
        {
            var sw = new Software(cam);
            Assert.Equal(Status.Success, sw.SetAutoReference(100));
            Assert.Equal(Status.Success, sw.SetAutoShutterMax(40.0));
            Assert.Equal(Status.Success, sw.SetAutoWhitebalanceOffset(10, -5));
            Assert.Equal(Status.Success, sw.SetEnableAutoShutter(true));
            sw.GetAutoReference(out int reference);
            sw.GetAutoShutterMax(out double shutterMax);
            sw.GetAutoWhitebalanceOffset(out int red, out int blue);
            sw.GetEnableAutoShutter(out bool shutter);
            Assert.Equal((100, 40.0, 10, -5, true), (reference, shutterMax, red, blue, shutter));
            cam.AutoFeatures.Software.Reference.Get(out uint current);
            // The current class reads the reference as an unsigned value. It must see the 100 set
            // through the legacy class.
            Assert.Equal(100u, current);
            Assert.Equal(Status.Success, sw.GetAutoHysteresisRange(out int hmin, out int hmax, out int hinc));
            // The auto hysteresis range runs from 0 to 10 in steps of 1.
            Assert.Equal((0, 10, 1), (hmin, hmax, hinc));
            Assert.Equal(Status.Success, sw.GetAutoWhitebalanceSkipframeRange(out Range<double> skip));
            Assert.Equal(1.0, skip.Increment);
        }

        [Fact]
        public void AutoFocus()
        {
            var auto = new Auto(cam);
            Assert.True(auto.Supported);
            Assert.Equal(Status.Success, auto.SetEnable(true));
            Assert.True(auto.Enabled);
            Assert.Equal(Status.Success, auto.SetEnable(false));
            Assert.False(auto.Enabled);
            cam.Focus.Manual.Set(700);
            Assert.Equal(Status.Success, auto.GetObjectDistance(out uint distance));
            cam.Focus.Auto.GetObjectDistance(out FocusDistance current);
            // The legacy class returns the distance as a number, equal to the current class's
            // FocusDistance value cast to uint.
            Assert.Equal((uint)current, distance);
            OnMono(mono => Assert.False(new Auto(mono).Supported));
        }

        [Fact]
        public void Kneepoints()
        {
            OnMono(mono =>
            {
                // HDR is enabled before any knee point is set.
                Assert.Equal(Status.Success, mono.Hdr.SetEnable(true));
                var knee = new Kneepoints(mono);
                var points = new[] { new Point<double>(30, 60), new Point<double>(70, 85) };
                Assert.Equal(Status.Success, knee.Set(points));
                Assert.Equal(Status.Success, knee.Get(out Point<double>[] back));
                Assert.Equal(points.Select(p => (p.X, p.Y)), back.Select(p => (p.X, p.Y)));
                Assert.Equal(Status.Success, knee.GetInfo(out KneePointInformation info));
                // Ten knee points are supported and two are in use after the set. X runs up to
                // 100.
                Assert.Equal((10, 2, 100.0), (info.NumberOfSupportedKneepoints, info.NumberOfUsedKneepoints, info.RangeValueX.Maximum));
                Assert.Equal((50.0, 70.0), (info.DefaultKneePointList[0].X, info.DefaultKneePointList[0].Y));
                Assert.Equal(Status.InvalidParameter, knee.Set(new Point<double>[11]));   // refused without a call
            });
        }

        [Fact]
        public void LutPreset()
        {
            // The negative preset inverts the curve. After it, the first red value is 1.0 and the
            // last is 0.0.
            Assert.Equal(Status.Success, new Preset(cam).Negativ());
            var lut = new LUT(cam);                             // the complete curve is the preset's only while it is on
            Assert.Equal(Status.Success, lut.GetValuesComplete(out double[] red, out _, out _));
            Assert.Equal((1.0, 0.0), (red[0], red[red.Length - 1]));
        }

        [Fact]
        public void MeasureSharpness()
        {
            cam.Memory.Allocate(out int _, true);
            Freeze();
            var measure = new Measure(cam);
            var rect = new Rectangle(10, 20, 30, 16);
            Assert.Equal(Status.Success, measure.SetAOI(1, rect));
            Assert.Equal(Status.Success, measure.Inquire(1, out Rectangle back, out uint sharp));
            cam.Image.Measure.Inquire(1, out Rectangle _, out float current);
            // The legacy Inquire returns the sharpness as an integer, equal to the current class's
            // float value rounded.
            Assert.Equal((rect, (uint)Math.Round(current)), (back, sharp));
            Assert.Equal(Status.Success, measure.SetPreset(Defines.Measure.AoiPreset1));
            measure.Inquire(0, out back, out _);
            // Preset 1 fills slot 0 with a centred quarter-size rectangle: 1280 / 4 = 320 wide at
            // (1280 − 320) / 2 = 480, and 1024 / 4 = 256 high at (1024 − 256) / 2 = 384.
            Assert.Equal(new Rectangle(480, 384, 320, 256), back);
        }

        [Fact]
        public void Linescan()
        {
            OnMono(mono =>
            {
                var linescan = new Linescan(mono);
                Assert.True(linescan.IsSupported(LinescanMode.Fast));
                Assert.Equal(Status.Success, linescan.Set(LinescanMode.Fast));
                // Row 240 is the line used for line scan, and it is read back through GetNumber.
                Assert.Equal(Status.Success, linescan.SetNumber(240));
                linescan.Get(out LinescanMode mode);
                linescan.GetNumber(out uint row);
                Assert.Equal((LinescanMode.Fast, 240u), (mode, row));
                linescan.GetSupported(out uint features);          // shutter and XS/HS bits are masked out
                // Bits 0x0C must be set, and bits 0x13 must be clear.
                Assert.Equal((0x0Cu, 0u), (features & 0x0C, features & 0x13));
            });
            // The colour camera has no line scan mode.
            Assert.False(new Linescan(cam).IsSupported(LinescanMode.Fast));
        }

        [Fact]
        public void DisplayModePositionAndImage()
        {
            var mode = new Mode(cam);
            Assert.Equal(Status.Success, mode.Set(Defines.DisplayMode.OpenGL));
            mode.Get(out Defines.DisplayMode m);
            Assert.Equal(Defines.DisplayMode.OpenGL, m);
            Assert.Equal(Status.Success, new Position(cam).Set(new Point<int>(10, 20)));

            // The 64 × 32, 8-bit buffer is made active and then handed to DisplayImage.
            cam.Memory.Allocate(64, 32, 8, true, out int id);
            var image = new DisplayImage(cam);
            Assert.Equal(Status.Success, image.Set(id, 0x1234, DisplayRenderMode.FitToWindow));
        }
    }
}
