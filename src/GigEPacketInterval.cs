/*
 * Reads and writes the GigE packet interval, in microseconds, via native is_Transfer with a
 * command code, buffer pointer and buffer size. Get and Set move a single UInt32. GetRange and
 * GetDefault share one range command and pick different fields from a RANGE_OF_VALUES_U32.
 * GetSupported tests the packet-interval bit of the capability mask, and the nested ApiWrapper
 * picks the library by pointer size.
 */
using System;
using uEye.Defines;
using uEye.Interface;
using uEye.Types;

namespace uEye
{
    public class GigEPacketInterval : IBaseSubCamera
    {
        #region constructors

        public GigEPacketInterval( Camera camParent )
            : base(camParent)
        {

        }

        internal GigEPacketInterval()
        {
        }

        #endregion

        #region methods

        /// <summary>
        /// Command 1005 sets the interval from the address of the by-value parameter, which needs
        /// no pinning; the size is 4 bytes.
        /// </summary>
        public unsafe Status Set( UInt32 u32Value )
        {
            Int32 ret = ApiWrapper.Transfer( m_CameraHandle,
                (UInt32)ApiWrapper.Command.TRANSFER_CMD_SET_PACKETINTERVAL_US,
                &u32Value,
                (UInt32)System.Runtime.InteropServices.Marshal.SizeOf(u32Value)
                );

            return (Status)ret;
        }

        /// <summary>
        /// The out parameter's address is pinned with fixed because it could point into a movable
        /// object. The native call writes the interval directly into it with command 2005.
        /// </summary>
        public unsafe Status Get( out UInt32 u32Value )
        {
            int ret = 0;
            fixed ( UInt32 *p_u32Value = &u32Value )
            {
                ret = ApiWrapper.Transfer( m_CameraHandle,
                (UInt32)ApiWrapper.Command.TRANSFER_CMD_GET_PACKETINTERVAL_US,
                p_u32Value,
                (UInt32)System.Runtime.InteropServices.Marshal.SizeOf( u32Value )
                );
            }
            return (Status)ret;
        }

        /// <summary>
        /// Zeroes all three outputs before command 3005, so they stay 0 unless the call returns
        /// Success. On Success, min, max and increment are copied from the struct.
        /// </summary>
        public unsafe Status GetRange( out UInt32 u32Min, out UInt32 u32Max, out UInt32 u32Inc )
        {
            Interface.Types.RANGE_OF_VALUES_U32 range = new Interface.Types.RANGE_OF_VALUES_U32();

            u32Max = u32Min = u32Inc = 0;

            int ret = ApiWrapper.Transfer( m_CameraHandle,
                (UInt32)ApiWrapper.Command.TRANSFER_CMD_GETRANGE_PACKETINTERVAL_US,
                &range,
                (UInt32)System.Runtime.InteropServices.Marshal.SizeOf( typeof( Interface.Types.RANGE_OF_VALUES_U32 ) )
                );

            if( ret == (int)Status.Success )
            {
                u32Min = range.u32Minimum;
                u32Max = range.u32Maximum;
                u32Inc = range.u32Increment;
            }

            return (Status)ret;
        }

        /// <summary>
        /// Wraps the three-value overload. On failure the returned Range stays default-constructed
        /// and the failing Status is passed on.
        /// </summary>
        public Status GetRange( out Range<UInt32> range )
        {
            range = new Range<UInt32>();

            UInt32 max, min, inc;

            Status ret = GetRange( out min, out max, out inc );

            if( ret == Status.Success )
            {
                range.Minimum = min;
                range.Maximum = max;
                range.Increment = inc;
            }

            return ret;
        }

        /// <summary>
        /// Sends the same 3005 range command and keeps only u32Default, which stays 0 on failure.
        /// </summary>
        public unsafe Status GetDefault( out UInt32 u32DefaultValue )
        {
            Interface.Types.RANGE_OF_VALUES_U32 range = new Interface.Types.RANGE_OF_VALUES_U32();

            u32DefaultValue = 0;

            int ret = ApiWrapper.Transfer( m_CameraHandle,
                (UInt32)ApiWrapper.Command.TRANSFER_CMD_GETRANGE_PACKETINTERVAL_US,
                &range,
                (UInt32)System.Runtime.InteropServices.Marshal.SizeOf( typeof( Interface.Types.RANGE_OF_VALUES_U32 ) )
                );

            if( ret == (int)Status.Success )
            {
                u32DefaultValue = range.u32Default;
            }

            return (Status)ret;
        }

        /// <summary>
        /// Tests bit 0x20 of the capability mask. A mask of 0x21 or 0x20 reports support, but 0x01
        /// alone does not. A non-Success status leaves bSupported false regardless of the mask.
        /// </summary>
        public unsafe Status GetSupported( out bool bSupported )
        {
            UInt32 u32Caps = 0;
            bSupported = false;

            int ret = ApiWrapper.Transfer( m_CameraHandle,
                (UInt32)ApiWrapper.Command.TRANSFER_CMD_QUERY_CAPABILITIES,
                &u32Caps,
                (UInt32)System.Runtime.InteropServices.Marshal.SizeOf( u32Caps )
                );

            if( ret == (int)Status.Success && ( u32Caps & (UInt32)ApiWrapper.Caps.TRANSFER_CAP_PACKETINTERVAL ) == (UInt32)ApiWrapper.Caps.TRANSFER_CAP_PACKETINTERVAL )
            {
                bSupported = true;
            }

            return (Status)ret;
        }

        #endregion

        #region properties

        /// <summary>
        /// Makes the capability query on each read and throws the Status away, so a failed query
        /// shows as false.
        /// </summary>
        public bool Supported
        {
            get
            {
                bool supported;
                GetSupported( out supported );
                return supported;
            }
        }

        #endregion

        #region apiwrapper

        private class ApiWrapper
        {
            #region types

            /// <summary>
            /// Capability bits: 0x01 is image delay and 0x20 is packet interval; this class tests
            /// only 0x20.
            /// </summary>
            internal enum Caps
            {
                TRANSFER_CAP_IMAGEDELAY                             = 0x01,
                TRANSFER_CAP_PACKETINTERVAL                         = 0x20,
            }

            /// <summary>
            /// Packet-interval commands are the image-delay ones plus 5: set 1005, get 2005, range
            /// 3005.
            /// </summary>
            internal enum Command
            {
                TRANSFER_CMD_QUERY_CAPABILITIES                     = 0,
                TRANSFER_CMD_SET_IMAGEDELAY_US                      = 1000,
                TRANSFER_CMD_SET_PACKETINTERVAL_US                  = 1005,
                TRANSFER_CMD_GET_IMAGEDELAY_US                      = 2000,
                TRANSFER_CMD_GET_PACKETINTERVAL_US                  = 2005,
                TRANSFER_CMD_GETRANGE_IMAGEDELAY_US                 = 3000,
                TRANSFER_CMD_GETRANGE_PACKETINTERVAL_US             = 3005,
                TRANSFER_CMD_SET_IMAGE_DESTINATION                  = 5000,
                TRANSFER_CMD_GET_IMAGE_DESTINATION                  = 5001,
                TRANSFER_CMD_GET_IMAGE_DESTINATION_CAPABILITIES     = 5002,
            }

            #endregion

            #region methods

            #region unmanaged

            [System.Runtime.InteropServices.DllImport( "ueye_api_64", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "is_Transfer" )]
            unsafe static extern Int32 Transfer_64(
                Int32 s32CamHandle,
                UInt32 u32Command,
                void* pParam,
                UInt32 u32SizeOfParam );

            [System.Runtime.InteropServices.DllImport( "ueye_api", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl, EntryPoint = "is_Transfer" )]
            unsafe static extern Int32 Transfer_32(
                Int32 s32CamHandle,
                UInt32 u32Command,
                void* pParam,
                UInt32 u32SizeOfParam );

            #endregion

            /// <summary>
            /// Forwards to the 64-bit library when IntPtr.Size is 8 and to the 32-bit one
            /// otherwise, returning its result unchanged.
            /// </summary>
            public static unsafe Int32 Transfer(
                Int32 s32CamHandle,
                UInt32 u32Command,
                void* pParam,
                UInt32 u32SizeOfParam )
            {
                if( System.IntPtr.Size == 8 )
                {
                    return Transfer_64(
                        s32CamHandle,
                        u32Command,
                        pParam,
                        u32SizeOfParam );
                }

                return Transfer_32(
                    s32CamHandle,
                    u32Command,
                    pParam,
                    u32SizeOfParam );
            }

            #endregion

            #region internal classes

            internal class Types
            {
            }

            #endregion
        }

        #endregion
    }
}
