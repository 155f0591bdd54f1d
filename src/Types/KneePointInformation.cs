/*
 * Reports knee-point capabilities: how many knee points are supported and in use, the permitted X
 * and Y value ranges and a default list of points. The struct stores these without cross-checking
 * them, so the used count is not compared with the supported count or with the length of
 * DefaultKneePointList.
 */
using System;

namespace uEye.Types
{
    public struct KneePointInformation
    {
        public int NumberOfSupportedKneepoints
        {
            set
            {
                m_s32NumberOfSupportedKneepoints = value;
            }
            get
            {
                return m_s32NumberOfSupportedKneepoints;
            }
        }

        public int NumberOfUsedKneepoints
        {
            set
            {
                m_s32NumberOfUsedKneepoints = value;
            }
            get
            {
                return m_s32NumberOfUsedKneepoints;
            }
        }

        /// <summary>
        /// Range&lt;double&gt; is a class, so RangeValueX and RangeValueY are null on a default
        /// instance.
        /// </summary>
        public Range<double> RangeValueX
        {
            set
            {
                m_rangeValueX = value;
            }
            get
            {
                return m_rangeValueX;
            }
        }

        public Range<double> RangeValueY
        {
            set
            {
                m_rangeValueY = value;
            }
            get
            {
                return m_rangeValueY;
            }
        }

        /// <summary>
        /// The array is stored and returned by reference, so editing its elements changes the list
        /// seen by every copy of this struct; it is null until assigned.
        /// </summary>
        public Point<double>[] DefaultKneePointList
        {
            set
            {
                m_DefaultKneePointList = value;
            }
            get
            {
                return m_DefaultKneePointList;
            }
        }

        private int m_s32NumberOfSupportedKneepoints;
        private int m_s32NumberOfUsedKneepoints;
        private Range<double> m_rangeValueX;
        private Range<double> m_rangeValueY;
        private Point<double>[] m_DefaultKneePointList;
    }
}
