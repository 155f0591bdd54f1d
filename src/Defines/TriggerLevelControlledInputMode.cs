/*
 * Switch for level-controlled trigger input: Off is zero, On is one.
 */
namespace uEye.Defines
{
  public enum TriggerLevelControlledInputMode
  {
    Off = 0,
    On = 1
  }
}
