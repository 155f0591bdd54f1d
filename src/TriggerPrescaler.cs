/*
 * Groups the frame and line trigger prescalers of one camera; it creates both child objects when
 * it is constructed and exposes them as read-only properties.
 */
using uEye.Defines;
using uEye.Types;
using uEye.Interface;

namespace uEye
{
    /* -------------------------------------------------------------------- */
    // Trigger prescaler
    /* -------------------------------------------------------------------- */
    public class TriggerPrescaler : IBaseSubCamera
    {
        // frame
        private TriggerPrescalerFrame _Frame;
        private TriggerPrescalerLine _Line;

        public TriggerPrescaler( Camera camParent ) : base( camParent )
		{
            // Both children get the same parent camera, so they address the same device as this
            // object.
            _Frame = new TriggerPrescalerFrame( camParent );
            _Line = new TriggerPrescalerLine( camParent );
        }

        internal TriggerPrescaler()
        {
            // The internal form builds both children without a parent, matching its own
            // parameterless construction.
            _Frame = new TriggerPrescalerFrame();
            _Line = new TriggerPrescalerLine();
        }

        /// <summary>
        /// Returns the same instance on every call; the field is never replaced after construction.
        /// </summary>
        public TriggerPrescalerFrame Frame
        {
            get
            {
                return _Frame;
            }
        }

        public TriggerPrescalerLine Line
        {
            get
            {
                return _Line;
                
            }
        }
    }



}
