/*
 * Reads and writes an eight-byte signed integer field in the parent's memory stream. asLong alone
 * dereferences PositionPointer, after calling setupPosition. The other integer getters range-check
 * its result and throw CGateException with ErrorCode.OverFlow and the field name when it does not
 * fit, while asDouble converts it directly. The set overloads write eight bytes, checking only the
 * double and ulong arguments, because every value of the other integer types fits. Unsigned
 * arguments are written through a ulong pointer and signed ones through a long pointer.
 */
using System;
using ru.torreren.cgate.message;
using ru.torreren.cgate;

namespace ru.torreren.cgate
{
    public class ValueI8 : Value
    {
        public override sbyte asSByte()
        {
            long i = this.asLong();
            // Adding 128 maps -128..127 onto 0..255 as ulong, and anything smaller wraps to a huge
            // number and throws.
            if (((ulong)(i + 128)) <= 255)
            {
                return ((sbyte)i);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in byte".Replace("{0}", _fielddesc.Name));
            }
        }
        public override byte asByte()
        {
            long i = this.asLong();
            // A negative value cast to ulong is huge, so only 0..255 pass.
            if (((ulong)i) <= byte.MaxValue)
            {
                return ((byte)i);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in byte".Replace("{0}", _fielddesc.Name));
            }
        }
        public override short asShort()
        {
            long i = this.asLong();
            // Adding 32768 does the same for -32768..32767; for example, 40000 becomes 72768 and
            // throws.
            if (((ulong)(i + 32768)) <= 65535)
            {
                return ((short)i);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in signed short".Replace("{0}", _fielddesc.Name));
            }
        }
        public override ushort asUShort()
        {
            long i = this.asLong();
            // A negative value cast to ulong is huge, so only 0..65535 pass.
            if (((ulong)i) <= ushort.MaxValue)
            {
                return ((ushort)i);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in unsigned short".Replace("{0}", _fielddesc.Name));
            }
        }
        public override int asInt()
        {
            long val = this.asLong();
            // Adding 2147483648 maps the int range onto 0..4294967295. So -2147483649 wraps to
            // ulong.MaxValue and throws.
            if (((ulong)(val + 2147483648)) <= 4294967295)
            {
                return ((int)val);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in signed int".Replace("{0}", _fielddesc.Name));
            }
        }
        public override uint asUInt()
        {
            long i = this.asLong();
            if (((ulong)i) <= uint.MaxValue)
            {
                return ((uint)i);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in unsigned int".Replace("{0}", _fielddesc.Name));
            }
        }
        public override long asLong()
        {
            this.setupPosition();
            unsafe
            {
                // Eight bytes at the position are read as one long in native byte order.
                return *((long*)this._parent.memoryStream.PositionPointer);
            }
        }
        public override ulong asULong()
        {
            long val = this.asLong();
            // Only the sign test can fail, because every non-negative long fits in a ulong.
            if (0 <= val & ((ulong)val) <= ulong.MaxValue)
            {
                return ((ulong)val);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in unsigned long".Replace("{0}", _fielddesc.Name));
            }
        }
        public override double asDouble()
        {
            // Conversion to double is exact only up to 2^53 in magnitude, and larger values are
            // rounded to the nearest representable double.
            return this.asLong();
        }
        public override void set(double val)
        {
            this.setupPosition();
            // The upper bound is exclusive because long.MaxValue has no exact double and rounds up
            // to 2^63, which does not fit in a long. The lower bound -2^63 is exact, so it stays
            // inclusive. NaN fails both tests and throws.
            if (-9223372036854775808.0D <= val & val < 9223372036854775808.0D)
            {
                unsafe
                {
                    *(long*)(this._parent.memoryStream.PositionPointer) = ((long)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows long".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(ulong val)
        {
            this.setupPosition();
            // At most long.MaxValue, the ulong bits written here match those of the equal long.
            if (val <= long.MaxValue)
            {
                unsafe
                {
                    *(ulong*)(this._parent.memoryStream.PositionPointer) = val;
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows long".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(long val)
        {
            this.setupPosition();
            unsafe
            {
                *(long*)(this._parent.memoryStream.PositionPointer) = val;
            }
        }
        public override void set(uint val)
        {
            this.setupPosition();
            // uint, ushort and byte arguments are zero-extended through a ulong pointer.
            unsafe
            {
                *(ulong*)(this._parent.memoryStream.PositionPointer) = val;
            }
        }
        public override void set(int val)
        {
            this.setupPosition();
            // int, short and sbyte arguments are sign-extended through a long pointer, so -1
            // becomes 0xFFFFFFFFFFFFFFFF.
            unsafe
            {
                *(long*)(this._parent.memoryStream.PositionPointer) = val;
            }
        }
        public override void set(ushort val)
        {
            this.setupPosition();
            unsafe
            {
                *(ulong*)(this._parent.memoryStream.PositionPointer) = val;
            }
        }
        public override void set(short val)
        {
            this.setupPosition();
            unsafe
            {
                *(long*)(this._parent.memoryStream.PositionPointer) = val;
            }
        }
        public override void set(byte val)
        {
            this.setupPosition();
            unsafe
            {
                *(ulong*)(this._parent.memoryStream.PositionPointer) = val;
            }
        }
        public override void set(sbyte val)
        {
            this.setupPosition();
            unsafe
            {
                *(long*)(this._parent.memoryStream.PositionPointer) = val;
            }
        }
    }
}
