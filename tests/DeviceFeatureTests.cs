/*
 * Drives the device-feature and HDR wrappers of uEye.Camera on two cameras in the same test: cam,
 * inherited from CameraTest, and mono, opened here on ID 2. Most tests follow one pattern. They
 * Set a value, read it back with Get, and compare in one tuple. They then send a value outside the
 * reported range and expect InvalidParameter, and call the same feature on the other camera to get
 * NOT_SUPPORTED or a refusal. F and M pick which camera's feature tree a call goes to. Two tests
 * capture frames: one watches the temperature climb, the other checks the HDR curve in the pixels.
 */
#pragma warning disable CS0618 // DeviceParameter is marked obsolete in src/ but is the documented wait argument
using System;
using System.Linq;
using uEye.Defines;
using uEye.Types;
using Xunit;

namespace uEye.Tests
{
    // Device features and HDR through uEye.Camera against the stand-in (stubs/feat_device.c,
    // stubs/feat_hdr_face.c). Camera 1 (colour USB) and camera 2 (mono Ethernet) offer different
    // features (dev_descs[] there); a feature the camera lacks answers NotSupported.
    public class DeviceFeatureTests : CameraTest
    {
        /// <summary>
        /// Second camera used next to cam; it is opened in the constructor and exited in Dispose,
        /// so every test can compare both cameras.
        /// </summary>
        private readonly Camera mono = new Camera();

        public DeviceFeatureTests()
        {
            // If this assertion throws, the constructor fails and xUnit never calls Dispose, so
            // cam is exited by hand first to avoid leaving it open.
            Status opened = mono.Init(2);
            if (opened != Status.Success) cam.Exit();
            Assert.Equal(Status.Success, opened);
        }

        public override void Dispose()
        {
            // Both cameras are released: the base class cleanup runs first, then mono.
            base.Dispose();
            mono.Exit();
        }

        /// <summary>
        /// F reaches cam's feature tree and M reaches mono's; both are expression-bodied, so each
        /// access reads Device.Feature again.
        /// </summary>
        private DeviceFeature F => cam.Device.Feature;
        private DeviceFeature M => mono.Device.Feature;

        [Fact]
        public void ShutterModeFollowsTheCapabilities()
        {
            F.ShutterMode.GetSupported(out Shuttermode supported);
            // The supported value is a flag mask, so all three modes must be ORed together to
            // match.
            Assert.Equal(Shuttermode.Rolling | Shuttermode.Global | Shuttermode.RollingGlobalStart, supported);
            Assert.Equal(Status.Success, F.ShutterMode.Set(Shuttermode.Rolling));
            F.ShutterMode.Get(out Shuttermode mode);
            Assert.Equal(Shuttermode.Rolling, mode);
            // Mono answers InvalidParameter here, not NOT_SUPPORTED, so the call is accepted but
            // the Rolling value is refused.
            Assert.Equal(Status.InvalidParameter, M.ShutterMode.Set(Shuttermode.Rolling));
        }

        [Fact]
        public void LinescanAndXsHsModes()
        {
            Assert.Equal(Status.Success, M.Linescan.Set(LinescanMode.Fast));
            Assert.Equal(Status.Success, M.Linescan.SetNumber(240));
            M.Linescan.Get(out LinescanMode mode);
            M.Linescan.GetNumber(out uint row);
            // Mode and row are compared as one tuple so a failure shows both values at once.
            Assert.Equal((LinescanMode.Fast, 240u), (mode, row));
            // 240 is accepted and 480 is refused, so mono's row number has an upper limit
            // somewhere between the two.
            Assert.Equal(Status.InvalidParameter, M.Linescan.SetNumber(480));
            // Linescan exists only on mono, while XS/HS mode is checked on cam, which shows the
            // two cameras have different feature sets.
            Assert.Equal(Status.NOT_SUPPORTED, F.Linescan.Set(LinescanMode.Fast));
            Assert.True(F.XSHSMode.IsSupported(XSMode.Hs));
            Assert.Equal(Status.Success, F.XSHSMode.Set(XSMode.Hs));
            F.XSHSMode.Get(out XSMode xs);
            Assert.Equal(XSMode.Hs, xs);
        }

        [Fact]
        public void LogModeWithManualValueAndGain()
        {
            Assert.Equal(Status.Success, F.Log.Set(LogMode.Manual));
            F.Log.ManualValue.GetRange(out uint vmin, out uint vmax, out uint vinc);
            // Range is 0 to 30 in steps of 1; 25 lies inside it and 31 is one past the maximum,
            // which the check below relies on.
            Assert.Equal((0u, 30u, 1u), (vmin, vmax, vinc));
            Assert.Equal(Status.Success, F.Log.ManualValue.Set(25));
            Assert.Equal(Status.Success, F.Log.ManualGain.Set(3));
            F.Log.Get(out LogMode mode);
            F.Log.ManualValue.Get(out uint value);
            F.Log.ManualGain.Get(out uint gain);
            Assert.Equal((LogMode.Manual, 25u, 3u), (mode, value, gain));
            Assert.Equal(Status.InvalidParameter, F.Log.ManualValue.Set(31));
            // Log mode exists only on cam; mono reports it as absent.
            Assert.Equal(Status.NOT_SUPPORTED, M.Log.Set(LogMode.Manual));
        }

        [Fact]
        public void VerticalAoiMerge()
        {
            // m is mono's vertical AOI merge, used for the mode, both positions and the height.
            var m = M.AoiMerge.Vertical;
            m.GetSupported(out VerticalAoiMergeLineTriggerMode lines);
            Assert.Equal(VerticalAoiMergeLineTriggerMode.Freerun | VerticalAoiMergeLineTriggerMode.Software | VerticalAoiMergeLineTriggerMode.Gpio, lines);
            Assert.Equal(Status.Success, m.Set(VerticalAoiMergeMode.Software));
            Assert.Equal(Status.Success, m.Position.Set(100));
            Assert.Equal(Status.Success, m.AdditionalPosition.Set(300));
            // Allowed heights are the even values 2 to 16; 8 is in the list, while 5 is not and is
            // refused below.
            Assert.Equal(Status.Success, m.Height.GetList(out uint[] heights));
            Assert.Equal(new uint[] { 2, 4, 6, 8, 10, 12, 14, 16 }, heights);
            Assert.Equal(Status.Success, m.Height.Set(8));
            m.Get(out VerticalAoiMergeMode mode);
            m.Position.Get(out uint pos);
            m.AdditionalPosition.Get(out uint add);
            m.Height.Get(out uint height);
            Assert.Equal((VerticalAoiMergeMode.Software, 100u, 300u, 8u), (mode, pos, add, height));
            // Only the maximum of the position range is kept; the two discards drop the minimum
            // and the increment.
            m.Position.GetRange(out uint _, out uint pmax, out uint _);
            Assert.Equal(479u, pmax);
            Assert.Equal(Status.InvalidParameter, m.Height.Set(5));
            Assert.Equal(Status.NOT_SUPPORTED, F.AoiMerge.Vertical.Set(VerticalAoiMergeMode.Freerun));
        }

        [Fact]
        public void FpnCorrectionAndDataLoading()
        {
            Assert.Equal(Status.Success, M.FpnCorrection.Set(FPNCorrectionMode.Hardware));
            Assert.Equal(Status.Success, M.FpnCorrection.DataLoading.Set(FPNCorrectionDataLoadingMode.On));
            M.FpnCorrection.Get(out FPNCorrectionMode mode);
            M.FpnCorrection.DataLoading.Get(out FPNCorrectionDataLoadingMode loading);
            // Calibrated reads true straight after hardware correction and data loading are
            // switched on.
            M.FpnCorrection.GetCalibrated(out bool calibrated);
            Assert.True(calibrated);
            Assert.Equal((FPNCorrectionMode.Hardware, FPNCorrectionDataLoadingMode.On), (mode, loading));
            // FPN correction exists only on mono.
            Assert.Equal(Status.NOT_SUPPORTED, F.FpnCorrection.Set(FPNCorrectionMode.Hardware));
        }

        [Fact]
        public void SensorSourceGainBlackReferenceAndBitDepth()
        {
            // The range is signed from -6 to 6, so -4 is accepted and 7 is refused below.
            F.SensorSourceGain.GetRange(out int gmin, out int gmax, out int _);
            Assert.Equal((-6, 6), (gmin, gmax));
            Assert.Equal(Status.Success, F.SensorSourceGain.Set(-4));
            Assert.Equal(Status.Success, F.BlackReference.Set(BlackReferenceMode.RowsTop));
            Assert.Equal(Status.Success, F.SensorBitDepth.Set(SensorBitDepth.Bit10));
            F.SensorSourceGain.Get(out int gain);
            F.BlackReference.Get(out BlackReferenceMode black);
            F.SensorBitDepth.Get(out SensorBitDepth depth);
            Assert.Equal((-4, BlackReferenceMode.RowsTop, SensorBitDepth.Bit10), (gain, black, depth));
            Assert.Equal(Status.InvalidParameter, F.SensorSourceGain.Set(7));
            // Mono takes black-reference calls but refuses ColumnsLeft with InvalidParameter,
            // whereas it lacks sensor bit depth entirely and answers NOT_SUPPORTED.
            Assert.Equal(Status.InvalidParameter, M.BlackReference.Set(BlackReferenceMode.ColumnsLeft));
            Assert.Equal(Status.NOT_SUPPORTED, M.SensorBitDepth.Set(SensorBitDepth.Bit8));
        }

        [Fact]
        public void JpegNoiseReductionImageEffectAndWideDynamicRange()
        {
            // JPEG compression runs from 1 to 9; 7 is accepted and 10 is refused below.
            F.JpegCompression.GetRange(out uint jmin, out uint jmax, out uint _);
            Assert.Equal((1u, 9u), (jmin, jmax));
            Assert.Equal(Status.Success, F.JpegCompression.Set(7));
            Assert.Equal(Status.Success, F.NoiseReduction.Set(NoiseReductionMode.Adaptive));
            Assert.Equal(Status.Success, F.ImageEffect.Set(ImageEffectMode.Negative));
            // Wide dynamic range is switched on mono, because cam answers NOT_SUPPORTED for it.
            Assert.Equal(Status.Success, M.WideDynamicRange.SetEnable(true));
            F.JpegCompression.Get(out uint jpeg);
            F.NoiseReduction.Get(out NoiseReductionMode noise);
            F.ImageEffect.Get(out ImageEffectMode effect);
            M.WideDynamicRange.GetEnable(out bool wdr);
            Assert.Equal((7u, NoiseReductionMode.Adaptive, ImageEffectMode.Negative, true), (jpeg, noise, effect, wdr));
            Assert.Equal(Status.InvalidParameter, F.JpegCompression.Set(10));
            Assert.Equal(Status.NOT_SUPPORTED, F.WideDynamicRange.SetEnable(true));
        }

        [Fact]
        public void TimestampConfiguration()
        {
            Assert.Equal(Status.Success, F.Timestamp.Set(TimestampMode.Once, Defines.IO.Pin.Gpio1, Defines.IO.Edge.Rising));
            F.Timestamp.Get(out TimestampMode mode, out Defines.IO.Pin pin, out Defines.IO.Edge edge);
            Assert.Equal((TimestampMode.Once, Defines.IO.Pin.Gpio1, Defines.IO.Edge.Rising), (mode, pin, edge));
            // Pin value 9 is cast from an integer that names no defined pin, and Set refuses it.
            Assert.Equal(Status.InvalidParameter, F.Timestamp.Set(TimestampMode.Once, (Defines.IO.Pin)9, Defines.IO.Edge.Rising));
        }

        [Fact]
        public void MultiIntegrationCycles()
        {
            // The scope allows 1 to 8 integration cycles, so the two cycles below fit.
            Assert.Equal(Status.Success, M.MultiIntegration.GetScope(out MultiIntegrationScope scope));
            Assert.Equal((1u, 8u), (scope.NumberOfCycles.Minimum, scope.NumberOfCycles.Maximum));
            Assert.Equal(Status.Success, M.MultiIntegration.SetMode(MultiIntegrationMode.Software));
            var cycles = new[] { new MultiIntegrationCycles { Integration_ms = 2.5, Pause_ms = 1.0 },
                                 new MultiIntegrationCycles { Integration_ms = 4.0, Pause_ms = 0.5 } };
            Assert.Equal(Status.Success, M.MultiIntegration.SetParams(cycles));
            M.MultiIntegration.GetMode(out MultiIntegrationMode mode);
            Assert.Equal(Status.Success, M.MultiIntegration.GetParams(out MultiIntegrationCycles[] back));
            Assert.Equal(MultiIntegrationMode.Software, mode);
            // Read-back cycles are compared as (integration, pause) pairs, in the order they were
            // set.
            Assert.Equal(new[] { (2.5, 1.0), (4.0, 0.5) }, back.Select(c => (c.Integration_ms, c.Pause_ms)));
            // Only the local array is changed; 150 ms integration in the second cycle makes the
            // whole SetParams call fail.
            cycles[1].Integration_ms = 150;
            Assert.Equal(Status.InvalidParameter, M.MultiIntegration.SetParams(cycles));
        }

        [Fact]
        public void MultiIntegrationScopeHasTheTriggerMinimums()
        {
            Assert.Equal(Status.Success, M.MultiIntegration.GetScope(out MultiIntegrationScope scope));
            // Minimum trigger cycle and duration come from the same GetScope call, in
            // milliseconds.
            Assert.Equal((1.0, 0.1), (scope.MinTriggerCycle_ms, scope.MinTriggerDuration_ms));
        }

        [Fact]
        public void TemperatureRisesWithWork()
        {
            Assert.Equal(Status.Success, F.Temperature.Get(out double before));
            // Image memory is allocated before the three Freeze calls below.
            Assert.Equal(Status.Success, cam.Memory.Allocate(out int _, true));
            for (int i = 0; i < 3; i++) Assert.Equal(Status.Success, cam.Acquisition.Freeze(DeviceParameter.Wait));
            F.Temperature.Get(out double after);
            // Three frames raise the reading by 0.03 in total, 0.01 per frame, compared to 6
            // decimal places.
            Assert.Equal(0.03, after - before, 6);
            F.Temperature.GetNumerical(out int numerical);
            // The numerical reading counts sixteenths of a degree above 40.0; for example, after =
            // 45.03 gives 5.03 × 16 = 80.48, which rounds to 80.
            Assert.Equal((int)Math.Round((after - 40.0) * 16), numerical);
            Assert.Equal(Status.Success, F.Temperature.Status.Get(out TemperatureStatus status));
            Assert.Equal(TemperatureStatus.Normal, status);
        }

        [Fact]
        public void SwitchesWithoutValues()
        {
            Assert.Equal(Status.Success, F.RepeatedStartCoditionI2C.SetEnable(true));
            F.RepeatedStartCoditionI2C.GetEnable(out bool rsc);
            Assert.Equal(Status.Success, F.AlternativeTriggerMode.Set(AlternativeTriggerMode.On));
            F.AlternativeTriggerMode.Get(out AlternativeTriggerMode alt);
            M.MemoryMode.Get(out MemoryMode memory);
            M.ExternalInterface.Get(out ExternalInterfaceType ext);
            F.EndOfExposure.GetSupported(out bool eoe);
            // All five readings go into one tuple; the ExternalInterface value comes from mono,
            // because cam answers NOT_SUPPORTED for it below.
            Assert.Equal((true, AlternativeTriggerMode.On, MemoryMode.Off, ExternalInterfaceType.I2C, true), (rsc, alt, memory, ext, eoe));
            // Memory mode On is offered by mono but not by cam.
            Assert.True(M.MemoryMode.IsSupported(MemoryMode.On));
            Assert.False(F.MemoryMode.IsSupported(MemoryMode.On));
            Assert.Equal(Status.NOT_SUPPORTED, F.ExternalInterface.Get(out ExternalInterfaceType _));
        }

        [Fact]
        public void HdrKneepointsReadBack()
        {
            // HDR is present only on mono, so every kneepoint call below goes to mono.
            Assert.True(mono.Hdr.Supported);
            Assert.False(cam.Hdr.Supported);
            Assert.Equal(Status.Success, mono.Hdr.SetEnable(true));
            // Three points rising in both X and Y; the refused list below has X falling from 70 to
            // 30.
            var points = new[] { new Point<double>(30, 60), new Point<double>(70, 85), new Point<double>(90, 95) };
            Assert.Equal(Status.Success, mono.Hdr.Kneepoints.Set(points));
            Assert.Equal(Status.Success, mono.Hdr.Kneepoints.Get(out Point<double>[] back));
            Assert.Equal(points.Select(p => (p.X, p.Y)), back.Select(p => (p.X, p.Y)));
            Assert.Equal(Status.Success, mono.Hdr.Kneepoints.GetInfo(out KneePointInformation info));
            // 10 kneepoints are supported and 3 are used, matching the three just set; X runs up
            // to 100.
            Assert.Equal((10, 3, 100.0), (info.NumberOfSupportedKneepoints, info.NumberOfUsedKneepoints, info.RangeValueX.Maximum));
            // The first default kneepoint is (50, 70), which differs from what was set.
            Assert.Equal((50.0, 70.0), (info.DefaultKneePointList[0].X, info.DefaultKneePointList[0].Y));
            Assert.Equal(Status.InvalidParameter, mono.Hdr.Kneepoints.Set(new[] { new Point<double>(70, 60), new Point<double>(30, 85) }));
            Assert.Equal(Status.NOT_SUPPORTED, cam.Hdr.SetEnable(true));
        }

        [Fact]
        public void HdrBendsTheImageAtTheKneepoints()
        {
            // id is kept to read the frame's info and copy its pixels after the Freeze.
            Assert.Equal(Status.Success, mono.Memory.Allocate(out int id, true));
            // One kneepoint (20, 40) gives a curve of two straight segments, from (0,0) to (20,40)
            // and from (20,40) to (100,100).
            Assert.Equal(Status.Success, mono.Hdr.Kneepoints.Set(new[] { new Point<double>(20, 40) }));
            Assert.Equal(Status.Success, mono.Hdr.SetEnable(true));
            Assert.Equal(Status.Success, mono.Acquisition.Freeze(DeviceParameter.Wait));
            mono.Information.GetImageInfo(id, out ImageInfo info);
            mono.Memory.CopyToArray(id, out byte[] px);
            // scene value (x + n) mod 128 in per cent of full scale, through (0,0)-(20,40)-(100,100)
            Assert.All(Enumerable.Range(0, 200), x =>
            {
                // The sum of column and frame number is converted to double, taken mod 128, then
                // scaled to per cent of 255; for example, x=10 and frame 5 give 15/255×100 ≈ 5.88.
                double v = (double)((ulong)x + info.FrameNumber) % 128 / 255.0 * 100.0;
                // Below 20 the slope is 2; above it the slope is 60/80 = 0.75. So 5.88 maps to
                // 11.76, and 40 maps to 40 + 20×0.75 = 55.
                double y = v <= 20 ? v * 2 : 40 + (v - 20) * 60 / 80;
                // Multiplying by 2.55 turns per cent back into a 0–255 byte; 11.76 becomes about
                // 30.0. The ±1 band absorbs rounding to whole bytes.
                Assert.InRange(px[x], y * 2.55 - 1, y * 2.55 + 1);
            });
        }
    }
}
