/*
 * Controls sensor subsampling through the native is_SetSubSampling entry point, which takes one
 * integer and returns one integer. Set passes a mode value and treats the return as a status code.
 * The getters pass one of the 0x8000-range query codes and treat the native return as the queried
 * value itself. The typed overloads convert between Int32 and uEye.Defines.SubsamplingMode and
 * assign the enum only when the Int32 overload reports Success. IsSupported tests a mode against
 * the supported mask.
 */
using System;
using System.Runtime.InteropServices;

namespace uEye
{
    namespace Types
    {
    }
    #region Helper

    public class Subsampling : IBaseSubCamera
    {
        public Subsampling(Camera camParent) : base(camParent) { }
        internal Subsampling() { }

        public uEye.Defines.Status Set(Int32 s32Mode)
        {
            Int32 s = 0;
            // The same native function both applies and queries. Here the argument is the mode to
            // apply, and the return is kept as the status.
            s = ApiWrapper.SubSampling(this.m_CameraHandle, s32Mode);
            return ((uEye.Defines.Status)s);
        }

        public uEye.Defines.Status Set(uEye.Defines.SubsamplingMode mode)
        {
            // Convert.ToInt32 takes the enum's underlying value, so this overload sends exactly
            // that number to the Int32 overload.
            return this.Set(System.Convert.ToInt32(mode));
        }


        public uEye.Defines.Status Get(out Int32 s32Mode)
        {
            Int32 s = 0;
            // For query codes the native return is the answer, so it is stored in s32Mode rather
            // than in s.
            s32Mode = ApiWrapper.SubSampling(this.m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_SUBSAMPLING);
            return ((uEye.Defines.Status)s);
        }

        public uEye.Defines.Status Get(out uEye.Defines.SubsamplingMode mode)
        {
            uEye.Defines.Status ret = Defines.Status.Success;
            Int32 int32Mode=0;
            // mode is preset to Disable so the out parameter has a defined value whenever the
            // Int32 overload does not report Success.
            mode = uEye.Defines.SubsamplingMode.Disable;
            ret = this.Get(out int32Mode);
            if (ret == Defines.Status.Success)
            {
                mode = (uEye.Defines.SubsamplingMode)int32Mode;
            }
            return ret;
        }

        public uEye.Defines.Status GetFactorVertical(out Int32 s32Factor)
        {
            Int32 s = 0;
            s32Factor = ApiWrapper.SubSampling(this.m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_SUBSAMPLING_FACTOR_VERTICAL);
            return ((uEye.Defines.Status)s);
        }

        public uEye.Defines.Status GetFactorHorizontal(out Int32 s32Factor)
        {
            Int32 s = 0;
            s32Factor = ApiWrapper.SubSampling(this.m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_SUBSAMPLING_FACTOR_HORIZONTAL);
            return ((uEye.Defines.Status)s);
        }

        public uEye.Defines.Status GetSupported(out Int32 s32Modes)
        {
            Int32 s = 0;
            s32Modes = ApiWrapper.SubSampling(this.m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_SUPPORTED_SUBSAMPLING);
            return ((uEye.Defines.Status)s);
        }

        public uEye.Defines.Status GetSupported(out uEye.Defines.SubsamplingMode mode)
        {
            uEye.Defines.Status ret = Defines.Status.Success;
            Int32 int32Mode = 0;
            mode = uEye.Defines.SubsamplingMode.Disable;
            ret = this.GetSupported(out int32Mode);
            if (ret == Defines.Status.Success)
            {
                mode = (uEye.Defines.SubsamplingMode)int32Mode;
            }
            return ret;
        }

        public bool IsSupported(uEye.Defines.SubsamplingMode mode)
        {
            uEye.Defines.Status ret = Defines.Status.Success;
            bool flag = false;
            uEye.Defines.SubsamplingMode SupportedMode = uEye.Defines.SubsamplingMode.Disable;
            ret = this.GetSupported(out SupportedMode);
            if (ret == Defines.Status.Success)
            {
                // Every bit of mode must appear in the supported mask. For example, with a mask of
                // 0x3 and mode 0x2, 0x3 & 0x2 gives 0x2, which equals mode, so the result is true.
                // Mode 0x6 gives 0x2, which differs from 0x6, so the result is false. If
                // GetSupported does not report Success, the result stays false.
                flag = (SupportedMode & mode) == mode;
            }
            return flag;
        }

        public uEye.Defines.Status GetType(out Int32 s32Type)
        {
            Int32 s = 0;
            // As with the other queries, the native return for this code goes straight into
            // s32Type.
            s32Type = ApiWrapper.SubSampling(this.m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_SUBSAMPLING_TYPE);
            return ((uEye.Defines.Status)s);
        }

        public uEye.Defines.Status GetType(out uEye.Defines.SubsamplingMode mode)
        {
            uEye.Defines.Status ret = Defines.Status.Success;
            Int32 int32Mode = 0;
            mode = uEye.Defines.SubsamplingMode.Disable;
            ret = this.GetType(out int32Mode);
            if (ret == Defines.Status.Success)
            {
                mode = (uEye.Defines.SubsamplingMode)int32Mode;
            }
            return ret;
        }


        #region ApiWrapper
        private class ApiWrapper
        {
            //is_SubSampling() is a not threadsafe, so you have to be sure, not to use the same Camera object in parallel.
            public static Int32 SubSampling(Int32 s32Cam, Int32 s32Mode)
            {
                Int32 s = 0;
                // An 8-byte IntPtr means a 64-bit process, so the 64-bit library is called;
                // otherwise the Cdecl import from the 32-bit library is used.
                if (IntPtr.Size == 8)
                    s= SubSampling_64(s32Cam, s32Mode);
                else
                    s= SubSampling_32(s32Cam, s32Mode);
                return s;
            }

            [DllImport("ueye_api_64.dll", EntryPoint = "is_SetSubSampling")]
            private static extern Int32 SubSampling_64(Int32 s32Cam, Int32 s32Mode);

            [DllImport("ueye_api.dll", EntryPoint = "is_SetSubSampling", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 SubSampling_32(Int32 s32Cam, Int32 s32Mode);


            /// <summary>
            /// Specifies the command to execute
            /// </summary>
            public enum Command
            {
                /// <summary>
                /// All query codes have bit 0x8000 set. The horizontal and vertical factor queries,
                /// 0x8004 and 0x8008, each add one further bit.
                /// </summary>
                IS_GET_SUBSAMPLING = 0x8000,
                IS_GET_SUPPORTED_SUBSAMPLING = 0x8001,
                IS_GET_SUBSAMPLING_TYPE = 0x8002,
                IS_GET_SUBSAMPLING_FACTOR_HORIZONTAL = 0x8004,
                IS_GET_SUBSAMPLING_FACTOR_VERTICAL = 0x8008,
                IS_SUBSAMPLING_DISABLE=0x00
            };

            #region Types
            public class Types
            {
            }
            #endregion
        }
        #endregion
    }

    #endregion
}
