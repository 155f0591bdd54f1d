/*
 * Holds the two GigE transfer settings of one camera: image delay and packet interval. The public
 * constructor creates both bound to the parent camera, and the internal constructor creates them
 * unbound. Either can be replaced through its property.
 */
namespace uEye
{
    public class GigETransfer : IBaseSubCamera
    {
        #region fields

        private GigEImageDelay m_ImageDelay;
        private GigEPacketInterval m_PacketInterval;

        #endregion

        #region constructors

        public GigETransfer( Camera camParent )
            : base( camParent )
        {
            m_ImageDelay = new GigEImageDelay( camParent );
            m_PacketInterval = new GigEPacketInterval( camParent );
        }

        internal GigETransfer()
        {
            m_ImageDelay = new GigEImageDelay();
            m_PacketInterval = new GigEPacketInterval();
        }

        #endregion

        #region properties

        public GigEImageDelay ImageDelay
        {
            get { return m_ImageDelay;  }
            set { m_ImageDelay = value;  }
        }

        public GigEPacketInterval PacketInterval
        {
            get { return m_PacketInterval; }
            set { m_PacketInterval = value; }
        }

        #endregion
    }
}
