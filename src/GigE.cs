/*
 * Groups the GigE-related parts of one camera: the COM port reader and the transfer settings
 * container. The public constructor ties both to the parent camera; the internal one creates them
 * without a parent.
 */
namespace uEye
{
    public class GigE : IBaseSubCamera
    {
        #region fields

        private Comport m_Comport;
        private GigETransfer m_Transfer;

        #endregion


        #region constructors

        public GigE( Camera camParent )
            : base(camParent)
        {
            m_Comport = new Comport( camParent );
            m_Transfer = new GigETransfer( camParent );
        }

        internal GigE()
        {
            m_Comport = new Comport();
            m_Transfer = new GigETransfer();
        }

        #endregion

        #region properties

        public Comport Comport
        {
            get { return m_Comport;  }
            set { m_Comport = value;  }
        }

        public GigETransfer Transfer
        {
            get { return m_Transfer; }
            set { m_Transfer = value;  }
        }

        #endregion

    }
}
