/*
 * Describes one sequencer transition: the next set to move to and the trigger source and
 * activation attached to it.
 */
namespace uEye.Types
{
    public class SequencerPath
    {
        public SequencerPath()
        { }
        /// <summary>
        /// Takes the source before the activation though it assigns them in the other order; the
        /// parameterless constructor leaves NextSet at 0 and both enums at 0.
        /// </summary>
        public SequencerPath(uint nextSet, uEye.Defines.SequencerTriggerSource source, uEye.Defines.SequencerTriggerActivation activation)
        {
            NextSet = nextSet;
            TriggerActivation = activation;
            TriggerSource = source;
        }
        public uint NextSet { get; set; }
        public uEye.Defines.SequencerTriggerActivation TriggerActivation { get; set; }
        public uEye.Defines.SequencerTriggerSource TriggerSource { get; set; }
    }
}
