using System;
using System.IO;

namespace ru.torreren.cgate
{
    /// <summary>
    /// Writes BCD (dP.S) and time (t) fields to a message's stream, at its current position,
    /// in the layouts that P2TypeParser reads.
    /// </summary>
    public static class P2TypeComposer
    {
        /// <summary>
        /// Writes an unscaled value and its scale as a BCD field of the type dP.S;
        /// a value of more than P digits raises OverFlow
        /// </summary>
        public static void ComposeLongAsBCD(BinaryWriter writer, string type, long value, byte scale)
        {
            composeBCD(writer, type, value, scale);
        }

        /// <summary>
        /// Writes a decimal's digits and scale as a BCD field of the type dP.S
        /// </summary>
        public static void ComposeDecimalAsBCD(BinaryWriter writer, string type, ValueType value)
        {
            decimal val = (decimal)value;
            int[] bits = Decimal.GetBits(val);
            composeBCD(writer, type, new Decimal(bits[0], bits[1], bits[2], val < 0, 0), val.Scale);
        }

        private static void composeBCD(BinaryWriter writer, string type, decimal digits, byte scale)
        {
            int precision = Int32.Parse(type.Substring(1, type.IndexOf('.') - 1));
            // P digits and the sign nibble, with a leading zero nibble where P is even
            byte[] bcd = new byte[(precision + 2) / 2];
            bcd[bcd.Length - 1] = (byte)(digits < 0 ? 0x0D : 0x0C);
            int count = 0;
            for (decimal rest = Math.Abs(digits); rest != 0; rest = Decimal.Truncate(rest / 10), count++)
            {
                if (count == precision)
                    throw new CGateException(ErrorCode.OverFlow, String.Format("Value {0} has more than {1} digits of type {2}", digits, precision, type));
                int nibble = bcd.Length * 2 - 2 - count;
                bcd[nibble / 2] |= (byte)((int)(rest % 10) << (nibble % 2 == 0 ? 4 : 0));
            }
            writer.Write(scale);
            writer.Write(bcd);
        }

        /// <summary>
        /// Writes the date's time of day as a t field
        /// </summary>
        public static void ComposeDateAsTime(BinaryWriter writer, DateTime date)
        {
            writer.Write(date.TimeOfDay.Ticks);
        }
    }
}
