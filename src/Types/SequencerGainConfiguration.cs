/*
 * Sequencer gain values: one master value and one per color channel.
 */
namespace uEye.Types
{
  using System;

  using uEye;
  using uEye.Defines;

  public struct SequencerGainConfiguration
  {
    public Int32 Master;

    public Int32 Red;

    public Int32 Green;

    public Int32 Blue;
  }
}
