namespace uEye.Defines
{
  /// <summary>Source of the timeout to restart the capture.</summary>
  public enum TimeoutMode
  {
    /// <summary>Restart the capture on timeout while a trigger has been selected.</summary>
    Trigger = 0x00
  }
}
