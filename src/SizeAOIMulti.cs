/*
 * Manages several areas of interest on one camera through the native is_AOI function, which takes
 * a handle, a command word, a pointer and a byte size. A command word is an operation bit
 * (supported modes, set, get, disable) OR-ed with a low mode number. Several operations first
 * query the library: GetSupported supplies the mode for the axis calls and Disable, and
 * GetMaximumNumber sizes the buffer for Get and GetDefault. Descriptor calls pass a container
 * holding a count and a pointer to a pinned array of five-integer records, and translate those
 * records to and from the public MultiAoiDescriptor.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

using uEye.Defines;
using uEye.Types;
using uEye.Interface;


namespace uEye
{

    public class SizeAOIMulti : IBaseSubCamera
    {
        public SizeAOIMulti(Camera camParent) : base(camParent)
        {
        }

        internal SizeAOIMulti()
        {
        }

        /// <summary>
        /// Sends an axis list in whatever mode GetSupported reports, OR-ing that mode into the set
        /// command (0x200 | mode). The size is 4 bytes per UInt32, so 8 axes give 32 bytes. If the
        /// mode query fails, its status is returned and nothing is sent. axes must not be null; an
        /// empty array is pinned as a null pointer with size 0.
        /// </summary>
        public Status SetAxes(UInt32[] axes)
        {
            Status retVal;

            // query multi aoi mode
            AOIMultiMode aoiMultiMode;
            retVal = GetSupported(out aoiMultiMode);
            if (retVal == Status.SUCCESS)
            {
                UInt32 command = (uint)ApiWrapper.Command.IS_AOI_MULTI_SET_AOI | (UInt32)aoiMultiMode;
                UInt32 size = (uint)(4 * axes.Length);

                unsafe
                {

                    // The pin keeps the array in place while the library reads it through pAxes.
                    fixed (UInt32* pAxes = axes)
                    {
                        retVal = (Status)ApiWrapper.Func(m_CameraHandle, command, pAxes, size);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Reads the axes back into a buffer sized by mode: 8 entries (32 bytes) for
        /// MultiModeAxes_X_Y and 16 entries (64 bytes) for MultiModeAxes_Y. Any other mode returns
        /// NOT_SUPPORTED. axes stays an empty array whenever no buffer is allocated, including when
        /// the mode query itself fails.
        /// </summary>
        public Status GetAxes(out UInt32[] axes)
        {
            axes = new UInt32[0];

            // query multi aoi mode
            AOIMultiMode aoiMultiMode;
            Status retVal = GetSupported(out aoiMultiMode);
            if (retVal == Status.SUCCESS)
            {
                if ((aoiMultiMode == AOIMultiMode.MultiModeAxes_X_Y) || (aoiMultiMode == AOIMultiMode.MultiModeAxes_Y))
                {
                    // get number of axes needed depending on the mode
                    axes = (aoiMultiMode == AOIMultiMode.MultiModeAxes_X_Y) ? new UInt32[2 * 4] : new UInt32[2 * 8];

                    // set command to retrieve the axes
                    UInt32 command = (uint)ApiWrapper.Command.IS_AOI_MULTI_GET_AOI | (UInt32)aoiMultiMode;
                    UInt32 size = (uint)(4 * axes.Length);

                    unsafe
                    {
                        // retrieve axes
                        fixed (UInt32* pAxes = axes)
                        {
                            retVal = (Status)ApiWrapper.Func(m_CameraHandle, command, pAxes, size);
                        }
                    }
                }
                else
                {
                    // the mode doesn't provide axes
                    retVal = Status.NOT_SUPPORTED;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Reads the supported-modes word and casts it straight to AOIMultiMode; on failure the
        /// mode is forced to None.
        /// </summary>
        public Status GetSupported(out AOIMultiMode mode)
        {
            UInt32 modes = 0;

            UInt32 command = (uint)ApiWrapper.Command.IS_AOI_MULTI_GET_SUPPORTED_MODES;
            UInt32 size = (uint)Marshal.SizeOf(modes);

            Status retVal;

            unsafe
            {
                retVal = (Status)ApiWrapper.Func(m_CameraHandle, command, &modes, size);
            }

            mode = (retVal == Status.SUCCESS) ? ((AOIMultiMode)modes) : AOIMultiMode.None;

            return retVal;
        }

        /// <summary>
        /// Judges support by the maximum AOI count, not by the mode word. Success with a nonzero
        /// maximum means supported; a zero maximum or a failed query gives false, and the query's
        /// status is returned either way.
        /// </summary>
        public Status GetSupported(out Boolean supported)
        {
            int maximumNumber;
            Status retVal = GetMaximumNumber(out maximumNumber);

            supported = (retVal == Status.SUCCESS) && (maximumNumber != 0);

            return retVal;
        }

        /// <summary>
        /// Queries the enabled flag with command 0x400 | 0x7 = 0x407; enabled is true only when the
        /// call succeeds and the returned word is nonzero.
        /// </summary>
        public Status GetEnable(out Boolean enabled)
        {
            UInt32 value = 0;

            UInt32 command = (uint)ApiWrapper.Command.IS_AOI_MULTI_MODE_GET_ENABLED | (uint)ApiWrapper.Command.IS_AOI_MULTI_GET_AOI;
            UInt32 size = (uint)Marshal.SizeOf(value);

            Status retVal;

            unsafe
            {
                retVal = (Status)ApiWrapper.Func(m_CameraHandle, command, &value, size);
            }

            enabled = ((retVal == Status.SUCCESS) && (value != 0));

            return retVal;
        }

        /// <summary>
        /// Copies each public descriptor into a native record (x, y, width, height, and status as
        /// int). It then sends a container holding the count and a pointer to the first record.
        /// multiAoi must hold at least one element, because the pin takes the address of element 0.
        /// Unlike SetAxes, the command carries no mode bits.
        /// </summary>
        public unsafe Status Set(MultiAoiDescriptor[] multiAoi)
        {
            //construct api descriptors
            var apiDescriptor = new ApiWrapper.Types.MultiAoiDescriptor[multiAoi.Count()];

            for (var i = 0; i < multiAoi.Count(); i++)
            {
                apiDescriptor[i] = new ApiWrapper.Types.MultiAoiDescriptor();
                apiDescriptor[i].x = multiAoi[i].Position.X;
                apiDescriptor[i].y = multiAoi[i].Position.Y;
                apiDescriptor[i].width = multiAoi[i].Size.Width;
                apiDescriptor[i].height = multiAoi[i].Size.Height;
                apiDescriptor[i].status = (int)multiAoi[i].Status;
            }

            //construct container
            var apiContainer = new ApiWrapper.Types.MultiAoiContainer();
            apiContainer.size = multiAoi.Count();

            // The container's pointer is valid only while this pin holds, which is why the native
            // call and the return stay inside the block.
            fixed (ApiWrapper.Types.MultiAoiDescriptor* descriptor = &apiDescriptor[0])
            {
                apiContainer.descriptor = descriptor;

                //set values on api
                var command = (uint)ApiWrapper.Command.IS_AOI_MULTI_SET_AOI;
                // The byte size counts the container plus every record. In a 64-bit process the
                // container marshals to 16 bytes (an Int32 padded before an 8-byte pointer) and
                // each record to 20, so 3 AOIs give 16 + 3 * 20 = 76. In a 32-bit process the
                // container is 8 bytes, giving 68.
                var size = (uint)(Marshal.SizeOf(apiContainer) + sizeof(ApiWrapper.Types.MultiAoiDescriptor) * apiContainer.size);

                return (Status)ApiWrapper.Func(m_CameraHandle, command, &apiContainer, size);
            }
        }

        /// <summary>
        /// Builds the same container as Set, but the command is 0x200 | 0x5 = 0x205: the set
        /// operation combined with IS_AOI_MULTI_MODE_ONLY_VERIFY_AOIS.
        /// </summary>
        public unsafe Status Verify(MultiAoiDescriptor[] multiAoi)
        {
            //construct api descriptors
            var apiDescriptor = new ApiWrapper.Types.MultiAoiDescriptor[multiAoi.Count()];

            for (var i = 0; i < multiAoi.Count(); i++)
            {
                apiDescriptor[i] = new ApiWrapper.Types.MultiAoiDescriptor();
                apiDescriptor[i].x = multiAoi[i].Position.X;
                apiDescriptor[i].y = multiAoi[i].Position.Y;
                apiDescriptor[i].width = multiAoi[i].Size.Width;
                apiDescriptor[i].height = multiAoi[i].Size.Height;
                apiDescriptor[i].status = (int)multiAoi[i].Status;
            }

            //construct container
            var apiContainer = new ApiWrapper.Types.MultiAoiContainer();
            apiContainer.size = multiAoi.Count();


            //set values on api
            fixed (ApiWrapper.Types.MultiAoiDescriptor* descriptor = &apiDescriptor[0])
            {
                apiContainer.descriptor = descriptor;

                var command = (uint)ApiWrapper.Command.IS_AOI_MULTI_SET_AOI | (uint)ApiWrapper.Command.IS_AOI_MULTI_MODE_ONLY_VERIFY_AOIS ;
                var size = (uint)(Marshal.SizeOf(apiContainer) + sizeof(ApiWrapper.Types.MultiAoiDescriptor) * apiContainer.size);

                return (Status)ApiWrapper.Func(m_CameraHandle, command, &apiContainer, size);
            }
        }

        /// <summary>
        /// Sizes the read buffer from GetMaximumNumber, so the container has room for as many AOIs
        /// as the camera reports. A maximum of 0 returns NOT_SUPPORTED, and multiAoi also stays
        /// null when any query fails. On success the loop copies container.size entries, reading
        /// that field after the call, since the library receives the container's address and can
        /// write to it.
        /// </summary>
        public unsafe Status Get(out MultiAoiDescriptor[] multiAoi)
        {
            multiAoi = null;

            int size;
            Status retVal = GetMaximumNumber(out size);
            if (retVal == Status.SUCCESS)
            {
                if (size != 0)
                {
                    //initialize api container
                    var apiDescriptor = new ApiWrapper.Types.MultiAoiDescriptor[size];

                    for (int i = 0; i < size; i++)
                    {
                        apiDescriptor[i] = new ApiWrapper.Types.MultiAoiDescriptor();
                    }

                    var container = new ApiWrapper.Types.MultiAoiContainer();
                    container.size = size;

                    fixed (ApiWrapper.Types.MultiAoiDescriptor* descriptor = &apiDescriptor[0])
                    {
                        container.descriptor = descriptor;

                        //return AOI settings
                        var command = (uint)ApiWrapper.Command.IS_AOI_MULTI_GET_AOI;
                        // This is the same byte count as in Set, computed in uint. For a maximum
                        // of 8 AOIs in a 64-bit process it is 16 + 8 * 20 = 176.
                        var containerSize = (uint)Marshal.SizeOf(container) + (uint)(sizeof(ApiWrapper.Types.MultiAoiDescriptor)) * (uint)(size);

                        retVal = (Status)ApiWrapper.Func(m_CameraHandle, command, &container, containerSize);

                        if (retVal == Status.SUCCESS)
                        {
                            //construct values and return to the user
                            multiAoi = new MultiAoiDescriptor[container.size];

                            for (var i = 0; i < container.size; i++)
                            {
                                multiAoi[i] = new MultiAoiDescriptor();
                                multiAoi[i].Position = new Types.Point<int>(apiDescriptor[i].x, apiDescriptor[i].y);
                                multiAoi[i].Size = new Types.Size<int>(apiDescriptor[i].width, apiDescriptor[i].height);
                                multiAoi[i].Status = (MultiAoiStatus)apiDescriptor[i].status;
                            }
                        }
                    }
                }
                else
                {
                    retVal = Status.NOT_SUPPORTED;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Follows the same flow as Get but sends 0x400 | 0x4 = 0x404 to fetch the default AOI
        /// layout. The records need no explicit initialisation, because a new struct array starts
        /// zeroed.
        /// </summary>
        public unsafe Status GetDefault(out MultiAoiDescriptor[] multiAoi)
        {
            multiAoi = null;

            int size;
            Status retVal = GetMaximumNumber(out size);
            if (retVal == Status.SUCCESS)
            {
                if (size != 0)
                {
                    //initialize api container
                    var apiDescriptor = new ApiWrapper.Types.MultiAoiDescriptor[size];
                    var container = new ApiWrapper.Types.MultiAoiContainer();
                    container.size = size;

                    fixed (ApiWrapper.Types.MultiAoiDescriptor* descriptor = &apiDescriptor[0])
                    {
                        container.descriptor = descriptor;

                        //get defualt container
                        var command = (uint)ApiWrapper.Command.IS_AOI_MULTI_GET_AOI | (uint)ApiWrapper.Command.IS_AOI_MULTI_MODE_GET_DEFAULT;
                        var containerSize = (uint)(Marshal.SizeOf(container) + sizeof(ApiWrapper.Types.MultiAoiDescriptor) * container.size);

                        retVal = (Status)ApiWrapper.Func(m_CameraHandle, command, &container, containerSize);

                        if (retVal == Status.SUCCESS)
                        {
                            //construct degaulft values and return to the user
                            multiAoi = new MultiAoiDescriptor[container.size];

                            for (var i = 0; i < container.size; i++)
                            {
                                multiAoi[i] = new MultiAoiDescriptor();
                                multiAoi[i].Position = new Types.Point<int>(apiDescriptor[i].x, apiDescriptor[i].y);
                                multiAoi[i].Size = new Types.Size<int>(apiDescriptor[i].width, apiDescriptor[i].height);
                                multiAoi[i].Status = (MultiAoiStatus)apiDescriptor[i].status;
                            }
                        }
                    }
                }
                else
                {
                    retVal = Status.NOT_SUPPORTED;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Reads the maximum AOI count with command 0x400 | 0x3 = 0x403, and forces max to 0 when
        /// the call fails. A successful zero is what Get and GetDefault turn into NOT_SUPPORTED.
        /// </summary>
        public unsafe Status GetMaximumNumber(out int max)
        {
            Int32 value = 0;

            UInt32 command = (uint)ApiWrapper.Command.IS_AOI_MULTI_MODE_GET_MAX_NUMBER | (UInt32)ApiWrapper.Command.IS_AOI_MULTI_GET_AOI;
            UInt32 size = (uint)Marshal.SizeOf(value);

            Status retVal;

            {
                retVal = (Status)ApiWrapper.Func(m_CameraHandle, command, &value, size);
            }

            max = (retVal == Status.SUCCESS) ? value : 0;

            return retVal;
        }

        /// <summary>
        /// Reads the smallest allowed AOI size into an IS_SIZE_2D using command 0x400 | 0x6 =
        /// 0x406. minRect stays a default Size&lt;int&gt; unless the call succeeds.
        /// </summary>
        public unsafe Status GetMinimumSize(out Size<int> minRect)
        {
            minRect = new Size<int>();

            {
                Interface.Types.IS_SIZE_2D size = new Interface.Types.IS_SIZE_2D();

                UInt32 command = (uint)ApiWrapper.Command.IS_AOI_MULTI_MODE_GET_MINIMUM_SIZE | (UInt32)ApiWrapper.Command.IS_AOI_MULTI_GET_AOI;
                UInt32 sizeOfValue = (uint)Marshal.SizeOf(size);

                var retVal = (Status)ApiWrapper.Func(m_CameraHandle, command, &size, sizeOfValue);

                if (retVal == Status.SUCCESS)
                {
                    minRect = new Size<int>(size.s32Width, size.s32Height);
                }

                return retVal;
            }
        }

        /// <summary>
        /// Sends 0x800 combined with the mode from GetSupported, with no parameter (null pointer,
        /// size 0). If the mode query fails, its status is returned and nothing is sent.
        /// </summary>
        public unsafe Status Disable()
        {
            AOIMultiMode mode;
            Status retVal = GetSupported(out mode);

            if (retVal == Status.SUCCESS)
            {
                var command = (uint)ApiWrapper.Command.IS_AOI_MULTI_DISABLE_AOI | (uint)mode;

                retVal = (Status)ApiWrapper.Func(m_CameraHandle, command, null, 0);
            }

            return retVal;
        }

        private class ApiWrapper
        {
            public class Types
            {
                /// <summary>
                /// The native layout of the AOI list: a count followed by a pointer to the first
                /// record. Its field order and types set the marshalled size used in every size
                /// calculation above.
                /// </summary>
                public struct MultiAoiContainer
                {
                    public Int32 size;
                    unsafe public MultiAoiDescriptor* descriptor;
                }

                /// <summary>
                /// One AOI as the library sees it: five Int32 fields, 20 bytes, in this order. Set,
                /// Verify, Get and GetDefault fill or read each field by name.
                /// </summary>
                public struct MultiAoiDescriptor
                {
                    public Int32 x;
                    public Int32 y;
                    public Int32 width;
                    public Int32 height;
                    public Int32 status;
                }
            }

            /// <summary>
            /// Multi-AOI operations occupy separate bits from 0x100 to 0x800, and multi-AOI modes
            /// are the low values 1 to 7, so a multi-AOI command is one operation OR-ed with one
            /// mode. Several names share a number; for example, IS_AOI_MULTI_MODE_GET_MAX_NUMBER
            /// and IS_AOI_IMAGE_SET_POS are both 3.
            /// </summary>
            public enum Command
            {
                IS_AOI_IMAGE_SET_AOI = 0x00000001,
                IS_AOI_IMAGE_GET_AOI = 0x00000002,
                IS_AOI_IMAGE_SET_POS = 0x00000003,
                IS_AOI_IMAGE_GET_POS = 0x00000004,
                IS_AOI_IMAGE_SET_SIZE = 0x00000005,
                IS_AOI_IMAGE_GET_SIZE = 0x00000006,
                IS_AOI_IMAGE_GET_POS_MIN = 0x00000007,
                IS_AOI_IMAGE_GET_SIZE_MIN = 0x00000008,
                IS_AOI_IMAGE_GET_POS_MAX = 0x00000009,
                IS_AOI_IMAGE_GET_SIZE_MAX = 0x00000010,
                IS_AOI_IMAGE_GET_POS_INC = 0x00000011,
                IS_AOI_IMAGE_GET_SIZE_INC = 0x00000012,
                IS_AOI_IMAGE_GET_POS_X_ABS = 0x00000013,
                IS_AOI_IMAGE_GET_POS_Y_ABS = 0x00000014,
                IS_AOI_IMAGE_GET_ORIGINAL_AOI = 0x00000015,
                IS_AOI_IMAGE_POS_ABSOLUTE = 0x10000000,
                IS_AOI_IMAGE_SET_POS_FAST = 0x00000020,
                IS_AOI_IMAGE_SET_POS_FAST_SUPPORTED = 0x00000021,

                IS_AOI_AUTO_BRIGHTNESS_SET_AOI = 0x00000030,
                IS_AOI_AUTO_BRIGHTNESS_GET_AOI = 0x00000031,

                IS_AOI_AUTO_WHITEBALANCE_SET_AOI = 0x00000032,
                IS_AOI_AUTO_WHITEBALANCE_GET_AOI = 0x00000033,

                IS_AOI_MULTI_GET_SUPPORTED_MODES = 0x00000100, // GET command for others as IS_AOI_IMAGE
                IS_AOI_MULTI_SET_AOI = 0x00000200,             // SET AOIs on camera
                IS_AOI_MULTI_GET_AOI = 0x00000400,             // GET AOIs from camera
                IS_AOI_MULTI_DISABLE_AOI = 0x00000800,             // Disable all AOIs
                IS_AOI_MULTI_MODE_X_Y_AXES = 0x00000001,      // Mode can be combined with IS_AOI_MULTI_xxx_AOI
                IS_AOI_MULTI_MODE_Y_AXES = 0x00000002,             // Mode can be combined with IS_AOI_MULTI_xxx_AOI
                IS_AOI_MULTI_MODE_GET_MAX_NUMBER = 0x00000003, //  Mode can be combined with IS_AOI_MULTI_GET_AOI
                IS_AOI_MULTI_MODE_GET_DEFAULT = 0x00000004, //  Mode can be combined with IS_AOI_MULTI_GET_AOI
                IS_AOI_MULTI_MODE_ONLY_VERIFY_AOIS = 0x00000005, //  Mode can be combined with IS_AOI_MULTI_SET_AOI
                IS_AOI_MULTI_MODE_GET_MINIMUM_SIZE = 0x00000006, //  Mode can be combined with IS_AOI_MULTI_GET_AOI
                IS_AOI_MULTI_MODE_GET_ENABLED = 0x00000007, //  Mode can be combined with IS_AOI_MULTI_GET_AOI

                IS_AOI_SEQUENCE_GET_SUPPORTED = 0x00000050,
                IS_AOI_SEQUENCE_SET_PARAMS = 0x00000051,
                IS_AOI_SEQUENCE_GET_PARAMS = 0x00000052,
                IS_AOI_SEQUENCE_SET_ENABLE = 0x00000053,
                IS_AOI_SEQUENCE_GET_ENABLE = 0x00000054,

                IS_AOI_SEQUENCE_INDEX_AOI_1 = 0x0000,
                IS_AOI_SEQUENCE_INDEX_AOI_2 = 0x0001,
                IS_AOI_SEQUENCE_INDEX_AOI_3 = 0x0002,
                IS_AOI_SEQUENCE_INDEX_AOI_4 = 0x0004,
            }

            public enum Status
            {
                IS_AOI_MULTI_MODE_GET_MAX_NUMBER = 0x00000003, //  Mode can be combined with IS_AOI_MULTI_GET_AOI
                IS_AOI_MULTI_MODE_GET_DEFAULT = 0x00000004, //  Mode can be combined with IS_AOI_MULTI_GET_AOI
                IS_AOI_MULTI_MODE_ONLY_VERIFY_AOIS = 0x00000005, //  Mode can be combined with IS_AOI_MULTI_SET_AOI
                IS_AOI_MULTI_MODE_GET_MINIMUM_SIZE = 0x00000006, //  Mode can be combined with IS_AOI_MULTI_GET_AOI
                IS_AOI_MULTI_MODE_GET_ENABLED = 0x00000007, //  Mode can be combined with IS_AOI_MULTI_GET_AOI
            }

            [DllImport("ueye_api_64", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_AOI")]
            unsafe public extern static Int32 Func_64(
                Int32 s32CamHandle,
                UInt32 u32Command,
                void* pParam,
                UInt32 u32SizeOfParam);

            [DllImport("ueye_api", CallingConvention = CallingConvention.Cdecl, EntryPoint = "is_AOI")]
            unsafe public extern static Int32 Func_32(
                Int32 s32CamHandle,
                UInt32 u32Command,
                void* pParam,
                UInt32 u32SizeOfParam);

            /// <summary>
            /// Selects the import by pointer size: 8 bytes calls ueye_api_64, anything else calls
            /// ueye_api. Both are bound to the is_AOI entry point.
            /// </summary>
            unsafe public static Int32 Func(
                Int32 s32CamHandle,
                UInt32 u32Command,
                void* pParam,
                UInt32 u32SizeOfParam)
            {
                if (IntPtr.Size == 8)
                {
                    return Func_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
                else
                {
                    return Func_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
                }
            }
        }
    }
}
