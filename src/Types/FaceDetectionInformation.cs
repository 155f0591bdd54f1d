/*
 * Describes one detected face: its position, size, angle, posture and a system timestamp, each
 * kept by a plain field accessor. The struct is copied by value, but FacePosition and FaceSize are
 * class instances, so copies share those objects and a change made through one copy's
 * FacePosition.X is seen by the others.
 */
using System;

namespace uEye.Types
{
    public struct FaceDetectionInformation
    {
        /// <summary>
        /// Null on a default instance, as is FaceSize, since Point&lt;int&gt; and Size&lt;int&gt;
        /// are classes.
        /// </summary>
        public Point<int> FacePosition
        {
            set
            {
                m_FacePosition = value;
            }
            get
            {
                return m_FacePosition;
            }
        }

        public Size<int> FaceSize
        {
            set
            {
                m_FaceSize = value;
            }
            get
            {
                return m_FaceSize;
            }
        }

        /// <summary>
        /// Angle and posture are raw ints passed through unchanged.
        /// </summary>
        public int FaceAngle
        {
            set
            {
                m_s32FaceAngle = value;
            }
            get
            {
                return m_s32FaceAngle;
            }
        }

        public int FacePosture
        {
            set
            {
                m_s32FacePosture = value;
            }
            get
            {
                return m_s32FacePosture;
            }
        }

        public DateTime TimestampSystem
        {
            set
            {
                m_TimestampSystem = value;
            }
            get
            {
                return m_TimestampSystem;
            }
        }


        private Point<int> m_FacePosition;
        private Size<int> m_FaceSize;
        private int m_s32FaceAngle;
        private int m_s32FacePosture;
        private DateTime m_TimestampSystem;
    }
}
