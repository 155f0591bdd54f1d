/*
 * Reads and writes the GigE image delay, in microseconds, through the native is_Transfer function.
 * That function takes a command code, a pointer to a buffer and the buffer's byte size. Set and
 * Get exchange one UInt32. GetRange and GetDefault send the same range command and read different
 * fields of a RANGE_OF_VALUES_U32, while GetSupported checks the image-delay bit of the capability
 * mask. The nested ApiWrapper selects the 64-bit or 32-bit native library on each call.
 */
using System;
using uEye.Defines;
using uEye.Interface;
using uEye.Types;

namespace uEye
{
    public class GigEImageDelay : IBaseSubCamera
    {
        #region constructors

        public GigEImageDelay( Camera camParent )
            : base(camParent)
        {

        }

        internal GigEImageDelay()
        {

        }

        #endregion

        #region methods

        /// <summary>
        /// u32Value is a by-value parameter, so its address is stable and can be passed directly;
        /// the size argument is 4 bytes.
        /// </summary>
        public unsafe Status Set( UInt32 u32Value )
        {
            Int32 ret = ApiWrapper.Transfer( m_CameraHandle,
                (UInt32)ApiWrapper.Command.TRANSFER_CMD_SET_IMAGEDELAY_US,
                &u32Value,
                (UInt32)System.Runtime.InteropServices.Marshal.SizeOf(u32Value)
                );

            return (Status)ret;
        }

        /// <summary>
        /// An out parameter may refer to a field of a heap object that the garbage collector can
        /// move. Its address must therefore be pinned with fixed for the native call, which writes
        /// the delay straight into it.
        /// </summary>
        public unsafe Status Get( out UInt32 u32Value )
        {
            int ret = 0;
            fixed( UInt32 *p_u32Value = &u32Value )
            {
                 ret = ApiWrapper.Transfer( m_CameraHandle,
                (UInt32)ApiWrapper.Command.TRANSFER_CMD_GET_IMAGEDELAY_US,
                p_u32Value,
                (UInt32)System.Runtime.InteropServices.Marshal.SizeOf( u32Value )
                );
            }
            return (Status)ret;
        }

        /// <summary>
        /// The outputs are zeroed first, so a failed call leaves 0, 0, 0. The struct's marshalled
        /// size, taken from its type, is passed as the buffer size.
        /// </summary>
        public unsafe Status GetRange( out UInt32 u32Min, out UInt32 u32Max, out UInt32 u32Inc )
        {
            Interface.Types.RANGE_OF_VALUES_U32 range = new Interface.Types.RANGE_OF_VALUES_U32();

            u32Max = u32Min = u32Inc = 0;

            int ret = ApiWrapper.Transfer( m_CameraHandle,
                (UInt32)ApiWrapper.Command.TRANSFER_CMD_GETRANGE_IMAGEDELAY_US,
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
        /// Delegates to the three-value overload and copies into the new Range only on Success;
        /// otherwise the caller gets a default-constructed Range.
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
        /// Uses the same range command as GetRange and keeps only u32Default, which stays 0 on
        /// failure.
        /// </summary>
        public unsafe Status GetDefault( out UInt32 u32DefaultValue )
        {
            Interface.Types.RANGE_OF_VALUES_U32 range = new Interface.Types.RANGE_OF_VALUES_U32();

            u32DefaultValue = 0;

            int ret = ApiWrapper.Transfer( m_CameraHandle,
                (UInt32)ApiWrapper.Command.TRANSFER_CMD_GETRANGE_IMAGEDELAY_US,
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
        /// Queries the capability mask and tests bit 0x01. A mask of 0x21 reports support, but 0x20
        /// alone does not. Any non-Success status also leaves bSupported false.
        /// </summary>
        public unsafe Status GetSupported( out bool bSupported )
        {
            UInt32 u32Caps = 0;
            bSupported = false;

            int ret = ApiWrapper.Transfer( m_CameraHandle,
                (UInt32)ApiWrapper.Command.TRANSFER_CMD_QUERY_CAPABILITIES,
                &u32Caps,
                (UInt32)System.Runtime.InteropServices.Marshal.SizeOf(u32Caps)
                );

            if( ret == (int)Status.Success && ( u32Caps & (UInt32)ApiWrapper.Caps.TRANSFER_CAP_IMAGEDELAY ) == (UInt32)ApiWrapper.Caps.TRANSFER_CAP_IMAGEDELAY )
            {
                bSupported = true;
            }

            return (Status) ret;
        }

        #endregion

        #region properties

        /// <summary>
        /// Issues the capability query on every access and discards the Status, so a failed query
        /// reads as false.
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
            /// Bit flags in the mask returned by the capabilities command; 0x20 is the
            /// packet-interval bit.
            /// </summary>
            internal enum Caps
            {
                TRANSFER_CAP_IMAGEDELAY                             = 0x01,
                TRANSFER_CAP_PACKETINTERVAL                         = 0x20,
            }

            /// <summary>
            /// Command values are grouped by thousands: 0 queries capabilities, the 1000s set, the
            /// 2000s get, the 3000s return ranges and the 5000s concern image destination. Within
            /// each group, image delay uses offset 0 and packet interval offset 5.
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
            /// Returns the native result directly from whichever library matches IntPtr.Size, where
            /// 8 means a 64-bit process.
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
