using System;
using System.Linq;
using System.Runtime.InteropServices;
using uEye.Defines;
using uEye.Types;

namespace uEye
{
    /// <summary>
    /// Summary description for HotPixel.
    /// </summary>
    public class Hotpixel: IBaseSubCamera
    {
        #region Member Variables
        /// <summary>
        /// The four list and correction objects are created together in each constructor, and the
        /// properties only hand them out. Each holds its own reference to the camera.
        /// </summary>
        HotpixelFactoryList m_HotPixelFactory;
        HotpixelCameraList m_HotpixelCamera;
        HotpixelSoftwareList m_HotpixelSoftware;
        HotpixelAdaptiveCorrection m_adaptiveCorrection;
        #endregion
        #region Constructor

        /// <summary>
        /// Every sub-object is bound to the same parent camera, so all of them issue commands on
        /// one handle.
        /// </summary>
        public Hotpixel(Camera camParent)
            : base(camParent)
        {
            m_HotpixelSoftware = new HotpixelSoftwareList(camParent);
            m_HotpixelCamera = new HotpixelCameraList(camParent);
            m_HotPixelFactory = new HotpixelFactoryList(camParent);
            m_adaptiveCorrection = new HotpixelAdaptiveCorrection(camParent);
        }
        #endregion

        /// <summary>
        /// Builds the sub-objects through their internal parameterless constructors, matching this
        /// constructor's own base().
        /// </summary>
        internal Hotpixel()
            : base()
        {
            m_HotpixelSoftware = new HotpixelSoftwareList();
            m_HotpixelCamera = new HotpixelCameraList();
            m_HotPixelFactory = new HotpixelFactoryList();
            m_adaptiveCorrection = new HotpixelAdaptiveCorrection();
        }

        #region Properties
        /// <summary>
        /// Factory hotpixellist informations.
        /// </summary>
        public HotpixelFactoryList Factory
        {
            // Returns the same instance on every access, never a fresh one.
            get { return m_HotPixelFactory; }
        }

        /// <summary>
        /// Camera hotpixellist informations.
        /// </summary>
        public HotpixelCameraList Camera
        {
            get { return m_HotpixelCamera; }
        }

        /// <summary>
        /// Software hotpixellist informations.
        /// </summary>
        public HotpixelSoftwareList Software
        {
            get { return m_HotpixelSoftware; }
        }

        /// <summary>
        /// AdaptiveCorrection informations.
        /// </summary>
        public HotpixelAdaptiveCorrection AdaptiveCorrection
        {
            get { return m_adaptiveCorrection; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets a list of defective pixels as pixel position in the image.
        /// </summary>
        /// <param name="s16List">The Hotpixellist.</param>
        /// <returns>Status Return Value</returns>
        public unsafe Status GetMergedList(out Int16[] s16List)
        {
            // Holds the native return code from the count query and then from the list query.
            int s32RetVal = 0;
            int num = 0;
            s16List = null;

            // Two-step read: first ask for the entry count, then size the buffer from it.
            ApiWrapper.Command cmd = ApiWrapper.Command.IS_HOTPIXEL_GET_MERGED_CAMERA_LIST_NUMBER;
            // 4 bytes for the Int32 count that the native call writes into num.
            uint cmdsize = (uint)Marshal.SizeOf<int>(num);

            s32RetVal = ApiWrapper.Func(m_CameraHandle, (uint)cmd, &num, cmdsize);

            if (s32RetVal != (int)Status.Success)
            {
                // On a failed count query the list stays null and the native code is returned.
                return (Status)s32RetVal;
            }
            // One leading Int16 slot plus an X and a Y per entry. For 3 entries that is 1 + 6 = 7
            // elements.
            s16List = new Int16[1 + 2 * num];

            // The array is pinned so its address stays fixed while the native side writes into it.
            fixed (Int16* p_s16List = s16List)
            {
                cmd = ApiWrapper.Command.IS_HOTPIXEL_GET_MERGED_CAMERA_LIST;
                // Byte size of the pinned buffer. For 3 entries that is 7 * 2 = 14.
                cmdsize = (uint)((1 + 2 * num) * sizeof(Int16));
                s32RetVal = ApiWrapper.Func(m_CameraHandle, (uint)cmd, p_s16List, cmdsize);
                if (s32RetVal == (int)Status.Success)
                {
                    // Get the result in a seperate list to fit the size.
                    var list = s16List;
                    // Drops the leading slot and keeps only the X/Y pairs, so 7 elements become 6.
                    // With zero entries the result is an empty array.
                    s16List = new Int16[list.Count() - 1];
                    Array.Copy(list, 1, s16List, 0, s16List.Count());
                }
                else
                {
                    // On a failed list query the half-filled buffer is thrown away, so callers see
                    // null.
                    s16List = null;
                }
            }

            return (Status)s32RetVal;
        }

        /// <summary>
        /// Enables the sensor correction.
        /// </summary>
        /// <param name="bEnable">bEnable will enable or disable the sensor correction.</param>
        /// <returns>Status Return Value</returns>
        public Status SetEnableSensorCorrection(bool bEnable)
        {
            // True maps to the enable command and false to the disable command. Both are separate
            // native commands, not one flag.
            if (bEnable)
            {
                return EnableSensorCorrection();
            }
            else
            {
                return DisableSensorCorrection();
            }
        }

        /// <summary>
        /// Enables the sensor correction.
        /// </summary>
        /// <returns>Status Return Value</returns>
        public unsafe Status EnableSensorCorrection()
        {
            // The command takes no parameter, so a null pointer with size 0 is passed.
            ApiWrapper.Command cmd = ApiWrapper.Command.IS_HOTPIXEL_ENABLE_SENSOR_CORRECTION;
            return (Status)ApiWrapper.Func(m_CameraHandle, (uint)cmd, null, 0);
        }

        /// <summary>
        /// Disables the sensor correction.
        /// </summary>
        /// <returns>Status Return Value</returns>
        public unsafe Status DisableSensorCorrection()
        {
            // The counterpart of the enable command, also sent with no parameter.
            ApiWrapper.Command cmd = ApiWrapper.Command.IS_HOTPIXEL_DISABLE_SENSOR_CORRECTION;
            return (Status)ApiWrapper.Func(m_CameraHandle, (uint)cmd, null, 0);
        }

        /// <summary>
        /// Retrieves the hotpixel correction mode.
        /// </summary>
        /// <param name="mode">The Hotpixelcorrectionmode.</param>
        /// <returns>Status Return Value</returns>
        public unsafe Status GetCorrectionMode(out HotpixelCorrectionMode mode)
        {
            // Filled by the native call; mode keeps Disabled unless the call succeeds.
            int m = 0;
            mode = HotpixelCorrectionMode.Disabled;
            ApiWrapper.Command cmd = ApiWrapper.Command.IS_HOTPIXEL_GET_CORRECTION_MODE;
            uint cmdsize = (uint)Marshal.SizeOf<int>(m);

            // The native side writes the mode into the 4-byte int at &m.
            var s32RetVal = ApiWrapper.Func(m_CameraHandle, (uint)cmd, &m, cmdsize);
            if (s32RetVal == (int)Status.Success)
            {
                // The raw int is cast straight to the enum, so combined or unknown bit values pass
                // through unchanged.
                mode = (HotpixelCorrectionMode)m;
            }
            return (Status)s32RetVal;
        }

        /// <summary>
        /// Retrieves the supported hotpixel correction modes.
        /// </summary>
        /// <param name="mode">Supported combination of hotpixel correction modes.</param>
        /// <returns>Status Return Value</returns>
        public unsafe Status GetSupportedCorrectionMode(out HotpixelCorrectionMode mode)
        {
            // Same single-int exchange as GetCorrectionMode. Here the value is a combination of
            // supported modes.
            int m = 0;
            mode = HotpixelCorrectionMode.Disabled;
            ApiWrapper.Command cmd = ApiWrapper.Command.IS_HOTPIXEL_GET_SUPPORTED_CORRECTION_MODES;

            uint cmdsize = (uint)Marshal.SizeOf<int>(m);

            var s32RetVal = ApiWrapper.Func(m_CameraHandle, (uint)cmd, &m, cmdsize);
            if (s32RetVal == (int)Status.Success)
            {
                // The supported modes come back as combined flags in one int and are cast straight
                // to the enum.
                mode = (HotpixelCorrectionMode)m;
            }
            return (Status)s32RetVal;
        }
        #endregion
        #region ApiWrapperClass

        /// <summary>
        /// This command enum and wrapper also appear in HotpixelSoftwareList and
        /// HotpixelFactoryList. The values must stay equal in all three.
        /// </summary>
        private class ApiWrapper
        {
            #region Is_Hotpixel
            /// <summary>
            /// Every hotpixel operation goes through this one native entry point, selected by the
            /// command code.
            /// </summary>
            [DllImport("ueye_api_64", EntryPoint = "is_HotPixel", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public unsafe static extern Int32 Hotpixel_64(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

            [DllImport("ueye_api", EntryPoint = "is_HotPixel", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public unsafe static extern Int32 Hotpixel_32(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);
            #endregion

            #region Wrappers
            /// <summary>
            /// Chooses the native library by process bitness, just as the knee-point wrapper does.
            /// </summary>
            public unsafe static Int32 Func(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam)
            {
                if (IntPtr.Size == 8)
                {
                    return Hotpixel_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                return Hotpixel_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
            #endregion

            #region Internal Classes
            #region Commands
            /// <summary>
            /// The codes below 0x8000 switch correction modes. Those from 0x8000 up are queries and
            /// list operations.
            /// </summary>
            public enum Command: int
            {
                /// <summary>
                /// disables hotpixel correction
                /// </summary>
                IS_HOTPIXEL_DISABLE_CORRECTION = 0x00,

                /// <summary>
                /// enables sensor correction (factory+user)
                /// </summary>
                IS_HOTPIXEL_ENABLE_SENSOR_CORRECTION = 0x01,

                /// <summary>
                /// enables camera correction (camera factory+camera user)
                /// </summary>
                IS_HOTPIXEL_ENABLE_CAMERA_CORRECTION = 0x02,

                /// <summary>
                /// enables software+sensor correction (factory+user)
                /// </summary>
                IS_HOTPIXEL_ENABLE_SOFTWARE_USER_CORRECTION = 0x04,

                /// <summary>
                /// disables sensor correction (factory+user)
                /// </summary>
                IS_HOTPIXEL_DISABLE_SENSOR_CORRECTION = 0x08,

                /// <summary>
                /// retrieves currently enabled correction modes
                /// </summary>
                IS_HOTPIXEL_GET_CORRECTION_MODE = 0x8000,

                /// <summary>
                /// returns supported correction modes
                /// </summary>
                IS_HOTPIXEL_GET_SUPPORTED_CORRECTION_MODES = 0x8001,

                /// <summary>
                /// returns if software hotpixel list exists
                /// </summary>
                IS_HOTPIXEL_GET_SOFTWARE_USER_LIST_EXISTS = 0x8100,

                /// <summary>
                /// returns the number of entries in the software hotpixel list
                /// </summary>
                IS_HOTPIXEL_GET_SOFTWARE_USER_LIST_NUMBER = 0x8101,

                /// <summary>
                /// retrieves the software hotpixel list (SENSOR_X,SENSOR_Y)
                /// </summary>
                IS_HOTPIXEL_GET_SOFTWARE_USER_LIST = 0x8102,

                /// <summary>
                /// sets the software hotpixel list (number+(SENSOR_X,SENSOR_Y))
                /// </summary>
                IS_HOTPIXEL_SET_SOFTWARE_USER_LIST = 0x8103,

                /// <summary>
                /// saves the software hotpixel list to a given file
                /// </summary>
                IS_HOTPIXEL_SAVE_SOFTWARE_USER_LIST = 0x8104,

                /// <summary>
                /// loads the software hotpixel list from a given file
                /// </summary>
                IS_HOTPIXEL_LOAD_SOFTWARE_USER_LIST = 0x8105,

                /// <summary>
                /// returns if camera factory hotpixel list exists
                /// </summary>
                IS_HOTPIXEL_GET_CAMERA_FACTORY_LIST_EXISTS = 0x8106,

                /// <summary>
                /// returns the number of entries in the camera factory hotpixel list
                /// </summary>
                IS_HOTPIXEL_GET_CAMERA_FACTORY_LIST_NUMBER = 0x8107,

                /// <summary>
                /// retrieves the camera factory hotpixel list (SENSOR_X,SENSOR_Y)
                /// </summary>
                IS_HOTPIXEL_GET_CAMERA_FACTORY_LIST = 0x8108,

                /// <summary>
                /// returns if camera user hotpixel list exists
                /// </summary>
                IS_HOTPIXEL_GET_CAMERA_USER_LIST_EXISTS = 0x8109,

                /// <summary>
                /// returns the number of entries in the camera user hotpixel list
                /// </summary>
                IS_HOTPIXEL_GET_CAMERA_USER_LIST_NUMBER = 0x810A,

                /// <summary>
                /// retrieves the camera user hotpixel list (number+(SENSOR_X,SENSOR_Y)), max. number of entries is needed
                /// </summary>
                IS_HOTPIXEL_GET_CAMERA_USER_LIST = 0x810B,

                /// <summary>
                /// sets the camera user hotpixel list (number+(SENSOR_X,SENSOR_Y))
                /// </summary>
                IS_HOTPIXEL_SET_CAMERA_USER_LIST = 0x810C,

                /// <summary>
                /// returns the max number of entries in the camera user hotpixel list
                /// </summary>
                IS_HOTPIXEL_GET_CAMERA_USER_LIST_MAX_NUMBER = 0x810D,

                /// <summary>
                /// deletes the camera user hotpixel list
                /// </summary>
                IS_HOTPIXEL_DELETE_CAMERA_USER_LIST = 0x810E,

                /// <summary>
                /// These two codes are used together: first the count, then the merged list sized
                /// from it.
                /// </summary>
                IS_HOTPIXEL_GET_MERGED_CAMERA_LIST_NUMBER = 0x810F,
                IS_HOTPIXEL_GET_MERGED_CAMERA_LIST = 0x8110,

                /// <summary>
                /// The Unicode file-name variants used by SaveList and LoadList.
                /// </summary>
                IS_HOTPIXEL_SAVE_SOFTWARE_USER_LIST_UNICODE = 0x8111,
                IS_HOTPIXEL_LOAD_SOFTWARE_USER_LIST_UNICODE = 0x8112,
            };

            #endregion
            // Helper package to arrange the public methods into logical order
            public class Types
            {
                #region No Functions

                #region Structures

                #endregion
                #region Enumerations
                #endregion
                #endregion
            }

            #endregion
        }
        #endregion
    }

    /// <summary>
    /// Summary description for HotpixelList.
    /// </summary>
    public class HotpixelSoftwareList :IBaseSubCamera
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        #region Constructor

        public HotpixelSoftwareList(Camera camParent)
            : base(camParent)
        {
        }
        #endregion

        /// <summary>
        /// Used when the list is built without a camera, as the parameterless Hotpixel constructor
        /// does.
        /// </summary>
        internal HotpixelSoftwareList()
            : base()
        {
        }

        #region Methods
        /// <summary>
        /// Sets Hotpixelcorrection enabled or disabled for software hotpixellist.
        /// </summary>
        /// <param name="bEnable">Enables Hotpixelcorrection</param>
        /// <returns>Status Return Value</returns>
        public unsafe Status SetEnable(bool bEnable)
        {
            // Disabling sends the general disable-correction command, which is not specific to the
            // software list.
            var cmd = bEnable ?
                ApiWrapper.Command.IS_HOTPIXEL_ENABLE_SOFTWARE_USER_CORRECTION :
                ApiWrapper.Command.IS_HOTPIXEL_DISABLE_CORRECTION;

            // The command takes no parameter, so a null pointer with size 0 is passed.
            return (Status)ApiWrapper.Func(m_CameraHandle, (uint)cmd, null, 0);
        }

        /// <summary>
        /// Checks if list exists.
        /// </summary>
        /// <param name="bExist">Out list Exists</param>
        /// <returns>Status Return Value</returns>
        public unsafe Status GetListExists(out bool bExist)
        {
            int s32RetVal = 0;
            var cmd = ApiWrapper.Command.IS_HOTPIXEL_GET_SOFTWARE_USER_LIST_EXISTS;

            // The answer is the native return code itself: Success means the list exists.
            if (ApiWrapper.Func(m_CameraHandle, (uint)cmd, null, 0) == (Int32)Status.Success)
            {
                bExist = true;
                // Always returns status 0 whether the list exists or not. The result is carried
                // only by bExist.
                return (Status)s32RetVal;
            }
            else
            {
                bExist = false;
                return (Status)s32RetVal;
            }
        }

        /// <summary>
        /// Returns the softwarehotpixellist. If the list exists and correction is enabled, the functions returns a list of all pixels that are defective and have been corrected.
        /// </summary>
        /// <param name="s16List">List of Pixelpositions in the Image</param>
        /// <returns>Status Return Value</returns>
        public unsafe Status GetList(out Int16[] s16List)
        {
            // Holds the native return code from the count query and then from the list query.
            int s32RetVal = 0;
            int num = 0;
            s16List = null;

            // Two-step read: first the entry count, then a buffer sized from it.
            var cmd = ApiWrapper.Command.IS_HOTPIXEL_GET_SOFTWARE_USER_LIST_NUMBER;
            // 4 bytes for the Int32 count that the native call writes into num.
            uint cmdsize = (uint)Marshal.SizeOf<int>(num);
            s32RetVal = ApiWrapper.Func(m_CameraHandle, (uint)cmd, &num, cmdsize);

            if (s32RetVal != (int)Status.Success)
            {
                return (Status)s32RetVal;
            }

            // One leading Int16 slot plus an X and a Y per entry. For 3 entries that is 7
            // elements.
            s16List = new Int16[1 + 2 * num];

            // The array is pinned so its address stays fixed while the native side writes into it.
            fixed (Int16* p_s16List = s16List)
            {
                cmd = ApiWrapper.Command.IS_HOTPIXEL_GET_SOFTWARE_USER_LIST;
                cmdsize = (uint)((1 + 2 * num) * sizeof(Int16));

                // The size is computed inline here with the same formula as cmdsize above: (1 +
                // 2*num) * 2 bytes.
                s32RetVal = ApiWrapper.Func(m_CameraHandle, (uint)cmd, p_s16List, (uint)((1 + 2 * num) * sizeof(Int16)));
                if (s32RetVal == (int)Status.Success)
                {
                    // Get the result in a seperate list to fit the size.
                    var list = s16List;
                    // Drops the leading slot and keeps only the X/Y pairs.
                    s16List = new Int16[list.Count() - 1];
                    Array.Copy(list, 1, s16List, 0, s16List.Count());
                }
                else
                {
                    // On failure the list is null, never a partly filled array.
                    s16List = null;
                }
            }

            return (Status)s32RetVal;
        }

        /// <summary>
        /// Returns the softwarehotpixellist. If the list exists and correction is enabled, the functions returns a list of all pixels that are defective and have been corrected.
        /// </summary>
        /// <param name="List">List of Pixelpositions in the Image of type Point with X and Y</param>
        /// <returns>Status Return Value</returns>
        public Status GetList(out Point<Int16>[] List)
        {
            // Starts as NoSuccess, but is always overwritten by the raw GetList result.
            Status s32RetVal = Status.NoSuccess;
            List = null;

            Int16[] s16List;

            // List is only built when this call succeeds; otherwise it stays null.
            s32RetVal = GetList(out s16List);

            if (s32RetVal == Status.Success)
            {
                // Each pair of Int16 values makes one point. A trailing odd element would be
                // dropped.
                List = new Point<Int16>[s16List.Count() / 2];

                for (Int32 i = 0; i < List.Count(); i++)
                {
                    // Even indices are X and odd indices are Y.
                    List[i] = new Point<Int16>(s16List[i * 2], s16List[i * 2 + 1]);
                }
            }

            return s32RetVal;

        }

        /// <summary>
        /// Sets software hotpixellist on camera.
        /// </summary>
        /// <param name="List">List of Pixel a hotpixel</param>
        /// <returns>Status Return Value</returns>
        public unsafe Status SetList(Int16[] List)
        {
            // Prepends one slot for the count. The input is a flat X,Y sequence.
            Int16[] list = new Int16[1 + List.Count()];

            // The count is the number of pairs: 6 values give 3. A null List throws here, before
            // any native call.
            list[0] = (Int16)(List.Count() / 2);

            // The pairs start at index 1, after the count.
            Array.Copy(List, 0, list, 1, List.Count());

            fixed (Int16* s16List = list)
            {
                var cmd = ApiWrapper.Command.IS_HOTPIXEL_SET_SOFTWARE_USER_LIST;
                // Byte size including the count slot. For 3 pairs that is 7 * 2 = 14.
                uint len = (uint)(list.Length * sizeof(Int16));

                return (Status)ApiWrapper.Func(m_CameraHandle, (uint)cmd, s16List, len);
            }
        }

        /// <summary>
        /// Sets software hotpixellist on camera using the point struct.
        /// </summary>
        /// <param name="List">List with all hotpixels</param>
        /// <returns>Status Return Value</returns>
        public Status SetList(Point<Int16>[] List)
        {
            // Stays NoSuccess, with nothing sent, when the list is null.
            Status s32RetVal = Status.NoSuccess;

            if (List != null)
            {
                // Flattens the points into X,Y pairs, the form the Int16[] overload expects.
                Int16[] input = new Int16[List.Count() * 2];

                Int32 i = 0;

                foreach (var item in List)
                {
                    input[i] = item.X;
                    i++;
                    input[i] = item.Y;
                    i++;
                }

                // The Int16[] overload adds the leading count slot.
                s32RetVal = SetList(input);
            }
            return s32RetVal;
        }

        /// <summary>
        /// Saves the softwarehotpixellist to the indicate file.
        /// </summary>
        /// <param name="strFile">File to save the list.</param>
        /// <returns>Status Return Value</returns>
        public unsafe Status SaveList(string strFile)
        {
            // Holds the native return code; stays 0 only if no call is made.
            int s32RetVal = 0;
            char[] file = new char[255];
            // The 255-element array is replaced straight away. The actual array is the path plus
            // one NUL, sized to the string.
            file = (strFile + "\0").ToCharArray();

            // A null strFile throws here. An empty string sends a null pointer instead of a path.
            if (strFile.Length > 0)
            {
                // Pins the UTF-16 characters so the native side can read the NUL-terminated wide
                // string.
                fixed(char* p_file = &file[0])
                {
                    var cmd = ApiWrapper.Command.IS_HOTPIXEL_SAVE_SOFTWARE_USER_LIST_UNICODE;
                    // Size is 0 because the path length is found from its NUL terminator, not from
                    // a byte count.
                    s32RetVal = ApiWrapper.Func(m_CameraHandle, (uint)cmd, p_file, 0);
                }
            }
            else
            {
                var cmd = ApiWrapper.Command.IS_HOTPIXEL_SAVE_SOFTWARE_USER_LIST_UNICODE;
                // Passes no file name at all, so the native call gets a null pointer.
                s32RetVal = ApiWrapper.Func(m_CameraHandle, (uint)cmd, null, 0);
            }

            return (Status)s32RetVal;
        }

        /// <summary>
        /// Loads the softwarehotpixellist from the indicate file.
        /// </summary>
        /// <param name="strFile">File to load the list.</param>
        /// <returns>Status Return Value</returns>
        public unsafe Status LoadList(string strFile)
        {
            // Holds the native return code; stays 0 only if no call is made.
            int s32RetVal = 0;

            char[] file = new char[255];
            // As in SaveList: the path plus one NUL, replacing the unused 255-element array.
            file = (strFile + "\0").ToCharArray();

            // A null strFile throws. An empty string sends a null pointer instead of a path.
            if (strFile.Length > 0)
            {
                // Pins the UTF-16 characters so the native side can read the NUL-terminated wide
                // string.
                fixed(char* p_file = &file[0])
                {
                    var cmd = ApiWrapper.Command.IS_HOTPIXEL_LOAD_SOFTWARE_USER_LIST_UNICODE;
                    // Size is 0, since the wide string is NUL-terminated.
                    s32RetVal = ApiWrapper.Func(m_CameraHandle, (uint)cmd, p_file, 0);
                }
            }
            else
            {
                var cmd = ApiWrapper.Command.IS_HOTPIXEL_LOAD_SOFTWARE_USER_LIST_UNICODE;
                // Passes no file name at all, so the native call gets a null pointer.
                s32RetVal = ApiWrapper.Func(m_CameraHandle, (uint)cmd, null, 0);
            }
            return (Status)s32RetVal;
        }

        #endregion

        #region ApiWrapperClass

        /// <summary>
        /// A copy of the wrapper in Hotpixel. Its command values must stay identical.
        /// </summary>
        private class ApiWrapper
        {
            #region Is_Hotpixel
            /// <summary>
            /// Every hotpixel operation goes through this one native entry point, selected by the
            /// command code.
            /// </summary>
            [DllImport("ueye_api_64", EntryPoint = "is_HotPixel", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public unsafe static extern Int32 Hotpixel_64(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

            [DllImport("ueye_api", EntryPoint = "is_HotPixel", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public unsafe static extern Int32 Hotpixel_32(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);
            #endregion

            #region Wrappers
            /// <summary>
            /// Chooses the native library by process bitness.
            /// </summary>
            public unsafe static Int32 Func(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam)
            {
                if (IntPtr.Size == 8)
                {
                    return Hotpixel_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                return Hotpixel_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
            #endregion

            #region Internal Classes
            #region Commands
            /// <summary>
            /// Must match the codes in the other Command enums, since all three go to the same
            /// native function.
            /// </summary>
            public enum Command: int
            {
                /// <summary>
                /// disables hotpixel correction
                /// </summary>
                IS_HOTPIXEL_DISABLE_CORRECTION = 0x00,

                /// <summary>
                /// enables sensor correction (factory+user)
                /// </summary>
                IS_HOTPIXEL_ENABLE_SENSOR_CORRECTION = 0x01,

                /// <summary>
                /// enables camera correction (camera factory+camera user)
                /// </summary>
                IS_HOTPIXEL_ENABLE_CAMERA_CORRECTION = 0x02,

                /// <summary>
                /// enables software+sensor correction (factory+user)
                /// </summary>
                IS_HOTPIXEL_ENABLE_SOFTWARE_USER_CORRECTION = 0x04,

                /// <summary>
                /// disables sensor correction (factory+user)
                /// </summary>
                IS_HOTPIXEL_DISABLE_SENSOR_CORRECTION = 0x08,

                /// <summary>
                /// retrieves currently enabled correction modes
                /// </summary>
                IS_HOTPIXEL_GET_CORRECTION_MODE = 0x8000,

                /// <summary>
                /// returns supported correction modes
                /// </summary>
                IS_HOTPIXEL_GET_SUPPORTED_CORRECTION_MODES = 0x8001,

                /// <summary>
                /// returns if software hotpixel list exists
                /// </summary>
                IS_HOTPIXEL_GET_SOFTWARE_USER_LIST_EXISTS = 0x8100,

                /// <summary>
                /// returns the number of entries in the software hotpixel list
                /// </summary>
                IS_HOTPIXEL_GET_SOFTWARE_USER_LIST_NUMBER = 0x8101,

                /// <summary>
                /// retrieves the software hotpixel list (SENSOR_X,SENSOR_Y)
                /// </summary>
                IS_HOTPIXEL_GET_SOFTWARE_USER_LIST = 0x8102,

                /// <summary>
                /// sets the software hotpixel list (number+(SENSOR_X,SENSOR_Y))
                /// </summary>
                IS_HOTPIXEL_SET_SOFTWARE_USER_LIST = 0x8103,

                /// <summary>
                /// saves the software hotpixel list to a given file
                /// </summary>
                IS_HOTPIXEL_SAVE_SOFTWARE_USER_LIST = 0x8104,

                /// <summary>
                /// loads the software hotpixel list from a given file
                /// </summary>
                IS_HOTPIXEL_LOAD_SOFTWARE_USER_LIST = 0x8105,

                /// <summary>
                /// returns if camera factory hotpixel list exists
                /// </summary>
                IS_HOTPIXEL_GET_CAMERA_FACTORY_LIST_EXISTS = 0x8106,

                /// <summary>
                /// returns the number of entries in the camera factory hotpixel list
                /// </summary>
                IS_HOTPIXEL_GET_CAMERA_FACTORY_LIST_NUMBER = 0x8107,

                /// <summary>
                /// retrieves the camera factory hotpixel list (SENSOR_X,SENSOR_Y)
                /// </summary>
                IS_HOTPIXEL_GET_CAMERA_FACTORY_LIST = 0x8108,

                /// <summary>
                /// returns if camera user hotpixel list exists
                /// </summary>
                IS_HOTPIXEL_GET_CAMERA_USER_LIST_EXISTS = 0x8109,

                /// <summary>
                /// returns the number of entries in the camera user hotpixel list
                /// </summary>
                IS_HOTPIXEL_GET_CAMERA_USER_LIST_NUMBER = 0x810A,

                /// <summary>
                /// retrieves the camera user hotpixel list (number+(SENSOR_X,SENSOR_Y)), max. number of entries is needed
                /// </summary>
                IS_HOTPIXEL_GET_CAMERA_USER_LIST = 0x810B,

                /// <summary>
                /// sets the camera user hotpixel list (number+(SENSOR_X,SENSOR_Y))
                /// </summary>
                IS_HOTPIXEL_SET_CAMERA_USER_LIST = 0x810C,

                /// <summary>
                /// returns the max number of entries in the camera user hotpixel list
                /// </summary>
                IS_HOTPIXEL_GET_CAMERA_USER_LIST_MAX_NUMBER = 0x810D,

                /// <summary>
                /// deletes the camera user hotpixel list
                /// </summary>
                IS_HOTPIXEL_DELETE_CAMERA_USER_LIST = 0x810E,

                /// <summary>
                /// These two codes are used together: first the count, then the merged list sized
                /// from it.
                /// </summary>
                IS_HOTPIXEL_GET_MERGED_CAMERA_LIST_NUMBER = 0x810F,
                IS_HOTPIXEL_GET_MERGED_CAMERA_LIST = 0x8110,

                /// <summary>
                /// The Unicode file-name variants used by SaveList and LoadList.
                /// </summary>
                IS_HOTPIXEL_SAVE_SOFTWARE_USER_LIST_UNICODE = 0x8111,
                IS_HOTPIXEL_LOAD_SOFTWARE_USER_LIST_UNICODE = 0x8112,
            };

            #endregion
            // Helper package to arrange the public methods into logical order
            public class Types
            {
                #region No Functions

                #region Structures

                #endregion
                #region Enumerations
                #endregion
                #endregion
            }

            #endregion
        }
        #endregion
    }

    /// <summary>
    /// Summary description for HotpixelFactoryList.
    /// </summary>
    public class HotpixelFactoryList: IBaseSubCamera
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        #region Constructor

        public HotpixelFactoryList(Camera camParent)
            : base(camParent)
        {
        }
        #endregion

        /// <summary>
        /// Used when the list is built without a camera, as the parameterless Hotpixel constructor
        /// does.
        /// </summary>
        internal HotpixelFactoryList()
            : base()
        {
        }

        #region Methods

        /// <summary>
        /// Checks if hotpixellist exists.
        /// </summary>
        /// <param name="bExist">Out list exists.</param>
        /// <returns>Status Return Value</returns>
        public unsafe Status GetListExists(out bool bExist)
        {
            // Returned unchanged, so this always reports 0 and the answer lives only in bExist.
            int s32RetVal = 0;
            var cmd = ApiWrapper.Command.IS_HOTPIXEL_GET_CAMERA_FACTORY_LIST_EXISTS;

            // A Success return from the native call means the factory list exists.
            if (ApiWrapper.Func(this.m_CameraHandle, (uint)cmd, null, 0) == (Int32)Status.Success)
            {
                bExist = true;
                return (Status)s32RetVal;
            }
            else
            {
                bExist = false;
                return (Status)s32RetVal;
            }
        }

        /// <summary>
        /// Gets the factoryhotpixellist. 
        /// </summary>
        /// <param name="s16List">List of Pixelpositions in the Image</param>
        /// <returns>Status Return Value</returns>
        public unsafe Status GetList(out Int16[] s16List)
        {
            int s32RetVal = 0;
            // Filled by the count query and used to size the buffer.
            int num = 0;
            s16List = null;

            // Two-step read: first the entry count, then a buffer sized from it.
            var cmd = ApiWrapper.Command.IS_HOTPIXEL_GET_CAMERA_FACTORY_LIST_NUMBER;
            uint cmdsize = (uint)Marshal.SizeOf<int>(num);
            s32RetVal = ApiWrapper.Func(this.m_CameraHandle, (uint)cmd, &num, cmdsize);

            if (s32RetVal != (int)Status.Success)
            {
                return (Status)s32RetVal;
            }
            // One leading Int16 slot plus an X and a Y per entry. For 2 entries that is 5
            // elements.
            s16List = new Int16[1 + 2 * num];

            // The array is pinned so its address stays fixed while the native side writes into it.
            fixed (Int16* p_s16List = s16List)
            {
                cmd = ApiWrapper.Command.IS_HOTPIXEL_GET_CAMERA_FACTORY_LIST;
                // Byte size of the pinned buffer: (1 + 2*num) * 2.
                s32RetVal = ApiWrapper.Func(this.m_CameraHandle, (uint)cmd, p_s16List, (uint)((1 + 2 * num) * sizeof(Int16)));
                if (s32RetVal == (int)Status.Success)
                {
                    // Get the result in a seperate list to fit the size.
                    var list = s16List;
                    // Drops the leading slot and keeps only the X/Y pairs.
                    s16List = new Int16[list.Count() - 1];
                    Array.Copy(list, 1, s16List, 0, s16List.Count());
                }
                else
                {
                    // On failure the list is null, never a partly filled array.
                    s16List = null;
                }
            }

            return (Status)s32RetVal;
        }

        /// <summary>
        /// Gets the factoryhotpixellist. 
        /// </summary>
        /// <param name="List">List of Pixelpositions in the Image of type Point with X and Y</param>
        /// <returns></returns>
        public Status GetList(out  Point<Int16>[] List)
        {
            Status s32RetVal = Status.NoSuccess;
            List = null;

            Int16[] s16List;

            // List is only built when this call succeeds; otherwise it stays null.
            s32RetVal = GetList(out s16List);

            if (s32RetVal == Status.Success)
            {
                // Each pair of Int16 values makes one point. A trailing odd element would be
                // dropped.
                List = new Point<Int16>[s16List.Count() / 2];

                for (Int32 i = 0; i < List.Count(); i++)
                {
                    // Even indices are X and odd indices are Y.
                    List[i] = new Point<Int16>(s16List[i * 2], s16List[i * 2 + 1]);
                }
            }

            return s32RetVal;

        }

        #endregion

        #region ApiWrapperClass

        /// <summary>
        /// A third copy of the hotpixel wrapper. Its command values must stay identical to the
        /// other two.
        /// </summary>
        private class ApiWrapper
        {
            #region Is_Hotpixel
            /// <summary>
            /// Every hotpixel operation goes through this one native entry point, selected by the
            /// command code.
            /// </summary>
            [DllImport("ueye_api_64", EntryPoint = "is_HotPixel", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public unsafe static extern Int32 Hotpixel_64(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

            [DllImport("ueye_api", EntryPoint = "is_HotPixel", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public unsafe static extern Int32 Hotpixel_32(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);
            #endregion

            #region Wrappers
            /// <summary>
            /// Chooses the native library by process bitness.
            /// </summary>
            public unsafe static Int32 Func(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam)
            {
                if (IntPtr.Size == 8)
                {
                    return Hotpixel_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                return Hotpixel_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
            #endregion

            #region Internal Classes
            #region Commands
            /// <summary>
            /// Must match the codes in the other Command enums, since all three go to the same
            /// native function.
            /// </summary>
            public enum Command: int
            {
                /// <summary>
                /// disables hotpixel correction
                /// </summary>
                IS_HOTPIXEL_DISABLE_CORRECTION = 0x00,

                /// <summary>
                /// enables sensor correction (factory+user)
                /// </summary>
                IS_HOTPIXEL_ENABLE_SENSOR_CORRECTION = 0x01,

                /// <summary>
                /// enables camera correction (camera factory+camera user)
                /// </summary>
                IS_HOTPIXEL_ENABLE_CAMERA_CORRECTION = 0x02,

                /// <summary>
                /// enables software+sensor correction (factory+user)
                /// </summary>
                IS_HOTPIXEL_ENABLE_SOFTWARE_USER_CORRECTION = 0x04,

                /// <summary>
                /// disables sensor correction (factory+user)
                /// </summary>
                IS_HOTPIXEL_DISABLE_SENSOR_CORRECTION = 0x08,

                /// <summary>
                /// retrieves currently enabled correction modes
                /// </summary>
                IS_HOTPIXEL_GET_CORRECTION_MODE = 0x8000,

                /// <summary>
                /// returns supported correction modes
                /// </summary>
                IS_HOTPIXEL_GET_SUPPORTED_CORRECTION_MODES = 0x8001,

                /// <summary>
                /// returns if software hotpixel list exists
                /// </summary>
                IS_HOTPIXEL_GET_SOFTWARE_USER_LIST_EXISTS = 0x8100,

                /// <summary>
                /// returns the number of entries in the software hotpixel list
                /// </summary>
                IS_HOTPIXEL_GET_SOFTWARE_USER_LIST_NUMBER = 0x8101,

                /// <summary>
                /// retrieves the software hotpixel list (SENSOR_X,SENSOR_Y)
                /// </summary>
                IS_HOTPIXEL_GET_SOFTWARE_USER_LIST = 0x8102,

                /// <summary>
                /// sets the software hotpixel list (number+(SENSOR_X,SENSOR_Y))
                /// </summary>
                IS_HOTPIXEL_SET_SOFTWARE_USER_LIST = 0x8103,

                /// <summary>
                /// saves the software hotpixel list to a given file
                /// </summary>
                IS_HOTPIXEL_SAVE_SOFTWARE_USER_LIST = 0x8104,

                /// <summary>
                /// loads the software hotpixel list from a given file
                /// </summary>
                IS_HOTPIXEL_LOAD_SOFTWARE_USER_LIST = 0x8105,

                /// <summary>
                /// returns if camera factory hotpixel list exists
                /// </summary>
                IS_HOTPIXEL_GET_CAMERA_FACTORY_LIST_EXISTS = 0x8106,

                /// <summary>
                /// returns the number of entries in the camera factory hotpixel list
                /// </summary>
                IS_HOTPIXEL_GET_CAMERA_FACTORY_LIST_NUMBER = 0x8107,

                /// <summary>
                /// retrieves the camera factory hotpixel list (SENSOR_X,SENSOR_Y)
                /// </summary>
                IS_HOTPIXEL_GET_CAMERA_FACTORY_LIST = 0x8108,

                /// <summary>
                /// returns if camera user hotpixel list exists
                /// </summary>
                IS_HOTPIXEL_GET_CAMERA_USER_LIST_EXISTS = 0x8109,

                /// <summary>
                /// returns the number of entries in the camera user hotpixel list
                /// </summary>
                IS_HOTPIXEL_GET_CAMERA_USER_LIST_NUMBER = 0x810A,

                /// <summary>
                /// retrieves the camera user hotpixel list (number+(SENSOR_X,SENSOR_Y)), max. number of entries is needed
                /// </summary>
                IS_HOTPIXEL_GET_CAMERA_USER_LIST = 0x810B,

                /// <summary>
                /// sets the camera user hotpixel list (number+(SENSOR_X,SENSOR_Y))
                /// </summary>
                IS_HOTPIXEL_SET_CAMERA_USER_LIST = 0x810C,

                /// <summary>
                /// returns the max number of entries in the camera user hotpixel list
                /// </summary>
                IS_HOTPIXEL_GET_CAMERA_USER_LIST_MAX_NUMBER = 0x810D,

                /// <summary>
                /// deletes the camera user hotpixel list
                /// </summary>
                IS_HOTPIXEL_DELETE_CAMERA_USER_LIST = 0x810E,

                /// <summary>
                /// These two codes are used together: first the count, then the merged list sized
                /// from it.
                /// </summary>
                IS_HOTPIXEL_GET_MERGED_CAMERA_LIST_NUMBER = 0x810F,
                IS_HOTPIXEL_GET_MERGED_CAMERA_LIST = 0x8110,

                /// <summary>
                /// The Unicode file-name variants used by SaveList and LoadList.
                /// </summary>
                IS_HOTPIXEL_SAVE_SOFTWARE_USER_LIST_UNICODE = 0x8111,
                IS_HOTPIXEL_LOAD_SOFTWARE_USER_LIST_UNICODE = 0x8112,
            };

            #endregion

            // Helper package to arrange the public methods into logical order
            public class Types
            {
                #region No Functions

                #region Structures

                #endregion
                #region Enumerations
                #endregion
                #endregion
            }

            #endregion
        }
        #endregion
    }
}
