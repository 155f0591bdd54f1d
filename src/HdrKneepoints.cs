/*
 * Reads and writes a camera's HDR kneepoint curve by packing kneepoints into fixed-size byte
 * buffers and passing them to native uEye library functions. Set serializes up to 10 points into a
 * layout of a count followed by (X, Y) pairs, and Get parses the same layout back. GetInfo parses
 * a larger block holding the supported and used counts, the X and Y ranges and 10 default points.
 * Each public method passes its buffer and the inherited camera handle to the nested ApiWrapper,
 * which picks the 64-bit or 32-bit native library at call time. The native result is returned cast
 * to Status, and out values are filled only when that result is Success.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using uEye.Defines;
using uEye.Types;

namespace uEye
{
    /// <summary>
    /// Groups the kneepoint calls for one camera; every native call passes m_CameraHandle, which
    /// comes from the IBaseSubCamera base.
    /// </summary>
    public class HdrKneepoints: IBaseSubCamera
    {
        #region Constructor
        public HdrKneepoints(Camera camParent)
            :
            base(camParent)
        { }
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        internal HdrKneepoints()
            : base()
        {
        }

        #region Methods

        /// <summary>
        /// Set the Kneepoints and the Kneepoint curve via a point list
        /// </summary>
        /// <param name="KneePointList">Point list must have a maximum of 10 elements. You have to stick with the GetInfo limits</param>
        /// <returns></returns>
        public Status Set(Point<double>[] KneePointList)
        {
            Int32 s32RetVal = 0;
            // More than 10 points would not fit the 10 fixed slots of the buffer, so the method
            // returns InvalidParameter without reaching the camera. A null array makes
            // Enumerable.Count throw ArgumentNullException.
            if ((KneePointList.Count() > 10))
            {
                return Status.InvalidParameter;
            }
            else
            {
                Int32 s32Sizeof = 0;
                // The size is 2*4 + 10*2*8 = 168 bytes: a count, four unused bytes, then 10 (X, Y)
                // double pairs. The full 168 bytes are sent even for fewer points, and unused
                // slots stay zero.
                s32Sizeof = 2 * sizeof(Int32) + 10 * 2 * sizeof(double);
                byte[] buffer = new byte[s32Sizeof];

                // The count goes at offset 0. Bytes 4 to 7 stay zero, and the pairs start at
                // offset 8.
                Buffer.BlockCopy(BitConverter.GetBytes(KneePointList.Count()), 0, buffer, 0, sizeof (int));

                for (Int32 i = 0; i < KneePointList.Count(); i++)
                {
                     
                    // Each pair takes 16 bytes. For example, for i = 2, X goes to 8 + 32 = 40 and
                    // Y goes to 16 + 32 = 48.
                    Buffer.BlockCopy(BitConverter.GetBytes(KneePointList[i].X), 0, buffer, 8 + 2 * i * sizeof(double), sizeof(double));
                    Buffer.BlockCopy(BitConverter.GetBytes(KneePointList[i].Y), 0, buffer, (16 + 2 * i * sizeof(double)), sizeof(double));
                }

                // The native result code is passed back unchanged as the Status.
                s32RetVal = ApiWrapper.SetHdrKneepoint(m_CameraHandle, buffer, s32Sizeof);
            }

            return (Status)s32RetVal;
        }

        /// <summary>
        /// Get all configured  HDR Kneepoints
        /// </summary>
        /// <param name="KneePointList">Kneepoit Array with x and y values</param>
        /// <returns></returns>
        public Status Get(out Point<double>[] KneePointList)
        {
            Int32 s32RetVal = 0;
            Int32 Size = 0;
            // The array stays null when the native call fails.
            KneePointList = null;

                // This is the same 168-byte layout that Set writes: 4 + 4 + 160.
                Size = 1 * sizeof(Int32) + 1 * sizeof(Int32) + 10 * 2 * sizeof(double);

                // Create Bufferarray as big as the UEYE_KNEEPOINTS
                byte[] buffer = new byte[Size];
                s32RetVal = ApiWrapper.GetHdrKneepoint(m_CameraHandle, buffer, Size);

                // if we doesnt get an errormsg unmarshal the Datastructure
                if (s32RetVal == (Int32)Status.Success)
                {
                    Int32 GetNrOfKneepoints = 0;

                    // The count comes from the native side and sets both the array length and the
                    // number of pairs read. The offsets match Set, so i = 0 reads X at 8 and Y at
                    // 16.
                    GetNrOfKneepoints = BitConverter.ToInt32(buffer, 0);
                    KneePointList = new Point<double>[GetNrOfKneepoints];
                    for (Int32 i = 0; i < GetNrOfKneepoints; i++)
                    {
                        KneePointList[i] = new Point<double>();
                        KneePointList[i].X = BitConverter.ToDouble(buffer, 8 + 2*i * sizeof(double));
                        KneePointList[i].Y = BitConverter.ToDouble(buffer, (16 + 2*i*sizeof(double)));
                    }

                }

            return (Status)s32RetVal;
        }

        /// <summary>
        /// Get the HDR Knee point informations
        /// </summary>
        /// <param name="KneepointInfo">Returns all supported HDR Knee points of the camera</param>
        /// <returns></returns>
        public Status GetInfo(out KneePointInformation KneepointInfo)
        {
            Int32 s32RetVal = 0;
            UInt32 u32Size = 0;

            // 240 bytes covers every field parsed below. The last one ends at offset 200, since
            // the last default Y starts at 192 and takes 8 bytes.
            u32Size = 240;

            // Create Bufferarray as the Info struct
            byte[] buffer = new byte[u32Size];

            // The object is created before the call, so the caller gets a non-null object with
            // unset fields when the native call fails.
            KneepointInfo = new KneePointInformation();

            s32RetVal = ApiWrapper.GetHdrKneepointInfo(m_CameraHandle, buffer, (Int32)u32Size);

            if (s32RetVal == (Int32)Status.Success)
            {
                // Return Values
                KneepointInfo.NumberOfSupportedKneepoints = BitConverter.ToInt32(buffer, 0);
                KneepointInfo.NumberOfUsedKneepoints = BitConverter.ToInt32(buffer, 4);

                // The two Int32 counts at 0 and 4 are followed by doubles: the X range minimum and
                // maximum at 8 and 16, then the Y range at 24 and 32.
                double x1 = BitConverter.ToDouble(buffer, 8); 
                double x2 = BitConverter.ToDouble(buffer, 16);

                KneepointInfo.RangeValueX = new Range<double>();
                KneepointInfo.RangeValueX.Minimum = x1;
                KneepointInfo.RangeValueX.Maximum = x2;

                double y1 = BitConverter.ToDouble(buffer, 24);
                double y2 = BitConverter.ToDouble(buffer, 32);

                KneepointInfo.RangeValueY = new Range<double>();
                KneepointInfo.RangeValueY.Minimum = y1;
                KneepointInfo.RangeValueY.Maximum = y2;
                // Exactly 10 default points are always parsed, regardless of
                // NumberOfUsedKneepoints. Point i reads X at 40 + 16i and Y at 48 + 16i, so point
                // 9 reads X at 184 and Y at 192.
                KneepointInfo.DefaultKneePointList = new Point<double>[10];
                for (int i = 0; i < KneepointInfo.DefaultKneePointList.Count(); i++)
                {
                    KneepointInfo.DefaultKneePointList[i] = new Point<double>();
                    KneepointInfo.DefaultKneePointList[i].X = BitConverter.ToDouble(buffer, 40 + 2 * i * sizeof(double));
                    KneepointInfo.DefaultKneePointList[i].Y = BitConverter.ToDouble(buffer, 48 + 2 * i * sizeof(double));
                }
            }

                return (Status)s32RetVal;
        }
        #endregion

        /// <summary>
        /// Routes each call to the 64-bit or 32-bit native library. The paired extern declarations
        /// differ only in library name and share the same native entry point.
        /// </summary>
        private class ApiWrapper
        {
            #region ApiWrapper

            #region Methods

            // Functioncalls for is_GetHdrKneepoints
            [DllImport("ueye_api_64", EntryPoint = "is_GetHdrKneepoints", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 GetHdrKneepoint_64(Int32 s32Cam, byte[] kneePoint, Int32 s32Size);

            [DllImport("ueye_api", EntryPoint = "is_GetHdrKneepoints", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            private extern static Int32 GetHdrKneepoint_32(Int32 s32Cam, byte[] kneePoint, Int32 s32Size);

            // Functioncalls for is_SetHdrKneepoints
            [DllImport("ueye_api_64", EntryPoint = "is_SetHdrKneepoints", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 SetHdrKneepoint_64(Int32 s32Cam, byte[] kneePoint, Int32 s32Size);

            [DllImport("ueye_api", EntryPoint = "is_SetHdrKneepoints", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            private extern static Int32 SetHdrKneepoint_32(Int32 s32Cam, byte[] kneePoint, Int32 s32Size);

            // Functioncalls for is_GetHdrKneepointInfo
            [DllImport("ueye_api_64", EntryPoint = "is_GetHdrKneepointInfo", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 GetHdrKneepointInfo_64(Int32 s32Cam, byte[] kneePoint, Int32 s32Size);

            [DllImport("ueye_api", EntryPoint = "is_GetHdrKneepointInfo", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            private extern static Int32 GetHdrKneepointInfo_32(Int32 s32Cam, byte[] kneePoint, Int32 s32Size);

            /// <summary>
            /// IntPtr.Size is 8 in a 64-bit process, so the choice follows the running process
            /// rather than the operating system. DllImport resolves a library on its first call, so
            /// only the library matching the process is loaded by these calls.
            /// </summary>
            public static Int32 GetHdrKneepoint(Int32 s32Cam, byte[] kneePoint, Int32 s32Size)
            {
                Int32 s32RetVal = 0;

                // 64 or 32 bit windows?
                if (IntPtr.Size == 8)
                {
                    s32RetVal = GetHdrKneepoint_64(s32Cam, kneePoint, s32Size);
                }
                else
                {
                    s32RetVal = GetHdrKneepoint_32(s32Cam, kneePoint, s32Size);
                }

                return s32RetVal;
            }

            /// <summary>
            /// Uses the same process-bitness dispatch as GetHdrKneepoint, for the setter entry
            /// point.
            /// </summary>
            public static Int32 SetHdrKneepoint(Int32 s32Cam, byte[] kneePoint, Int32 s32Size)
            {
                Int32 s32RetVal = 0;

                // 64 or 32 bit windows?
                if (IntPtr.Size == 8)
                {
                    s32RetVal = SetHdrKneepoint_64(s32Cam, kneePoint, s32Size);
                }
                else
                {
                    s32RetVal = SetHdrKneepoint_32(s32Cam, kneePoint, s32Size);
                }

                return s32RetVal;
            }

            /// <summary>
            /// Uses the same dispatch for the info entry point. The caller supplies a 240-byte
            /// buffer here instead of 168.
            /// </summary>
            public static Int32 GetHdrKneepointInfo(Int32 s32Cam, byte[] kneePoint, Int32 s32Size)
            {
                Int32 s32RetVal = 0;

                // 64 or 32 bit windows?
                if (IntPtr.Size == 8)
                {
                    s32RetVal = GetHdrKneepointInfo_64(s32Cam, kneePoint, s32Size);
                }
                else
                {
                    s32RetVal = GetHdrKneepointInfo_32(s32Cam, kneePoint, s32Size);
                }

                return s32RetVal;
            }
            #endregion
            #region Types

            public class Types
            {
            }
            #endregion
            #endregion
        }
    }


}
