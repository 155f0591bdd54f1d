using System;
using uEye.Defines;

namespace uEye
{
    /// <summary>
    /// Object containing functions accessible by Camera.Transfer
    /// </summary>
    public partial class Transfer : IBaseSubCamera
    {
        private ImageDelay m_ImageDelay;
        private PacketInterval m_PacketInterval;

        /// <summary>
        /// Constructor for the Transfer object, taking the parent Camera object as a parameter
        /// </summary>
        /// <param name="camParent"></param>
        public Transfer(Camera camParent)
            : base(camParent)
        {
            // Both sub-objects share the parent camera, so their settings act on the same device.
            m_ImageDelay = new ImageDelay(camParent);
            m_PacketInterval = new PacketInterval(camParent);
        }

        /// <summary>
        /// Constructor only called internally
        /// </summary>
        internal Transfer()
        {
            // The internal constructor builds unattached sub-objects so that the properties are
            // never null.
            m_ImageDelay = new ImageDelay();
            m_PacketInterval = new PacketInterval();
        }


        #region fields
        /// <summary>
        /// Image settings on image buffer half-full
        /// </summary>
        public ImageDelay ImageDelay
        {
            get
            {
                return m_ImageDelay;
            }
            set
            {
                m_ImageDelay = value;
            }
        }

        /// <summary>
        /// Settings to produce less packet delay
        /// </summary>
        public PacketInterval PacketInterval
        {
            get
            {
                return m_PacketInterval;
            }
            set
            {
                m_PacketInterval = value;
            }
        }
        #endregion
    }
}
