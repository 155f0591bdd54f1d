using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using uEye.Defines;

namespace uEye
{
    /// <summary>
    /// Defines a class for representing a camera I2C sub-system.
    /// </summary>
    public class I2C : IBaseSubCamera
    {
        /// <summary>
        /// Private imports for the I2C read and write calls, in separate 32-bit and 64-bit
        /// variants. The byte count is passed separately from the data pointer.
        /// </summary>
        private class ApiWrapper
        {
            ///<summary>
            /// [in] Write to the I2C Chip
            ///</summary>
            ///<param name="s32CamHandle">camera handle</param>
            ///<param name="s32AddrDev">device address</param>
            ///<param name="s32AddrReg">register address</param>
            ///<param name="pData">pointer to the byte array to write </param>
            ///<param name="s32Count">number of bytes</param>
            ///<returns>IS_SUCCESS, IS_INVALID_CAMERA_HANDLE, IS_CANT_OPEN_DEVICE, IS_CANT_COMMUNICATE_WITH_DRIVER, IS_CANT_COMMUNICATE_WITH_DEVICE</returns>
            [DllImport("ueye_api_64", EntryPoint = "is_WriteI2C", CallingConvention = CallingConvention.Cdecl)]
            public static unsafe extern Int32 WriteI2C_64(Int32 s32CamHandle, Int32 s32AddrDev, Int32 s32AddrReg, byte* pData, Int32 s32Count);

            ///<summary>
            /// [in] Write to the I2C Chip
            ///</summary>
            ///<param name="s32CamHandle">camera handle</param>
            ///<param name="s32AddrDev">device address</param>
            ///<param name="s32AddrReg">register address</param>
            ///<param name="pData">pointer to the byte array to write </param>
            ///<param name="s32Count">number of bytes</param>
            ///<returns>IS_SUCCESS, IS_INVALID_CAMERA_HANDLE, IS_CANT_OPEN_DEVICE, IS_CANT_COMMUNICATE_WITH_DRIVER, IS_CANT_COMMUNICATE_WITH_DEVICE</returns>
            [DllImport("ueye_api", EntryPoint = "is_WriteI2C", CallingConvention = CallingConvention.Cdecl)]
            public static unsafe extern Int32 WriteI2C_32(Int32 s32CamHandle, Int32 s32AddrDev, Int32 s32AddrReg, byte* pData, Int32 s32Count);

            ///<summary>
            /// [out] Read from the I2C Chip
            ///</summary>
            ///<param name="s32CamHandle">camera handle</param>
            ///<param name="s32AddrDev">device address</param>
            ///<param name="s32AddrReg">register address</param>
            ///<param name="pData">pointer to the byte array to read into </param>
            ///<param name="s32Count">number of bytes</param>
            ///<returns>IS_SUCCESS, IS_INVALID_CAMERA_HANDLE, IS_CANT_OPEN_DEVICE, IS_CANT_COMMUNICATE_WITH_DRIVER, IS_CANT_COMMUNICATE_WITH_DEVICE</returns>
            [DllImport("ueye_api_64", EntryPoint = "is_ReadI2C", CallingConvention = CallingConvention.Cdecl)]
            public static unsafe extern Int32 ReadI2C_64(Int32 s32CamHandle, Int32 s32AddrDev, Int32 s32AddrReg, byte* pData, Int32 s32Count);

            ///<summary>
            /// [out] Read from the I2C Chip
            ///</summary>
            ///<param name="s32CamHandle">camera handle</param>
            ///<param name="s32AddrDev">device address</param>
            ///<param name="s32AddrReg">register address</param>
            ///<param name="pData">pointer to the byte array to read into </param>
            ///<param name="s32Count">number of bytes</param>
            ///<returns>IS_SUCCESS, IS_INVALID_CAMERA_HANDLE, IS_CANT_OPEN_DEVICE, IS_CANT_COMMUNICATE_WITH_DRIVER, IS_CANT_COMMUNICATE_WITH_DEVICE</returns>
            [DllImport("ueye_api", EntryPoint = "is_ReadI2C", CallingConvention = CallingConvention.Cdecl)]
            public static unsafe extern Int32 ReadI2C_32(Int32 s32CamHandle, Int32 s32AddrDev, Int32 s32AddrReg, byte* pData, Int32 s32Count);


            /// <summary>
            /// The import is chosen by process bitness at runtime, because each process can load
            /// only the library matching its pointer size.
            /// </summary>
            public static unsafe Int32 WriteI2C(Int32 s32CamHandle, Int32 s32AddrDev, Int32 s32AddrReg, byte* pData, Int32 s32Count)
            {
                if (IntPtr.Size == 8)
                {
                    return WriteI2C_64(s32CamHandle, s32AddrDev, s32AddrReg, pData, s32Count);
                }
                else
                {
                    return WriteI2C_32(s32CamHandle, s32AddrDev, s32AddrReg, pData, s32Count);
                }
            }

            public static unsafe Int32 ReadI2C(Int32 s32CamHandle, Int32 s32AddrDev, Int32 s32AddrReg, byte* pData, Int32 s32Count)
            {
                Int32 s32Ret = 0;
                if (IntPtr.Size == 8)
                {
                     s32Ret = ReadI2C_64(s32CamHandle, s32AddrDev, s32AddrReg, pData, s32Count);
                }
                else
                {
                     s32Ret = ReadI2C_32(s32CamHandle, s32AddrDev, s32AddrReg, pData, s32Count);
                }
                return s32Ret;
            }


            public class Types
            {
            }
        }

        /// <summary>
        /// Creates a new I2C object with a reference to its parent.
        /// Do not create an instance of this class manually; always create a uEye.Camera instance first.
        /// </summary>
        /// <param name="camParent">Sets the object's Parent property to the specified value.</param>
        public I2C(Camera camParent) : base(camParent) { }
        /// <summary>
        /// Creates a new I2C object.
        /// </summary>
        internal I2C() { }

        /// <summary>
        /// Writes data over the I2C bus of the current/connected camera
        /// </summary>
        /// <param name="s32DeviceAddr"> Device address </param>
        /// <param name="s32RegisterAddr"> Register address</param>
        /// <param name="byData"> Data to be written</param>
        /// <returns></returns>
        public unsafe Defines.Status Write(Int32 s32DeviceAddr, Int32 s32RegisterAddr, Byte[] byData)
        {
            Int32 s32Ret = 0;
            // This pins the first element, so a null array throws NullReferenceException and an
            // empty array throws IndexOutOfRangeException before any native call. The whole array
            // length is sent as the byte count.
            fixed (Byte* data = &byData[0])
            {
                s32Ret = ApiWrapper.WriteI2C(m_CameraHandle, s32DeviceAddr, s32RegisterAddr, data, byData.Length);
            }
            // The native code is cast directly to Status, with no ConvertToStatusCode mapping like
            // the adaptive correction class uses.
            return (Defines.Status)s32Ret;
        }

        /// <summary>
        /// Reads data over the I2C bus of the current/connected camera
        /// </summary>
        /// <param name="s32DeviceAddr"> Device address </param>
        /// <param name="s32RegisterAddr"> Register address</param>
        /// <param name="byData"> Data to be read</param>
        /// <returns></returns>
        public unsafe Defines.Status Read(Int32 s32DeviceAddr, Int32 s32RegisterAddr, ref Byte[] byData)
        {
            Int32 s32Ret = 0;
            // The caller sizes the array in advance, and its length sets how many bytes are read
            // into it in place. The ref modifier does not let this method grow or replace the
            // buffer.
            fixed (Byte* data = &byData[0])
            {
                s32Ret = ApiWrapper.ReadI2C(m_CameraHandle, s32DeviceAddr, s32RegisterAddr, data, byData.Length);
            }
            return (Defines.Status)s32Ret;
        }

    }
}
