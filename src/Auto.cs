/*
 * Wraps native camera auto-control calls, one class per auto feature, each working through the
 * camera handle and parent that its base class holds. Single-value features go through
 * SetAutoParameter.Func, which takes a command number and one or two pointers to doubles. The AES
 * peak classes go through AutoParameter.Func, which takes a command number, a pointer to a buffer
 * and its byte size. Every method returns the native status, and its out values are set to 0,
 * false or null whenever that status is not Success. Properties call the same methods but drop the
 * status. Support checks test a flag in the parent's AutoFeatures.GetInfo result.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using uEye.Defines;
using uEye.Types;

namespace uEye
{
    /// <summary>
    /// Subclass <see cref="uEye.AutoFeaturesSensorContrastFaceDetectionAoi"/>
    /// </summary>
    public class AutoFeaturesSensorContrastFaceDetectionAoi : IBaseSubCamera
    {

        /// <summary>
        /// Runs only the base's parameterless constructor and sets nothing here. Every method below
        /// still reads m_CameraHandle, and GetSupported reads m_CamParent, so they use whatever the
        /// base leaves in those members.
        /// </summary>
        internal AutoFeaturesSensorContrastFaceDetectionAoi()
        {  }

        /// <summary>
        /// Hands the camera to the base class. The handle and parent members read by every method
        /// here come from the base, not from this constructor.
        /// </summary>
        public AutoFeaturesSensorContrastFaceDetectionAoi(Camera parent) : base(parent)
        { }

        /// <summary>
        /// Sends the flag as a double, 1.0 or 0.0, with the second pointer null because this
        /// command carries one value. The native status is returned unchanged.
        /// </summary>
        public unsafe Defines.Status SetEnable(bool enable)
        {
            // The double is a stack local, so its address can be taken directly in this unsafe
            // method without pinning.
            double d = (enable ? 1 : 0);
            return uEye.Interface.SetAutoParameter.Func(m_CameraHandle, (int)uEye.Interface.SetAutoParameter.Command.IS_SET_SENS_AUTO_CONTRAST_FDT_AOI_ENABLE, &d, null);
        }

        /// <summary>
        /// Reads the flag back through the paired GET command into a local double initialised to
        /// 0.0.
        /// </summary>
        public unsafe Defines.Status GetEnable(out bool enable)
        {
            Defines.Status status = Defines.Status.Success;
            double d = 0.0;
            status = uEye.Interface.SetAutoParameter.Func(m_CameraHandle, (int)uEye.Interface.SetAutoParameter.Command.IS_GET_SENS_AUTO_CONTRAST_FDT_AOI_ENABLE, &d, null);
            // Only an exact 1.0 counts as enabled, so a value such as 1.5 reads as false. A failed
            // call also gives false, whatever d holds.
            enable = (status == Defines.Status.Success && d == 1.0);
            return status;
        }

        /// <summary>
        /// Support is worked out from the parent camera's auto feature information, not from a
        /// command of this class.
        /// </summary>
        public Defines.Status GetSupported(out bool supported)
        {
            // Set to false first, so the out value is false whenever GetInfo fails.
            supported = false;
            Types.AutoFeature.Information info;
            Defines.Status status = m_CamParent.AutoFeatures.GetInfo(out info);
            if (status == Defines.Status.Success)
            {
                // Masks AutoAbility with the flag and compares the result to the flag, so every
                // bit of the flag must be set. Other ability bits do not change the result.
                supported = ((info.AutoAbility & Defines.AutoAbilityMode.SensorAutoContrastFdtAoi) == Defines.AutoAbilityMode.SensorAutoContrastFdtAoi);
            }
            return status;
        }

        #region Properties
        /// <summary>
        /// Calls GetEnable and SetEnable but drops their status, so a failed read looks the same as
        /// "disabled" and a failed write goes unreported. Call the methods directly when the status
        /// matters.
        /// </summary>
        public bool Enabled
        {
            get
            {
                bool value;
                GetEnable(out value);
                return value;
            }
            set
            {
                SetEnable(value);
            }
        }

        /// <summary>
        /// Read-only. It returns false both when the feature is missing and when GetInfo fails.
        /// </summary>
        public bool Supported
        {
            get
            {
                bool value;
                GetSupported(out value);
                return value;
            }
        }
        #endregion
    }

    /// <summary>
    /// Subclass <see cref="uEye.AutoFeaturesSoftwareFramerate"/>
    /// </summary>
    public class AutoFeaturesSoftwareFramerate : IBaseSubCamera
    {

        /// <summary>
        /// Same pattern as the other classes: only the base's parameterless constructor runs, and
        /// no parent is given.
        /// </summary>
        internal AutoFeaturesSoftwareFramerate()
        {  }

        /// <summary>
        /// Hands the parent to the base. SetEnable and GetEnable use the handle, and GetSupported
        /// reads m_CamParent.
        /// </summary>
        public AutoFeaturesSoftwareFramerate(Camera parent) : base(parent)
        { }

        #region Set/Get
        /// <summary>
        /// Sends 1.0 or 0.0 with IS_SET_ENABLE_AUTO_FRAMERATE and returns the native status without
        /// checking it.
        /// </summary>
        public unsafe Defines.Status SetEnable(bool enable)
        {
            double d = 0;
            d = (enable ? 1 : 0);
            return uEye.Interface.SetAutoParameter.Func(m_CameraHandle, (int)uEye.Interface.SetAutoParameter.Command.IS_SET_ENABLE_AUTO_FRAMERATE, &d, null);
        }

        public unsafe Defines.Status GetEnable(out bool enable)
        {
            Defines.Status status = Defines.Status.Success;
            double d = 0.0;
            status = uEye.Interface.SetAutoParameter.Func(m_CameraHandle, (int)uEye.Interface.SetAutoParameter.Command.IS_GET_ENABLE_AUTO_FRAMERATE, &d, null);
            // Truncates the double to int before comparing, so any value from 1.0 up to just under
            // 2.0 counts as enabled. For example, d = 1.5 becomes (int)1.5 = 1, which gives true.
            // A failed call forces false.
            enable = (status == Defines.Status.Success && (int)d == 1);
            return status;
        }
        #endregion

        /// <summary>
        /// Gets the Supported
        /// </summary>
        /// <param name="supported">
        /// </param>
        /// <returns>See <see cref="uEye.Defines.Status"/>
        /// </returns>
        public Defines.Status GetSupported(out bool supported)
        {
            // Starts at false so that a failed GetInfo reports "not supported".
            supported = false;
            Types.AutoFeature.Information info;
            Defines.Status status = m_CamParent.AutoFeatures.GetInfo(out info);
            if (status == Defines.Status.Success)
            {
                // Tests the Framerate bit of AutoAbility. Every bit of that flag must be present
                // for true.
                supported = ((info.AutoAbility & Defines.AutoAbilityMode.Framerate) == Defines.AutoAbilityMode.Framerate);
            }
            return status;
        }

        #region Properties
        /// <summary>
        /// The getter shows false when the read fails, and the setter drops the write status.
        /// </summary>
        public bool Enabled
        {
            get
            {
                bool value;
                GetEnable(out value);
                return value;
            }
            set
            {
                SetEnable(value);
            }
        }

        /// <summary>
        /// Read-only wrapper that returns false when GetInfo fails as well as when the bit is
        /// clear.
        /// </summary>
        public bool Supported
        {
            get
            {
                bool value;
                GetSupported(out value);
                return value;
            }
        }
        #endregion
    }

    /// <summary>
    /// Subclass <see cref="uEye.AutoFeaturesSoftwareFrameSkip"/>
    /// </summary>
    public class AutoFeaturesSoftwareFrameSkip : IBaseSubCamera
    {

        internal AutoFeaturesSoftwareFrameSkip()
        {  }

        /// <summary>
        /// Hands the parent to the base. All three native calls in this class use m_CameraHandle
        /// from there.
        /// </summary>
        public AutoFeaturesSoftwareFrameSkip(Camera parent) : base(parent)
        { }

        #region Set/Get
        /// <summary>
        /// Widens the unsigned count to double for the native call. Every UInt32 fits exactly in a
        /// double, so the value passes in unchanged. No range check is made here against GetRange.
        /// </summary>
        public unsafe Defines.Status Set(UInt32 frameSkip)
        {
            double d = 0;
            d = frameSkip;
            return uEye.Interface.SetAutoParameter.Func(m_CameraHandle, (int)uEye.Interface.SetAutoParameter.Command.IS_SET_AUTO_SKIPFRAMES, &d, null);
        }

        /// <summary>
        /// frameSkip is set to 0 before the call, so a failure returns 0 rather than a leftover
        /// value.
        /// </summary>
        public unsafe Defines.Status Get(out UInt32 frameSkip)
        {
            Defines.Status status;
            double d = 0.0;
            frameSkip = 0;
            status = uEye.Interface.SetAutoParameter.Func(m_CameraHandle, (int)uEye.Interface.SetAutoParameter.Command.IS_GET_AUTO_SKIPFRAMES, &d, null);
            if (status == Defines.Status.Success)
            {
                // The cast truncates toward zero, so a native 4.9 comes back as 4.
                frameSkip = (UInt32)d;
            }
            return status;
        }
        #endregion

        /// <summary>
        /// Gets the range of supported values for <see cref="AutoFeaturesSoftwareFrameSkip.Get"/> and <see cref="AutoFeaturesSoftwareFrameSkip.Set"/>.
        /// </summary>
        /// <param name="min">Minimum value
        /// </param>
        /// <param name="max">Maximum value
        /// </param>
        /// <param name="inc">Increment
        /// </param>
        /// <returns>See <see cref="uEye.Defines.Status"/>
        /// </returns>
        public unsafe Defines.Status GetRange(out UInt32 min, out UInt32 max, out UInt32 inc)
        {
            // The range command fills both pointers: the first receives the minimum and the second
            // the maximum.
            Defines.Status status;
            double d = 0.0;
            double d1 = 0.0;
            // All three outputs are set to zero first, so a failed call returns 0, 0, 0.
            min = max = inc = 0;
            status = uEye.Interface.SetAutoParameter.Func(m_CameraHandle, (int)uEye.Interface.SetAutoParameter.Command.IS_GET_AUTO_SKIPFRAMES_RANGE, &d, &d1);
            if (status == Defines.Status.Success)
            {
                min = (UInt32)d;
                max = (UInt32)d1;
                // The native call gives no increment, so it is fixed at 1 here and every whole
                // number from min to max counts as valid. For example, min 0 and max 20 allow 21
                // values.
                inc = 1;
            }
            return status;
        }

        /// <summary>see <see cref="GetRange(out UInt32, out UInt32, out UInt32)"/></summary>
        public Defines.Status GetRange(out Range<UInt32> range)
        {
            // A fresh Range object is returned even on failure, left exactly as constructed. Check
            // the status before using it.
            range = new Range<UInt32>();
            UInt32 min;
            UInt32 max;
            UInt32 inc;
            // Delegates to the three-output overload, so the native call and the fixed increment
            // of 1 are written in one place only.
            Defines.Status status = GetRange(out min, out max, out inc);
            if (status == Defines.Status.Success)
            {
                range.Minimum = min;
                range.Maximum = max;
                range.Increment = inc;
            }
            return status;
        }
    }

    /// <summary>
    /// Subclass <see cref="uEye.AutoFeaturesSoftwareGain"/>
    /// </summary>
    public class AutoFeaturesSoftwareGain : IBaseSubCamera
    {

        internal AutoFeaturesSoftwareGain()
        {  }

        /// <summary>
        /// Hands the parent to the base. GetSupported reads m_CamParent, and the other methods read
        /// m_CameraHandle.
        /// </summary>
        public AutoFeaturesSoftwareGain(Camera parent) : base(parent)
        { }

        #region Set/Get
        /// <summary>
        /// Sends 1.0 or 0.0 with IS_SET_ENABLE_AUTO_GAIN. The status is returned as the native call
        /// gives it.
        /// </summary>
        public unsafe Defines.Status SetEnable(bool enable)
        {
            double d = 0;
            d = (enable ? 1 : 0);
            return uEye.Interface.SetAutoParameter.Func(m_CameraHandle, (int)uEye.Interface.SetAutoParameter.Command.IS_SET_ENABLE_AUTO_GAIN, &d, null);
        }

        public unsafe Defines.Status GetEnable(out bool enable)
        {
            Defines.Status status = Defines.Status.Success;
            double d = 0.0;
            status = uEye.Interface.SetAutoParameter.Func(m_CameraHandle, (int)uEye.Interface.SetAutoParameter.Command.IS_GET_ENABLE_AUTO_GAIN, &d, null);
            // Same truncating comparison as the framerate reader: 1.0 up to just under 2.0 reads
            // as enabled, and a failed call reads as false.
            enable = (status == Defines.Status.Success && (int)d == 1);
            return status;
        }

        /// <summary>
        /// Widens the int exactly to a double. No range check is made here, and negative values are
        /// passed on unchanged.
        /// </summary>
        public unsafe Defines.Status SetMax(int max)
        {
            double d = max;
            return uEye.Interface.SetAutoParameter.Func(m_CameraHandle, (int)uEye.Interface.SetAutoParameter.Command.IS_SET_AUTO_GAIN_MAX, &d, null);
        }

        /// <summary>
        /// max is set to 0 before the call and replaced only on success, so a failure looks like a
        /// maximum of 0.
        /// </summary>
        public unsafe Defines.Status GetMax(out int max)
        {
            Defines.Status status;
            double d = 0.0;
            max = 0;
            status = uEye.Interface.SetAutoParameter.Func(m_CameraHandle, (int)uEye.Interface.SetAutoParameter.Command.IS_GET_AUTO_GAIN_MAX, &d, null);
            if (status == Defines.Status.Success)
            {
                // Truncates toward zero, so a native 12.8 becomes 12.
                max = (int)d;
            }
            return status;
        }
        #endregion

        /// <summary>
        /// Gets the Supported
        /// </summary>
        /// <param name="supported">
        /// </param>
        /// <returns>See <see cref="uEye.Defines.Status"/>
        /// </returns>
        public Defines.Status GetSupported(out bool supported)
        {
            supported = false;
            Types.AutoFeature.Information info;
            Defines.Status status = m_CamParent.AutoFeatures.GetInfo(out info);
            if (status == Defines.Status.Success)
            {
                // Tests the Gain bit. The result stays false if GetInfo failed.
                supported = ((info.AutoAbility & Defines.AutoAbilityMode.Gain) == Defines.AutoAbilityMode.Gain);
            }
            return status;
        }

        #region Properties
        /// <summary>
        /// Drops the status in both directions: reads show false on failure, and failed writes go
        /// unreported.
        /// </summary>
        public bool Enabled
        {
            get
            {
                bool value;
                GetEnable(out value);
                return value;
            }
            set
            {
                SetEnable(value);
            }
        }

        /// <summary>
        /// A failed read returns 0, which cannot be told apart from a real maximum of 0 without
        /// calling GetMax.
        /// </summary>
        public int Maximum
        {
            get
            {
                int value;
                GetMax(out value);
                return value;
            }
            set
            {
                SetMax(value);
            }
        }

        /// <summary>
        /// Read-only. False covers both "missing" and "info unavailable".
        /// </summary>
        public bool Supported
        {
            get
            {
                bool value;
                GetSupported(out value);
                return value;
            }
        }
        #endregion
    }

    /// <summary>
    /// Subclass <see cref="uEye.AutoFeaturesSoftwareHysteresis"/>
    /// </summary>
    public class AutoFeaturesSoftwareHysteresis : IBaseSubCamera
    {

        internal AutoFeaturesSoftwareHysteresis()
        {  }

        /// <summary>
        /// Hands the parent to the base, which supplies the handle used by Set, Get and GetRange.
        /// </summary>
        public AutoFeaturesSoftwareHysteresis(Camera parent) : base(parent)
        { }

        #region Set/Get
        /// <summary>
        /// Widens the UInt32 to double exactly for the native call. The range from GetRange is not
        /// enforced here.
        /// </summary>
        public unsafe Defines.Status Set(UInt32 hysteresis)
        {
            double d = 0;
            d = hysteresis;
            return uEye.Interface.SetAutoParameter.Func(m_CameraHandle, (int)uEye.Interface.SetAutoParameter.Command.IS_SET_AUTO_HYSTERESIS, &d, null);
        }

        /// <summary>
        /// hysteresis is set to 0 before the call, so a failure returns 0.
        /// </summary>
        public unsafe Defines.Status Get(out UInt32 hysteresis)
        {
            Defines.Status status;
            double d = 0.0;
            hysteresis = 0;
            status = uEye.Interface.SetAutoParameter.Func(m_CameraHandle, (int)uEye.Interface.SetAutoParameter.Command.IS_GET_AUTO_HYSTERESIS, &d, null);
            if (status == Defines.Status.Success)
            {
                // Truncates the native double, so 7.6 comes back as 7.
                hysteresis = (UInt32)d;
            }
            return status;
        }
        #endregion

        /// <summary>
        /// Gets the range of supported values for <see cref="AutoFeaturesSoftwareHysteresis.Get"/> and <see cref="AutoFeaturesSoftwareHysteresis.Set"/>.
        /// </summary>
        /// <param name="min">Minimum value
        /// </param>
        /// <param name="max">Maximum value
        /// </param>
        /// <param name="inc">Increment
        /// </param>
        /// <returns>See <see cref="uEye.Defines.Status"/>
        /// </returns>
        public unsafe Defines.Status GetRange(out UInt32 min, out UInt32 max, out UInt32 inc)
        {
            // Same two-pointer range read as FrameSkip.GetRange, but with the hysteresis range
            // command.
            Defines.Status status;
            double d = 0.0;
            double d1 = 0.0;
            // Zeroed so that a failure returns 0, 0, 0.
            min = max = inc = 0;
            status = uEye.Interface.SetAutoParameter.Func(m_CameraHandle, (int)uEye.Interface.SetAutoParameter.Command.IS_GET_AUTO_HYSTERESIS_RANGE, &d, &d1);
            if (status == Defines.Status.Success)
            {
                min = (UInt32)d;
                max = (UInt32)d1;
                // The native range carries no step, so the increment is fixed at 1. For example,
                // min 0 and max 10 allow 11 settings.
                inc = 1;
            }
            return status;
        }

        /// <summary>see <see cref="GetRange(out UInt32, out UInt32, out UInt32)"/></summary>
        public Defines.Status GetRange(out Range<UInt32> range)
        {
            // Constructed before the call and returned even on failure, with its fields left as
            // constructed.
            range = new Range<UInt32>();
            UInt32 min;
            UInt32 max;
            UInt32 inc;
            // Reuses the three-output overload, so both overloads report the same bounds and
            // increment.
            Defines.Status status = GetRange(out min, out max, out inc);
            if (status == Defines.Status.Success)
            {
                range.Minimum = min;
                range.Maximum = max;
                range.Increment = inc;
            }
            return status;
        }
    }

    /// <summary>
    /// Subclass <see cref="uEye.AutoFeaturesSoftwarePeak"/>
    /// </summary>
    public class AutoFeaturesSoftwarePeak : IBaseSubCamera
    {

        internal AutoFeaturesSoftwarePeak()
        {  }

        /// <summary>
        /// Hands the parent to the base. This class uses only m_CameraHandle, and
        /// GetInternalConfiguration passes it to every native call.
        /// </summary>
        public AutoFeaturesSoftwarePeak(Camera parent) : base(parent)
        { }

        #region Set/Get
        /// <summary>
        /// Uses AutoParameter.Func instead of SetAutoParameter: a command number, a pointer, and
        /// the byte size of what it points to. The mode is sent as its underlying numeric value in
        /// a UInt32.
        /// </summary>
        public unsafe Defines.Status SetEnable(ActivateMode mode)
        {
            UInt32 n;
            n = (UInt32)mode;
            UInt32 cmd;
            cmd = (UInt32)uEye.Interface.AutoParameter.Command.IS_AES_CMD_SET_ENABLE;
            UInt32 cbSizeOfParam;
            // Marshal.SizeOf on a UInt32 gives 4, the size of the buffer whose address is passed.
            cbSizeOfParam = (System.UInt32)Marshal.SizeOf(n);
            return uEye.Interface.AutoParameter.Func(m_CameraHandle, cmd, &n, cbSizeOfParam);
        }

        /// <summary>
        /// Maps true and false to ActivateMode.Enable and Disable, then calls the mode overload, so
        /// both paths send the same command.
        /// </summary>
        public  Defines.Status SetEnable(bool enable)
        {
            ActivateMode mode;
            mode = (enable ? ActivateMode.Enable : ActivateMode.Disable);
            return this.SetEnable(mode);
        }

        /// <summary>
        /// Reads the raw UInt32 and casts it straight to ActivateMode, so a number with no named
        /// member comes back unchanged.
        /// </summary>
        public unsafe Defines.Status GetEnable(out ActivateMode mode)
        {
            Defines.Status status = Defines.Status.Success;
            UInt32 n;
            n = 0;
            UInt32 cmd;
            cmd = (UInt32)uEye.Interface.AutoParameter.Command.IS_AES_CMD_GET_ENABLE;
            UInt32 cbSizeOfParam;
            cbSizeOfParam = (System.UInt32)Marshal.SizeOf(n);
            status = uEye.Interface.AutoParameter.Func(m_CameraHandle, cmd, &n, cbSizeOfParam);
            // On failure the result is the cast of 0, not whatever the native side may have
            // written into n.
            mode = (ActivateMode)(status == Defines.Status.Success ? n : 0);
            return status;
        }

        /// <summary>
        /// Makes the same native read as the ActivateMode overload but turns the number into a
        /// bool.
        /// </summary>
        public unsafe Defines.Status GetEnable(out bool enable)
        {
            Defines.Status status = Defines.Status.Success;
            UInt32 n;
            n = 0;
            UInt32 cmd;
            cmd = (UInt32)uEye.Interface.AutoParameter.Command.IS_AES_CMD_GET_ENABLE;
            UInt32 cbSizeOfParam;
            cbSizeOfParam = (System.UInt32)Marshal.SizeOf(n);
            status = uEye.Interface.AutoParameter.Func(m_CameraHandle, cmd, &n, cbSizeOfParam);
            // Convert.ToBoolean treats any non-zero value as true, so n = 2 also gives true.
            // Failure gives false.
            enable = (status == Defines.Status.Success ? System.Convert.ToBoolean(n) : false);
            return status;
        }

        /// <summary>
        /// Reads the current configuration first, overwrites the fields taken from the managed
        /// object, then writes the whole struct back. Fields not assigned here keep the values just
        /// read.
        /// </summary>
        public Defines.Status SetConfiguration(AesPeakConfiguration configuration)
        {
            Defines.Status status = Defines.Status.Success;
            uEye.Interface.AutoParameter.Types.AES_PEAK_CONFIGURATION peakConfiguration;
            // If this read fails, nothing is written and the read status is returned.
            status = GetInternalConfiguration(out peakConfiguration, false);
            if (status == Defines.Status.Success)
            {
                // The user rectangle is copied field by field: width, height, then X and Y.
                peakConfiguration.rectUserAOI.s32Width = configuration.UserRect.Width;
                peakConfiguration.rectUserAOI.s32Height = configuration.UserRect.Height;
                peakConfiguration.rectUserAOI.s32X = configuration.UserRect.X;
                peakConfiguration.rectUserAOI.s32Y = configuration.UserRect.Y;
                peakConfiguration.nFrameSkip = configuration.FrameSkip;
                peakConfiguration.nHysteresis = configuration.Hysteresis;
                peakConfiguration.nReference = configuration.Reference;
                // convert AesPeakChannel to UINT
                peakConfiguration.nChannel = System.Convert.ToUInt32(configuration.Channel);
                // Only Minimum and Maximum of ShutterRange are sent; no increment is carried into
                // the struct.
                peakConfiguration.f64Minimum = configuration.ShutterRange.Minimum;
                peakConfiguration.f64Maximum = configuration.ShutterRange.Maximum;
                // convert AesPeakMode to UINT
                peakConfiguration.nMode = System.Convert.ToUInt32(configuration.Mode);
                // convert AesGranularity to UINT
                peakConfiguration.nGranularity = System.Convert.ToUInt32(configuration.Granularity);
                // The write status replaces the read status and becomes the result.
                status = SetInternalConfiguration(peakConfiguration);
            }
            return status;
        }
        #endregion

        /// <summary>
        /// Gets the Configuration
        /// </summary>
        /// <param name="configuration">
        /// </param>
        /// <returns>See <see cref="uEye.Defines.Status"/>
        /// </returns>
        public Defines.Status GetConfiguration(out AesPeakConfiguration configuration)
        {
            // configuration stays null unless the read succeeds, so callers must check the status
            // before dereferencing it.
            Defines.Status status = Defines.Status.Success;
            configuration = null;
            uEye.Interface.AutoParameter.Types.AES_PEAK_CONFIGURATION peakConfiguration;
            // The false flag picks the current settings rather than the defaults.
            status = this.GetInternalConfiguration(out peakConfiguration, false);
            if (status == Defines.Status.Success)
            {
                configuration = new AesPeakConfiguration();
                // The Rectangle constructor takes X, Y, width and height in that order, matching
                // the struct fields used here.
                configuration.UserRect = new System.Drawing.Rectangle(peakConfiguration.rectUserAOI.s32X, peakConfiguration.rectUserAOI.s32Y, peakConfiguration.rectUserAOI.s32Width, peakConfiguration.rectUserAOI.s32Height);
                configuration.FrameSkip = peakConfiguration.nFrameSkip;
                configuration.Hysteresis = peakConfiguration.nHysteresis;
                configuration.Reference = peakConfiguration.nReference;
                // convert UINT to AesPeakChannel
                configuration.Channel = (AesPeakChannel)(int)peakConfiguration.nChannel;
                // A new Range is created for each call, so the result shares nothing with earlier
                // results. Its Increment is not set from the struct.
                configuration.ShutterRange = new Range<double>();
                configuration.ShutterRange.Minimum = peakConfiguration.f64Minimum;
                configuration.ShutterRange.Maximum = peakConfiguration.f64Maximum;
                // convert UINT to AesPeakMode
                configuration.Mode = (AesPeakMode)(int)peakConfiguration.nMode;
                // convert UINT to AesGranularity
                configuration.Granularity = (AesGranularity)(int)peakConfiguration.nGranularity;
            }
            return status;
        }

        /// <summary>Gets the Configuration default settings.</summary>
        /// <param name="configuration">The default configuration.</param>
        /// <returns></returns>
        public Defines.Status GetConfigurationDefault(out AesPeakConfiguration configuration)
        {
            // Builds the same mapping as GetConfiguration. The only difference is the true flag,
            // which requests the default settings.
            Defines.Status status = Defines.Status.Success;
            configuration = null;
            uEye.Interface.AutoParameter.Types.AES_PEAK_CONFIGURATION peakConfiguration;
            status = GetInternalConfiguration(out peakConfiguration, true);
            if (status == Defines.Status.Success)
            {
                configuration = new AesPeakConfiguration();
                configuration.UserRect = new System.Drawing.Rectangle(peakConfiguration.rectUserAOI.s32X, peakConfiguration.rectUserAOI.s32Y, peakConfiguration.rectUserAOI.s32Width, peakConfiguration.rectUserAOI.s32Height);
                configuration.FrameSkip = peakConfiguration.nFrameSkip;
                configuration.Hysteresis = peakConfiguration.nHysteresis;
                configuration.Reference = peakConfiguration.nReference;
                // convert UINT to AesPeakChannel
                configuration.Channel = (AesPeakChannel)(int)peakConfiguration.nChannel;
                configuration.ShutterRange = new Range<double>();
                configuration.ShutterRange.Minimum = peakConfiguration.f64Minimum;
                configuration.ShutterRange.Maximum = peakConfiguration.f64Maximum;
                // convert UINT to AesPeakMode
                configuration.Mode = (AesPeakMode)(int)peakConfiguration.nMode;
                // convert UINT to AesGranularity
                configuration.Granularity = (AesGranularity)(int)peakConfiguration.nGranularity;
            }
            return status;
        }
        /// <summary>Gets the Configuration Range.</summary>
        /// <param name="range">The configuration range.</param>
        /// <returns></returns>
        public unsafe Defines.Status GetConfigurationRange(out AesPeakConfigurationRange range)
        {
            // Fills a range struct held in a local, with s32AesMode set to 1 as the configuration
            // helpers do, and leaves range null on failure.
            Defines.Status status = Defines.Status.Success;
            range = null;
            uEye.Interface.AutoParameter.Types.AES_PEAK_CONFIGURATION_RANGE peakConfiguration;
            peakConfiguration = new uEye.Interface.AutoParameter.Types.AES_PEAK_CONFIGURATION_RANGE();
            peakConfiguration.s32AesMode = 1;
            UInt32 cmd;
            cmd = (UInt32)uEye.Interface.AutoParameter.Command.IS_AES_CMD_GET_CONFIGURATION_RANGE;
            UInt32 cbSizeOfParam;
            // The size passed is the marshaled size of the range struct, not of the configuration
            // struct.
            cbSizeOfParam = (System.UInt32)Marshal.SizeOf(peakConfiguration);
            status = uEye.Interface.AutoParameter.Func(m_CameraHandle, cmd, &peakConfiguration, cbSizeOfParam);
            if (status == Defines.Status.Success)
            {
                range = new AesPeakConfigurationRange();
                range.FrameSkipRange = new Range<UInt32>();
                // The native bounds are signed. In the default unchecked context the cast keeps
                // non-negative values as they are, while -1 would become 4294967295.
                range.FrameSkipRange.Minimum = (UInt32)peakConfiguration.rangeFrameSkip.s32Min;
                range.FrameSkipRange.Maximum = (UInt32)peakConfiguration.rangeFrameSkip.s32Max;
                range.FrameSkipRange.Increment = (UInt32)peakConfiguration.rangeFrameSkip.s32Inc;
                range.HysteresisRange = new Range<UInt32>();
                range.HysteresisRange.Minimum = (UInt32)peakConfiguration.rangeHysteresis.s32Min;
                range.HysteresisRange.Maximum = (UInt32)peakConfiguration.rangeHysteresis.s32Max;
                range.HysteresisRange.Increment = (UInt32)peakConfiguration.rangeHysteresis.s32Inc;
                range.ReferenceRange = new Range<UInt32>();
                range.ReferenceRange.Minimum = (UInt32)peakConfiguration.rangeReference.s32Min;
                range.ReferenceRange.Maximum = (UInt32)peakConfiguration.rangeReference.s32Max;
                range.ReferenceRange.Increment = (UInt32)peakConfiguration.rangeReference.s32Inc;
            }
            return status;
        }


        /// <summary>
        /// Shared by GetConfiguration, GetConfigurationDefault and SetConfiguration.
        /// bDefaultConfiguration picks between the two GET commands, which fill the same struct.
        /// </summary>
        private unsafe Defines.Status GetInternalConfiguration(out uEye.Interface.AutoParameter.Types.AES_PEAK_CONFIGURATION peakConfiguration, bool bDefaultConfiguration)
        {
            peakConfiguration = new uEye.Interface.AutoParameter.Types.AES_PEAK_CONFIGURATION();
            // s32AesMode is set to 1 before every configuration or range call in this class.
            peakConfiguration.s32AesMode = 1;
            UInt32 cmd;
            // The default command fetches the defaults and the other the current settings; both
            // fill the same struct layout.
            cmd = bDefaultConfiguration ? (UInt32)uEye.Interface.AutoParameter.Command.IS_AES_CMD_GET_CONFIGURATION_DEFAULT : (UInt32)uEye.Interface.AutoParameter.Command.IS_AES_CMD_GET_CONFIGURATION;
            UInt32 cbSizeOfParam;
            // Gives the native side the marshaled byte size of the struct whose address follows.
            cbSizeOfParam = (System.UInt32)Marshal.SizeOf(peakConfiguration);
            // The out parameter may refer to a movable location, so fixed pins it before its
            // address goes to native code. The pointer is valid only inside this block, which is
            // why the call returns from within it.
            fixed (void* p = &peakConfiguration)
            {
                return uEye.Interface.AutoParameter.Func(m_CameraHandle, cmd, p, cbSizeOfParam);
            }
        }

        /// <summary>
        /// Takes the struct by value, so it can set s32AesMode and take the address of its own copy
        /// without pinning and without changing the caller's struct.
        /// </summary>
        private unsafe Defines.Status SetInternalConfiguration(uEye.Interface.AutoParameter.Types.AES_PEAK_CONFIGURATION peakConfiguration)
        {
            peakConfiguration.s32AesMode = 1;
            UInt32 cmd;
            cmd = (UInt32)uEye.Interface.AutoParameter.Command.IS_AES_CMD_SET_CONFIGURATION;
            UInt32 cbSizeOfParam;
            cbSizeOfParam = (System.UInt32)System.Runtime.InteropServices.Marshal.SizeOf(peakConfiguration);
            return uEye.Interface.AutoParameter.Func(m_CameraHandle, cmd, &peakConfiguration, cbSizeOfParam);
        }

    }


    /// <summary>
    /// Subclass <see cref="uEye.AutoFeaturesSoftwarePeakWhite"/>
    /// </summary>
    [Obsolete("Use Peak instead.")]
    public class AutoFeaturesSoftwarePeakWhite : IBaseSubCamera
    {

        /// <summary>
        /// Same parameterless construction as the other classes: only the base's constructor runs.
        /// </summary>
        internal AutoFeaturesSoftwarePeakWhite()
        {  }

        /// <summary>
        /// Hands the parent to the base, which supplies the handle used by every native call here.
        /// </summary>
        public AutoFeaturesSoftwarePeakWhite(Camera parent) : base(parent)
        { }

        #region Set/Get
        /// <summary>
        /// Sends IS_AES_CMD_SET_ENABLE with the same encoding as the Peak class, so enabling
        /// through either class issues the same native call.
        /// </summary>
        public unsafe Defines.Status SetEnable(ActivateMode mode)
        {
            UInt32 n;
            n = (UInt32)mode;
            UInt32 cmd;
            cmd = (UInt32)uEye.Interface.AutoParameter.Command.IS_AES_CMD_SET_ENABLE;
            UInt32 cbSizeOfParam;
            cbSizeOfParam = (System.UInt32)System.Runtime.InteropServices.Marshal.SizeOf(n);
            return uEye.Interface.AutoParameter.Func(m_CameraHandle, cmd, &n, cbSizeOfParam);
        }

        /// <summary>
        /// Turns the bool into Enable or Disable and calls the mode overload.
        /// </summary>
        public  Defines.Status SetEnable(bool enable)
        {
            ActivateMode mode;
            mode = (enable ? ActivateMode.Enable : ActivateMode.Disable);
            return this.SetEnable(mode);
        }

        /// <summary>
        /// Casts the raw UInt32 straight to ActivateMode. On failure the result is the cast of 0.
        /// </summary>
        public unsafe Defines.Status GetEnable(out ActivateMode mode)
        {
            Defines.Status status = Defines.Status.Success;
            UInt32 n;
            n = 0;
            UInt32 cmd;
            cmd = (UInt32)uEye.Interface.AutoParameter.Command.IS_AES_CMD_GET_ENABLE;
            UInt32 cbSizeOfParam;
            cbSizeOfParam = (System.UInt32)System.Runtime.InteropServices.Marshal.SizeOf(n);
            status = uEye.Interface.AutoParameter.Func(m_CameraHandle, cmd, &n, cbSizeOfParam);
            mode = (ActivateMode)(status == Defines.Status.Success ? n : 0);
            return status;
        }

        /// <summary>
        /// Any non-zero value reads as true through Convert.ToBoolean. A failed call gives false.
        /// </summary>
        public unsafe Defines.Status GetEnable(out bool enable)
        {
            Defines.Status status = Defines.Status.Success;
            UInt32 n;
            n = 0;
            UInt32 cmd;
            cmd = (UInt32)uEye.Interface.AutoParameter.Command.IS_AES_CMD_GET_ENABLE;
            UInt32 cbSizeOfParam;
            cbSizeOfParam = (System.UInt32)System.Runtime.InteropServices.Marshal.SizeOf(n);
            status = uEye.Interface.AutoParameter.Func(m_CameraHandle, cmd, &n, cbSizeOfParam);
            enable = (status == Defines.Status.Success ? System.Convert.ToBoolean(n) : false);
            return status;
        }

        /// <summary>
        /// Reads, updates and writes back, like Peak.SetConfiguration, but on the white
        /// configuration struct, which has no mode or granularity fields to copy. Nothing is
        /// written if the first read fails.
        /// </summary>
        public Defines.Status SetConfiguration(AesPeakWhiteConfiguration configuration)
        {
            Defines.Status status = Defines.Status.Success;
            uEye.Interface.AutoParameter.Types.AES_PEAK_WHITE_CONFIGURATION peakWhiteConfiguration;
            status = GetInternalConfiguration(out peakWhiteConfiguration, false);
            if (status == Defines.Status.Success)
            {
                peakWhiteConfiguration.f64Minimum = configuration.ShutterRange.Minimum;
                peakWhiteConfiguration.f64Maximum = configuration.ShutterRange.Maximum;
                // convert AesPeakWhiteChannel to UINT
                peakWhiteConfiguration.nChannel = System.Convert.ToUInt32(configuration.Channel);
                peakWhiteConfiguration.nFrameSkip = configuration.FrameSkip;
                peakWhiteConfiguration.nHysteresis = configuration.Hysteresis;
                peakWhiteConfiguration.nReference = configuration.Reference;
                peakWhiteConfiguration.rectUserAOI.s32Width = configuration.UserRect.Width;
                peakWhiteConfiguration.rectUserAOI.s32Height = configuration.UserRect.Height;
                peakWhiteConfiguration.rectUserAOI.s32X = configuration.UserRect.X;
                peakWhiteConfiguration.rectUserAOI.s32Y = configuration.UserRect.Y;
                // The write status becomes the result.
                status = SetInternalConfiguration(peakWhiteConfiguration);
            }
            return status;
        }
        #endregion

        #region Get
        /// <summary>
        /// Gets the Configuration
        /// </summary>
        /// <param name="configuration">
        /// </param>
        /// <returns>See <see cref="uEye.Defines.Status"/>
        /// </returns>
        public Defines.Status GetConfiguration(out AesPeakWhiteConfiguration configuration)
        {
            // configuration stays null unless the current-settings read succeeds.
            Defines.Status status = Defines.Status.Success;
            configuration = null;
            uEye.Interface.AutoParameter.Types.AES_PEAK_WHITE_CONFIGURATION peakWhiteConfiguration;
            status = this.GetInternalConfiguration(out peakWhiteConfiguration, false);
            if (status == Defines.Status.Success)
            {
                configuration = new AesPeakWhiteConfiguration();
                configuration.ShutterRange = new Range<double>();
                configuration.ShutterRange.Minimum = peakWhiteConfiguration.f64Minimum;
                configuration.ShutterRange.Maximum = peakWhiteConfiguration.f64Maximum;
                // convert UINT to AesPeakWhiteChannel
                configuration.Channel = (AesPeakWhiteChannel)(int)peakWhiteConfiguration.nChannel;
                configuration.FrameSkip = peakWhiteConfiguration.nFrameSkip;
                configuration.Hysteresis = peakWhiteConfiguration.nHysteresis;
                configuration.Reference = peakWhiteConfiguration.nReference;
                // Rebuilds the rectangle from the struct's X, Y, width and height, in the order
                // the Rectangle constructor expects.
                configuration.UserRect = new System.Drawing.Rectangle(peakWhiteConfiguration.rectUserAOI.s32X, peakWhiteConfiguration.rectUserAOI.s32Y, peakWhiteConfiguration.rectUserAOI.s32Width, peakWhiteConfiguration.rectUserAOI.s32Height);
            }
            return status;
        }

        /// <summary>Gets the Configuration default settings.</summary>
        /// <param name="configuration">The default configuration.</param>
        /// <returns></returns>
        public Defines.Status GetConfigurationDefault(out AesPeakWhiteConfiguration configuration)
        {
            // Same mapping as GetConfiguration, but the true flag requests the defaults.
            Defines.Status status = Defines.Status.Success;
            configuration = null;
            uEye.Interface.AutoParameter.Types.AES_PEAK_WHITE_CONFIGURATION peakWhiteConfiguration;
            status = this.GetInternalConfiguration(out peakWhiteConfiguration, true);
            if (status == Defines.Status.Success)
            {
                configuration = new AesPeakWhiteConfiguration();
                configuration.ShutterRange = new Range<double>();
                configuration.ShutterRange.Minimum = peakWhiteConfiguration.f64Minimum;
                configuration.ShutterRange.Maximum = peakWhiteConfiguration.f64Maximum;
                // convert UINT to AesPeakWhiteChannel
                configuration.Channel = (AesPeakWhiteChannel)(int)peakWhiteConfiguration.nChannel;
                configuration.FrameSkip = peakWhiteConfiguration.nFrameSkip;
                configuration.Hysteresis = peakWhiteConfiguration.nHysteresis;
                configuration.Reference = peakWhiteConfiguration.nReference;
                configuration.UserRect = new System.Drawing.Rectangle(peakWhiteConfiguration.rectUserAOI.s32X, peakWhiteConfiguration.rectUserAOI.s32Y, peakWhiteConfiguration.rectUserAOI.s32Width, peakWhiteConfiguration.rectUserAOI.s32Height);
            }
            return status;
        }

        /// <summary>Gets the Configuration Range.</summary>
        /// <param name="range">The configuration range.</param>
        /// <returns></returns>
        public unsafe Defines.Status GetConfigurationRange(out AesPeakWhiteConfigurationRange range)
        {
            // Works like Peak.GetConfigurationRange, but this struct's mode field is s32Mode,
            // which is set to 1 before the call.
            Defines.Status status = Defines.Status.Success;
            range = null;
            uEye.Interface.AutoParameter.Types.AES_PEAK_WHITE_CONFIGURATION_RANGE peakWhiteConfiguration;
            peakWhiteConfiguration = new uEye.Interface.AutoParameter.Types.AES_PEAK_WHITE_CONFIGURATION_RANGE();
            peakWhiteConfiguration.s32Mode = 1;
            UInt32 cmd;
            cmd = (UInt32)uEye.Interface.AutoParameter.Command.IS_AES_CMD_GET_CONFIGURATION_RANGE;
            UInt32 cbSizeOfParam;
            cbSizeOfParam = (System.UInt32)System.Runtime.InteropServices.Marshal.SizeOf(peakWhiteConfiguration);
            status = uEye.Interface.AutoParameter.Func(m_CameraHandle, cmd, &peakWhiteConfiguration, cbSizeOfParam);
            if (status == Defines.Status.Success)
            {
                range = new AesPeakWhiteConfigurationRange();
                range.FrameSkipRange = new Range<UInt32>();
                // Signed native bounds are cast unchecked to UInt32, so non-negative values keep
                // their value.
                range.FrameSkipRange.Minimum = (UInt32)peakWhiteConfiguration.rangeFrameSkip.s32Min;
                range.FrameSkipRange.Maximum = (UInt32)peakWhiteConfiguration.rangeFrameSkip.s32Max;
                range.FrameSkipRange.Increment = (UInt32)peakWhiteConfiguration.rangeFrameSkip.s32Inc;
                range.HysteresisRange = new Range<UInt32>();
                range.HysteresisRange.Minimum = (UInt32)peakWhiteConfiguration.rangeHysteresis.s32Min;
                range.HysteresisRange.Maximum = (UInt32)peakWhiteConfiguration.rangeHysteresis.s32Max;
                range.HysteresisRange.Increment = (UInt32)peakWhiteConfiguration.rangeHysteresis.s32Inc;
                range.ReferenceRange = new Range<UInt32>();
                range.ReferenceRange.Minimum = (UInt32)peakWhiteConfiguration.rangeReference.s32Min;
                range.ReferenceRange.Maximum = (UInt32)peakWhiteConfiguration.rangeReference.s32Max;
                range.ReferenceRange.Increment = (UInt32)peakWhiteConfiguration.rangeReference.s32Inc;
            }
            return status;
        }

        /// <summary>
        /// Pins the out struct with fixed before passing its address, and returns from inside the
        /// block while the pin is still held. The flag picks defaults or current settings.
        /// </summary>
        private unsafe Defines.Status GetInternalConfiguration(out uEye.Interface.AutoParameter.Types.AES_PEAK_WHITE_CONFIGURATION peakWhiteConfiguration, bool bDefaultConfiguration)
        {
            peakWhiteConfiguration = new uEye.Interface.AutoParameter.Types.AES_PEAK_WHITE_CONFIGURATION();
            peakWhiteConfiguration.s32Mode = 1;
            UInt32 cmd;
            cmd = bDefaultConfiguration ? (UInt32)uEye.Interface.AutoParameter.Command.IS_AES_CMD_GET_CONFIGURATION_DEFAULT : (UInt32)uEye.Interface.AutoParameter.Command.IS_AES_CMD_GET_CONFIGURATION;
            UInt32 cbSizeOfParam;
            cbSizeOfParam = (System.UInt32)Marshal.SizeOf(peakWhiteConfiguration);
            fixed (void* p = &peakWhiteConfiguration)
            {
                return uEye.Interface.AutoParameter.Func(m_CameraHandle, cmd, p, cbSizeOfParam);
            }
        }

        /// <summary>
        /// Works on its own copy of the struct, so setting s32Mode does not change the caller's
        /// value.
        /// </summary>
        private unsafe Defines.Status SetInternalConfiguration(uEye.Interface.AutoParameter.Types.AES_PEAK_WHITE_CONFIGURATION peakWhiteConfiguration)
        {
            peakWhiteConfiguration.s32Mode = 1;
            UInt32 cmd;
            cmd = (UInt32)uEye.Interface.AutoParameter.Command.IS_AES_CMD_SET_CONFIGURATION;
            UInt32 cbSizeOfParam;
            cbSizeOfParam = (System.UInt32)System.Runtime.InteropServices.Marshal.SizeOf(peakWhiteConfiguration);
            return uEye.Interface.AutoParameter.Func(m_CameraHandle, cmd, &peakWhiteConfiguration, cbSizeOfParam);
        }
        #endregion
    }


    /// <summary>
    /// Subclass <see cref="uEye.AutoFeaturesSoftwareReference"/>
    /// </summary>
    public class AutoFeaturesSoftwareReference : IBaseSubCamera
    {

        internal AutoFeaturesSoftwareReference()
        {  }

        /// <summary>
        /// Hands the parent to the base. Set, Get and GetDefault use the handle, and GetRange does
        /// not.
        /// </summary>
        public AutoFeaturesSoftwareReference(Camera parent) : base(parent)
        { }

        /// <summary>
        /// Widens to double exactly. The fixed bounds reported by GetRange are not enforced here.
        /// </summary>
        public unsafe Defines.Status Set(UInt32 reference)
        {
            double d = 0;
            d = reference;
            return uEye.Interface.SetAutoParameter.Func(m_CameraHandle, (int)uEye.Interface.SetAutoParameter.Command.IS_SET_AUTO_REFERENCE, &d, null);
        }

        /// <summary>
        /// Sets the result in one expression: the truncated double on success, 0 on failure.
        /// </summary>
        public unsafe Defines.Status Get(out UInt32 reference)
        {
            Defines.Status status = Defines.Status.Success;
            double d = 0.0;
            status = uEye.Interface.SetAutoParameter.Func(m_CameraHandle, (int)uEye.Interface.SetAutoParameter.Command.IS_GET_AUTO_REFERENCE, &d, null);
            reference = (status == Defines.Status.Success ? (UInt32)d : 0);
            return status;
        }

        /// <summary>
        /// Gets the range of supported values for <see cref="uEye.AutoFeaturesSoftwareReference.Get"/> and <see cref="uEye.AutoFeaturesSoftwareReference.Set"/>.
        /// </summary>
        /// <param name="min">Minimum value
        /// </param>
        /// <param name="max">Maximum value
        /// </param>
        /// <param name="inc">Increment value.
        /// </param>
        /// <returns>See <see cref="uEye.Defines.Status"/>
        /// </returns>
        public Defines.Status GetRange(out UInt32 min, out UInt32 max, out UInt32 inc)
        {
            // Bounds come from constants, not from the camera, so this method never touches
            // m_CameraHandle and always returns Success.
            min = (UInt32)uEye.Interface.SetAutoParameter.Values.IS_MIN_AUTO_BRIGHT_REFERENCE;
            max = (UInt32)uEye.Interface.SetAutoParameter.Values.IS_MAX_AUTO_BRIGHT_REFERENCE;
            // The constants give no step, so the increment is fixed at 1.
            inc = 1;
            return Defines.Status.Success;
        }

        /// <summary>
        /// Repeats the constants instead of calling the three-output overload, so a change to the
        /// bounds must be made in both overloads.
        /// </summary>
        public Defines.Status GetRange(out Range<UInt32> range)
        {
            range = new Range<uint>();
            range.Minimum = (uint)uEye.Interface.SetAutoParameter.Values.IS_MIN_AUTO_BRIGHT_REFERENCE;
            range.Maximum = (uint)uEye.Interface.SetAutoParameter.Values.IS_MAX_AUTO_BRIGHT_REFERENCE;
            range.Increment = 1;
            return Defines.Status.Success;
        }

        /// <summary>
        /// Reads the default reference with IS_GET_AUTO_REFERENCE_DEF. It truncates the same way as
        /// Get and returns 0 on failure.
        /// </summary>
        public unsafe Defines.Status GetDefault(out UInt32 value)
        {
            Defines.Status status = Defines.Status.Success;
            double d = 0.0;
            status = uEye.Interface.SetAutoParameter.Func(m_CameraHandle, (int)uEye.Interface.SetAutoParameter.Command.IS_GET_AUTO_REFERENCE_DEF, &d, null);
            value = (status == Defines.Status.Success ? (UInt32)d : 0);
            return status;
        }
    }

    /// <summary>
    /// Subclass <see cref="uEye.AutoFeaturesSoftwareShutter"/>
    /// </summary>
    public class AutoFeaturesSoftwareShutter : IBaseSubCamera
    {

        internal AutoFeaturesSoftwareShutter()
        {  }

        /// <summary>
        /// Hands the parent to the base. GetSupported reads m_CamParent, and the rest use the
        /// handle.
        /// </summary>
        public AutoFeaturesSoftwareShutter(Camera parent) : base(parent)
        { }

        #region Set/Get
        /// <summary>
        /// Sends 1.0 or 0.0 with IS_SET_ENABLE_AUTO_SHUTTER and returns the native status.
        /// </summary>
        public unsafe Defines.Status SetEnable(bool enable)
        {
            double d = 0;
            d = (enable ? 1 : 0);
            return uEye.Interface.SetAutoParameter.Func(m_CameraHandle, (int)uEye.Interface.SetAutoParameter.Command.IS_SET_ENABLE_AUTO_SHUTTER, &d, null);
        }

        /// <summary>
        /// Disable and Enable go through the boolean enable command. Once instead sends
        /// IS_SET_AUTO_BRIGHTNESS_ONCE and leaves the shutter enable flag as it is. Any other value
        /// matches no case, sends nothing and returns Success.
        /// </summary>
        public unsafe Defines.Status SetEnable(ActivateMode activateMode)
        {
            Defines.Status status = Defines.Status.Success;
            switch (activateMode)
            {
                case ActivateMode.Disable:
                    status = this.SetEnable(false);
                    break;

                case ActivateMode.Enable:
                    status = this.SetEnable(true);
                    break;

                case ActivateMode.Once:
                    {
                        // The once command receives 1.0 as its value.
                        double d = 1;
                        status = uEye.Interface.SetAutoParameter.Func(m_CameraHandle, (int)uEye.Interface.SetAutoParameter.Command.IS_SET_AUTO_BRIGHTNESS_ONCE, &d, null);
                        break;
                    }
            }
            return status;
        }

        public unsafe Defines.Status GetEnable(out bool enable)
        {
            Defines.Status status = Defines.Status.Success;
            double d = 0.0;
            status = uEye.Interface.SetAutoParameter.Func(m_CameraHandle, (int)uEye.Interface.SetAutoParameter.Command.IS_GET_ENABLE_AUTO_SHUTTER, &d, null);
            // Truncating comparison: values from 1.0 up to just under 2.0 read as enabled, and a
            // failure reads as false.
            enable = (status == Defines.Status.Success && (int)d == 1);
            return status;
        }

        /// <summary>
        /// Checks the once state first, and it takes precedence; the enable flag is read only when
        /// once is not exactly 1. For example, once = 1 gives Once even if enable is 1, while once
        /// = 0 and enable = 1 gives Enable.
        /// </summary>
        public unsafe Defines.Status GetEnable(out ActivateMode activateMode)
        {
            Defines.Status status = Defines.Status.Success;
            bool enabled = false;
            // Disable is the value left whenever either native call fails.
            activateMode = ActivateMode.Disable;
            double d = 0.0;
            status = uEye.Interface.SetAutoParameter.Func(m_CameraHandle, (int)uEye.Interface.SetAutoParameter.Command.IS_GET_AUTO_BRIGHTNESS_ONCE, &d, null);
            if (status == Defines.Status.Success)
            {
                if (d == 1)
                {
                    activateMode = ActivateMode.Once;
                }
                else
                {
                    // The second call's status replaces the first. If it fails, activateMode stays
                    // Disable.
                    status = this.GetEnable(out enabled);
                    if (status == Defines.Status.Success)
                    {
                        activateMode = (enabled ? ActivateMode.Enable : ActivateMode.Disable);
                    }
                }
            }
            return status;
        }

        /// <summary>
        /// Passed as a double without conversion, so a fractional maximum keeps its value.
        /// </summary>
        public unsafe Defines.Status SetMax(double max)
        {
            double d = max;
            return uEye.Interface.SetAutoParameter.Func(m_CameraHandle, (int)uEye.Interface.SetAutoParameter.Command.IS_SET_AUTO_SHUTTER_MAX, &d, null);
        }

        /// <summary>
        /// Unlike the integer getters, no truncation happens here. max stays 0 on failure.
        /// </summary>
        public unsafe Defines.Status GetMax(out double max)
        {
            Defines.Status status;
            double d = 0.0;
            max = 0;
            status = uEye.Interface.SetAutoParameter.Func(m_CameraHandle, (int)uEye.Interface.SetAutoParameter.Command.IS_GET_AUTO_SHUTTER_MAX, &d, null);
            if (status == Defines.Status.Success)
            {
                max = d;
            }
            return status;
        }
        #endregion

        /// <summary>
        /// Gets the Supported
        /// </summary>
        /// <param name="supported">
        /// </param>
        /// <returns>See <see cref="uEye.Defines.Status"/>
        /// </returns>
        public Defines.Status GetSupported(out bool supported)
        {
            supported = false;
            Types.AutoFeature.Information info;
            Defines.Status status = m_CamParent.AutoFeatures.GetInfo(out info);
            if (status == Defines.Status.Success)
            {
                // Tests the Shutter bit. The result is false if GetInfo failed.
                supported = ((info.AutoAbility & Defines.AutoAbilityMode.Shutter) == Defines.AutoAbilityMode.Shutter);
            }
            return status;
        }

        #region Properties
        /// <summary>
        /// Uses only the bool overloads, so it reads just IS_GET_ENABLE_AUTO_SHUTTER and does not
        /// show a Once state. Read failures show as false.
        /// </summary>
        public bool Enabled
        {
            get
            {
                bool value;
                GetEnable(out value);
                return value;
            }
            set
            {
                SetEnable(value);
            }
        }

        /// <summary>
        /// Drops the status: a failed read returns 0, and a failed write goes unreported.
        /// </summary>
        public double Maximum
        {
            get
            {
                double value;
                GetMax(out value);
                return value;
            }
            set
            {
                SetMax(value);
            }
        }

        /// <summary>
        /// Read-only. False when the bit is clear or when GetInfo fails.
        /// </summary>
        public bool Supported
        {
            get
            {
                bool value;
                GetSupported(out value);
                return value;
            }
        }
        #endregion
    }
}
