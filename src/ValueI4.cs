/*
 * Reads and writes a four-byte signed integer field in the parent's memory stream. asInt alone
 * dereferences PositionPointer, after calling setupPosition. asSByte, asByte, asShort, asUShort
 * and asUInt range-check its result, and asLong, asULong and asDouble widen it. The set overloads
 * write an int. Arguments from long, ulong, uint and double are checked against
 * -2147483648..2147483647 and rejected with CGateException carrying ErrorCode.OverFlow and the
 * field name. The narrower integer types are written unchecked because every value of theirs fits.
 */
using System;
using ru.torreren.cgate.message;
using ru.torreren.cgate;

namespace ru.torreren.cgate
{
    public class ValueI4 : Value
    {
        public override sbyte asSByte()
        {
            int val = this.asInt();
            // Adding 128 maps -128..127 onto 0..255 as uint, and anything below -128 wraps to a
            // value above 4294967167. So -129 throws and 127 passes.
            if (((uint)(val + 128)) <= 255)
            {
                return ((sbyte)val);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in byte".Replace("{0}", _fielddesc.Name));
            }
        }
        public override byte asByte()
        {
            int i = this.asInt();
            // (uint)i turns negative values into numbers above 2147483647, so only 0..255 pass.
            if (((uint)i) <= byte.MaxValue)
            {
                return ((byte)i);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in byte".Replace("{0}", _fielddesc.Name));
            }
        }
        public override short asShort()
        {
            int val = this.asInt();
            // Adding 32768 maps -32768..32767 onto 0..65535; 40000 becomes 72768 and throws.
            if (((uint)(val + 32768)) <= 65535)
            {
                return ((short)val);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in signed short".Replace("{0}", _fielddesc.Name));
            }
        }
        public override ushort asUShort()
        {
            int val = this.asInt();
            // Negative values become large as uint, so this single test accepts exactly 0..65535.
            if (((uint)val) <= ushort.MaxValue)
            {
                return ((ushort)val);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in unsigned short".Replace("{0}", _fielddesc.Name));
            }
        }
        public override int asInt()
        {
            this.setupPosition();
            unsafe
            {
                // Four bytes at the position are read as one int in native byte order.
                return *((int*)this._parent.memoryStream.PositionPointer);
            }
        }
        public override uint asUInt()
        {
            int i = this.asInt();
            // Only the sign test can fail, because the upper test is always true after the cast.
            if (0 <= i & ((uint)i) <= uint.MaxValue)
            {
                return ((uint)i);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in unsigned int".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(double val)
        {
            this.setupPosition();
            // int.MinValue and int.MaxValue are both exact as doubles, so the inclusive test
            // admits only values whose truncation fits. For example, 2147483647.5 throws,
            // -2147483648.9 throws, and NaN throws.
            if (int.MinValue <= val & val <= int.MaxValue)
            {
                unsafe
                {
                    *(int*)(this._parent.memoryStream.PositionPointer) = ((int)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows int".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(ulong val)
        {
            this.setupPosition();
            if (val <= int.MaxValue)
            {
                unsafe
                {
                    *(int*)(this._parent.memoryStream.PositionPointer) = ((int)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows int".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(long val)
        {
            this.setupPosition();
            // Adding 2147483648 shifts the int range onto 0..4294967295. So -2147483649 becomes
            // -1, then ulong.MaxValue, and throws.
            if (((ulong)(val + 2147483648)) <= 4294967295)
            {
                unsafe
                {
                    *(int*)(this._parent.memoryStream.PositionPointer) = ((int)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows int".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(uint val)
        {
            this.setupPosition();
            if (val <= int.MaxValue)
            {
                unsafe
                {
                    *(int*)(this._parent.memoryStream.PositionPointer) = ((int)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows int".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(int val)
        {
            this.setupPosition();
            unsafe
            {
                *(int*)(this._parent.memoryStream.PositionPointer) = val;
            }
        }
        public override void set(ushort val)
        {
            this.setupPosition();
            // ushort and byte arguments are zero-extended to four bytes.
            unsafe
            {
                *(int*)(this._parent.memoryStream.PositionPointer) = val;
            }
        }
        public override void set(short val)
        {
            this.setupPosition();
            // short and sbyte arguments are sign-extended, so -1 is written as 0xFFFFFFFF.
            unsafe
            {
                *(int*)(this._parent.memoryStream.PositionPointer) = val;
            }
        }
        public override void set(byte val)
        {
            this.setupPosition();
            unsafe
            {
                *(int*)(this._parent.memoryStream.PositionPointer) = val;
            }
        }
        public override void set(sbyte val)
        {
            this.setupPosition();
            unsafe
            {
                *(int*)(this._parent.memoryStream.PositionPointer) = val;
            }
        }
        public override long asLong()
        {
            return this.asInt();
        }
        public override ulong asULong()
        {
            // A negative value sign-extends through the cast, so -1 reads as 18446744073709551615.
            return ((ulong)this.asInt());
        }
        public override double asDouble()
        {
            return this.asInt();
        }
    }
}
