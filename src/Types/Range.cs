/*
 * Defines an inclusive Minimum to Maximum range with an Increment, plus culture-independent
 * printing and comparison helpers built on IComparable<T>.
 */
using System;
using System.Threading;
using System.Globalization;

namespace uEye.Types
{
    public class Range<T> where T : IComparable<T>
    {
        public T Minimum { set; get; }
        public T Maximum { set; get; }
        public T Increment { set; get; }

        public override string ToString()
        {
            CultureInfo currentCulture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            CultureInfo backupCurrentCulture = (CultureInfo)currentCulture.Clone();
            currentCulture.NumberFormat.NumberDecimalSeparator = @".";
            Thread.CurrentThread.CurrentCulture = currentCulture;
            // Prints e.g. [0.5, 10, 0.1]; the forced dot keeps the comma as the only separator
            // between the three values.
            string s = String.Format("[{0}, {1}, {2}]", Minimum, Maximum, Increment);
            Thread.CurrentThread.CurrentCulture = backupCurrentCulture; // restore the culture
            return s;
        }

        public bool IsValid()
        {
            // A range with equal bounds is valid, e.g. [5, 5]; [5, 2] is not.
            return this.Minimum.CompareTo(this.Maximum) <= 0;
        }

        public bool ContainsValue(T value)
        {
            // Both bounds are inclusive and Increment is ignored, so [0, 10, 3] contains 4 even
            // though 4 is not a step from 0.
            return (this.Minimum.CompareTo(value) <= 0) && (value.CompareTo(this.Maximum) <= 0);
        }

        public bool IsInsideRange(Range<T> Range)
        {
            // True when this range lies within the argument: for this = [2, 4] and Range = [0, 10]
            // it returns true. If either range is inverted the result is false.
            return (IsValid() && Range.IsValid() && Range.ContainsValue(Minimum) && Range.ContainsValue(Maximum));
        }

        public bool ContainsRange(Range<T> Range)
        {
            // Mirror of IsInsideRange: true when the argument lies within this range, so [0,
            // 10].ContainsRange([2, 4]) is true.
            return (IsValid() && Range.IsValid() && this.ContainsValue(Range.Minimum) && this.ContainsValue(Range.Maximum));
        }
    }
}
