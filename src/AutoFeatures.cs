/*
 * Reads the camera's automatic-feature capabilities and controller state through the native
 * is_GetAutoInfo call, and groups the sensor-side and software-side auto-feature objects under one
 * camera. The nested wrapper picks the 64-bit or 32-bit native library at run time. GetInfo fills
 * a fixed byte buffer through that wrapper and unpacks it into an Information object. The sensor
 * sub-objects call GetInfo back through their parent camera and test AutoAbility bits, so each
 * Supported query makes a fresh native call.
 */
using System;
using System.Runtime.InteropServices;
using uEye.Defines;
using uEye.Types;
using uEye.Types.AutoFeature;

namespace uEye
{
    public class AutoFeatures : IBaseSubCamera
    {
        private class ApiWrapper
        {
            public class Types
            {
            }

            [DllImport(@"ueye_api_64", EntryPoint = "is_GetAutoInfo", CallingConvention = CallingConvention.Cdecl)]
            private static extern int GetAutoInfo_64(int s32CamHandle, [Out]byte[] pInfo);
            [DllImport(@"ueye_api", EntryPoint = "is_GetAutoInfo", CallingConvention = CallingConvention.Cdecl)]
            private static extern int GetAutoInfo_32(int s32CamHandle, [Out]byte[] pInfo);
            /// <summary>
            /// Both imports bind the same exported function; the process bitness decides which
            /// library is loaded, and the native return code is passed through unchanged.
            /// </summary>
            public static int GetAutoInfo(int s32CamHandle, [Out]byte[] pInfo)
            {
                int returnValue = 0;
                if (IntPtr.Size == 8)
			    { //64 bit

                    returnValue = GetAutoInfo_64(s32CamHandle, pInfo);
			    }
                else
			    { //32 bit

                    returnValue = GetAutoInfo_32(s32CamHandle, pInfo);
			    }
                return returnValue;
            }
        }

        #region Fields (2)

        /// <summary>
        /// Each constructor creates both children, so they are non-null unless replaced through the
        /// setters below.
        /// </summary>
        AutoFeaturesSensor m_Sensor;
        AutoFeaturesSoftware m_Software;

        #endregion Fields

        #region Constructors (2)

        /// <summary>
        /// Initializes a new instance of the AutoFeatures class.
        /// </summary>
        /// <param name="camParent">hCam handle</param>
        public AutoFeatures(Camera camParent) : base(camParent)
        {
            m_Sensor = new AutoFeaturesSensor(camParent);
            m_Software = new AutoFeaturesSoftware(camParent);
        }

        internal AutoFeatures()
        {
            m_Sensor = new AutoFeaturesSensor();
            m_Software = new AutoFeaturesSoftware();
        }

        #endregion Constructors

        #region Properties (2)

        /// <summary>
        /// Gets or sets Sensor
        /// </summary>
        public AutoFeaturesSensor Sensor
        {
            get { return m_Sensor; }
            set { m_Sensor = value; }
        }

        /// <summary>
        /// Gets or sets Software
        /// </summary>
        public AutoFeaturesSoftware Software
        {
            get { return m_Software; }
            set { m_Software = value; }
        }

        #endregion Properties

        #region Methods (1)

        /// <summary>
        /// Gets the current auto feature state.
        /// </summary>
        /// <param name="information">Auto feature information</param>
        /// <returns>Status code</returns>
        public Status GetInfo(out Types.AutoFeature.Information information)
        {
            // The native side writes into this buffer; only the first 76 bytes are decoded below,
            // as nineteen 4-byte integers at offsets 0 to 72, and the rest is left unread.
            byte[] byParam = new byte[108];
            // Assigned before the call so the out parameter holds a default object even when the
            // call fails and nothing is decoded.
            information = new Types.AutoFeature.Information();
            int ret = ApiWrapper.GetAutoInfo(m_CameraHandle, byParam);
            if (ret == (int)Status.Success)
            {
                // Each field is a 4-byte integer read with BitConverter in the machine's byte
                // order, then cast to its enum where one applies.
                information.AutoAbility = (AutoAbilityMode)BitConverter.ToInt32(byParam, 0);

                information.BrightStatus = new BrightStatus()
                {
                    Value = BitConverter.ToInt32(byParam, 4),
                    Error = BitConverter.ToInt32(byParam, 8),
                    Controller = BitConverter.ToInt32(byParam, 12),
                    CtrlStatus = BitConverter.ToInt32(byParam, 16)
                };

                // Each colour channel takes three consecutive integers (value, error, status), 12
                // bytes per channel: red starts at 20, green at 32 and blue at 44. The shared
                // controller value follows at 56.
                information.WhitebalanceStatus = new WhitebalanceStatus()
                {
                    RedChannel = new WhitebalanceChannelStatus()
                    {
                        Value = BitConverter.ToInt32(byParam, 20),
                        Error = BitConverter.ToInt32(byParam, 24),
                        Status = (Defines.Whitebalance.ControllerStatusMode)BitConverter.ToInt32(byParam, 28)
                    },
                    GreenChannel = new WhitebalanceChannelStatus()
                    {
                        Value = BitConverter.ToInt32(byParam, 32),
                        Error = BitConverter.ToInt32(byParam, 36),
                        Status = (Defines.Whitebalance.ControllerStatusMode)BitConverter.ToInt32(byParam, 40)
                    },
                    BlueChannel = new WhitebalanceChannelStatus()
                    {
                        Value = BitConverter.ToInt32(byParam, 44),
                        Error = BitConverter.ToInt32(byParam, 48),
                        Status = (Defines.Whitebalance.ControllerStatusMode)BitConverter.ToInt32(byParam, 52)
                    },
                    Controller = BitConverter.ToInt32(byParam, 56)
                };

                // Supported modes for shutter photometry, gain photometry, anti-flicker and sensor
                // white balance, read from offsets 60, 64, 68 and 72.
                information.AShutterPhotomMode = (Defines.Whitebalance.ShutterPhotomMode)BitConverter.ToInt32(byParam, 60);
                information.AGainPhotomMode = (Defines.Whitebalance.GainPhotomMode)BitConverter.ToInt32(byParam, 64);
                information.AAntiFlickerMode = (Defines.Whitebalance.AntiFlickerMode)BitConverter.ToInt32(byParam, 68);
                information.SensorWhitebalanceMode = (Defines.Whitebalance.WhiteBalanceMode)BitConverter.ToInt32(byParam, 72);
            }

            // The raw native code is cast to Status whether or not decoding ran, so callers must
            // check it before relying on information.
            return (Status)ret;
        }

        #endregion Methods
    }
}
