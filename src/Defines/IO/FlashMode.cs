namespace uEye.Defines.IO
{
  /// <summary> Flash modes.</summary>
  public enum FlashMode
  {
    /// <summary> Disable flash here</summary>
    Off = 0x00,

    /// <summary> Trigger with low active signal</summary>
    TriggerLowActive = 0x01,

    /// <summary> Trigger with  high active signal</summary>
    TriggerHighActive = 0x02,

    /// <summary> GPIOs to constant high level</summary>
    ConstantHigh = 0x03,

    /// <summary> GPIOs to constant low level</summary>
    ConstantLow = 0x04,

    /// <summary> Like freerun high using a GPIO</summary>
    FreerunLowActive = 0x05,

    /// <summary> Like freerun low using a GPIO</summary>
    FreerunHighActive = 0x06,
  }
}
