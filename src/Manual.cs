/*
 * Handles manual focus through the native is_Focus entry point for one camera. Set and Get pass a
 * single UInt32 by address together with a command code and its byte size, and cast the native
 * return to uEye.Defines.Status. GetRange packs a three-value range query into a
 * uEye.Types.Range<UInt32>. The private ApiWrapper picks the 64-bit or 32-bit native library on
 * each call.
 */
using System;
using System.Runtime.InteropServices;

namespace uEye
{
    namespace Types
    {
    }
    #region Helper

    public partial class Manual : IBaseSubCamera
    {
        public Manual(Camera camParent) : base(camParent) { }
        internal Manual() { }

        /// <summary>
        /// Sets the manual focus value.
        /// </summary>
        public unsafe uEye.Defines.Status Set(UInt32 u32Value)
        {
            Int32 s = 0;

            UInt32 Command = (UInt32)ApiWrapper.Command.FOC_CMD_SET_MANUAL_FOCUS;
            UInt32 SizeOfParam = (UInt32)Marshal.SizeOf(u32Value);
            // u32Value is a by-value copy on the stack, so its address stays stable during the
            // call without pinning. SizeOfParam is 4.
            s = ApiWrapper.Func(this.m_CameraHandle, Command, (void*)&u32Value, SizeOfParam);
            return ((uEye.Defines.Status)s);
        }
        /// <summary>
        /// Gets the manual focus value.
        /// </summary>
        public unsafe uEye.Defines.Status Get(out UInt32 u32Value)
        {
            Int32 s = 0;

            // The out parameter may alias heap memory, so it is pinned while the native call
            // writes the focus value into it.
            fixed (UInt32* pValue = &u32Value)
            {
                UInt32 Command = (UInt32)ApiWrapper.Command.FOC_CMD_GET_MANUAL_FOCUS;
                UInt32 SizeOfParam = (UInt32)Marshal.SizeOf(u32Value);
                s = ApiWrapper.Func(this.m_CameraHandle, Command, (void*)pValue, SizeOfParam);
            }
            return ((uEye.Defines.Status)s);
        }

        /// <summary>
        /// Determines the manual focuses range.
        /// </summary>
        /// <param name="range">The range of focus settings.</param>
        public uEye.Defines.Status GetRange(out uEye.Types.Range<UInt32> range)
        {
            uEye.Defines.Status ret = uEye.Defines.Status.Success;
            // range is created first so it is assigned even if the query fails. Its fields are set
            // only when the three-value overload reports Success, and they are copied as maximum,
            // minimum, then increment.
            range = new uEye.Types.Range<uint>(); 
            UInt32 u32Min, u32Max, u32Inc;
            ret = this.GetRange(out u32Min, out u32Max, out u32Inc);
            if (ret == uEye.Defines.Status.Success)
            {
                range.Maximum = u32Max;
                range.Minimum = u32Min;
                range.Increment = u32Inc;
            }
            return ret;
        }



        #region ApiWrapper
        class ApiWrapper
        {
            [DllImport("ueye_api_64.dll", EntryPoint = "is_Focus")]
            unsafe public static extern Int32 Func_64(Int32 s32CamHandle, UInt32 u32Command, void * pParam, UInt32 u32SizeOfParam);

            [DllImport("ueye_api.dll", EntryPoint = "is_Focus", CallingConvention = CallingConvention.Cdecl)]
            unsafe public static extern Int32 Func_32(Int32 s32CamHandle, UInt32 u32Command, void * pParam, UInt32 u32SizeOfParam);

            unsafe public static Int32 Func(Int32 s32CamHandle, UInt32 u32Command, void * pParam, UInt32 u32SizeOfParam)
            {
                // An 8-byte pointer selects the 64-bit import; otherwise the Cdecl import from the
                // 32-bit library is used.
                if (IntPtr.Size == 8)
                    return Func_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                else
                    return Func_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
            /// <summary>
            /// The values are the command codes is_Focus receives and must match them. This file
            /// sends only 7 and 8 directly.
            /// </summary>
            public enum Command
            {
                FOC_CMD_GET_CAPABILITIES = 0,
                FOC_CMD_SET_DISABLE_AUTOFOCUS = 1,
                FOC_CMD_SET_ENABLE_AUTOFOCUS = 2,
                FOC_CMD_GET_AUTOFOCUS_ENABLE = 3,
                FOC_CMD_SET_AUTOFOCUS_RANGE = 4,
                FOC_CMD_GET_AUTOFOCUS_RANGE = 5,
                FOC_CMD_GET_DISTANCE = 6,
                FOC_CMD_SET_MANUAL_FOCUS = 7,
                FOC_CMD_GET_MANUAL_FOCUS = 8,
                FOC_CMD_GET_MANUAL_FOCUS_MIN = 9,
                FOC_CMD_GET_MANUAL_FOCUS_MAX = 10,
                FOC_CMD_GET_MANUAL_FOCUS_INC = 11,
                FOC_CMD_SET_ENABLE_AF_FDT_AOI = 12,
                FOC_CMD_SET_DISABLE_AF_FDT_AOI = 13,
                FOC_CMD_GET_AF_FDT_AOI_ENABLE = 14,
            };

            /// <summary>
            /// Each capability flag occupies its own bit, so flags combine. For example, 0x3 means
            /// both autofocus and manual focus are flagged, and 0 is FOC_CAP_INVALID.
            /// </summary>
            public enum Caps
            {
	            FOC_CAP_INVALID				            = 0x00000000,
	            FOC_CAP_AUTOFOCUS_SUPPORTED		        = 0x00000001,
	            FOC_CAP_MANUAL_SUPPORTED	            = 0x00000002,
	            FOC_CAP_GET_DISTANCE		            = 0x00000004,
	            FOC_CAP_SET_AUTOFOCUS_RANGE             = 0x00000008,
                FOC_CAP_AUTOFOCUS_FDT_AOI               = 0x00000010
            }


            #region Types
            public class Types
            {
            }
            #endregion
        }
        #endregion
    }
    #endregion
}
