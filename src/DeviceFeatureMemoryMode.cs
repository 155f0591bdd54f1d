using System;
using System.Runtime.InteropServices;
using Interface = uEye.Interface;
using uEye.Types;
using uEye.Defines;

namespace uEye
{
   /// <summary>
   /// Helper class to handle Memory Mode device feature.
   /// This class should not be used directly.
   /// </summary>
   public class DeviceFeatureMemoryMode : IBaseSubCamera
   {
      /// <summary>
      /// Constructor for API access.
      /// </summary>
      /// <param name="camParent">Camera instance it belongs to.</param>
      public DeviceFeatureMemoryMode(Camera camParent) : base(camParent)
      { }

      /// <summary>
      /// Empty dummy constructor.
      /// </summary>
      internal DeviceFeatureMemoryMode()
      { }

      /// <summary>
      /// Retrieves the setting for Memory Mode.
      /// </summary>
      /// <param name="mode">Receives current Memory Mode setting.</param>
      /// <returns>Any error during operation or success.</returns>
      unsafe public Defines.Status Get(out MemoryMode mode)
      {
          // The out value is reset before the call so callers see Off whenever the driver reports
          // an error.
          Defines.Status status = Defines.Status.Success;
          mode = MemoryMode.Off;

          uint uiMode = 0;
          // Reads the current setting; GetDefault reads the default with the same four-byte
          // buffer.
          uint command = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_MEMORY_MODE_ENABLE;
          uint sizeOfParam = (uint)Marshal.SizeOf(uiMode);

          status = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, command, (void*)&uiMode, sizeOfParam);
          mode = (status == Defines.Status.Success) ? (MemoryMode)uiMode : MemoryMode.Off;

          return status;
      }

      /// <summary>
      /// Retrieves the default setting for Memory Mode.
      /// </summary>
      /// <param name="mode">Receives default Memory Mode.</param>
      /// <returns>Any error during operation or success.</returns>
      unsafe public Defines.Status GetDefault(out MemoryMode mode)
      {
          Defines.Status status = Defines.Status.Success;
          mode = MemoryMode.Off;

          uint uiMode = 0;
          uint command = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_MEMORY_MODE_ENABLE_DEFAULT;
          uint sizeOfParam = (uint)Marshal.SizeOf(uiMode);

          status = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, command, (void*)&uiMode, sizeOfParam);
          mode = (status == Defines.Status.Success) ? (MemoryMode)uiMode : MemoryMode.Off;

          return status;
      }


      /// <summary>
      /// Retrieves whether Memory Mode is supported by device.
      /// </summary>
      /// <param name="mode">Receives supported Memory Mode setting.</param>
      /// <returns>Any error during operation or success.</returns>
      unsafe public Defines.Status GetSupported(out MemoryMode mode)
      {
          Defines.Status status = Defines.Status.Success;
          mode = MemoryMode.Off;

          uint uiCapabilities = 0;
          // Returns the shared supported-features bitmask; other helpers test different bits of
          // the same word.
          uint command = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES;
          uint sizeOfParam = (uint)Marshal.SizeOf(uiCapabilities);

          status = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, command, (void*)&uiCapabilities, sizeOfParam);
          if (status == Defines.Status.Success)
          {
              // Only the memory mode capability bit is checked, so the result is either On or
              // Off, never any other mode.
              mode = ((uiCapabilities & (uint)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_MEMORY_MODE) == (uint)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_MEMORY_MODE) ?
                     MemoryMode.On :
                     MemoryMode.Off;
          }

          return status;
      }


      /// <summary>
      /// Determines if a given Memory Mode is supported by device.
      /// </summary>
      /// <param name="mode">Mode to check for support.</param>
      /// <returns>Whether or not a Memory Mode setting is supported by device.</returns>
      public bool IsSupported(MemoryMode mode)
      {
          Defines.Status status = Defines.Status.Success;

          bool isSupported = false;
          MemoryMode caps = MemoryMode.Off;

          // Any error from the driver makes IsSupported report false rather than surfacing the
          // status.
          status = GetSupported(out caps);
          if (status == Defines.Status.Success)
          {
              // All bits of the requested mode must be present; asking for Off (zero) always
              // succeeds once the query works.
              isSupported = ((caps & mode) == mode);
          }

          return isSupported;
      }
   }
}
