/*
 * Groups the camera's feature accessor objects behind one object, which Device creates and exposes
 * through its Feature property. The public constructor hands every sub-object the same parent
 * Camera. The internal parameterless constructor builds them with their own parameterless
 * constructors instead. Either way, no field is null once construction ends. The class makes no
 * native calls itself: callers pick a feature through a property and call methods on the returned
 * object, and the setters simply swap in another object.
 */
namespace uEye
{
    public class DeviceFeature : IBaseSubCamera
    {
        /// <summary>
        /// Each field holds one feature accessor. Both constructors fill every one of them, so each
        /// getter returns a non-null object until a setter stores something else.
        /// </summary>
        private DeviceFeatureLog m_Log;
        private DeviceFeatureAlternativeTriggerMode _AlternativeTriggerMode;
        private DeviceFeatureBlackReference _BlackReference;
        private DeviceFeatureSensorBitDepth _SensorBitDepth;
        private DeviceFeatureNoiseReduction _NoiseReduction;
        private DeviceFeatureTimestamp _Timestamp;
        private DeviceFeatureTemperature _Temperature;
        private DeviceFeatureJpegCompression _JpegCompression;
        private DeviceFeatureAOIMerge _AoiMerge;
        private DeviceFeatureFpnCorrection _FpnCorrection;
        private DeviceFeatureSensorSourceGain _SensorSourceGain;

        private DeviceFeatureLinescan m_Linescan;
        private DeviceFeatureShutter m_ShutterMode;
        private DeviceFeatureXSHSMode m_XSHSMode;
        private DeviceFeatureImageEffect _ImageEffect;
        private DeviceFeatureMultiIntegration _MultiIntegration;
        private DeviceFeatureWideDynamicRange _WideDynamicRange;
        private DeviceFeatureMemoryMode _MemoryMode;
        private DeviceFeatureRepeatedStartConditionI2C _RepeatedStartCoditionI2C;
        private DeviceFeatureExternalInterface _ExternalInterface;
        private DeviceFeatureEndOfExposure _EndOfExposure;

        /// <summary>
        /// Passes camParent to the base and to every sub-object, so all of them share one parent
        /// camera; Device builds this object the same way in its own public constructor.
        /// </summary>
        public DeviceFeature(Camera camParent)
            : base(camParent) //!<@brief Constructor calls parent constructor then creates the device feature objects.
        {
            // The order of these assignments has no effect inside this class: no sub-object is
            // handed another, and each receives only camParent.
            m_Linescan = new DeviceFeatureLinescan(camParent);
            m_ShutterMode = new DeviceFeatureShutter(camParent);
            m_XSHSMode = new DeviceFeatureXSHSMode(camParent);
            m_Log = new DeviceFeatureLog(camParent);
            _AlternativeTriggerMode = new DeviceFeatureAlternativeTriggerMode(camParent);
            _AoiMerge = new DeviceFeatureAOIMerge(camParent);
            _BlackReference = new DeviceFeatureBlackReference(camParent);
            _FpnCorrection = new DeviceFeatureFpnCorrection(camParent);
            _SensorSourceGain = new DeviceFeatureSensorSourceGain(camParent);
            _SensorBitDepth = new DeviceFeatureSensorBitDepth(camParent);
            _Temperature = new DeviceFeatureTemperature(camParent);
            _JpegCompression = new DeviceFeatureJpegCompression(camParent);
            _NoiseReduction = new DeviceFeatureNoiseReduction(camParent);
            _Timestamp = new DeviceFeatureTimestamp(camParent);
            _ImageEffect = new DeviceFeatureImageEffect(camParent);
            _MultiIntegration = new DeviceFeatureMultiIntegration(camParent);
            _WideDynamicRange = new DeviceFeatureWideDynamicRange(camParent);
            _MemoryMode = new DeviceFeatureMemoryMode(camParent);
            _RepeatedStartCoditionI2C = new DeviceFeatureRepeatedStartConditionI2C(camParent);
            _ExternalInterface = new DeviceFeatureExternalInterface(camParent);
            _EndOfExposure = new DeviceFeatureEndOfExposure(camParent);
        }


        /// <summary>
        ///  Empty Constructor for an API misuse
        /// </summary>
        internal DeviceFeature()
        {
            // Mirrors the public constructor using each type's parameterless constructor; Device's
            // internal constructor reaches this path, and no parent Camera is passed to any
            // sub-object from here.
            m_Linescan = new DeviceFeatureLinescan();
            m_ShutterMode = new DeviceFeatureShutter();
            m_XSHSMode = new DeviceFeatureXSHSMode();
            m_Log = new DeviceFeatureLog();
            _AlternativeTriggerMode = new DeviceFeatureAlternativeTriggerMode();
            _AoiMerge = new DeviceFeatureAOIMerge();
            _BlackReference = new DeviceFeatureBlackReference();
            _FpnCorrection = new DeviceFeatureFpnCorrection();
            _SensorSourceGain = new DeviceFeatureSensorSourceGain();
            _SensorBitDepth = new DeviceFeatureSensorBitDepth();
            _Temperature = new DeviceFeatureTemperature();
            _JpegCompression = new DeviceFeatureJpegCompression();
            _NoiseReduction = new DeviceFeatureNoiseReduction();
            _Timestamp = new DeviceFeatureTimestamp();
            _ImageEffect = new DeviceFeatureImageEffect();
            _MultiIntegration = new DeviceFeatureMultiIntegration();
            _WideDynamicRange = new DeviceFeatureWideDynamicRange();
            _MemoryMode = new DeviceFeatureMemoryMode();
            _RepeatedStartCoditionI2C = new DeviceFeatureRepeatedStartConditionI2C();
            _ExternalInterface = new DeviceFeatureExternalInterface();
            _EndOfExposure = new DeviceFeatureEndOfExposure();
        }


        /// <summary>
        /// Every property in this class is a plain pass-through to its field: the getter returns
        /// the stored object, and the setter stores the given one without a null check or any other
        /// validation.
        /// </summary>
        public DeviceFeatureLog Log
        {
            // Assigning here replaces the object only for later reads through this DeviceFeature;
            // a reference a caller took earlier still points at the old object.
            set { m_Log = value; }
            get { return m_Log; }
        }

        /// <summary>
        /// The returned accessor checks for a parent camera and accepts only the Off and On modes
        /// before making any native call.
        /// </summary>
        public DeviceFeatureAlternativeTriggerMode AlternativeTriggerMode
        {
            set { _AlternativeTriggerMode = value; }
            get { return _AlternativeTriggerMode; }
        }

        public DeviceFeatureBlackReference BlackReference
        {
            set { _BlackReference = value; }
            get { return _BlackReference; }
        }

        public DeviceFeatureSensorBitDepth SensorBitDepth
        {
            set { _SensorBitDepth = value; }
            get { return _SensorBitDepth; }
        }

        public DeviceFeatureNoiseReduction NoiseReduction
        {
            set { _NoiseReduction = value; }
            get { return _NoiseReduction; }
        }

        public DeviceFeatureTimestamp Timestamp
        {
            set { _Timestamp = value; }
            get { return _Timestamp; }
        }

        public DeviceFeatureTemperature Temperature
        {
            set { _Temperature = value; }
            get { return _Temperature; }
        }

        public DeviceFeatureJpegCompression JpegCompression
        {
            set { _JpegCompression = value; }
            get { return _JpegCompression; }
        }

        /// <summary>
        /// The returned object's Vertical member groups the position, additional position and
        /// height accessors for the vertical AOI merge.
        /// </summary>
        public DeviceFeatureAOIMerge AoiMerge
        {
            set { _AoiMerge = value; }
            get { return _AoiMerge; }
        }

        public DeviceFeatureFpnCorrection FpnCorrection
        {
            set { _FpnCorrection = value; }
            get { return _FpnCorrection; }
        }

        public DeviceFeatureSensorSourceGain SensorSourceGain
        {
            set { _SensorSourceGain = value; }
            get { return _SensorSourceGain; }
        }

/// <summary>
/// Getter to DeviceFeatureLinescan Object that runs in current camera 
/// </summary>
public DeviceFeatureLinescan Linescan
{ 
  // The setter stores the value as given, so passing null makes this getter return null
  // afterwards.
  set { m_Linescan = value; } 
  get { return m_Linescan; }  
}

/// <summary>
/// Getter to DeviceFeatureShutter Object that runs in current camera 
/// </summary>
public DeviceFeatureShutter ShutterMode
{ 
  set { m_ShutterMode = value; } 
  get { return m_ShutterMode; }  
}

/// <summary>
/// Getter to DeviceFeatureXSHSMode Object that runs in current camera 
/// </summary>
public DeviceFeatureXSHSMode XSHSMode
{ 
  set { m_XSHSMode = value; } 
  get { return m_XSHSMode; }  
}

        /// <summary>
        /// Like every other property here, the getter does no work of its own; all camera access
        /// happens in the returned object's methods.
        /// </summary>
        public DeviceFeatureImageEffect ImageEffect
        {
            set { _ImageEffect = value; }
            get { return _ImageEffect; }
        }

        public DeviceFeatureMultiIntegration MultiIntegration
        {
            set { _MultiIntegration = value; }
            get { return _MultiIntegration; }
        }

        public DeviceFeatureWideDynamicRange WideDynamicRange
        {
            set { _WideDynamicRange = value; }
            get { return _WideDynamicRange; }
        }

        public DeviceFeatureMemoryMode MemoryMode
        {
            set { _MemoryMode = value; }
            get { return _MemoryMode; }
        }

        public DeviceFeatureRepeatedStartConditionI2C RepeatedStartCoditionI2C
        {
            set { _RepeatedStartCoditionI2C = value; }
            get { return _RepeatedStartCoditionI2C; }
        }

        public DeviceFeatureExternalInterface ExternalInterface
        {
            set { _ExternalInterface = value; }
            get { return _ExternalInterface; }
        }

        /// <summary>
        /// The returned accessor only reports whether the end-of-exposure bit is set in the
        /// camera's supported-features mask.
        /// </summary>
        public DeviceFeatureEndOfExposure EndOfExposure
        {
            set { _EndOfExposure = value; }
            get { return _EndOfExposure; }
        }
    }
}
