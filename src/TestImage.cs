/*
 * Wraps the sensor test-image calls of the native uEye library for one camera: switching a test
 * image on with a parameter, reading which test images are supported, and reading the allowed
 * value range for a mode. Public methods forward to the nested ApiWrapper, which picks the 64- or
 * 32-bit native entry point by pointer size and passes out parameters to the library as pinned
 * pointers. GetRange(mode, out range) and IsSupported build on the other public methods, so their
 * results follow the status those return. Get answers NOT_SUPPORTED without reaching the library.
 */
using System;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// Summary description for TestImage.
    /// </summary>
    public class TestImage : IBaseSubCamera
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TestImage"/> class.
        /// </summary>
        /// <param name="camParent">The cam parent.</param>
        public TestImage(Camera camParent)
            : base(camParent)
        {
        }

        /// <summary>
        /// Prevents a default instance of the <see cref="TestImage"/> class from being created.
        /// </summary>
        internal TestImage()
        {
        }

        #region Methods
        /// <summary>
        /// Set sensor test image on or off.
        /// </summary>
        /// <param name="mode">Mode.</param>
        /// <param name="s32Param">Parameter.</param>
        /// <returns></returns>
        public Defines.Status Set(Defines.TestImageMode mode, Int32 s32Param)
        {
            // The enum goes through UInt32 before Int32 so each 32-bit pattern of the mode,
            // including one with the top bit set, reaches the native side unchanged as a possibly
            // negative Int32; the status the library returns is passed back as is.
            return (Defines.Status)ApiWrapper.SetSensorTestImage(m_CameraHandle, (Int32)((UInt32)mode), s32Param);
        }

        /// <summary>
        /// Get test image mode settings.
        /// </summary>
        /// <param name="s32Image">The s32 image.</param>
        /// <param name="s32Param">[OUT] The s32 param.</param>
        /// <returns></returns>
        public Defines.Status Get(Int32 s32Image, out Int32 s32Param)
        {
            // Neither s32Image nor the native library is consulted: the out value is set to 0 and
            // the status is NOT_SUPPORTED on every call.
            s32Param = 0;
            return Defines.Status.NOT_SUPPORTED;
        }

        /// <summary>
        /// Get allowed x- and y-values for the test image mode.
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <param name="s32Min">[OUT] The s32 min.</param>
        /// <param name="s32Max">[OUT] The s32 max.</param>
        /// <returns></returns>
        public Defines.Status    GetRange(Defines.TestImageMode mode, out Int32 s32Min, out Int32 s32Max)
        {
            // Uses the same unsigned-then-signed cast as Set; the native call writes the bounds
            // straight into the caller's s32Min and s32Max.
            return (Defines.Status)ApiWrapper.GetTestImageValueRange(m_CameraHandle, 
                (Int32)((UInt32)mode), out s32Min, out s32Max);
        }

        /// <summary>
        /// Gets the range.
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <param name="range">The range.</param>
        /// <returns></returns>
        public Defines.Status GetRange(Defines.TestImageMode mode, out Types.Range<Int32> range)
        {
            // The range is created before the query, so a failing status still hands back a
            // non-null object holding default values; only Minimum and Maximum are copied on
            // success, and Increment is not assigned here.
            range = new Types.Range<Int32>();

            Int32 minimum;
            Int32 maximum;
            Defines.Status nRet = GetRange(mode, out minimum, out maximum);
            if (nRet == Defines.Status.Success)
            {
                range.Minimum = minimum;
                range.Maximum = maximum;
            }

            return nRet;
        }

        /// <summary>
        /// Check camera for supported test image modes.
        /// </summary>
        /// <param name="mode">[OUT] The mode.</param>
        /// <returns></returns>
        public Defines.Status GetSupported(out Defines.TestImageMode mode)
        {
            // Mode starts as None and is replaced only on success, so a failed query leaves the
            // caller with None rather than a partial bitfield.
            Int32 bitfield = 0;
            mode = Defines.TestImageMode.None;

            int nRet = ApiWrapper.GetSupportedTestImages(m_CameraHandle, out bitfield);
            if (nRet == (int)Defines.Status.Success)
            {
                // The signed bitfield is turned back into the enum through UInt32, undoing the
                // cast used when sending modes.
                mode = (Defines.TestImageMode)((UInt32)bitfield);
            }
            return (Defines.Status)nRet;
        }

        /// <summary>
        /// Indicates if a certain test image mode is supported by the camera.
        /// </summary>
        /// <param name="mode">The test image mode.</param>
        /// <returns>true if this mode is supported; otherwise false</returns>
        public bool IsSupported(Defines.TestImageMode mode)
        {
            bool bRet = false;
            Defines.TestImageMode supportedModes;
            if (this.GetSupported(out supportedModes) == Defines.Status.Success)
            {
                // Every bit of mode must be present: with supported bits 0110, mode 0010 gives
                // 0010 == 0010 (true), while mode 0011 gives 0010 != 0011 (false). A mode of zero
                // passes whenever the query succeeds, and a failed query yields false.
                bRet = ((supportedModes & mode) == mode);
            }
            return bRet;
        }
        #endregion

        #region ApiWrapper
        private class ApiWrapper
        {
            public class Types
            {
                #region Enums
                #endregion
            }

            /// <summary>
            /// Each native function is declared twice, once against ueye_api_64 and once against
            /// ueye_api; platform invoke loads a library only when one of its functions is first
            /// called, so a process loads just the one its wrapper selects.
            /// </summary>
            [DllImport("ueye_api_64", EntryPoint = "is_SetSensorTestImage", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 SetSensorTestImage_64(Int32 s32Cam,
                                                              Int32 s32Image,
                                                              Int32 s32Param);
            [DllImport("ueye_api", EntryPoint = "is_SetSensorTestImage", CallingConvention = CallingConvention.Cdecl)]
            private static extern Int32 SetSensorTestImage_32(Int32 s32Cam,
                                                              Int32 s32Image,
                                                              Int32 s32Param);
            [DllImport("ueye_api_64", EntryPoint = "is_GetSupportedTestImages", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 GetSupportedTestImages_64(Int32 s32Cam,
                                                                  Int32 * s32SupportedImage);
            [DllImport("ueye_api", EntryPoint = "is_GetSupportedTestImages", CallingConvention = CallingConvention.Cdecl)]
            private static extern unsafe Int32 GetSupportedTestImages_32(Int32 s32Cam,
                                                                  Int32 * s32SupportedImage);

            [DllImport("ueye_api_64", EntryPoint = "is_GetTestImageValueRange", CallingConvention = CallingConvention.Cdecl)]
            unsafe private static extern Int32 GetTestImageValueRange_64(Int32 s32Cam,
                                                                         Int32 s32TestImage,
                                                                         Int32* s32Min,
                                                                         Int32* s32Max);
            [DllImport("ueye_api", EntryPoint = "is_GetTestImageValueRange", CallingConvention = CallingConvention.Cdecl)]
            unsafe private static extern Int32 GetTestImageValueRange_32(Int32 s32Cam,
                                                                         Int32 s32TestImage,
                                                                         Int32* s32Min,
                                                                         Int32* s32Max);
 
            public static Int32 SetSensorTestImage(Int32 s32Cam, Int32 s32Image, Int32 s32Param)
            {
                Int32 nRet = 0;

                // An 8-byte IntPtr means a 64-bit process, which must call into the 64-bit
                // library; any other size uses the 32-bit one.
                if (IntPtr.Size == 8)
                {
                    nRet = SetSensorTestImage_64(s32Cam, s32Image, s32Param);
                }
                else
                {
                    nRet = SetSensorTestImage_32(s32Cam, s32Image, s32Param);
                }

                return nRet;
            }

            public unsafe static Int32 GetSupportedTestImages(Int32 s32Cam, out Int32 s32Supported)
            {
                int nRet = 0;
                // The out argument may live inside a heap object, so it is pinned for the call and
                // the native side writes through the pointer directly into the caller's variable.
                fixed (int* suppPtr = &s32Supported)
                {
                    if (IntPtr.Size == 8)
                    {
                        nRet = GetSupportedTestImages_64(s32Cam, suppPtr);
                    }
                    else
                    {
                        nRet = GetSupportedTestImages_32(s32Cam, suppPtr);
                    }
                }

                return nRet;
            }

            public unsafe static Int32 GetTestImageValueRange(Int32 s32Cam, Int32 s32TestImage, out Int32 s32Min, out Int32 s32Max)
            {
                Int32 nRet = 0;

                // Both bounds are pinned in one fixed statement so the library can fill them in a
                // single call; this method itself assigns them no default.
                fixed (Int32* s32MinPtr = &s32Min, s32MaxPtr = &s32Max)
                {
                    if (IntPtr.Size == 8)
                    {
                        nRet = GetTestImageValueRange_64(s32Cam, s32TestImage, s32MinPtr, s32MaxPtr);
                    }
                    else
                    {
                        nRet = GetTestImageValueRange_32(s32Cam, s32TestImage, s32MinPtr, s32MaxPtr);
                    }
                }

                return nRet;
            }
        }
        #endregion
    }
}
