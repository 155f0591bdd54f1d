/*
 * Switches a camera's hardware gamma on or off and queries it through is_SetHardwareGamma. One int
 * argument carries either a set value (0 off, 1 on) or a query code (0x8000 or 0x8001). The int
 * result is either a status or the queried state, so GetEnable and GetSupported read the answer
 * out of the return value. Supported and Enabled wrap those methods and drop the status.
 */
using System;

using System.Runtime.InteropServices;

namespace uEye
{
    public class HardwareGamma : IBaseSubCamera
    {
        public HardwareGamma(Camera camParent) : base(camParent)
        {
        }

        internal HardwareGamma()
        {
        }

        public Defines.Status SetEnable(bool bEnable)
        {
            int statusRet = 0;
            int s32Mode = 0;

            // true maps to 1 and false to 0, the set values in Command.
            s32Mode = (bEnable ? (int)ApiWrapper.Command.IS_SET_HW_GAMMA_ON :
                                (int)ApiWrapper.Command.IS_SET_HW_GAMMA_OFF);
            statusRet = ApiWrapper.HardwareGamma(m_CameraHandle, s32Mode);
            return (Defines.Status)statusRet;
        }

        public Defines.Status GetEnable(out bool bEnable)
        {
            int statusRet = 0;
            bEnable = false;

            statusRet = ApiWrapper.HardwareGamma(m_CameraHandle, (int)ApiWrapper.Command.IS_GET_HW_GAMMA);

            // The driver's return value holds the gamma state here, so a return of 1 means enabled
            // (reported as Success); any other return is passed on as the status.
            if (statusRet == (int)ApiWrapper.Command.IS_SET_HW_GAMMA_ON)
            {
                bEnable = true;
                statusRet = 0;
            }
            // A return of 0 (gamma off) leaves bEnable false and goes through unchanged as status
            // 0.
            return (Defines.Status)statusRet;
        }


        /// <summary>
        /// statusRet is never changed, so this always reports status 0. Any return other than 1,
        /// including an error code, is read as not supported.
        /// </summary>
        public Defines.Status GetSupported(out bool bSupported)
        {
            int statusRet = 0;
            int s32Mode = 0;

            s32Mode = ApiWrapper.HardwareGamma(m_CameraHandle, (int)ApiWrapper.Command.IS_GET_HW_SUPPORTED_GAMMA);

            bSupported = ((s32Mode == (int)ApiWrapper.Command.IS_SET_HW_GAMMA_ON) ? true : false);
            return (Defines.Status)statusRet;
        }

        /// <summary>
        /// The status is discarded, so a failed query simply reads as false.
        /// </summary>
        public bool Supported
        {
            get
            {
                bool breturn;

                this.GetSupported(out breturn);

                return breturn;
            }
        }

        /// <summary>
        /// Both accessors ignore the status. A failed set is silent, and a failed get reads as
        /// false unless the driver returned 1.
        /// </summary>
        public bool Enabled
        {
            get
            {
                bool breturn;

                this.GetEnable(out breturn);

                return breturn;
            }
            set
            {
                this.SetEnable(value);
            }
        }

        private class ApiWrapper
        {
            [DllImport("ueye_api_64.dll", EntryPoint = "is_SetHardwareGamma")]
            static extern int HardwareGamma_64(Int32 s32Cam, Int32 s32Mode);

            [DllImport("ueye_api.dll", EntryPoint = "is_SetHardwareGamma", CallingConvention = CallingConvention.Cdecl)]
            static extern int HardwareGamma_32(Int32 s32Cam, Int32 s32Mode);

            public static Int32 HardwareGamma(Int32 s32Cam, Int32 s32Mode)
            {
                Int32 ret = 0;
                // IntPtr.Size of 8 selects the 64-bit library; any other size uses the 32-bit
                // library with Cdecl.
                if (IntPtr.Size == 8)
                {
                    ret = HardwareGamma_64(s32Cam, s32Mode);
                }
                else
                {
                    ret = HardwareGamma_32(s32Cam, s32Mode);
                }
                return ret;
            }

            public class Types
            {
            }

            /// <summary>
            /// The query codes sit at 0x8000 and above, so they cannot collide with the set values
            /// 0 and 1 that share the same parameter.
            /// </summary>
            public enum Command
            {
                IS_GET_HW_GAMMA               = 0x8000,            // gets hardware gamma state
                IS_GET_HW_SUPPORTED_GAMMA     = 0x8001,            // determine if camera supports hardware gamma

                IS_SET_HW_GAMMA_OFF           = 0,
                IS_SET_HW_GAMMA_ON            = 1,
            }
        }
    }
}
