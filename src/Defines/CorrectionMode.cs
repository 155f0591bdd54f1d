namespace uEye.Defines
{
    /// <summary>Correction modes.</summary>
    public enum CorrectionMode
    {
        /// <summary>All correction disabled</summary>
        Disabled = 0,
        /// <summary>Sensor correction enabled</summary>
        SensorCorrection = 1,
        /// <summary>camera correction enabled</summary>
        CameraCorrection = 2,
        /// <summary>Software correction enabled</summary>
        SoftwareCorrection = 4,
    }
}
