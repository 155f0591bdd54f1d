/*
 * Trigger modes; Hi_Lo, Lo_Hi, Software and the _Pre modes add Continuous, e.g. Hi_Lo = 0x1001.
 */
namespace uEye.Defines
{
  public enum TriggerMode
  {
    Continuous = 0x1000,
    Off = 0,
    Hi_Lo = (1 + Continuous),
    Lo_Hi = (2 + Continuous),
    Software = 8 + Continuous,
    Hi_Lo_Sync = 16,
    Lo_Hi_Sync = 32,
    Hi_Lo_Pre = 64 + Continuous,
    Lo_Hi_Pre = 128 + Continuous,
  }
}
