/*
 * Describes the limits for multiple integration: ranges for integration, pause and cycle times in
 * milliseconds, a step size for each, a minimum trigger cycle and duration, and the allowed number
 * of cycles. All members are stored as given; the granularities are separate doubles, not copied
 * into the Increment of the matching Range, and the three time ranges and NumberOfCycles are null
 * until set.
 */
using System;

namespace uEye.Types
{
    public class MultiIntegrationScope
    {
        public Range<double> Integration_ms { set { _RangeIntegration_ms = value; } get { return _RangeIntegration_ms; } }
        public Range<double> Pause_ms { set { _RangePause_ms = value; } get { return _RangePause_ms; } }
        public Range<double> Cycle_ms { set { _RangeCycle_ms = value; } get { return _RangeCycle_ms; } }

        /// <summary>
        /// These start at 0 on a new instance, and nothing here rounds a value to a multiple of
        /// them.
        /// </summary>
        public double IntegrationGranularity_ms { set { _f64IntegrationGranularity_ms = value; } get { return _f64IntegrationGranularity_ms; } }
        public double PauseGranularity_ms { set { _f64PauseGranularity_ms = value; } get { return _f64PauseGranularity_ms; } }
        public double CycleGranularity_ms { set { _f64CycleGranularity_ms = value; } get { return _f64CycleGranularity_ms; } }

        /// <summary>
        /// Plain doubles with no link to Cycle_ms; a trigger limit is not checked against the cycle
        /// range.
        /// </summary>
        public double MinTriggerCycle_ms { set { _f64MinTriggerCycle_ms = value; } get { return _f64MinTriggerCycle_ms; } }
        public double MinTriggerDuration_ms { set { _f64MinTriggerDuration_ms = value; } get { return _f64MinTriggerDuration_ms; } }

        public Range<uint> NumberOfCycles { set { _RangeNumberOfCycles = value; } get { return _RangeNumberOfCycles; } }


        Range<double> _RangeIntegration_ms;
        Range<double> _RangePause_ms;
        Range<double> _RangeCycle_ms;

        double _f64IntegrationGranularity_ms;
        double _f64PauseGranularity_ms;
        double _f64CycleGranularity_ms;

        double _f64MinTriggerCycle_ms;
        double _f64MinTriggerDuration_ms;

        Range<uint> _RangeNumberOfCycles;
    }
}
