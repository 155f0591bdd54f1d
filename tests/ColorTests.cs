/*
 * Tests gamma, colour conversion, colour correction, colour temperature and saturation on camera
 * 1. Each is set, read back and, where it changes pixels, checked against a frame whose expected
 * values are computed from the scene formula and the captured frame number. MonoPixel checks grey
 * values and AssertChroma checks colour values, both on row 0 of the small AOI set by the
 * constructor. Range limits are probed with a value just outside them, which must return
 * InvalidParameter.
 */
using System;
using uEye.Defines;
using uEye.Types;
using Xunit;

namespace uEye.Tests
{
    // Gamma, colour converter, colour correction, colour temperature and saturation through
    // uEye.Camera against the stand-in. With default exposure and gain, camera 1 shows at (x, y)
    // of frame n the grey v = (x + y + n) mod 128, in colour (v, 127 - v, 64) (stubs/sim_capture.c).
    public class ColorTests : CameraTest
    {
        /// <summary>
        /// This runs after the base constructor has opened camera 1. Its status is not asserted.
        /// </summary>
        public ColorTests() => cam.Size.AOI.Set(0, 0, 64, 16);

        private byte MonoPixel(int x, out int v)
        {
            byte[] px = MonoFrame(out ulong n);
            // On row 0, y is 0, so the scene value is (x + n) mod 128. px[x] is read as the pixel
            // in the first row.
            v = (int)((ulong)x + n) % 128;
            return px[x];
        }

        // the colour pixel at (x, 0) (GetValues counts from 1) and the expected one after scaling B - Y by ku and R - Y by kv
        private void AssertChroma(int x, double ku, double kv)
        {
            int id = Frame(ColorMode.RGB8Packed, out ImageInfo info);
            cam.Image.GetValues(id, ColorMode.RGB8Packed, x + 1, 1, out int r, out int g, out int b);
            // Y is the luma of the scene colour (v, 127 - v, 64) with weights 0.299, 0.587 and
            // 0.114. For example, if v were 3, Y = 0.897 + 72.788 + 7.296 ≈ 80.98.
            double v = (int)((ulong)x + info.FrameNumber) % 128, y = 0.299 * v + 0.587 * (127 - v) + 0.114 * 64;
            // R and B move away from Y by factors kv and ku, and G is solved from the luma
            // equation so that Y stays the same. With v = 3, ku 1.5 and kv 0.5, this gives r2 ≈
            // 41.99, b2 ≈ 55.51 and g2 ≈ 105.79.
            double r2 = y + (v - y) * kv, b2 = y + (64 - y) * ku, g2 = (y - 0.299 * r2 - 0.114 * b2) / 0.587;
            // Expected values are clamped to 0..255 and rounded, and each channel may differ from
            // them by 1.
            Func<double, int> q = d => (int)Math.Round(Math.Max(0, Math.Min(255, d)));
            Assert.InRange(r, q(r2) - 1, q(r2) + 1);
            Assert.InRange(g, q(g2) - 1, q(g2) + 1);
            Assert.InRange(b, q(b2) - 1, q(b2) + 1);
        }

        [Fact]
        public void SoftwareGamma()
        {
            cam.Gamma.Software.GetDefault(out int def);
            Assert.Equal(100, def);
            Assert.Equal(Status.Success, cam.Gamma.Software.Set(200));
            // 1001 is refused, but it does not replace the 200 written before it, which the next
            // read shows.
            Assert.Equal(Status.InvalidParameter, cam.Gamma.Software.Set(1001));
            cam.Gamma.Software.Get(out int gamma);
            Assert.Equal(200, gamma);
            byte p = MonoPixel(7, out int v);
            // The expected pixel is 255·√(v/255), the curve expected at a setting of 200. For
            // example, v = 64 gives 255 × 0.501 ≈ 128.
            Assert.Equal((int)Math.Round(255 * Math.Sqrt(v / 255.0)), p);
        }

        [Fact]
        public void OlderSoftwareGammaSharesTheSetting()
        {
            var older = new uEye.SoftwareGamma(cam);
            Assert.Equal(Status.Success, older.Set(150));
            older.Get(out int value);
            cam.Gamma.Software.Get(out int current);
            Assert.Equal(new[] { 150, 150 }, new[] { value, current });
        }

        [Fact]
        public void HardwareGamma()
        {
            Assert.True(cam.Gamma.Hardware.Supported);
            Assert.Equal(Status.Success, cam.Gamma.Hardware.SetEnable(true));
            cam.Gamma.Hardware.GetEnable(out bool on);
            Assert.True(on);
            byte p = MonoPixel(9, out int v);
            // With hardware gamma enabled, the expected pixel follows the exponent 1/2.2 instead.
            Assert.Equal((int)Math.Round(255 * Math.Pow(v / 255.0, 1 / 2.2)), p);
        }

        [Fact]
        public void ColorConverter()
        {
            cam.Color.Converter.GetDefault(ColorMode.BGR8Packed, out ColorConvertMode def);
            cam.Color.Converter.GetSupported(ColorMode.BGR8Packed, out ColorConvertMode sup);
            Assert.Equal(ColorConvertMode.Software3X3, def);
            Assert.Equal(ColorConvertMode.Software3X3 | ColorConvertMode.Software5X5 | ColorConvertMode.Hardware3X3, sup);
            Assert.Equal(Status.Success, cam.Color.Converter.Set(ColorMode.BGR8Packed, ColorConvertMode.Software5X5));
            // Jpeg is outside the supported set reported just above, so it is refused.
            Assert.Equal(Status.InvalidParameter, cam.Color.Converter.Set(ColorMode.BGR8Packed, ColorConvertMode.Jpeg));
            cam.Color.Converter.Get(ColorMode.BGR8Packed, out ColorConvertMode mode);
            cam.Color.Converter.Get(ColorMode.RGB8Packed, out ColorConvertMode other);
            // The converter is kept per pixel format: BGR8Packed now uses 5×5, while RGB8Packed
            // still uses its 3×3 default.
            Assert.Equal(new[] { ColorConvertMode.Software5X5, ColorConvertMode.Software3X3 }, new[] { mode, other });
        }

        [Fact]
        public void ColorCorrection()
        {
            cam.Color.Correction.GetSupported(out ColorCorrectionMode sup);
            Assert.True(sup.HasFlag(ColorCorrectionMode.EnableHqEnhanced));
            cam.Color.Correction.GetRange(out Range<double> range);
            Assert.Equal(new[] { 0.0, 1.0 }, new[] { range.Minimum, range.Maximum });
            Assert.Equal(Status.Success, cam.Color.Correction.Set(ColorCorrectionMode.EnableNormal, 0.8));
            Assert.Equal(Status.InvalidParameter, cam.Color.Correction.Set(ColorCorrectionMode.EnableNormal, 1.5));
            Assert.Equal(Status.Success, cam.Color.Correction.Get(out ColorCorrectionMode mode, out double factor));
            Assert.Equal(ColorCorrectionMode.EnableNormal, mode);
            Assert.Equal(0.8, factor);
            // Factor 0.8 is checked as a chroma scale of 1.8, one plus the factor, on both axes.
            AssertChroma(11, 1.8, 1.8);
        }

        [Fact]
        public void ColorTemperature()
        {
            cam.Color.Temperature.GetRange(out uint min, out uint max, out uint inc);
            Assert.Equal(new[] { 2000u, 10000u, 1u }, new[] { min, max, inc });
            Assert.Equal(Status.Success, cam.Color.Temperature.Set(6500));
            // 1999 is one below the reported minimum of 2000.
            Assert.Equal(Status.InvalidParameter, cam.Color.Temperature.Set(1999));
            cam.Color.Temperature.Get(out uint kelvin);
            Assert.Equal(6500u, kelvin);
            Assert.Equal(Status.Success, cam.Color.Temperature.RgbModel.Set(ColorTemperatureRgbMode.ADOBE_RGB_D65));
            cam.Color.Temperature.RgbModel.Get(out ColorTemperatureRgbMode rgb);
            Assert.Equal(ColorTemperatureRgbMode.ADOBE_RGB_D65, rgb);
            Assert.Equal(Status.Success, cam.Color.Temperature.LscModel.Set(ColorTemperatureLscMode.TL84));
            cam.Color.Temperature.LscModel.Get(out ColorTemperatureLscMode lsc);
            Assert.Equal(ColorTemperatureLscMode.TL84, lsc);
        }

        [Fact]
        public void Saturation()
        {
            Assert.Equal(Status.Success, cam.Saturation.Set(150, 50));
            Assert.Equal(Status.InvalidParameter, cam.Saturation.Set(201, 100));
            cam.Saturation.Get(out int u, out int v);
            Assert.Equal(new[] { 150, 50 }, new[] { u, v });
            // Saturation 150/50 is checked as B - Y scaled by 1.5 and R - Y by 0.5.
            AssertChroma(3, 1.5, 0.5);
        }
    }
}
