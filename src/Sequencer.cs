namespace uEye
{
    using System;
    using uEye.Defines;
    using System.Collections.Generic;
    using uEye.Types;

    /// <summary>
    /// The Sequencer provides access to the set sequencer features of UI3860, UI3460, UI3370 and UI3280 camera models.
    /// If not explicitly stated, the return value is the status code of the uEye API function.
    /// </summary>
    public class Sequencer : IBaseSubCamera
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Sequencer" /> class.
        /// </summary>
        /// <param name="camParent">The camera parent.</param>
        public Sequencer(Camera camParent) : base(camParent)
        {
            // The configuration shares this camera parent, so all sequencer calls go to the same
            // handle.
            this.Configuration = new SequencerConfiguration(camParent);
        }

        internal Sequencer() : base()
        {
            this.Configuration = new SequencerConfiguration();
        }

        /// <summary>
        /// Gets the availability of the SequencerControl.
        /// Supported on UI3860, UI3460, UI3370, UI3280 cameras.
        /// </summary>
        /// <param name="supported">Availability of SequencerControl.</param>
        /// <returns></returns>
        public unsafe Status GetSupported(out bool supported)
        {
            Status ret;
            int s32Supported = 0;
            uint nCommand = (uint)uEye.Interface.Sequencer.Command.IS_SEQUENCER_MODE_SUPPORTED_GET;
            uint SizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(s32Supported);
            ret = uEye.Interface.Sequencer.Func(m_CameraHandle, nCommand, &s32Supported, SizeOfParam);
            // If the call fails, the result reads as unsupported regardless of what the buffer
            // holds.
            supported = ret == Status.Success ? System.Convert.ToBoolean(s32Supported) : false;
            return ret;
        }

        /// <summary>
        /// Enables or disables the sequencer mode. Will only work, if at least one feature is active.
        /// </summary>
        /// <param name="enable">Value deciding whether to enable sequencer mode.</param>
        /// <returns></returns>
        public unsafe Status SetEnable(bool enable)
        {
            int enableValue = enable ? 1 : 0;
            // 1 means on and 0 means off.
            uint nCommand = (uint)uEye.Interface.Sequencer.Command.IS_SEQUENCER_MODE_ENABLED_SET;
            uint SizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(enableValue);
            return uEye.Interface.Sequencer.Func(m_CameraHandle, nCommand, &enableValue, SizeOfParam);
        }

        /// <summary>
        /// Returns the value whether sequencer mode is enabled or not.
        /// </summary>
        /// <param name="enable">Value deciding whether sequencer is enabled.</param>
        /// <returns></returns>
        public unsafe Status GetEnable(out bool enable)
        {
            Status ret;
            int enableValue = 0;
            uint nCommand = (uint)uEye.Interface.Sequencer.Command.IS_SEQUENCER_MODE_ENABLED_GET;
            uint SizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(enableValue);
            ret = uEye.Interface.Sequencer.Func(m_CameraHandle, nCommand, &enableValue, SizeOfParam);
            enable = ret == Status.Success ? System.Convert.ToBoolean(enableValue) : false;
            return ret;
        }

        /// <summary>
        /// Resets the set sequencer mode to the original from loading the camera. All settings get deleted.
        /// </summary>
        /// <returns></returns>
        public unsafe Status Reset()
        {
            // Reset takes no parameter, so it passes a null pointer with size 0.
            uint nCommand = (uint)uEye.Interface.Sequencer.Command.IS_SEQUENCER_RESET;
            return uEye.Interface.Sequencer.Func(m_CameraHandle, nCommand, null, 0);
        }

        /// <summary>
        /// Get supported sequencer trigger sources.
        /// </summary>
        /// <param name="supportedTriggerSources">List of supported sequencer trigger sources.</param>
        /// <returns></returns>
        public unsafe Status GetSupportedTriggerSources(out List<SequencerTriggerSource> supportedTriggerSources)
        {
            Array EnumTriggerSources = Enum.GetValues(typeof(SequencerTriggerSource));
            Status ret = Status.NoSuccess;
            supportedTriggerSources = new List<SequencerTriggerSource>();

            int triggerSourceMask = 0;
            uint nSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(triggerSourceMask);
            // The query returns a bitmask of supported trigger sources.
            uint nCommand = (uint)uEye.Interface.Sequencer.Command.IS_SEQUENCER_TRIGGER_SOURCE_SUPPORTED_GET;
            ret = uEye.Interface.Sequencer.Func(m_CameraHandle, nCommand, &triggerSourceMask, nSizeOfParam);
            // On failure the returned list is empty, not null.
            if (ret != Status.Success) return ret;

            foreach (SequencerTriggerSource t in EnumTriggerSources)
            {
                // A source counts as supported only when all of its bits are set. An enum member
                // with value 0 would therefore always match.
                if ((triggerSourceMask & (int)t) == (int)t)
                {
                    supportedTriggerSources.Add(t);
                }
            }
            return ret;
        }

        /// <summary>
        /// Object containing more sequencer parameters.
        /// </summary>
        public SequencerConfiguration Configuration { get; }
    }
}
