/*
 * Tests process-wide driver settings held by static classes, and per-device or per-camera settings
 * for network transfer, multicast, power delivery and display. Unlike the other test classes, this
 * one does not derive from CameraTest: cameras are opened only through With, brought in by the
 * static using, or are addressed by device ID without opening. Static and per-device settings
 * outlive a test, so each test that changes them restores them in a finally block. The expected
 * values come from the simulated setup: a USB camera with ID 1, and an Ethernet camera with ID 2
 * behind adapter 1.
 */
#pragma warning disable CS0618 // DeviceParameter is marked obsolete in src/ but is the documented wait argument
using System;
using System.Collections.Generic;
using System.Net;
using uEye.Configuration;
using uEye.Configuration.GigE;
using uEye.Defines;
using Xunit;
using static uEye.Tests.CameraTest;

namespace uEye.Tests
{
    // Driver configuration, network settings, power delivery and the window-side calls against
    // the stand-in. Simulated cameras (stubs/sim_core.c): ID 1 = device 1, USB 3 with power
    // delivery (5 V low/high power, 9 V); ID 2 = device 2, Ethernet (SE family, 64 MB camera
    // memory, 0.2 fps minimum) on 127.0.0.2, its host adapter 127.0.0.1 has adapter ID 1.
    public class ConfigurationTests
    {
        [Fact]
        public void DriverConfiguration()
        {
            try
            {
                Assert.True(CPUIdleState.Supported);
                Assert.Equal(Status.Success, CPUIdleState.SetDisableOnOpen(IdleState.AC));
                CPUIdleState.GetDisableOnOpen(out IdleState onOpen);
                Assert.Equal(IdleState.AC, onOpen);
                // Before any camera is open, both the AC and DC idle states are enabled.
                Assert.Equal(IdleState.AC | IdleState.DC, CPUIdleState.Enabled);
                // While a camera is open, disable-on-open AC leaves only DC enabled.
                With(1, cam => Assert.Equal(IdleState.DC, CPUIdleState.Enabled));
                Assert.Equal(Status.InvalidParameter, CPUIdleState.SetDisableOnOpen((IdleState)4));

                OpenMP.GetEnableDefault(out bool mpDefault);
                // The default is on only when the machine has more than one processor, so the test
                // derives its expectation the same way.
                Assert.Equal(Environment.ProcessorCount > 1, mpDefault);
                // Writing the opposite of the default makes the change visible on any machine.
                OpenMP.Enabled = !mpDefault;
                Assert.Equal(!mpDefault, OpenMP.Enabled);
                InitialParameterset.Enabled = true;
                Assert.True(InitialParameterset.Enabled);
                Ipo.Enabled = true;
                Assert.True(Ipo.Enabled);
                TrustedPairing.Enabled = true;
                Assert.True(TrustedPairing.Enabled);
                Assert.Equal(Status.Success, MemoryCompatibilityMode.SetEnable(true));
                MemoryCompatibilityMode.GetEnable(out bool compat);
                Assert.True(compat);
                Assert.Equal(Status.Success, TCPIPSetup.Update());
            }
            finally
            {
                CPUIdleState.SetDisableOnOpen(IdleState.None);
                // The default is read again here rather than kept from the try block, so restoring
                // still works if the test failed before reading it.
                OpenMP.GetEnableDefault(out bool mp);
                OpenMP.Enabled = mp;
                InitialParameterset.Enabled = Ipo.Enabled = TrustedPairing.Enabled = false;
                MemoryCompatibilityMode.SetEnable(false);
            }
        }

        [Fact]
        public void BootBoostList()
        {
            try
            {
                Assert.Equal(Status.Success, BootBoost.SetIdList(new[] { 2, 5 }));
                Assert.Equal(Status.Success, BootBoost.AddId(7));
                Assert.Equal(Status.Success, BootBoost.RemoveId(5));
                BootBoost.GetIdList(out List<int> ids);
                // {2, 5} plus 7 gives {2, 5, 7}; removing 5 leaves {2, 7} in that order.
                Assert.Equal(new[] { 2, 7 }, ids);
                // Removing an ID that is not in the list is refused.
                Assert.Equal(Status.InvalidParameter, BootBoost.RemoveId(5));

                BootBoost.Enabled = true;
                Assert.True(BootBoost.Enabled);
                Info.Camera.GetDeviceInfo(2, out Types.ETH.DeviceInformation info);
                // Enabling BootBoost shows up as a flag in camera 2's control status.
                Assert.Equal(EthControlStatus.BootBoostEnabled, info.DeviceInfoControl.ControlStatus & EthControlStatus.BootBoostEnabled);
                // The wait fails because 7 is still listed. Once 7 is removed, only camera 2 is
                // left and the wait succeeds.
                Assert.Equal(Status.TIMED_OUT, BootBoost.Wait(100));   // camera 7 never comes up
                BootBoost.RemoveId(7);
                Assert.Equal(Status.Success, BootBoost.Wait(100));
                Assert.Equal(Status.Success, BootBoost.SetEnable(false, 100));
                Assert.False(BootBoost.Enabled);
                // Enabling with a timeout also waits for the listed cameras.
                Assert.Equal(Status.Success, BootBoost.SetEnable(true, 100));   // enables and waits for camera 2
                Assert.True(BootBoost.Enabled);

                Assert.Equal(Status.Success, BootBoost.ClearIdList());
                BootBoost.GetIdList(out ids);
                // A cleared list reads back as null, not as an empty list.
                Assert.Null(ids);
            }
            finally
            {
                BootBoost.Enabled = false;
                BootBoost.ClearIdList();
            }
        }

        [Fact]
        public void Multicast()
        {
            IPAddress camAddr = IPAddress.Parse("127.0.0.2"), group = IPAddress.Parse("127.0.0.3");
            // Before Init, Add gives NoSuccess.
            Assert.Equal(Status.NoSuccess, Configuration.Multicast.Virtual.Add(camAddr, group, 3, Defines.Multicast.ErrorHandling.RejectImages));
            Assert.Equal(Status.Success, Configuration.Multicast.Init());
            try
            {
                Assert.Equal(Status.Success, Configuration.Multicast.Virtual.Add(camAddr, group, 3, Defines.Multicast.ErrorHandling.RejectImages));
                Assert.Equal(Status.Success, Configuration.Multicast.Virtual.Store());
                Assert.Equal(Status.Success, Configuration.Multicast.Virtual.Clear());
                // Clear has emptied the list, so Remove finds nothing. Load restores the stored
                // entry, after which Remove succeeds.
                Assert.Equal(Status.InvalidParameter, Configuration.Multicast.Virtual.Remove(camAddr));
                Assert.Equal(Status.Success, Configuration.Multicast.Virtual.Load());
                Assert.Equal(Status.Success, Configuration.Multicast.Virtual.Remove(camAddr));

                Configuration.Multicast.System.SetEnable(true);
                Configuration.Multicast.System.GetEnable(out bool system);
                Assert.True(system);

                Configuration.Multicast.Device.GetSupported(2, out bool supported);
                Assert.True(supported);
                Assert.Equal(Status.Success, Configuration.Multicast.Device.SetAddress(2, group));
                Configuration.Multicast.Device.GetAddress(2, out IPAddress addr);
                Assert.Equal(group, addr);
                Configuration.Multicast.Device.SetEnable(2, true);
                Configuration.Multicast.Device.GetEnable(2, out bool enabled);
                Assert.True(enabled);
                // The USB camera does not offer multicast, and device ID 9 matches no device at
                // all.
                Configuration.Multicast.Device.GetSupported(1, out supported);
                Assert.False(supported);
                Assert.Equal(Status.NOT_SUPPORTED, Configuration.Multicast.Device.SetEnable(1, true));
                Assert.Equal(Status.INVALID_DEVICE_ID, Configuration.Multicast.Device.GetEnable(9, out _));
            }
            finally
            {
                Configuration.Multicast.System.SetEnable(false);
                Configuration.Multicast.Device.SetEnable(2, false);
                Configuration.Multicast.Deinit();
            }
        }

        [Fact]
        public void PacketFilterAndStarterFirmware()
        {
            try
            {
                Assert.Equal(Status.Success, Configuration.GigE.PacketFilter.Set(1, Defines.PacketFilter.BlockAll));
                Info.Camera.GetDeviceInfo(2, out Types.ETH.DeviceInformation info);
                // The filter was set on adapter 1, and camera 2 reports it because that is its
                // host adapter.
                Assert.Equal(Defines.PacketFilter.BlockAll, info.AdapterInformation.PacketFilter);
                Assert.Equal(Status.InvalidParameter, Configuration.GigE.PacketFilter.Set(5, Defines.PacketFilter.BlockAll));
            }
            finally
            {
                // PassAll is restored even when an assert fails.
                Configuration.GigE.PacketFilter.Set(1, Defines.PacketFilter.PassAll);
            }
            // 512 KiB image sent at 1000 Mb/s, then programmed at 64 KiB/s
            int expected = (int)Math.Ceiling(512 * 1024 * 8 / 1e9 + 8);
            Assert.Equal(Status.Success, StarterFirmware.GetUploadDuration(2, out int seconds));
            Assert.Equal(expected, seconds);
            Assert.Equal(Status.Success, StarterFirmware.GetUploadDurationSE(2, out seconds));
            Assert.Equal(expected, seconds);
            // The SE camera refuses the CP variant, and the USB camera refuses the upload query
            // itself.
            Assert.Equal(Status.INVALID_CAMERA_TYPE, StarterFirmware.GetUploadDurationCP(2, out _));
            Assert.Equal(Status.INVALID_CAMERA_TYPE, StarterFirmware.GetUploadDuration(1, out _));
        }

        [Fact]
        public void MemoryModeWithoutOpening()
        {
            try
            {
                Configuration.MemoryMode.GetSupported(2, out Defines.MemoryMode supported);
                Assert.Equal(Defines.MemoryMode.On, supported);
                // Memory mode is changed by device ID without opening the camera, and the default
                // still reads Off afterwards.
                Assert.Equal(Status.Success, Configuration.MemoryMode.Set(2, Defines.MemoryMode.On));
                Configuration.MemoryMode.Get(2, out Defines.MemoryMode mode);
                Assert.Equal(Defines.MemoryMode.On, mode);
                Configuration.MemoryMode.GetDefault(2, out mode);
                Assert.Equal(Defines.MemoryMode.Off, mode);
                // Camera 1 does not support memory mode, and ID 9 is unknown.
                Assert.Equal(Status.NOT_SUPPORTED, Configuration.MemoryMode.Set(1, Defines.MemoryMode.On));
                Assert.Equal(Status.INVALID_DEVICE_ID, Configuration.MemoryMode.Get(9, out _));
            }
            finally
            {
                Configuration.MemoryMode.Set(2, Defines.MemoryMode.Off);
            }
        }

        [Fact]
        public void GigETransfer()
        {
            With(2, cam =>
            {
                var t = cam.GigE.Transfer;
                Assert.True(t.ImageDelay.Supported);
                t.ImageDelay.GetRange(out uint min, out uint max, out uint inc);
                // The upper bound is the frame period at the 0.2 fps minimum: 1e6 / 0.2 =
                // 5,000,000, that is 5 s counted in millionths.
                Assert.Equal(new uint[] { 0, (uint)(1e6 / 0.2), 1 }, new[] { min, max, inc });
                Assert.Equal(Status.Success, t.ImageDelay.Set(1500));
                t.ImageDelay.Get(out uint delay);
                Assert.Equal(1500u, delay);
                t.PacketInterval.GetRange(out min, out max, out inc);
                // 1500 × 8 / 1000 = 12, so 11 is refused and 40 is accepted.
                Assert.Equal(1500u * 8 / 1000, min);            // one packet at 1000 Mb/s
                Assert.Equal(Status.Success, t.PacketInterval.Set(40));
                t.PacketInterval.Get(out uint interval);
                Assert.Equal(40u, interval);
                Assert.Equal(Status.InvalidParameter, t.PacketInterval.Set(min - 1));
            });
            With(1, cam =>
            {
                // The USB camera has no GigE transfer settings.
                Assert.False(cam.GigE.Transfer.PacketInterval.Supported);
                Assert.Equal(Status.NOT_SUPPORTED, cam.GigE.Transfer.ImageDelay.Set(10));
            });
        }

        [Fact]
        public void PowerDelivery()
        {
            With(1, cam =>
            {
                Assert.Equal(Status.Success, cam.PowerDelivery.GetSupported(out bool supported));
                Assert.True(supported);
                cam.PowerDelivery.GetSupportedProfiles(out PowerDeliveryProfile profiles);
                Assert.Equal(PowerDeliveryProfile.Profile5VLowPower | PowerDeliveryProfile.Profile5VHighPower | PowerDeliveryProfile.Profile9V, profiles);
                cam.PowerDelivery.GetProfile(out PowerDeliveryProfile profile);
                // The profile starts at 5 V low power before being switched to 9 V.
                Assert.Equal(PowerDeliveryProfile.Profile5VLowPower, profile);
                Assert.Equal(Status.Success, cam.PowerDelivery.SetProfile(PowerDeliveryProfile.Profile9V));
                cam.PowerDelivery.GetProfile(out profile);
                Assert.Equal(PowerDeliveryProfile.Profile9V, profile);
                Assert.False(cam.PowerDelivery.IsProfileSupported(PowerDeliveryProfile.Profile12V));
                Assert.Equal(Status.InvalidParameter, cam.PowerDelivery.SetProfile(PowerDeliveryProfile.Profile12V));
            });
            With(2, cam =>
            {
                cam.PowerDelivery.GetSupported(out bool supported);
                Assert.False(supported);
                Assert.Equal(Status.NOT_SUPPORTED, cam.PowerDelivery.GetProfile(out _));
            });
        }

        [Fact]
        public void DisplayModePositionAndRender()
        {
            With(1, cam =>
            {
                cam.Display.Mode.Get(out Defines.DisplayMode mode);
                Assert.Equal(Defines.DisplayMode.DiB, mode);
                Assert.Equal(Status.Success, cam.Display.Mode.Set(Defines.DisplayMode.OpenGL));
                // Direct3D is refused, and the mode stays OpenGL as set just before.
                Assert.Equal(Status.NOT_SUPPORTED, cam.Display.Mode.Set(Defines.DisplayMode.Direct3D));
                cam.Display.Mode.Get(out mode);
                Assert.Equal(Defines.DisplayMode.OpenGL, mode);
                Assert.Equal(Status.Success, cam.Display.Position.Set(10, 20));

                var window = new IntPtr(0x1234);                // only stored: nothing is drawn
                // The buffer is allocated as active, so id refers to an existing buffer.
                cam.Memory.Allocate(64, 32, 8, true, out int id);
                Assert.Equal(Status.Success, cam.Display.Render(id, window, DisplayRenderMode.FitToWindow));
                // id + 1 names no allocated buffer, and an unknown render mode value gives
                // INVALID_MODE.
                Assert.Equal(Status.INVALID_MEMORY_POINTER, cam.Display.Render(id + 1, window, DisplayRenderMode.FitToWindow));
                Assert.Equal(Status.INVALID_MODE, cam.Display.Render(id, window, (DisplayRenderMode)0x40000));
            });
        }

        [Fact]
        public void AutoRenderOnEveryFrame()
        {
            With(1, cam =>
            {
                var rendered = new System.Threading.ManualResetEventSlim();
                cam.Display.AutoRender.SetWindow(new IntPtr(0x1234));
                Assert.Equal(Status.Success, cam.Display.AutoRender.SetEnable(true));
                cam.EventFrame += (s, e) => rendered.Set();     // runs after the auto-render handler
                // A small AOI and one active buffer are enough for the single frozen frame that
                // triggers auto-render.
                cam.Size.AOI.Set(0, 0, 64, 16);
                cam.Memory.Allocate(out int _, true);
                Assert.Equal(Status.Success, cam.Acquisition.Freeze(DeviceParameter.Wait));
                Assert.True(rendered.Wait(5000));
                // a failed lock or render would be the camera's last error
                cam.Information.GetLastError(out Status error, out string _);
                Assert.Equal(Status.Success, error);
            });
        }

        [Fact]
        public void DirectRenderer()
        {
            With(1, cam =>
            {
                var dr = cam.DirectRenderer;
                Assert.Equal(Status.Success, dr.GetSupported(out Defines.DisplayMode supported));
                Assert.Equal(Defines.DisplayMode.OpenGL, supported);
                Assert.Equal(Status.Success, dr.SetWindowHandle(0x1234));
                Assert.Equal(Status.Success, dr.SetStealFormat(ColorMode.Mono8));
                dr.GetStealFormat(out ColorMode steal);
                Assert.Equal(ColorMode.Mono8, steal);
                Assert.Equal(Status.INVALID_COLOR_FORMAT, dr.SetStealFormat((ColorMode)999));
                cam.Size.AOI.Set(0, 0, 320, 240);
                dr.GetUserSyncPosRange(out uint lo, out uint hi);
                // The sync range runs from 0 to the AOI height minus 1, so with 240 lines the last
                // valid value is 239 and 240 is refused.
                Assert.Equal(new uint[] { 0, 239 }, new[] { lo, hi });
                Assert.Equal(Status.Success, dr.SetUserSync(100));
                Assert.Equal(Status.InvalidParameter, dr.SetUserSync(240));
                Assert.Equal(Status.Success, dr.SetScaling(true));
                Assert.Equal(Status.Success, dr.VsyncOff());
                Assert.Equal(Status.Success, dr.Update());
            });
        }

        [Fact]
        public void Messaging()
        {
            With(1, cam =>
            {
                Assert.Equal(Status.Success, cam.Messaging.Enable(Message.Frame, new IntPtr(0x1234)));
                Assert.Equal(Status.Success, cam.Messaging.Disable(Message.Frame));
                // An undefined message value is refused, while enabling and disabling Frame
                // succeed.
                Assert.Equal(Status.InvalidParameter, cam.Messaging.Enable((Message)99, new IntPtr(0x1234)));
            });
        }
    }
}
