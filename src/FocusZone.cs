/*
 * Exposes the camera's autofocus zone through the focus command interface. Each method fills a
 * local native struct or integer, passes its address and byte size to Interface.Focus.Func with
 * one command code on the inherited camera handle, and converts the integer result to Status.
 * Rectangles and ranges are copied field by field, and read values are copied out only when the
 * native call reports success. Zone weights travel as an int array whose length is set by a count
 * query made first. Preset selection of the zone AOI goes through a FocusZonePreset created
 * alongside this object.
 */
namespace uEye
{
    using System.Runtime.InteropServices;
    using uEye;
    using uEye.Defines;
    using uEye.Interface;
    using uEye.Types;
    using System.Drawing;
    using System.Linq;

    public class FocusZone : IBaseSubCamera
    {
        #region Constructors

        /// <summary>
        /// Created once in each constructor and only returned by Preset. It is built from the same
        /// constructor argument as this object, so both wrappers address the same device.
        /// </summary>
        private FocusZonePreset _FocusZonePreset;

        /// <summary>
        /// Binds this wrapper and its preset helper to camParent; the base constructor supplies the
        /// handle that every method below passes to the native call.
        /// </summary>
        public FocusZone(Camera camParent) : base(camParent)
        {
            _FocusZonePreset = new FocusZonePreset(camParent);
        }

        /// <summary>
        /// Parameterless form that also builds the preset helper through its parameterless
        /// constructor, so neither object is given a camera.
        /// </summary>
        internal FocusZone() : base()
        {
            _FocusZonePreset = new FocusZonePreset();
        }

        #endregion

        #region Methods

        public unsafe Status SetAOI(Rectangle rect)
        {
            Interface.Types.IS_RECT ISrect;
            ISrect = new Interface.Types.IS_RECT();

            // The native command expects an IS_RECT, so the System.Drawing rectangle is copied
            // member by member. No range or increment check is made here; the camera's verdict
            // comes back as the returned Status.
            ISrect.s32X = rect.X;
            ISrect.s32Y = rect.Y;
            ISrect.s32Width = rect.Width;
            ISrect.s32Height = rect.Height;

            uint Command = (uint)Interface.Focus.Command.FOC_CMD_SET_AUTOFOCUS_ZONE_AOI;
            // Marshal.SizeOf gives the unmanaged size of the struct, which tells the native side
            // how many bytes lie behind the pointer; every call in this class pairs a pointer with
            // such a size.
            uint uiSize = (uint)Marshal.SizeOf(ISrect);

            // &ISrect is the address of a stack local, valid only during this call, which is why
            // the method is marked unsafe.
            return (Status)Interface.Focus.Func(m_CameraHandle, Command, &ISrect, uiSize);
        }

        public unsafe Status GetAOI(out Rectangle rect)
        {
            // rect is reset to an empty rectangle first, so the out parameter holds all zeros
            // whenever the call fails.
            rect = new Rectangle();

            Interface.Types.IS_RECT ISrect;

            ISrect = new Interface.Types.IS_RECT();

            uint Command = (uint)Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_ZONE_AOI;
            uint uiSize = (uint)Marshal.SizeOf(ISrect);

            int NsRet = Interface.Focus.Func(m_CameraHandle, Command, &ISrect, uiSize);
            // Fields are copied back only on success; any other code leaves rect at zero and is
            // returned cast to Status.
            if (NsRet == (int)Status.Success)
            {
                rect.X = ISrect.s32X;
                rect.Y = ISrect.s32Y;
                rect.Width = ISrect.s32Width;
                rect.Height = ISrect.s32Height;
            }

            return (Status)NsRet;
        }

        /// <summary>
        /// Differs from GetAOI only in the command code; the failure handling and copy-back are the
        /// same.
        /// </summary>
        public unsafe Status GetAOIDefault(out Rectangle rect)
        {
            rect = new Rectangle();

            Interface.Types.IS_RECT ISrect;

            ISrect = new Interface.Types.IS_RECT();

            uint Command = (uint)Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_ZONE_AOI_DEFAULT;
            uint uiSize = (uint)Marshal.SizeOf(ISrect);

            int NsRet = Interface.Focus.Func(m_CameraHandle, Command, &ISrect, uiSize);
            if (NsRet == (int)Status.Success)
            {
                rect.X = ISrect.s32X;
                rect.Y = ISrect.s32Y;
                rect.Width = ISrect.s32Width;
                rect.Height = ISrect.s32Height;
            }

            return (Status)NsRet;
        }

        /// <summary>
        /// Builds X and Y position ranges from three separate queries for minimum, maximum and
        /// increment, each returning one IS_POINT_2D. The first failing query ends the method with
        /// its status, leaving both ranges as freshly constructed values. Example: min (0,0), max
        /// (100,60), inc (2,2) give X 0..100 step 2 and Y 0..60 step 2.
        /// </summary>
        public unsafe Status GetPosRange(out Range<int> rangePosX, out Range<int> rangePosY)
        {
            Status ret = Status.Success;
            rangePosX = new Range<int>();
            rangePosY = new Range<int>();

            uint Command = 0;
            uint uiSize = 0;

            Interface.Types.IS_POINT_2D ISposMin = new Interface.Types.IS_POINT_2D();
            Command = (uint)Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_ZONE_POS_MIN;
            uiSize = (uint)Marshal.SizeOf(ISposMin);
            ret = (Status)Interface.Focus.Func(m_CameraHandle, Command, &ISposMin, uiSize);
            if (ret != Status.Success)
                return ret;

            Interface.Types.IS_POINT_2D ISposMax = new Interface.Types.IS_POINT_2D();
            Command = (uint)Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_ZONE_POS_MAX;
            uiSize = (uint)Marshal.SizeOf(ISposMax);
            ret = (Status)Interface.Focus.Func(m_CameraHandle, Command, &ISposMax, uiSize);
            if (ret != Status.Success)
                return ret;

            Interface.Types.IS_POINT_2D ISposInc;
            ISposInc = new Interface.Types.IS_POINT_2D();
            Command = (uint)Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_ZONE_POS_INC;
            uiSize = (uint)Marshal.SizeOf(ISposInc);
            ret = (Status)Interface.Focus.Func(m_CameraHandle, Command, &ISposInc, uiSize);
            if (ret != Status.Success)
                return ret;

            // The per-query points are transposed into per-axis ranges: every s32X goes to
            // rangePosX and every s32Y to rangePosY.
            rangePosX.Minimum = ISposMin.s32X;
            rangePosY.Minimum = ISposMin.s32Y;
            rangePosX.Maximum = ISposMax.s32X;
            rangePosY.Maximum = ISposMax.s32Y;
            rangePosX.Increment = ISposInc.s32X;
            rangePosY.Increment = ISposInc.s32Y;

            return ret;
        }

        /// <summary>
        /// Same three-query pattern as GetPosRange but with IS_SIZE_2D, yielding a width range and
        /// a height range. A failure at any step returns early with the ranges untouched.
        /// </summary>
        public unsafe Status GetSizeRange(out Range<int> rangeWidth, out Range<int> rangeHeight)
        {
            Status ret = Status.Success;
            rangeWidth = new Range<int>();
            rangeHeight = new Range<int>();

            uint Command = 0;
            uint uiSize = 0;


            Interface.Types.IS_SIZE_2D ISsizeMin = new Interface.Types.IS_SIZE_2D();
            Command = (uint)Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_ZONE_SIZE_MIN;
            uiSize = (uint)Marshal.SizeOf(ISsizeMin);
            ret = (Status)Interface.Focus.Func(m_CameraHandle, Command, &ISsizeMin, uiSize);
            if (ret != Status.Success)
                return ret;

            Interface.Types.IS_SIZE_2D ISsizeMax = new Interface.Types.IS_SIZE_2D();
            Command = (uint)Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_ZONE_SIZE_MAX;
            uiSize = (uint)Marshal.SizeOf(ISsizeMax);
            ret = (Status)Interface.Focus.Func(m_CameraHandle, Command, &ISsizeMax, uiSize);
            if (ret != Status.Success)
                return ret;

            Interface.Types.IS_SIZE_2D ISsizeInc;
            ISsizeInc = new Interface.Types.IS_SIZE_2D();
            Command = (uint)Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_ZONE_SIZE_INC;
            uiSize = (uint)Marshal.SizeOf(ISsizeInc);
            ret = (Status)Interface.Focus.Func(m_CameraHandle, Command, &ISsizeInc, uiSize);
            if (ret != Status.Success)
                return ret;

            rangeWidth.Minimum = ISsizeMin.s32Width;
            rangeHeight.Minimum = ISsizeMin.s32Height;
            rangeWidth.Maximum = ISsizeMax.s32Width;
            rangeHeight.Maximum = ISsizeMax.s32Height;
            rangeWidth.Increment = ISsizeInc.s32Width;
            rangeHeight.Increment = ISsizeInc.s32Height;

            return ret;
        }

        /// <summary>
        /// Writes the zone weights only when the count read from the camera succeeds and equals the
        /// array length; otherwise no write call is made.
        /// </summary>
        public unsafe Status SetWeight(int[] weight)
        {
            Status ret = Status.Success;

            uint Count = 0;
            uint Command = (uint)Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_ZONE_WEIGHT_COUNT;
            uint uiSize = (uint)Marshal.SizeOf(Count);
            ret = (Status)Interface.Focus.Func(m_CameraHandle, Command, &Count, uiSize);
            if (ret == Status.Success && Count == weight.Count())
            {
                Command = (uint)Interface.Focus.Command.FOC_CMD_SET_AUTOFOCUS_ZONE_WEIGHT;
                // Byte size is the element count times the 4-byte size of a uint, which equals the
                // size of an int; for example, 9 weights give 36 bytes.
                uiSize = (uint)Marshal.SizeOf(Count) * Count;

                // this is a work around for this issue: https://github.com/dotnet/runtime/issues/16522
                unsafe
                {
                    // fixed pins the array so the garbage collector cannot move it while the
                    // native side reads through pInstances; &weight[0] is the address of the first
                    // element.
                    fixed (int* pInstances = &weight[0])
                    {
                        ret = (Status)Interface.Focus.Func(m_CameraHandle, Command, pInstances, uiSize);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Reads the weight count, allocates an array of exactly that length, and lets the native
        /// call fill it in place. weight stays null if the count query fails.
        /// </summary>
        public unsafe Status GetWeight(out int[] weight)
        {
            Status ret = Status.Success;
            weight = null;

            uint Count = 0;
            uint Command = (uint)Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_ZONE_WEIGHT_COUNT;
            uint uiSize = (uint)Marshal.SizeOf(Count);
            ret = (Status)Interface.Focus.Func(m_CameraHandle, Command, &Count, uiSize);
            if (ret == Status.Success)
            {
                weight = new int[Count];
                Command = (uint)Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_ZONE_WEIGHT;
                // Same size rule as in SetWeight: count times 4 bytes, matching the array just
                // allocated.
                uiSize = (uint)Marshal.SizeOf(Count) * Count;

                // this is a work around for this issue: https://github.com/dotnet/runtime/issues/16522
                unsafe
                {
                    // Pinning keeps the new array in place while the native call writes into it.
                    fixed (int* pWeight = &weight[0])
                    {
                        ret = (Status)Interface.Focus.Func(m_CameraHandle, Command, pWeight, uiSize);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Same steps as GetWeight, differing only in the command sent for the second call.
        /// </summary>
        public unsafe Status GetWeightDefault(out int[] weight)
        {
            Status ret = Status.Success;
            weight = null;

            uint Count = 0;
            uint Command = (uint)Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_ZONE_WEIGHT_COUNT;
            uint uiSize = (uint)Marshal.SizeOf(Count);
            ret = (Status)Interface.Focus.Func(m_CameraHandle, Command, &Count, uiSize);
            if (ret == Status.Success)
            {
                weight = new int[Count];
                Command = (uint)Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_ZONE_WEIGHT_DEFAULT;
                uiSize = (uint)Marshal.SizeOf(Count) * Count;

                // this is a work around for this issue: https://github.com/dotnet/runtime/issues/16522
                unsafe
                {
                    fixed (int* pWeight = &weight[0])
                    {
                        ret = (Status)Interface.Focus.Func(m_CameraHandle, Command, pWeight, uiSize);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Reads the focus capability bit mask. Support is reported only when the call succeeds and
        /// the autofocus-zone flag is set in the mask.
        /// </summary>
        public unsafe Status GetSupported(out bool supported)
        {
            Status nRet = Status.Success;

            uint uiCaps = 0;
            uint uiCommand = (uint)Interface.Focus.Command.FOC_CMD_GET_CAPABILITIES;

            uint uiSize = (uint)Marshal.SizeOf(uiCaps);
            nRet = (Status)Interface.Focus.Func(m_CameraHandle, uiCommand, &uiCaps, uiSize);

            supported = (nRet == Status.Success);
            // Masking and comparing against the flag itself requires every bit of the flag to be
            // present, not just any one of them.
            supported &= ((uiCaps & (uint)Interface.Focus.Caps.FOC_CAP_AUTOFOCUS_ZONE) == (uint)Interface.Focus.Caps.FOC_CAP_AUTOFOCUS_ZONE);

            return nRet;
        }

        /// <summary>
        /// Any nonzero answer counts as support, and a failed call forces false whatever the value.
        /// </summary>
        public unsafe Status GetArbitraryAoiSupported(out bool supported)
        {
            Status nRet = Status.Success;

            uint uiSupported = 0;
            uint uiCommand = (uint)Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_ZONE_ARBITRARY_AOI_SUPPORTED;

            uint uiSize = (uint)Marshal.SizeOf(uiSupported);
            nRet = (Status)Interface.Focus.Func(m_CameraHandle, uiCommand, &uiSupported, uiSize);

            supported = (nRet == Status.Success);
            supported &= (uiSupported != 0);

            return nRet;
        }

        /// <summary>
        /// Returns the same count that the weight methods use to size their arrays. Convert.ToInt32
        /// runs even when the call fails, and it throws OverflowException for a uint above
        /// int.MaxValue.
        /// </summary>
        public unsafe Status GetCount(out int count)
        {
            uint WeightCount = 0;
            uint Command = (uint)Interface.Focus.Command.FOC_CMD_GET_AUTOFOCUS_ZONE_WEIGHT_COUNT;
            uint uiSize = (uint)Marshal.SizeOf(WeightCount);
            int StatusRet = Interface.Focus.Func(m_CameraHandle, Command, &WeightCount, uiSize);
            count = System.Convert.ToInt32(WeightCount);
            return (Status)StatusRet;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read-only, so the helper made in the constructor stays the same for this object's
        /// lifetime.
        /// </summary>
        public FocusZonePreset Preset
        {
            get { return _FocusZonePreset; }
        }
        
        /// <summary>
        /// Calls GetSupported on every read and discards its Status, so a failed query simply reads
        /// as false.
        /// </summary>
        public bool Supported
        {
            get
            {
                GetSupported(out bool supported);
                return supported;
            }
        }

        #endregion
    } // end class
} // end namespace
