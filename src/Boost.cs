using System;
using System.Runtime.InteropServices;
using uEye.Defines;

namespace uEye
{
  /// <summary>
  /// Wraps the driver's gain boost call, which uses one native function for setting, reading and
  /// querying support.
  /// </summary>
  public class Boost : IBaseSubCamera
  {
    public Boost( Camera camParent )
      : base(camParent)
    {
    }

    internal Boost()
      : base()
    {
    }

    #region Methods

    /// <summary>
    /// Enable/Disable the gain boost
    /// </summary>
    /// <param name="bEnable">Enable or diesable the gain boost</param>
    /// <returns>Status returning the status of the call for setting the gain boost</returns>
    public Defines.Status SetEnable(bool bEnable)
    {
      Int32 statRet = 0;
      Int32 nEnable = bEnable ? (Int32)ApiWrapper.Command.IS_SET_GAINBOOST_ON : (Int32)ApiWrapper.Command.IS_SET_GAINBOOST_OFF;

      statRet = ApiWrapper.GainBoost( m_CameraHandle, nEnable );

      return (Defines.Status)statRet;
    }

    /// <summary>
    /// Get informations about the gain boost feature if it is enabled or not
    /// </summary>
    /// <param name="bEnable">Include the information about the gain boost. Is true if the feature is enabled else false.</param>
    /// <returns>Return the status of the call for getting the information</returns>
    public Defines.Status GetEnable(out bool bEnable)
    {
      Int32 statRet = 0;
      Int32 s32Mode = 0;

      bEnable = false;

      // The get command returns the mode itself, not a status code; 1 means enabled and anything
      // else reads as disabled.
      s32Mode = ApiWrapper.GainBoost( m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_GAINBOOST );

      if( s32Mode == 1 )
      {
        bEnable = true;
      }

      // Always reports Success, since the native return value is the mode, not an error code.
      return (Defines.Status)statRet;
    }

    /// <summary>
    /// Enable or disable the gain boost function
    /// </summary>
    public bool Enabled
    {
      get
      {
        bool bEnabled;
        GetEnable( out bEnabled );

        return bEnabled;
      }
      set { SetEnable( value ); }
    }

    #endregion

    #region Supported

    /// <summary>
    /// Get information about the support of the gain boost of the hardware
    /// </summary>
    /// <param name="bSupported">Returns true if the device supports the gain boost</param>
    /// <returns>Return the status of the request</returns>
    public Defines.Status GetSupported(out bool bSupported)
    {
      Int32 statRet = 0;
      Int32 s32Supported = 0;

      // Any nonzero result counts as supported; a driver error code would also read as true here.
      s32Supported = ApiWrapper.GainBoost( m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_SUPPORTED_GAINBOOST );

      bSupported = System.Convert.ToBoolean( s32Supported );

      // Always Success; the native return value is consumed as the support flag.
      return (Defines.Status)statRet;
    }

    /// <summary>
    /// Returns the support of the gain boost for the hardware
    /// </summary>
    public bool Supported
    {
      get
      {
        bool bSupported;
        GetSupported( out bSupported );

        return bSupported;
      }
    }

    #endregion

    #region API wrapper

    private class ApiWrapper
    {
      public enum Command
      {
        IS_GET_GAINBOOST = 0x8008,
        IS_SET_GAINBOOST_ON = 0x0001,
        IS_SET_GAINBOOST_OFF = 0x0000,
        IS_GET_SUPPORTED_GAINBOOST = 0x0002
      }

      public class Types
      {
      }

      #region API imports

      [DllImport( "ueye_api_64.dll", EntryPoint = "is_SetGainBoost" )]
      private static extern Int32 GainBoost_64( Int32 s32Cam, Int32 s32Value );

      [DllImport( "ueye_api.dll", EntryPoint = "is_SetGainBoost", CallingConvention = CallingConvention.Cdecl )]
      private static extern Int32 GainBoost_32( Int32 s32Cam, Int32 s32Value );
      #endregion

      #region Wrapper

      public static Int32 GainBoost( Int32 s32Cam, Int32 s32Value )
      {
        Int32 statRet = 0;

        if (IntPtr.Size == 8)
        {
          statRet = GainBoost_64( s32Cam, s32Value);
        }
        else
        {
          statRet = GainBoost_32( s32Cam, s32Value );
        }

        return statRet;
      }

      #endregion
    }

    #endregion
  }

}
