/*
 * Controls multicast for cameras through Interface.Multicast.Func in three scopes. Init, Deinit,
 * Virtual and System pass 0 as the camera argument; Virtual adds, removes, clears, stores and
 * loads read-only device entries built from IPv4 addresses. Device passes a device ID with the
 * DeviceEnumeration.UseDeviceID flag OR-ed in, and reads or writes one camera's multicast support,
 * enable flag and group address. Every call returns the native result as a Status.
 */
using System.Net;
using System.Runtime.InteropServices;
using uEye.Defines;
using uEye.Interface;

namespace uEye.Configuration
{
    public static class Multicast
    {
        public static unsafe uEye.Defines.Status Init()
        {
            // Commands that carry no data pass a null pointer and a size of 0.
            return uEye.Interface.Multicast.Func(0, (uint)uEye.Interface.Multicast.Command.IS_PMC_CMD_INITIALIZE, null, 0);
        }

        public static unsafe uEye.Defines.Status Deinit()
        {
            return uEye.Interface.Multicast.Func(0, (uint)uEye.Interface.Multicast.Command.IS_PMC_CMD_DEINITIALIZE, null, 0);
        }

        public static class Virtual
        {
            /// <summary>
            /// Builds a read-only device descriptor from the camera's IPv4 address, the multicast
            /// group's IPv4 address, the camera id and the error-handling mode, then asks the
            /// native side to add it.
            /// </summary>
            public static unsafe Status Add(IPAddress deviceAddr, IPAddress multicastAddr, int cameraId, uEye.Defines.Multicast.ErrorHandling errorMode)
            {
                Interface.Multicast.Types.IS_PMC_READONLYDEVICEDESCRIPTOR descriptor = new Interface.Multicast.Types.IS_PMC_READONLYDEVICEDESCRIPTOR();

                // GetAddressBytes returns the octets in network order, so by1 receives the first
                // octet of the dotted form: for a.b.c.d, by1 = a and by4 = d. Only the first four
                // bytes are read.
                byte[] cameraIpAddress = deviceAddr.GetAddressBytes();
                descriptor.ipCamera.by1 = cameraIpAddress[0];
                descriptor.ipCamera.by2 = cameraIpAddress[1];
                descriptor.ipCamera.by3 = cameraIpAddress[2];
                descriptor.ipCamera.by4 = cameraIpAddress[3];

                byte[] multicastIpAddress = multicastAddr.GetAddressBytes();
                descriptor.ipMulticast.by1 = multicastIpAddress[0];
                descriptor.ipMulticast.by2 = multicastIpAddress[1];
                descriptor.ipMulticast.by3 = multicastIpAddress[2];
                descriptor.ipMulticast.by4 = multicastIpAddress[3];

                descriptor.s32CameraId = cameraId;

                descriptor.u32ErrorHandlingMode = (uint)errorMode;

                // The native call gets the address and marshalled size of this local struct;
                // because it is a local, that address is valid only for the duration of the call.
                return uEye.Interface.Multicast.Func(0, (uint)uEye.Interface.Multicast.Command.IS_PMC_CMD_ADDMCDEVICE, &descriptor, (uint)Marshal.SizeOf(descriptor));
            }

            public static unsafe Status Remove(IPAddress deviceAddr)
            {
                // Only the camera address is filled in; every other field keeps the zero default
                // of a newly created struct.
                Interface.Multicast.Types.IS_PMC_READONLYDEVICEDESCRIPTOR descriptor = new Interface.Multicast.Types.IS_PMC_READONLYDEVICEDESCRIPTOR();

                byte[] cameraIpAddress = deviceAddr.GetAddressBytes();
                descriptor.ipCamera.by1 = cameraIpAddress[0];
                descriptor.ipCamera.by2 = cameraIpAddress[1];
                descriptor.ipCamera.by3 = cameraIpAddress[2];
                descriptor.ipCamera.by4 = cameraIpAddress[3];

                return uEye.Interface.Multicast.Func(0, (uint)uEye.Interface.Multicast.Command.IS_PMC_CMD_REMOVEMCDEVICE, &descriptor, (uint)Marshal.SizeOf(descriptor));
            }

            /// <summary>
            /// Clear removes all entries, Store stores them and Load loads them.
            /// </summary>
            public static unsafe Status Clear()
            {
                return uEye.Interface.Multicast.Func(0, (uint)uEye.Interface.Multicast.Command.IS_PMC_CMD_REMOVEALLMCDEVICES, null, 0);
            }

            public static unsafe Status Store()
            {
                return uEye.Interface.Multicast.Func(0, (uint)uEye.Interface.Multicast.Command.IS_PMC_CMD_STOREDEVICES, null, 0);
            }

            public static unsafe Status Load()
            {
                return uEye.Interface.Multicast.Func(0, (uint)uEye.Interface.Multicast.Command.IS_PMC_CMD_LOADDEVICES, null, 0);
            }
        }

        public static class Device
        {
            /// <summary>
            /// deviceID | UseDeviceID sets the flag on the value passed, leaving deviceID itself
            /// unchanged.
            /// </summary>
            public static unsafe Status GetSupported(int deviceID, out uEye.Defines.Multicast.Supported supported)
            {
                Status nRet = Status.Success;
                uint n32Supported = 0;

                // On success the raw value is cast to the Supported flags type; on failure
                // supported is 0.
                nRet = uEye.Interface.Multicast.Func(deviceID | (int)uEye.Defines.DeviceEnumeration.UseDeviceID, (uint)uEye.Interface.Multicast.Command.IS_AMC_CMD_GET_MC_SUPPORTED, &n32Supported, (uint)Marshal.SizeOf(n32Supported));

                supported = (nRet == Status.Success) ? (uEye.Defines.Multicast.Supported)n32Supported : 0;

                return nRet;
            }

            /// <summary>
            /// Reduces the flag-valued overload to a single yes or no.
            /// </summary>
            public static Status GetSupported(int deviceID, out bool supported)
            {
                Status nRet = Status.Success;
                uEye.Defines.Multicast.Supported n32Supported;

                nRet = GetSupported(deviceID, out n32Supported);

                // True only when the call succeeded and every bit of the Device flag is set in the
                // returned value; other flags in the value do not matter.
                supported = ((nRet == Status.Success) && ((n32Supported & uEye.Defines.Multicast.Supported.Device) == uEye.Defines.Multicast.Supported.Device) && ((n32Supported & uEye.Defines.Multicast.Supported.Device) == uEye.Defines.Multicast.Supported.Device));

                return nRet;
            }

            public static unsafe Status SetEnable(int deviceID, bool enable)
            {
                uint n32Enable = enable ? 1U : 0U;
                return uEye.Interface.Multicast.Func(deviceID | (int)uEye.Defines.DeviceEnumeration.UseDeviceID, (uint)uEye.Interface.Multicast.Command.IS_AMC_CMD_SET_MC_ENABLED, &n32Enable, (uint)Marshal.SizeOf(n32Enable));
            }

            public static unsafe Status GetEnable(int deviceID, out bool enable)
            {
                Status nRet = Status.Success;
                uint n32Enable = 0U;

                nRet = uEye.Interface.Multicast.Func(deviceID | (int)uEye.Defines.DeviceEnumeration.UseDeviceID, (uint)uEye.Interface.Multicast.Command.IS_AMC_CMD_GET_MC_ENABLED, &n32Enable, (uint)Marshal.SizeOf(n32Enable));

                // Any non-zero value counts as enabled, not only 1.
                enable = (nRet == Status.Success) && (n32Enable != 0U);

                return nRet;
            }

            public static unsafe Status SetAddress(int deviceID, IPAddress multicastAddr)
            {
                Defines.Status nRet = Status.Success;
                Interface.Types.ETH_ADDR_IPV4 pAddress = new Interface.Types.ETH_ADDR_IPV4();

                // The four octets are copied in network order, as in Virtual.Add.
                byte[] multicastIpAddress = multicastAddr.GetAddressBytes();
                pAddress.by1 = multicastIpAddress[0];
                pAddress.by2 = multicastIpAddress[1];
                pAddress.by3 = multicastIpAddress[2];
                pAddress.by4 = multicastIpAddress[3];

                nRet = uEye.Interface.Multicast.Func(deviceID | (int)uEye.Defines.DeviceEnumeration.UseDeviceID, (uint)uEye.Interface.Multicast.Command.IS_AMC_CMD_SET_MC_IP, &pAddress, (uint)Marshal.SizeOf(pAddress));

                return nRet;
            }

            public static unsafe Status GetAddress(int deviceID, out IPAddress multicastAddr)
            {
                Defines.Status nRet = Status.Success;
                Interface.Types.ETH_ADDR_IPV4 pAddress = new Interface.Types.ETH_ADDR_IPV4();

                nRet = uEye.Interface.Multicast.Func(deviceID | (int)uEye.Defines.DeviceEnumeration.UseDeviceID, (uint)uEye.Interface.Multicast.Command.IS_AMC_CMD_GET_MC_IP, &pAddress, (uint)Marshal.SizeOf(pAddress));

                // On failure the out address is null, so callers must check the Status before
                // using it.
                multicastAddr = (nRet == Status.Success) ? new IPAddress((long)pAddress.u16Addr) : null;

                return nRet;
            }
        }

        /// <summary>
        /// System-wide switch: both methods pass 0 as the camera argument and use a 32-bit value of
        /// 1 or 0.
        /// </summary>
        public static class System
        {
            public static unsafe Status SetEnable(bool enable)
            {
                uint n32Enable = enable ? 1U : 0U;
                return uEye.Interface.Multicast.Func(0, (uint)uEye.Interface.Multicast.Command.IS_PMC_CMD_SYSTEM_SET_ENABLE, &n32Enable, (uint)Marshal.SizeOf(n32Enable));
            }

            public static unsafe Status GetEnable(out bool enable)
            {
                Status nRet = Status.Success;
                uint n32Enable = 0U;

                nRet = uEye.Interface.Multicast.Func(0, (uint)uEye.Interface.Multicast.Command.IS_PMC_CMD_SYSTEM_GET_ENABLE, &n32Enable, (uint)Marshal.SizeOf(n32Enable));

                // Decoded like Device.GetEnable: success and any non-zero value mean enabled.
                enable = (nRet == Status.Success) && (n32Enable != 0U);

                return nRet;
            }
        }
    }
}
