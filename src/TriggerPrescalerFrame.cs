/*
 * Reads and writes the frame prescaler of the parent camera through Interface.Trigger.Func, with
 * one command per method plus a pointer to a local value and its size. GetRange and GetDefault
 * send the same range command and read different fields of the returned RANGE_OF_VALUES_U32. Out
 * values are set to 0 whenever the status is not success. The Range overload and the Supported
 * property are built on top of the pointer-based calls.
 */
using System;
using System.Runtime.InteropServices;

using uEye.Defines;
using uEye.Types;
using uEye.Interface;
using static uEye.Interface.Types;

namespace uEye
{
    /* -------------------------------------------------------------------- */
    // Frame prescaler
    /* -------------------------------------------------------------------- */
    public class TriggerPrescalerFrame : IBaseSubCamera
    {
        public TriggerPrescalerFrame( Camera camParent ) : base( camParent )
		{       
        }

        internal TriggerPrescalerFrame()
        {
        }

        /* ----------------------------------------------------------------- */
        /* ------------------------- Internals ----------------------------- */
        /* ----------------------------------------------------------------- */       
        public unsafe Status Set( uint count )
        {
            uint command			= (uint)Interface.Trigger.Command.IS_TRIGGER_CMD_SET_FRAME_PRESCALER;
            // count is a by-value parameter and so a stack local, so &count needs no fixed; 4
            // bytes are sent.
            uint sizeOfParam		= (uint)Marshal.SizeOf( count );

            return Interface.Trigger.Func( m_CameraHandle, command, (void*)&count, sizeOfParam );
        }

        public unsafe Status Get( out uint count )
        {
            Status status           = Status.Success;
            uint  u32Count          = 0;

            uint command			= (uint)Interface.Trigger.Command.IS_TRIGGER_CMD_GET_FRAME_PRESCALER;
            uint sizeOfParam		= (uint)Marshal.SizeOf( u32Count );

            status = Interface.Trigger.Func(	m_CameraHandle, 
									command, 
									(void*)&u32Count, 
									sizeOfParam );

            // A failed query gives 0 instead of whatever is left in u32Count.
            count = (status == Status.Success) ? u32Count : 0;

            return status;
        }

        public unsafe Status GetRange(	out uint u32Min,
                                        out uint u32Max,
                                        out uint u32Inc )
        {
            RANGE_OF_VALUES_U32 rangeOfValues	= new RANGE_OF_VALUES_U32();
            // Out parameters start at 0 so they have a defined value on the failure path.
            u32Inc = u32Max = u32Min			= 0;

            uint nCommand						= (uint)Interface.Trigger.Command.IS_TRIGGER_CMD_GET_FRAME_PRESCALER_RANGE;
            uint sizeOfRangeOfValues			= (uint)Marshal.SizeOf( rangeOfValues );

            Status status = Interface.Trigger.Func(	m_CameraHandle, nCommand, 
											(void *)&rangeOfValues, sizeOfRangeOfValues );

            if ( status == Status.Success )
            {
                u32Min = rangeOfValues.u32Minimum;
                u32Max = rangeOfValues.u32Maximum;
                u32Inc = rangeOfValues.u32Increment;
            }

            return status;
        }

        public Status GetRange( out Range<uint> range )
        {
            uint u32Min;
            uint u32Max;
            uint u32Inc = 0;

            range = new Range<uint>();

            // range stays default-constructed unless the pointer overload succeeds.
            Status status = GetRange( out u32Min, out u32Max, out u32Inc);

            if( status == Status.Success )
            {
                range.Minimum = u32Min;
                range.Maximum = u32Max;
                range.Increment = u32Inc;
            }

            return status;
        }

        public unsafe Status GetSupported( out bool supported )
        {
            Status status                     = Status.Success;
            uint supportedFrameRateDivider     = 0;

            uint command						= (uint)Interface.Trigger.Command.IS_TRIGGER_CMD_GET_FRAME_PRESCALER_SUPPORTED;
            uint sizeOfParam					= (uint)Marshal.SizeOf( supportedFrameRateDivider );

            status = Interface.Trigger.Func(	m_CameraHandle, 
									command, 
									(void*)&supportedFrameRateDivider, 
									sizeOfParam );

            // Any nonzero answer counts as supported, but only when the call itself succeeded.
            supported = (status == Status.Success) && (supportedFrameRateDivider != 0);
			
            return status;
        }

        /// <summary>
        /// Supported property
        /// </summary>
        public bool Supported
        {
            get
            {
                bool supported;
                // The status is dropped, so a failing call looks the same as a camera without the
                // feature.
                GetSupported(out supported);
                return supported;
            }
        }

        public unsafe Status GetDefault( out uint u32Value )
        {
			Status status                       = Status.Success;
            RANGE_OF_VALUES_U32 rangeOfValues = new RANGE_OF_VALUES_U32();

            // The default is read from the u32Default field of the range struct, so one range
            // query serves both this method and GetRange.
            uint command						= (uint)Interface.Trigger.Command.IS_TRIGGER_CMD_GET_FRAME_PRESCALER_RANGE;
            uint sizeOfRangeOfValues			= (uint)Marshal.SizeOf( rangeOfValues );

            status = Interface.Trigger.Func(	m_CameraHandle, command, 
								    (void *)&rangeOfValues, sizeOfRangeOfValues );

            // 0 when the range query fails.
            u32Value = (status == Status.Success) ? rangeOfValues.u32Default : 0;

            return status;
        }
    }
}
