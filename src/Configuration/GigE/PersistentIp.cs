/*
 * Wraps the native is_IpConfig call and picks the 64-bit or 32-bit library from the pointer size,
 * in the same way as AutoConfigIp. Unlike AutoConfigIp, it takes the parameter as a raw pointer
 * and does not pin a managed buffer itself.
 */
using System;
using System.Runtime.InteropServices;

namespace uEye.Configuration.GigE
{
    public static class PersistentIp
    {
        private class ApiWrapper
        {
            [DllImport("ueye_api_64", EntryPoint = "is_IpConfig", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe int IpConfig_64(int s32Id, Types.Mac mac, uint u32Command, void* pParam, uint u32Size);
            [DllImport("ueye_api", EntryPoint = "is_IpConfig", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe int IpConfig_32(int s32Id, Types.Mac mac, uint u32Command, void* pParam, uint u32Size);

            /// <summary>
            /// The pointer is forwarded untouched, so the caller must pin or allocate the memory
            /// and keep u32Size bytes valid until the call returns.
            /// </summary>
            public static unsafe int IpConfig(int s32Id, Types.Mac mac, uint u32Command, void* pParam, uint u32Size)
            {
                if (IntPtr.Size == 8)
                {
                    return IpConfig_64(s32Id, mac, u32Command, pParam, u32Size);
                }
                else
                {
                    return IpConfig_32(s32Id, mac, u32Command, pParam, u32Size);
                }
            }

            public enum Command
            {
                IPCONFIG_CMD_QUERY_CAPABILITIES = 0,
                IPCONFIG_CMD_SET_PERSISTENT_IP = 16842752,
                IPCONFIG_CMD_SET_AUTOCONFIG_IP = 17039360,
                IPCONFIG_CMD_SET_AUTOCONFIG_IP_BYDEVICE = 17039616,
                IPCONFIG_CMD_GET_PERSISTENT_IP = 33619968,
                IPCONFIG_CMD_GET_AUTOCONFIG_IP = 33816576,
                IPCONFIG_CMD_GET_AUTOCONFIG_IP_BYDEVICE = 33816832
            }

            /// <summary>
            /// These are bit values, so 1 | 4 = 5 means both capabilities are present.
            /// </summary>
            public enum Caps
            {
                IPCONFIG_CAP_PERSISTENT_IP_SUPPORTED = 1,
                IPCONFIG_CAP_AUTOCONFIG_IP_SUPPORTED = 4
            }

            public class Types
            {
                public unsafe struct Mac
                {
                    public fixed byte octect[6];
                }
            }
        }
    }
}
