/*
 * Drives AOI sequences for one camera through the native is_AOI entry point. SetParams copies an
 * AoiSequenceParameter into a fixed-layout AOI_SEQUENCE_PARAMS and sends it. GetParams sends the
 * same struct with only the index filled and copies the reply back out. SetEnable, GetEnable and
 * GetSupported pass a single 4-byte int holding an AOISequenceMode value. Every call returns the
 * native status cast to Status. Getters overwrite their outs only on Success and otherwise keep
 * IndexAoi_1 or a default parameter object.
 */
using System;
using System.Runtime.InteropServices;

namespace uEye
{
	using Defines;
	using Types;

	/// <summary>
	/// Manage the Aoi Sequence.
	/// </summary>
    public class SizeAOISequence : IBaseSubCamera
    {
        /// <summary>
        /// Binds the helper to the parent camera whose handle every call below uses.
        /// </summary>
        public SizeAOISequence(Camera camParent)
            : base(camParent)
        {

        }
        /// <summary>
        /// Parameterless counterpart that does not take a camera.
        /// </summary>
        internal SizeAOISequence()
        {

        }

        // is_AOI() command IDs
        private class ApiWrapper
        {
            #region API/Enum/Struct
            /// <summary>
            /// Same pair of bindings to the is_AOI export as in SizeAOI.
            /// </summary>
            [DllImport("ueye_api_64", EntryPoint = "is_AOI", CallingConvention = CallingConvention.Cdecl)]
            public static extern unsafe int Func_64(int s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);
            [DllImport("ueye_api", EntryPoint = "is_AOI", CallingConvention = CallingConvention.Cdecl)]
            public static extern unsafe int Func_32(int s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

            /// <summary>
            /// Call correct API to fit the OS version and application.
            /// </summary>
            /// <param name="u32Command">Command.</param>
            /// <param name="pParam">Pointer to sizeof(data).</param>
            /// <param name="u32SizeOfParam">SizeOf.</param>
            /// <returns>Status code.</returns>
            public static unsafe int Func(int s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam)
            {
                // A 64-bit process (8-byte pointers) calls the 64-bit library, and any other
                // process calls the 32-bit one.
                if (IntPtr.Size == 8)
                    return Func_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                else
                    return Func_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
            /// <summary>
            /// Same mixed table of command IDs and flag values as in SizeAOI. Only the sequence
            /// commands are used in this class.
            /// </summary>
            public enum Command
            {
                IS_AOI_IMAGE_SET_AOI = 0x0001,
                IS_AOI_IMAGE_GET_AOI = 0x0002,
                IS_AOI_IMAGE_SET_POS = 0x0003,
                IS_AOI_IMAGE_GET_POS = 0x0004,
                IS_AOI_IMAGE_SET_SIZE = 0x0005,
                IS_AOI_IMAGE_GET_SIZE = 0x0006,
                IS_AOI_IMAGE_GET_POS_MIN = 0x0007,
                IS_AOI_IMAGE_GET_SIZE_MIN = 0x0008,
                IS_AOI_IMAGE_GET_POS_MAX = 0x0009,
                IS_AOI_IMAGE_GET_SIZE_MAX = 0x0010,
                IS_AOI_IMAGE_GET_POS_INC = 0x0011,
                IS_AOI_IMAGE_GET_SIZE_INC = 0x0012,
                IS_AOI_IMAGE_GET_POS_X_ABS = 0x0013,
                IS_AOI_IMAGE_GET_POS_Y_ABS = 0x0014,
                IS_AOI_IMAGE_GET_ORIGINAL_AOI = 0x0015,
                IS_AOI_IMAGE_POS_ABSOLUTE = 0x10000000,
                IS_AOI_IMAGE_SET_POS_FAST = 0x0020,
                IS_AOI_IMAGE_SET_POS_FAST_SUPPORTED = 0x0021,

                IS_AOI_AUTO_BRIGHTNESS_SET_AOI = 0x0030,
                IS_AOI_AUTO_BRIGHTNESS_GET_AOI = 0x0031,

                IS_AOI_AUTO_WHITEBALANCE_SET_AOI = 0x0032,
                IS_AOI_AUTO_WHITEBALANCE_GET_AOI = 0x0033,

                IS_AOI_MULTI_GET_SUPPORTED_MODES = 0x0100,
                IS_AOI_MULTI_SET_AOI = 0x0200,
                IS_AOI_MULTI_GET_AOI = 0x0400,
                IS_AOI_MULTI_DISABLE_AOI = 0x0800,
                IS_AOI_MULTI_MODE_X_Y_AXES = 0x0001,
                IS_AOI_MULTI_MODE_Y_AXES = 0x0002,

                IS_AOI_SEQUENCE_GET_SUPPORTED = 0x0050,
                IS_AOI_SEQUENCE_SET_PARAMS = 0x0051,
                IS_AOI_SEQUENCE_GET_PARAMS = 0x0052,
                IS_AOI_SEQUENCE_SET_ENABLE = 0x0053,
                IS_AOI_SEQUENCE_GET_ENABLE = 0x0054,

                IS_AOI_SEQUENCE_INDEX_AOI_1 = 0x0000,
                IS_AOI_SEQUENCE_INDEX_AOI_2 = 0x0001,
                IS_AOI_SEQUENCE_INDEX_AOI_3 = 0x0002,
                IS_AOI_SEQUENCE_INDEX_AOI_4 = 0x0004
            };

            // Types
             
            public class Types
            {
                /// <summary>
                /// Copies the native parameter block field by field in declaration order. It is
                /// unsafe because of the fixed reserved buffer. The two doubles take 8-byte
                /// alignment, and the reserved bytes pad the tail so Marshal.SizeOf yields the full
                /// block length passed as u32SizeOfParam.
                /// </summary>
                public unsafe struct AOI_SEQUENCE_PARAMS
                {
                    [MarshalAs(UnmanagedType.I4)]
                    public Int32 s32AOIIndex;
                    [MarshalAs(UnmanagedType.I4)]
                    public Int32 s32NumberOfCycleRepetitions;
                    [MarshalAs(UnmanagedType.I4)]
                    public Int32 s32X;
                    [MarshalAs(UnmanagedType.I4)]
                    public Int32 s32Y;

                    [MarshalAs(UnmanagedType.R8)]
                    public double f64Exposure;
                    [MarshalAs(UnmanagedType.I4)]
                    public Int32 s32Gain;
                    [MarshalAs(UnmanagedType.I4)]
                    public Int32 s32BinningMode;
                    [MarshalAs(UnmanagedType.I4)]
                    public Int32 s32SubsamplingMode;

                    [MarshalAs(UnmanagedType.I4)]
                    public Int32 s32DetachImageParameters;
                    [MarshalAs(UnmanagedType.R8)]
                    public double f64ScalerFactor;
                    [MarshalAs(UnmanagedType.I4)]
                    public Int32 s32InUse;

                    /// <summary>
                    /// 17 * 4 - 8 = 60 bytes, left zeroed by new() and never read or written by
                    /// this class.
                    /// </summary>
                    public fixed byte byReserved[17 * 4 - 8];
                };

            }
            // is_AOI() command IDs
            #endregion
        };

        /// <summary>
        /// Defines the aoi sequences to use.
        /// </summary>
        /// <remarks>Cameramanual: page 106.</remarks>
        /// <param name="parameter">Parameters to set.</param>
        /// <returns>Status code.</returns>
        unsafe public Status SetParams(AoiSequenceParameter parameter)
        {
            // new() zeroes every field, including the reserved bytes, before the parameter values
            // are copied in.
            var aoiSeq = new ApiWrapper.Types.AOI_SEQUENCE_PARAMS();

            aoiSeq.f64Exposure = parameter.Exposure;
            aoiSeq.f64ScalerFactor = parameter.ScalerFactor;
            aoiSeq.s32AOIIndex = parameter.Index;
            // Enum members are sent as their underlying int values.
            aoiSeq.s32BinningMode = (int)parameter.BinningMode;
            aoiSeq.s32DetachImageParameters = parameter.DetachImageParameter;
            aoiSeq.s32Gain = parameter.Gain;
            aoiSeq.s32NumberOfCycleRepetitions = parameter.NumberOfCycleRepetitions;
            aoiSeq.s32SubsamplingMode = (int)parameter.SubsamplingMode;
            aoiSeq.s32X = parameter.Position.X;
            aoiSeq.s32Y = parameter.Position.Y;
            // The bool is sent as 1 or 0.
            aoiSeq.s32InUse = parameter.InUse ? 1 : 0;

            var u32Command = (uint)ApiWrapper.Command.IS_AOI_SEQUENCE_SET_PARAMS;

            // Marshal.SizeOf is taken from the struct itself, so the length stays consistent with
            // the layout above.
            var size = Marshal.SizeOf(aoiSeq);
            var u32SizeOfParam = (uint)size;

            return (Status)ApiWrapper.Func(m_CameraHandle, u32Command, &aoiSeq, u32SizeOfParam);
        }

        /// <summary>
        /// Defines the aoi sequences to use.
        /// </summary>
        /// <remarks>Cameramanual: page 106.</remarks>
        /// <param name="parameter">Parameters to set.</param>
        /// <returns>Status code.</returns>
        unsafe public Status SetParams(AOISequenceMode index, AoiSequenceParameter parameter)
        {
            // Writes the index into the caller's own object, since AoiSequenceParameter is a
            // class. The caller sees the new Index afterwards, and it replaces the -1 that
            // ValidateParameters reports.
            parameter.Index = (int)index;

            return SetParams(parameter);
        }


        /// <summary>
        /// Gets all aoi mode options.
        /// </summary>
        /// <remarks>Cameramanual: page 106.</remarks>
        /// <param name="index">Index to query for.</param>
        /// <param name="parameter">Output result parameters.</param>
        /// <returns>Status code.</returns>
        unsafe public Status GetParams(AOISequenceMode index, out AoiSequenceParameter parameter)
        {
            ApiWrapper.Command u32Command;

            var aoiSeq = new ApiWrapper.Types.AOI_SEQUENCE_PARAMS();
            // The struct is in-out: only the index goes in, and the other fields are read from the
            // same struct after the call.
            aoiSeq.s32AOIIndex = (int)index;
            // The caller receives this default object, with its property defaults, whenever the
            // call fails.
            parameter = new AoiSequenceParameter();

            u32Command = ApiWrapper.Command.IS_AOI_SEQUENCE_GET_PARAMS;


            var size = Marshal.SizeOf(aoiSeq);
            var u32SizeOfParam = (uint)size;

            var ret = ApiWrapper.Func(m_CameraHandle, (uint)u32Command, &aoiSeq, u32SizeOfParam);
            if (ret == (int)Defines.Status.Success)
            {
                parameter.Exposure = aoiSeq.f64Exposure;
                parameter.ScalerFactor = aoiSeq.f64ScalerFactor;
                parameter.Index = aoiSeq.s32AOIIndex;
                parameter.BinningMode = (BinningMode)aoiSeq.s32BinningMode;
                parameter.DetachImageParameter = aoiSeq.s32DetachImageParameters;
                parameter.Gain = aoiSeq.s32Gain;
                parameter.NumberOfCycleRepetitions = aoiSeq.s32NumberOfCycleRepetitions;
                parameter.SubsamplingMode = (SubsamplingMode)aoiSeq.s32SubsamplingMode;
                // Any nonzero s32InUse maps to true, whereas SetParams only ever sends 0 or 1.
                parameter.InUse = (aoiSeq.s32InUse == 0 ? 0 : 1) == 0 ? false : true;
                parameter.Position = new Point<int>( aoiSeq.s32X, aoiSeq.s32Y );
            }

            return (Status)ret;
        }

        /// <summary>
        /// Activates the aoi sequences to use.
        /// </summary>
        /// <remarks>Cameramanual: page 106.</remarks>
        /// <param name="mode">Set the enabled modes.</param>
        /// <returns>Status code.</returns>
        unsafe public Status SetEnable(AOISequenceMode mode )
        {
            ApiWrapper.Command u32Command;

            // The enum value is sent unchanged as a 4-byte int.
            var s32Mode = (int)mode;

            u32Command = ApiWrapper.Command.IS_AOI_SEQUENCE_SET_ENABLE;

            var size = Marshal.SizeOf(s32Mode);
            var u32SizeOfParam = (uint)size;

            return (Status)ApiWrapper.Func(m_CameraHandle, (uint)u32Command, &s32Mode, u32SizeOfParam);
        }

        /// <summary>
        /// Gets all supported aoi sequence options.
        /// </summary>
        /// <remarks>Cameramanual: page 106.</remarks>
        /// <param name="mode">Get enabled aoi positions.</param>
        /// <returns>Status code.</returns>
        unsafe public Status GetSupported(out AOISequenceMode mode)
        {
            ApiWrapper.Command u32Command;

            // Fallback value that is kept when the query fails.
            mode = AOISequenceMode.IndexAoi_1;
            var s32Supported = 0;

            u32Command = ApiWrapper.Command.IS_AOI_SEQUENCE_GET_SUPPORTED;

            var size = Marshal.SizeOf(s32Supported);
            var u32SizeOfParam = (uint)size;
            var retval = ApiWrapper.Func(m_CameraHandle, (uint)u32Command, &s32Supported, u32SizeOfParam);
            if(retval == (int)Defines.Status.Success)
            {
                // Raw int cast to the enum with no range check, so a value outside the named
                // members is kept as is.
                mode = (AOISequenceMode)s32Supported;
            }

            return (Status)retval;
        }

        /// <summary>
        /// Gets all enabled aoi modes.
        /// </summary>
        /// <remarks>Cameramanual: page 106.</remarks>
        /// <param name="mode">Get enabled aoi positions.</param>
        /// <returns></returns>
        unsafe public Status GetEnable(out AOISequenceMode mode)
        {
            ApiWrapper.Command u32Command;

            // Fallback value that is kept when the query fails.
            mode = AOISequenceMode.IndexAoi_1;
            var s32Enabled = 0;

            u32Command = ApiWrapper.Command.IS_AOI_SEQUENCE_GET_ENABLE;

            var size = Marshal.SizeOf(s32Enabled);
            var u32SizeOfParam = (uint)size;
            var retval = ApiWrapper.Func(m_CameraHandle, (uint)u32Command, &s32Enabled, u32SizeOfParam);

            if(retval == (int)Defines.Status.Success)
            {
                // Raw int cast to the enum with no range check, as in GetSupported.
                mode = (AOISequenceMode)s32Enabled;
            }

            return (Status)retval;
        }
    }
}
