/*
 * Sets and reads sharpness-measurement areas of interest through the native is_Measure entry
 * point. SetAOI copies a System.Drawing.Rectangle into the native struct and sends it along with
 * the AOI index. Inquire sends the same struct type with only the index filled and, on success,
 * reads back the rectangle and sharpness value. SetPreset sends a single UInt32 preset code. Each
 * call passes a stack local's address and its marshaled size, and the native return code is cast
 * to Defines.Status.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace uEye
{
    namespace Types
    {
    }
    #region Helper

    public class Measure : IBaseSubCamera
    {
        public Measure( Camera camParent ) : base( camParent ) { }
        internal Measure() { }

        public unsafe Defines.Status SetAOI( UInt32 u32AoiNum, Rectangle rectAoi )
        {
            Defines.Status ret = Defines.Status.Success;

            // The struct starts zeroed, so u32SharpnessValue reaches the native side as 0. Only
            // the index and the four rectangle fields are filled here.
            ApiWrapper.Types.MEASURE_SHARPNESS_AOI_INFO sharpnesInfo=new ApiWrapper.Types.MEASURE_SHARPNESS_AOI_INFO();
            sharpnesInfo.u32NumberAOI = u32AoiNum;
            sharpnesInfo.rcAOI.s32X = rectAoi.X;
            sharpnesInfo.rcAOI.s32Y = rectAoi.Y;
            sharpnesInfo.rcAOI.s32Width = rectAoi.Width;
            sharpnesInfo.rcAOI.s32Height = rectAoi.Height;
            
            UInt32 command=(UInt32)ApiWrapper.Command.IS_MEASURE_CMD_SHARPNESS_AOI_SET;
            UInt32 SizeOfParam = System.Convert.ToUInt32(Marshal.SizeOf( sharpnesInfo ));

            ret = (Defines.Status)ApiWrapper.Func(this.m_CameraHandle, command, (void*)&sharpnesInfo, SizeOfParam);
            return ret;
        }

        public unsafe Defines.Status Inquire(UInt32 s32AoiNum, out Rectangle rectAoi, out UInt32 u32Sharp)
        {
            Defines.Status ret = Defines.Status.Success;
            rectAoi = new Rectangle();
            u32Sharp = 0;

            ApiWrapper.Types.MEASURE_SHARPNESS_AOI_INFO sharpnesInfo = new ApiWrapper.Types.MEASURE_SHARPNESS_AOI_INFO();
            // Only the index is filled in; it selects which AOI is reported. The rectangle and
            // sharpness fields are read back as outputs.
            sharpnesInfo.u32NumberAOI = s32AoiNum;

            UInt32 command = (UInt32)ApiWrapper.Command.IS_MEASURE_CMD_SHARPNESS_AOI_INQUIRE;
            UInt32 SizeOfParam = System.Convert.ToUInt32(Marshal.SizeOf(sharpnesInfo));

            ret = (Defines.Status)ApiWrapper.Func(this.m_CameraHandle, command, (void*)&sharpnesInfo, SizeOfParam);
            // Unless the status is Success, the caller receives the empty Rectangle and the zero
            // sharpness set at the top.
            if (ret == Defines.Status.Success)
            {
                rectAoi = new Rectangle(sharpnesInfo.rcAOI.s32X, sharpnesInfo.rcAOI.s32Y, sharpnesInfo.rcAOI.s32Width, sharpnesInfo.rcAOI.s32Height);
                u32Sharp = sharpnesInfo.u32SharpnessValue;
            }
            return ret;
        }

        public unsafe Defines.Status SetPreset(uEye.Defines.Measure ePreset) {
            Defines.Status ret = Defines.Status.Success;

            // Convert.ToUInt32 goes through the enum's IConvertible implementation and throws
            // OverflowException if the underlying value is negative.
            UInt32 u32SharpnessPreset = System.Convert.ToUInt32(ePreset);

            UInt32 command = (UInt32)ApiWrapper.Command.IS_MEASURE_CMD_SHARPNESS_AOI_SET_PRESET;
            UInt32 SizeOfParam = System.Convert.ToUInt32(Marshal.SizeOf(u32SharpnessPreset));

            ret = (Defines.Status)ApiWrapper.Func(this.m_CameraHandle, command, (void*)&u32SharpnessPreset, SizeOfParam);
            return ret;
        }

        internal class ApiWrapper
        {

            [DllImport("ueye_api_64.dll", EntryPoint = "is_Measure")]
            unsafe public static extern Int32 Measure_64(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

            [DllImport("ueye_api.dll", EntryPoint = "is_Measure", CallingConvention = CallingConvention.Cdecl)]
            unsafe public static extern Int32 Measure_32(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

            unsafe public static Int32 Func(Int32 s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam)
            {
                // The pointer size decides which library serves the call: 8 selects the 64-bit
                // import, and anything else selects the Cdecl 32-bit one.
                if (IntPtr.Size == 8)
                    return Measure_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                else
                    return Measure_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
            }
            public enum Command
            {
                IS_MEASURE_CMD_SHARPNESS_AOI_SET		         = 0x00000001,
                IS_MEASURE_CMD_SHARPNESS_AOI_INQUIRE	         = 0x00000002,
                IS_MEASURE_CMD_SHARPNESS_AOI_SET_PRESET	         = 0x00000003,
            };

            public class Types
            {
                /// <summary>
                /// Passed by address, so the field order fixes the layout the native side expects:
                /// index, then sharpness value, then the embedded rectangle.
                /// </summary>
                unsafe public struct MEASURE_SHARPNESS_AOI_INFO
                {
                    public UInt32 u32NumberAOI;
                    public UInt32 u32SharpnessValue;
                    public Interface.Types.IS_RECT rcAOI;
                }
            }
        }
    }
    #endregion
}
