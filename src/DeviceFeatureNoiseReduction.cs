using System;
using System.Runtime.InteropServices;
using Interface = uEye.Interface;
using uEye.Types;
using uEye.Defines;

namespace uEye
{
   /// <summary>
   /// Helper class to handle NoiseReduction device feature.
   /// This class should not be used directly.
   /// </summary>
   public class DeviceFeatureNoiseReduction : IBaseSubCamera
   {
      /// <summary>
      /// Constructor for API access.
      /// </summary>
      /// <param name="camParent">Camera instance it belongs to.</param>
      public DeviceFeatureNoiseReduction(Camera camParent) : base(camParent)
      { }

      /// <summary>
      /// Empty dummy constructor.
      /// </summary>
      internal DeviceFeatureNoiseReduction()
      { }

      /// <summary>
      /// Set Noise Reduction mode.
      /// </summary>
      /// <param name="mode">Noise Reduction mode.</param>
      /// <returns>Success or fail.</returns>
      unsafe public Defines.Status Set(NoiseReductionMode mode)
      {
          // The mode goes to the driver as a four-byte unsigned value.
          uint Mode = (uint)mode;
          return (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_SET_NOISE_REDUCTION_MODE, 
                                                      (void*)&Mode, (uint)Marshal.SizeOf(Mode));
      }

      /// <summary>
      /// Get Noise Reduction mode.
      /// </summary>
      /// <param name="mode">Returns Noise Reduction mode.</param>
      /// <returns>Success or fail.</returns>
      unsafe public Defines.Status Get(out NoiseReductionMode mode)
      {
         // Off is the fallback when the driver call fails.
         mode = NoiseReductionMode.Off;
         uint Mode = 0;
         int success = Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_NOISE_REDUCTION_MODE,  
                                                    (void*)&Mode, (uint)Marshal.SizeOf(Mode));
         if (success == (uint)Defines.Status.Success)
         {
            mode = (NoiseReductionMode)Mode;            
         }
         return (Defines.Status)success;
      }

      /// <summary>
      /// Get default Noise Reduction mode.
      /// </summary>
      /// <param name="mode">Returns default noise reduction mode.</param>
      /// <returns>Success or fail.</returns>
      unsafe public Defines.Status GetDefault(out NoiseReductionMode mode)
      {
         mode = NoiseReductionMode.Off;
         uint Mode = 0;
         int success = Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_NOISE_REDUCTION_MODE_DEFAULT,  
                                                    (void*)&Mode, (uint)Marshal.SizeOf(Mode));

         if (success == (uint)Defines.Status.Success)
         {
            mode = (NoiseReductionMode)Mode;            
         }
         return (Defines.Status)success;
      }

      /// <summary>
      /// Get Supported Noise Reduction modes.
      /// </summary>
      /// <param name="supported">Returns true if supported, false otherwise.</param>
      /// <returns>Success or fail.</returns>
      unsafe public Defines.Status GetSupported(out bool supported)
      {
         Defines.Status success = Defines.Status.Success;
         supported = false;
         uint uFeatureCaps;
         success = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES,  
                                                            (void*)&uFeatureCaps, (uint)Marshal.SizeOf(uFeatureCaps));
         // Support is the noise reduction bit of the shared feature mask, and only when the query
         // itself succeeded.
         supported = (success == Defines.Status.Success && (uFeatureCaps & (uint)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_NOISE_REDUCTION) == (uint)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_NOISE_REDUCTION);

         return success;
      }

      /// <summary>
      /// Check whether or not feature is supported by device.
      /// </summary>
      public bool Supported
      {
         get 
         { 
            bool supported; 
            // The status is ignored, so any driver error reads as not supported.
            GetSupported(out supported); 
            return supported; 
         }
      }
   }
}
