using System;
using System.Runtime.InteropServices;
using uEye.Defines;

namespace uEye
{
  /// <summary>
  /// This class encapsulates the camera Factor methods.
  /// </summary>
  public class Factor : IBaseSubCamera
  {
    /// <summary>
    /// Construct the Factor class.
    /// </summary>
    public Factor(Camera camParent)
      : base(camParent)
    {
    }

    internal Factor()
      : base()
    {
    }

    /// <summary>
    /// With this function you can change the master gain factor of the camera.
    /// </summary>
    /// <param name="s32Factor">Master gain factor. Value between 1 and max./gain-factor.</param>
    /// <returns>Status</returns>
    public Defines.Status SetMaster(Int32 s32Factor)
    {
      Int32 statRet = 0;
      // Setters pass the factor through unchanged; range checks are left to the driver, which
      // returns the factor it applied, or -1 (NoSuccess) when it refuses it.
      statRet = ApiWrapper.HardwareGainFactor(m_CameraHandle, (Int32)ApiWrapper.Command.IS_SET_MASTER_GAIN_FACTOR, s32Factor);
      return statRet == -1 ? Defines.Status.NoSuccess : Defines.Status.Success;
    }

    /// <summary>
    /// With this function you can change the red gain factor of the camera.
    /// </summary>
    /// <param name="s32Factor">Red gain factor. Value between 1 and max./gain-factor</param>
    /// <returns>Status</returns>
    public Defines.Status SetRed(Int32 s32Factor)
    {
      Int32 statRet = 0;
      statRet = ApiWrapper.HardwareGainFactor(m_CameraHandle, (Int32)ApiWrapper.Command.IS_SET_RED_GAIN_FACTOR, s32Factor);
      return statRet == -1 ? Defines.Status.NoSuccess : Defines.Status.Success;
    }

    /// <summary>
    /// With this function you can change the green  gain factor of the camera.
    /// </summary>
    /// <param name="s32Factor">green gain factor. Value between 1 and max./gain-factor</param>
    /// <returns>Status</returns>
    public Defines.Status SetGreen(Int32 s32Factor)
    {
      Int32 statRet = 0;
      statRet = ApiWrapper.HardwareGainFactor(m_CameraHandle, (Int32)ApiWrapper.Command.IS_SET_GREEN_GAIN_FACTOR, s32Factor);
      return statRet == -1 ? Defines.Status.NoSuccess : Defines.Status.Success;
    }

    /// <summary>
    /// With this function you can change the blue gain factor of the camera.
    /// </summary>
    /// <param name="s32Factor">blue gain factor. Value between 1 and max./gain-factor</param>
    /// <returns>Status</returns>
    public Defines.Status SetBlue(Int32 s32Factor)
    {
      Int32 statRet = 0;
      statRet = ApiWrapper.HardwareGainFactor(m_CameraHandle, (Int32)ApiWrapper.Command.IS_SET_BLUE_GAIN_FACTOR, s32Factor);
      return statRet == -1 ? Defines.Status.NoSuccess : Defines.Status.Success;
    }

    /// <summary>
    /// With this function you can retrieve the current master gain factor of the camera.
    /// </summary>
    /// <param name="s32Factor">Master gain factor.</param>
    /// <returns>Status</returns>
    public Defines.Status GetMaster(out Int32 s32Factor)
    {
      Int32 statRet = 0;
      s32Factor = 0;
      // For get commands the native return value is the factor itself, so the factor is read from
      // it and the passed value is ignored.
      s32Factor = ApiWrapper.HardwareGainFactor(m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_MASTER_GAIN_FACTOR, s32Factor);
      // Always reports Success, because the native return holds the factor and no error code is
      // left to inspect.
      return (Defines.Status)statRet;
    }

    /// <summary>
    /// With this function you can retrieve the current red gain factor of the camera.
    /// </summary>
    /// <param name="s32Factor">Red gain factor.</param>
    /// <returns>Status</returns>
    public Defines.Status GetRed(out Int32 s32Factor)
    {
      Int32 statRet = 0;
      s32Factor = 0;
      // Same as the master getter: the return value is the factor and the status is always
      // Success.
      s32Factor = ApiWrapper.HardwareGainFactor(m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_RED_GAIN_FACTOR, s32Factor);
      return (Defines.Status)statRet;
    }

    /// <summary>
    /// With this function you can retrieve the current green gain factor of the camera.
    /// </summary>
    /// <param name="s32Factor">Green gain factor.</param>
    /// <returns>Status</returns>
    public Defines.Status GetGreen(out Int32 s32Factor)
    {
      Int32 statRet = 0;
      s32Factor = 0;
      s32Factor = ApiWrapper.HardwareGainFactor(m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_GREEN_GAIN_FACTOR, s32Factor);
      return (Defines.Status)statRet;
    }

    /// <summary>
    /// With this function you can retrieve the current blue gain factor of the camera.
    /// </summary>
    /// <param name="s32Factor">Blue gain factor.</param>
    /// <returns>Status</returns>
    public Defines.Status GetBlue(out Int32 s32Factor)
    {
      Int32 statRet = 0;
      s32Factor = 0;
      s32Factor = ApiWrapper.HardwareGainFactor(m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_BLUE_GAIN_FACTOR, s32Factor);
      return (Defines.Status)statRet;
    }

    /// <summary>
    /// With this function you can retrieve the default master gain factor of the camera.
    /// </summary>
    /// <param name="s32Factor">Default master gain factor.</param>
    /// <returns>Status</returns>
    public Defines.Status GetDefaultMaster(out Int32 s32Factor)
    {
      Int32 statRet = 0;
      s32Factor = 0;
      // Default factors come through the same call with a default command; again the status is
      // always Success.
      s32Factor = ApiWrapper.HardwareGainFactor(m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_DEFAULT_MASTER_GAIN_FACTOR, s32Factor);
      return (Defines.Status)statRet;    
    }

    /// <summary>
    /// With this function you can retrieve the default red gain factor of the camera.
    /// </summary>
    /// <param name="s32Factor">Default red gain factor.</param>
    /// <returns>Status</returns>
    public Defines.Status GetDefaultRed(out Int32 s32Factor)
    {
      Int32 statRet = 0;
      s32Factor = 0;
      s32Factor = ApiWrapper.HardwareGainFactor(m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_DEFAULT_RED_GAIN_FACTOR, s32Factor);
      return (Defines.Status)statRet;      
    }

    /// <summary>
    /// With this function you can retrieve the default green gain factor of the camera.
    /// </summary>
    /// <param name="s32Factor">Default green gain factor.</param>
    /// <returns>Status</returns>
    public Defines.Status GetDefaultGreen(out Int32 s32Factor)
    {
      Int32 statRet = 0;
      s32Factor = 0;
      s32Factor = ApiWrapper.HardwareGainFactor(m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_DEFAULT_GREEN_GAIN_FACTOR, s32Factor);
      return (Defines.Status)statRet; 
    }

    /// <summary>
    /// With this function you can retrieve the default blue gain factor of the camera.
    /// </summary>
    /// <param name="s32Factor">Default blue gain factor.</param>
    /// <returns>Status</returns>
    public Defines.Status GetDefaultBlue(out Int32 s32Factor)
    {
      Int32 statRet = 0;
      s32Factor = 0;
      s32Factor = ApiWrapper.HardwareGainFactor(m_CameraHandle, (Int32)ApiWrapper.Command.IS_GET_DEFAULT_BLUE_GAIN_FACTOR, s32Factor);
      return (Defines.Status)statRet; 
    }

    private class ApiWrapper
    {
      #region Declarations

      public enum Command
      {
        IS_GET_MASTER_GAIN_FACTOR = 0x8000,
        IS_GET_RED_GAIN_FACTOR = 0x8001,
        IS_GET_GREEN_GAIN_FACTOR = 0x8002,
        IS_GET_BLUE_GAIN_FACTOR = 0x8003,
        IS_SET_MASTER_GAIN_FACTOR = 0x8004,
        IS_SET_RED_GAIN_FACTOR = 0x8005,
        IS_SET_GREEN_GAIN_FACTOR = 0x8006,
        IS_SET_BLUE_GAIN_FACTOR = 0x8007,
        IS_GET_DEFAULT_MASTER_GAIN_FACTOR = 0x8008,
        IS_GET_DEFAULT_RED_GAIN_FACTOR = 0x8009,
        IS_GET_DEFAULT_GREEN_GAIN_FACTOR = 0x800A,
        IS_GET_DEFAULT_BLUE_GAIN_FACTOR = 0x800B,
        IS_INQUIRE_MASTER_GAIN_FACTOR = 0x800C,
        IS_INQUIRE_RED_GAIN_FACTOR = 0x800D,
        IS_INQUIRE_GREEN_GAIN_FACTOR = 0x800E,
        IS_INQUIRE_BLUE_GAIN_FACTOR = 0x800F
      }

      public class Types
      {

      }

      #endregion

      #region Api imports

      [DllImport("ueye_api_64.dll", EntryPoint = "is_SetHWGainFactor")]
      static extern Int32 HardwareGainFactor_64(Int32 s32Cam, Int32 s32Mode, Int32 s32Factor);

      [DllImport("ueye_api.dll", EntryPoint = "is_SetHWGainFactor", CallingConvention = CallingConvention.Cdecl)]
      static extern Int32 HardwareGainFactor_32(Int32 s32Cam, Int32 s32Mode, Int32 s32Factor);

      #endregion

      public static Int32 HardwareGainFactor(Int32 s32Cam, Int32 s32Mode, Int32 s32Factor)
      {
        Int32 statRet = 0;

        // Pointer size picks the 64-bit or 32-bit driver library, both exporting the same entry
        // point.
        if (IntPtr.Size == 8)
        {
          statRet = HardwareGainFactor_64( s32Cam, s32Mode, s32Factor );
        }
        else
        {
          statRet = HardwareGainFactor_32( s32Cam, s32Mode, s32Factor );
        }

        return statRet;
      }
    }
  }
}
