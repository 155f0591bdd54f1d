/*
 * Reads and writes the line prescaler of the parent camera through Interface.Trigger.Func; each
 * method sends one command with a pointer to a local value and its size. GetRange and GetDefault
 * use the same line-prescaler range command and read different fields of the RANGE_OF_VALUES_U32
 * it fills. Out values are 0 when the status is not success. The Range overload and the Supported
 * property are built on top of the pointer-based methods.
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
    // Line prescaler
    /* -------------------------------------------------------------------- */
    public class TriggerPrescalerLine : IBaseSubCamera
    {
        public TriggerPrescalerLine( Camera camParent ) : base( camParent )
		{
        }

        internal TriggerPrescalerLine()
        {
        }
		
        public unsafe Status Set( uint count )
        {
            uint command			= (uint)Interface.Trigger.Command.IS_TRIGGER_CMD_SET_LINE_PRESCALER;
            // count is a by-value parameter living on the stack, so its address is stable without
            // fixed; the size sent is 4 bytes.
            uint sizeOfParam		= (uint)Marshal.SizeOf( count );

            return Interface.Trigger.Func(	m_CameraHandle, 
									command, 
                                    (void*)&count, sizeOfParam );
        }

        public unsafe Status Get( out uint count )
        {
            Status status           = Status.Success;
            uint u32Count           = 0;

            uint command			= (uint)Interface.Trigger.Command.IS_TRIGGER_CMD_GET_LINE_PRESCALER;
            uint sizeOfParam		= (uint)Marshal.SizeOf( u32Count );

            status = Interface.Trigger.Func(	m_CameraHandle, 
									command, 
                                    (void*)&u32Count, sizeOfParam );

            // The caller gets 0 on failure instead of the local's contents.
            count = (status == Status.Success) ? u32Count : 0;

            return status;
        }

        public unsafe Status GetRange(	out uint u32Min, 
                                        out uint u32Max, 
                                        out uint u32Inc )
        {
            RANGE_OF_VALUES_U32 rangeOfValues = new RANGE_OF_VALUES_U32();

            // All three out values are zeroed first so they are defined if the query fails.
            u32Inc = u32Max = u32Min = 0;

            uint nCommand						= (uint)Interface.Trigger.Command.IS_TRIGGER_CMD_GET_LINE_PRESCALER_RANGE;
            uint sizeOfRangeOfValues			= (uint)Marshal.SizeOf( rangeOfValues );

            Status status = Interface.Trigger.Func(	m_CameraHandle, nCommand, 
                                            (void *)&rangeOfValues, 
                                            sizeOfRangeOfValues );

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

            // range is filled only when the pointer overload reports success.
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
            uint supportedFrameRateDivider      = 0;

            uint command						= (uint)Interface.Trigger.Command.IS_TRIGGER_CMD_GET_LINE_PRESCALER_SUPPORTED;
            uint sizeOfParam					= (uint)Marshal.SizeOf( supportedFrameRateDivider );

            status = Interface.Trigger.Func(	m_CameraHandle, 
									command, 
									(void*)&supportedFrameRateDivider, 
									sizeOfParam );

            // True only for a successful call that returned a nonzero value; for example, a return
            // of 0 gives false even when the status is success.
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
                // Discards the status, so errors read as unsupported.
                GetSupported(out supported);
                return supported;
            }
        }

        public unsafe Status GetDefault(out uint u32Value )
        {
            Status status = Status.Success;
            RANGE_OF_VALUES_U32 rangeOfValues = new RANGE_OF_VALUES_U32();

            // Same command as GetRange; the default is taken from the u32Default field of the
            // struct.
            uint command						= (uint)Interface.Trigger.Command.IS_TRIGGER_CMD_GET_LINE_PRESCALER_RANGE;
            uint sizeOfRangeOfValues			= (uint)Marshal.SizeOf( rangeOfValues );

            status = Interface.Trigger.Func(	m_CameraHandle, command, 
									(void *)&rangeOfValues, 
									sizeOfRangeOfValues );

            // 0 when the range query fails.
            u32Value = (status == Status.Success) ? rangeOfValues.u32Default : 0;

            return status;
        }
    }
}
