/*
 * Groups the software and hardware gamma controls of one camera. The public constructor binds both
 * children to the given parent camera, and the internal one builds them without a parent. The
 * settable properties let callers swap either child.
 */
namespace uEye
{
    public class Gamma : IBaseSubCamera
    {
        #region Fields ( 2 )

        GammaSoftware _Software;

        GammaHardware _Hardware;

        #endregion Fields

        #region Constructors ( 2 )

        public Gamma( Camera camParent )
            : base( camParent )
        {
            _Software = new GammaSoftware( camParent );
            _Hardware = new GammaHardware( camParent );
        }

        internal Gamma()
        {
            _Software = new GammaSoftware();
            _Hardware = new GammaHardware();
        }

        #endregion Constructors

        #region Properties ( 2 )

        public GammaSoftware Software
        {
            get { return _Software; }
            set { _Software = value; }
        }

        public GammaHardware Hardware
        {
            get { return _Hardware; }
            set { _Hardware = value; }
        }

        #endregion Properties
    }
}
