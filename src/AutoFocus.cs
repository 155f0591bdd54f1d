using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using uEye.Defines;

namespace uEye
{
    /// <summary>
    /// Adjustas the autofocussystem.
    /// </summary>
    public class Auto:IBaseSubCamera
    {
        #region Internal Api-Wrapper for x32 and x64
        /// <summary>
        /// This class is just for internal use, to satsify different uEye.dll-PlatformInvokes
        /// for 32 Bit and 64 Bit Systems.
        /// </summary>
        private class ApiWrapper
        {
            #region Api-Imports for 64Bit
            /// <summary />
            [DllImport("ueye_api_64.dll", EntryPoint = "is_Focus", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
            unsafe public static extern int Func_64(int s32CamHandle, uint u32Command, void* pParam,uint u32SizeOfParam);
            #endregion

            #region Api-Imports for 32Bit
            /// <summary />
            [DllImport("ueye_api.dll", EntryPoint = "is_Focus", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            unsafe public static extern int Func_32(int s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);
            #endregion

            #region Platformdependent Api-Redirection
            /// <summary />
            unsafe public static int Func(
                int s32CamHandle,
                uint u32Command,
                void* pParam,
                uint u32SizeOfParam)
            {
                // IntPtr.Size is 8 only in a 64-bit process, so this picks the native library
                // whose bitness matches the process. Loading the other one would fail with
                // BadImageFormatException on the first call.
                if (IntPtr.Size == 8)
                    return Func_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                else
                    return Func_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
            #endregion

            #region Internal Imports -> Just placeholders!
            /// <summary>
            /// Placeholder for API types.
            /// </summary>
            public class Types
            {
            }
            /// <summary />
            public enum Caps
            {
                /// <summary />
                FOC_CAP_INVALID = 0,
                /// <summary />
                FOC_CAP_AUTOFOCUS_SUPPORTED = 1,
                /// <summary />
                FOC_CAP_MANUAL_SUPPORTED = 2,
                /// <summary />
                FOC_CAP_GET_DISTANCE = 4,
                /// <summary />
                FOC_CAP_SET_AUTOFOCUS_RANGE = 8,
                /// <summary />
                FOC_CAP_AUTOFOCUS_FDT_AOI = 16,
            }

            /// <summary />
            public enum Command
            {
                /// <summary>Returns the autofocus capabilities (FOC_CAP_xxx).    </summary>
                FOC_CMD_GET_CAPABILITIES = 0,
                /// <summary>Disables the autofocus            </summary>
                FOC_CMD_SET_DISABLE_AUTOFOCUS = 1,
                /// <summary>Enables the autofocus.            </summary>
                FOC_CMD_SET_ENABLE_AUTOFOCUS = 2,
                /// <summary>Returns the current status of the autofocus.</summary>
                FOC_CMD_GET_AUTOFOCUS_ENABLE = 3,
                /// <summary>Sets the range in which the autofocus should work.</summary>
                FOC_CMD_SET_AUTOFOCUS_RANGE = 4,
                /// <summary>Returns the range in which the camera is able to focus.</summary>
                FOC_CMD_GET_AUTOFOCUS_RANGE = 5,
                /// <summary>Returns the distance measured by the autofocus. A value of 100 means 1m.</summary>
                FOC_CMD_GET_DISTANCE = 6,
                /// <summary>Sets a value for manual focussing.</summary>
                FOC_CMD_SET_MANUAL_FOCUS = 7,
                /// <summary>Returns the current value for manual focussing.</summary>
                FOC_CMD_GET_MANUAL_FOCUS = 8,
                /// <summary>Returns the minimum giveable value for manual focussing</summary>
                FOC_CMD_GET_MANUAL_FOCUS_MIN = 9,
                /// <summary>Returns the maximum giveable value for manual focussing</summary>
                FOC_CMD_GET_MANUAL_FOCUS_MAX = 10,
                /// <summary>Returns the increment for the manual focussing.</summary>
                FOC_CMD_GET_MANUAL_FOCUS_INC = 11,
                /// <summary>Enables the autofocus face detection for an area of interest.</summary>
                FOC_CMD_SET_ENABLE_AF_FDT_AOI = 12,
                /// <summary>Disables the autofocus face detection for an area of interest.</summary>
                FOC_CMD_SET_DISABLE_AF_FDT_AOI = 13,
                /// <summary>Returns the current autofocus face detection info for an area of interest.</summary>
                FOC_CMD_GET_AF_FDT_AOI_ENABLE = 14,

            }
            #endregion
        }
        #endregion

        #region Dummy Constructor ------------------------------------------------------------------
        /// <summary>
        /// Parameterless constructor for internal use only; it leaves the camera handle at whatever
        /// the base class defaults it to, so calls made through such an instance reach the driver
        /// without a real camera.
        /// </summary>
        internal Auto() { }
        /// <param name="camParent">The parent camera.</param>
        /// <summary>Default constructor.</summary>
        public Auto(Camera camParent) : base(camParent) { }
        #endregion

        #region SetEnable --------------------------------------------------------------------------
        /// <summary>Enables or disables the auto-focus feature.</summary>
        /// <param name="bEnable">True: Autofocus feature enabled. False: Autofocus disabled.</param>
        /// <returns>See <see cref="Defines.Status"/> for a list of possible return values.</returns>
        public unsafe Defines.Status SetEnable(bool bEnable)
        {
            // The enable and disable requests are two separate commands, so the flag picks the
            // command itself and no parameter buffer is passed.
            int s32Ret = 0;
            // True maps to FOC_CMD_SET_ENABLE_AUTOFOCUS (2) and false maps to
            // FOC_CMD_SET_DISABLE_AUTOFOCUS (1).
            uint u32Command = (bEnable) ? 
                (uint) ApiWrapper.Command.FOC_CMD_SET_ENABLE_AUTOFOCUS : 
                (uint)ApiWrapper.Command.FOC_CMD_SET_DISABLE_AUTOFOCUS;
            // A null pointer with size 0 works here because neither command reads or writes a
            // parameter.
            s32Ret = ApiWrapper.Func(m_CameraHandle, u32Command,null,0);
            return (Defines.Status)s32Ret;
        }
        #endregion

        #region GetEnable --------------------------------------------------------------------------
        /// <summary>Returns the current autofocus state.</summary>
        /// <param name="bEnable">Returns the current autofocus state: True: Autofocus is enabled. False: Autofocus is disabled.</param>
        /// <returns>See <see cref="Defines.Status"/> for a list of possible return values.</returns>
        unsafe public Defines.Status GetEnable(out bool bEnable)
        {
            int s32Ret = 0;
            // The driver writes a 32-bit value through this pointer, so the local has to stay a
            // 4-byte type to match the size passed below.
            UInt32 u32DataToRead = 0;
            // The out value defaults to false, so a failed call reports "disabled" rather than
            // leaving it unassigned.
            bEnable = false;
            UInt32 u32Command = (UInt32)ApiWrapper.Command.FOC_CMD_GET_AUTOFOCUS_ENABLE;
            // Marshal.SizeOf on a UInt32 gives 4, and this tells the driver how many bytes it may
            // write.
            UInt32 u32SizeOfParam = (UInt32)Marshal.SizeOf(u32DataToRead);
            s32Ret = ApiWrapper.Func(m_CameraHandle, u32Command, &u32DataToRead, u32SizeOfParam);
            if (s32Ret == (int)Defines.Status.Success)
                bEnable = u32DataToRead == 1 ? true : false;
            return (Defines.Status)s32Ret;
        }
        #endregion

        #region GetSupported -----------------------------------------------------------------------
        /// <summary>Returns true if the used camera is supporting the autofocus. Otherwise false.</summary>
        /// <param name="bSupported">Returns true/false if the assigned camera is supporting the autofocus.</param>
        /// <returns>See <see cref="Defines.Status"/> for a list of possible return values.</returns>
        unsafe public Defines.Status GetSupported(out bool bSupported)
        {
            int s32Ret = 0;
            UInt32 u32DataToRead = 0;
            bSupported = false;
            UInt32 u32Command = (UInt32)ApiWrapper.Command.FOC_CMD_GET_CAPABILITIES;
            // The capabilities come back as a 32-bit bit mask of FOC_CAP_xxx flags.
            UInt32 u32SizeOfParam = (UInt32)Marshal.SizeOf(u32DataToRead);
            s32Ret = ApiWrapper.Func(m_CameraHandle, u32Command, &u32DataToRead, u32SizeOfParam);
            // Only bit 0 (FOC_CAP_AUTOFOCUS_SUPPORTED) is tested. For example, a mask of 6 (manual
            // plus distance) still yields false.
            if (s32Ret == (int)Defines.Status.Success
                && (u32DataToRead & (uint)ApiWrapper.Caps.FOC_CAP_AUTOFOCUS_SUPPORTED) 
                                                                            != 0)
            {
                bSupported = true;
            }
            return (Defines.Status)s32Ret;
        }
        #endregion

        #region GetObjectDistance ------------------------------------------------------------------
        /// <summary>Returns the distance measured by the autofocus. A value of 20 means 0.2m=20cm.</summary>
        /// <param name="u32Value">The measured distance.</param>
        /// <returns>See <see cref="Defines.Status"/> for a list of possible return values.</returns>
        unsafe public Defines.Status GetObjectDistance(out UInt32 u32Value)
        {
            // There is no pre-assignment, so on failure u32Value holds whatever the driver left in
            // it, or the caller's prior storage, and not a defined default.
            int s32Ret = 0;

            // Pins the caller's out variable so the driver writes straight into it. The pointer is
            // valid only inside this block.
            fixed (UInt32* pU32Tmp = &u32Value)
            {
                UInt32 u32Command = (UInt32)ApiWrapper.Command.FOC_CMD_GET_DISTANCE;
                // The size is 4 bytes. Per the command's own description, 100 means 1 m, so a
                // reading of 20 is 20 cm.
                UInt32 u32SizeOfParam = (UInt32)Marshal.SizeOf(u32Value);
                s32Ret = ApiWrapper.Func(m_CameraHandle, u32Command, pU32Tmp, u32SizeOfParam);
            }

            return (Defines.Status)s32Ret;
        }
        #endregion



        #region Properties -------------------------------------------------------------------------
        /// <summary>
        /// Returns the current autofocus state.
        /// True: Autofocus is enabled. False: Autofocus is disabled. 
        /// <br/><br/>
        /// <b>EN</b>: see <see cref="SetEnable(bool)"/> 
        /// <b>DIS</b>: -
        /// <b>GET</b>: see <see cref="GetEnable(out bool)"/>
        /// </summary>
        public bool Enabled
        {
            // The status is discarded, so any failure shows up as false (GetEnable's default) and
            // cannot be told apart from "disabled".
            get { bool res; this.GetEnable(out res); return res; }
            // The status of the set is dropped, so a rejected change is silent to the property
            // user.
            set { this.SetEnable(value); }
        }

        /// <summary>
        /// Returns true if the used camera is supporting the autofocus. Otherwise false.    <br/><br/>
        ///                        
        /// <b>EN</b>: -    <br/>
        /// <b>DIS</b>: -     <br/>
        /// <b>GET</b>: see <see cref="GetSupported(out bool)"/>
        /// </summary>
        public bool Supported
        {
            // The status is ignored, so a driver error reads the same as "not supported".
            get { bool res; this.GetSupported(out res); return res; }
        }


        #endregion


    }
}
