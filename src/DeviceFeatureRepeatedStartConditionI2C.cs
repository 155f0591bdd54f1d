using System;
using System.Runtime.InteropServices;
using Interf = uEye.Interface.DeviceFeature;

namespace uEye
{
   /// <summary>
   /// Helper class to handle Repeated Start Condition device feature.
   /// This class should not be used directly.
   /// </summary>
   public class DeviceFeatureRepeatedStartConditionI2C : IBaseSubCamera
   {
      public DeviceFeatureRepeatedStartConditionI2C(Camera camParent) : base(camParent) { }

      internal DeviceFeatureRepeatedStartConditionI2C() { }

      /// <summary>
      /// Checks whether or not feature is supported by device.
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

      /// <summary>
      /// Activates / Deactivates Repeated Start Condition mode for I2C protocol.
      /// </summary>
      /// <param name="enable">Repeated Start Condition Mode state.</param>
      unsafe public Defines.Status SetEnable(bool enable)
      {
          // Convert.ToUInt32 maps true to 1 and false to 0, the four-byte flag the driver reads.
          UInt32 uiEnable = System.Convert.ToUInt32(enable);
          uint command = (uint)Interf.Command.IS_DEVICE_FEATURE_CMD_SET_REPEATED_START_CONDITION_I2C;
          uint sizeOfParam = (uint)Marshal.SizeOf(uiEnable);
          return (Defines.Status)Interf.Func( m_CameraHandle, command, (void*)&uiEnable, sizeOfParam);
      }

      /// <summary>
      /// Returns current Repeated Start Condition mode for I2C protocol.
      /// </summary>
      /// <param name="enabled">Receives current Repeated Start Condition Mode.</param>
      /// <returns>Any error code or success.</returns>
      unsafe public Defines.Status GetEnable(out bool enabled)
      {
          Defines.Status status = Defines.Status.Success;

          uint uiEnable = 0;
          // This reads the current state and GetDefault the default; both reset to false on error.
          uint command = (uint)Interf.Command.IS_DEVICE_FEATURE_CMD_GET_REPEATED_START_CONDITION_I2C;
          uint sizeOfParam = (uint)Marshal.SizeOf(uiEnable);

          status = (Defines.Status)Interf.Func(m_CameraHandle, command, (void*)&uiEnable, sizeOfParam);
          // Any nonzero value from the driver counts as enabled.
          enabled = (status == Defines.Status.Success) ? System.Convert.ToBoolean(uiEnable) : false;

          return status;
      }

      /// <summary>
      /// Returns default Repeated Start Condition mode for I2C protocol.
      /// </summary>
      /// <param name="enabled">Receives default Repeated Start Condition Mode.</param>
      /// <returns>Any error code or success.</returns>
      unsafe public Defines.Status GetDefault(out bool enabled)
      {
          Defines.Status status = Defines.Status.Success;

          uint uiEnable = 0;
          uint command = (uint)Interf.Command.IS_DEVICE_FEATURE_CMD_GET_REPEATED_START_CONDITION_I2C_DEFAULT;
          uint sizeOfParam = (uint)Marshal.SizeOf(uiEnable);

          status = (Defines.Status)Interf.Func(m_CameraHandle, command, (void*)&uiEnable, sizeOfParam);
          enabled = (status == Defines.Status.Success) ? System.Convert.ToBoolean(uiEnable) : false;

          return status;
      }

      /// <summary>
      /// Check if Repeated Start Condition is supported by device.
      /// </summary>
      /// <param name="supported">Receives true if Supported, false otherwise.</param>
      /// <returns>Any error code or success.</returns>
      unsafe public Defines.Status GetSupported(out bool supported)
      {
          Defines.Status status = Defines.Status.Success;
          supported = false;

          uint uFeatureCaps = 0;
          uint command = (uint)Interf.Command.IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES;
          uint sizeOfParam = (uint)Marshal.SizeOf(uFeatureCaps);

          status = (Defines.Status)Interf.Func(m_CameraHandle, command, (void*)&uFeatureCaps, sizeOfParam);
          if (status == Defines.Status.Success)
          {
              // The repeated start condition bit of the feature mask marks support; the out value
              // stays false on error.
              supported = System.Convert.ToBoolean(uFeatureCaps & (uint)Interf.Caps.IS_DEVICE_FEATURE_CAP_REPEATED_START_CONDITION_I2C);
          }
          return status;
      }
   }
}
