/*
 * Reads and writes AOI sequence settings through the driver's is_AOI entry point. Each public
 * method puts its argument into an Int32 or a marshalled struct and passes that value's address
 * and byte size, together with a command code, to ApiWrapper.Func. Func calls the 64-bit or the
 * 32-bit DLL depending on the process bitness. The driver's integer result is cast straight to
 * Defines.Status. The overloads that take or return Defines.AOISequenceMode forward to the Int32
 * versions. Getters set their outputs to a default first and overwrite them only when the call
 * succeeds.
 */
using System;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Summary description for Sequences.
    /// </summary>
    public class Sequences : IBaseSubCamera
    {

        #region Constructor / Destructor
        /// <summary>
        /// Constructor of the Sequences class.
        /// </summary>
        /// <param name="camParent">Instance of the Camera class.</param>
        public Sequences(Camera camParent)
            : base(camParent)
        { }

        /// <summary>
        /// This constructor sets no parent camera, so m_CameraHandle holds whatever value the base
        /// gives it.
        /// </summary>
        internal Sequences()
            : base()
        { }
        #endregion

        #region Sequences Functions

        /// <summary>
        /// Sets the rectangular description of an image section (AOI = Area Of Interest), that is transmitted in AOI
        /// sequence AMD.
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public unsafe Defines.Status SetParams (Types.AoiSequenceParameter parameter)
        {
            // This starting value is always replaced by the driver's return code.
            Int32 nRet = (Int32)Defines.Status.NoSuccess;
            // The struct is a stack local, so its address can be taken without fixed; stack memory
            // is not moved by the garbage collector.
            ApiWrapper.Types.AOI_SEQUENCE_PARAMS structParam = new ApiWrapper.Types.AOI_SEQUENCE_PARAMS();

            structParam.f64Exposure = parameter.Exposure;
            structParam.f64ScalerFactor = parameter.ScalerFactor;
            structParam.s32AOIIndex = parameter.Index;
            // The enum fields are cast to Int32 to match the native struct layout.
            structParam.s32BinningMode = (Int32)parameter.BinningMode;
            structParam.s32DetachImageParameters = parameter.DetachImageParameter;
            structParam.s32Gain = parameter.Gain;
            structParam.s32NumberOfCycleRepetitions = parameter.NumberOfCycleRepetitions;
            structParam.s32SubsamplingMode = (Int32)parameter.SubsamplingMode;
            structParam.s32X = parameter.Position.X;
            structParam.s32Y = parameter.Position.Y;

            UInt32 nCommand = (UInt32)ApiWrapper.Command.IS_AOI_SEQUENCE_SET_PARAMS;
            // Marshal.SizeOf counts the 64 reserved bytes as well, so the driver receives the full
            // native size (112 bytes).
            UInt32 nSizeParam = (UInt32)Marshal.SizeOf(structParam);

            nRet = ApiWrapper.Func(m_CameraHandle, nCommand, (void*)&structParam, nSizeParam);

            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Gets the parameters of one single AOI sequence image.
        /// </summary>
        /// <param name="index">The AOI of the sequence whose parameters are read.</param>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public unsafe Defines.Status GetParams (Defines.AOISequenceMode index, out Types.AoiSequenceParameter parameter)
        {
            Int32 nRet = (Int32)Defines.Status.NoSuccess;
            ApiWrapper.Types.AOI_SEQUENCE_PARAMS structParam = new ApiWrapper.Types.AOI_SEQUENCE_PARAMS();
            // Only the index is set before the call; the driver uses it to choose which AOI's
            // parameters to return.
            structParam.s32AOIIndex = (Int32)index;

            // The output is created before the call, so callers get a non-null object even when
            // the call fails.
            parameter = new Types.AoiSequenceParameter();

            UInt32 nCommand = (UInt32)ApiWrapper.Command.IS_AOI_SEQUENCE_GET_PARAMS;
            UInt32 nSizeParam = (UInt32)Marshal.SizeOf(structParam);

            // The driver reads the AOI index from the struct and fills the rest.
            nRet = ApiWrapper.Func(m_CameraHandle, nCommand, (void*)&structParam, nSizeParam);
            // On failure the fields are not copied, and parameter keeps the defaults of a new
            // object.
            if (nRet == (Int32)Defines.Status.Success)
            {
                parameter.Exposure = structParam.f64Exposure;
                parameter.ScalerFactor = structParam.f64ScalerFactor;
                parameter.Index =structParam.s32AOIIndex;
                parameter.BinningMode = (Defines.BinningMode)structParam.s32BinningMode;
                parameter.DetachImageParameter = structParam.s32DetachImageParameters;
                parameter.Gain = structParam.s32Gain;
                parameter.NumberOfCycleRepetitions = structParam.s32NumberOfCycleRepetitions;
                parameter.SubsamplingMode = (Defines.SubsamplingMode)structParam.s32SubsamplingMode;
                // Position is rebuilt from the separate native X and Y fields.
                parameter.Position = new uEye.Types.Point<int>(structParam.s32X, structParam.s32Y);
            }

            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Activates or deactivates the AOI sequence mode.
        /// </summary>
        /// <param name="s32Mask"></param>
        /// <returns></returns>
        public unsafe Defines.Status SetEnable (Int32 s32Mask)
        {
            Int32 nRet = (Int32)Defines.Status.NoSuccess;
            UInt32 nCommand = (UInt32)ApiWrapper.Command.IS_AOI_SEQUENCE_SET_ENABLE;
            // For an Int32 this size is 4 bytes.
            UInt32 nSizeParam = (UInt32)Marshal.SizeOf(s32Mask);

            // s32Mask is a by-value parameter, so it is a stack local and its address can be
            // passed directly.
            nRet = ApiWrapper.Func(m_CameraHandle, nCommand, (void*)&s32Mask, nSizeParam);

            return (Defines.Status)nRet;
        }

        public Defines.Status SetEnable (Defines.AOISequenceMode mode)
        {
            // Convert.ToInt32 takes the enum's underlying value, so combined flag values pass
            // through unchanged as one mask.
            return this.SetEnable(System.Convert.ToInt32(mode));
        }
        /// <summary>
        /// Gets the AOI image indices that can be called up in the AOI sequence.
        /// </summary>
        /// <param name="s32Mask"></param>
        /// <returns></returns>
        public unsafe Defines.Status GetSupported (out Int32 s32Mask)
        {
            Int32 nRet = (Int32)Defines.Status.NoSuccess;
            UInt32 nCommand = (UInt32)ApiWrapper.Command.IS_AOI_SEQUENCE_GET_SUPPORTED;

            // An out parameter can refer to a field on the heap, so it is pinned while the driver
            // writes to it.
            fixed (Int32* pParameter = &s32Mask)
            {
                UInt32 nSizeParam = (UInt32)Marshal.SizeOf(s32Mask);

                nRet = ApiWrapper.Func(m_CameraHandle, nCommand, (void*)pParameter, nSizeParam);
            }
            return (Defines.Status)nRet;
        }

        public Defines.Status GetSupported (out Defines.AOISequenceMode mode)
        {
            Defines.Status nRet = Defines.Status.Success;
            Int32 nMode = 0;

            // If the call fails, the caller receives this placeholder instead of a value from the
            // driver.
            mode = Defines.AOISequenceMode.IndexAoi_1;

            nRet = GetSupported(out nMode);
            if (nRet == Defines.Status.Success)
            {
                // Casting an int to an enum does not check the value, so a combined mask such as
                // 0x0005 is kept as is, even if it matches no named member.
                mode = (Defines.AOISequenceMode)nMode;
            }

            return nRet;
        }

        /// <summary>
        /// Gets the activation status of the AOI sequence.
        /// </summary>
        /// <param name="s32Mask"></param>
        /// <returns></returns>
        public unsafe Defines.Status GetEnable (out Int32 s32Mask)
        {
            Int32 nRet = (Int32)Defines.Status.NoSuccess;
            UInt32 nCommand = (UInt32)ApiWrapper.Command.IS_AOI_SEQUENCE_GET_ENABLE;

            fixed (Int32* pParameter = &s32Mask)
            {
                UInt32 nSizeParam = (UInt32)Marshal.SizeOf(s32Mask);

                nRet = ApiWrapper.Func(m_CameraHandle, nCommand, (void*)pParameter, nSizeParam);
            }
            return (Defines.Status)nRet;
        }

        public Defines.Status GetEnable (out Defines.AOISequenceMode mode)
        {
            Int32 nMode =0;
            Defines.Status nRet = Defines.Status.Success;

            // This value is returned when the driver call fails.
            mode = Defines.AOISequenceMode.IndexAoi_1;

            nRet = GetEnable(out nMode);
            if (nRet == Defines.Status.Success)
            {
                mode = (Defines.AOISequenceMode)nMode;
            }

            return nRet;
        }



        #endregion

        #region Helper class


         /// <summary>
         /// The helper only selects the DLL and forwards the call. It does not check sizes or
         /// pointers.
         /// </summary>
         private  class ApiWrapper
        {
            #region Win32 API

            /// <summary>
            /// The two imports share the is_AOI entry point; only the 32-bit import sets the Cdecl
            /// calling convention explicitly.
            /// </summary>
            [DllImport("ueye_api_64.dll", EntryPoint = "is_AOI", CharSet = CharSet.Ansi)]
            public static extern unsafe
            Int32 Func_64(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);
            [DllImport("ueye_api.dll", EntryPoint = "is_AOI", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern unsafe
            Int32 Func_32(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

            public static unsafe
            Int32 Func(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam)
            {
                // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, and this decides
                // which DLL is loaded on the first call.
                if (IntPtr.Size == 8)
                {
                    return Func_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return Func_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
            }
            #endregion

            #region Enumeration

            /// <summary>
            /// Command codes and mode or index values share this enum, so some names have the same
            /// value. For example, IS_AOI_MULTI_MODE_X_Y_AXES and IS_AOI_IMAGE_SET_AOI are both
            /// 0x0001. C# allows this.
            /// </summary>
            public enum Command : int
            {
                #region From uEye_aoi.h

                ///************************************************************/
                ///* Commands for the AOI function

                IS_AOI_IMAGE_SET_AOI    = 0x0001,
                IS_AOI_IMAGE_GET_AOI    = 0x0002,
                IS_AOI_IMAGE_SET_POS    = 0x0003,
                IS_AOI_IMAGE_GET_POS    = 0x0004,
                IS_AOI_IMAGE_SET_SIZE   = 0x0005,
                IS_AOI_IMAGE_GET_SIZE   = 0x0006,
                IS_AOI_IMAGE_GET_POS_MIN= 0x0007,
                IS_AOI_IMAGE_GET_SIZE_MIN= 0x0008,
                IS_AOI_IMAGE_GET_POS_MAX= 0x0009,
                IS_AOI_IMAGE_GET_SIZE_MAX= 0x0010,
                IS_AOI_IMAGE_GET_POS_INC= 0x0011, 
                IS_AOI_IMAGE_GET_SIZE_INC=  0x0012,
                IS_AOI_IMAGE_GET_POS_X_ABS= 0x0013, 
                IS_AOI_IMAGE_GET_POS_Y_ABS= 0x0014,
                IS_AOI_IMAGE_GET_ORIGINAL_AOI=   0x0015,

                /// <summary>
                /// This is the single bit 28, so it can be ORed with a command without changing the
                /// low bits. For example, IS_AOI_IMAGE_GET_POS | this gives 0x10000004.
                /// </summary>
                IS_AOI_IMAGE_POS_ABSOLUTE    =   0x10000000,	// enable absolute position mode for get_pos/POS_MIN/POS_MAX/POS_INC

                // position fast
                IS_AOI_IMAGE_SET_POS_FAST               = 0x0020,
                IS_AOI_IMAGE_SET_POS_FAST_SUPPORTED     = 0x0021,

                IS_AOI_AUTO_BRIGHTNESS_SET_AOI      =   0x0030,
                IS_AOI_AUTO_BRIGHTNESS_GET_AOI      =   0x0031,
                IS_AOI_AUTO_WHITEBALANCE_SET_AOI    =   0x0032,
                IS_AOI_AUTO_WHITEBALANCE_GET_AOI    =   0x0033,

                // multi AOI
                IS_AOI_MULTI_GET_SUPPORTED_MODES    =   0x0100,   
                IS_AOI_MULTI_SET_AOI                =   0x0200,
                IS_AOI_MULTI_GET_AOI                =   0x0400,
                IS_AOI_MULTI_DISABLE_AOI            =   0x0800,

                IS_AOI_MULTI_MODE_X_Y_AXES          =	0x0001,
                IS_AOI_MULTI_MODE_Y_AXES			=	0x0002,

                // AOI sequence
                IS_AOI_SEQUENCE_GET_SUPPORTED       =   0x0050,
                IS_AOI_SEQUENCE_SET_PARAMS          =   0x0051,
                IS_AOI_SEQUENCE_GET_PARAMS          =   0x0052,
                IS_AOI_SEQUENCE_SET_ENABLE          =   0x0053,
                IS_AOI_SEQUENCE_GET_ENABLE          =   0x0054,

                /// <summary>
                /// AOI_1 is zero, while AOI_2, AOI_3 and AOI_4 take bits 0, 1 and 2. A mask
                /// containing AOI_2 and AOI_4 is therefore 0x0005.
                /// </summary>
                IS_AOI_SEQUENCE_INDEX_AOI_1         =	0x0000,
                IS_AOI_SEQUENCE_INDEX_AOI_2         =	0x0001,
                IS_AOI_SEQUENCE_INDEX_AOI_3         =	0x0002,
                IS_AOI_SEQUENCE_INDEX_AOI_4         =	0x0004

                #endregion
            }

            public class Types
            {
                #region From uEye_aoi.h

                /// <summary>
                /// Field order must match the native struct. The offsets are 0 to 12 for the first
                /// four ints, 16 for the exposure double, 24 to 36 for the next four ints, 40 for
                /// the scaler double and 48 for the reserved block, giving 112 bytes.
                /// </summary>
                public struct AOI_SEQUENCE_PARAMS
                {
                    public Int32 s32AOIIndex;
                    public Int32 s32NumberOfCycleRepetitions;
                    public Int32 s32X;
                    public Int32 s32Y;
                    public Double f64Exposure;
                    public Int32 s32Gain;
                    public Int32 s32BinningMode;
                    public Int32 s32SubsamplingMode;
                    public Int32 s32DetachImageParameters;
                    public Double f64ScalerFactor;

                    #region fixed byReserved[64]
                    /// <summary>
                    /// Size = 64 makes this struct 64 bytes long even though it declares only one
                    /// byte field. This keeps the reserved area at its native length.
                    /// </summary>
                    [global::System.Runtime.CompilerServices.UnsafeValueTypeAttribute()]
                    [global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Sequential, Size = 64)]
                    public unsafe struct p
                    {

                        public byte FixedElementField;

                    }

                    /// <summary>
                    /// The reserved block is never read or written here, but it must stay in the
                    /// struct so that SizeOf and the driver's writes cover the whole native layout.
                    /// </summary>
                    public p byReserved;
                    #endregion
                }


                #endregion
            }
            #endregion

        }

        #endregion
    }
}
