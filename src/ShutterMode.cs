/*
 * Reads and writes the camera's shutter mode and reports which modes it supports, using one of two
 * backends chosen on each call. For UI148x sensors, found through the parent camera's sensor info,
 * the mode is mapped onto the enable flag of a newly built GlobalShutter object. Other sensors use
 * the device feature command with a single uint parameter. The obsolete Set and Get uint overloads
 * cast and delegate to the enum versions, while the obsolete uint GetSupported does the real query
 * and the enum GetSupported and IsSupported build on it.
 */
using System;
using System.Runtime.InteropServices;
using uEye.Defines;
using uEye.Interface;
using uEye.Types;

namespace uEye
{
  /// <summary>
  /// This class encapsulates the shutter mode functions.
  /// </summary>
  public class ShutterMode : IBaseSubCamera
  {
    /// <summary>
    /// Construct the shutter mode.
    /// </summary>
    public ShutterMode( Camera camParent )
      : base( camParent )
    {
    }

    internal ShutterMode()
      : base()
    {
    }

    /// <summary>
    /// The raw value is cast to Shuttermode without checking that it is a defined member, so any
    /// bit pattern reaches the enum overload.
    /// </summary>
    [Obsolete]
    public Defines.Status Set(uint u32Mode)
    {
      return Set((Defines.Shuttermode)u32Mode);
    }

    /// <summary>
    /// With this function the shutter  mode will be setted.
    /// </summary>
    /// <param name="mode"> shutter function.</param>
    /// <returns>Status</returns>
    public unsafe Defines.Status Set(Defines.Shuttermode mode)
    {
      Defines.Status statRet = Defines.Status.Success;

      // On the UI148x path only Global is distinguished: Global enables the global shutter and
      // every other mode value disables it.
      if (this.Is148x())
      {
        if (this.m_CamParent != null)
        {
          GlobalShutter globalShutter = new GlobalShutter(this.m_CamParent);
          statRet = globalShutter.SetEnable(mode == Defines.Shuttermode.Global);
        }
        else
        {
          // A GlobalShutter needs the parent camera, so a sub object built without one cannot
          // change the mode on this path.
          statRet = Defines.Status.NoSuccess;
        }
      }
      else
      {
        // The enum is copied into a local uint so that its address can be passed to the driver,
        // with a size of four bytes.
        UInt32 mode_t = (uint)mode;
        statRet = (Defines.Status)ApiWrapper.DeviceFeature(m_CameraHandle, (uint)ApiWrapper.Command.IS_DEVICE_FEATURE_CMD_SET_SHUTTER_MODE, &mode_t, (uint)Marshal.SizeOf(mode_t));
      }

      return statRet;
    }

    [Obsolete]
    public Defines.Status Get(out uint u32Mode)
    {
      Defines.Status statRet = Defines.Status.Success;
      u32Mode = 0;

      Defines.Shuttermode mode;

      // The uint result is taken from the enum overload only on success; otherwise it stays 0.
      statRet = Get(out mode);

      if( statRet == Defines.Status.Success )
      {
        u32Mode = (uint)mode;
      }

      return statRet;
    }

    /// <summary>
    /// With this function you can request the current shutter mode.
    /// </summary>
    /// <param name="mode">Current shutter mode enumeration reference</param>
    /// <returns>Status</returns>
    public unsafe Defines.Status Get(out Defines.Shuttermode mode)
    {
      Defines.Status statRet = Defines.Status.Success;
      uint param = 0;
      // Disable is what the caller gets whenever the UI148x path fails or has no parent camera.
      mode = Defines.Shuttermode.Disable;

      if( Is148x() )
      {
        if( m_CamParent != null )
        {
          GlobalShutter globalShutter = new GlobalShutter( m_CamParent );
          bool bMode = false;
          statRet = globalShutter.GetEnable( out bMode );

          if( statRet == Defines.Status.Success )
          {
            mode = bMode ? Defines.Shuttermode.Global : Defines.Shuttermode.Disable;
          }
        }
        else
        {
          statRet = Defines.Status.NoSuccess;
        }
      }
      else
      {
        statRet = (Defines.Status)ApiWrapper.DeviceFeature(m_CameraHandle, (uint)ApiWrapper.Command.IS_DEVICE_FEATURE_CMD_GET_SHUTTER_MODE, &param, (uint)Marshal.SizeOf(param));
        // The mode is taken from param whatever the returned status, so callers must check the
        // status before trusting it.
        mode = (Defines.Shuttermode)param;
      }
      return statRet;
    }

    [Obsolete]
    public unsafe Defines.Status GetSupported(out uint u32Supported)
    {
      Defines.Status statRet = Defines.Status.Success;
      uint param = 0;
      u32Supported = 0;

      if( Is148x() )
      {
        if( m_CamParent != null )
        {
          GlobalShutter globalShutter = new GlobalShutter( m_CamParent );
          bool bSupported = false;
          statRet = globalShutter.GetSupported( out bSupported );

          if( statRet == Defines.Status.Success )
          {
            // On UI148x only the Global flag can be reported, so the result is either Global's
            // bits or 0.
            u32Supported |= (uint)( bSupported ? Defines.Shuttermode.Global : 0 );
          }
        }
        else
        {
          statRet = Defines.Status.NoSuccess;
        }
      }
      else
      {
        statRet = (Defines.Status)ApiWrapper.DeviceFeature(m_CameraHandle, (uint)ApiWrapper.Command.IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES, &param, (uint)Marshal.SizeOf(param));

        if (statRet == Defines.Status.Success)
        {
          // The linescan fast, linescan number and prefer XS HS bits are cleared, and all other
          // bits pass through. For example, a driver value of 0x17 becomes 0x03 after bits 0x14
          // are removed.
          param &= ~(uint)(ApiWrapper.Caps.IS_DEVICE_FEATURE_CAP_LINESCAN_MODE_FAST | ApiWrapper.Caps.IS_DEVICE_FEATURE_CAP_LINESCAN_NUMBER | 
            ApiWrapper.Caps.IS_DEVICE_FEATURE_CAP_PREFER_XS_HS_MODE);
          u32Supported = param;
        }
      }
      return statRet;
    }

    public Defines.Status GetSupported( out Defines.Shuttermode mode )
    {
      Defines.Status statRet = Defines.Status.Success;
      uint param = 0;
      mode = Defines.Shuttermode.Disable;

      statRet = GetSupported( out param );

      if( statRet == Defines.Status.Success )
      {
        // The cast can yield a combination of several mode flags rather than a single member.
        mode = (Defines.Shuttermode)param;
      }

      return statRet;
    }

    public bool IsSupported( Defines.Shuttermode mode )
    {
      Defines.Status statRet = Defines.Status.Success;
      bool bRet = false;

      Defines.Shuttermode supportedModes = Defines.Shuttermode.Disable;

      statRet = GetSupported( out supportedModes );

      if( statRet == Defines.Status.Success )
      {
        // This is a mask test, true only when every bit of mode is present. For example, supported
        // 0x03 and mode 0x02 give (0x03 & 0x02) == 0x02, which is true. A failed query always
        // gives false.
        bRet = ( supportedModes & mode ) == mode;
      }

      return bRet;
    }

    

    /// <summary>
    /// The sensor info is read again on every call. Without a parent camera this returns false, so
    /// the device feature command is used.
    /// </summary>
    private bool Is148x()
    {
      if( m_CamParent != null )
      {
        SensorInfo sensorInfo;
        m_CamParent.Information.GetSensorInfo( out sensorInfo );

        // The UI148x sensors select the global shutter path; any other sensor uses the device
        // feature command.
        if( Defines.Sensor.UI148X_C == sensorInfo.SensorID || Defines.Sensor.UI148X_M == sensorInfo.SensorID )
        {
          return true;
        }
      }

      return false;
    }

    private class ApiWrapper
    {
    #region Declarations

      /// <summary>
      /// These values are passed as u32Command to is_DeviceFeature; this class sends only 1, 6 and
      /// 7.
      /// </summary>
      public enum Command
      {
          IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES = 1,
          IS_DEVICE_FEATURE_CMD_SET_LINESCAN_MODE = 2,
          IS_DEVICE_FEATURE_CMD_GET_LINESCAN_MODE = 3,
          IS_DEVICE_FEATURE_CMD_SET_LINESCAN_NUMBER = 4,
          IS_DEVICE_FEATURE_CMD_GET_LINESCAN_NUMBER = 5,
          IS_DEVICE_FEATURE_CMD_SET_SHUTTER_MODE = 6,
          IS_DEVICE_FEATURE_CMD_GET_SHUTTER_MODE = 7,
          IS_DEVICE_FEATURE_CMD_SET_PREFER_XS_HS_MODE = 8,
          IS_DEVICE_FEATURE_CMD_GET_PREFER_XS_HS_MODE = 9,
          IS_DEVICE_FEATURE_CMD_GET_DEFAULT_PREFER_XS_HS_MODE = 10,
          IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_DEFAULT = 11,
          IS_DEVICE_FEATURE_CMD_GET_LOG_MODE = 12,
          IS_DEVICE_FEATURE_CMD_SET_LOG_MODE = 13,
          IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_VALUE_DEFAULT = 14,
          IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_VALUE_RANGE = 15,
          IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_VALUE = 16,
          IS_DEVICE_FEATURE_CMD_SET_LOG_MODE_MANUAL_VALUE = 17,
          IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_GAIN_DEFAULT = 18,
          IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_GAIN_RANGE = 19,
          IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_GAIN = 20,
          IS_DEVICE_FEATURE_CMD_SET_LOG_MODE_MANUAL_GAIN = 21
      }

      /// <summary>
      /// These are bit flags in the supported features word returned by command 1.
      /// </summary>
      public enum Caps
      {
          IS_DEVICE_FEATURE_CAP_SHUTTER_MODE_ROLLING = 0x00000001,
          IS_DEVICE_FEATURE_CAP_SHUTTER_MODE_GLOBAL = 0x00000002,
          IS_DEVICE_FEATURE_CAP_LINESCAN_MODE_FAST = 0x00000004,
          IS_DEVICE_FEATURE_CAP_LINESCAN_NUMBER = 0x00000008,
          IS_DEVICE_FEATURE_CAP_PREFER_XS_HS_MODE = 0x00000010,
          IS_DEVICE_FEATURE_CAP_LOG_MODE = 0x00000020,
          IS_DEVICE_FEATURE_CAP_SHUTTER_MODE_ROLLING_GLOBAL_START = 0x00000040,
          IS_DEVICE_FEATURE_CAP_SHUTTER_MODE_GLOBAL_ALTERNATIVE_TIMING = 0x00000080
      }

      public class Types
      {
      
      }

    #endregion

    #region Api imports

      [DllImport("ueye_api_64.dll", EntryPoint = "is_DeviceFeature")]
      static extern unsafe int DeviceFeature_64(int s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);

      [DllImport("ueye_api.dll", EntryPoint = "is_DeviceFeature", CallingConvention = CallingConvention.Cdecl)]
      static extern unsafe int DeviceFeature_32(int s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam);
    
    #endregion

      /// <summary>
      /// An IntPtr.Size of 8 means a 64 bit process and selects the ueye_api_64.dll import;
      /// otherwise the 32 bit cdecl import is used. Both bind the same entry point.
      /// </summary>
      public static unsafe int DeviceFeature(int s32CamHandle, UInt32 u32Command, void* pParam, UInt32 u32SizeOfParam)
      {
        if (IntPtr.Size == 8)
        {
          return DeviceFeature_64( s32CamHandle, u32Command, pParam, u32SizeOfParam );
        }
        else
        {
          return DeviceFeature_32( s32CamHandle, u32Command, pParam, u32SizeOfParam );
        }
      }
    }
  }
}
