/*
 * Defines a mutable generic width and height pair whose ToString prints WidthxHeight with a dot as
 * the decimal separator whatever the thread's culture.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Threading;

namespace uEye.Types
{
    public class Size<T>
    {
        public Size(T width, T height)
        {
            m_Width = width;
            m_Height = height;
        }

        /// <summary>
        /// Leaves Width and Height at default(T), e.g. 0 for numeric types.
        /// </summary>
        public Size()
        {

        }

        public override string ToString()
        {
            CultureInfo currentCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            CultureInfo backupCurrentCulture = (CultureInfo)currentCulture.Clone();
            currentCulture.NumberFormat.NumberDecimalSeparator = @".";
            Thread.CurrentThread.CurrentCulture = currentCulture;
            // new Size<int>(640, 480) prints 640x480, and new Size<double>(1.5, 2) prints 1.5x2
            // even where the culture uses a comma.
            string s = String.Format("{0}x{1}", Width, Height);
            Thread.CurrentThread.CurrentCulture = backupCurrentCulture; // restore the culture
            return s;
        }

        public T Width
        {
            set
            {
                m_Width = value;
            }
            get
            {
                return m_Width;
            }
        }

        public T Height
        {
            set
            {
                m_Height = value;
            }
            get
            {
                return m_Height;
            }
        }

        private T m_Width;
        private T m_Height;
    }
}
