using System;
using System.Runtime.InteropServices;
using uEye.Defines;

namespace uEye.Configuration.GigE
{
    public static class StarterFirmware
    {
        /// <summary>
        /// Evaluate uploading time of the Starter Firmware for the sensor unit
        /// </summary>
        /// <param name="s32Id">Camera device unique identifier</param>
        /// <param name="s32Time">Calculated uploading time in seconds</param>
        /// <returns>Success, HandleInvalid</returns>
        public static uEye.Defines.Status GetUploadDurationSE(int s32Id, out int s32Time)
        {
            // Mode 1 asks for the time to upload to the sensor unit.
            return (Defines.Status)ApiWrapper.GetDuration(s32Id, (uint)ApiWrapper.Command.IS_SE_STARTER_FW_UPLOAD, out s32Time);
        }

        /// <summary>
        /// Evaluate uploading time of the Starter Firmware for the camera unit
        /// </summary>
        /// <param name="s32Id">Camera device unique identifier</param>
        /// <param name="s32Time">Calculated uploading time in seconds</param>
        /// <returns>Success, HandleInvalid</returns>
        public static uEye.Defines.Status GetUploadDurationCP(int s32Id, out int s32Time)
        {
            // Mode 2 asks for the time to upload to the camera unit.
            return (Defines.Status)ApiWrapper.GetDuration(s32Id, (uint)ApiWrapper.Command.IS_CP_STARTER_FW_UPLOAD, out s32Time);
        }

        /// <summary>
        /// Evaluate uploading time of the Starter Firmware for the camera unit
        /// </summary>
        /// <param name="s32DeviceId">Camera device identifier</param>
        /// <param name="s32Time">Calculated uploading time in seconds</param>
        /// <returns>Success, HandleInvalid</returns>
        public static uEye.Defines.Status GetUploadDuration(int s32DeviceId, out int s32Time)
        {
            // Setting bit 0x8000 marks a device ID instead of a handle; device 5, for example, is
            // sent as 0x8005.
            return (Defines.Status)ApiWrapper.GetDuration((s32DeviceId | (Int32)Defines.DeviceEnumeration.UseDeviceID), (uint)ApiWrapper.Command.IS_STARTER_FW_UPLOAD, out s32Time);
        }

        private class ApiWrapper
        {
            /// <summary>
            /// These mode values are fixed by the native driver; 3 is not a defined mode here.
            /// </summary>
            public enum Command
            {
                IS_SE_STARTER_FW_UPLOAD = 1,
                IS_CP_STARTER_FW_UPLOAD = 2,
                IS_STARTER_FW_UPLOAD = 4
            }

            [DllImport("ueye_api_64", EntryPoint = "is_GetDuration", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe int GetDuration_64(Int32 s32CamHandle, uint s32Mode, Int32* ps32Time);
            [DllImport("ueye_api", EntryPoint = "is_GetDuration", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe int GetDuration_32(Int32 s32CamHandle, uint s32Mode, Int32* ps32Time);

            public static unsafe int GetDuration(Int32 s32CamHandle, uint s32Mode, out Int32 s32Time)
            {
                int iRet = 0;
                // A local variable is used so the pointer targets fixed stack memory; the out
                // value is copied after the call, so it is 0 if the driver writes nothing.
                int time = 0;

                if (IntPtr.Size == 8)
                {
                    iRet = GetDuration_64(s32CamHandle, s32Mode, &time);
                }
                else
                {
                    iRet = GetDuration_32(s32CamHandle, s32Mode, &time);
                }

                s32Time = time;

                return iRet;
            }

            public class Types
            {
                public Types() { }
            }
        }
    }
}
