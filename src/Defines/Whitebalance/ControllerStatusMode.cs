using System;

namespace uEye.Defines.Whitebalance
{
  /// <summary>
  /// These states are separate bits, and zero has no name.
  /// </summary>
  [Flags]
  public enum ControllerStatusMode
  {
    Adjusting = 0x01,  //!< The controller is running.
    Finished = 0x02,  //!< The controller is finished.
    Disabled = 0x04,  //!< The controller is disabled.
  }
}
