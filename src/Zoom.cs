/*
 * Wraps the native is_Zoom function for a camera's digital zoom. Each public method sends one
 * command code with a pointer to a local or pinned buffer and that buffer's byte size, then casts
 * the int result to Status. The camera handle comes from IBaseSubCamera, copied from the parent
 * camera at construction. GetRange and GetDefault write their outputs only on success, while
 * GetList needs two calls: first the entry count, then the list itself.
 */
using System;
using System.Collections.Generic;
using uEye.Defines;
using uEye.Interface;
using static uEye.Interface.Types;
using System.Runtime.InteropServices;
using uEye.Types;

namespace uEye
{
    public class Zoom : IBaseSubCamera
    {
        /// <summary>
        /// This private nested class shadows uEye.ApiWrapper inside Zoom, so every ApiWrapper
        /// reference in this class means this one and its is_Zoom bindings.
        /// </summary>
        private class ApiWrapper
        {
            /// ****************************************************
            //	Style 64 Bit
            /// Cdecl because of parameters is a variable list
            [DllImport( "ueye_api_64", EntryPoint = "is_Zoom", CallingConvention = CallingConvention.Cdecl )]    // 64 Bit
            private static unsafe extern Int32 Func_64( Int32 s32CamHandle,
                                                        UInt32 u32Command, 
                                                        void* pParam,
                                                        UInt32 u32SizeOfParam );

            /// ****************************************************
            //	Style 32 Bit
            /// Cdecl because of parameters is a variable list
            [DllImport( "ueye_api", EntryPoint = "is_Zoom", CallingConvention = CallingConvention.Cdecl )]    // 32 Bit
            private static unsafe extern Int32 Func_32( Int32 s32CamHandle,
                                                        UInt32 u32Command,
                                                        void* pParam,
                                                        UInt32 u32SizeOfParam );
        
            public static unsafe Int32 Func( Int32 s32CamHandle, 
                                             UInt32 u32Command,
                                             void* pParam, 
                                             UInt32 u32SizeOfParam ) 
            {
                // Picks the 64-bit binding when pointers are 8 bytes, otherwise the 32-bit one;
                // only the chosen library is loaded on its first call.
                if ( IntPtr.Size == 8 )
                {
                    return Func_64( s32CamHandle, u32Command, pParam, u32SizeOfParam );
                }

                return Func_32( s32CamHandle, u32Command, pParam, u32SizeOfParam );
            }

            public class Types {}
            public enum Caps
            {
                ZOOM_CAP_INVALID		                    = 0x00,
                ZOOM_CAP_DIGITAL_ZOOM	                    = 0x01
            }

            public enum Command
            {                                                
                ZOOM_CMD_GET_CAPABILITIES                   = 0,
                
                ZOOM_CMD_DIGITAL_GET_NUM_LIST_ENTRIES       = 1,
                ZOOM_CMD_DIGITAL_GET_LIST                   = 2,
                ZOOM_CMD_DIGITAL_SET_VALUE                  = 3,
                ZOOM_CMD_DIGITAL_GET_VALUE                  = 4,
                ZOOM_CMD_DIGITAL_GET_VALUE_RANGE            = 5,
                ZOOM_CMD_DIGITAL_GET_VALUE_DEFAULT          = 6
            }
        }


        /// <summary>
        /// The base constructor throws CameraException with Status.NoSuccess when camParent is
        /// null, and otherwise copies the parent's handle.
        /// </summary>
        public Zoom( Camera camParent ) : base( camParent ) {}
        /// <summary>
        /// Leaves the parent null and the handle 0, so IsOpened reports false until a parent is
        /// set.
        /// </summary>
        internal Zoom() : base() { }


        public unsafe Status Set( double f64Factor )
        {
            uint command = (uint)ApiWrapper.Command.ZOOM_CMD_DIGITAL_SET_VALUE;
            uint size = (uint)Marshal.SizeOf( f64Factor );

            // A value parameter is a fixed variable, so its address can be taken without fixed;
            // the size passed is 8 bytes for a double.
            return (Status)ApiWrapper.Func( m_CameraHandle, command, &f64Factor, size );
        }

        public unsafe Status Get( out double f64Factor )
        {
            int status;

            // An out parameter may refer to movable storage, so C# requires fixed to take its
            // address; the native call writes the factor straight into the caller's variable.
            fixed( double* ptr = &f64Factor )
            {
                uint command = (uint)ApiWrapper.Command.ZOOM_CMD_DIGITAL_GET_VALUE;
                uint size = (uint)Marshal.SizeOf( f64Factor );

                status = ApiWrapper.Func( m_CameraHandle, command, ptr, size );
            }

            return (Status)(status);
        }

        public unsafe Status GetSupported(out bool bSupported)
        {
            bSupported = false;

            uint caps = 0;

            uint command = (uint)ApiWrapper.Command.ZOOM_CMD_GET_CAPABILITIES;
            uint size = (uint)Marshal.SizeOf( caps );

            Status ret = (Status)(ApiWrapper.Func( m_CameraHandle, command, &caps, size ));

            if (ret == Status.Success)
            {
                // Masks only the digital-zoom bit: a capability word of 0x03 gives 0x01 and sets
                // bSupported, while 0x02 gives 0 and leaves it false; after a failed query
                // bSupported also stays false.
                if( (caps & (uint)ApiWrapper.Caps.ZOOM_CAP_DIGITAL_ZOOM) == (uint)ApiWrapper.Caps.ZOOM_CAP_DIGITAL_ZOOM )
                {
                    bSupported = true;
                }
            }

            return ret;
        }

        public unsafe Status GetList( out double[] List )
        {
            int status = 0;
            uint numEntries = 0;
            List = null; 

            // Get number of entries
            uint command = (uint)ApiWrapper.Command.ZOOM_CMD_DIGITAL_GET_NUM_LIST_ENTRIES;
            uint size = (uint)Marshal.SizeOf( numEntries );

            status = ApiWrapper.Func( m_CameraHandle, command, &numEntries, size );
            // On failure List stays null and the status of the count call is returned.
            if (status != (int)Status.Success) 
            {
                return (Status)(status);
            }

            // Get entries
            List = new double[numEntries];
            // fixed yields a null pointer when numEntries is 0, and the size passed is then 0 as
            // well.
            fixed( double* ptr = List )
            {
                command = (uint)ApiWrapper.Command.ZOOM_CMD_DIGITAL_GET_LIST;
                // Byte size is 8 per entry, so 5 entries give 40 bytes, the length of the array
                // the native side fills.
                size = (uint)(Marshal.SizeOf(typeof(double)) * List.Length);

                status = ApiWrapper.Func( m_CameraHandle, command, ptr, size );
            }
            return (Status)(status);
        }

        public unsafe Status GetRange(out Range<double> range)
        {
            IS_RANGE_F64 f64Range = new IS_RANGE_F64();

            uint command = (uint)ApiWrapper.Command.ZOOM_CMD_DIGITAL_GET_VALUE_RANGE;
            uint size = (uint)Marshal.SizeOf( f64Range );

            // range is created before the call so the out parameter is assigned even when the call
            // fails; its fields are copied only on success.
            range = new Range<double>();
            int status = ApiWrapper.Func( m_CameraHandle, command, &f64Range, size );

            if (status == (int)Status.Success)
            {
                range.Minimum = f64Range.f64Min;
                range.Maximum = f64Range.f64Max;
                range.Increment = f64Range.f64Inc;
            }

            return (Status)(status);
        }

        /// <summary>
        /// Built on GetRange(out Range&lt;double&gt;): all three outputs stay 0 unless that call
        /// succeeds.
        /// </summary>
        public Status GetRange(out double min, out double max, out double inc)
        {
            min = max = inc = 0;

            Range<double> range;
            Status ret = this.GetRange(out range);

            if (ret == Status.Success)
            {
                min = range.Minimum;
                max = range.Maximum;
                inc = range.Increment;
            }

            return ret;
        }

        public unsafe Status GetDefault(out double value)
        {
            value = 0;
            double d = 0;

            uint command = (uint)ApiWrapper.Command.ZOOM_CMD_DIGITAL_GET_VALUE_DEFAULT;
            uint size = (uint)Marshal.SizeOf( d );

            // The native call writes into the local d, and value takes it only on success, so a
            // failure leaves value at 0.
            int status = ApiWrapper.Func( m_CameraHandle, command, &d, size );

            if (status == (int)Status.Success)
            {
                value = d;
            }

            return (Status)(status);
        }

        /// <summary>
        /// Discards the status of GetSupported, so a failed capability query reads as false, the
        /// same as an unsupported zoom.
        /// </summary>
        public bool Supported
        {
            get 
            { 
                bool supported; 
                this.GetSupported(out supported);
                return supported;
            }
        }
    }
}
