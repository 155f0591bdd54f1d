/*
 * Controls the packet interval, the microseconds that elapse after sending a packet, through the
 * native is_Transfer entry point. Set and Get pass a single 32-bit value. GetRange and GetDefault
 * both issue the same range command, which fills a RANGE_OF_VALUES_U32 structure, and each copies
 * out different fields of it. GetSupported reads the transfer capability mask and tests the
 * packet-interval bit, and the Supported property wraps it.
 */
using System;
using System.Runtime.InteropServices;
using uEye.Defines;
using uEye.Types;
using uEye;

namespace uEye
{
    public class PacketInterval : IBaseSubCamera
    {
        public PacketInterval(Camera camParent)
            : base(camParent)
        { }

        internal PacketInterval()
            : base()
        { }

        private class ApiWrapper
        {
            [DllImport ("ueye_api_64.dll", EntryPoint = "is_Transfer")]
            static extern unsafe Int32 Transfer_64(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

            [DllImport ("ueye_api.dll", EntryPoint = "is_Transfer", CallingConvention = CallingConvention.Cdecl)]
            static extern unsafe Int32 Transfer_32(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

            /// <summary>
            /// The DLL is chosen by pointer size. A size of 8 bytes means a 64-bit process and
            /// ueye_api_64.dll; otherwise the Cdecl import of ueye_api.dll is used.
            /// </summary>
            public unsafe static Int32 Transfer(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam)
            {
                if (IntPtr.Size == 8)
                {
                    return Transfer_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return Transfer_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
            }

            public class Types
            {
                public Types()
                {
                }
            }

            /// <summary>
            /// These are bit flags in the mask returned by TRANSFER_CMD_QUERY_CAPABILITIES. Only
            /// TRANSFER_CAP_PACKETINTERVAL is tested here.
            /// </summary>
            public enum Caps : int
            {
                TRANSFER_CAP_IMAGEDELAY = 0x00000001,
                TRANSFER_CAP_PACKETINTERVAL = 0x00000020
            }

            public enum Command : int
            {
                TRANSFER_CMD_QUERY_CAPABILITIES = 0x00000000,
                TRANSFER_CMD_SET_IMAGEDELAY_US = 0x000003E8,
                /// <summary>
                /// 0x3ED is 5 above TRANSFER_CMD_SET_IMAGEDELAY_US (0x3E8). The get and range
                /// commands for the packet interval keep the same offset from their image-delay
                /// neighbours.
                /// </summary>
                TRANSFER_CMD_SET_PACKETINTERVAL_US = 0x000003ED,
                TRANSFER_CMD_GET_IMAGEDELAY_US = 0x000007D0,
                TRANSFER_CMD_GET_PACKETINTERVAL_US = 0x000007D5,
                TRANSFER_CMD_GETRANGE_IMAGEDELAY_US = 0x00000BB8,
                TRANSFER_CMD_GETRANGE_PACKETINTERVAL_US = 0x00000BBD,
                TRANSFER_CMD_SET_IMAGE_DESTINATION = 0x00001388,
                TRANSFER_CMD_GET_IMAGE_DESTINATION = 0x00001389,
                TRANSFER_CMD_GET_IMAGE_DESTINATION_CAPABILITIES = 0x0000138A,
            }
        }

        /// <summary>
        /// Sets the Packet Interval value.
        /// </summary>
        /// <param name="u32Value">The new value for Packet Interval</param>
        public unsafe Status Set(UInt32 u32Value)
        {
            Int32 s32Return = 0;

            // u32Value is a by-value parameter on the stack, so its address is passed without
            // pinning, and the size sent is 4 bytes.
            s32Return = ApiWrapper.Transfer(m_CameraHandle, (UInt32)ApiWrapper.Command.TRANSFER_CMD_SET_PACKETINTERVAL_US, &u32Value, (UInt32)Marshal.SizeOf(u32Value));
            return (Status)s32Return;
        }

        /// <summary>
        /// Gets the current Packet Interval setting.
        /// </summary>
        /// <param name="u32Value">Gets the current microseconds that elapse after sending a packet.</param>
        public unsafe Status Get(out UInt32 u32Value)
        {
            Int32 s32Return = 0;

            // The out parameter is pinned because it may live inside a heap object that the
            // garbage collector could move during the call.
            fixed (UInt32* pu32Value = &u32Value)
            {
                s32Return = ApiWrapper.Transfer(m_CameraHandle, (UInt32)ApiWrapper.Command.TRANSFER_CMD_GET_PACKETINTERVAL_US, pu32Value, (UInt32)Marshal.SizeOf(u32Value));
            }

            return (Status)s32Return;
        }

        /// <summary>
        /// Gets the minimum / maximum / incremental range of Packet Interval.
        /// </summary>
        /// <param name="u32Min">Minimum value in microseconds.</param>
        /// <param name="u32Max">Maximum value in microseconds.</param>
        /// <param name="u32Inc">Steping of Packet Interval in microseconds.</param>
        public unsafe Status GetRange(out UInt32 u32Min, out UInt32 u32Max, out UInt32 u32Inc)
        {
            Int32 s32Return = 0;
            // This is a local struct, zero-initialised by new. The native call fills it, and
            // Marshal.SizeOf gives the driver its byte size.
            uEye.Interface.Types.RANGE_OF_VALUES_U32 Range = new uEye.Interface.Types.RANGE_OF_VALUES_U32();

            // The outputs start at zero, so a failed call returns 0, 0, 0 rather than partial
            // data.
            u32Min = u32Max = u32Inc = 0;

            s32Return = ApiWrapper.Transfer(m_CameraHandle, (UInt32)ApiWrapper.Command.TRANSFER_CMD_GETRANGE_PACKETINTERVAL_US, &Range, (UInt32)Marshal.SizeOf(Range));

            if (s32Return == 0)
            {
                u32Min = Range.u32Minimum;
                u32Max = Range.u32Maximum;
                u32Inc = Range.u32Increment;
            }

            return (Status)s32Return;
        }

        /// <summary>
        /// Gets the minimum / maximum / incremental range of Packet Interval.
        /// </summary>
        /// <param name="range">Minimum / Maximum / Increment range</param>
        public Status GetRange(out Range<UInt32> range)
        {
            Status s = Status.Success;

            // The range is created before the call so the out parameter is assigned on every path.
            // On failure its fields stay as constructed.
            range = new Range<UInt32>();

            UInt32 max;
            UInt32 min;
            UInt32 inc;

            // The arguments are ordered min, max, inc to match the raw overload, not the order of
            // the local declarations.
            s = GetRange(out min, out max, out inc);

            if (s == Status.Success)
            {
                range.Minimum = min;
                range.Maximum = max;
                range.Increment = inc;
            }

            return s;
        }

        /// <summary>
        /// Gets the default value of Packet Interval.
        /// </summary>
        /// <param name="u32DefaultValue">Returns the default value for the setting of the Packet Interval</param>
        public unsafe Status GetDefault(out UInt32 u32DefaultValue)
        {
            Int32 s32Return = 0;
            uEye.Interface.Types.RANGE_OF_VALUES_U32 Range = new uEye.Interface.Types.RANGE_OF_VALUES_U32();

            u32DefaultValue = 0;

            // This is the same range command as GetRange, but only the u32Default field of the
            // filled structure is used.
            s32Return = ApiWrapper.Transfer(m_CameraHandle, (UInt32)ApiWrapper.Command.TRANSFER_CMD_GETRANGE_PACKETINTERVAL_US, &Range, (UInt32)Marshal.SizeOf(Range));

            if (s32Return == 0)
            {
                u32DefaultValue = Range.u32Default;
            }

            return (Status)s32Return;
        }

        /// <summary>
        /// Gets the support status of Packet Interval.
        /// </summary>
        /// <param name="bSupported">Support status of Packet Interval</param>
        public unsafe Status GetSupported(out Boolean bSupported)
        {
            Int32 s32Return = 0;
            UInt32 u32Caps = 0;
            bSupported = false;

            s32Return = ApiWrapper.Transfer(m_CameraHandle, (UInt32)ApiWrapper.Command.TRANSFER_CMD_QUERY_CAPABILITIES, &u32Caps, (UInt32)Marshal.SizeOf(u32Caps));

            // Both success and the set bit are required. A mask of 0x21 gives 0x21 & 0x20 = 0x20
            // and counts as supported, while 0x01 gives 0 and does not.
            if (s32Return == 0 && (u32Caps & (UInt32)ApiWrapper.Caps.TRANSFER_CAP_PACKETINTERVAL) == (UInt32)ApiWrapper.Caps.TRANSFER_CAP_PACKETINTERVAL)
            {
                bSupported = true;
            }

            return (Status)s32Return;
        }

        public Boolean Supported
        {
            get
            {
                Boolean b;
                // The Status is discarded. A failed query reads as false because GetSupported sets
                // b to false before calling the driver.
                GetSupported(out b);
                return b;
            }
        }

    }
}
