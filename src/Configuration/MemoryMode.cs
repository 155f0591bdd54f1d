/*
 * Sets and reads a device's memory mode, its default and its supported modes through
 * Interface.DeviceFeature.Func, addressing the camera by device ID. Each method ORs the
 * DeviceEnumeration.UseDeviceID flag into the id, passes one 32-bit unsigned value by address, and
 * casts the integer result to Status.
 */
using System.Runtime.InteropServices;
using uEye.Defines;
using uEye.Interface;
namespace uEye.Configuration
{
    public static class MemoryMode
    {
        public static unsafe Status Set(int deviceID, uEye.Defines.MemoryMode mode)
        {
            // The flag is OR-ed into the local copy of the parameter, so the caller's id is not
            // changed; an id that already carries the flag is unaffected by a second OR.
            deviceID |= (int)uEye.Defines.DeviceEnumeration.UseDeviceID;
            uint n32Mode = (uint)mode;
            uint cmd = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_SET_MEMORY_MODE_ENABLE;
            uint uncbSizeOfParam = (uint)Marshal.SizeOf(n32Mode);
            return(Status)Interface.DeviceFeature.Func(deviceID, cmd, &n32Mode, uncbSizeOfParam);
        }

        public static unsafe Status Get(int deviceID, out uEye.Defines.MemoryMode mode)
        {
            uEye.Defines.Status statusRet = Status.Success;
            mode = uEye.Defines.MemoryMode.Off;

            deviceID |= (int)uEye.Defines.DeviceEnumeration.UseDeviceID;
            uint n32Mode = 0;
            uint cmd = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_MEMORY_MODE_ENABLE;
            uint uncbSizeOfParam = (uint)Marshal.SizeOf(n32Mode);
            statusRet = (Status)Interface.DeviceFeature.Func(deviceID, cmd, &n32Mode, uncbSizeOfParam);
            // On success the raw returned number is cast to MemoryMode as is; on failure mode is
            // set to 0, replacing the Off assigned earlier.
            mode = (statusRet == uEye.Defines.Status.Success) ? (uEye.Defines.MemoryMode)n32Mode : 0;
            return statusRet;
        }

        public static unsafe Status GetDefault(int deviceID, out uEye.Defines.MemoryMode mode)
        {
            uEye.Defines.Status statusRet = Status.Success;
            mode = uEye.Defines.MemoryMode.Off;

            deviceID |= (int)uEye.Defines.DeviceEnumeration.UseDeviceID;
            uint n32Mode = 0;
            // Reads the default rather than the current mode; failure handling matches Get.
            uint cmd = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_MEMORY_MODE_ENABLE_DEFAULT;
            uint uncbSizeOfParam = (uint)Marshal.SizeOf(n32Mode);
            statusRet = (Status)Interface.DeviceFeature.Func(deviceID, cmd, &n32Mode, uncbSizeOfParam);
            mode = (statusRet == uEye.Defines.Status.Success) ? (uEye.Defines.MemoryMode)n32Mode : 0;
            return statusRet;
        }

        public static unsafe Status GetSupported(int deviceID, out uEye.Defines.MemoryMode mode)
        {
            uEye.Defines.Status statusRet = Status.Success;
            mode = uEye.Defines.MemoryMode.Off;

            deviceID |= (int)uEye.Defines.DeviceEnumeration.UseDeviceID;
            uint n32Mode = 0;
            uint cmd = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_MEMORY_MODE_ENABLE_SUPPORTED;
            uint uncbSizeOfParam = (uint)Marshal.SizeOf(n32Mode);
            // The supported modes come back in the same out type as Get; on failure the out value
            // is 0.
            statusRet = (Status)Interface.DeviceFeature.Func(deviceID, cmd, &n32Mode, uncbSizeOfParam);
            mode = (statusRet == uEye.Defines.Status.Success) ? (uEye.Defines.MemoryMode)n32Mode : 0;
            return statusRet;
        }
    }
}
