using System;
using System.Runtime.InteropServices;

using uEye.Defines;
using uEye.Types;

namespace uEye
{
    /// <summary>Image stabilization methods </summary>
    public partial class ImageStabilization : IBaseSubCamera
    {
        /// <summary>Creates an object for calls on non-corresponding methods</summary>
        /// <param name="camParent">Object exposing this object</param>
        public ImageStabilization(global::uEye.Camera camParent)
            : base(camParent)
        {
        }

        /// <summary>Paramterless constructor is needed internally for array creation.</summary>
        internal ImageStabilization()
        {
        }

        /// <summary>
        /// Enables or disables image stabilization.
        /// </summary>
        /// <param name="bEnable">true = enables / false = disables</param>
        public unsafe Status SetEnable(bool bEnable)
        {
            // Enabling and disabling are separate commands, and neither takes a parameter block,
            // so a null pointer and size 0 are passed.
            uint u32Command = bEnable ? (uint)ApiWrapper.Command.IMGSTAB_CMD_SET_ENABLE : (uint)ApiWrapper.Command.IMGSTAB_CMD_SET_DISABLE;

            return (Status)ApiWrapper.Func(m_CameraHandle, u32Command, null, 0);
        }

        /// <summary>
        /// Returns a value indicating the operating status of the image stabilization.
        /// </summary>
        /// <param name="bEnable">true = active, false = inactive</param>
        public unsafe Status GetEnable(out bool bEnable)
        {
            uint u32Enable = 0;
            bEnable = false;

            uint u32Command = (uint)ApiWrapper.Command.IMGSTAB_CMD_GET_ENABLE;
            uint u32SizeOfParam = (uint)Marshal.SizeOf(u32Enable);

            Int32 res = ApiWrapper.Func(m_CameraHandle, u32Command, &u32Enable, u32SizeOfParam);

            if (res == (Int32)Status.Success)
            {
                // This is true only when the native call writes exactly the value of
                // IMGSTAB_CAP_IMAGE_STABILIZATION_SUPPORTED (1). Any other value reads as false.
                bEnable = (u32Enable == (uint)ApiWrapper.Caps.IMGSTAB_CAP_IMAGE_STABILIZATION_SUPPORTED);
            }

            return (Status)res;
        }

        /// <summary>
        /// Returns information as to whether the image stabilization is supported by the camera.
        /// </summary>
        /// <param name="bSupported">true = image stabilization is supported, false = image stabilization is not supported</param>
        /// <returns></returns>
        public unsafe Status GetSupported(out bool bSupported)
        {
            uint u32Supported = 0;
            bSupported = false;

            uint u32Command = (uint)ApiWrapper.Command.IMGSTAB_CMD_GET_CAPABILITIES;
            uint u32SizeOfParam = (uint)Marshal.SizeOf(u32Supported);

            Int32 res = ApiWrapper.Func(m_CameraHandle, u32Command, &u32Supported, u32SizeOfParam);

            if (res == (Int32)Status.Success)
            {
                // Other capability bits, if present alongside bit 1, make this false because the
                // comparison is for equality.
                bSupported = (u32Supported == (uint)ApiWrapper.Caps.IMGSTAB_CAP_IMAGE_STABILIZATION_SUPPORTED);
            }

            return (Status)res;
        }

        /// <summary>
        /// Image stabilization supported
        /// </summary>
        /// <value><c>true</c> if supported; otherwise, <c>false</c>.</value>
        public bool Supported
        {
            get
            {
                bool bSupported;

                // The returned status is dropped. On failure the property reads false because
                // GetSupported sets the out value to false first.
                GetSupported(out bSupported);

                return bSupported;
            }
        }

        /// <summary>
        /// Image stabilization enabled
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public bool Enabled
        {
            get
            {
                bool bEnabled;

                // As with Supported, a failed call reads as false.
                GetEnable(out bEnabled);

                return bEnabled;
            }
            set
            {
                // The status is discarded, so a failed set is not reported by the property.
                SetEnable(value);
            }
        }
    }
}
