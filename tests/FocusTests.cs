/*
 * Tests lens focus, digital zoom, image sharpness measurement and face detection on simulated
 * camera 1, and checks that camera 2 refuses focus, zoom and face detection. RunAutoFocus is the
 * common path for an auto-focus run: it subscribes to the focus callback, triggers, and waits up
 * to 5 s for the position and sharpness it reports. Most tests set a value, read it back, then
 * check that an out-of-range value is refused and leaves the earlier setting alone. The face tests
 * allocate an active buffer and freeze a frame before asking for results, because detection works
 * on captured frames.
 */
#pragma warning disable CS0618 // DeviceParameter is marked obsolete in src/ but is the documented wait argument
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using uEye.Defines;
using uEye.Types;
using Xunit;

namespace uEye.Tests
{
    // Focus, zoom, sharpness measure and face detection through uEye.Camera against the stand-in
    // (stubs/feat_focus.c, stubs/feat_hdr_face.c). Camera 1 has a motor-focus lens (manual range
    // 0..1023, the scene is sharpest at 612), a 1x..4x digital zoom in steps of 0.5 and three faces
    // in its scene; camera 2 has a fixed lens and no face detection.
    public class FocusTests : CameraTest
    {
        /// <summary>
        /// The callback assigns the result before setting the event. So once Wait succeeds, the
        /// returned pair is the one the callback reported. The nullable type only covers the
        /// initial unset value.
        /// </summary>
        private (uint focus, int sharpness)? RunAutoFocus()
        {
            (uint, int)? result = null;
            var done = new ManualResetEventSlim();
            cam.Focus.Callback.FocusCallbackEvent += (f, s) => { result = (f, s); done.Set(); };
            Assert.Equal(Status.Success, cam.Focus.Trigger());
            Assert.True(done.Wait(5000));
            return result;
        }

        [Fact]
        public void ManualFocusReadsBackWithinItsRange()
        {
            Assert.Equal(Status.Success, cam.Focus.Manual.GetRange(out uint min, out uint max, out uint inc));
            // The manual range is 0..1023 in steps of 1, as the scene description in the class
            // comment states.
            Assert.Equal((0u, 1023u, 1u), (min, max, inc));
            Assert.Equal(Status.Success, cam.Focus.Manual.Set(700));
            cam.Focus.Manual.Get(out uint value);
            Assert.Equal(700u, value);
            // At position 700 the simulated lens reports the Macro distance class.
            cam.Focus.Auto.GetObjectDistance(out FocusDistance distance);
            Assert.Equal(FocusDistance.Macro, distance);
            // 2000 lies beyond the maximum of 1023. The refusal must leave the position at 700.
            Assert.Equal(Status.InvalidParameter, cam.Focus.Manual.Set(2000));
            cam.Focus.Manual.Get(out value);
            Assert.Equal(700u, value);
        }

        [Fact]
        public void AutoFocusFindsTheSharpestPositionAndCallsBack()
        {
            var finished = new ManualResetEventSlim();
            cam.EventAutoFocusFinished += (s, e) => finished.Set();
            // Auto focus is expected to stop at 612, the sharpest position, and report a sharpness
            // of 1000. The separate finished event must also fire.
            Assert.Equal((612u, 1000), RunAutoFocus());
            Assert.True(finished.Wait(5000));
            cam.Focus.Manual.Get(out uint value);
            cam.Focus.Auto.GetStatus(out FocusStatus status);
            Assert.Equal((612u, FocusStatus.Focused), (value, status));
        }

        [Fact]
        public void AutoFocusStaysWithinTheLimit()
        {
            cam.Focus.Limit.GetDefault(out int dmin, out int dmax);
            Assert.Equal((0, 1023), (dmin, dmax));
            Assert.Equal(Status.Success, cam.Focus.Limit.Set(100, 500));
            cam.Focus.Limit.Get(out int lmin, out int lmax);
            Assert.Equal((100, 500), (lmin, lmax));
            // The limit 100..500 excludes the peak at 612, so the search ends at the upper bound
            // of 500, the nearest allowed position.
            Assert.Equal(500u, RunAutoFocus()?.focus);
            // 1100 exceeds the default maximum of 1023, so the limit is refused.
            Assert.Equal(Status.InvalidParameter, cam.Focus.Limit.Set(600, 1100));
        }

        [Fact]
        public void StoppedAutoFocusIsCancelledWithoutCallback()
        {
            bool called = false;
            cam.Focus.Callback.FocusCallbackEvent += (f, s) => called = true;
            // Setting a 50 ms lens response time first means the run is still under way when the
            // status is read right after Trigger.
            Assert.Equal(Status.Success, cam.Focus.LensResponseTime.Set(50));
            Assert.Equal(Status.Success, cam.Focus.Trigger());
            cam.Focus.Auto.GetStatus(out FocusStatus running);
            Assert.Equal(Status.Success, cam.Focus.StopTrigger());
            // 800 ms gives a late callback time to arrive. The test expects none after
            // StopTrigger, and a Cancel status.
            Thread.Sleep(800);
            cam.Focus.Auto.GetStatus(out FocusStatus stopped);
            Assert.Equal((FocusStatus.Focusing, FocusStatus.Cancel, false), (running, stopped, called));
        }

        [Fact]
        public void FocusSettingsReadBack()
        {
            var f = cam.Focus;
            Assert.Equal(Status.Success, f.Auto.SetEnable(true));
            f.Auto.GetEnable(out bool on);
            Assert.True(on);
            Assert.Equal(Status.Success, f.Zone.SetAOI(new Rectangle(64, 32, 256, 128)));
            f.Zone.GetAOI(out Rectangle zone);
            Assert.Equal(new Rectangle(64, 32, 256, 128), zone);
            // Choosing a preset replaces the zone AOI set just before, so the read-back shows the
            // preset's rectangle.
            Assert.Equal(Status.Success, f.Zone.Preset.Set(Defines.FocusZonePreset.BottomRight));
            f.Zone.GetAOI(out zone);
            Assert.Equal(new Rectangle(848, 680, 424, 336), zone);
            f.Zone.GetCount(out int count);
            // One weight per zone (0, 10, 20, ...), sized from the reported zone count so the
            // array length matches.
            int[] weights = Enumerable.Range(0, count).Select(i => i * 10).ToArray();
            Assert.Equal(Status.Success, f.Zone.SetWeight(weights));
            f.Zone.GetWeight(out int[] back);
            Assert.Equal(weights, back);
            Assert.Equal(Status.Success, f.Aoi.Set(0, new Rectangle(40, 40, 200, 100), AutoFocusAoiWeight.Middle));
            Assert.Equal(Status.Success, f.Aoi.Set(1, new Rectangle(300, 200, 100, 80), AutoFocusAoiWeight.Middle));
            Assert.Equal(Status.Success, f.Aoi.Get(0, out Rectangle aoiRect, out AutoFocusAoiWeight aoiWeight));
            Assert.Equal((new Rectangle(40, 40, 200, 100), AutoFocusAoiWeight.Middle), (aoiRect, aoiWeight));
            Assert.Equal(Status.Success, f.Aoi.Get(1, out aoiRect, out _));
            Assert.Equal(new Rectangle(300, 200, 100, 80), aoiRect);
            // Index 5 is refused for the focus AOI, while indices 0 and 1 are accepted above.
            Assert.Equal(Status.InvalidParameter, f.Aoi.Set(5, new Rectangle(40, 40, 200, 100), AutoFocusAoiWeight.Middle));
            Assert.Equal(Status.Success, f.Aoi.SetPreset(AutoFocusAoiPreset.Center));
            f.Aoi.Get(0, out aoiRect, out aoiWeight);
            Assert.Equal(new Rectangle(424, 336, 424, 336), aoiRect);   // the centre zone of the 3 x 3 grid
            Assert.Equal(Status.Success, f.SharpnessAlgorithm.Set(AutoFocusSharpnessAlgorithm.MeanScore));
            Assert.Equal(Status.Success, f.PeakSearchAlgorithm.Set(AutoFocusPeakSearchAlgorithm.FullScan));
            Assert.Equal(Status.Success, f.LensResponseTime.Set(300));
            Assert.Equal(Status.Success, f.Hysteresis.Set(7));
            f.SharpnessAlgorithm.Get(out AutoFocusSharpnessAlgorithm sharp);
            f.PeakSearchAlgorithm.Get(out AutoFocusPeakSearchAlgorithm peak);
            f.LensResponseTime.Get(out ushort time);
            f.Hysteresis.Get(out byte hyst);
            Assert.Equal((AutoFocusSharpnessAlgorithm.MeanScore, AutoFocusPeakSearchAlgorithm.FullScan, (ushort)300, (byte)7),
                (sharp, peak, time, hyst));
            // The sharpness algorithm takes a single value, so two flags combined are rejected.
            Assert.Equal(Status.InvalidParameter, f.SharpnessAlgorithm.Set(AutoFocusSharpnessAlgorithm.Tenengrad | AutoFocusSharpnessAlgorithm.MeanScore));
            // x 1200 plus width 256 reaches 1456, beyond the 1280-pixel sensor.
            Assert.Equal(Status.InvalidParameter, f.Zone.SetAOI(new Rectangle(1200, 0, 256, 128)));
        }

        [Fact]
        public void ZoomReadsBackOnItsSteps()
        {
            Assert.True(cam.Zoom.Supported);
            Assert.Equal(Status.Success, cam.Zoom.GetList(out double[] list));
            // Zoom runs from 1x to 4x in steps of 0.5, seven values in all.
            Assert.Equal(new[] { 1.0, 1.5, 2.0, 2.5, 3.0, 3.5, 4.0 }, list);
            cam.Zoom.GetDefault(out double def);
            Assert.Equal(1.0, def);
            Assert.Equal(Status.Success, cam.Zoom.Set(2.5));
            cam.Zoom.Get(out double zoom);
            Assert.Equal(2.5, zoom);
            // 2.2 falls between steps and 5.0 is above the 4x maximum, so both are refused.
            Assert.Equal(Status.InvalidParameter, cam.Zoom.Set(2.2));
            Assert.Equal(Status.InvalidParameter, cam.Zoom.Set(5.0));
        }

        [Fact]
        public void SharpnessIsMeasuredFromTheImage()
        {
            int id = Frame(ColorMode.Mono8, out _);
            var rect = new Rectangle(10, 20, 30, 16);
            // Sharpness is measured in AOI slot 1, and the same slot is used for Inquire below.
            Assert.Equal(Status.Success, cam.Image.Measure.SetAOI(1, rect));
            Assert.Equal(Status.Success, cam.Image.Measure.SetSharpnessCalculationAlgorithm(MeasureSharpnessCalculationAlgorithm.HistogramVariance));
            Assert.Equal(Status.Success, cam.Image.Measure.Inquire(1, id, out Rectangle back, out float sharp));
            Assert.Equal(rect, back);
            // variance of the grey values in the rectangle of the Mono8 frame (in BGR8 the scene's
            // channels sum to a constant, so its grey is flat and any result near 0 would pass)
            cam.Memory.Inquire(id, out int w, out int h, out int bpp, out int pitch);
            // The test recomputes the grey variance itself, using the pitch as the row stride.
            // This shows the sharpness value is the histogram variance of exactly that rectangle.
            cam.Memory.CopyToArray(id, out byte[] px);
            var grey = from y in Enumerable.Range(rect.Y, rect.Height)
                       from x in Enumerable.Range(rect.X, rect.Width)
                       select (double)px[y * pitch + x];
            double mean = grey.Average();
            // The variance is computed as the mean of squares minus the square of the mean.
            double variance = grey.Select(v => v * v).Average() - mean * mean;
            // Requiring variance above 10 makes sure the rectangle is not flat, so a measurement
            // that stays near 0 cannot pass.
            Assert.True(variance > 10);
            // The measured float must match the variance to 2 decimal places.
            Assert.Equal(variance, sharp, 2);
            // The overload without a buffer ID returns the value from the last measured frame,
            // which must equal the one just read.
            Assert.Equal(Status.Success, cam.Image.Measure.Inquire(1, out back, out float live));
            Assert.Equal(sharp, live);
            // Slot 7 is refused, so the slot index has an upper bound below 7.
            Assert.Equal(Status.InvalidParameter, cam.Image.Measure.SetAOI(7, rect));
        }

        [Fact]
        public void FaceDetectionListsTheFacesOfTheScene()
        {
            var fd = cam.FaceDetection;
            fd.GetSupported(out FaceDetectionMode caps);
            // GetSupported returns flags, so only the Supported bit is checked.
            Assert.Equal(FaceDetectionMode.Supported, caps & FaceDetectionMode.Supported);
            Assert.Equal(Status.Success, fd.SetEnable(true));
            Assert.Equal(Status.Success, fd.SetSearchAngle(45));
            Assert.Equal(Status.Success, fd.SetSearchAngleEnable(true));
            Assert.Equal(Status.Success, fd.SetOverlayLineWidth(4));
            fd.GetSearchAngle(out uint angle);
            fd.GetSearchAngleEnable(out bool angleOn);
            fd.GetOverlayLineWidth(out uint width);
            fd.GetEnable(out bool on);
            Assert.Equal((45u, true, 4u, true), (angle, angleOn, width, on));
            Assert.Equal(Status.Success, cam.Memory.Allocate(out int _, true));
            Assert.Equal(Status.Success, cam.Acquisition.Freeze(DeviceParameter.Wait));
            // the third face (angle 60) is outside the search angle
            fd.GetNumOfFaces(out uint n);
            Assert.Equal(Status.Success, fd.GetFaceList(out Types.FaceDetectionInformation[] faces));
            // Two faces lie within the 45° search angle, at 0° and 30°.
            Assert.Equal(2u, n);
            Assert.Equal(new[] { (200, 160, 120, 150, 0), (640, 400, 96, 120, 30) },
                faces.Select(f => (f.FacePosition.X, f.FacePosition.Y, f.FaceSize.Width, f.FaceSize.Height, f.FaceAngle)));
            // The timestamp must be within a minute of now, which shows it comes from the system
            // clock of this capture.
            Assert.True(Math.Abs((DateTime.Now - faces[0].TimestampSystem).TotalSeconds) < 60);
            // A line width of 0 is rejected.
            Assert.Equal(Status.InvalidParameter, fd.SetOverlayLineWidth(0));
        }

        [Fact]
        public void SuspendedFaceDetectionLooksAtNoFrame()
        {
            Assert.Equal(Status.Success, cam.FaceDetection.SetEnable(true));
            Assert.Equal(Status.Success, cam.FaceDetection.SetSuspend(true));
            cam.FaceDetection.GetSuspend(out bool suspended);
            Assert.True(suspended);
            Assert.Equal(Status.Success, cam.Memory.Allocate(out int _, true));
            Assert.Equal(Status.Success, cam.Acquisition.Freeze(DeviceParameter.Wait));
            cam.FaceDetection.GetNumOfFaces(out uint n);
            // While detection is suspended, a captured frame yields no faces.
            Assert.Equal(0u, n);
            Assert.Equal(Status.Success, cam.FaceDetection.SetSuspend(false));
            Assert.Equal(Status.Success, cam.Acquisition.Freeze(DeviceParameter.Wait));
            cam.FaceDetection.GetNumOfFaces(out n);
            // After resuming, the search angle is not enabled in this test, so all three faces of
            // the scene are found, including the one at 60°.
            Assert.Equal(3u, n);
        }

        [Fact]
        public void FixedLensCameraHasNoFocusZoomOrFaces()
        {
            With(2, mono =>
            {
                mono.Focus.Auto.GetSupported(out bool af);
                Assert.False(af);
                // Focus, zoom and face detection calls on camera 2 return NOT_SUPPORTED. They do
                // not return InvalidParameter.
                Assert.Equal(Status.NOT_SUPPORTED, mono.Focus.Manual.Set(10));
                Assert.False(mono.Zoom.Supported);
                Assert.Equal(Status.NOT_SUPPORTED, mono.Zoom.Set(1.0));
                Assert.Equal(Status.NOT_SUPPORTED, mono.FaceDetection.SetEnable(true));
            });
        }
    }
}
