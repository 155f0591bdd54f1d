/*
 * Tests cam's geometry settings (AOI, binning, subsampling, sensor scaler, image formats,
 * multi-AOI, AOI sequences and test images) by setting each one, reading it back, and trying
 * values that are too large. Where a setting changes the image, a frame is captured with
 * MonoFrame. Its bytes are then recomputed from sensor coordinates using the scene rule above and
 * the frame number n that MonoFrame returns. MaxSize reads the current AOI size limits, which
 * shrink under binning, subsampling or the scaler. Checks run through With(2, …) expect the other
 * camera to lack the feature.
 */
using System;
using System.Drawing;
using System.Linq;
using uEye.Defines;
using uEye.Types;
using Xunit;

namespace uEye.Tests
{
    // Geometry jobs through uEye.Camera against the stand-in (stubs/feat_geometry.c):
    // binning, subsampling, sensor scaler, image formats, multi-AOI, AOI sequences, test images.
    // Scene of frame n at sensor position (X, Y): (X + Y + n) mod 128; binning averages blocks.
    public class GeometryTests : CameraTest
    {
        /// <summary>
        /// Takes the maxima of the AOI width and height ranges: 1280×1024 at full resolution, and
        /// 640×512 after 2× binning.
        /// </summary>
        private Size<int> MaxSize()
        {
            cam.Size.AOI.GetSizeRange(out Range<int> w, out Range<int> h);
            return new Size<int>(w.Maximum, h.Maximum);
        }

        [Fact]
        public void AoiKeepsTheAbsolutePositionFlags()
        {
            // This bit is ORed into X only; Get returns the bare 16, while the flag shows up
            // separately in GetAbsX, and GetAbsY stays false.
            const int absolute = 0x10000000;
            Assert.Equal(Status.Success, cam.Size.AOI.Set(16 | absolute, 8, 320, 240));
            cam.Size.AOI.Get(out Rectangle aoi);
            Assert.Equal(new Rectangle(16, 8, 320, 240), aoi);
            Assert.Equal(Status.Success, cam.Size.AOI.GetAbsX(out bool absX));
            Assert.Equal(Status.Success, cam.Size.AOI.GetAbsY(out bool absY));
            Assert.Equal((true, false), (absX, absY));
            // Setting the same AOI without the bit clears the absolute-X flag again.
            Assert.Equal(Status.Success, cam.Size.AOI.Set(16, 8, 320, 240));
            cam.Size.AOI.GetAbsX(out absX);
            Assert.False(absX);
        }

        [Fact]
        public void AoiMovesFastWithinItsPositionRange()
        {
            Assert.Equal(Status.Success, cam.Size.AOI.Set(new Rectangle(16, 8, 320, 240)));
            cam.Size.AOI.GetPosRange(out Range<int> x, out Range<int> y);
            // The top-left corner can move until the AOI touches the sensor edge: 1280 − 320 = 960
            // for X and 1024 − 240 = 784 for Y.
            Assert.Equal(new[] { 0, 1280 - 320, 0, 1024 - 240 }, new[] { x.Minimum, x.Maximum, y.Minimum, y.Maximum });
            Assert.True(cam.Size.AOI.PosFastSupported);
            // Moving to the largest X keeps the 320×240 size, so the AOI becomes (960, 24, 320,
            // 240); one increment further is refused.
            Assert.Equal(Status.Success, cam.Size.AOI.SetPosFast(new System.Drawing.Point(x.Maximum, 24)));
            cam.Size.AOI.Get(out Rectangle aoi);
            Assert.Equal(new Rectangle(960, 24, 320, 240), aoi);
            Assert.Equal(Status.InvalidParameter, cam.Size.AOI.SetPosFast(x.Maximum + x.Increment, 24));
            // The original AOI is the whole 1280×1024 sensor, whatever AOI is set.
            cam.Size.AOI.GetOriginal(out Rectangle full);
            Assert.Equal(new Rectangle(0, 0, 1280, 1024), full);
        }

        [Fact]
        public void AutoBrightnessAndWhiteBalanceAreas()
        {
            Assert.Equal(Status.Success, cam.Size.AOI.SetAutoBrightness(new Rectangle(10, 20, 100, 50)));
            Assert.Equal(Status.Success, cam.Size.AOI.SetWhiteBalance(8, 4, 64, 32));
            cam.Size.AOI.GetAutoBrightness(out Rectangle bright);
            cam.Size.AOI.GetWhiteBalance(out Rectangle white);
            Assert.Equal(new[] { new Rectangle(10, 20, 100, 50), new Rectangle(8, 4, 64, 32) }, new[] { bright, white });
            // An X of 1200 plus a width of 100 reaches 1300, which is past the 1280-wide sensor,
            // and the call is refused.
            Assert.Equal(Status.InvalidParameter, cam.Size.AOI.SetWhiteBalance(1200, 0, 100, 50));
        }

        [Fact]
        public void BinningAveragesBlocksAndShrinksTheImage()
        {
            Assert.True(cam.Size.Binning.IsSupported(BinningMode.Vertical2X | BinningMode.Horizontal2X));
            Assert.Equal(Status.Success, cam.Size.Binning.Set(BinningMode.Vertical2X | BinningMode.Horizontal2X));
            cam.Size.Binning.Get(out BinningMode mode);
            cam.Size.Binning.GetFactorHorizontal(out int fh);
            cam.Size.Binning.GetFactorVertical(out int fv);
            cam.Size.Binning.GetType(out BinningType type);
            Assert.Equal(BinningMode.Vertical2X | BinningMode.Horizontal2X, mode);
            Assert.Equal(new[] { 2, 2 }, new[] { fh, fv });
            Assert.Equal(BinningType.Color, type);
            // 2×2 binning halves the largest AOI, from 1280×1024 to 640×512.
            Assert.Equal(new[] { 640, 512 }, new[] { MaxSize().Width, MaxSize().Height });

            // The AOI is given in binned pixels; binned (8, 4) starts at sensor (16, 8).
            Assert.Equal(Status.Success, cam.Size.AOI.Set(8, 4, 64, 16));
            byte[] px = MonoFrame(out ulong n);
            // Only every fifth row and every seventh column is checked, to keep the loop short.
            for (int y = 0; y < 16; y += 5)
                for (int x = 0; x < 64; x += 7)
                {
                    // Each binned pixel averages a 2×2 block of sensor pixels. For example, at
                    // x=0, y=0 and n=0 the block starts at (16, 8), its values are 24, 25, 25 and
                    // 26, and the average is 25.
                    int sx = 2 * (8 + x), sy = 2 * (4 + y);
                    double sum = 0;
                    for (int j = 0; j < 2; j++)
                        for (int i = 0; i < 2; i++) sum += (sx + i + sy + j + (int)n) % 128;
                    // Pixels are stored row by row, 64 per row, which is the AOI width.
                    Assert.Equal(Math.Round(sum / 4), px[y * 64 + x]);
                }
            // X = 640 is already outside the 640-wide binned image.
            Assert.Equal(Status.InvalidParameter, cam.Size.AOI.Set(640, 0, 64, 16));
        }

        [Fact]
        public void UnsupportedBinningIsRefused()
        {
            Assert.Equal(Status.InvalidParameter, cam.Size.Binning.Set(BinningMode.Vertical3X));
            // Two vertical factors at once are refused, and after both refusals the mode is still
            // Disable.
            Assert.Equal(Status.InvalidParameter, cam.Size.Binning.Set(BinningMode.Vertical2X | BinningMode.Vertical4X));
            cam.Size.Binning.Get(out BinningMode mode);
            Assert.Equal(BinningMode.Disable, mode);
            Assert.False(cam.Size.Binning.IsSupported(BinningMode.Horizontal3X));
        }

        [Fact]
        public void SubsamplingSkipsPixels()
        {
            Assert.Equal(Status.Success, cam.Size.Subsampling.Set(SubsamplingMode.Vertical4X | SubsamplingMode.Horizontal4X));
            cam.Size.Subsampling.Get(out SubsamplingMode mode);
            cam.Size.Subsampling.GetFactorHorizontal(out int fh);
            Assert.Equal(SubsamplingMode.Vertical4X | SubsamplingMode.Horizontal4X, mode);
            Assert.Equal(4, fh);
            // 4× subsampling quarters the largest AOI to 320×256.
            Assert.Equal(new[] { 320, 256 }, new[] { MaxSize().Width, MaxSize().Height });
            cam.Size.AOI.Set(0, 0, 64, 16);
            byte[] px = MonoFrame(out ulong n);
            // Output pixel (5, 3) reads sensor pixel (20, 12) with no averaging, so its value is
            // (20 + 12 + n) mod 128.
            Assert.Equal((4 * 5 + 4 * 3 + (int)n) % 128, px[3 * 64 + 5]);
            Assert.False(cam.Size.Subsampling.IsSupported(SubsamplingMode.Vertical3X));
        }

        [Fact]
        public void SensorScaler()
        {
            Assert.Equal(Status.Success, cam.Size.SensorScaler.GetInfo(out SensorScalerInformation info));
            // The factor runs from 1 to 4 in steps of 0.25, which gives (4 − 1)/0.25 + 1 = 13
            // steps, as checked below.
            Assert.Equal(new[] { 1.0, 4.0, 0.25 }, new[] { info.FactorRange.Minimum, info.FactorRange.Maximum, info.FactorRange.Increment });
            Assert.Equal(13, info.NumberOfSteps);
            Assert.Contains(SensorScalerMode.AntiAliasing, info.SupportedModes);
            Assert.Equal(Status.Success, cam.Size.SensorScaler.Set(SensorScalerMode.Enable, 2.0));
            cam.Size.SensorScaler.Get(out SensorScalerMode mode, out double factor);
            Assert.Equal(SensorScalerMode.Enable, mode);
            Assert.Equal(2.0, factor);
            // A factor of 2.0 halves the largest AOI, the same as 2× binning.
            Assert.Equal(new[] { 640, 512 }, new[] { MaxSize().Width, MaxSize().Height });
            // 2.1 is not on the 0.25 grid and is refused.
            Assert.Equal(Status.InvalidParameter, cam.Size.SensorScaler.Set(SensorScalerMode.Enable, 2.1));
            With(2, mono => Assert.Equal(Status.NOT_SUPPORTED, mono.Size.SensorScaler.GetInfo(out _)));
        }

        [Fact]
        public void ImageFormats()
        {
            Assert.Equal(Status.Success, cam.Size.ImageFormat.GetList(out ImageFormatInfo[] list));
            Assert.Equal(5, list.Length);
            Assert.Equal(Enumerable.Range(1, 5), list.Select(f => f.FormatID));
            // Single also asserts that exactly one of the five formats uses binning.
            ImageFormatInfo binned = list.Single(f => f.BinningMode != BinningMode.Disable);
            Assert.Equal("640x512 2x binning", binned.FormatName);
            Assert.Equal(2.0, list.Single(f => f.SensorScalerFactor != 1.0).SensorScalerFactor);
            // Choosing a format sets both the binning mode and the AOI from its entry.
            Assert.Equal(Status.Success, cam.Size.ImageFormat.Set(binned.FormatID));
            cam.Size.Binning.Get(out BinningMode mode);
            cam.Size.AOI.Get(out Rectangle aoi);
            Assert.Equal(binned.BinningMode, mode);
            Assert.Equal(new Rectangle(binned.Position.X, binned.Position.Y, binned.Size.Width, binned.Size.Height), aoi);
            cam.Size.ImageFormat.Set(2);
            cam.Size.AOI.Get(out aoi);
            // Format 2 centres a 640×480 AOI on the 1280×1024 sensor: (1280 − 640)/2 = 320 and
            // (1024 − 480)/2 = 272.
            Assert.Equal(new Rectangle(320, 272, 640, 480), aoi);
            Assert.Equal(Status.Success, cam.Size.ImageFormat.GetArbitraryAOISupported(out bool arbitrary));
            Assert.True(arbitrary);
            Assert.Equal(Status.InvalidParameter, cam.Size.ImageFormat.Set(99));
        }

        /// <summary>
        /// Builds one multi-AOI entry marked SetByteUser; the read-back adds Valid to that flag.
        /// </summary>
        private static MultiAoiDescriptor Aoi(int x, int y, int w, int h) =>
            new MultiAoiDescriptor { Position = new Point<int>(x, y), Size = new Size<int>(w, h), Status = MultiAoiStatus.SetByteUser };

        [Fact]
        public void MultiAoi()
        {
            cam.Size.AOI.Multi.GetMaximumNumber(out int max);
            cam.Size.AOI.Multi.GetMinimumSize(out Size<int> min);
            Assert.Equal(8, max);
            Assert.Equal(new[] { 16, 4 }, new[] { min.Width, min.Height });
            Assert.Equal(Status.Success, cam.Size.AOI.Multi.Set(new[] { Aoi(0, 0, 64, 32), Aoi(128, 64, 64, 32) }));
            Assert.Equal(Status.Success, cam.Size.AOI.Multi.Get(out MultiAoiDescriptor[] got));
            Assert.Equal(new[] { 0, 128 }, got.Select(d => d.Position.X));
            Assert.All(got, d => Assert.Equal(MultiAoiStatus.SetByteUser | MultiAoiStatus.Valid, d.Status));
            cam.Size.AOI.Multi.GetEnable(out bool enabled);
            Assert.True(enabled);
            // The default list starts with one AOI that covers the whole 1280×1024 sensor.
            Assert.Equal(Status.Success, cam.Size.AOI.Multi.GetDefault(out MultiAoiDescriptor[] def));
            Assert.Equal(new[] { 1280, 1024 }, new[] { def[0].Size.Width, def[0].Size.Height });

            // The second rectangle starts at (32, 16), inside the first one, and Verify refuses
            // the pair.
            Assert.Equal(Status.InvalidParameter, cam.Size.AOI.Multi.Verify(new[] { Aoi(0, 0, 64, 32), Aoi(32, 16, 64, 32) }));
            // 1270 + 64 = 1334 runs past 1280; after the refusal the two earlier AOIs are still
            // set, as the next check shows.
            Assert.Equal(Status.InvalidParameter, cam.Size.AOI.Multi.Set(new[] { Aoi(1270, 0, 64, 32) }));
            cam.Size.AOI.Multi.Get(out got);
            Assert.Equal(2, got.Length);
            Assert.Equal(Status.Success, cam.Size.AOI.Multi.Disable());
            cam.Size.AOI.Multi.GetEnable(out enabled);
            Assert.False(enabled);
        }

        [Fact]
        public void MultiAoiAxes()
        {
            cam.Size.AOI.Multi.GetSupported(out AOIMultiMode mode);
            Assert.Equal(AOIMultiMode.MultiModeAxes_X_Y, mode);
            cam.Size.AOI.Set(0, 0, 320, 256);
            // The eight values are four (x, y) pairs, which place the 320×256 AOI at (0,0),
            // (640,0), (0,512) and (640,512); that gives the four entries read back below.
            var axes = new uint[] { 0, 0, 640, 0, 0, 512, 640, 512 };
            Assert.Equal(Status.Success, cam.Size.AOI.Multi.SetAxes(axes));
            Assert.Equal(Status.Success, cam.Size.AOI.Multi.GetAxes(out uint[] back));
            Assert.Equal(axes, back);
            cam.Size.AOI.Multi.Get(out MultiAoiDescriptor[] got);
            Assert.Equal(4, got.Length);
            Assert.Equal(new[] { 640, 512 }, new[] { got[3].Position.X, got[3].Position.Y });
            // With the 320-wide AOI, an X of 1000 would reach 1320, past the sensor width.
            Assert.Equal(Status.InvalidParameter, cam.Size.AOI.Multi.SetAxes(new uint[] { 0, 0, 1000, 0, 0, 0, 0, 0 }));
        }

        [Fact]
        public void AoiSequenceMovesTheAoiFrameByFrame()
        {
            // Indices 2 to 4 can be configured; AOI 1 is the plain AOI set just below.
            cam.Size.AOI.Sequences.GetSupported(out AOISequenceMode supported);
            Assert.Equal(AOISequenceMode.IndexAoi_2 | AOISequenceMode.IndexAoi_3 | AOISequenceMode.IndexAoi_4, supported);
            cam.Size.AOI.Set(0, 0, 64, 16);
            var p = new AoiSequenceParameter { Position = new Point<int>(100, 50), NumberOfCycleRepetitions = 1, Exposure = 5.0 };
            Assert.Equal(Status.Success, cam.Size.AOI.Sequences.SetParams(AOISequenceMode.IndexAoi_2, p));
            Assert.Equal(Status.Success, cam.Size.AOI.Sequences.GetParams(AOISequenceMode.IndexAoi_2, out AoiSequenceParameter back));
            Assert.Equal(new[] { 100, 50, 1 }, new[] { back.Position.X, back.Position.Y, back.NumberOfCycleRepetitions });
            Assert.Equal(5.0, back.Exposure);
            Assert.Equal(Status.Success, cam.Size.AOI.Sequences.SetEnable(AOISequenceMode.IndexAoi_2));
            cam.Size.AOI.Sequences.GetEnable(out AOISequenceMode enabled);
            Assert.Equal(AOISequenceMode.IndexAoi_2, enabled);

            // With index 2 enabled, consecutive frames alternate: the first comes from AOI 1 and
            // the next from AOI 2.
            byte[] a = MonoFrame(out ulong n1);
            byte[] b = MonoFrame(out ulong n2);
            Assert.Equal((int)n1 % 128, a[0]);                 // AOI 1 at (0, 0)
            Assert.Equal((100 + 50 + (int)n2) % 128, b[0]);    // AOI 2 at (100, 50)

            // 1250 + 64 = 1314 runs past 1280, so index 3 refuses this position.
            p.Position = new Point<int>(1250, 0);
            Assert.Equal(Status.InvalidParameter, cam.Size.AOI.Sequences.SetParams(AOISequenceMode.IndexAoi_3, p));
            With(2, mono => Assert.Equal(Status.NOT_SUPPORTED, mono.Size.AOI.Sequences.SetEnable(AOISequenceMode.IndexAoi_2)));
        }

        [Fact]
        public void TestImagesReplaceTheScene()
        {
            Assert.True(cam.TestImage.IsSupported(TestImageMode.VariableGrey));
            Assert.Equal(Status.Success, cam.TestImage.GetRange(TestImageMode.VariableGrey, out int min, out int max));
            Assert.Equal(new[] { 0, 255 }, new[] { min, max });
            Assert.Equal(Status.Success, cam.TestImage.Set(TestImageMode.VariableGrey, 77));
            cam.Size.AOI.Set(0, 0, 64, 16);
            // VariableGrey fills every pixel with the value given to Set, replacing the scene.
            Assert.All(MonoFrame(out _), v => Assert.Equal(77, v));

            Assert.Equal(Status.Success, cam.TestImage.Set(TestImageMode.HorizontalGreyscale, 0));
            cam.Size.AOI.Set(1216, 0, 64, 16);
            byte[] px = MonoFrame(out _);
            // The horizontal greyscale depends only on the sensor column: round(255 × X / 1279).
            // Column 1279 gives 255, and column 1216 gives 242.44, which rounds to 242.
            Assert.Equal(Math.Round(255.0 * 1279 / 1279), px[63]);
            Assert.Equal(Math.Round(255.0 * 1216 / 1279), px[0]);

            // 300 is above the 0–255 range reported by GetRange.
            Assert.Equal(Status.InvalidParameter, cam.TestImage.Set(TestImageMode.VariableGrey, 300));
            // WedgeGray is absent on cam, while the mono camera lacks ColorBars_1.
            Assert.Equal(Status.NOT_SUPPORTED, cam.TestImage.Set(TestImageMode.WedgeGray, 0));
            With(2, mono => Assert.False(mono.TestImage.IsSupported(TestImageMode.ColorBars_1)));
        }
    }
}
