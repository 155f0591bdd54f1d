/*
 * Reports the sensor scaler's current mode and factor, the number of steps, the allowed factor
 * range and the list of supported modes. As a class it is shared by reference, and its range and
 * mode list start as real objects rather than null.
 */
using System;
using System.Collections.Generic;

namespace uEye.Types
{
    public class SensorScalerInformation
    {
        public uEye.Defines.SensorScalerMode CurrentMode
        {
            set
            {
                m_CurrMode = value;
            }
            get
            {
                return m_CurrMode;
            }
        }

        public int NumberOfSteps
        {
            set
            {
                m_s32NumberOfSteps = value;
            }
            get
            {
                return m_s32NumberOfSteps;
            }
        }

        public Range<double> FactorRange
        {
            set
            {
                m_FactorRange = value;
            }
            get
            {
                return m_FactorRange;
            }
        }

        /// <summary>
        /// Not checked against FactorRange; any double is accepted.
        /// </summary>
        public double FactorCurrent
        {
            set
            {
                m_f64CurrFactor = value;
            }
            get
            {
                return m_f64CurrFactor;
            }
        }

        public List<uEye.Defines.SensorScalerMode> SupportedModes
        {
            set
            {
                m_supportedModes = value;
            }
            get
            {
                return m_supportedModes;
            }
        }


        uEye.Defines.SensorScalerMode m_CurrMode;
        int m_s32NumberOfSteps;
        /// <summary>
        /// Starts as a Range with Minimum, Maximum and Increment all 0, which IsValid accepts since
        /// 0 &lt;= 0.
        /// </summary>
        Range<double> m_FactorRange = new Range<double>();
        double m_f64CurrFactor;
        /// <summary>
        /// Starts empty; the setter can replace it, including with null, and the getter hands out
        /// the live list, so callers can add modes in place.
        /// </summary>
        List<uEye.Defines.SensorScalerMode> m_supportedModes = new List<uEye.Defines.SensorScalerMode>();
    }
}
