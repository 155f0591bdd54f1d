namespace uEye
{
    using System;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using uEye.Defines;
    using uEye.Types;

    /// <summary>
    /// Provides functions for the HDR feature
    /// </summary>
    public class Kneepoints: IBaseSubCamera
    {

        /// <summary>
        /// Constructor for the <see cref="Kneepoints"/>class
        /// </summary>
        /// <param name="camParent">Parent camera</param>
        public Kneepoints(Camera camParent): base(camParent)
        {

        }

        // Just used to create a dummy-instance
        internal Kneepoints()
        {}

        /// <summary>
        /// Sets the current kneepoint configuration
        /// </summary>
        /// <param name="KneePointList">user defined array of kneepoints, each entry has a x and y coordinate </param>
        /// <returns></returns>
        public Status Set(Point<double>[] KneePointList)
        {
            Int32 s32Ret = 0;
            Int32 s32Size = 0;

            // At most 10 kneepoints are accepted, because the buffer below has room for exactly 10
            // pairs. Lists of 0 to 10 entries pass on.
            if(KneePointList.Count() > 10)
            {
                return Status.InvalidParameter;
            }

            // Buffer layout: an Int32 count at offset 0, 4 padding bytes, then 10 pairs of
            // doubles. That is 2*4 + 10*8*2 = 168 bytes.
            s32Size = 2 * sizeof(Int32) + 10 * sizeof(double) * 2;
            Byte[] kneepointList = new Byte[s32Size];

            // The count always goes in, even when the list is empty. Unused pairs stay zero.
            System.Buffer.BlockCopy(BitConverter.GetBytes(KneePointList.Count()), 0, kneepointList, 0, 4);
            // Fill kneepoints into the list for the api
            for (int n = 0; n < KneePointList.Count(); n++)
            {
                // Point n occupies 16 bytes starting at offset 8, so X sits at 8 + n*16. For n = 9
                // that is 152, with Y at 160, which ends exactly at 168.
                System.Buffer.BlockCopy(BitConverter.GetBytes(KneePointList[n].X), 0, kneepointList, 8 + n * 16, 8);
                System.Buffer.BlockCopy(BitConverter.GetBytes(KneePointList[n].Y), 0, kneepointList, 16 + n * 16, 8);
            }

            // Set kneepoints within the camera
            s32Ret = ApiWrapper.SetHdrKneepoint(m_CameraHandle, kneepointList, s32Size);

            return (Status)s32Ret;
        }

        /// <summary>
        /// Gets the current kneepoint configuration
        /// </summary>
        /// <param name="KneePointList">user defined array of current kneepoints, each entry has a x and y coordinate</param>
        /// <returns></returns>
        public Status Get(out Point<double>[] KneePointList)
        {
            Int32 s32Ret = 0;
            Int32 s32Size = 0;

            KneePointList = null;

            // kneepoint_info = number of kneepoints + 10*(x and y Coordinates )
            s32Size = 2 * sizeof(Int32) + 10 * sizeof(double) * 2;
            Byte[] kneepointList = new Byte[s32Size];

            // Read out kneepoints within the camera
            s32Ret = ApiWrapper.GetHdrKneepoint(m_CameraHandle, kneepointList, s32Size);

            // On failure KneePointList stays null and the native status is returned unchanged.
            if ( s32Ret == (Int32) Status.Success)
            {
                // Get the number of kneepoints
                Int32 kneepointAmount = BitConverter.ToInt32(kneepointList, 0);

                KneePointList = new Point<double>[kneepointAmount];

                // parse the kneepoints
                for (int n = 0; n < kneepointAmount; n++)
                {
                     KneePointList[n] = new Point<double>();
                     KneePointList[n].X = BitConverter.ToDouble(kneepointList, 8 + n * 16);
                     KneePointList[n].Y = BitConverter.ToDouble(kneepointList, 16 + n * 16);
                }
            }
                
            return (Status)s32Ret;
        }

        /// <summary>
        /// Gets information about the kneepoint feature
        /// </summary>
        /// <param name="KneepointInfo">information about the kneepoint feature</param>
        /// <returns></returns>
        public Status GetInfo(out KneePointInformation KneepointInfo)
        {
            Int32 s32Ret = 0;
            UInt32 u32Size = 0;

            // The info block is read into 30 doubles, which is 240 bytes.
            u32Size = 30 * sizeof (Double);
            Byte[] kneepointInfo = new Byte[u32Size];

            // The structure is created before the call, so the caller receives an object even when
            // the call fails. Its fields then stay at their defaults.
            KneepointInfo = new KneePointInformation();

            // Read out kneepoint informations from the camera
            s32Ret = ApiWrapper.GetHdrKneepointInfo(m_CameraHandle, kneepointInfo, (int) u32Size);

            if (s32Ret == (Int32)Status.Success)
            {
                // Copy the data to the structure
                KneepointInfo.NumberOfSupportedKneepoints = BitConverter.ToInt32(kneepointInfo, 0);
                KneepointInfo.NumberOfUsedKneepoints = BitConverter.ToInt32(kneepointInfo, 4);

                // The X range is two doubles at offsets 8 and 16. The Y range follows at 24 and
                // 32.
                double minValueX = BitConverter.ToDouble(kneepointInfo, 8);
                double maxValueX = BitConverter.ToDouble(kneepointInfo, 16);

                KneepointInfo.RangeValueX = new Range <double>();
                KneepointInfo.RangeValueX.Minimum = minValueX;
                KneepointInfo.RangeValueX.Maximum = maxValueX;

                double minValueY = BitConverter.ToDouble(kneepointInfo, 24);
                double maxValueY = BitConverter.ToDouble(kneepointInfo, 32);

                KneepointInfo.RangeValueY = new Range <double>();
                KneepointInfo.RangeValueY.Minimum = minValueY;
                KneepointInfo.RangeValueY.Maximum = maxValueY;

                // Always 10 default points are parsed, whatever the supported count is.
                KneepointInfo.DefaultKneePointList = new Point<double>[10];

                // read out the default kneepoints
                for (int n = 0; n < KneepointInfo.DefaultKneePointList.Count(); n++)
                {
                     // The default pairs start at offset 40, 16 bytes apart. The last Y is at 48 +
                     // 9*16 = 192, which ends at 200, inside the 240-byte buffer.
                     KneepointInfo.DefaultKneePointList[n] = new Point<double>();
                     KneepointInfo.DefaultKneePointList[n].X = BitConverter.ToDouble(kneepointInfo, 40 + n * 16);
                     KneepointInfo.DefaultKneePointList[n].Y = BitConverter.ToDouble(kneepointInfo, 48 + n * 16);
                }
            }

            return (Status) s32Ret;
        }
        

        /// <summary>
        /// Wrapper for the low level api functions
        /// </summary>
        private class ApiWrapper
        {
            // GetHDRKneepoint (64 & 32bit version)
            [DllImport("ueye_api_64.dll", EntryPoint = "is_GetHdrKneepoints")]
            private static extern Int32 GetHdrKneepoint_64(Int32 s32Cam, [In, Out] byte[] kneePoint, Int32 s32Size);

            [DllImport("ueye_api.dll", EntryPoint = "is_GetHdrKneepoints", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 GetHdrKneepoint_32(Int32 s32Cam, [In, Out] byte[] kneePoint, Int32 s32Size);

            // SetHDRKneepoint (64 & 32bit version)
            [DllImport("ueye_api_64.dll", EntryPoint = "is_SetHdrKneepoints")]
            private static extern Int32 SetHdrKneepoint_64(Int32 s32Cam, [In] byte[] kneePoint, Int32 s32Size);

            [DllImport("ueye_api.dll", EntryPoint = "is_SetHdrKneepoints", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 SetHdrKneepoint_32(Int32 s32Cam, [In] byte[] kneePoint, Int32 s32Size);
            
            // GetHDRInfo (64 & 32bit version)
            [DllImport("ueye_api_64.dll", EntryPoint = "is_GetHdrKneepointInfo")]
            private static extern Int32 GetHdrKneepointInfo_64(Int32 s32Cam, [In, Out] byte[] kneePoint, Int32 s32Size);

            [DllImport("ueye_api.dll", EntryPoint = "is_GetHdrKneepointInfo", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 GetHdrKneepointInfo_32(Int32 s32Cam, [In, Out] byte[] kneePoint, Int32 s32Size);

            /// <summary>
            /// Wrapper function for 64bit and 32bit version
            /// </summary>
            /// <param name="s32Cam"></param>
            /// <param name="kneePoint"></param>
            /// <param name="s32Size"></param>
            /// <returns></returns>
            public static Int32 GetHdrKneepoint(Int32 s32Cam, [In, Out]byte[] kneePoint, Int32 s32Size)
            {
                Int32 returnValue = 0;

                // Pointer size picks the native library: 8 bytes loads the 64-bit DLL, otherwise
                // the 32-bit one. Both export the same entry point.
                if (IntPtr.Size == 8)
                {
                    returnValue = GetHdrKneepoint_64(s32Cam, kneePoint, s32Size);
                }
                else
                {
                    returnValue = GetHdrKneepoint_32(s32Cam, kneePoint, s32Size);
                }

                return returnValue;
            }

            /// <summary>
            /// Wrapper function for 64bit and 32bit version
            /// </summary>
            /// <param name="s32Cam"></param>
            /// <param name="kneePoint"></param>
            /// <param name="s32Size"></param>
            /// <returns></returns>
            public static Int32 SetHdrKneepoint(Int32 s32Cam,  [In]byte[] kneePoint, Int32 s32Size)
            {
                Int32 returnValue = 0;

                if (IntPtr.Size == 8)
                {
                    returnValue = SetHdrKneepoint_64(s32Cam, kneePoint, s32Size);
                }
                else
                {
                    returnValue = SetHdrKneepoint_32(s32Cam, kneePoint, s32Size);
                }

                return returnValue;
            }

            /// <summary>
            /// Wrapper function for 64bit and 32bit version
            /// </summary>
            /// <param name="s32Cam"></param>
            /// <param name="kneePoint"></param>
            /// <param name="s32Size"></param>
            /// <returns></returns>
            public static Int32 GetHdrKneepointInfo(Int32 s32Cam, [In, Out]byte[] kneePoint, Int32 s32Size)
            {
                Int32 returnValue = 0;

                if (IntPtr.Size == 8)
                {
                    returnValue = GetHdrKneepointInfo_64(s32Cam, kneePoint, s32Size);
                }
                else
                {
                    returnValue = GetHdrKneepointInfo_32(s32Cam, kneePoint, s32Size);
                }

                return returnValue;
            }

            public class Types
            {

            }

        }


    }
}
