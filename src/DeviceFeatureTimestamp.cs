using System;


using System.Linq;




namespace uEye

{
    /// <summary>
    /// Sub-object for the camera's relative frame timestamp timer: it resets the timer, configures
    /// it and queries its configuration.
    /// </summary>
    public class DeviceFeatureTimestamp : IBaseSubCamera

    {

        #region Internal

        /// <summary>

        /// Constructor

        /// </summary>

        /// <param name="camParent">uEye Camera instance</param>

        public DeviceFeatureTimestamp(uEye.Camera camParent) : base(camParent)

        { }
        #endregion

        #region Internal method

        /// <summary>

        /// Internal constructor for internal usage from within the library

        /// </summary>

        internal DeviceFeatureTimestamp() : base()

        { }



        #region Public method



        /// <summary>

        /// This function resets the relative timer (relative timestamp).

        /// </summary>

        /// <param name="pin">Determines the GPIO that receives the external trigger impulse.</param>

        /// <param name="edge">Determines whether the falling or rising edge will be measured</param>

        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS or IS_INVALID_PARAMETER</returns>

        public unsafe uEye.Defines.Status Reset(Defines.IO.Pin pin, Defines.IO.Edge edge)

        {

            // The struct lives on the stack and its address goes to native code, so it must stay
            // unmanaged and blittable for the SizeOf value to match its layout.
            uEye.Interface.DeviceFeature.Types.IS_TIMESTAMP_CONFIGURATION nativeConfiguration

                = new Interface.DeviceFeature.Types.IS_TIMESTAMP_CONFIGURATION();

            // Reset is a Set call with the mode forced to Once, which makes the timer reset one
            // time on the given pin and edge.
            nativeConfiguration.s32Mode = (int)uEye.Defines.TimestampMode.Once;

            nativeConfiguration.s32Edge = (int)edge;

            nativeConfiguration.s32Pin = (int)pin;

            return (Defines.Status)uEye.Interface.DeviceFeature.Func(m_CameraHandle,

                 (uint)uEye.Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_SET_TIMESTAMP_CONFIGURATION,

                 (void*)(&nativeConfiguration),

                 (uint)System.Runtime.InteropServices.Marshal.SizeOf(nativeConfiguration));



        }



        /// <summary>

        /// This function configures the relative timer (relative timestamp).

        /// </summary>

        /// <param name="timestampConfiguration">Determines the pin, edge, and mode.</param>

        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS or IS_INVALID_PARAMETER</returns>

        public uEye.Defines.Status Set(uEye.Types.TimestampConfiguration timestampConfiguration) 

        {

            // Unpacks the configuration object and forwards it to the three-argument overload, so
            // both overloads send an identical native request.
            return Set(timestampConfiguration.Mode, timestampConfiguration.Pin, timestampConfiguration.Edge);

        }



        /// <summary>

        /// This function configures the relative timer (relative timestamp).

        /// </summary>

        /// <param name="mode">Determines whether the relative timer is reset at every trigger (continuous), or only manually (once).</param>

        /// <param name="pin">Determines the GPIO that receives the external trigger impulse.</param>

        /// <param name="edge">Determines whether the falling or rising edge will be measured</param>

        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS or IS_INVALID_PARAMETER</returns>

        public unsafe uEye.Defines.Status Set(uEye.Defines.TimestampMode mode, uEye.Defines.IO.Pin pin, uEye.Defines.IO.Edge edge)

        {

            uEye.Interface.DeviceFeature.Types.IS_TIMESTAMP_CONFIGURATION nativeConfiguration

                = new Interface.DeviceFeature.Types.IS_TIMESTAMP_CONFIGURATION();

            // The enum values are passed through without checking; the driver decides whether the
            // combination is valid and reports it in the returned status.
            nativeConfiguration.s32Mode = (int)mode;

            nativeConfiguration.s32Edge = (int)edge;

            nativeConfiguration.s32Pin = (int)pin;

            return (Defines.Status)uEye.Interface.DeviceFeature.Func(m_CameraHandle,

                 (uint)uEye.Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_SET_TIMESTAMP_CONFIGURATION,

                 (void*)(&nativeConfiguration),

                 (uint)System.Runtime.InteropServices.Marshal.SizeOf(nativeConfiguration));



        }



        /// <summary>

        /// This function returns the current configuration of the relative timer (relative timestamp).

        /// </summary>

        /// <param name="timestampConfiguration">The current configuration</param>

        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS or IS_INVALID_PARAMETER</returns>

        public unsafe uEye.Defines.Status Get(out uEye.Types.TimestampConfiguration timestampConfiguration)

        {

            uEye.Interface.DeviceFeature.Types.IS_TIMESTAMP_CONFIGURATION nativeConfiguration

                = new Interface.DeviceFeature.Types.IS_TIMESTAMP_CONFIGURATION();

            // A fresh object is always returned, even on failure, so the out value is never null.
            timestampConfiguration = new Types.TimestampConfiguration();

            int nRet = uEye.Interface.DeviceFeature.Func(m_CameraHandle,

                 (uint)uEye.Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_TIMESTAMP_CONFIGURATION,

                 (void*)(&nativeConfiguration),

                 (uint)System.Runtime.InteropServices.Marshal.SizeOf(nativeConfiguration));

            if (nRet == (int)uEye.Defines.Status.Success)

            {

                // Native integers are cast back to the enums unchecked, so unknown driver values
                // appear as undefined enum members.
                timestampConfiguration.Mode = (uEye.Defines.TimestampMode)nativeConfiguration.s32Mode;

                timestampConfiguration.Edge = (uEye.Defines.IO.Edge)nativeConfiguration.s32Edge;

                timestampConfiguration.Pin = (uEye.Defines.IO.Pin)nativeConfiguration.s32Pin;

            }

            return (uEye.Defines.Status)nRet;

        }



        /// <summary>

        /// This function returns the current configuration of the relative timer (relative timestamp).

        /// </summary>

        /// <param name="mode">The current configuration</param>

        /// <param name="pin">The current configuration</param>

        /// <param name="edge">The current configuration</param>

        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS or IS_INVALID_PARAMETER</returns>

        public uEye.Defines.Status Get(out uEye.Defines.TimestampMode mode, out uEye.Defines.IO.Pin pin, out uEye.Defines.IO.Edge edge)

        {

            uEye.Types.TimestampConfiguration timestampConfiguration = new Types.TimestampConfiguration();

            // These defaults are what the caller receives when the query fails.
            mode = Defines.TimestampMode.Once;

            pin = Defines.IO.Pin.None;

            edge = Defines.IO.Edge.Falling;

            Defines.Status retVal = this.Get (out timestampConfiguration);

            if(retVal == Defines.Status.Success)

            {

                mode = timestampConfiguration.Mode;

                edge = timestampConfiguration.Edge;

                pin = timestampConfiguration.Pin;

            }

            return retVal;

        }



        /// <summary>

        /// This function determines the timestamp methods supported by the sensor..

        /// </summary>

        /// <param name="supported">Reference to bool checking is function supported</param>

        /// <returns> Success: IS_SUCCESS, Error: IS_NO_SUCCESS</returns>

        public unsafe uEye.Defines.Status GetSupported(out bool supported)

        {

            uEye.Defines.Status status = uEye.Defines.Status.Success;

            supported = false;

            uint caps = 0;

            status = (uEye.Defines.Status)uEye.Interface.DeviceFeature.Func(m_CameraHandle,

                        (uint)uEye.Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES,

                        (void*)(&caps),

                        (uint)System.Runtime.InteropServices.Marshal.SizeOf(caps));

            if ((status == uEye.Defines.Status.Success))

            {

                // Timestamp support is one bit of the shared capability word.
                if ((caps & (uint)uEye.Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_TIMESTAMP_CONFIGURATION) == (uint)uEye.Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_TIMESTAMP_CONFIGURATION) supported = true;

            }

            return status;

        }



        /// <summary>

        /// This function is a Value of Get Supported Function.

        /// </summary>

        public bool Supported

        {

            get

            {

                bool retVal;

                this.GetSupported(out retVal);

                return retVal;

            }

        }

        #endregion

        #endregion

    }

}
