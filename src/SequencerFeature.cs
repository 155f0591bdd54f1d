using System;
using uEye.Defines;

namespace uEye
{
    /// <summary>
    /// The SequencerFeature supplies wrapper for [uEye - Sequencer] related API functions of uEye API.
    /// Please refer documentation of uEye API for more information.
    /// If not explicitly stated, the return value is the status code of the uEye API function.
    /// </summary>
    public class SequencerFeature : IBaseSubCamera
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SequencerFeature" /> class.
        /// </summary>
        /// <param name="camParent">The camera parent.</param>
        public SequencerFeature(Camera camParent) :base(camParent)
        {
          
        }

        internal SequencerFeature() :base()
        {
          
        }
   
        /// <summary>
        /// Selects the sequencer feature. Before usage, the feature has to be selected.
        /// </summary>
        /// <param name="feature">Feature that should be selected.</param>
        public unsafe uEye.Defines.Status SetSelected(uEye.Defines.SequencerFeature feature)
        {
            // The value is widened to a 64-bit long, so the driver receives an 8-byte parameter.
            long nFeature = (int)feature;
            uint nSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(nFeature);
            // Later value and enable calls act on this selection.
            uint nCommand = (uint)uEye.Interface.Sequencer.Command.IS_SEQUENCER_FEATURE_SELECT_SET;
            return uEye.Interface.Sequencer.Func(m_CameraHandle, nCommand, &nFeature, nSizeOfParam);
        }

        /// <summary>
        /// Gets the currently selected sequencer feature.
        /// </summary>
        /// <param name="feature">Sequencer feature that is currently selected</param>
        public unsafe Defines.Status GetSelected(out Defines.SequencerFeature feature)
        {
            long nFeature = 0;
            uint nSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(nFeature);
            uint nCommand = (uint)uEye.Interface.Sequencer.Command.IS_SEQUENCER_FEATURE_SELECT_GET;

            uEye.Defines.Status status = uEye.Interface.Sequencer.Func(m_CameraHandle, nCommand, &nFeature, nSizeOfParam);
            // The feature is copied out even when the call fails.
            feature = (uEye.Defines.SequencerFeature)nFeature;

            return status;
        }

        /// <summary>
        /// Enables a sequencer feature.
        /// </summary>
        /// <param name="feature">Feature that should be enabled or disabled.</param>
        /// <param name="enabled">Value deciding whether the feature should be enabled or disabled.</param>
        public Status SetEnable(uEye.Defines.SequencerFeature feature, bool enabled)
        {
            // Selection must succeed before enabling; otherwise the enable would act on whichever
            // feature was selected before.
            Status status = SetSelected(feature);
            if (status == Status.Success)
            {
                status = SetEnable(enabled);
            }
            return status;
        }

        /// <summary>
        /// Enables the currently selected sequencer feature.
        /// </summary>
        /// <param name="enabled">Value deciding whether the currently selected feature should be enabled or disabled.</param>
        /// Before usage, the feature has to be selected.
        public unsafe uEye.Defines.Status SetEnable(bool enabled)
        {
            int nEnabled = enabled ? 1 : 0;
            uint nSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(nEnabled);
            uint nCommand = (uint)uEye.Interface.Sequencer.Command.IS_SEQUENCER_FEATURE_ENABLED_SET;
            return uEye.Interface.Sequencer.Func(m_CameraHandle, nCommand, &nEnabled, nSizeOfParam);
        }

        /// <summary>
        /// Gets if a feature is enabled or disabled.
        /// </summary>
        /// <param name="feature">The feature to check.</param>
        /// <param name="enabled">True, if the feature is enabled, else the other position.</param>
        public Status GetEnable(uEye.Defines.SequencerFeature feature, out bool enabled)
        {
            // This call changes the selected feature as a side effect.
            Status ret = SetSelected(feature);
            enabled = false;
            if (ret == Status.Success)
            {
                ret = GetEnable(out enabled);
            }
            return ret;
        }

        /// <summary>
        /// Gets if the selected feature is enabled or disabled.
        /// </summary>
        /// <param name="enabled">True if the selected feature is enabled, otherwise the other state.</param>
        public unsafe uEye.Defines.Status GetEnable(out bool enabled)
        {
            int nEnabled = 0;
            uint nSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(nEnabled);
            uint nCommand = (uint)uEye.Interface.Sequencer.Command.IS_SEQUENCER_FEATURE_ENABLED_GET;
            uEye.Defines.Status status = uEye.Interface.Sequencer.Func(m_CameraHandle, nCommand, &nEnabled, nSizeOfParam);
            enabled = nEnabled == 1;
            return status;
        }

        /// <summary>
        /// Get support of sequencer features.
        /// </summary>
        /// <param name="feature">Feature for which support gets checked.</param>
        /// <param name="supported">True, if feature is supported, else the other position.</param>
        public unsafe uEye.Defines.Status GetSupported(uEye.Defines.SequencerFeature feature, out bool supported)
        {
            long nSupported = 0;
            uint nSizeOfParam = (uint)System.Runtime.InteropServices.Marshal.SizeOf(nSupported);
            uint nCommand = (uint)uEye.Interface.Sequencer.Command.IS_SEQUENCER_FEATURE_SUPPORTED_GET;
            // The query returns an 8-byte support mask for all features. The feature argument is
            // only used to test the bits.
            uEye.Defines.Status status = uEye.Interface.Sequencer.Func(m_CameraHandle, nCommand, &nSupported, nSizeOfParam);

            int nFeature = (int)feature;
            // The mask is tested even when the call fails, and it stays 0 then.
            supported = (nSupported & nFeature) == nFeature;
            return status;
        }

        /// <summary>
        /// Get supported sequencer features.
        /// </summary>
        /// <param name="supportedFeatures">List of supported sequencer features.</param>
        public Status GetSupportedAll(out System.Collections.Generic.List<uEye.Defines.SequencerFeature> supportedFeatures)
        {
            var arrFeatures = Enum.GetValues(typeof(uEye.Defines.SequencerFeature));
            bool featureSupported;
            Status status = Status.NoSuccess;

            supportedFeatures = new System.Collections.Generic.List<uEye.Defines.SequencerFeature>();

            // The same mask is fetched again for every enum member. The loop stops at the first
            // failure and returns that status along with any partial list.
            foreach (uEye.Defines.SequencerFeature t in arrFeatures)
            {
                status = GetSupported(t, out featureSupported);
                if (status != Status.Success) break;
                if (featureSupported) supportedFeatures.Add(t);
            }
            return status;
        }

        /// <summary>
        /// Gets the value of the selected sequencer feature. Only supported, if the type is float.
        /// </summary>
        /// <param name="feature">Feature which should be read out.</param>
        /// <param name="value">Value of the feature.</param>
        public Status GetValue<T>(uEye.Defines.SequencerFeature feature, out T value)
        {
            Status ret = SetSelected(feature);
            value = default(T);
            if (ret == Status.Success)
            {
                ret = this.GetValue(out value);
            }
            return ret;
        }

        /// <summary>
        /// Gets the value of the currently selected sequencer feature. Only supported, if the type is float. Before usage, the feature has to be selected.
        /// </summary>
        /// <param name="value">Value of the feature.</param>
        public unsafe uEye.Defines.Status GetValue<T>(out T value)
        {
            // Marshal.SizeOf requires T to be a blittable or marshalable type. The buffer is sized
            // to T and filled by the driver.
            uint nSizeOfParam = (uint) System.Runtime.InteropServices.Marshal.SizeOf(typeof(T));
            uint nCommand = (uint)uEye.Interface.Sequencer.Command.IS_SEQUENCER_FEATURE_VALUE_GET;

            IntPtr ptrParam = System.Runtime.InteropServices.Marshal.AllocHGlobal((int)nSizeOfParam);
            // The value of the selected feature is read into unmanaged memory.
            uEye.Defines.Status nRet = uEye.Interface.Sequencer.Func(m_CameraHandle, nCommand, ptrParam.ToPointer(), nSizeOfParam);

            // The value is unpacked even when the call failed, so it may be read from memory the
            // driver never wrote. An exception here would skip FreeHGlobal.
            value = (T)System.Runtime.InteropServices.Marshal.PtrToStructure(ptrParam, typeof(T));
            System.Runtime.InteropServices.Marshal.FreeHGlobal(ptrParam);

            return nRet;
        }
    }
}
