/*
 * Reads and writes a camera's shutter mode and reports which shutter modes the device supports.
 * For sensors matched by Is148x or Is158x, Set, Get and GetSupported go through a GlobalShutter
 * helper built on the parent camera, and its enable flag maps to RollingGlobalStart (true) or
 * Rolling (false). For every other sensor they call is_DeviceFeature through the nested
 * ApiWrapper, passing a four-byte value. IsSupported sits on top of GetSupported. The sensor check
 * queries sensor info again on every call, and it does so twice when the first family does not
 * match.
 */
using System;
using System.Runtime.InteropServices;
using Interface = uEye.Interface;
using Interf = uEye.Interface.DeviceFeature;
using uEye.Types;
using uEye.Defines;

namespace uEye
{
   /// <summary>
   /// Helper class to handle Shutter device feature.
   /// This class should not be used directly.
   /// </summary>
   public class DeviceFeatureShutter : IBaseSubCamera
   {
      /// <summary>
      /// Constructor for API access.
      /// </summary>
      /// <param name="camParent">Camera instance it belongs to.</param>
      public DeviceFeatureShutter(Camera camParent) : base(camParent)
      { }

      /// <summary>
      /// Empty dummy constructor.
      /// </summary>
      internal DeviceFeatureShutter()
      { }

      /// <summary>
      /// Private binding to is_DeviceFeature with its own Command and Caps enums, used by this
      /// class instead of Interface.DeviceFeature.
      /// </summary>
      class ApiWrapper
      {
         /// <summary>
         /// Both imports bind the same entry point in two differently named native libraries;
         /// DeviceFeature chooses one at run time.
         /// </summary>
         [DllImport("ueye_api_64", EntryPoint = "is_DeviceFeature", CallingConvention=CallingConvention.Cdecl)]
         unsafe static extern int DeviceFeature_64(Int32 s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);
         [DllImport("ueye_api", EntryPoint = "is_DeviceFeature", CallingConvention = CallingConvention.Cdecl)]
         unsafe static extern int DeviceFeature_32(Int32 s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam);

         unsafe static public int DeviceFeature(Int32 s32CamHandle, uint u32Command, void* pParam, uint u32SizeOfParam)
         {
            unsafe
            {
               // An 8-byte pointer means a 64-bit process, so the 64-bit library is called; any
               // other size falls back to the 32-bit one.
               if (IntPtr.Size == 8)
               {
                  return DeviceFeature_64(s32CamHandle, u32Command, pParam, u32SizeOfParam);
               }
               else
               {
                  return DeviceFeature_32(s32CamHandle, u32Command, pParam, u32SizeOfParam);
               }
            }
         }

         public class Types
         { }

         /// <summary>
         /// Values start at 1 and count up in declaration order, so SET_SHUTTER_MODE is 6 and
         /// GET_SHUTTER_MODE is 7. Inserting or reordering a member shifts every later number the
         /// driver receives.
         /// </summary>
         public enum Command
         {
            IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES = 1,
            IS_DEVICE_FEATURE_CMD_SET_LINESCAN_MODE,
            IS_DEVICE_FEATURE_CMD_GET_LINESCAN_MODE,
            IS_DEVICE_FEATURE_CMD_SET_LINESCAN_NUMBER,
            IS_DEVICE_FEATURE_CMD_GET_LINESCAN_NUMBER,
            IS_DEVICE_FEATURE_CMD_SET_SHUTTER_MODE,
            IS_DEVICE_FEATURE_CMD_GET_SHUTTER_MODE,
            IS_DEVICE_FEATURE_CMD_SET_PREFER_XS_HS_MODE,
            IS_DEVICE_FEATURE_CMD_GET_PREFER_XS_HS_MODE,
            IS_DEVICE_FEATURE_CMD_GET_DEFAULT_PREFER_XS_HS_MODE,
            IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_DEFAULT,
            IS_DEVICE_FEATURE_CMD_GET_LOG_MODE,
            IS_DEVICE_FEATURE_CMD_SET_LOG_MODE,
            IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_VALUE_DEFAULT,
            IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_VALUE_RANGE,
            IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_VALUE,
            IS_DEVICE_FEATURE_CMD_SET_LOG_MODE_MANUAL_VALUE,
            IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_GAIN_DEFAULT,
            IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_GAIN_RANGE,
            IS_DEVICE_FEATURE_CMD_GET_LOG_MODE_MANUAL_GAIN,
            IS_DEVICE_FEATURE_CMD_SET_LOG_MODE_MANUAL_GAIN
         }

         /// <summary>
         /// Single-bit flags inside the supported-features word; GetSupported keeps only the four
         /// shutter bits.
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
            IS_DEVICE_FEATURE_CAP_SHUTTER_MODE_GLOBAL_ALTERNATIVE_TIMING = 0x00000080,
         }
      }


      /// <summary>
      /// The shutter mode to set.
      /// </summary>
      /// <param name="mode">Shuttermode setting.</param>
      unsafe public Defines.Status Set(Shuttermode mode)
      {
          Defines.Status status = Defines.Status.Success;
          // On these sensors only Rolling and RollingGlobalStart can be set, and they become the
          // global shutter enable false and true.
          if (Is148x() || Is158x())
          {
              // A GlobalShutter helper needs the parent camera, so without one the call returns
              // NoSuccess and changes nothing.
              if (m_CamParent != null)
              {
                  if (mode == Shuttermode.RollingGlobalStart || mode == Shuttermode.Rolling)
                  {
                      GlobalShutter camGlobalShutter = new GlobalShutter(m_CamParent);
                      bool enabled = (mode == Shuttermode.RollingGlobalStart) ? true : false;
                      status = camGlobalShutter.SetEnable(enabled);
                  }
                  else
                  {
                      // Any other mode, such as plain Global, is refused on these sensors.
                      status = Defines.Status.InvalidParameter;
                  }
              }
              else
              {
                  status = Defines.Status.NoSuccess;
              }
          }
          else
          {
              // For other sensors the enum value is sent to the driver unchanged as an unsigned
              // four-byte value.
              uint uiMode = (uint)mode;

              status = (Defines.Status)ApiWrapper.DeviceFeature(m_CameraHandle, (uint)ApiWrapper.Command.IS_DEVICE_FEATURE_CMD_SET_SHUTTER_MODE, (void*)&uiMode, (uint)Marshal.SizeOf(uiMode));
          }
          return status;
      }

      /// <summary>
      /// Returns the current shutter mode.
      /// </summary>
      /// <param name="mode">Receives current Shuttermode setting.</param>
      /// <returns>Any error during operation or success.</returns>
      unsafe public Defines.Status Get(out Shuttermode mode)
      {
          Defines.Status ret = Defines.Status.Success;

          uint uiMode = 0;
          mode = (Shuttermode)0;

          // Here the mode is derived from the global shutter state rather than read from the
          // device-feature command.
          if (Is148x() || Is158x())
          {
              if (m_CamParent != null)
              {
                  GlobalShutter camGlobalShutter = new GlobalShutter(m_CamParent);
                  bool enabled = false;
                  ret = camGlobalShutter.GetEnable(out enabled);
                  if (ret == Defines.Status.Success)
                  {
                      // Enabled maps to RollingGlobalStart and disabled maps to Rolling, the
                      // reverse of the mapping Set uses.
                      mode = (enabled == true) ? Shuttermode.RollingGlobalStart : Shuttermode.Rolling;
                  }
              }
              else
              {
                  ret = Defines.Status.NoSuccess;
              }
          }
          else
          {

              ret = (Defines.Status)ApiWrapper.DeviceFeature(m_CameraHandle, (uint)ApiWrapper.Command.IS_DEVICE_FEATURE_CMD_GET_SHUTTER_MODE, (void*)&uiMode, (uint)Marshal.SizeOf(uiMode));

              // In this branch the mode is taken from the buffer whatever status comes back; the
              // buffer starts at 0.
              mode = (Shuttermode)uiMode;
          }

         return ret;
      }

      /// <summary>
      /// Determines all shutter modes supported by device.
      /// </summary>
      /// <param name="mode">Receives bitmask of all supported Shuttermodes.</param>
      /// <returns>Any error during operation or success.</returns>
      unsafe public Defines.Status GetSupported(out Shuttermode mode)
      {
         Defines.Status ret = Defines.Status.Success;

         uint uiCaps = 0;
         mode = (Shuttermode)0;

         if (Is148x() || Is158x())
         {
             if (m_CamParent != null)
             {
                 GlobalShutter camGlobalShutter = new GlobalShutter(m_CamParent);
                 bool supported = false;
                 ret = camGlobalShutter.GetSupported(out supported);
                 if (ret == Defines.Status.Success)
                 {
                     // Rolling is always reported on these sensors, and RollingGlobalStart is
                     // added only when GlobalShutter reports support.
                     mode = Shuttermode.Rolling;
                     if (supported)
                     {
                         mode |= (Shuttermode.RollingGlobalStart);
                     }
                 }
             }
             else
             {
                 ret = Defines.Status.NoSuccess;
             }
         }
         else
         {
             // The same feature query other helpers use; the shutter capabilities are bits inside
             // this shared word.
             ret = (Defines.Status)ApiWrapper.DeviceFeature(m_CameraHandle, (uint)ApiWrapper.Command.IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES, (void*)&uiCaps, (uint)Marshal.SizeOf(uiCaps));

             if (ret == Defines.Status.Success)
             {
                 // Keeps only the four shutter bits 0x01, 0x02, 0x40 and 0x80. For example, a word
                 // of 0x23 (rolling, global, log mode) becomes 0x03.
                 mode = (Shuttermode)(uiCaps & ((uint)(ApiWrapper.Caps.IS_DEVICE_FEATURE_CAP_SHUTTER_MODE_GLOBAL |
                                                             ApiWrapper.Caps.IS_DEVICE_FEATURE_CAP_SHUTTER_MODE_ROLLING |
                                                             ApiWrapper.Caps.IS_DEVICE_FEATURE_CAP_SHUTTER_MODE_ROLLING_GLOBAL_START |
                                                             ApiWrapper.Caps.IS_DEVICE_FEATURE_CAP_SHUTTER_MODE_GLOBAL_ALTERNATIVE_TIMING)));
             }

         }
         return ret;
      }

      /// <summary>
      /// Determines whether or not a given ShutterMode is supported by device.
      /// ShutterMode setting is not possible if current setting is not supported.
      /// </summary>
      /// <param name="mode">Shuttermode to check.</param>
      /// <returns>Whether or not a ShutterMode is supported by device.</returns>
      public bool IsSupported(Shuttermode mode)
      {
         bool isSupported = false;

         Shuttermode caps = (Shuttermode)0;
         if (GetSupported(out caps) == Defines.Status.Success)
         {
            // Every bit of the requested mode must be present. With caps 0x03, asking for 0x02
            // gives true and asking for 0x42 gives false. A mode of 0 gives true whenever
            // GetSupported succeeds.
            isSupported = ((caps & mode) == mode);
         }
         
         return isSupported;
      }

      /// <summary>
      /// Asks the parent camera for sensor info on every call and compares the sensor ID against
      /// six 148x IDs; without a parent it returns false.
      /// </summary>
      private Boolean Is148x()
      {
         if (m_CamParent != null)
         {                 
            SensorInfo camSensorInfo;
            m_CamParent.Information.GetSensorInfo(out camSensorInfo);
            if (Defines.Sensor.UI148X_C == camSensorInfo.SensorID ||
                Defines.Sensor.UI148X_M == camSensorInfo.SensorID || 
                Defines.Sensor.UI1483_C == camSensorInfo.SensorID ||
                Defines.Sensor.UI1483_M == camSensorInfo.SensorID ||
                Defines.Sensor.UI1485_C == camSensorInfo.SensorID ||
                Defines.Sensor.UI1485_M == camSensorInfo.SensorID)
            {
               return true;
            }
         }
         return false;
      }
      
      /// <summary>
      /// Same check as Is148x, here against four 158x IDs, including the LE variants.
      /// </summary>
      private Boolean Is158x()
      {
         if (m_CamParent != null)
         {                 
            SensorInfo camSensorInfo;
            m_CamParent.Information.GetSensorInfo(out camSensorInfo);
            if (Defines.Sensor.UI1580_C == camSensorInfo.SensorID || 
                Defines.Sensor.UI1580_M == camSensorInfo.SensorID ||
                Defines.Sensor.UI1580LE_C == camSensorInfo.SensorID ||
                Defines.Sensor.UI1580LE_M == camSensorInfo.SensorID)
            {
               return true;
            }
         }
         return false;
      }
   }
}
