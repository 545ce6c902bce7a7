using System;
using System.IO;

namespace ru.torreren.cgate
{
    /// <summary>
    /// Reads BCD (dP.S) and time (t) fields from a message's stream, at its current position.
    /// A dP.S field holds the scale byte, then the digits two to a byte, most significant first,
    /// ending in a sign nibble (0xC plus, 0xD minus). A t field holds the time of day as Int64 ticks.
    /// </summary>
    public static class P2TypeParser
    {
        /// <summary>
        /// Reads the scale of a BCD field and leaves the stream where it was
        /// </summary>
        public static byte ParseBCDAsScale(BinaryReader reader, Stream stream)
        {
            long position = stream.Position;
            byte scale = reader.ReadByte();
            stream.Position = position;
            return scale;
        }

        /// <summary>
        /// Reads a BCD field's digits as a signed, unscaled long
        /// </summary>
        public static long ParseBCDAsLong(BinaryReader reader, Stream stream)
        {
            reader.ReadByte();
            return (long)parseDigits(reader);
        }

        /// <summary>
        /// Reads a BCD field as a decimal with the field's scale
        /// </summary>
        public static decimal ParseBCDAsDecimal(BinaryReader reader, Stream stream)
        {
            byte scale = reader.ReadByte();
            decimal digits = parseDigits(reader);
            int[] bits = Decimal.GetBits(digits);
            return new Decimal(bits[0], bits[1], bits[2], digits < 0, scale);
        }

        /// <summary>
        /// Reads the digit nibbles up to the sign nibble and returns them as a signed integer
        /// </summary>
        private static decimal parseDigits(BinaryReader reader)
        {
            decimal digits = 0;
            while (true)
            {
                byte b = reader.ReadByte();
                digits = digits * 10 + (b >> 4);
                int low = b & 0x0F;
                if (low >= 0x0A)
                    return low == 0x0D ? -digits : digits;
                digits = digits * 10 + low;
            }
        }

        /// <summary>
        /// Reads a t field as its count of 100 ns ticks
        /// </summary>
        public static long ParseTimeAsLong(BinaryReader reader)
        {
            return reader.ReadInt64();
        }

        /// <summary>
        /// Reads a t field as a DateTime of its ticks
        /// </summary>
        public static DateTime ParseTimeAsDate(BinaryReader reader)
        {
            return new DateTime(reader.ReadInt64());
        }
    }
}
