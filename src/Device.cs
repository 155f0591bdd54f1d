namespace uEye
{
using System;
using System.Runtime.InteropServices;


    /// <summary>
    /// Groups the per-camera device calls (camera ID, driver device ID, auto exit) and owns the
    /// DeviceFeature tree for the same parent camera.
    /// </summary>
    public class Device : IBaseSubCamera
    {
        private DeviceFeature m_DeviceFeature;

         
        public Device(Camera camParent)
            :base(camParent)//!<@brief Constructor calls parent constructor then creates Device object.
        {
            // Sub-features get the same parent so every feature call goes to this camera's handle.
            m_DeviceFeature = new DeviceFeature(camParent);
        }


        /// <summary>
        ///  Empty Constructor for an API misuse
        /// </summary>
        internal Device()
        {
            // Even the parameterless path builds a DeviceFeature, so Feature is never null after
            // construction.
            m_DeviceFeature = new DeviceFeature();
        }


        public DeviceFeature Feature
        {
            // The setter replaces the whole feature tree; nothing here checks that the new value
            // belongs to the same camera.
            set { m_DeviceFeature = value;}
            get { return m_DeviceFeature; }
        }

        /// <summary>
        ///  This Function assign a ID to a camera. The ID can be used to distinctly identify one from others  
        /// during the use of EnableMessage().
        /// </summary>
        public uEye.Defines.Status SetCameraID(Int32 s32Value)
        {
            int nRet = 0;
            // The native status code is returned unchanged and cast to Status, so driver codes
            // outside the enum pass through as raw numbers.
            nRet = ApiWrapper.SetCameraID(m_CameraHandle, s32Value);

            return (uEye.Defines.Status)nRet;
        }

        /// <summary>
        ///  Returns the ID number assigned to the selected uEye camera using the Set_CameraID function.
        /// </summary>
        /// <param name="s32Value">The ID number.</param>
        /// <returns>Standart Defines.Status enumeration</returns>
        public uEye.Defines.Status GetCameraID(out Int32 s32Value)
        {
            int nRet = (int)uEye.Defines.Status.Success;
            // The same native call is used for reading: passing IS_GET_CAMERA_ID makes the return
            // value the ID itself rather than a status code.
            s32Value = ApiWrapper.SetCameraID(m_CameraHandle, (int)ApiWrapper.Command.IS_GET_CAMERA_ID);
            
            // A return of -1 is treated as the failure marker, so an ID of -1 can never be
            // reported as a success.
            if (s32Value == -1)
            {
                nRet = (int)uEye.Defines.Status.NoSuccess;
            }

            return (uEye.Defines.Status)nRet;
        }


        /// <summary>
        /// This function returns the ID number of the camera. In contrast to the GetCameraID function 
        /// this function returns the ID number of the camera assigned by the driver and not the one that's assigned by the user.
        /// </summary>
        /// <param name="s32Value">The ID number.</param>
        /// <returns>Standart Defines.Status enumeration</returns>
        public uEye.Defines.Status GetDeviceID(out Int32 s32Value)
        {
            Defines.Status retVal = Defines.Status.NoSuccess;
            s32Value = 0;

            // Without a parent camera there is no serial number to match, so the method returns
            // NoSuccess with s32Value left at 0.
            if (m_CamParent != null)
            {
                Types.CameraInformation[] cameraInfo;
                // The driver's device ID is only known from the system-wide camera list, so the
                // whole list is fetched first.
                retVal = uEye.Info.Camera.GetCameraList(out cameraInfo);

                if ((int)retVal == (int)uEye.Defines.Status.Success)
                {
                    Types.CameraInfo camInfo;
                    retVal = m_CamParent.Information.GetCameraInfo(out camInfo);

                    if ((int)retVal == (int)uEye.Defines.Status.Success)
                    {
                        // Reset before the search so that a serial number missing from the list
                        // gives NoSuccess rather than the earlier Success.
                        retVal = Defines.Status.NoSuccess;

                        foreach (Types.CameraInformation item in cameraInfo)
                        {
                            // Cameras are matched by serial number; the first match wins and the
                            // loop stops there.
                            if (item.SerialNumber == camInfo.SerialNumber)
                            {
                                s32Value = item.DeviceID;
                                retVal = Defines.Status.Success;
                                break;
                            }
                        }
                    }
                }
            }

            return retVal;
        }


        
        /// <summary>
        ///  This function ends the internal queue threads and allows for automatic deinitialization of the 
        /// camera when the program is completed. Normally this function is not required as the camera 
        /// is automatically deinitialized when completing the program.
        /// </summary>
        /// <returns>Standart Defines.Status enumeration</returns>
        public uEye.Defines.Status SetEnableAutoExit(bool bEnable)
        {
            int retVal = (int)uEye.Defines.Status.Success;

            if (bEnable)
            {
                // Both branches use the same native call; only the command value picks enable or
                // disable.
                retVal = ApiWrapper.AutoExit(m_CameraHandle, (Int32)ApiWrapper.Command.IS_ENABLE_AUTO_EXIT);
            }
            else
            {
                retVal = ApiWrapper.AutoExit(m_CameraHandle, (Int32)ApiWrapper.Command.IS_DISABLE_AUTO_EXIT);
            }

            return (uEye.Defines.Status)retVal;
        }


        /// <summary>
        /// This function returns if the "autoexit" functionality is enabled or diabled. 
        /// If returns true (True), the queue threads are ended automatically when the program ends.
        /// </summary>
        /// <param name="bEnable">The "autoexit" functionality.</param>
        /// <returns>Standart Defines.Status enumeration</returns>
        public uEye.Defines.Status GetEnableAutoExit(out bool bEnable)
        {
            int retVal = (int)uEye.Defines.Status.Success;
            int s32Ret = 0;

            // With IS_GET_AUTO_EXIT_ENABLED the return value holds the current setting (0 or 1),
            // not a status code.
            s32Ret = ApiWrapper.AutoExit(m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_AUTO_EXIT_ENABLED);
            if ( s32Ret == (int)ApiWrapper.Command.IS_ENABLE_AUTO_EXIT )
            {
                bEnable = true;
            }
            else if (s32Ret == (int)ApiWrapper.Command.IS_DISABLE_AUTO_EXIT )
            {
                bEnable = false;
            }
            else
            {
                // Any value other than 0 or 1 is read as a failed query, and bEnable is reported
                // as false.
                bEnable = false;
                retVal = (int)uEye.Defines.Status.NoSuccess;
            }

            return (uEye.Defines.Status)retVal;
        }

        /// <summary>
        /// ApiWrapper Class
        /// </summary>
        /// <remarks>
        /// This class defines some helper methods.
        /// </remarks>
        private class ApiWrapper
        {
            /// <summary>
            /// Sets a specified ID to a desired camera. This ID could be used later on to call the desired camera
            /// using EnableMessage() function call among others. Use GetCameraID() to check got ID's.
            /// </summary>
            /// <param name="s32Cam">Handle to camera object</param>
            /// <param name="s32ID">ID to be assigned</param>
            /// <returns>Status request</returns>
            [DllImport("ueye_api_64", EntryPoint = "is_SetCameraID", CallingConvention = CallingConvention.Cdecl)]
            extern static int SetCameraID_64(Int32 s32Cam, Int32 s32ID);
            /// <summary>
            /// The library name is chosen by process bitness: "ueye_api_64" for 64-bit and
            /// "ueye_api" for 32-bit, both with the same entry point.
            /// </summary>
            [DllImport("ueye_api", EntryPoint = "is_SetCameraID", CallingConvention = CallingConvention.Cdecl)]
            extern static int SetCameraID_32(Int32 s32Cam, Int32 s32ID);

            /// <summary>
            /// It Enables or disables autoexit functionality of uEye driver who shutdowns the camera automatically.
            /// </summary>
            /// <param name="s32Cam">Handle to camera object</param>
            /// <param name="s32Value">Enable/Disable command</param>
            /// <returns>Status request</returns>
            [DllImport("ueye_api_64", EntryPoint = "is_EnableAutoExit", CallingConvention = CallingConvention.Cdecl)]
            extern static int AutoExit_64(Int32 s32Cam, Int32 s32Value);
            [DllImport("ueye_api", EntryPoint = "is_EnableAutoExit", CallingConvention = CallingConvention.Cdecl)]
            extern static int AutoExit_32(Int32 s32Cam, Int32 s32Value);

            public static int SetCameraID(Int32 s32Cam, Int32 s32ID)
            {
                int nRet = 0;

                // IntPtr.Size is 8 only in a 64-bit process, and only that library can be loaded
                // there.
                if (IntPtr.Size == 8)
                {
                    nRet = SetCameraID_64(s32Cam, s32ID);
                }
                else
                {
                    nRet = SetCameraID_32(s32Cam, s32ID);
                }

                return (nRet);
            }

            public static int AutoExit(Int32 s32Cam, Int32 s32Value)
            {
                int nRet = 0;

                if (IntPtr.Size == 8)
                {
                    nRet = AutoExit_64(s32Cam, s32Value);
                }
                else
                {
                    nRet = AutoExit_32(s32Cam, s32Value);
                }

                return (nRet);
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
                    /// The get command and IS_GET_CAMERA_ID both share 0x8000; they are told apart
                    /// only by which native function receives them.
                    /// </summary>
                    IS_GET_AUTO_EXIT_ENABLED	= (0x8000)	,	
                    /// <summary>
                    /// These two values are both the set argument and the result the get query
                    /// returns, as GetEnableAutoExit compares against them.
                    /// </summary>
                    IS_DISABLE_AUTO_EXIT		= (0),
                    IS_ENABLE_AUTO_EXIT			= (1)	,
                    IS_GET_CAMERA_ID			= (0x8000)	
                }

        }
    }
}
