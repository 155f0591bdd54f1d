using System;
using System.Runtime.InteropServices;
using uEye.Types;
using Interf = uEye.Interface.DeviceFeature;
using ApiTypes = uEye.Interface.Types;
using uEye.Defines;

namespace uEye
{
   /// <summary>
   /// Helper class to handle SourceGain device feature.
   /// This class should not be used directly.
   /// </summary>
   public class DeviceFeatureSensorSourceGain : IBaseSubCamera
   {
      /// <summary>
      /// Constructor for API access.
      /// </summary>
      /// <param name="camParent">Camera instance it belongs to.</param>
      public DeviceFeatureSensorSourceGain(Camera camParent) : base(camParent)
      { }

      /// <summary>
      /// Empty dummy constructor.
      /// </summary>
      internal DeviceFeatureSensorSourceGain()
      { }

      /// <summary>
      /// Set Sensor Source Gain Setting.
      /// </summary>
      /// <param name="gain">Gain Setting.</param>
      /// <returns>Success if successfully set or error if error occurred.</returns>
      unsafe public Defines.Status Set(Int32 gain)
      {
          // The gain parameter's own address is passed, so the driver reads the caller's value as
          // a signed four-byte int.
          return (Defines.Status)Interf.Func(m_CameraHandle, (uint)Interf.Command.IS_DEVICE_FEATURE_CMD_SET_SENSOR_SOURCE_GAIN, 
                                         (void*)&gain, (uint)Marshal.SizeOf(gain));
      }

      /// <summary>
      /// Retrieves current Sensor Source Gain setting.
      /// </summary>
      /// <param name="gain">Receives current Sensor Source Gain setting.</param>
      /// <returns>Any error during operation or success.</returns>
      unsafe public Defines.Status Get(out Int32 gain)
      {
         Int32 iGain = 0;

         // Gain is zero whenever the driver reports an error.
         gain = 0;
         int success = Interf.Func(m_CameraHandle, (uint)Interf.Command.IS_DEVICE_FEATURE_CMD_GET_SENSOR_SOURCE_GAIN, (void*)&iGain, (uint)Marshal.SizeOf(iGain));
         if (success == (uint)Defines.Status.Success)
         {
            gain = iGain;            
         }
         return (Defines.Status)success;
      }

      /// <summary>
      /// Retrieves default Sensor Source Gain setting.
      /// </summary>
      /// <param name="gain">Receives default Sensor Source Gain setting.</param>
      /// <returns>Any error during operation or success.</returns>
      unsafe public Defines.Status GetDefault(out Int32 gain)
      {
         Int32 iGain = 0;

         gain = 0;
         int success = Interf.Func(m_CameraHandle, (uint)Interf.Command.IS_DEVICE_FEATURE_CMD_GET_SENSOR_SOURCE_GAIN_DEFAULT, 
                                   (void*)&iGain, (uint)Marshal.SizeOf(iGain));
         if (success == (uint)Defines.Status.Success)
         {
            gain = iGain;            
         }
         return (Defines.Status)success;
      }

      /// <summary>
      /// Determines allowed set for Sensor Source Gain setting supported by device.
      /// </summary>
      /// <param name="range">Receives range of allowed set for Sensor Source Gain setting.</param>
      /// <returns>Any error during operation or success.</returns>
      unsafe public Defines.Status GetRange(out Range<Int32> range)
      {
         Defines.Status status = Defines.Status.Success;

         range = null;

         ApiTypes.IS_RANGE_S32 rangeStruct;
         status = (Defines.Status)Interf.Func(m_CameraHandle, (uint)Interf.Command.IS_DEVICE_FEATURE_CMD_GET_SENSOR_SOURCE_GAIN_RANGE, 
                                          (void*)&rangeStruct, (uint)Marshal.SizeOf(rangeStruct));
         
         // The range is built from the struct even when the call fails, so on error its fields are
         // not meaningful; check the status first.
         range = new Range<Int32>();
         range.Minimum = rangeStruct.s32Min;
         range.Maximum = rangeStruct.s32Max;
         range.Increment = rangeStruct.s32Inc;
         
         return status;
      }
      
      public Defines.Status GetRange(out Int32 min, out Int32 max, out Int32 inc)
      {
         // All three outputs stay zero unless the range query succeeds.
         min = max = inc = 0;

         Range<Int32> range;
         Defines.Status status = GetRange(out range);
         if (status == Defines.Status.Success)
         {
            min = range.Minimum;
            max = range.Maximum;
            inc = range.Increment;
         }
         return status;
      }

      /// <summary>
      /// Determines whether or not Sensor Source Gain setting is supported by device.
      /// </summary>
      /// <param name="supported">Receives whether or not Sensor Source Gain setting is supported by device.</param>
      /// <returns>Any error during operation or success.</returns>
      unsafe public Defines.Status GetSupported(out bool supported)
      {
         Defines.Status status = Defines.Status.Success;
         supported = false;

         uint uFeatureCaps;
         status = (Defines.Status)Interf.Func(m_CameraHandle, (uint)Interf.Command.IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES, (void*)&uFeatureCaps, (uint)Marshal.SizeOf(uFeatureCaps));
         // Support is the sensor source gain bit of the shared feature mask.
         supported = (status == Defines.Status.Success && (uFeatureCaps & (uint)Interf.Caps.IS_DEVICE_FEATURE_CAP_SENSOR_SOURCE_GAIN) == (uint)Interf.Caps.IS_DEVICE_FEATURE_CAP_SENSOR_SOURCE_GAIN);
         return status;
      }

      /// <summary>
      /// Determines whether or not Sensor Source Gain feature is supported by device.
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
