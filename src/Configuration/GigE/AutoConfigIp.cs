/*
 * Routes IP configuration calls to the native is_IpConfig entry point, choosing the 64-bit or
 * 32-bit library at run time from the pointer size. The private ApiWrapper pins the caller's
 * buffer or uint so native code gets a fixed address during the call. It then forwards the camera
 * id, a Mac value, a command code and a byte size unchanged. The Command, Caps and Mac types give
 * those arguments their shape.
 */
using System;
using System.Runtime.InteropServices;

namespace uEye.Configuration.GigE
{
    public static class AutoConfigIp
    {
        /// <summary>
        /// Private and nested, so only code inside AutoConfigIp can reach these calls.
        /// </summary>
        private class ApiWrapper
        {
            /// <summary>
            /// Both imports bind the same entry point and differ only in library name; each library
            /// is loaded only when its import is first called.
            /// </summary>
            [DllImport("ueye_api_64", EntryPoint = "is_IpConfig", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe int IpConfig_64(int s32Id, Types.Mac mac, uint u32Command, void* pParam, uint u32Size);
            [DllImport("ueye_api", EntryPoint = "is_IpConfig", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe int IpConfig_32(int s32Id, Types.Mac mac, uint u32Command, void* pParam, uint u32Size);

            /// <summary>
            /// Pins the array's first element, so pParam must be non-null with at least one
            /// element. u32Size is passed as given rather than taken from the array length, so the
            /// caller must keep the two consistent.
            /// </summary>
            public static unsafe int IpConfig(int s32Id, Types.Mac mac, uint u32Command, byte[] pParam, uint u32Size)
            {
                fixed (void* pParam_ = &pParam[0])
                {
                    // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, which picks the
                    // matching native library.
                    if (IntPtr.Size == 8)
                    {
                        return IpConfig_64(s32Id, mac, u32Command, pParam_, u32Size);
                    }
                    else
                    {
                        return IpConfig_32(s32Id, mac, u32Command, pParam_, u32Size);
                    }
                }
            }

            /// <summary>
            /// Pins a single uint so native code can read or write it in place, and any write is
            /// visible through the ref after return.
            /// </summary>
            public static unsafe int IpConfig(int s32Id, Types.Mac mac, uint u32Command, ref uint pParam, uint u32Size)
            {
                fixed (void* pParam_ = &pParam)
                {
                    if (IntPtr.Size == 8)
                    {
                        return IpConfig_64(s32Id, mac, u32Command, pParam_, u32Size);
                    }
                    else
                    {
                        return IpConfig_32(s32Id, mac, u32Command, pParam_, u32Size);
                    }
                }
            }

            public enum Command
            {
                IPCONFIG_CMD_QUERY_CAPABILITIES = 0,
                IPCONFIG_CMD_SET_PERSISTENT_IP = 16842752,
                IPCONFIG_CMD_SET_DHCP_ENABLED = 16908288,
                IPCONFIG_CMD_SET_AUTOCONFIG_IP = 17039360,
                IPCONFIG_CMD_SET_AUTOCONFIG_IP_BYDEVICE = 17039616,
                IPCONFIG_CMD_GET_PERSISTENT_IP = 33619968,
                IPCONFIG_CMD_GET_DHCP_ENABLED = 33685504,
                IPCONFIG_CMD_GET_AUTOCONFIG_IP = 33816576,
                IPCONFIG_CMD_GET_AUTOCONFIG_IP_BYDEVICE = 33816832
            }

            /// <summary>
            /// Capability bits combine, e.g. 1 | 4 = 5 reports persistent IP and auto-config IP but
            /// not DHCP.
            /// </summary>
            public enum Caps
            {
                IPCONFIG_CAP_PERSISTENT_IP_SUPPORTED = 1,
                IPCONFIG_CAP_DHCP_SUPPORTED = 2,
                IPCONFIG_CAP_AUTOCONFIG_IP_SUPPORTED = 4
            }

            public class Types
            {
                /// <summary>
                /// The six octets are stored inline, so Mac is passed by value to the native call
                /// with no separate buffer.
                /// </summary>
                public unsafe struct Mac
                {
                    public fixed byte octect[6];
                }
            }
        }
    }
}
