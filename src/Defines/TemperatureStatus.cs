namespace uEye.Defines
{
  /// <summary> Device temperature status. </summary>
  public enum TemperatureStatus
  {
    /// <summary> Normal temperature, can run as long as you want. </summary>
    Normal = 0x00,

    /// <summary> Warning temperature, camera will continue to work but image quality may have slightly deteriorated. 
    /// Also video or other long-running operations are not recommended.</summary>
    Warning = 0x01,

    /// <summary> Critical temperature, camera stops imaging and aborts all imaging related videos or other operation.</summary>
    Critical = 0x02,
  }
}
