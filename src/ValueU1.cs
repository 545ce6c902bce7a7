/*
 * Reads and writes a one-byte unsigned integer field in the parent's memory stream. asByte
 * dereferences PositionPointer after calling setupPosition, and every other getter builds on it.
 * asSByte checks that the byte is at most 127, and the wider getters zero-extend it. The set
 * overloads write one byte, several through an sbyte pointer whose cast keeps the low eight bits.
 * Arguments that can fall outside 0..255 are checked first and rejected with CGateException
 * carrying ErrorCode.OverFlow and the field name.
 */
using System;
using ru.torreren.cgate.message;
using ru.torreren.cgate;

namespace ru.torreren.cgate
{
    public class ValueU1 : Value
    {
        public override byte asByte()
        {
            this.setupPosition();
            unsafe
            {
                // Reads the single byte at the current position.
                return *this._parent.memoryStream.PositionPointer;
            }
        }
        public override sbyte asSByte()
        {
            byte val = this.asByte();
            // Bytes 128..255 have no signed-byte form, so they throw.
            if (val <= sbyte.MaxValue)
            {
                return ((sbyte)val);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in unsigned byte".Replace("{0}", _fielddesc.Name));
            }
        }

        public override void set(double val)
        {
            this.setupPosition();
            // The test is inclusive over 0..255. The value is then truncated by the uint cast and
            // masked to its low eight bits, so 12.9 is stored as 12 and 255.5 throws. NaN fails
            // both tests and throws.
            if (0 <= val & val <= byte.MaxValue)
            {
                unsafe
                {
                    *(sbyte*)(this._parent.memoryStream.PositionPointer) = (sbyte) (((uint)val) & 255);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows unsigned char".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(ulong val)
        {
            this.setupPosition();
            if (val <= byte.MaxValue)
            {
                // The sbyte cast keeps the bit pattern, so 200 is written as 0xC8 and asByte reads
                // it back as 200.
                unsafe
                {
                    *(sbyte*)(this._parent.memoryStream.PositionPointer) = ((sbyte)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows unsigned char".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(long val)
        {
            this.setupPosition();
            // A negative long cast to ulong is huge, so one comparison rejects both negative
            // values and values above 255. For example, -1 becomes 18446744073709551615 and
            // throws.
            if (((ulong)val) <= byte.MaxValue)
            {
                unsafe
                {
                    *(sbyte*)(this._parent.memoryStream.PositionPointer) = ((sbyte)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows unsigned char".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(uint val)
        {
            this.setupPosition();
            if (val <= byte.MaxValue)
            {
                unsafe
                {
                    *(sbyte*)(this._parent.memoryStream.PositionPointer) = ((sbyte)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows unsigned char".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(int val)
        {
            this.setupPosition();
            // The same trick in uint: -5 becomes 4294967291 and throws.
            if (((uint)val) <= byte.MaxValue)
            {
                unsafe
                {
                    *(sbyte*)(this._parent.memoryStream.PositionPointer) = ((sbyte)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows unsigned char".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(ushort val)
        {
            this.setupPosition();
            if (val <= byte.MaxValue)
            {
                unsafe
                {
                    *(sbyte*)(this._parent.memoryStream.PositionPointer) = ((sbyte)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows unsigned char".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(short val)
        {
            this.setupPosition();
            // (ushort)val maps -1 to 65535, so negative values throw along with 256..32767.
            if (((ushort)val) <= byte.MaxValue)
            {
                unsafe
                {
                    *(sbyte*)(this._parent.memoryStream.PositionPointer) = ((sbyte)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows unsigned char".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(byte val)
        {
            this.setupPosition();
            unsafe
            {
                *(this._parent.memoryStream.PositionPointer) = val;
            }
        }
        public override void set(sbyte val)
        {
            this.setupPosition();
            // The upper test always holds for an sbyte, so only negative values throw.
            if (0 <= val & val <= byte.MaxValue)
            {
                unsafe
                {
                    *(this._parent.memoryStream.PositionPointer) = ((byte)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows unsigned char".Replace("{0}", _fielddesc.Name));
            }
        }
        public override short asShort()
        {
            // The unsigned byte is zero-extended, so 200 reads as 200 in every wider type.
            return this.asByte();
        }
        public override ushort asUShort()
        {
            return this.asByte();
        }
        public override int asInt()
        {
            return this.asByte();
        }
        public override uint asUInt()
        {
            return this.asByte();
        }
        public override long asLong()
        {
            return this.asByte();
        }
        public override ulong asULong()
        {
            return this.asByte();
        }
        public override double asDouble()
        {
            return this.asByte();
        }
    }
}
