/*
 * Forwards a packet-filter setting for a network adapter to the native is_SetPacketFilter entry
 * point and returns its integer result as a Status. Set converts the filter enum to an unsigned
 * value, and the private wrapper picks the 32- or 64-bit library at each call.
 */
using System;
using System.Runtime.InteropServices;
using uEye.Defines;

namespace uEye.Configuration.GigE
{
    public static class PacketFilter
    {
        public static Defines.Status Set(int s32AdapterId, uEye.Defines.PacketFilter filter)
        {
            int ret = 0;

            ret = ApiWrapper.PacketFilter(s32AdapterId, System.Convert.ToUInt32(filter));

            return (Status)ret;
        }

        private class ApiWrapper
        {

            [DllImport("ueye_api_64", EntryPoint = "is_SetPacketFilter", CallingConvention = CallingConvention.Cdecl)]
            private static extern int PacketFilter_64(Int32 s32Cam, uint u32Value);
            [DllImport("ueye_api", EntryPoint = "is_SetPacketFilter", CallingConvention = CallingConvention.Cdecl)]
            private static extern int PacketFilter_32(Int32 s32Cam, uint u32Value);

            /// <summary>
            /// IntPtr.Size is 8 only in a 64-bit process, so this selects ueye_api_64 there and
            /// ueye_api otherwise; both import the same entry point.
            /// </summary>
            public static int PacketFilter(Int32 s32Cam, uint u32Value)
            {
                int iRet = 0;

                if (IntPtr.Size == 8)
                {
                    iRet = PacketFilter_64(s32Cam, u32Value);
                }
                else
                {
                    iRet = PacketFilter_32(s32Cam, u32Value);
                }

                return iRet;
            }

            public class Types
            {
                public Types() { }
            }
        }
    }
}
