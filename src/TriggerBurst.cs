/*
 * Reads and writes the camera's trigger burst size by passing one command, a pointer to a local
 * value and its size to Interface.Trigger.Func on the camera handle. Each method sends a single
 * command. The range and default queries both fill a RANGE_OF_VALUES_U32: GetRange takes minimum,
 * maximum and increment from it, and GetDefault takes the default. Out values are set to 0
 * whenever the returned status is not success. The Range overload and the Supported property are
 * built on top of the pointer-based methods.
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
    // Burst
    /* -------------------------------------------------------------------- */
    public class TriggerBurst : IBaseSubCamera
    {
        public TriggerBurst( Camera camParent ) : base( camParent )
		{

        }

        /// <summary>
        /// Parameterless form, usable only inside the assembly; it takes no parent camera.
        /// </summary>
        internal TriggerBurst()
        {
        }

        public unsafe Status Set( uint u32BurstSize )
        {
            uint command		= (uint)Interface.Trigger.Command.IS_TRIGGER_CMD_SET_BURST_SIZE;
            // u32BurstSize is a by-value parameter and so a stack local, so its address can be
            // taken without fixed; the size sent is 4 bytes for a uint.
            uint sizeOfParam	= (uint)Marshal.SizeOf( u32BurstSize );

            return Interface.Trigger.Func(	m_CameraHandle, 
									command, 
									(void *)&u32BurstSize, sizeOfParam );
        }

        public unsafe Status Get( out uint u32BurstSize )
        {
			Status status     = Status.Success;
            uint  u32		= 0;

            uint command		= (uint)Interface.Trigger.Command.IS_TRIGGER_CMD_GET_BURST_SIZE;
            uint sizeOfParam	= (uint)Marshal.SizeOf( u32 );

            status = Interface.Trigger.Func(	m_CameraHandle, 
									command, 
                                    (void *)&u32, sizeOfParam );

            // On failure the caller gets 0 instead of whatever the native call may have left in
            // u32.
            u32BurstSize = (status == Status.Success) ? u32 : 0;

            return status;
        }

        public unsafe Status GetRange(	out uint u32Min, out uint u32Max, out uint u32Inc )
        {
            RANGE_OF_VALUES_U32 rangeOfValues = new RANGE_OF_VALUES_U32();
            // Out parameters must be assigned on every path, so all three start at 0 and stay 0 if
            // the query fails.
            u32Inc = u32Max = u32Min = 0;

            uint command					= (uint)Interface.Trigger.Command.IS_TRIGGER_CMD_GET_BURST_SIZE_RANGE;
            uint sizeOfParam				= (uint)Marshal.SizeOf( rangeOfValues );

            Status status = Interface.Trigger.Func(	m_CameraHandle, command, 
									        (void *)&rangeOfValues, 
									        sizeOfParam );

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

            // Delegates to the pointer overload; range keeps its default-constructed values unless
            // that query succeeds.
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
			Status status		        = Status.Success;
            uint u32BurstMode           = 0;

            uint command					= (uint)Interface.Trigger.Command.IS_TRIGGER_CMD_GET_BURST_SIZE_SUPPORTED;
            uint sizeOfParam				= (uint)Marshal.SizeOf( u32BurstMode );

            status = Interface.Trigger.Func(	m_CameraHandle, 
										command, 
                                        (void *)&u32BurstMode, sizeOfParam );

            // Support is reported only when the call succeeds and the returned value is nonzero;
            // any nonzero value, for example 1 or 8, gives true.
            supported = (status == Status.Success) && (u32BurstMode != 0);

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
                // The status is discarded, so a failed query reads as false and looks the same as
                // an unsupported feature.
                GetSupported(out supported);
                return supported;
            }
        }

        public unsafe Status GetDefault( out uint u32Value )
        {
			Status status						= Status.Success;
            RANGE_OF_VALUES_U32 rangeOfValues	= new RANGE_OF_VALUES_U32();

            // Uses the same range command as GetRange; the default is one field of that struct,
            // not a separate query.
            uint command						= (uint)Interface.Trigger.Command.IS_TRIGGER_CMD_GET_BURST_SIZE_RANGE;
            uint sizeOfParam					= (uint)Marshal.SizeOf( rangeOfValues );

            status = Interface.Trigger.Func(	m_CameraHandle, command, 
									(void *)&rangeOfValues, 
									sizeOfParam );

            u32Value = (status == Status.Success) ? rangeOfValues.u32Default : 0;

            return status;
        }
    }
}
