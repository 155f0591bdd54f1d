/*
 * Checks what the cameras report about themselves: IDs, sensor data, the last error, status
 * values, bus and bandwidth figures, auto exit, the network camera's comport, and the device
 * information Info.Camera returns with and without a camera open. Camera 1 is the cam object from
 * the test base; camera 2 is used only inside With when a test needs it. Expected bandwidths are
 * derived from the fixed pixel clock 40, the 20 fps rate and a 1.16 overhead factor, and compared
 * to 9 decimal places.
 */
#pragma warning disable CS0618 // DeviceParameter is marked obsolete in src/ but is the documented wait argument
using System;
using System.Linq;
using System.Net;
using uEye.Defines;
using uEye.Types;
using Xunit;

namespace uEye.Tests
{
    // Camera identity, status, errors, bandwidth and device information against the stand-in.
    // Simulated cameras (stubs/sim_core.c): ID 1 = device 1, USB 3 (link 5000 Mb/s), firmware
    // "V1.2", 20 fps; ID 2 = device 2, Ethernet on 127.0.0.2, firmware "V2.0".
    public class InformationTests : CameraTest
    {
        [Fact]
        public void CameraIdAndDeviceId()
        {
            try
            {
                // The camera ID is settable and separate from the device ID: after setting 7, the
                // list entry for device 1 shows camera ID 7 while the device ID stays 1.
                Assert.Equal(Status.Success, cam.Device.SetCameraID(7));
                Assert.Equal(Status.Success, cam.Device.GetCameraID(out int id));
                Assert.Equal(7, id);
                Info.Camera.GetCameraList(out CameraInformation[] list);
                // Single throws when no entry or more than one has device ID 1, so this also
                // checks the entry is unique.
                Assert.Equal(7, list.Single(c => c.DeviceID == 1).CameraID);
                Assert.Equal(Status.Success, cam.Device.GetDeviceID(out int devId));
                Assert.Equal(1, devId);
                // 255 is refused.
                Assert.Equal(Status.InvalidParameter, cam.Device.SetCameraID(255));
            }
            finally
            {
                // The ID goes back to 1 even when an assertion fails, since the change shows in
                // the camera list that other tests read.
                cam.Device.SetCameraID(1);
            }
        }

        [Fact]
        public void SensorInfo()
        {
            // Camera 1 is a 1280 x 1024 Bayer sensor with master and red gain and a global
            // shutter; camera 2 is monochrome without red gain.
            Assert.Equal(Status.Success, cam.Information.GetSensorInfo(out SensorInfo info));
            Assert.Equal("SIM1280C", info.SensorName);
            Assert.Equal(SensorColorMode.Bayer, info.SensorColorMode);
            Assert.Equal(new[] { 1280, 1024 }, new[] { info.MaxSize.Width, info.MaxSize.Height });
            Assert.True(info.MasterGain && info.RedGain && info.GlobalShutter);
            With(2, eth =>
            {
                eth.Information.GetSensorInfo(out SensorInfo mono);
                Assert.Equal(SensorColorMode.Monochrome, mono.SensorColorMode);
                Assert.False(mono.RedGain);
            });
        }

        [Fact]
        public void LastErrorAndErrorReport()
        {
            // The refused AOI leaves its status behind, and GetLastError returns that same status
            // with its text while itself reporting Success.
            Assert.Equal(Status.InvalidParameter, cam.Size.AOI.Set(1000, 0, 320, 240));
            Assert.Equal(Status.Success, cam.Information.GetLastError(out Status error, out string text));
            Assert.Equal(Status.InvalidParameter, error);
            Assert.Equal("invalid parameter", text);
            try
            {
                Assert.Equal(Status.Success, cam.Information.SetEnableErrorReport(true));
                cam.Information.GetEnableErrorReport(out bool on);
                Assert.True(on);
            }
            finally
            {
                // Error reporting is turned off even if an assertion fails, and the check after
                // the block confirms the off state stuck.
                cam.Information.SetEnableErrorReport(false);
            }
            cam.Information.GetEnableErrorReport(out bool off);
            Assert.False(off);
        }

        [Fact]
        public void CameraStatus()
        {
            // WaitTimeout is writable and reads back 250; StandbySupported is a read-only flag
            // reporting 1.
            Assert.Equal(Status.Success, cam.Information.SetCameraStatus(Defines.CameraStatus.WaitTimeout, 250));
            cam.Information.GetCameraStatus(Defines.CameraStatus.WaitTimeout, out int timeout);
            Assert.Equal(250, timeout);
            cam.Information.GetCameraStatus(Defines.CameraStatus.StandbySupported, out int standby);
            Assert.Equal(1, standby);
            // counters can only be reset, read-only values not written
            Assert.Equal(Status.Success, cam.Information.SetCameraStatus(Defines.CameraStatus.FiFoOverrunCount, 0));
            Assert.Equal(Status.InvalidParameter, cam.Information.SetCameraStatus(Defines.CameraStatus.FiFoOverrunCount, 5));
            Assert.Equal(Status.InvalidParameter, cam.Information.SetCameraStatus(Defines.CameraStatus.StandbySupported, 0));
            Assert.Equal(Status.Success, cam.Information.ResetCaptureStatus());
        }

        [Fact]
        public void BusSpeedAndUsedBandwidth()
        {
            // The bus speed comes back in Mb/s.
            cam.Information.GetBusSpeed(out int speed);
            Assert.Equal(5000, speed);
            cam.Size.AOI.Set(0, 0, 320, 240);
            cam.PixelFormat.Set(ColorMode.Mono8);
            // A buffer is allocated before capturing; DontWait lets Capture return without waiting
            // for a frame.
            cam.Memory.Allocate(out int _, true);
            // Used bandwidth counts only while capturing: 0 before Capture and again after Stop.
            cam.Information.GetUsedBandwidth(out int idle);
            Assert.Equal(0, idle);
            Assert.Equal(Status.Success, cam.Acquisition.Capture(DeviceParameter.DontWait));
            cam.Information.GetUsedBandwidth(out int live);
            // 320 * 240 pixels * 8 bits * 20 fps = 12,288,000 bit/s, which is 12.288 Mb/s and
            // rounds to 12.
            Assert.Equal((int)Math.Round(320 * 240 * 8 * 20 / 1e6), live);
            cam.Acquisition.Stop();
            cam.Information.GetUsedBandwidth(out int stopped);
            Assert.Equal(0, stopped);
        }

        [Fact]
        public void PeakAndAverageBandwidth()
        {
            cam.Size.AOI.Set(0, 0, 320, 240);
            cam.PixelFormat.Set(ColorMode.Mono8);                      // raw sensor data: 1 byte a pixel
            Assert.Equal(Status.Success, cam.Information.GetPeakBandwidth(out double peak));
            Assert.Equal(Status.Success, cam.Information.GetAvgBandwidth(out double avg));
            // Peak is the pixel clock times the overhead, 40 * 1.16 = 46.4; the last argument 9 is
            // the number of decimal places compared.
            Assert.Equal(40 * 1.16, peak, 9);                         // pixel clock 40, USB overhead
            // 320 * 240 * 20 fps * 1.16 = 1,781,760 bytes/s, divided by 1,048,576 gives about
            // 1.699.
            Assert.Equal(320 * 240 * 20 * 1.16 / (1024 * 1024), avg, 9);
            // converted in the camera: the pixel format's 3 bytes go over the bus
            cam.Color.Converter.Set(ColorMode.BGR8Packed, ColorConvertMode.Hardware3X3);
            cam.PixelFormat.Set(ColorMode.BGR8Packed);
            cam.Information.GetPeakBandwidth(out peak);
            cam.Information.GetAvgBandwidth(out avg);
            // Both figures scale by the 3 bytes a pixel: peak 139.2, average about 5.098.
            Assert.Equal(3 * 40 * 1.16, peak, 9);
            Assert.Equal(3 * 320 * 240 * 20 * 1.16 / (1024 * 1024), avg, 9);
        }

        [Fact]
        public void AutoExit()
        {
            // SetEnableAutoExit and its getter both return a Status, and the switch can be turned
            // off again.
            Assert.Equal(Status.Success, cam.Device.SetEnableAutoExit(true));
            Assert.Equal(Status.Success, cam.Device.GetEnableAutoExit(out bool on));
            Assert.True(on);
            cam.Device.SetEnableAutoExit(false);
            cam.Device.GetEnableAutoExit(out bool off);
            Assert.False(off);
        }

        [Fact]
        public void ComportOfNetworkCameraOnly()
        {
            With(2, eth =>
            {
                // The comport number is 100 plus the offset the device heartbeat carries; USB
                // camera 1 answers NOT_SUPPORTED.
                Assert.Equal(Status.Success, eth.GigE.Comport.GetNumber(out uint port));
                eth.Information.GetDeviceInfo(out Types.ETH.DeviceInformation info);
                Assert.Equal(100 + info.DeviceHeartbeat.ComportOffset, port);
            });
            Assert.Equal(Status.NOT_SUPPORTED, cam.GigE.Comport.GetNumber(out _));
        }

        [Fact]
        public void DeviceInfoWithoutOpening()
        {
            // Info.Camera.GetDeviceInfo takes a device ID and works without opening the camera;
            // the out type chooses the Ethernet or the USB structure.
            Assert.Equal(Status.Success, Info.Camera.GetDeviceInfo(2, out Types.ETH.DeviceInformation eth));
            var hb = eth.DeviceHeartbeat;
            Info.Camera.GetCameraList(out CameraInformation[] list);
            // The serial number is cross-checked against the camera list entry for device 2.
            Assert.Equal(list.Single(c => c.DeviceID == 2).SerialNumber, hb.SerialNumber);
            Assert.Equal(CameraType.Eth_SE, hb.deviceType);
            Assert.Equal(0x02000000u, hb.VersionRuntimeFirmware);
            Assert.Equal(IPAddress.Parse("127.0.0.2"), hb.CurrentIpConfiguration.Address);
            Assert.Equal(IPAddress.Parse("127.0.0.2"), hb.PersistentIpConfiguration.Address);
            Assert.Equal(IPAddress.Parse("127.0.0.1"), eth.AdapterInformation.EthernetConfiguration.IpConfiguration.Address);
            Assert.Equal(IPAddress.Parse("127.0.0.254"), eth.AdapterInformation.AutoConfigIPSetup.AddressRangeEnd);
            Assert.Equal(2, eth.DeviceInfoControl.DeviceID);
            // Masking with Unpaired | Paired keeps only those two bits, so other status flags
            // cannot change the comparison; the unopened camera is unpaired and the adapter counts
            // 0 paired devices.
            Assert.Equal(EthDeviceStatus.Unpaired, hb.Status & (EthDeviceStatus.Unpaired | EthDeviceStatus.Paired));
            Assert.Equal(0u, eth.AdapterInformation.CntDevicesPaired);

            Assert.Equal(Status.Success, Info.Camera.GetDeviceInfo(1, out DeviceInformation usb));
            // The USB heartbeat exposes the firmware as a Version, here 1.2.0.0.
            Assert.Equal(new Version(1, 2, 0, 0), usb.DeviceInfoHeartbeat.RuntimeFirmwareVersion);
            Assert.Equal(5000, usb.DeviceInfoHeartbeat.LinkSpeed_Mb);
            Assert.Equal(1, usb.DeviceInfoControl.DeviceID);

            // Device ID 9 does not exist and gives INVALID_DEVICE_ID.
            Assert.Equal(Status.INVALID_DEVICE_ID, Info.Camera.GetDeviceInfo(9, out DeviceInformation _));
        }

        [Fact]
        public void DeviceInfoHoldsTheTemperatureInWholeDegrees()
        {
            cam.Device.Feature.Temperature.Get(out double usbTemperature);
            Assert.Equal(Status.Success, Info.Camera.GetDeviceInfo(1, out DeviceInformation usb));
            // The heartbeat holds the temperature in whole degrees, rounded half away from zero,
            // so 40.5 becomes 41 and -2.5 becomes -3; the USB field is int and the Ethernet field
            // uint, hence the two casts.
            Assert.Equal((int)Math.Round(usbTemperature, MidpointRounding.AwayFromZero), usb.DeviceInfoHeartbeat.Temperature);
            With(2, eth =>
            {
                eth.Device.Feature.Temperature.Get(out double ethTemperature);
                Assert.Equal(Status.Success, Info.Camera.GetDeviceInfo(2, out Types.ETH.DeviceInformation info));
                Assert.Equal((uint)Math.Round(ethTemperature, MidpointRounding.AwayFromZero), info.DeviceHeartbeat.Temperature);
            });
        }

        [Fact]
        public void DeviceInfoOfOpenCamera()
        {
            With(2, eth =>
            {
                Assert.Equal(Status.Success, eth.Information.GetDeviceInfo(out Types.ETH.DeviceInformation info));
                Assert.Equal(EthControlStatus.Opened, info.DeviceInfoControl.ControlStatus & EthControlStatus.Opened);
                Assert.Equal(IPAddress.Parse("127.0.0.1"), info.DeviceHeartbeat.IpPairedHost);
                Assert.Equal(1u, info.AdapterInformation.CntDevicesPaired);
            });
        }
    }
}
