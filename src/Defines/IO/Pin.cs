namespace uEye.Defines.IO
{
  /// <summary> Identifiers of GPIO connector pins. </summary>
  public enum Pin
  {
    /// <summary> Pin counting from zero </summary>
    None = 0x00,

    /// <summary> Pin #1 </summary>
    Trigger = 0x01, 

    /// <summary> Pin #2 </summary>
    Gpio1 = 0x02,

    /// <summary> Pin #3 </summary>
    Gpio2 = 0x03
  }
}
