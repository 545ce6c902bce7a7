/*
 * Reads and writes a one-byte signed integer field in the parent's memory stream and converts it
 * to and from the other numeric widths. Every accessor calls setupPosition first and then
 * dereferences _parent.memoryStream.PositionPointer. asSByte is the only getter that reads memory,
 * and the other getters convert its result. Each set overload that can receive a value outside
 * -128..127 checks the range before writing one byte. If the value does not fit, it throws
 * CGateException with ErrorCode.OverFlow and the field's name from _fielddesc.Name.
 */
using System;
using ru.torreren.cgate.message;
using ru.torreren.cgate;

namespace ru.torreren.cgate
{
    public class ValueI1 : Value
    {
        public override sbyte asSByte()
        {
            // setupPosition has to run before the pointer is read, because the dereference below
            // uses whatever PositionPointer holds at that moment.
            this.setupPosition();
            unsafe
            {
                // The single byte at the position is read as signed, so a stored 0xFF comes back
                // as -1.
                return (sbyte)(*this._parent.memoryStream.PositionPointer);
            }
        }
        public override byte asByte()
        {
            sbyte val = this.asSByte();
            // Casting to byte maps negative values to 128..255, so only stored values 0 to 127
            // pass this test; -1 becomes 255 and throws.
            if (((byte)val) <= sbyte.MaxValue)
            {
                return ((byte)val);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in unsigned byte".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(double val)
        {
            this.setupPosition();
            // The cast truncates toward zero. The lower bound is then tested on the truncated num,
            // but the upper bound on the original val. So -128.9 gives num -128 and is stored as
            // -128, while 127.5 fails val <= 127 and throws. NaN fails the upper test and throws.
            int num = ((int)val);
            if (sbyte.MinValue <= num & val <= sbyte.MaxValue)
            {
                unsafe
                {
                    *(sbyte*)(this._parent.memoryStream.PositionPointer) = (sbyte)num;
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows char".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(ulong val)
        {
            this.setupPosition();
            // An unsigned argument needs only an upper bound, and 127 is the largest value a
            // signed byte holds.
            if (val <= 127)
            {
                unsafe
                {
                    *(sbyte*)(this._parent.memoryStream.PositionPointer) = ((sbyte)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows char".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(long val)
        {
            this.setupPosition();
            // Adding 128 moves the legal range -128..127 onto 0..255. The cast to ulong turns
            // anything below -128 into a huge number, so one comparison covers both bounds. For
            // example, -129 becomes -1, then 18446744073709551615, and throws; -128 becomes 0 and
            // is stored.
            if (((ulong)(val + 128)) <= 255)
            {
                unsafe
                {
                    *(sbyte*)(this._parent.memoryStream.PositionPointer) = ((sbyte)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows char".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(uint val)
        {
            this.setupPosition();
            if (val <= sbyte.MaxValue)
            {
                unsafe
                {
                    *(sbyte*)(this._parent.memoryStream.PositionPointer) = ((sbyte)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows char".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(int val)
        {
            this.setupPosition();
            // This is the same shift done in int and uint: 127 becomes 255 and passes, while 128
            // becomes 256 and throws.
            if (((uint)(val + 128)) <= 255)
            {
                unsafe
                {
                    *(sbyte*)(this._parent.memoryStream.PositionPointer) = ((sbyte)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows char".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(ushort val)
        {
            this.setupPosition();
            // The lower-bound test always holds for a ushort, so only val <= 127 decides the
            // outcome.
            if (sbyte.MinValue <= val & val <= sbyte.MaxValue)
            {
                unsafe
                {
                    *(sbyte*)(this._parent.memoryStream.PositionPointer) = ((sbyte)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows char".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(short val)
        {
            this.setupPosition();
            // val + 128 is computed as an int and then cut to ushort, so -200 gives -72, which
            // becomes 65464 and throws.
            if (((ushort)(val + 128)) <= 255)
            {
                unsafe
                {
                    *(sbyte*)(this._parent.memoryStream.PositionPointer) = ((sbyte)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows char".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(byte val)
        {
            this.setupPosition();
            // As with ushort, only the upper bound can fail here, so byte values 128..255 throw.
            if (sbyte.MinValue <= val & val <= sbyte.MaxValue)
            {
                unsafe
                {
                    *(this._parent.memoryStream.PositionPointer) = val;
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows char".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(sbyte val)
        {
            this.setupPosition();
            // Every sbyte fits. The cast to byte keeps the bit pattern, so -1 is written as 0xFF.
            unsafe
            {
                *(this._parent.memoryStream.PositionPointer) = ((byte)val);
            }
        }
        public override short asShort()
        {
            // The signed getters widen the value implicitly and keep its sign.
            return this.asSByte();
        }
        public override ushort asUShort()
        {
            // Casting a negative signed byte to an unsigned type sign-extends it. So -1 reads as
            // 65535 here, as 4294967295 from asUInt and as 18446744073709551615 from asULong.
            return ((ushort)this.asSByte());
        }
        public override int asInt()
        {
            return this.asSByte();
        }
        public override uint asUInt()
        {
            return ((uint)this.asSByte());
        }
        public override long asLong()
        {
            return this.asSByte();
        }
        public override ulong asULong()
        {
            return ((ulong)this.asSByte());
        }
        public override double asDouble()
        {
            return this.asSByte();
        }
    }
}
