/*
 * Sets and reads the software gamma value through the shared native gamma function in
 * uEye.Interface.Gamma. Each call passes a command code, a pointer to one int and that int's size.
 * Set, Get and GetDefault call the camera; GetRange does not and returns fixed limits.
 */
using System;
using uEye.Defines;
using uEye.Interface;
using uEye.Types;

namespace uEye
{
    public class GammaSoftware : IBaseSubCamera
    {
        #region constructors

        public GammaSoftware( Camera camParent )
            : base( camParent )
        {

        }

        internal GammaSoftware()
        {

        }

        #endregion

        #region methods

        /// <summary>
        /// value is a by-value parameter, so its address can be taken without fixed. The size
        /// passed is that of an int, 4 bytes.
        /// </summary>
        public unsafe Status Set( int value )
        {
            Status ret = Status.Success;
            UInt32 u32Command = (UInt32)uEye.Interface.Gamma.Command.IS_GAMMA_CMD_SET;

            UInt32 u32SizeOfParam = (UInt32)System.Runtime.InteropServices.Marshal.SizeOf( value );
            ret = (Status)uEye.Interface.Gamma.Func( m_CameraHandle, u32Command, &value, u32SizeOfParam );

            return ret;
        }

        /// <summary>
        /// Reads into a local so that a failed call sets value to 0 rather than to whatever the
        /// native side left behind.
        /// </summary>
        public unsafe Status Get( out int value )
        {
            Status ret = Status.Success;
            UInt32 u32Command = (UInt32)uEye.Interface.Gamma.Command.IS_GAMMA_CMD_GET;

            int s32value = 0;
            UInt32 u32SizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf( s32value );

            ret = (Status)uEye.Interface.Gamma.Func( m_CameraHandle, u32Command, &s32value, u32SizeOfParam );
            value =  ret == Status.Success ? s32value : 0;

            return ret;
        }

        /// <summary>
        /// Makes no native call. The limits come from the IS_GAMMA_VALUE_MIN and IS_GAMMA_VALUE_MAX
        /// constants, the step is 1 and the Status is always Success.
        /// </summary>
        public Status GetRange( out int s32Min, out int s32Max, out int s32Inc )
        {
            s32Min = (int)uEye.Interface.Gamma.Values.IS_GAMMA_VALUE_MIN;
            s32Max = (int)uEye.Interface.Gamma.Values.IS_GAMMA_VALUE_MAX;
            s32Inc = 1;

            return Status.Success;
        }

        public Status GetRange( out Range<int> range )
        {
            range = new Range<int>();

            int min, max, inc;

            Status ret = GetRange( out min, out max, out inc );

            if( ret == Status.Success )
            {
                range.Minimum = min;
                range.Maximum = max;
                range.Increment = inc;
            }
            return ret;
        }

        public unsafe Status GetDefault( out int value )
        {
            Status ret = Status.Success;
            UInt32 u32Command = (UInt32)uEye.Interface.Gamma.Command.IS_GAMMA_CMD_GET_DEFAULT;

            int s32value = 0;
            UInt32 u32SizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf( s32value );

            ret = (Status)uEye.Interface.Gamma.Func( m_CameraHandle, u32Command, &s32value, u32SizeOfParam );

            value = ret == Status.Success ? s32value : 0;

            return ret;
        }

        #endregion
    }
}
