using System;
using System.Linq;
using System.Runtime.InteropServices;
using Interface = uEye.Interface;
using uEye.Types;
using uEye.Defines;

namespace uEye
{
   /// <summary>
   /// Helper class to handle Multi Integration device feature.
   /// This class should not be used directly.
   /// </summary>
   public class DeviceFeatureMultiIntegration : IBaseSubCamera
   {
      public DeviceFeatureMultiIntegration(Camera camParent) : base(camParent) { }

      internal DeviceFeatureMultiIntegration() { }

      /// <summary>
      /// Checks whether or not feature is supported by device.
      /// </summary>
      public bool Supported
      {
         get
         {
            bool supported;
            // The status is discarded; a failed query reads as not supported.
            GetSupported(out supported);
            return supported;
         }
      }

      /// <summary>
      /// Sets Multi Integration Operation Mode.
      /// </summary>
      /// <param name="mode">Multi Integration Operation mode.</param>
      unsafe public Defines.Status SetMode(MultiIntegrationMode mode)
      {
          uint command = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_MULTI_INTEGRATION_SET_MODE;
          // The mode is passed as a four-byte int, so the enum values must fit the driver's
          // expected width.
          int iMode = (int)mode;
          uint sizeOfParam = (uint)Marshal.SizeOf(iMode);
          return (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, command, (void*)&iMode, sizeOfParam);
      }

      /// <summary>
      /// Returns the current multi integration mode.
      /// </summary>
      /// <param name="mode">Receives Multi Integration Operation mode.</param>
      /// <returns>Any error code or success.</returns>
      unsafe public Defines.Status GetMode(out MultiIntegrationMode mode)
      {
          Defines.Status status = Defines.Status.Success;
          uint command = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_MULTI_INTEGRATION_GET_MODE;
          int iMode = 0;
          uint sizeOfParam = (uint)Marshal.SizeOf(iMode);

          status = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, command, (void*)&iMode, sizeOfParam);
          // On failure the out value falls back to the zero enum value rather than a stale read.
          mode = (status == Defines.Status.Success) ? (MultiIntegrationMode)iMode : (MultiIntegrationMode)0;
          return status;
      }

      /// <summary>
      /// Returns the default multi integration mode.
      /// </summary>
      /// <param name="mode">Receives Multi Integration Operation mode.</param>
      /// <returns>Any error code or success.</returns>
      unsafe public Defines.Status GetModeDefault(out MultiIntegrationMode mode)
      {
          Defines.Status status = Defines.Status.Success;
          uint command = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_MULTI_INTEGRATION_GET_MODE_DEFAULT;
          int iMode = 0;
          uint sizeOfParam = (uint)Marshal.SizeOf(iMode);

          status = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, command, (void*)&iMode, sizeOfParam);
          mode = (status == Defines.Status.Success) ? (MultiIntegrationMode)iMode : (MultiIntegrationMode)0;
          return status;
      }

      /// <summary>
      /// Check if multi integration mode is supported by device.
      /// </summary>
      /// <param name="supported">receives true if supported, false otherwise</param>
      /// <returns>Any error code or success.</returns>
      unsafe public Defines.Status GetSupported(out bool supported)
      {
          Defines.Status status = Defines.Status.Success;
          supported = false;
          uint uFeatureCaps;
          status = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_GET_SUPPORTED_FEATURES, (void*)&uFeatureCaps, (uint)Marshal.SizeOf(uFeatureCaps));
          // True needs both a successful call and the multi integration bit in the feature mask.
          supported = (status == Defines.Status.Success && (uFeatureCaps & (uint)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_MULTI_INTEGRATION) == (uint)Interface.DeviceFeature.Caps.IS_DEVICE_FEATURE_CAP_MULTI_INTEGRATION);
          return status;
      }

      /// <summary>
      /// Returns the scope of multi integration.
      /// </summary>
      /// <param name="scope">receives multi integration scope, null if operation fails.</param>
      /// <remarks>If current device does not support multi integration null is returned together with an error code.</remarks>
      /// <returns>Any error code or success.</returns>
      unsafe public Defines.Status GetScope(out MultiIntegrationScope scope)
      {
          // Scope stays null on any driver error, so callers must check the status before use.
          scope = null;
          uint cmd = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_MULTI_INTEGRATION_GET_SCOPE;
          Interface.DeviceFeature.Types.IS_MULTI_INTEGRATION_SCOPE miScope = new Interface.DeviceFeature.Types.IS_MULTI_INTEGRATION_SCOPE();
          uint size = (uint)Marshal.SizeOf(miScope);
          int status = Interface.DeviceFeature.Func(m_CameraHandle, cmd, (void*)&miScope, size);
          if (status == (int)Defines.Status.Success)
          {
              scope = new MultiIntegrationScope();
              scope.Cycle_ms = new Range<double>();
              scope.Cycle_ms.Minimum = miScope.dblMinCycle_ms;
              scope.Cycle_ms.Maximum = miScope.dblMaxCycle_ms;
              scope.Integration_ms = new Range<double>();
              scope.Integration_ms.Minimum = miScope.dblMinIntegration_ms;
              scope.Integration_ms.Maximum = miScope.dblMaxIntegration_ms;
              scope.Pause_ms = new Range<double>();
              scope.Pause_ms.Minimum = miScope.dblMinPause_ms;
              scope.Pause_ms.Maximum = miScope.dblMaxPause_ms;
              scope.IntegrationGranularity_ms = miScope.dblIntegrationGranularity_ms;
              scope.PauseGranularity_ms = miScope.dblPauseGranularity_ms;
              scope.CycleGranularity_ms = miScope.dblCycleGranularity_ms;
              scope.NumberOfCycles = new Range<uint>();
              scope.NumberOfCycles.Minimum = miScope.nMinNumberOfCycles;
              scope.NumberOfCycles.Maximum = miScope.nMaxNumberOfCycles;
              scope.MinTriggerCycle_ms = miScope.dblMinTriggerCycle_ms;
              scope.MinTriggerDuration_ms = miScope.dblMinTriggerDuration_ms;
          }
          return (Defines.Status)status;
      }

      /// <summary>
      /// Setup multi integration cycles
      /// </summary>
      /// <param name="cycles">array of integration / pause cycles</param>
      /// <remarks>
      /// Number of cycles must be between scope min/max value.
      /// </remarks>
      /// <returns>Any error code or success.</returns>
      unsafe public Defines.Status SetParams(MultiIntegrationCycles[] cycles)
      {
          Defines.Status status = Defines.Status.Success;
          MultiIntegrationScope miScope;
          status = GetScope(out miScope);
          // Without a valid scope the cycle count limits are unknown, so nothing is sent and the
          // scope error is returned.
          if (status == Defines.Status.Success)
          {
              // An empty array is accepted regardless of the minimum, sending an all-zero buffer
              // that clears the cycles.
              if (cycles.Count() == 0 ||
                 (cycles.Count() >= miScope.NumberOfCycles.Minimum && cycles.Count() <= miScope.NumberOfCycles.Maximum)
                 )
              {
                  // The buffer is always sized to the scope maximum; unused entries stay zero. For
                  // example, 3 cycles with a maximum of 8 send 8 entries, 5 of them zero.
                  Interface.DeviceFeature.Types.IS_MULTI_INTEGRATION_CYCLES[] cyclesDynamic = new Interface.DeviceFeature.Types.IS_MULTI_INTEGRATION_CYCLES[miScope.NumberOfCycles.Maximum];
                  for (int i = 0; i < cycles.Count(); i++)
                  {
                      if (cycles[i] == null)
                      {
                          // A null entry ends the copy, so it and every later entry are sent as
                          // zero.
                          break;
                      }

                      cyclesDynamic[i] = new Interface.DeviceFeature.Types.IS_MULTI_INTEGRATION_CYCLES();
                      cyclesDynamic[i].dblIntegration_ms = cycles[i].Integration_ms;
                      cyclesDynamic[i].dblPause_ms = cycles[i].Pause_ms;
                  }
                  uint cmd = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_MULTI_INTEGRATION_SET_PARAMS;
                  // Size in bytes is the struct size times the full buffer length, not the
                  // caller's cycle count.
                  uint size = (uint)(sizeof(Interface.DeviceFeature.Types.IS_MULTI_INTEGRATION_CYCLES) * cyclesDynamic.Count());
                  // Pinning keeps the managed array from moving while the driver writes or reads
                  // through the pointer.
                  fixed (void* pMem = &cyclesDynamic[0])
                  {
                      status = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, cmd, pMem, size);
                  }
              }
              else
              {
                  status = Defines.Status.InvalidParameter;
              }
          }
          return status;
      }

      /// <summary>
      /// Returns multi integration cycles
      /// </summary>
      /// <param name="cycles">receives array of integration / pause cycles, null if operation fails.</param>
      /// <remarks>
      /// If current device does not support multi integration null is returned together with an error code.
      /// </remarks>
      /// <returns>Any error code or success.</returns>
      unsafe public Defines.Status GetParams(out MultiIntegrationCycles[] cycles)
      {
          Defines.Status status = Defines.Status.Success;
          cycles = null;
          MultiIntegrationScope miScope;
          status = GetScope(out miScope);

          if (status == Defines.Status.Success)
          {
              // The driver fills a buffer sized to the scope maximum, matching what SetParams
              // sends.
              Interface.DeviceFeature.Types.IS_MULTI_INTEGRATION_CYCLES[] cyclesDynamic = new Interface.DeviceFeature.Types.IS_MULTI_INTEGRATION_CYCLES[miScope.NumberOfCycles.Maximum];
              uint cmd = (uint)Interface.DeviceFeature.Command.IS_DEVICE_FEATURE_CMD_MULTI_INTEGRATION_GET_PARAMS;
              uint size = (uint)(sizeof(Interface.DeviceFeature.Types.IS_MULTI_INTEGRATION_CYCLES) * cyclesDynamic.Count());
              fixed (void* pMem = &cyclesDynamic[0])
              {
                  status = (Defines.Status)Interface.DeviceFeature.Func(m_CameraHandle, cmd, pMem, size);
              }

              if (status == Defines.Status.Success)
              {
                  int j = 0;
                  cycles = new MultiIntegrationCycles[cyclesDynamic.Count()];
                  for (int i = 0; i < cyclesDynamic.Count(); i++)
                  {
                      // Entries with a zero integration or zero pause time are treated as unused
                      // and dropped.
                      if (cyclesDynamic[i].dblIntegration_ms != 0.0 && cyclesDynamic[i].dblPause_ms != 0.0)
                      {
                          cycles[j] = new MultiIntegrationCycles();
                          cycles[j].Integration_ms = cyclesDynamic[i].dblIntegration_ms;
                          cycles[j].Pause_ms = cyclesDynamic[i].dblPause_ms;
                          j++;
                      }
                  }
                  // Valid entries are packed into the first j slots, so trimming to j keeps all
                  // of them.
                  Array.Resize(ref cycles, j);
              }
          }
          return status;
      }
   }
}
