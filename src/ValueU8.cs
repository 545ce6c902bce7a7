/*
 * Reads and writes an eight-byte unsigned integer field in the parent's memory stream. asULong
 * alone dereferences PositionPointer, after calling setupPosition. The other integer getters check
 * its result against their maximum and throw CGateException with ErrorCode.OverFlow and the field
 * name when it is larger, while asDouble converts it directly. The set overloads store eight bytes
 * through a long or ulong pointer, and the casts between them keep the bit pattern. Signed integer
 * arguments and double are rejected when negative, and double is also rejected when 2^64 or more.
 */
using System;
using ru.torreren.cgate.message;
using ru.torreren.cgate;

namespace ru.torreren.cgate
{
    public class ValueU8 : Value
    {
        public override sbyte asSByte()
        {
            ulong val = this.asULong();
            // Only 0..127 fit a signed byte; the checks below apply each target type's maximum in
            // the same way.
            if (val <= 127)
            {
                return ((sbyte)val);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in byte".Replace("{0}", _fielddesc.Name));
            }
        }
        public override byte asByte()
        {
            ulong val = this.asULong();
            if (val <= byte.MaxValue)
            {
                return ((byte)val);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in byte".Replace("{0}", _fielddesc.Name));
            }
        }
        public override short asShort()
        {
            ulong val = this.asULong();
            if (val <= 32767)
            {
                return ((short)val);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in signed short".Replace("{0}", _fielddesc.Name));
            }
        }
        public override ushort asUShort()
        {
            ulong val = this.asULong();
            if (val <= ushort.MaxValue)
            {
                return ((ushort)val);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in unsigned short".Replace("{0}", _fielddesc.Name));
            }
        }
        public override int asInt()
        {
            ulong val = this.asULong();
            if (val <= int.MaxValue)
            {
                return ((int)val);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in signed int".Replace("{0}", _fielddesc.Name));
            }
        }
        public override uint asUInt()
        {
            ulong val = this.asULong();
            if (val <= uint.MaxValue)
            {
                return ((uint)val);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in unsigned int".Replace("{0}", _fielddesc.Name));
            }
        }
        public override long asLong()
        {
            ulong val = this.asULong();
            // Values above 9223372036854775807 would turn negative as a long, so they throw.
            if (val <= long.MaxValue)
            {
                return ((long)val);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in signed long".Replace("{0}", _fielddesc.Name));
            }
        }
        public override ulong asULong()
        {
            this.setupPosition();
            unsafe
            {
                // The eight bytes are read as a long and reinterpreted as ulong, so all bits set
                // gives 18446744073709551615.
                return ((ulong)(*(long*)(this._parent.memoryStream.PositionPointer)));
            }
        }
        public override double asDouble()
        {
            // Conversion to double is exact only up to 2^53, and larger values are rounded to the
            // nearest representable double.
            return this.asULong();
        }
        public override void set(double val)
        {
            this.setupPosition();
            // The upper bound is exclusive because ulong.MaxValue has no exact double and rounds
            // up to 2^64, which does not fit. NaN fails both tests and throws.
            if (0 <= val & val < 18446744073709551616.0D)
            {
                unsafe
                {
                    *(ulong*)(this._parent.memoryStream.PositionPointer) = ((ulong)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows unsigned long".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(ulong val)
        {
            this.setupPosition();
            // Every ulong fits, and the long cast keeps the bits, so ulong.MaxValue is written as
            // 0xFFFFFFFFFFFFFFFF.
            unsafe
            {
                *(long*)(this._parent.memoryStream.PositionPointer) = ((long)val);
            }
        }
        public override void set(long val)
        {
            this.setupPosition();
            // For non-negative values the second test always holds, so only negative values throw.
            if (0 <= val & ((ulong)val) <= (ulong.MaxValue))
            {
                unsafe
                {
                    *(long*)(this._parent.memoryStream.PositionPointer) = val;
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows unsigned long".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(uint val)
        {
            this.setupPosition();
            // A uint is zero-extended to eight bytes.
            unsafe
            {
                *(ulong*)(this._parent.memoryStream.PositionPointer) = val;
            }
        }
        public override void set(int val)
        {
            this.setupPosition();
            // For a non-negative int the inner comparison always holds, so the value is written. A
            // negative val skips both blocks and reaches the throw below.
            if (0 <= val)
            {
                if (((ulong)val) <= (ulong.MaxValue))
                {
                    unsafe
                    {
                        *(long*)(this._parent.memoryStream.PositionPointer) = val;
                    }
                    // Returning here keeps the throw below from running after a successful write.
                    return;
                }
            }
            throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows unsigned long".Replace("{0}", _fielddesc.Name));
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
            // This is the same pattern as the int overload: a non-negative short is written and a
            // negative one throws.
            if (0 <= val)
            {
                if (((ulong)val) <= (ulong.MaxValue))
                {
                    unsafe
                    {
                        *(long*)(this._parent.memoryStream.PositionPointer) = val;
                    }
                    return;
                }
            }
            throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows unsigned long".Replace("{0}", _fielddesc.Name));
        }
        public override void set(byte val)
        {
            this.setupPosition();
            // A byte is zero-extended to eight bytes.
            unsafe
            {
                *(ulong*)(this._parent.memoryStream.PositionPointer) = val;
            }
        }
        public override void set(sbyte val)
        {
            this.setupPosition();
            // This is the same pattern for sbyte, so -1 throws and 5 is written as 5.
            if (0 <= val)
            {
                if (((ulong)val) <= (ulong.MaxValue))
                {
                    unsafe
                    {
                        *(long*)(this._parent.memoryStream.PositionPointer) = val;
                    }
                    return;
                }
            }
            throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows unsigned long".Replace("{0}", _fielddesc.Name));
        }
    }
}
