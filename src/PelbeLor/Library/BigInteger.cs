/*
 * Wraps System.Numerics.BigInteger in a serializable struct, so game values of any size get
 * arithmetic, comparison, parsing in a given base, exact scaling by a double and a short display
 * form with letter units. Every operator and conversion forwards to the wrapped value, and
 * default(BigInteger) is zero.
 */
using System;
using System.Globalization;
using System.Text;

namespace PelbeLor.Library
{
    /// <summary>
    /// A whole number of any size, for currencies and stats that outgrow long.
    /// </summary>
    [Serializable]
    public struct BigInteger : IComparable<BigInteger>, IEquatable<BigInteger>
    {
        private System.Numerics.BigInteger m_value;

        private BigInteger(System.Numerics.BigInteger value)
        {
            m_value = value;
        }

        public BigInteger(long value)
        {
            m_value = value;
        }

        /// <summary>
        /// Parses after trimming whitespace and one leading minus. Digits 0-9 count as 0 to 9 and
        /// letters of either case count from a as 10, so in base 16 "ff" reads 15*16+15 = 255; a
        /// character outside the base throws FormatException.
        /// </summary>
        public BigInteger(string value, int radix)
        {
            m_value = System.Numerics.BigInteger.Zero;
            string digits = value.Trim();
            bool negative = digits.StartsWith("-");
            if (negative)
            {
                digits = digits.Substring(1);
            }
            foreach (char c in digits)
            {
                int digit = char.IsDigit(c) ? c - '0' : char.ToLowerInvariant(c) - 'a' + 10;
                if (digit < 0 || digit >= radix)
                {
                    throw new FormatException(string.Format("'{0}' is not a number in base {1}", value, radix));
                }
                // Each new digit shifts the running value one place in the base: "-1a" in base 16
                // builds 1, then 1*16+10 = 26, and the sign then makes it -26.
                m_value = m_value * radix + digit;
            }
            if (negative)
            {
                m_value = -m_value;
            }
        }

        /// <summary>
        /// value times rate, with the fraction dropped. The rate's binary mantissa and exponent
        /// are applied exactly, so large values keep every digit.
        /// </summary>
        public static BigInteger DoubleMultiplication(BigInteger value, double rate)
        {
            // Zero, NaN and infinite rates all yield zero rather than throwing.
            if (rate == 0 || double.IsNaN(rate) || double.IsInfinity(rate))
            {
                return new BigInteger(0);
            }
            // Splits the IEEE 754 double into its 11-bit biased exponent and its 52-bit fraction.
            // The sign bit is masked off here and applied from rate below.
            long bits = BitConverter.DoubleToInt64Bits(rate);
            int exponent = (int)((bits >> 52) & 0x7FF);
            long mantissa = bits & 0xFFFFFFFFFFFFFL;
            // A zero exponent field marks a subnormal, which has no hidden leading 1 and uses the
            // exponent of field value 1.
            if (exponent == 0)
            {
                exponent = 1;
            }
            else
            {
                mantissa |= 1L << 52;
            }
            // 1075 is the bias 1023 plus the 52 fraction bits, so rate equals mantissa times 2 to
            // the exponent. For 1.5 the mantissa is 3*2^51 and the exponent is -52; with value 7,
            // 21*2^51 divided by 2^52 gives 10.
            exponent -= 1075;
            System.Numerics.BigInteger result = value.m_value * mantissa;
            if (rate < 0)
            {
                result = -result;
            }
            if (exponent > 0)
            {
                result <<= exponent;
            }
            else if (exponent < 0)
            {
                // Divide truncates toward zero, so a negative result also drops its fraction
                // toward zero: -10.5 becomes -10.
                result = System.Numerics.BigInteger.Divide(result, System.Numerics.BigInteger.One << -exponent);
            }
            return new BigInteger(result);
        }

        /// <summary>
        /// Below 1000 the plain number; above, the leading digits with two decimals and a unit
        /// letter per power of a thousand: A, B, ... Z, then AA, AB, ...
        /// </summary>
        public string ToAlphabetString()
        {
            System.Numerics.BigInteger abs = System.Numerics.BigInteger.Abs(m_value);
            if (abs < 1000)
            {
                return m_value.ToString(CultureInfo.InvariantCulture);
            }
            // group counts whole thousands. 1234567 has 7 digits, so group is 2; scaling by 100
            // before dividing by 1000^2 keeps two decimals and gives 123, shown as 1.23B. Digits
            // past the second decimal are cut, not rounded.
            int group = (abs.ToString(CultureInfo.InvariantCulture).Length - 1) / 3;
            System.Numerics.BigInteger scaled = System.Numerics.BigInteger.Divide(abs * 100, System.Numerics.BigInteger.Pow(1000, group));
            string number = ((double)scaled / 100).ToString("0.##", CultureInfo.InvariantCulture);

            StringBuilder unit = new StringBuilder();
            // Writes group in bijective base 26: 1 is A, 26 is Z and 27 is AA.
            for (int n = group; n > 0; n = (n - 1) / 26)
            {
                unit.Insert(0, (char)('A' + (n - 1) % 26));
            }
            return (m_value.Sign < 0 ? "-" : string.Empty) + number + unit;
        }

        public override string ToString()
        {
            return m_value.ToString(CultureInfo.InvariantCulture);
        }

        public int CompareTo(BigInteger other)
        {
            return m_value.CompareTo(other.m_value);
        }

        public bool Equals(BigInteger other)
        {
            return m_value == other.m_value;
        }

        public override bool Equals(object obj)
        {
            return obj is BigInteger && Equals((BigInteger)obj);
        }

        public override int GetHashCode()
        {
            return m_value.GetHashCode();
        }

        public static implicit operator BigInteger(long value) { return new BigInteger(value); }
        /// <summary>
        /// The long and int conversions throw OverflowException when the value does not fit.
        /// </summary>
        public static explicit operator long(BigInteger value) { return (long)value.m_value; }
        public static explicit operator int(BigInteger value) { return (int)value.m_value; }
        public static explicit operator double(BigInteger value) { return (double)value.m_value; }

        public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.m_value + b.m_value); }
        public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a.m_value - b.m_value); }
        public static BigInteger operator -(BigInteger a) { return new BigInteger(-a.m_value); }
        public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a.m_value * b.m_value); }
        public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a.m_value / b.m_value); }
        public static BigInteger operator %(BigInteger a, BigInteger b) { return new BigInteger(a.m_value % b.m_value); }
        public static bool operator ==(BigInteger a, BigInteger b) { return a.m_value == b.m_value; }
        public static bool operator !=(BigInteger a, BigInteger b) { return a.m_value != b.m_value; }
        public static bool operator <(BigInteger a, BigInteger b) { return a.m_value < b.m_value; }
        public static bool operator >(BigInteger a, BigInteger b) { return a.m_value > b.m_value; }
        public static bool operator <=(BigInteger a, BigInteger b) { return a.m_value <= b.m_value; }
        public static bool operator >=(BigInteger a, BigInteger b) { return a.m_value >= b.m_value; }
    }
}
