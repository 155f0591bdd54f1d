/*
 * Defines a mutable generic pair of X and Y values whose ToString prints them as (X, Y) with a dot
 * as the decimal separator whatever the thread's culture.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Threading;

namespace uEye.Types
{
    public class Point<T>
    {
        public Point(T x, T y)
        {
            m_X = x;
            m_Y = y;
        }

        /// <summary>
        /// Leaves X and Y at default(T), e.g. 0 for int or null for a reference type.
        /// </summary>
        public Point()
        {

        }

        public override string ToString()
        {
            // The current culture is cloned before editing, so the thread's own culture object is
            // never modified; a second clone is kept to put back afterwards.
            CultureInfo currentCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            CultureInfo backupCurrentCulture = (CultureInfo)currentCulture.Clone();
            currentCulture.NumberFormat.NumberDecimalSeparator = @".";
            Thread.CurrentThread.CurrentCulture = currentCulture;
            // Under a culture that uses a comma, new Point<double>(1.5, 2) still prints (1.5, 2),
            // leaving the comma as the only separator between the values.
            string s = String.Format("({0}, {1})", X, Y);
            Thread.CurrentThread.CurrentCulture = backupCurrentCulture; // restore the culture
            return s;
        }

        public T X
        {
            set
            {
                m_X = value;
            }
            get
            {
                return m_X;
            }
        }

        public T Y
        {
            set
            {
                m_Y = value;
            }
            get
            {
                return m_Y;
            }
        }

        private T m_X;
        private T m_Y;
    }
}
