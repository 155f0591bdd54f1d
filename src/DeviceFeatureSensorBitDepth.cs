using System;
using System.Runtime.InteropServices;
using uEye.Types;
using Interf = uEye.Interface.DeviceFeature;
using uEye.Defines;

namespace uEye
{
   /// <summary>
   /// Helper class to handle SensorBitDepth device feature.
   /// This class should not be used directly.
   /// </summary>
   public class DeviceFeatureSensorBitDepth : IBaseSubCamera
   {
      /// <summary>
      /// Constructor for API access.
      /// </summary>
      /// <param name="camParent">Camera instance it belongs to.</param>
      public DeviceFeatureSensorBitDepth(Camera camParent) : base(camParent)
      { }

      /// <summary>
      /// Empty dummy constructor.
      /// </summary>
      internal DeviceFeatureSensorBitDepth()
      { }

      /// <summary>
      /// Set Sensor Bit Depth Setting.
      /// </summary>
      /// <param name="mode">Sensor Bit Depth Setting.</param>
      /// <returns>Success if successfully set or error if error occurred.</returns>
      unsafe public Defines.Status Set(SensorBitDepth mode)
      {
          // The enum is sent as its raw four-byte value, so a combined bitmask value is passed
          // through unchanged.
          uint uiMode = (uint)mode;
          return (Defines.Status)Interf.Func(m_CameraHandle, (uint)Interf.Command.IS_DEVICE_FEATURE_CMD_SET_SENSOR_BIT_DEPTH, 
                                         (void*)&uiMode, (uint)Marshal.SizeOf(uiMode));
      }

      /// <summary>
      /// Retrieves current Sensor Bit Depth setting.
      /// </summary>
      /// <param name="mode">Receives current Sensor Bit Depth setting.</param>
      /// <returns>Any error during operation or success.</returns>
      unsafe public Defines.Status Get(out SensorBitDepth mode)
      {
         // Auto is the fallback reported when the driver call fails.
         mode = SensorBitDepth.Auto;

         uint uiMode = 0;
         int success = Interf.Func(m_CameraHandle, (uint)Interf.Command.IS_DEVICE_FEATURE_CMD_GET_SENSOR_BIT_DEPTH, 
                                   (void*)&uiMode, (uint)Marshal.SizeOf(uiMode));

         if ((Defines.Status)success == Defines.Status.Success)
         {
            mode = (SensorBitDepth)uiMode;            
         }
         return (Defines.Status)success;
      }

      /// <summary>
      /// Retrieves default Sensor Bit Depth setting.
      /// </summary>
      /// <param name="mode">Receives default Sensor Bit Depth setting.</param>
      /// <returns>Any error during operation or success.</returns>
      unsafe public Defines.Status GetDefault(out SensorBitDepth mode)
      {
         mode = SensorBitDepth.Auto;

         uint uiMode = 0;
         int success = Interf.Func(m_CameraHandle, (uint)Interf.Command.IS_DEVICE_FEATURE_CMD_GET_SENSOR_BIT_DEPTH_DEFAULT, 
                                   (void*)&uiMode, (uint)Marshal.SizeOf(uiMode));

         if (success == (uint)Defines.Status.Success)
         {
            mode = (SensorBitDepth)uiMode;            
         }
         return (Defines.Status)success;
      }

      /// <summary>
      /// Determines all Sensor Bit Depth setting supported by device.
      /// </summary>
      /// <param name="mode">Receives bitmask of supported Sensor Bit Depth setting.</param>
      /// <returns>Any error during operation or success.</returns>
      unsafe public Defines.Status GetSupportedBitDepth(out SensorBitDepth mode)
      {
         mode = SensorBitDepth.Auto;

         // This command returns a bitmask of every supported depth, cast directly into the enum, so
         // the result may combine several flags.
         uint uiModes = 0;
         int success = Interf.Func(m_CameraHandle, (uint)Interf.Command.IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_SENSOR_BIT_DEPTHS, 
                                   (void*)&uiModes, (uint)Marshal.SizeOf(uiModes));

         if (success == (uint)Defines.Status.Success)
         {
            mode = (SensorBitDepth)uiModes;            
         }
         return (Defines.Status)success;
      }

      /// <summary>
      /// Determines whether or not Sensor Bit Depth setting is supported by device.
      /// </summary>
      /// <param name="supported">Receives whether or not Sensor Bit Depth setting is supported by device.</param>
      /// <returns>Any error during operation or success.</returns>
      unsafe public Defines.Status GetSupported(out bool supported)
      {
         Defines.Status status = Defines.Status.Success;
         supported = false;

         uint uFeatureCaps;
         status = (Defines.Status)Interf.Func(m_CameraHandle, (uint)Interf.Command.IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES, 
                                          (void*)&uFeatureCaps, (uint)Marshal.SizeOf(uFeatureCaps));
         // This only tells whether the bit-depth feature exists; GetSupportedBitDepth lists the
         // individual depths.
         supported = (status == Defines.Status.Success && 
                     (uFeatureCaps & (uint)Interf.Caps.IS_DEVICE_FEATURE_CAP_SENSOR_BIT_DEPTH) == (uint)Interf.Caps.IS_DEVICE_FEATURE_CAP_SENSOR_BIT_DEPTH);
         return status;
      }

      /// <summary>
      /// Determines whether or not Sensor Bit Depth feature is supported by device.
      /// </summary>
      public bool Supported
      {
         get 
         { 
            bool supported; 
            GetSupported(out supported); 
            return supported; 
         }
      }
   }
}
