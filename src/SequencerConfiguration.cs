namespace uEye
{
    using System;


    /// <summary>
    /// The SequencerConfiguration supplies wrapper for [uEye - Sequencer] SequencerConfiguration related API functions of uEye API.
    /// Please refer documentation of uEye API for more information.
    /// If not explicitly stated, the return value is the status code of the uEye API function.
    /// </summary>
    public class SequencerConfiguration : IBaseSubCamera
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SequencerConfiguration" /> class.
        /// </summary>
        /// <param name="camParent">The camera parent.</param>
        public SequencerConfiguration(Camera camParent) : base(camParent)
        {
            // Both children are bound to the same camera parent as this configuration.
            Features = new SequencerFeature(camParent);
            Sets = new SequencerSet(camParent);
        }

        internal SequencerConfiguration() : base()
        {
            Features = new SequencerFeature();
            Sets = new SequencerSet();
        }

        /// <summary>
        /// Holds the object containing the sequencer features.
        /// </summary>
        public SequencerFeature Features { get; }

        /// <summary>
        /// Holds the object containing the sequencer sets.
        /// </summary>
        public SequencerSet Sets { get; }
    
        /// <summary>
        /// Enables/Disables the sequencer configuration mode.
        /// </summary>
        /// <param name="enabled">Enables/Disables the sequencer configuration mode.</param>
        public unsafe uEye.Defines.Status SetEnable(bool enabled)
        {
            int nEnable = enabled ? 1 : 0;
            uint Size = (uint)System.Runtime.InteropServices.Marshal.SizeOf(nEnable);
            uint nCommand = (uint)uEye.Interface.Sequencer.Command.IS_SEQUENCER_CONFIGURATION_ENABLED_SET;
            return uEye.Interface.Sequencer.Func(m_CameraHandle, nCommand, &nEnable, Size);
        }

        /// <summary>
        /// Returns, whether the sequencer configuration mode is enabled or not.
        /// </summary>
        /// <param name="enabled">Content whether the sequencer configuration mode is enabled or not.</param>
        public unsafe uEye.Defines.Status GetEnable(out bool enabled)
        {
            int nEnable = 0;
            uint Size = (uint)System.Runtime.InteropServices.Marshal.SizeOf(nEnable);
            uint nCommand = (uint)uEye.Interface.Sequencer.Command.IS_SEQUENCER_CONFIGURATION_ENABLED_GET;
            uEye.Defines.Status status = uEye.Interface.Sequencer.Func(m_CameraHandle, nCommand, &nEnable, Size);
            // Only exactly 1 counts as enabled. The value is read even when the call fails, and
            // then it stays 0.
            enabled = nEnable == 1;
            return status;
        }

        /// <summary>
        /// Loads a sequencer configuration from a file to the device. Fails, if no valid file has been provided.
        /// </summary>
        /// <param name="path">Path to the file.</param>
        public unsafe uEye.Defines.Status LoadFromFile(string path)
        {
            // A null path throws here, and an empty path returns InvalidParameter without calling
            // the driver.
            if (path.Length > 0)
            {
                // fixed pins the UTF-16 string so the driver can read it in place.
                fixed (char* pPath = path)
                {
                    // The size is in bytes, at 2 per char, and excludes the terminator. For
                    // example, "a.ini" gives 10.
                    uint Size = (uint)path.Length * 2;
                    uint nCommand = (uint)uEye.Interface.Sequencer.Command.IS_SEQUENCER_LOAD_CONFIGURATION;
                    return uEye.Interface.Sequencer.Func(m_CameraHandle, nCommand, pPath, Size);
                }
            }
            return uEye.Defines.Status.InvalidParameter;
        }

        /// <summary>
        /// Saves the sequencer configuration to a file. Fails, if no valid file has been provided.
        /// </summary>
        /// <param name="path">Path to file.</param>
        public unsafe uEye.Defines.Status SaveToFile(string path)
        {
            if (path.Length > 0)
            {
                fixed (char* pPath = path)
                {
                    uint Size = (uint)path.Length * 2;
                    uint nCommand = (uint)uEye.Interface.Sequencer.Command.IS_SEQUENCER_SAVE_CONFIGURATION;
                    return uEye.Interface.Sequencer.Func(m_CameraHandle, nCommand, pPath, Size);
                }
            }
            return uEye.Defines.Status.InvalidParameter;
        }
    }
}
