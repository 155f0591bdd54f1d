/*
 * Reads and writes the camera's alternative trigger mode through the native is_DeviceFeature entry
 * point. Set and Get first require a parent camera, returning NoSuccess with no native call when
 * it is missing. Set also accepts only the Off and On values and returns InvalidParameter for any
 * other. Each passes a local unsigned value by pointer, with its size, to the private ApiWrapper,
 * which picks the 64-bit or 32-bit library at run time.
 */
using System;
using uEye.Defines;
using uEye.Types;

namespace uEye
{

    public class DeviceFeatureAlternativeTriggerMode : IBaseSubCamera
    {
        public DeviceFeatureAlternativeTriggerMode(Camera camParent)
            : base(camParent)
        { }
        internal DeviceFeatureAlternativeTriggerMode()
        { }

        public unsafe Defines.Status Set(AlternativeTriggerMode mode)
        {
            Defines.Status status = Defines.Status.Success;

            if (m_CamParent != null)
            {
                // Any other enum member, or an integer cast to the enum, is rejected here before
                // it reaches the driver.
                if (mode == AlternativeTriggerMode.Off || 
                    mode == AlternativeTriggerMode.On)
                {
                    // Copied into a local uint so the native call receives the address of a 4-byte
                    // value; Marshal.SizeOf(uiMode) supplies that size.
                    uint uiMode = (uint)mode;
                    status = (Defines.Status)ApiWrapper.DeviceFeature(m_CameraHandle,
                         (uint)ApiWrapper.Command.IS_DEVICE_FEATURE_CMD_SET_ALTERNATIVE_TRIGGER_MODE,
                            &uiMode,
                            (uint)System.Runtime.InteropServices.Marshal.SizeOf(uiMode));
                }
                else
                {
                    status = Defines.Status.InvalidParameter;
                }
            }
            else
            {
                status = Defines.Status.NoSuccess;
            }

            return status;
        }

        public unsafe Defines.Status Get(out AlternativeTriggerMode mode)
        {
            Defines.Status status = Defines.Status.Success;
            uint uiMode =0;
            mode = AlternativeTriggerMode.Off;

            if (m_CamParent != null)
            {
                status = (Defines.Status)ApiWrapper.DeviceFeature(m_CameraHandle,
                            (uint)ApiWrapper.Command.IS_DEVICE_FEATURE_CMD_GET_ALTERNATIVE_TRIGGER_MODE,
                            &uiMode,
                            (uint)System.Runtime.InteropServices.Marshal.SizeOf(uiMode));

                // Assigned whatever the status is: after a failed call, mode is the cast of
                // whatever uiMode then holds, starting from 0, so callers should check the
                // returned status before trusting it.
                mode = (AlternativeTriggerMode)uiMode;
            }
            else
            {
                status = Defines.Status.NoSuccess;
            }

            return status;
        }


        private class ApiWrapper
        {
            [System.Runtime.InteropServices.DllImport("ueye_api_64", EntryPoint = "is_DeviceFeature", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            unsafe private static extern int DeviceFeature_64(
              int s32CamHandle,
              uint u32Command,
              void* pParam,
              uint u32SizeOfParam);


            [System.Runtime.InteropServices.DllImport("ueye_api", EntryPoint = "is_DeviceFeature", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            unsafe private static extern int DeviceFeature_32(
              int s32CamHandle,
              uint u32Command,
              void* pParam,
              uint u32SizeOfParam);

            unsafe public static int DeviceFeature(int s32CamHandle,
                    uint u32Command,
                    void* pParam,
                    uint u32SizeOfParam)
            {
                // IntPtr.Size is 8 in a 64-bit process, so the ueye_api_64 import is used there
                // and the ueye_api import in a 32-bit process.
                if (IntPtr.Size == 8)
                {
                    return DeviceFeature_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return DeviceFeature_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
            }

            /// <summary>
            /// Contains all defines of this class.
            /// </summary>
            public class Types
            {
            }

            public enum Command : int
            {
                /// <summary>
                /// These values go to the driver as the u32Command argument; Get sends 113 and Set
                /// sends 114.
                /// </summary>
                IS_DEVICE_FEATURE_CMD_GET_ALTERNATIVE_TRIGGER_MODE =113,
                IS_DEVICE_FEATURE_CMD_SET_ALTERNATIVE_TRIGGER_MODE=114
            }
        }
    }
}
