/*
 * Reads and writes a two-byte unsigned integer field in the parent's memory stream. asUShort is
 * the only getter that dereferences PositionPointer, after calling setupPosition. asSByte, asByte
 * and asShort check its result against their upper bounds, and the wider getters zero-extend it.
 * The set overloads store two bytes, some through a short pointer and some through a ushort
 * pointer; the casts keep the same sixteen bits either way. Arguments that can fall outside
 * 0..65535 are checked first and rejected with CGateException carrying ErrorCode.OverFlow and the
 * field name.
 */
using System;
using ru.torreren.cgate.message;
using ru.torreren.cgate;

namespace ru.torreren.cgate
{
    public class ValueU2 : Value
    {
        public override sbyte asSByte()
        {
            ushort val = this.asUShort();
            // Only stored values 0..127 have a signed-byte form.
            if (val <= sbyte.MaxValue)
            {
                return ((sbyte)val);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in byte".Replace("{0}", _fielddesc.Name));
            }
        }
        public override byte asByte()
        {
            ushort val = this.asUShort();
            // Stored values above 255 throw.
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
            ushort val = this.asUShort();
            // Values 32768..65535 would turn negative as a short, so they throw.
            if (val <= short.MaxValue)
            {
                return ((short)val);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in signed short".Replace("{0}", _fielddesc.Name));
            }
        }
        public override ushort asUShort()
        {
            this.setupPosition();
            unsafe
            {
                // Two bytes at the position are read as one ushort in native byte order.
                return *((ushort*)this._parent.memoryStream.PositionPointer);
            }
        }
        public override void set(double val)
        {
            this.setupPosition();
            // The test is inclusive over 0..65535. The value is truncated by the uint cast and
            // masked to sixteen bits before the short cast. For example, 65535.0 is written as
            // (short)-1, which is 0xFFFF, and reads back as 65535; 65535.5 and NaN throw.
            if (0 <= val & val <= ushort.MaxValue)
            {
                unsafe
                {
                    *(short*) (this._parent.memoryStream.PositionPointer) = (short) (((uint)val) & 65535);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows unsigned short".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(ulong val)
        {
            this.setupPosition();
            // The short cast keeps the low sixteen bits, so 40000 is stored as 0x9C40 and read
            // back as 40000.
            if (val <= ushort.MaxValue)
            {
                unsafe
                {
                    *(short*)(this._parent.memoryStream.PositionPointer) = ((short)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows unsigned short".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(long val)
        {
            this.setupPosition();
            // A negative long cast to ulong is huge, so -1 throws together with anything above
            // 65535.
            if (((ulong)val) <= ushort.MaxValue)
            {
                unsafe
                {
                    *(short*)(this._parent.memoryStream.PositionPointer) = ((short)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows unsigned short".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(uint val)
        {
            this.setupPosition();
            if (val <= ushort.MaxValue)
            {
                unsafe
                {
                    *(short*)(this._parent.memoryStream.PositionPointer) = ((short)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows unsigned short".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(int val)
        {
            this.setupPosition();
            // The uint cast does the same for int, so -1 becomes 4294967295 and throws.
            if (((uint)val) <= ushort.MaxValue)
            {
                unsafe
                {
                    *(short*)(this._parent.memoryStream.PositionPointer) = ((short)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows unsigned short".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(ushort val)
        {
            this.setupPosition();
            // Every ushort fits, so it is written unchecked.
            unsafe
            {
                *(ushort*)(this._parent.memoryStream.PositionPointer) = val;
            }
        }
        public override void set(short val)
        {
            this.setupPosition();
            // The upper test always holds for a short, so only negative values throw; a
            // non-negative short keeps its value in the ushort cast.
            if (0 <= val & val <= ushort.MaxValue)
            {
                unsafe
                {
                    *(ushort*)(this._parent.memoryStream.PositionPointer) = ((ushort)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows unsigned short".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(byte val)
        {
            this.setupPosition();
            // A byte is zero-extended into the two bytes, so 255 is stored as 0x00FF.
            unsafe
            {
                *(short*)(this._parent.memoryStream.PositionPointer) = val;
            }
        }
        public override void set(sbyte val)
        {
            this.setupPosition();
            // The upper test always holds for an sbyte, so only negative values throw.
            if (0 <= val & val <= ushort.MaxValue)
            {
                unsafe
                {
                    *(ushort*) (this._parent.memoryStream.PositionPointer) = ((ushort)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows unsigned short".Replace("{0}", _fielddesc.Name));
            }
        }
        public override int asInt()
        {
            // The wider getters zero-extend, so 65535 reads as 65535 in each of them.
            return this.asUShort();
        }
        public override uint asUInt()
        {
            return this.asUShort();
        }
        public override long asLong()
        {
            return this.asUShort();
        }
        public override ulong asULong()
        {
            return this.asUShort();
        }
        public override double asDouble()
        {
            return this.asUShort();
        }
    }
}
