/*
 * Holds a value that is either a number or a piece of text, and decides which by parsing strings
 * at construction. A null svalue marks the numeric state, so dvalue is meaningful only then, while
 * the text state keeps the original string verbatim. Arithmetic works on numbers when both sides
 * are numbers. Addition falls back to string concatenation, and the other operators throw
 * OperationProhibitedForNonDoubleValueException.
 */
using System;

namespace QuariLix
{
    public struct StringDouble
    {
        private const bool throwExceptionIfNaNValueRequested = false;
        private static readonly IFormatProvider invariantCultureInfo = System.Globalization.CultureInfo.InvariantCulture;
        /// <summary>
        /// Whitespace, sign, decimal point, thousands separators and exponent are accepted, so
        /// invariant input "  -1,500.5e1 " parses to -15005.
        /// </summary>
        private const System.Globalization.NumberStyles numberStyle =
                System.Globalization.NumberStyles.AllowLeadingWhite |
                System.Globalization.NumberStyles.AllowTrailingWhite |
                System.Globalization.NumberStyles.AllowLeadingSign |
                System.Globalization.NumberStyles.AllowDecimalPoint |
                System.Globalization.NumberStyles.AllowThousands |
                System.Globalization.NumberStyles.AllowExponent;

        public static readonly StringDouble Empty = new StringDouble(string.Empty);
        public static readonly StringDouble Zero = new StringDouble(0.0);

        private string svalue;
        private double dvalue;

        /// <summary>
        /// Also true for default(StringDouble), which therefore acts as the number 0.
        /// </summary>
        public bool HasDoubleValue { get { return svalue == null; } }
        public bool IsEmpty() { return svalue == string.Empty; }

        public StringDouble(double value)
        {
            svalue = null;
            dvalue = value;
        }

        public StringDouble(string value, IFormatProvider formatProvider = null)
        {
            svalue = value;
            dvalue = double.NaN;

            if (formatProvider == null) formatProvider = invariantCultureInfo;

            // On success svalue is cleared to mark the numeric state; on failure TryParse leaves
            // dvalue at 0, which is not read while text is held. A null string fails to parse yet
            // leaves svalue null, so it reads as 0.
            if (double.TryParse(
                    value,
                    numberStyle,
                    formatProvider,
                    out dvalue)) svalue = null;
        }

        /// <summary>
        /// Text values come back exactly as given; numbers are formatted with the invariant
        /// culture.
        /// </summary>
        public override string ToString()
        {
            if (HasDoubleValue) return dvalue.ToString(invariantCultureInfo);
            else return svalue;
        }

        public string ToString(IFormatProvider formatProvider)
        {
            if (HasDoubleValue) return dvalue.ToString(formatProvider);
            else return svalue;
        }

        public double ToDouble()
        {
            if (HasDoubleValue) return dvalue;
            else
            {
                if (throwExceptionIfNaNValueRequested) throw new OperationProhibitedForNonDoubleValueException();
                else return double.NaN;
            }

        }

        /// <summary>
        /// Text yields NaN rather than an exception while the flag above is false.
        /// </summary>
        public static explicit operator double(StringDouble sd)
        {
            return sd.ToDouble();
        }

        public static implicit operator StringDouble(double value)
        {
            return new StringDouble(value);
        }

        public static implicit operator StringDouble(string value)
        {
            return new StringDouble(value);
        }

        public static StringDouble operator +(StringDouble value1, StringDouble value2)
        {
            // If either side is text, both are rendered and joined, and the implicit string
            // conversion parses the result again, so "1e" + 5 gives "1e5", which becomes the
            // number 100000.
            if (value1.HasDoubleValue && value2.HasDoubleValue) return new StringDouble(value1.ToDouble() + value2.ToDouble());
            else return value1.ToString() + value2.ToString();
        }

        public static StringDouble operator -(StringDouble value1, StringDouble value2)
        {
            if (value1.HasDoubleValue && value2.HasDoubleValue) return new StringDouble(value1.ToDouble() - value2.ToDouble());
            else throw new OperationProhibitedForNonDoubleValueException();
        }

        public static StringDouble operator *(StringDouble value1, StringDouble value2)
        {
            if (value1.HasDoubleValue && value2.HasDoubleValue) return new StringDouble(value1.ToDouble() * value2.ToDouble());
            else throw new OperationProhibitedForNonDoubleValueException();
        }

        public static StringDouble operator /(StringDouble value1, StringDouble value2)
        {
            if (value1.HasDoubleValue && value2.HasDoubleValue) return new StringDouble(value1.ToDouble() / value2.ToDouble());
            else throw new OperationProhibitedForNonDoubleValueException();
        }


    }
}
