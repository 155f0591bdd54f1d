namespace uEye
{
    using System;
    using uEye.Defines;
    using uEye.Types;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Provides means for controling predefinded scene presets of ui16x 2nd generation camera. The methods defined in this class are available only for ui16x 2nd generation cameras.
    /// </summary>
    public class ScenePreset : IBaseSubCamera
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScenePreset" /> class.
        /// </summary>
        /// <param name="camParent">The camera parent.</param>
        public ScenePreset(Camera camParent)
            : base(camParent)
        {
        }

        /// <summary>
        /// Parameterless constructor for internal use. These methods do not check m_CamParent; they
        /// pass the handle straight to the driver.
        /// </summary>
        internal ScenePreset()
            : base()
        { }

        /// <summary>
        /// Sets the scene preset mode.
        /// </summary>
        /// <param name="mode">The scene mode.</param>
        public unsafe Status Set(SceneMode mode)
        {
            // The preset travels to the driver as a 32-bit unsigned value through a pointer.
            uint nSceneMode = (uint)mode;
            uint nCommand = (uint)ApiWrapper.Command.SCENE_CMD_SET_PRESET;
            uint nSizeOfParam = (uint)Marshal.SizeOf(nSceneMode);

            return (Status)ApiWrapper.Func(m_CameraHandle, nCommand, &nSceneMode, nSizeOfParam);
        }

        /// <summary>
        /// Gets the current scene preset mode.
        /// </summary>
        /// <param name="mode">Determine the current scene mode.</param>
        public unsafe Status Get(out SceneMode mode)
        {
            mode = SceneMode.Invalid;
            uint nSceneMode = 0;
            uint nCommand = (uint)ApiWrapper.Command.SCENE_CMD_GET_PRESET;
            uint nSizeOfParam = (uint)Marshal.SizeOf(nSceneMode);

            // The mode is copied out only when the call returns 0; otherwise the caller gets
            // Invalid.
            int nRet = ApiWrapper.Func(m_CameraHandle, nCommand, &nSceneMode, nSizeOfParam);
            if (nRet == 0)
            {
                mode = (SceneMode)nSceneMode;
            }

            return (Status)nRet;
        }

        /// <summary>
        /// Gets the default scene preset mode of the connected camera.
        /// </summary>
        /// <param name="mode">Determines the default scene the mode.</param>
        public unsafe Status GetDefault(out SceneMode mode)
        {
            mode = SceneMode.Invalid;
            uint nSceneMode = 0;
            uint nCommand = (uint)ApiWrapper.Command.SCENE_CMD_GET_DEFAULT_PRESET;
            uint nSizeOfParam = (uint)Marshal.SizeOf(nSceneMode);

            int nRet = ApiWrapper.Func(m_CameraHandle, nCommand, &nSceneMode, nSizeOfParam);
            if (nRet == 0)
            {
                mode = (SceneMode)nSceneMode;
            }

            return (Status)nRet;
        }

        /// <summary>
        /// Gets the supported scene preset mode(s) of the connected camera.
        /// </summary>
        /// <param name="mode">Determines the supported scene presets.</param>
        public unsafe Status GetSupported(out SceneMode mode)
        {
            // The result is a bitmask of supported presets cast to SceneMode, not a single mode.
            uint nSceneMode = 0;
            mode = SceneMode.Invalid;

            uint nCommand = (uint)ApiWrapper.Command.SCENE_CMD_GET_SUPPORTED_PRESETS;
            uint nSizeOfParam = (uint)Marshal.SizeOf(nSceneMode);

            int nRet = ApiWrapper.Func(m_CameraHandle, nCommand, &nSceneMode, nSizeOfParam);
            if (nRet == 0)
            {
                mode = (SceneMode)nSceneMode;
            }

            return (Status)nRet;
        }

        /// <summary>
        /// Determines whether the specified scene mode is supported.
        /// </summary>
        /// <param name="mode">The scene mode to check for.</param>
        /// <returns>True if supported; otherwise false. </returns>
        public bool IsSupported(SceneMode mode)
        {
            bool bReturn = false;
            SceneMode supportedMode;
            if (GetSupported(out supportedMode) == Status.Success)
            {
                // Every bit of mode must be present in the mask. If the query fails, the result is
                // false.
                bReturn = (supportedMode & mode) == mode;
            }
            return bReturn;
        }

        #region Wrapper for the unmanaged API access
        /// <summary>
        /// Picks the 64-bit or 32-bit is_ScenePreset import based on the pointer size.
        /// </summary>
        private class ApiWrapper
        {
            #region unterschiedliky DLL-Import für 32 und 64


            [DllImport("ueye_api_64", EntryPoint = "is_ScenePreset", CallingConvention = CallingConvention.Cdecl)]
            public unsafe static extern Int32 Func_64(Int32 s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

            [DllImport("ueye_api", EntryPoint = "is_ScenePreset", CallingConvention = CallingConvention.Cdecl)]
            public unsafe static extern Int32 Func_32(Int32 s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

            #endregion

            unsafe public static Int32 Func(Int32 s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam)
            {
                // IntPtr.Size is 8 only in a 64-bit process.
                if (IntPtr.Size == 8)
                {
                    return Func_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return Func_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
            }

            #region Decleration of Enumeration & Structure

            /// <summary>
            /// Command numbers start at 1, not 0.
            /// </summary>
            public enum Command
            {
                SCENE_CMD_GET_SUPPORTED_PRESETS = 1,
                SCENE_CMD_SET_PRESET = 2,
                SCENE_CMD_GET_PRESET = 3,
                SCENE_CMD_GET_DEFAULT_PRESET = 4,
            }

            /// <summary>
            /// Each preset is a single bit so presets can be combined in the supported mask; 32 is
            /// not used.
            /// </summary>
            public enum Preset
            {
                SCENE_INVALID = 0,
                SCENE_SENSOR_AUTOMATIC = 1,
                SCENE_SENSOR_PORTRAIT = 2,
                SCENE_SENSOR_SUNNY = 4,
                SCENE_SENSOR_ENTERTAINMENT = 8,
                SCENE_SENSOR_NIGHT = 16,
                SCENE_SENSOR_SPORTS = 64,
                SCENE_SENSOR_LANDSCAPE = 128,
            }
            #endregion
            public class Types
            {

            }
        }
        #endregion //  Wrapper for the unmanaged API access  
    }
}
