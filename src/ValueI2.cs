/*
 * Reads and writes a two-byte signed integer field in the parent's memory stream. asShort is the
 * only getter that dereferences PositionPointer, after calling setupPosition. The narrower getters
 * range-check its result, and the wider getters widen it with the sign kept. Each set overload
 * writes a short through the pointer. Arguments that can lie outside -32768..32767 are checked
 * first and rejected with CGateException carrying ErrorCode.OverFlow and the field name. short,
 * byte and sbyte arguments are written without a check.
 */
using System;
using ru.torreren.cgate.message;
using ru.torreren.cgate;

namespace ru.torreren.cgate
{
    public class ValueI2 : Value
    {
        public override sbyte asSByte()
        {
            short val = this.asShort();
            // (ushort)(val + 128) maps -128..127 onto 0..255. So -129 becomes -1, then 65535, and
            // throws; 128 becomes 256 and throws.
            if (((ushort)(val + 128)) <= 255)
            {
                return ((sbyte)val);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in byte".Replace("{0}", _fielddesc.Name));
            }
        }
        public override byte asByte()
        {
            short val = this.asShort();
            // The ushort cast turns negative values into 32768..65535, so only 0..255 pass; -1
            // becomes 65535 and throws.
            if (((ushort)val) <= byte.MaxValue)
            {
                return ((byte)val);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in byte".Replace("{0}", _fielddesc.Name));
            }
        }
        public override short asShort()
        {
            this.setupPosition();
            unsafe
            {
                // The two bytes at the position are read as one short in the machine's native byte
                // order.
                return *(short*)(this._parent.memoryStream.PositionPointer);
            }
        }
        public override ushort asUShort()
        {
            short val = this.asShort();
            // The upper test always holds for a short, so only negative values throw.
            if (0 <= val & val <= ushort.MaxValue)
            {
                return ((ushort)val);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in unsigned short".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(double val)
        {
            this.setupPosition();
            // Both bounds are inclusive and the cast truncates toward zero. For example, 32767.9
            // is above 32767 and throws, and 1.9 is stored as 1. NaN fails both comparisons and
            // throws.
            if (short.MinValue <= val & val <= short.MaxValue)
            {
                unsafe
                {
                    *(short*)(this._parent.memoryStream.PositionPointer) = ((short)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows short".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(ulong val)
        {
            this.setupPosition();
            // 32767 is short.MaxValue, the largest unsigned value that fits.
            if (val <= 32767)
            {
                unsafe
                {
                    *(short*)(this._parent.memoryStream.PositionPointer) = (short)val;
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows short".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(long val)
        {
            this.setupPosition();
            // Adding 32768 maps -32768..32767 onto 0..65535, and values below that wrap to huge
            // ulong numbers. So -32769 throws and -32768 is stored.
            if (((ulong)(val + 32768)) <= 65535)
            {
                unsafe
                {
                    *(short*)(this._parent.memoryStream.PositionPointer) = ((short)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows short".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(uint val)
        {
            this.setupPosition();
            if (val <= short.MaxValue)
            {
                unsafe
                {
                    *(short*)(this._parent.memoryStream.PositionPointer) = ((short)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows short".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(int val)
        {
            this.setupPosition();
            // This is the same shift done in int and uint: 32767 becomes 65535 and passes, while
            // 32768 becomes 65536 and throws.
            if (((uint)(val + 32768)) <= 65535)
            {
                unsafe
                {
                    *(short*)(this._parent.memoryStream.PositionPointer) = ((short)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows short".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(ushort val)
        {
            this.setupPosition();
            // The lower test always holds for a ushort, so only 32768..65535 throw.
            if (short.MinValue <= val & val <= short.MaxValue)
            {
                unsafe
                {
                    *(short*)(this._parent.memoryStream.PositionPointer) = ((short)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows short".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(short val)
        {
            this.setupPosition();
            unsafe
            {
                *(short*)(this._parent.memoryStream.PositionPointer) = val;
            }
        }
        public override void set(byte val)
        {
            this.setupPosition();
            // Every byte fits in a short and is zero-extended, so 255 is written as 255.
            unsafe
            {
                *(short*)(this._parent.memoryStream.PositionPointer) = val;
            }
        }
        public override void set(sbyte val)
        {
            this.setupPosition();
            // Every sbyte fits and is sign-extended, so -1 is written as 0xFFFF.
            unsafe
            {
                *(short*)(this._parent.memoryStream.PositionPointer) = val;
            }
        }
        public override int asInt()
        {
            return this.asShort();
        }
        public override uint asUInt()
        {
            // The unsigned cast sign-extends a negative value, so -1 reads as 4294967295, and
            // asULong gives 18446744073709551615 for the same field.
            return ((uint)this.asShort());
        }
        public override long asLong()
        {
            return this.asShort();
        }
        public override ulong asULong()
        {
            return ((ulong)this.asShort());
        }
        public override double asDouble()
        {
            return this.asShort();
        }
    }
}
