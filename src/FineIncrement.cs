using uEye.Types;
using uEye.Interface;

namespace uEye
{
  /// <summary>
  /// This class encapsulates the functionality concerning the fine increment.
  /// </summary>
  public partial class FineIncrement : IBaseSubCamera
  {
    public FineIncrement( Camera camParent )
      : base( camParent )
    {
    }

    internal FineIncrement()
      : base()
    {
    }

    /// <summary>
    /// Request the current <see cref=" uEye.Types.Range<double>"/>array of the fine increment
    /// </summary>
    /// <param name="range">Fine increment Array of the camera</param>
    /// <returns>Status</returns>
    public Defines.Status GetRange( out Types.Range<double> range )
    {
      Defines.Status statRet = Defines.Status.Success;
      double maximum, minimum;
      double increment = 0;

      range = new Types.Range<double>();

      // The three-value overload does the native query; the Range fields are filled only on
      // success, otherwise they keep their defaults.
      statRet = GetRange( out minimum, out maximum, out increment );

      if( statRet == Defines.Status.Success )
      {
        range.Maximum = maximum;
        range.Minimum = minimum;
        range.Increment = increment;
      }
      return statRet;
    }

    /// <summary>
    /// Returns a flag If the device support the finetuning of the exposure.
    /// </summary>
    /// <param name="bSupported"> finetuning of the exposure supported</param>
    /// <returns>Status</returns>
    public unsafe Defines.Status GetSupported(out bool bSupported)
    {
        int status = 0;
        uint supported = 0;
        uint* pSupported = &supported;
        bSupported = false;
        uint u32Command = (uint)uEye.Interface.Exposure.Command.IS_EXPOSURE_CMD_GET_CAPS;

        uint cbSizeOf = (uint)System.Runtime.InteropServices.Marshal.SizeOf(supported);

        status = uEye.Interface.Exposure.Func(m_CameraHandle, u32Command, pSupported, cbSizeOf);

        // Only the fine increment bit of the returned capability word is tested; other bits are
        // ignored.
        if (System.Convert.ToBoolean(supported & (uint)uEye.Interface.Exposure.Caps.IS_EXPOSURE_CAP_FINE_INCREMENT))
        {
            bSupported = true;
        }

        // The flag stays false when the call fails, so callers should check the status before
        // trusting it.
        return (Defines.Status)status;
    }

    /// <summary>
    /// If the device support the finetuning of the exposure.
    /// </summary>
    public bool Supported
    {
      get
      {
        bool bRet;
        // The status is discarded here, so a failed query reads as unsupported.
        GetSupported( out bRet );
        return bRet;
      }
    }
  }
}
