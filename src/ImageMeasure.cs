using System;
using System.Runtime.InteropServices;
using System.Drawing;

using uEye.Defines;

namespace uEye
{
    /// <summary>
    /// Measures the sharpness of images.
    /// </summary>
    public partial class ImageMeasure : IBaseSubCamera
    {
        /// <summary>Constructor</summary>
        /// <param name="camParent">Camera holding this Measure</param>
        public ImageMeasure(Camera camParent)
            : base(camParent)
        {
        }

        /// <summary>Constructor</summary>
        internal ImageMeasure()
            : base()
        {
        }

        /// <summary>
        /// Defines an area over which camera measures the image sharpness
        /// </summary>
        /// <param name="u32AoiNum">Selected AOI</param>
        /// <param name="rectAoi">Rectangle specifying the AOI</param>
        public unsafe Status SetAOI(UInt32 u32AoiNum, Rectangle rectAoi)
        {
            ApiWrapper.Types.MEASURE_SHARPNESS_INFO info = new ApiWrapper.Types.MEASURE_SHARPNESS_INFO();

            // The AOI index and rectangle are copied field by field into the native rectangle. The
            // sharpness and image pointer fields keep their defaults.
            info.u32NumberAOI = u32AoiNum;
            info.rcAOI.s32X = rectAoi.X;
            info.rcAOI.s32Y = rectAoi.Y;
            info.rcAOI.s32Width = rectAoi.Width;
            info.rcAOI.s32Height = rectAoi.Height;

            uint u32Command = (uint)ApiWrapper.Command.IS_MEASURE_CMD_SHARPNESS_AOI_SET;
            uint u32SizeOfParam = System.Convert.ToUInt32(Marshal.SizeOf(info));

            return (Status)ApiWrapper.Func(m_CameraHandle, u32Command, &info, u32SizeOfParam);
        }

        /// <summary>
        /// Measures the sharpness of the image in an AOI - Capture function for live image.
        /// </summary>
        /// <param name="s32AoiNum">Selected AOI</param>
        /// <param name="rectAoi">Rectangle specifying the AOI</param>
        /// <param name="u32Sharp">Measured UInt32 value for current sharpness</param>
        public Status Inquire(UInt32 s32AoiNum, out Rectangle rectAoi, out UInt32 u32Sharp)
        {
            // An ID of -1 measures the live image. Convert.ToUInt32 rounds to the nearest integer
            // with ties to even, so 2.5 becomes 2. A value below -0.5 throws OverflowException.
            Status ret = Inquire(s32AoiNum, -1, out rectAoi, out float fSharp);
            u32Sharp = System.Convert.ToUInt32(fSharp);

            return ret;
        }

        /// <summary>
        /// Measures the sharpness of the image in an AOI - Capture function for live image.
        /// </summary>
        /// <param name="s32AoiNum">Selected AOI</param>
        /// <param name="rectAoi">Rectangle specifying the AOI</param>
        /// <param name="fSharp">Measured FLOAT value for current sharpness</param>
        public Status Inquire(UInt32 s32AoiNum, out Rectangle rectAoi, out float fSharp)
        {
            return Inquire(s32AoiNum, -1, out rectAoi, out fSharp);
        }

        /// <summary>
        /// Measures the sharpness of the image in an AOI - Capture function for already acquired images in a memory buffer.
        /// </summary>
        /// <param name="s32AoiNum">Selected AOI</param>
        /// <param name="s32MemID">Selected ImageID</param>
        /// <param name="rectAoi">Rectangle specifying the AOI</param>
        /// <param name="fSharp">Measured FLOAT value for current sharpness</param>
        public unsafe Status Inquire(UInt32 s32AoiNum, Int32 s32MemID, out Rectangle rectAoi, out float fSharp)
        {
            Status ret = Status.Success;

            // Outputs are set first, so a failed call returns an empty rectangle and a sharpness
            // of 0.
            rectAoi = new Rectangle();
            fSharp = 0;

            ApiWrapper.Types.MEASURE_SHARPNESS_INFO info = new ApiWrapper.Types.MEASURE_SHARPNESS_INFO();
            info.u32NumberAOI = s32AoiNum;

            uint u32Command = (uint)ApiWrapper.Command.IS_MEASURE_CMD_SHARPNESS_AOI_INQUIRE;
            UInt32 u32SizeOfParam = System.Convert.ToUInt32(Marshal.SizeOf(info));

            byte* pMem = null;

            //Memory specified?
            if (-1 != s32MemID)
            {
                IntPtr pImgMem;
                ret = m_CamParent.m_MemoryManager.MemIDToPtr(s32MemID, out pImgMem);

                if (Status.Success != ret)
                {
                    return ret;
                }

                pMem = (byte*)pImgMem.ToPointer();
            }

            // A null pcImageMem selects the live image.
            info.pcImageMem = pMem;

            ret = (Status)ApiWrapper.Func(m_CameraHandle, u32Command, &info, u32SizeOfParam);

            if (Status.Success == ret)
            {
                // The rectangle and value come back from the native side only after a successful
                // call.
                rectAoi = new Rectangle(info.rcAOI.s32X, info.rcAOI.s32Y, info.rcAOI.s32Width, info.rcAOI.s32Height);
                fSharp = info.fSharpnessValue;
            }

            return ret;
        }

        /// <summary>
        /// Determines the function for calculating sharpness
        /// </summary>
        /// <param name="eAlgorithm">Selected algorithm</param>
        public unsafe Status SetSharpnessCalculationAlgorithm(MeasureSharpnessCalculationAlgorithm eAlgorithm)
        {
            // The enum is converted to uint so the native side receives a 4-byte value through a
            // pointer to this local.
            uint u32Algorithm = System.Convert.ToUInt32(eAlgorithm);

            uint u32Command = (uint)ApiWrapper.Command.IS_MEASURE_CMD_SHARPNESS_CALCULATION_ALGORITHM_SET;
            uint u32SizeOfParam = System.Convert.ToUInt32(Marshal.SizeOf(u32Algorithm));

            return (Status)ApiWrapper.Func(m_CameraHandle, u32Command, &u32Algorithm, u32SizeOfParam);
        }

        /// <summary>
        /// Sets a preset defining the size and position of the AOI over which the camera measures a captured image's focus.
        /// </summary>
        /// <param name="ePreset">Preset to be used</param>         
        public unsafe Status SetPreset(uEye.Defines.Measure ePreset)
        {
            // The preset enum is passed the same way as the algorithm: as a 4-byte uint whose
            // address is given.
            uint u32Preset = System.Convert.ToUInt32(ePreset);

            uint u32Command = (uint)ApiWrapper.Command.IS_MEASURE_CMD_SHARPNESS_AOI_SET_PRESET;
            uint u32SizeOfParam = System.Convert.ToUInt32(Marshal.SizeOf(u32Preset));

            return (Status)ApiWrapper.Func(m_CameraHandle, u32Command, &u32Preset, u32SizeOfParam);
        }
    }
}
