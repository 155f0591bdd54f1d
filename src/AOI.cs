/*
 * Reads and writes the camera's image area of interest, plus the separate rectangles used by
 * automatic brightness and automatic white balance. Each Int32 overload packs its values into a
 * small struct and passes the struct's address and marshaled size to the native is_AOI entry point
 * through ApiWrapper.Func, with the inherited m_CameraHandle. It then casts the returned int to
 * uEye.Defines.Status. The Rectangle, Point and Range overloads only repack values and delegate to
 * the Int32 overloads, so each native command is issued in one place. Getters zero their outputs
 * first and copy native values into them only when the call succeeds.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace uEye
{
    /// <summary>
    /// camera area of interest
    /// </summary>
	public class AOI : 
        uEye.IBaseSubCamera
	{
        /// <summary>
        /// Sub-object built in both constructors with the same parent camera as this object, and
        /// exposed through the Multi property.
        /// </summary>
        private Multi   m_Multi;
        /// <summary>
        /// Sub-object built alongside m_Multi with the same parent camera, and exposed through the
        /// Sequences property.
        /// </summary>
        private Sequences m_Sequences;

        /// <summary>
        /// Hands the parent camera to the base class, then builds the Multi and Sequences
        /// sub-objects from the same camera, so all three share one parent.
        /// </summary>
        public AOI ( Camera camParent )
            : base( camParent )
		{
            m_Multi = new Multi(camParent);
            m_Sequences = new Sequences(camParent);
		}

        /// <summary>
        /// Parameterless form that matches the base class's parameterless constructor; the two
        /// sub-objects are likewise built without a camera.
        /// </summary>
        internal AOI ( )
            : base( )
        {
            m_Multi = new Multi();
            m_Sequences = new Sequences();
        }

        /// <summary>
        /// area of interest in multi mode acquisition
        /// </summary>
        public Multi Multi
        {
            get 
            {
                return m_Multi;
            }
            // The setter replaces the sub-object with no check, so assigning null makes later
            // reads of Multi return null.
            set 
            {
                m_Multi = value;
            }
        }

        /// <summary>
        /// Image AOI in sequences
        /// </summary>
        public Sequences Sequences
        {
            get
            {
                return m_Sequences;
            }
            // Same rule as the Multi setter: any value, including null, replaces the sub-object
            // built in the constructor.
            set
            {
                m_Sequences = value;
            }
        }

        /// <summary>
        /// sets image AOI
        /// </summary>
        /// <param name="s32PosX">left position of AOI</param>
        /// <param name="s32PosY">top position of AOI</param>
        /// <param name="s32Width">width of AOI</param>
        /// <param name="s32Height">height of AOI</param>
        public uEye.Defines.Status Set (
            Int32 s32PosX,
            Int32 s32PosY,
            Int32 s32Width,
            Int32 s32Height )
        {
            // The four values go into IS_RECT unchanged and are not checked against GetSizeRange
            // or GetPosRange here, so any rejection can only come back as the returned status.
            int s32Ret = 0;

            ApiWrapper.Types.IS_RECT sAOIRect;
            sAOIRect = new ApiWrapper.Types.IS_RECT();
            sAOIRect.s32X = s32PosX;
            sAOIRect.s32Y = s32PosY;
            sAOIRect.s32Width = s32Width;
            sAOIRect.s32Height = s32Height;

            UInt32 command = (UInt32)ApiWrapper.Command.IS_AOI_IMAGE_SET_AOI;
            // Marshal.SizeOf of the four-Int32 struct is 16 bytes, and that size is passed
            // alongside the pointer.
            UInt32 sizeOfParam = (UInt32)Marshal.SizeOf ( sAOIRect );

            // Taking &sAOIRect needs no fixed statement because the struct is a local variable,
            // which the garbage collector never moves; the pointer is only used for the duration
            // of the call.
            unsafe
            {
                s32Ret = ApiWrapper.Func (
                    m_CameraHandle,
                    command,
                    &sAOIRect,
                    sizeOfParam );                
            }

			// The native int is cast straight to Status, so a code with no named member still
			// comes through as its raw numeric value.
			return (uEye.Defines.Status)( s32Ret );
        }

        /// <summary>
        /// sets image AOI via rectangle
        /// </summary>
        /// <param name="Rectangle">area of interest</param>
        public uEye.Defines.Status Set( Rectangle Rectangle )
        {
            uEye.Defines.Status    ret      = uEye.Defines.Status.Success;

            // Rectangle.IsEmpty is true only when X, Y, Width and Height are all zero.
            // Rectangle(0,0,0,0) therefore returns InvalidParameter without a native call, while
            // Rectangle(10,0,0,0), which also has zero size, is still forwarded.
            if ( Rectangle.IsEmpty == false )
            {
                ret = Set ( 
                    Rectangle.X,
                    Rectangle.Y,
                    Rectangle.Width,
                    Rectangle.Height );
            }
            else
            {
                ret = uEye.Defines.Status.InvalidParameter;
            }

            return ret;
        }

        /// <summary>
        /// set the AOI's position only, disables all other changes to AOI or image format
        /// </summary>
        /// <param name="s32PosX">left position of AOI</param>
        /// <param name="s32PosY">top position of AOI</param>
        public uEye.Defines.Status SetPosFast( Int32 s32PosX, Int32 s32PosY )
        {
            // Sends only a position, as an IS_POINT_2D, under IS_AOI_IMAGE_SET_POS_FAST; width and
            // height are not part of the call. GetPosFastSupported queries whether this command is
            // supported, so callers can check that first.
            int s32Ret = 0;

            ApiWrapper.Types.IS_POINT_2D sAOIPoint;
            sAOIPoint = new ApiWrapper.Types.IS_POINT_2D();
            sAOIPoint.s32X = s32PosX;
            sAOIPoint.s32Y = s32PosY;

            UInt32 command = (UInt32)ApiWrapper.Command.IS_AOI_IMAGE_SET_POS_FAST;
            // Two Int32 fields give Marshal.SizeOf a result of 8 bytes.
            UInt32 sizeOfParam = (UInt32)Marshal.SizeOf(sAOIPoint);

            unsafe
            {
                s32Ret = ApiWrapper.Func(
                    m_CameraHandle,
                    command,
                    &sAOIPoint,
                    sizeOfParam );
            }

			return (uEye.Defines.Status)( s32Ret );
        }

        /// <summary>
        /// set the AOI's position only, disables all other changes to AOI or image format
        /// </summary>
        /// <param name="Point">point, upper left</param>
        public uEye.Defines.Status SetPosFast( Point Point )
        {
            // Unlike the Rectangle overloads there is no empty check, so Point(0,0) is forwarded
            // as a real position.
            uEye.Defines.Status ret = uEye.Defines.Status.Success;

            ret = SetPosFast(
                Point.X,
                Point.Y );

            return ret;
        }

        /// <summary>
        /// Specifies the color calibration window for automatic brightness and white balancing
        /// </summary>
        /// <param name="s32PosX">left position of AOI</param>
        /// <param name="s32PosY">top position of AOI</param>
        /// <param name="s32Width">width of AOI</param>
        /// <param name="s32Height">height of AOI</param>
        public uEye.Defines.Status SetAutoBrightness( 
            Int32 s32PosX,
            Int32 s32PosY,
            Int32 s32Width,
            Int32 s32Height )
        {
            // Same packing as Set, but under IS_AOI_AUTO_BRIGHTNESS_SET_AOI, so this rectangle is
            // written separately from the image AOI; GetAutoBrightness reads it back.
            int s32Ret = 0;

            ApiWrapper.Types.IS_RECT     sAOIRect;
            sAOIRect            = new ApiWrapper.Types.IS_RECT();
            sAOIRect.s32X       = s32PosX;
            sAOIRect.s32Y       = s32PosY;
            sAOIRect.s32Width   = s32Width;
            sAOIRect.s32Height  = s32Height;

            UInt32 command = (UInt32)ApiWrapper.Command.IS_AOI_AUTO_BRIGHTNESS_SET_AOI;
            UInt32 sizeOfParam = (UInt32)Marshal.SizeOf(sAOIRect);

            unsafe
            {
                s32Ret = ApiWrapper.Func (
                    m_CameraHandle,
                    command,
                    &sAOIRect,
                    sizeOfParam );
            }

			return (uEye.Defines.Status)( s32Ret );
        }

        /// <summary>
        /// Specifies the color calibration window for automatic brightness and white balancing
        /// </summary>
        /// <param name="Rectangle">area of interest</param>
        public uEye.Defines.Status SetAutoBrightness( Rectangle Rectangle )
        {
            uEye.Defines.Status    ret      = uEye.Defines.Status.Success;

            // Same emptiness rule as Set(Rectangle): only a rectangle with all four values at zero
            // is answered with InvalidParameter instead of being forwarded.
            if ( Rectangle.IsEmpty == false )
            {
                ret = SetAutoBrightness ( 
                    Rectangle.X,
                    Rectangle.Y,
                    Rectangle.Width,
                    Rectangle.Height );
            }
            else
            {
                ret = uEye.Defines.Status.InvalidParameter;
            }

            return ret;
        }

        /// <summary>
        /// Specifies the color calibration window for automatic brightness and white balancing
        /// </summary>
        /// <param name="s32PosX">left position of AOI</param>
        /// <param name="s32PosY">top position of AOI</param>
        /// <param name="s32Width">width of AOI</param>
        /// <param name="s32Height">height of AOI</param>
        public uEye.Defines.Status SetWhiteBalance( 
            Int32 s32PosX,
            Int32 s32PosY,
            Int32 s32Width,
            Int32 s32Height )
        {
            // Identical to SetAutoBrightness except for the command
            // IS_AOI_AUTO_WHITEBALANCE_SET_AOI; GetWhiteBalance reads this rectangle back.
            int s32Ret = 0;

            ApiWrapper.Types.IS_RECT     sAOIRect;
            sAOIRect            = new ApiWrapper.Types.IS_RECT();
            sAOIRect.s32X       = s32PosX;
            sAOIRect.s32Y       = s32PosY;
            sAOIRect.s32Width   = s32Width;
            sAOIRect.s32Height  = s32Height;

            UInt32 command = (UInt32)ApiWrapper.Command.IS_AOI_AUTO_WHITEBALANCE_SET_AOI;
            UInt32 sizeOfParam = (UInt32)Marshal.SizeOf(sAOIRect);

            unsafe
            {
                s32Ret = ApiWrapper.Func (
                    m_CameraHandle,
                    command,
                    &sAOIRect,
                    sizeOfParam );
            }

			return (uEye.Defines.Status)( s32Ret );
        }

        /// <summary>
        /// Specifies the color calibration window for automatic brightness and white balancing
        /// </summary>
        /// <param name="Rectangle">area of interest</param>
        public uEye.Defines.Status SetWhiteBalance( Rectangle Rectangle )
        {
            uEye.Defines.Status    ret      = uEye.Defines.Status.Success;

            // Only a rectangle with at least one of its four values nonzero reaches the native
            // call.
            if ( Rectangle.IsEmpty == false )
            {
                ret = SetWhiteBalance ( 
                    Rectangle.X,
                    Rectangle.Y,
                    Rectangle.Width,
                    Rectangle.Height );
            }
            else
            {
                ret = uEye.Defines.Status.Success;
            }

            return ret;
        }
       #region GetFunctions

        /// <summary>
        /// gets the range of possible AOI sizes including increment
        /// </summary>
        public uEye.Defines.Status GetSizeRange (
            out Int32 s32MinWidth,
			out Int32 s32MinHeight,
			out Int32 s32MaxWidth,
			out Int32 s32MaxHeight,
			out Int32 s32IncWidth,
			out Int32 s32IncHeight )
        {
            int s32Ret = 0;

            ApiWrapper.Types.IS_SIZE_2D sa2Dim;
            sa2Dim = new ApiWrapper.Types.IS_SIZE_2D();
            // Every output is zeroed up front because C# requires each out parameter to be
            // assigned. A query that fails then leaves its pair at zero.
            s32MinWidth = s32MinHeight = s32MaxWidth = s32MaxHeight = s32IncWidth = s32IncHeight = 0;
            
            UInt32 command = 0;
            // One IS_SIZE_2D buffer of 8 bytes is reused for all three queries; each result is
            // copied out before the next call overwrites the buffer.
            UInt32 sizeOfParam = (UInt32)Marshal.SizeOf(sa2Dim);
            
            // get minimum width and height
            command = (UInt32)ApiWrapper.Command.IS_AOI_IMAGE_GET_SIZE_MIN;

            unsafe
            {
                s32Ret = ApiWrapper.Func ( m_CameraHandle, command, &sa2Dim, sizeOfParam );
                
                // Each pair is copied only when its own query succeeded. A failed query leaves
                // that pair at zero, and the later queries still run.
                if ( s32Ret == (int)uEye.Defines.Status.Success )
                {
                    s32MinWidth = sa2Dim.s32Width;
                    s32MinHeight = sa2Dim.s32Height;
                }
                
                // get maximum width and height
                command = (UInt32)ApiWrapper.Command.IS_AOI_IMAGE_GET_SIZE_MAX;
                s32Ret = ApiWrapper.Func(m_CameraHandle, command, &sa2Dim, sizeOfParam);
                
                if ( s32Ret == (int)uEye.Defines.Status.Success )
                {
                    s32MaxWidth = sa2Dim.s32Width;
                    s32MaxHeight = sa2Dim.s32Height;
                }
                // get increment for width and height
                command = (UInt32)ApiWrapper.Command.IS_AOI_IMAGE_GET_SIZE_INC;
                s32Ret = ApiWrapper.Func(m_CameraHandle, command, &sa2Dim, sizeOfParam);
                
                if ( s32Ret == (int)uEye.Defines.Status.Success )
                {
                    s32IncWidth = sa2Dim.s32Width;
                    s32IncHeight = sa2Dim.s32Height;
                }
            }

			// The value returned is the status of the increment query alone; the statuses of the
			// minimum and maximum queries are overwritten and not reported.
			return (uEye.Defines.Status)( s32Ret );
        }
        
        /// <summary>
        /// gets the range of possible AOI sizes including increment
        /// </summary>
		public uEye.Defines.Status GetSizeRange (
            out uEye.Types.Range<Int32> rangeWidth,
			out uEye.Types.Range<Int32> rangeHeight )
		{
            uEye.Defines.Status    ret      = uEye.Defines.Status.Success;
            
            // Both Range objects are created before the call so the out parameters are assigned on
            // every path; on failure they keep their freshly constructed contents.
            rangeHeight = new Types.Range<int>();
            rangeWidth = new Types.Range<int>();

            Int32   s32MinWidth     = 0;
            Int32   s32MinHeight    = 0;
            Int32   s32MaxWidth     = 0;
            Int32   s32MaxHeight    = 0;
            Int32   s32IncWidth     = 0;
            Int32   s32IncHeight    = 0;

            ret = GetSizeRange ( 
                out s32MinWidth,
                out s32MinHeight,
                out s32MaxWidth,
                out s32MaxHeight,
                out s32IncWidth,
                out s32IncHeight );

			// Worked example: camera values of min 32×4, max 1280×1024 and increment 4×2 become
			// rangeWidth {32, 1280, 4} and rangeHeight {4, 1024, 2}. Width and height are split
			// across the two ranges.
			if ( ret == uEye.Defines.Status.Success )
            {   
				rangeWidth.Minimum		= s32MinWidth;
				rangeWidth.Maximum		= s32MaxWidth;
				rangeWidth.Increment	= s32IncWidth;
				rangeHeight.Minimum		= s32MinHeight;
				rangeHeight.Maximum		= s32MaxHeight;
				rangeHeight.Increment	= s32IncHeight;
            }

            return ret;
		}

        /// <summary>
        /// gets image AOI
        /// </summary>
        /// <param name="s32PosX">returns left positon of AOI</param>
        /// <param name="s32PosY">returns top position of AOI</param>
        /// <param name="s32Width">returns width of AOI</param>
        /// <param name="s32Height">returns height of AOI</param>
        public uEye.Defines.Status Get(
            out Int32 s32PosX,
            out Int32 s32PosY,
            out Int32 s32Width,
            out Int32 s32Height)
        {
            int s32Ret = 0;

            ApiWrapper.Types.IS_RECT     sAOIRect;
            sAOIRect            = new ApiWrapper.Types.IS_RECT();
            // Zeroing first satisfies the out rule and defines the failure result: all four
            // outputs are 0.
            s32PosX = s32PosY = s32Width = s32Height = 0;
            
            UInt32 command		= (UInt32)ApiWrapper.Command.IS_AOI_IMAGE_GET_AOI;
            UInt32 sizeOfParam	= (UInt32)Marshal.SizeOf(sAOIRect);

            unsafe
            {
                s32Ret = ApiWrapper.Func (
                    m_CameraHandle,
                    command,
                    &sAOIRect,
                    sizeOfParam);

				// Fields are copied only on success; otherwise the outputs stay at zero while the
				// failing status is returned.
				if ( s32Ret == (uint)uEye.Defines.Status.Success )
                {
                    s32PosX     = sAOIRect.s32X;
                    s32PosY     = sAOIRect.s32Y;
                    s32Width    = sAOIRect.s32Width;
                    s32Height   = sAOIRect.s32Height;
                }
            }
            
			return (uEye.Defines.Status)( s32Ret );
        }

        /// <summary>
        /// gets image AOI
        /// </summary>
        /// <param name="rect">current AOI</param>
        public uEye.Defines.Status Get ( out Rectangle rect )
        {
            uEye.Defines.Status    ret      = uEye.Defines.Status.Success;

            // rect starts as an all-zero Rectangle and is filled only on success, so a failed read
            // yields a rectangle equal to Rectangle.Empty.
            rect    = new Rectangle();
            int x   = 0;
            int y   = 0; 
            int w   = 0; 
            int h   = 0;

            ret = Get ( 
                out x,
                out y,
                out w,
                out h );

            if ( ret == uEye.Defines.Status.Success )
            {
                rect.X		= x;
                rect.Y		= y;
                rect.Width	= w;
                rect.Height	= h;
            }
            
            return ret;
        }
        
        /// <summary>
        /// gets range of possible AOI positions including increment
        /// </summary>
        /// <param name="s32MinPosX">returns horizontal zero postion</param>
        /// <param name="s32MinPosY">returns vertical zero position</param>
        /// <param name="s32MaxPosX">returns maximum horizontal position</param>
        /// <param name="s32MaxPosY">returns maximum vertical position</param>
        /// <param name="s32IncPosX">returns increment for horizontal position</param>
        /// <param name="s32IncPosY">returns increment for vertical position</param>
        public uEye.Defines.Status GetPosRange(
                out Int32 s32MinPosX,
                out Int32 s32MinPosY,
                out Int32 s32MaxPosX,
                out Int32 s32MaxPosY,
                out Int32 s32IncPosX,
                out Int32 s32IncPosY)
        {
            int s32Ret = 0;

            ApiWrapper.Types.IS_POINT_2D   sAOIPoint;
            sAOIPoint       = new ApiWrapper.Types.IS_POINT_2D();
            // All six outputs start at zero, so an early return always leaves them in a defined
            // state.
            s32MinPosX = s32MinPosY = s32MaxPosX = s32MaxPosY = s32IncPosX = s32IncPosY = 0;
            
            UInt32 command		= 0;
            // 8 is the byte size of IS_POINT_2D (two Int32 fields), given here as a constant
            // rather than through Marshal.SizeOf as elsewhere in this class.
            UInt32 sizeOfParam	= System.Convert.ToUInt32(8);
            
            
            // get lower minimum position (0,0)
            command = (UInt32)ApiWrapper.Command.IS_AOI_IMAGE_GET_POS_MIN;
            // Three queries run in a fixed order (minimum, maximum, increment) and share one point
            // buffer, which each successful step copies out before the next call.
            unsafe
            {
                s32Ret = ApiWrapper.Func(m_CameraHandle, command, &sAOIPoint, sizeOfParam);
            }

            // Unlike GetSizeRange, any failure stops the sequence. All six outputs are reset to
            // zero, discarding values already copied, and the failing status is returned, so the
            // results are either complete or all zero.
            if (s32Ret != (int)uEye.Defines.Status.Success)
            {
                s32MinPosX = s32MinPosY = s32MaxPosX = s32MaxPosY = s32IncPosX = s32IncPosY = 0;
                return (uEye.Defines.Status)s32Ret;
            }
            else
            {
                s32MinPosX = sAOIPoint.s32X;
                s32MinPosY = sAOIPoint.s32Y;
            }
            
            
            // get maximum position
            command = (UInt32)ApiWrapper.Command.IS_AOI_IMAGE_GET_POS_MAX;
            unsafe
            {
                s32Ret = ApiWrapper.Func(m_CameraHandle, command, &sAOIPoint, sizeOfParam);
            }

            if (s32Ret != (int)uEye.Defines.Status.Success)
            {
                // Reset again here because the minimum values were already copied before this
                // query failed.
                s32MinPosX = s32MinPosY = s32MaxPosX = s32MaxPosY = s32IncPosX = s32IncPosY = 0;
                return (uEye.Defines.Status)s32Ret;
            }
            else
            {
                s32MaxPosX = sAOIPoint.s32X;
                s32MaxPosY = sAOIPoint.s32Y;
            }


            // get increment
            command = (UInt32)ApiWrapper.Command.IS_AOI_IMAGE_GET_POS_INC;
            unsafe
            {
                s32Ret = ApiWrapper.Func(m_CameraHandle, command, &sAOIPoint, sizeOfParam);
            }

            if (s32Ret != (int)uEye.Defines.Status.Success)
            {
                // At this point both minimum and maximum had been stored, and this reset clears
                // them too.
                s32MinPosX = s32MinPosY = s32MaxPosX = s32MaxPosY = s32IncPosX = s32IncPosY = 0;
                return (uEye.Defines.Status)s32Ret;
            }
            else
            {
                s32IncPosX = sAOIPoint.s32X;
                s32IncPosY = sAOIPoint.s32Y;
            }

            // Reached only after all three queries succeeded, so the value returned here equals
            // Success.
            return (uEye.Defines.Status)s32Ret;         
        }

        /// <summary>
        /// gets range of possible AOI positions including increment
        /// </summary>
        /// <param name="rangePosX">image AOI horizontal position</param>
        /// <param name="rangePosY">image AOI vertical position</param>
        public uEye.Defines.Status GetPosRange ( 
            out uEye.Types.Range<Int32> rangePosX,
            out uEye.Types.Range<Int32> rangePosY )
        {
            uEye.Defines.Status    ret      = uEye.Defines.Status.Success;

            rangePosX   = new Types.Range<int>();
            rangePosY   = new Types.Range<int>();

            Int32   s32MinPosX     = 0;
            Int32   s32MinPosY    = 0;
            Int32   s32MaxPosX     = 0;
            Int32   s32MaxPosY    = 0;
            Int32   s32IncPosX     = 0;
            Int32   s32IncPosY    = 0;

            ret = GetPosRange ( 
                out s32MinPosX,
                out s32MinPosY,
                out s32MaxPosX,
                out s32MaxPosY,
                out s32IncPosX,
                out s32IncPosY );

			// Because the Int32 overload is all-or-nothing, both ranges are filled completely or
			// left as constructed.
			if ( ret == uEye.Defines.Status.Success )
            {   
                rangePosX.Minimum   = s32MinPosX;
                rangePosX.Maximum   = s32MaxPosX;
                rangePosX.Increment = s32IncPosX;
                rangePosY.Minimum   = s32MinPosY;
                rangePosY.Maximum   = s32MaxPosY;
                rangePosY.Increment = s32IncPosY;
            }

            return ret;
        }
        
        /// <summary>
        /// Checks support of the SetPosFast call
        /// </summary>
        public uEye.Defines.Status GetPosFastSupported(out bool bSupported)
        {
            int s32Ret = 0;

            // The native call writes a 4-byte integer flag into this local, and its size is passed
            // as Marshal.SizeOf(int).
            Int32 s32Pos = 0;
            bSupported = false;
            
            unsafe
            {
                s32Ret = ApiWrapper.Func(m_CameraHandle, (UInt32)ApiWrapper.Command.IS_AOI_IMAGE_SET_POS_FAST_SUPPORTED, &s32Pos, (uint)Marshal.SizeOf(s32Pos));

                if (s32Ret == (int)uEye.Defines.Status.Success)
                {
                    // Only a value of exactly 1 counts as supported. Zero, any other value, or a
                    // failed call leaves bSupported false.
                    bSupported = (s32Pos == 1) ? true : false;
                }
            }

            return (uEye.Defines.Status)(s32Ret);
        }

        /// <summary>
        /// Checks support of the SetPosFast call
        /// </summary>
        public bool PosFastSupported
        {
            get
            {
                // The status is discarded, so a failed query also reads as false; use
                // GetPosFastSupported to tell the two cases apart.
                bool bSupported; GetPosFastSupported(out bSupported); return bSupported;
            }
        }

        /// <summary>
        /// Checks if camera sensor supports absolute position of horizontal start point
        /// </summary>
        public uEye.Defines.Status GetAbsX(out bool bAbsPosX)
        {
            int s32Ret = 0;
            UInt32 capsAOI = 0;
            bAbsPosX = false;
            
            UInt32 command		= (UInt32)ApiWrapper.Command.IS_AOI_IMAGE_GET_POS_X_ABS;
            UInt32 sizeOfParam	= (UInt32)Marshal.SizeOf(capsAOI);
            unsafe
            {
                // The native call writes a 32-bit value into capsAOI, which the next line
                // inspects.
                s32Ret = ApiWrapper.Func(m_CameraHandle, command, &capsAOI, sizeOfParam);

                // This is an equality test against IS_AOI_IMAGE_POS_ABSOLUTE, not a bit test: the
                // result is true only when the returned value is exactly that constant and the
                // call succeeded.
                if ( (s32Ret == (int)uEye.Defines.Status.Success) && (capsAOI == (uint)ApiWrapper.Command.IS_AOI_IMAGE_POS_ABSOLUTE) )
                {
                    bAbsPosX = true;
                }
            }

            return (uEye.Defines.Status)(s32Ret);
        }

        /// <summary>
        /// Checks if camera sensor supports absolute position of vertical start point
        /// </summary>
        public uEye.Defines.Status GetAbsY(out bool bAbsPosY)
        {
            // Mirror of GetAbsX for the vertical start, using IS_AOI_IMAGE_GET_POS_Y_ABS and the
            // same exact-match rule.
            int s32Ret = 0;
            UInt32 capsAOI = 0;
            bAbsPosY = false;

            UInt32 command		= (UInt32)ApiWrapper.Command.IS_AOI_IMAGE_GET_POS_Y_ABS;
            UInt32 sizeOfParam	= (UInt32)Marshal.SizeOf(capsAOI);
            unsafe
            {
                s32Ret = ApiWrapper.Func(m_CameraHandle, command, &capsAOI, sizeOfParam);

                if ( (s32Ret == (int)uEye.Defines.Status.Success) && (capsAOI == (uint)ApiWrapper.Command.IS_AOI_IMAGE_POS_ABSOLUTE) )
                {
                    bAbsPosY = true;
                }
            }

            return (uEye.Defines.Status)(s32Ret);
        }

        /// <summary>
        /// gets the original AOI
        /// </summary>
        /// <param name="s32PosX">returns left positon of AOI</param>
        /// <param name="s32PosY">returns top position of AOI</param>
        /// <param name="s32Width">returns width of AOI</param>
        /// <param name="s32Height">returns height of AOI</param>
        public uEye.Defines.Status GetOriginal(
            out Int32 s32PosX,
            out Int32 s32PosY,
            out Int32 s32Width,
            out Int32 s32Height)
        {
            // Same shape as Get, but reads a separate rectangle under
            // IS_AOI_IMAGE_GET_ORIGINAL_AOI; the outputs stay zero unless the call succeeds.
            int s32Ret = 0;

            ApiWrapper.Types.IS_RECT     sAOIRect;
            sAOIRect            = new ApiWrapper.Types.IS_RECT();
            s32PosX = s32PosY = s32Width = s32Height = 0;
            
            UInt32 command      = (UInt32)ApiWrapper.Command.IS_AOI_IMAGE_GET_ORIGINAL_AOI;
            UInt32 sizeOfParam  = (UInt32)Marshal.SizeOf(sAOIRect);

            unsafe
            {
                s32Ret = ApiWrapper.Func (
                    m_CameraHandle,
                    command,
                    &sAOIRect,
                    sizeOfParam);

                if ( s32Ret == (int)uEye.Defines.Status.Success )
                {
                    s32PosX     = sAOIRect.s32X;
                    s32PosY     = sAOIRect.s32Y;
                    s32Width    = sAOIRect.s32Width;
                    s32Height   = sAOIRect.s32Height;
                }
            }
            
            return (uEye.Defines.Status)( s32Ret );
        }

        /// <summary>
        /// gets the original AOI
        /// </summary>
        /// <param name="rect">original AOI</param>
        public uEye.Defines.Status GetOriginal ( 
            out Rectangle rect )
        {
            uEye.Defines.Status    ret      = uEye.Defines.Status.Success;

            // Same pattern as Get(Rectangle): on failure rect stays equal to Rectangle.Empty and
            // only the status reports the error.
            rect    = new Rectangle();
            int x   = 0;
            int y   = 0;
            int w   = 0;
            int h   = 0;

            ret = GetOriginal (
                out x,
                out y,
                out w,
                out h );

            if ( ret == uEye.Defines.Status.Success )
            {
                rect.X		= x;
                rect.Y		= y;
                rect.Width	= w;
                rect.Height	= h;
            }

            return ret;
        }

        /// <summary>
        /// gets the AOI for automatic brightness
        /// </summary>
        /// <param name="s32PosX">returns left positon of AOI</param>
        /// <param name="s32PosY">returns top position of AOI</param>
        /// <param name="s32Width">returns width of AOI</param>
        /// <param name="s32Height">returns height of AOI</param>
        public uEye.Defines.Status GetAutoBrightness (
            out Int32 s32PosX,
            out Int32 s32PosY,
            out Int32 s32Width,
            out Int32 s32Height )
        {
            // Reads back the rectangle written by SetAutoBrightness, using the same
            // zero-then-copy-on-success rule as Get.
            int s32Ret = 0;

            ApiWrapper.Types.IS_RECT     sAOIRect;
            sAOIRect            = new ApiWrapper.Types.IS_RECT();
            s32PosX = s32PosY = s32Width = s32Height = 0;
            
            UInt32 command = (UInt32)ApiWrapper.Command.IS_AOI_AUTO_BRIGHTNESS_GET_AOI;
            UInt32 sizeOfParam = (UInt32)Marshal.SizeOf(sAOIRect);

            unsafe
            {
                s32Ret = ApiWrapper.Func (
                    m_CameraHandle,
                    command,
                    &sAOIRect,
                    sizeOfParam );

				if ( s32Ret == (uint)uEye.Defines.Status.Success )
                {
                    s32PosX     = sAOIRect.s32X;
                    s32PosY     = sAOIRect.s32Y;
                    s32Width    = sAOIRect.s32Width;
                    s32Height   = sAOIRect.s32Height;
                }
            }
            
			return (uEye.Defines.Status)( s32Ret );
        }

        /// <summary>
        /// gets the AOI for automatic brightness
        /// </summary>
        /// <param name="rect">AOI</param>
        public uEye.Defines.Status GetAutoBrightness (
            out Rectangle rect )
        {
            uEye.Defines.Status    ret      = uEye.Defines.Status.Success;

            // Repacks GetAutoBrightness's four values into a Rectangle, and only on success.
            rect    = new Rectangle();
            int x   = 0;
            int y   = 0;
            int w   = 0;
            int h   = 0;

            ret = GetAutoBrightness (
                out x,
                out y,
                out w,
                out h );

            if ( ret == uEye.Defines.Status.Success )
            {
                rect.X		= x;
                rect.Y		= y;
                rect.Width	= w;
                rect.Height	= h;
            }

            return ret;
        }

        /// <summary>
        /// gets the AOI for automatic white balance
        /// </summary>
        /// <param name="s32PosX">returns left positon of AOI</param>
        /// <param name="s32PosY">returns top position of AOI</param>
        /// <param name="s32Width">returns width of AOI</param>
        /// <param name="s32Height">returns height of AOI</param>
        public uEye.Defines.Status GetWhiteBalance(
            out Int32 s32PosX,
            out Int32 s32PosY,
            out Int32 s32Width,
            out Int32 s32Height)
        {
            // Reads back the rectangle written by SetWhiteBalance; all four outputs stay zero if
            // the call fails.
            int s32Ret = 0;

            ApiWrapper.Types.IS_RECT     sAOIRect;
            sAOIRect            = new ApiWrapper.Types.IS_RECT();
            s32PosX = s32PosY = s32Width = s32Height = 0;
            
            UInt32 command = (UInt32)ApiWrapper.Command.IS_AOI_AUTO_WHITEBALANCE_GET_AOI;
            UInt32 sizeOfParam = (UInt32)Marshal.SizeOf(sAOIRect);

            unsafe
            {
                s32Ret = ApiWrapper.Func(
                    m_CameraHandle,
                    command,
                    &sAOIRect,
                    sizeOfParam);

				if ( s32Ret == (uint)uEye.Defines.Status.Success )
                {
                    s32PosX     = sAOIRect.s32X;
                    s32PosY     = sAOIRect.s32Y;
                    s32Width    = sAOIRect.s32Width;
                    s32Height   = sAOIRect.s32Height;
                }
            }

			return (uEye.Defines.Status)( s32Ret );
        }

        /// <summary>
        /// gets the AOI for automatic white balance
        /// </summary>
        /// <param name="rect">AOI</param>
        public uEye.Defines.Status GetWhiteBalance(
            out Rectangle rect)
        {
            uEye.Defines.Status    ret      = uEye.Defines.Status.Success;

            // Same repacking as the other Rectangle getters; a failed read leaves rect all zero.
            rect    = new Rectangle();
            int x   = 0;
            int y   = 0;
            int w   = 0;
            int h   = 0;

            ret = GetWhiteBalance(
                out x,
                out y,
                out w,
                out h);

            if (ret == uEye.Defines.Status.Success)
            {
                rect.X		= x;
                rect.Y		= y;
                rect.Width	= w;
                rect.Height	= h;
            }

            return ret;
        }
        #endregion

        /// <summary>
        /// interop for DLL functions
        /// </summary>
        private class ApiWrapper
        {
            /// <summary>
            /// commands and parameter values of is_AOI
            /// </summary>
            #region Command

            // Defines for is_AOI defines
            public enum Command : int
            {
                /// <summary>
                /// Values passed as u32Command to is_AOI. The methods above pair each command with
                /// a fixed buffer: rectangle commands with IS_RECT, position commands with
                /// IS_POINT_2D, size queries with IS_SIZE_2D and the support query with a 4-byte
                /// integer.
                /// </summary>
                IS_AOI_IMAGE_SET_AOI					= 0x0001,
                IS_AOI_IMAGE_GET_AOI					= 0x0002,
                IS_AOI_IMAGE_SET_POS					= 0x0003,
                IS_AOI_IMAGE_GET_POS					= 0x0004,
                IS_AOI_IMAGE_SET_SIZE					= 0x0005,
                IS_AOI_IMAGE_GET_SIZE					= 0x0006,
                IS_AOI_IMAGE_GET_POS_MIN				= 0x0007,
                IS_AOI_IMAGE_GET_SIZE_MIN				= 0x0008,
                IS_AOI_IMAGE_GET_POS_MAX				= 0x0009,
                IS_AOI_IMAGE_GET_SIZE_MAX				= 0x0010,
                IS_AOI_IMAGE_GET_POS_INC				= 0x0011,
                IS_AOI_IMAGE_GET_SIZE_INC				= 0x0012,
                IS_AOI_IMAGE_GET_POS_X_ABS			    = 0x0013,
                IS_AOI_IMAGE_GET_POS_Y_ABS			    = 0x0014,
                IS_AOI_IMAGE_GET_ORIGINAL_AOI			= 0x0015,

                /// <summary>
                /// This value is never sent as a command; GetAbsX and GetAbsY compare the value the
                /// native call writes back against it.
                /// </summary>
                IS_AOI_IMAGE_POS_ABSOLUTE				= (0x10000000),
                IS_AOI_IMAGE_SET_POS_FAST				= (0x0020),
                IS_AOI_IMAGE_SET_POS_FAST_SUPPORTED		= (0x0021),


                IS_AOI_AUTO_BRIGHTNESS_SET_AOI			= 0x0030,
                IS_AOI_AUTO_BRIGHTNESS_GET_AOI			= 0x0031,

                IS_AOI_AUTO_WHITEBALANCE_SET_AOI		= 0x0032,
                IS_AOI_AUTO_WHITEBALANCE_GET_AOI		= 0x0033,


                // Defines for is_AOI Multi mode
                IS_AOI_MULTI_GET_SUPPORTED_MODES        = (0x0100),
                IS_AOI_MULTI_SET_AOI                    = (0x0200),
                IS_AOI_MULTI_GET_AOI                    = (0x0400),
                IS_AOI_MULTI_DISABLE_AOI                = (0x0800),


                // supported AOI modes
                IS_AOI_MULTI_MODE_X_Y_AXES              = 0x00000001,
                IS_AOI_MULTI_MODE_Y_AXES                = 0x00000002,

                //Defines for is_AOI Sequence
                IS_AOI_SEQUENCE_GET_SUPPORTED           = 0x00000050,
                IS_AOI_SEQUENCE_SET_PARAMS              = 0x00000051,
                IS_AOI_SEQUENCE_GET_PARAMS              = 0x00000052,
                IS_AOI_SEQUENCE_SET_ENABLE              = 0x00000053,
                IS_AOI_SEQUENCE_GET_ENABLE              = 0x00000054,

                //Sequence Index for is_AOI Sequence mode
                IS_AOI_SEQUENCE_INDEX_AOI_1             = 0,
                IS_AOI_SEQUENCE_INDEX_AOI_2             = 1,
                IS_AOI_SEQUENCE_INDEX_AOI_3             = 2,
                IS_AOI_SEQUENCE_INDEX_AOI_4             = 4
            }

            #endregion Command

            /// <summary>
            /// special structs required by unmanaged DLL
            /// </summary>
            #region Types

            public class Types
            {   
                /// <summary>
                /// These structs are passed by raw pointer, so field order and Int32 width define
                /// the bytes the native side sees; a struct's default sequential layout keeps the
                /// fields in declared order.
                /// </summary>
                public struct IS_POINT_2D
                {
                    public int   s32X;
                    public int   s32Y;
                }

                /// <summary>
                /// Four Int32 fields, 16 bytes, shared by the image, auto-brightness and
                /// white-balance rectangle calls.
                /// </summary>
                public struct IS_RECT
                {
                    public int s32X;
                    public int s32Y;
                    public int s32Width;
                    public int s32Height;
                }

                /// <summary>
                /// Buffer for the minimum, maximum and increment size queries in GetSizeRange.
                /// </summary>
                public struct IS_SIZE_2D
                {
                    public int s32Width;
                    public int s32Height;
                }
            }

            #endregion Types

            /// <summary>
            /// interop calls
            /// </summary>
            #region Interop

            [DllImport ("ueye_api_64.dll", EntryPoint = "is_AOI")]
            public static extern unsafe int Func_64 (
                Int32 s32CamHandle,
                UInt32 u32Command,
                void* pParam,
                UInt32 u32SizeOfParam );
            
            /// <summary>
            /// The 32-bit import states the Cdecl convention explicitly. The 64-bit import above
            /// uses the default, since x64 has a single calling convention.
            /// </summary>
            [DllImport ("ueye_api.dll", EntryPoint = "is_AOI", CallingConvention = CallingConvention.Cdecl)]
            public static extern unsafe int Func_32 (
                Int32 s32CamHandle,
                UInt32 u32Command,
                void* pParam,
                UInt32 u32SizeOfParam );

            #endregion Interop

            /// <summary>
            /// wrapper calls, just redirect to corresponding interop call
            /// </summary>
            #region Wrapper

            /// <summary>
            /// is_AOI
            /// </summary>
            public static unsafe int Func (
                Int32 s32CamHandle,
                UInt32 u32Command,
                void* pParam,
                UInt32 u32SizeOfParam )
            {
                // IntPtr.Size is 8 only in a 64-bit process, so the DLL is chosen by process
                // bitness at run time. Because DllImport loads a library on first call, only the
                // DLL for the running bitness is needed.
                if ( IntPtr.Size == 8 )
                {
                    return Func_64 (
                        s32CamHandle,
                        u32Command,
                        pParam,
                        u32SizeOfParam );
                }
                else
                {
                    return Func_32 (
                        s32CamHandle,
                        u32Command,
                        pParam,
                        u32SizeOfParam );
                }
            }

            #endregion Wrapper
        }
	}
}
