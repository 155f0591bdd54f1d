/*
 * Configures and queries the camera's linescan mode and linescan number and reports capability
 * bits. All of this goes through one native device-feature call that takes a command code, a
 * pointer to a 32-bit parameter and that parameter's size in bytes. Setters pass the address of a
 * parameter or local; getters either pin their out argument or read into a local first. The uint
 * supported-feature overload clears the shutter rolling/global and XS/HS bits before returning,
 * the enum overload does not, and IsSupported builds on the enum overload. Every status is the
 * native return value cast.
 */
using System;
using System.Runtime.InteropServices;

namespace uEye
{
    public partial class Linescan : IBaseSubCamera
    {
        /// <summary>
        /// Set linescan mode
        /// </summary>
        /// <param name="u32Mode">Linescan mode</param>
        /// <returns></returns>
        public unsafe Defines.Status Set(UInt32 u32Mode)
        {
            // Value parameters live on the stack, so taking &u32Mode needs no fixed block;
            // sizeof(uint) tells the native side the parameter is 4 bytes.
            int iRet = 0;

            // execute command
            iRet = ApiWrapper.DeviceFeature(m_CameraHandle,
                                            (uint)ApiWrapper.Command.IS_DEVICE_FEATURE_CMD_SET_LINESCAN_MODE,
                                            &u32Mode, sizeof(uint));
            return (uEye.Defines.Status)iRet;
        }


        /// <summary>
        /// Set linescan mode
        /// </summary>
        /// <param name="mode">Linescan mode</param>
        /// <returns></returns>
        public unsafe Defines.Status Set(Defines.LinescanMode mode)
        {
            int iRet = 0;
            // The enum is copied into a local uint so the address passed always points at exactly
            // the 4 bytes announced by sizeof(uint).
            uint u32Mode = (uint)mode;

            // execute command
            iRet = ApiWrapper.DeviceFeature(m_CameraHandle,
                                            (uint)ApiWrapper.Command.IS_DEVICE_FEATURE_CMD_SET_LINESCAN_MODE,
                                            &u32Mode, sizeof(uint));
            return (uEye.Defines.Status)iRet;
        }


        /// <summary>
        /// Defines the number of lines used for linescan acquisitions
        /// </summary>
        /// <param name="u32Number">Linescan number</param>
        /// <returns></returns>
        public unsafe Defines.Status SetNumber(UInt32 u32Number)
        {
            // The number is passed as given, with no range check in this method.
            int iRet = 0;

            // execute command
            iRet = ApiWrapper.DeviceFeature(m_CameraHandle,
                                            (uint)ApiWrapper.Command.IS_DEVICE_FEATURE_CMD_SET_LINESCAN_NUMBER,
                                            &u32Number, sizeof(uint));
            return (uEye.Defines.Status)iRet;
        }


        /// <summary>
        /// Gets the currently configured mode.
        /// </summary>
        /// <param name="u32Mode">Linescan mode</param>
        /// <returns></returns>
        public unsafe Defines.Status Get(out uint u32Mode)
        {
            // An out parameter may refer to a heap location such as a field or array element, so
            // its address is taken inside fixed; Marshal.SizeOf of a uint gives 4.
            int iRet = 0;

            // execute command
            fixed (uint* pu32Mode = &u32Mode)
            {
                iRet = ApiWrapper.DeviceFeature(m_CameraHandle,
                                                (uint)ApiWrapper.Command.IS_DEVICE_FEATURE_CMD_GET_LINESCAN_MODE,
                                                pu32Mode, (uint)Marshal.SizeOf(u32Mode));
            }
            return (uEye.Defines.Status)iRet;
        }


        /// <summary>
        /// Gets the currently configured mode.
        /// </summary>
        /// <param name="mode">Linescan mode</param>
        /// <returns></returns>
        public unsafe Defines.Status Get(out Defines.LinescanMode mode)
        {
            int iRet = 0;
            uint linescanmode = 0;

            // The mode is preset to 0 and overwritten only when the native call returns 0, so a
            // failure leaves the caller with 0.
            mode = (Defines.LinescanMode)0;

            // execute command
            iRet = ApiWrapper.DeviceFeature(m_CameraHandle,
                                            (uint)ApiWrapper.Command.IS_DEVICE_FEATURE_CMD_GET_LINESCAN_MODE,
                                            &linescanmode, (uint)Marshal.SizeOf(linescanmode));
            if (iRet == 0)
            {
                mode = (Defines.LinescanMode)linescanmode;
            }
            return (uEye.Defines.Status)iRet;
        }


        /// <summary>
        /// Gets the currently configured linescan number
        /// </summary>
        /// <param name="u32Number">Linescan number.</param>
        /// <returns></returns>
        public unsafe Defines.Status GetNumber(out UInt32 u32Number)
        {
            int iRet = 0;

            // execute command
            fixed (uint* pu32Number = &u32Number)
            {
                iRet = ApiWrapper.DeviceFeature(m_CameraHandle,
                                                (uint)ApiWrapper.Command.IS_DEVICE_FEATURE_CMD_GET_LINESCAN_NUMBER,
                                                pu32Number, (uint)Marshal.SizeOf(u32Number));
            }
            return (uEye.Defines.Status)iRet;
        }


        /// <summary>
        /// Gets the supported modes.
        /// </summary>
        /// <param name="u32Supported">Linescan mode.</param>
        /// <returns></returns>
        public unsafe Defines.Status GetSupported(out uint u32Supported)
        {
            int iRet = 0;
            uint features = 0;

            // The output starts at 0 and is written only on a zero return, so a failed query
            // reports no supported bits.
            u32Supported = 0;

            // execute command
            iRet = ApiWrapper.DeviceFeature(m_CameraHandle,
                                            (uint)ApiWrapper.Command.IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES,
                                            &features, sizeof(uint));
            if (iRet == 0)
            {
                // Shutter and XS/HS capability bits share this feature word and are cleared here.
                // For example, 0x1D (XS/HS 0x10, number 0x08, fast 0x04, rolling 0x01) becomes
                // 0x0C.
                features &= ~((uint)ApiWrapper.Caps.IS_DEVICE_FEATURE_CAP_SHUTTER_MODE_ROLLING);
                features &= ~((uint)ApiWrapper.Caps.IS_DEVICE_FEATURE_CAP_SHUTTER_MODE_GLOBAL);
                features &= ~((uint)ApiWrapper.Caps.IS_DEVICE_FEATURE_CAP_PREFER_XS_HS_MODE);
                u32Supported = features;
            }
            return (uEye.Defines.Status)iRet;
        }


        /// <summary>
        /// Gets the supported modes.
        /// </summary>
        /// <param name="mode">Linescan mode.</param>
        /// <returns></returns>
        public unsafe Defines.Status GetSupported(out Defines.LinescanMode mode)
        {
            int iRet = 0;
            uint features = 0;

            // execute command
            iRet = ApiWrapper.DeviceFeature(m_CameraHandle,
                                            (uint)ApiWrapper.Command.IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES,
                                            &features, sizeof(uint));
            // Unlike the uint overload, this casts the raw word without clearing shutter or XS/HS
            // bits and assigns it even when the call fails; in that case it holds the initial 0
            // unless the native side wrote to it.
            mode = (Defines.LinescanMode)features;
            return (uEye.Defines.Status)iRet;
        }


        /// <summary>
        /// Checks if the features are supported.
        /// </summary>
        /// <param name="mode">Check features.</param>
        /// <returns>Supported features.</returns>
        public bool IsSupported(Defines.LinescanMode mode)
        {
            Defines.Status ret = Defines.Status.Success;
            bool bRet = false;
            Defines.LinescanMode supported = 0;

            // This uses the enum overload, so the word tested still contains any shutter and XS/HS
            // bits.
            ret = GetSupported(out supported);

            if (ret == Defines.Status.Success)
            {
                // The result is true only when every bit of mode is present in the supported word.
                // For example, supported 0x0C with mode 0x04 gives true, while mode 0x14 gives
                // false because 0x14 & 0x0C is 0x04. A mode of 0 gives true on a successful query,
                // and a failed query gives false.
                bRet = (supported & mode) == mode;
            }


            return bRet;
        }
    }
}
