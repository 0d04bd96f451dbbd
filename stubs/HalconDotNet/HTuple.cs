// Stand-in for HalconDotNet (outside machine-vision engine): HTuple, the engine's list of
// control values. It holds integers, reals, strings and object handles, converts them, and
// does the element-wise subtraction and division the program uses; integer with integer gives
// an integer (division truncates), anything else a real.

using System;
using System.Globalization;
using System.Linq;

namespace HalconDotNet
{
    /// <summary>
    /// A list of values, each a long, a double, a string or a handle object. A tuple of one
    /// value converts implicitly to int and double; int, double and string convert implicitly
    /// to a tuple of one value.
    /// </summary>
    public class HTuple
    {
        private readonly object[] values;

        public HTuple()
        {
            values = Array.Empty<object>();
        }

        public HTuple(int value)
        {
            values = new object[] { (long)value };
        }

        public HTuple(double value)
        {
            values = new object[] { value };
        }

        public HTuple(string value)
        {
            values = new object[] { value };
        }

        public HTuple(params string[] values)
        {
            this.values = values.Cast<object>().ToArray();
        }

        /// <summary>Joins the given tuples into one.</summary>
        public HTuple(params HTuple[] tuples)
        {
            values = tuples.SelectMany(t => t.values).ToArray();
        }

        private HTuple(object[] values)
        {
            this.values = values;
        }

        /// <summary>A tuple of the given values: longs, doubles, strings or handle objects.</summary>
        internal static HTuple FromValues(params object[] values)
        {
            return new HTuple(values);
        }

        /// <summary>The number of values.</summary>
        public int Length => values.Length;

        /// <summary>The first value as a double.</summary>
        public double D => Convert.ToDouble(First(), CultureInfo.InvariantCulture);

        /// <summary>The first value as an int (a real is truncated).</summary>
        public int I => Convert.ToInt32(Math.Truncate(D));

        /// <summary>The first value as a long (a real is truncated).</summary>
        public long L => Convert.ToInt64(Math.Truncate(D));

        /// <summary>The first value as a string.</summary>
        public string S => First() as string ?? throw new InvalidCastException("The tuple value is not a string.");

        /// <summary>Every value as a float.</summary>
        public float[] ToFArr()
        {
            return values.Select(v => Convert.ToSingle(v, CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>The first value as the handle object it holds.</summary>
        internal object Handle => First();

        /// <summary>Every value as a double.</summary>
        internal double[] ToDArr()
        {
            return values.Select(v => Convert.ToDouble(v, CultureInfo.InvariantCulture)).ToArray();
        }

        /// <summary>Every value as a string (numbers in invariant format).</summary>
        internal string[] ToSArr()
        {
            return values.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)).ToArray();
        }

        public override string ToString()
        {
            string[] parts = ToSArr();
            return parts.Length == 1 ? parts[0] : "[" + string.Join(",", parts) + "]";
        }

        public static implicit operator HTuple(int value) => new HTuple(value);

        public static implicit operator HTuple(double value) => new HTuple(value);

        public static implicit operator HTuple(string value) => new HTuple(value);

        public static implicit operator int(HTuple tuple) => tuple.I;

        public static implicit operator double(HTuple tuple) => tuple.D;

        public static HTuple operator -(HTuple left, HTuple right)
        {
            return Combine(left, right, (a, b) => a - b, (a, b) => a - b);
        }

        public static HTuple operator /(HTuple left, HTuple right)
        {
            return Combine(left, right, (a, b) => a / b, (a, b) => a / b);
        }

        /// <summary>
        /// Applies an operation element by element; a tuple of one value is paired with every
        /// value of the other.
        /// </summary>
        private static HTuple Combine(HTuple left, HTuple right, Func<long, long, long> onIntegers, Func<double, double, double> onReals)
        {
            int length = left.Length == 1 ? right.Length : right.Length == 1 ? left.Length : left.Length;
            if (left.Length != right.Length && left.Length != 1 && right.Length != 1)
            {
                throw new ArgumentException("Tuples of different lengths cannot be combined.");
            }

            var result = new object[length];
            for (int i = 0; i < length; i++)
            {
                object a = left.values[left.Length == 1 ? 0 : i];
                object b = right.values[right.Length == 1 ? 0 : i];
                if (a is long la && b is long lb)
                {
                    result[i] = onIntegers(la, lb);
                }
                else
                {
                    result[i] = onReals(Convert.ToDouble(a, CultureInfo.InvariantCulture), Convert.ToDouble(b, CultureInfo.InvariantCulture));
                }
            }
            return new HTuple(result);
        }

        private object First()
        {
            if (values.Length == 0)
            {
                throw new InvalidOperationException("The tuple is empty.");
            }
            return values[0];
        }
    }
}
