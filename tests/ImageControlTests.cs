/*
 * Checks camera 1's image-processing settings: sharpness, edge enhancement, black level,
 * mirroring, hot-pixel lists and correction modes, stabilisation, scene presets and lookup tables.
 * Each setting is read back, and where it changes pixels a 64 x 16 Mono8 frame is grabbed through
 * Frame and pixel (5, 2) is compared with the value expected for that frame's number n. Tests that
 * write files use unique temp names and delete them in finally, and the camera hot-pixel list is
 * cleared in finally so later tests start without it.
 */
using System;
using System.IO;
using System.Linq;
using uEye.Defines;
using uEye.Types;
using Xunit;

namespace uEye.Tests
{
    // Sharpness, edge enhancement, black level, ROP effect, hot pixels, image stabilisation,
    // scene presets and the LUT through uEye.Camera against the stand-in. With default exposure
    // and gain, camera 1 shows in Mono8 at (x, y) of frame n the value (x + y + n) mod 128.
    public class ImageControlTests : CameraTest
    {
        // a 64 x 16 Mono8 frame at the sensor origin
        private byte[] Frame(out ulong n)
        {
            // Fixing the AOI at the origin with width 64 puts pixel (x, y) at index y * 64 + x of
            // the returned array, which every pixel check below relies on.
            cam.Size.AOI.Set(0, 0, 64, 16);
            // n is the number of the frame the bytes came from; expected values are computed for
            // that same n because pixel values change from frame to frame.
            return MonoFrame(out n);
        }

        /// <summary>
        /// A fresh Guid in each name keeps parallel or repeated runs from sharing a file.
        /// </summary>
        private static string TempFile(string ext) => Path.Combine(Path.GetTempPath(), "image-control-test-" + Guid.NewGuid() + ext);

        [Fact]
        public void Sharpness()
        {
            // The range is 0..9 in steps of 1, so 10 is one past the top and is refused.
            cam.Sharpness.GetRange(out int min, out int max, out int inc);
            Assert.Equal(new[] { 0, 9, 1 }, new[] { min, max, inc });
            Assert.Equal(Status.Success, cam.Sharpness.Set(5));
            Assert.Equal(Status.InvalidParameter, cam.Sharpness.Set(10));
            cam.Sharpness.Get(out int value);
            Assert.Equal(5, value);
        }

        [Fact]
        public void EdgeEnhancement()
        {
            cam.EdgeEnhancement.GetRange(out int min, out int max, out int inc);
            Assert.Equal(new[] { 0, 9, 1 }, new[] { min, max, inc });
            Assert.Equal(Status.Success, cam.EdgeEnhancement.Set(3));
            // -1 is one below the minimum 0.
            Assert.Equal(Status.InvalidParameter, cam.EdgeEnhancement.Set(-1));
            cam.EdgeEnhancement.Get(out int value);
            Assert.Equal(3, value);
        }

        [Fact]
        public void BlackLevelOffsetShowsInFrame()
        {
            Assert.Equal(Status.Success, cam.BlackLevel.Set(BlackLevelMode.Off));
            cam.BlackLevel.Get(out BlackLevelMode mode);
            Assert.Equal(BlackLevelMode.Off, mode);
            // The offset accepts 30 but not 256, and the stored 30 then raises each pixel, so (5,
            // 2) reads 30 above its plain value.
            Assert.Equal(Status.Success, cam.BlackLevel.Offset.Set(30));
            Assert.Equal(Status.InvalidParameter, cam.BlackLevel.Offset.Set(256));
            cam.BlackLevel.Offset.Get(out int offset);
            Assert.Equal(30, offset);
            byte[] px = Frame(out ulong n);
            // Index 2 * 64 + 5 is pixel (5, 2) of the 64-wide frame.
            Assert.Equal(V(5, 2, n) + 30, px[2 * 64 + 5]);
        }

        [Fact]
        public void RopEffectMirrorsFrame()
        {
            // Each Set call turns on one mirror flag and keeps the others, so after two calls Get
            // returns both bits OR'd together.
            Assert.Equal(Status.Success, cam.RopEffect.Set(RopEffectMode.LeftRight, true));
            Assert.Equal(Status.Success, cam.RopEffect.Set(RopEffectMode.UpDown, true));
            // UpDown_Odd is refused and does not disturb the two flags already set.
            Assert.Equal(Status.InvalidParameter, cam.RopEffect.Set(RopEffectMode.UpDown_Odd, true));
            cam.RopEffect.Get(out RopEffectMode mode);
            Assert.Equal(RopEffectMode.LeftRight | RopEffectMode.UpDown, mode);
            byte[] px = Frame(out ulong n);
            // With both mirrors on, output pixel (5, 2) holds source pixel (63 - 5, 15 - 2) = (58,
            // 13) of the 64 x 16 frame.
            Assert.Equal(V(63 - 5, 15 - 2, n), px[2 * 64 + 5]);
            // Passing false clears only UpDown, leaving LeftRight on.
            cam.RopEffect.Set(RopEffectMode.UpDown, false);
            cam.RopEffect.Get(out mode);
            Assert.Equal(RopEffectMode.LeftRight, mode);
        }

        [Fact]
        public void HotpixelCameraFactoryAndMergedLists()
        {
            try
            {
                // the factory list is placed from the 1280 x 1024 sensor (stubs/feat_image_controls.c)
                Assert.Equal(Status.Success, cam.Hotpixel.Factory.GetList(out short[] factory));
                // The factory list comes back as 8 flat shorts.
                Assert.Equal(new short[] { 116, 157, 349, 393, 581, 630, 814, 866 }, factory);
                // Lists are flat x, y pairs: these four shorts make the 2 entries that
                // GetListNumber returns below.
                Assert.Equal(Status.Success, cam.Hotpixel.Camera.SetList(new short[] { 10, 20, 30, 40 }));
                // The pair (2000, 20) is refused; its x lies past the 1280-pixel sensor width, and
                // the failed call leaves the earlier list in place.
                Assert.Equal(Status.InvalidParameter, cam.Hotpixel.Camera.SetList(new short[] { 2000, 20 }));
                cam.Hotpixel.Camera.GetListNumber(out int number);
                cam.Hotpixel.Camera.GetList(out short[] list);
                Assert.Equal(2, number);
                Assert.Equal(new short[] { 10, 20, 30, 40 }, list);
                cam.Hotpixel.GetMergedList(out short[] merged);
                // The merged list is the factory list followed by the camera list, 8 + 4 = 12
                // shorts in that order.
                Assert.Equal(factory.Concat(list), merged);
                Assert.Equal(Status.Success, cam.Hotpixel.Camera.ClearList());
                // After ClearList, GetListExists reports false.
                cam.Hotpixel.Camera.GetListExists(out bool exists);
                Assert.False(exists);
            }
            finally
            {
                // Clearing again here keeps the camera list from reaching later tests when an
                // assertion above fails first.
                cam.Hotpixel.Camera.ClearList();
            }
        }

        [Fact]
        public void HotpixelSoftwareListFile()
        {
            string file = TempFile(".txt");
            try
            {
                Assert.Equal(Status.Success, cam.Hotpixel.Software.SetList(new short[] { 7, 8, 9, 10 }));
                // The list is saved, then overwritten with { 1, 1 } before LoadList, so the
                // read-back can only match if the data came from the file.
                Assert.Equal(Status.Success, cam.Hotpixel.Software.SaveList(file));
                cam.Hotpixel.Software.SetList(new short[] { 1, 1 });
                Assert.Equal(Status.Success, cam.Hotpixel.Software.LoadList(file));
                cam.Hotpixel.Software.GetList(out short[] list);
                Assert.Equal(new short[] { 7, 8, 9, 10 }, list);
                // A file that does not exist gives FILE_READ_OPEN_ERROR.
                Assert.Equal(Status.FILE_READ_OPEN_ERROR, cam.Hotpixel.Software.LoadList(file + ".missing"));
            }
            finally
            {
                // File.Delete does not throw for a missing file, so cleanup also works when
                // SaveList failed.
                File.Delete(file);
            }
        }

        [Fact]
        public void HotpixelCorrectionModes()
        {
            // The mode reflects which correction sources are on and is read after each step:
            // SensorCorrection at first, CameraCorrection once the camera list is enabled and
            // sensor correction is off, Disabled after software correction is switched off.
            cam.Hotpixel.GetCorrectionMode(out HotpixelCorrectionMode mode);
            Assert.Equal(HotpixelCorrectionMode.SensorCorrection, mode);
            cam.Hotpixel.Camera.SetEnable(true);
            cam.Hotpixel.DisableSensorCorrection();
            cam.Hotpixel.GetCorrectionMode(out mode);
            Assert.Equal(HotpixelCorrectionMode.CameraCorrection, mode);
            cam.Hotpixel.Software.SetEnable(false);
            cam.Hotpixel.GetCorrectionMode(out mode);
            Assert.Equal(HotpixelCorrectionMode.Disabled, mode);
        }

        [Fact]
        public void HotpixelAdaptiveCorrectionDetectsInsideAoi()
        {
            Assert.Equal(Status.Success, cam.Hotpixel.AdaptiveCorrection.SetEnabled(true));
            // Sensitivity accepts 4 but not 6, and the failed call keeps 4.
            Assert.Equal(Status.Success, cam.Hotpixel.AdaptiveCorrection.SetSensitivity(4));
            Assert.Equal(Status.InvalidParameter, cam.Hotpixel.AdaptiveCorrection.SetSensitivity(6));
            cam.Hotpixel.AdaptiveCorrection.GetSensitivity(out int sens);
            Assert.Equal(4, sens);
            // The detected count depends on the AOI: 4 with the AOI in effect at this point, 2
            // once it shrinks to 400 x 400 at the origin.
            cam.Hotpixel.AdaptiveCorrection.GetNumberDetected(out int all);
            cam.Size.AOI.Set(0, 0, 400, 400);
            cam.Hotpixel.AdaptiveCorrection.GetNumberDetected(out int inside);
            Assert.Equal(new[] { 4, 2 }, new[] { all, inside });
        }

        [Fact]
        public void ImageStabilization()
        {
            // Supported is a property, not a call that returns a Status.
            Assert.True(cam.ImageStabilization.Supported);
            Assert.Equal(Status.Success, cam.ImageStabilization.SetEnable(true));
            cam.ImageStabilization.GetEnable(out bool on);
            Assert.True(on);
        }

        [Fact]
        public void ScenePreset()
        {
            // The default preset is queried on its own and is Automatic.
            cam.ScenePreset.GetDefault(out SceneMode def);
            Assert.Equal(SceneMode.Automatic, def);
            Assert.True(cam.ScenePreset.IsSupported(SceneMode.Night));
            Assert.Equal(Status.Success, cam.ScenePreset.Set(SceneMode.Night));
            // Modes are flags, yet a combination such as Night | Sunny is refused, and Night stays
            // set.
            Assert.Equal(Status.InvalidParameter, cam.ScenePreset.Set(SceneMode.Night | SceneMode.Sunny));
            cam.ScenePreset.Get(out SceneMode mode);
            Assert.Equal(SceneMode.Night, mode);
        }

        [Fact]
        public void LutPresetShowsInFrame()
        {
            // The preset loads the negative curve and SetEnable turns the LUT on, so the frame
            // shows 255 minus the plain value.
            Assert.Equal(Status.Success, cam.Lut.Preset.Negativ());
            Assert.Equal(Status.Success, cam.Lut.SetEnable(true));
            // Types.LutState and Defines.LutState are qualified because both namespaces are
            // imported; the struct carries the enum in its State field.
            Assert.Equal(Status.Success, cam.Lut.GetStateInfo(out Types.LutState state));
            Assert.True(state.Enabled);
            // Without a forced mode the enabled LUT is expected to run in hardware.
            Assert.Equal(Defines.LutState.HardwareLut, state.State);
            byte[] px = Frame(out ulong n);
            Assert.Equal(255 - V(5, 2, n), px[2 * 64 + 5]);
        }

        [Fact]
        public void LutFileRoundTrip()
        {
            string file = TempFile(".lut");
            try
            {
                // The negative curve is saved, then replaced by Identity before Load, so a
                // negative frame proves the curve was read from the file.
                cam.Lut.Preset.Negativ();
                Assert.Equal(Status.Success, cam.Lut.Save(file));
                cam.Lut.Preset.Identity();
                Assert.Equal(Status.Success, cam.Lut.Load(file));
                cam.Lut.SetEnable(true);
                byte[] px = Frame(out ulong n);
                Assert.Equal(255 - V(5, 2, n), px[2 * 64 + 5]);
                Assert.Equal(Status.FILE_READ_OPEN_ERROR, cam.Lut.Load(file + ".missing"));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void LutModeForcesTheSoftwareLut()
        {
            // ForceSoftware makes the enabled LUT report SoftwareLut instead of HardwareLut.
            Assert.Equal(Status.Success, cam.Lut.SetMode(LutMode.ForceSoftware));
            Assert.Equal(Status.Success, cam.Lut.SetEnable(true));
            cam.Lut.GetState(out Defines.LutState state);
            Assert.Equal(Defines.LutState.SoftwareLut, state);
        }

        [Fact]
        public void LutOnRawFormats()
        {
            // LUT use on raw formats has its own enable switch, read back through a getter that
            // also returns a Status.
            Assert.Equal(Status.Success, cam.Lut.Raw.SetEnable(true));
            Assert.Equal(Status.Success, cam.Lut.Raw.GetEnable(out bool on));
            Assert.True(on);
        }

        [Fact]
        public void OlderLutValuesAndPresets()
        {
            // The older LUT class is built directly on the camera and handles per-channel tables
            // of doubles.
            var lut = new uEye.LUT(cam);
            // 64 points rising from 0 to 63 / 126 = 0.5.
            double[] ramp = Enumerable.Range(0, 64).Select(i => i / 126.0).ToArray();
            Assert.Equal(Status.Success, lut.SetValuesUser(ramp, ramp, ramp));
            // Green is discarded with _; only red and blue are compared.
            lut.GetValuesUser(out double[] red, out _, out double[] blue);
            Assert.Equal(ramp, red);
            Assert.Equal(ramp, blue);
            // After Negativ the complete red table starts at 1.0 and ends at 0.0 at index 63.
            Assert.Equal(Status.Success, lut.Preset.Negativ());
            lut.GetValuesComplete(out red, out _, out _);
            Assert.Equal(new[] { 1.0, 0.0 }, new[] { red[0], red[63] });
        }
    }
}
