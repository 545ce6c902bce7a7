/*
 * Reads and writes a four-byte unsigned integer field in the parent's memory stream. asUInt alone
 * dereferences PositionPointer, after calling setupPosition. asSByte through asInt check its
 * result against each target's maximum, and asLong, asULong and asDouble widen it without loss of
 * sign. The set overloads write four bytes through an int or uint pointer, and the casts between
 * them keep the bit pattern. Arguments that can be negative or larger than 4294967295 are checked
 * first and rejected with CGateException carrying ErrorCode.OverFlow and the field name.
 */
using System;
using ru.torreren.cgate.message;
using ru.torreren.cgate;

namespace ru.torreren.cgate
{
    public class ValueU4 : Value
    {
        public override sbyte asSByte()
        {
            uint i = this.asUInt();
            // Only 0..127 fit a signed byte; the checks below follow the same pattern with each
            // target's maximum.
            if (i <= sbyte.MaxValue)
            {
                return ((sbyte)i);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in byte".Replace("{0}", _fielddesc.Name));
            }
        }
        public override byte asByte()
        {
            uint i = this.asUInt();
            if (i <= byte.MaxValue)
            {
                return ((byte)i);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in byte".Replace("{0}", _fielddesc.Name));
            }
        }
        public override short asShort()
        {
            uint i = this.asUInt();
            if (i <= short.MaxValue)
            {
                return ((short)i);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in signed short".Replace("{0}", _fielddesc.Name));
            }
        }
        public override ushort asUShort()
        {
            uint i = this.asUInt();
            if (i <= ushort.MaxValue)
            {
                return ((ushort)i);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in unsigned short".Replace("{0}", _fielddesc.Name));
            }
        }
        public override int asInt()
        {
            uint i = this.asUInt();
            // Values above 2147483647 would turn negative as int, so they throw.
            if (i <= int.MaxValue)
            {
                return ((int)i);
            }
            else {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be represented in signed int".Replace("{0}", _fielddesc.Name));
            }
        }
        public override uint asUInt()
        {
            this.setupPosition();
            unsafe
            {
                // The four bytes are read as an int and reinterpreted as uint, so the bits
                // 0xFFFFFFFF give 4294967295 rather than -1.
                return ((uint)(*(int*)(this._parent.memoryStream.PositionPointer)));
            }
        }
        public override void set(double val)
        {
            this.setupPosition();
            // uint.MaxValue is exact as a double, so 4294967295.0 is accepted and 4294967295.5
            // throws. The uint cast truncates, so 7.9 is stored as 7. NaN fails both tests and
            // throws.
            if (0 <= val & val <= uint.MaxValue)
            {
                unsafe
                {
                    *(uint*)(this._parent.memoryStream.PositionPointer) = ((uint)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows unsigned int".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(ulong val)
        {
            this.setupPosition();
            if (val <= uint.MaxValue)
            {
                unsafe
                {
                    *(uint*)(this._parent.memoryStream.PositionPointer) = ((uint)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows unsigned int".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(long val)
        {
            this.setupPosition();
            // Negative values become huge as ulong and throw. In range, the int cast keeps the low
            // 32 bits, so 4294967295 is written as 0xFFFFFFFF and asUInt reads it back as
            // 4294967295.
            if (((ulong)val) <= uint.MaxValue)
            {
                unsafe
                {
                    *(int*)(this._parent.memoryStream.PositionPointer) = ((int)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows unsigned int".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(uint val)
        {
            this.setupPosition();
            // Every uint fits, and writing it as int keeps its bits unchanged.
            unsafe
            {
                *(int*)(this._parent.memoryStream.PositionPointer) = ((int)val);
            }
        }
        public override void set(int val)
        {
            this.setupPosition();
            // Once val is non-negative, the upper test always holds, so only negative values
            // throw.
            if (0 <= val & ((uint)val) <= uint.MaxValue)
            {
                unsafe
                {
                    *(int*)(this._parent.memoryStream.PositionPointer) = val;
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows unsigned int".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(ushort val)
        {
            this.setupPosition();
            // A ushort is zero-extended to four bytes.
            unsafe
            {
                *(int*)(this._parent.memoryStream.PositionPointer) = val;
            }
        }
        public override void set(short val)
        {
            this.setupPosition();
            // For a non-negative short, the ushort cast leaves the value unchanged before it
            // widens to int, while -1 throws.
            if (0 <= val & ((uint)val) <= uint.MaxValue)
            {
                unsafe
                {
                    *(int*)(this._parent.memoryStream.PositionPointer) = ((ushort)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows unsigned int".Replace("{0}", _fielddesc.Name));
            }
        }
        public override void set(byte val)
        {
            this.setupPosition();
            // A byte is zero-extended to four bytes.
            unsafe
            {
                *(int*)(this._parent.memoryStream.PositionPointer) = val;
            }
        }
        public override void set(sbyte val)
        {
            this.setupPosition();
            // For a non-negative sbyte, (byte)val equals val, while negative values throw.
            if (0 <= val & ((uint)val) <= uint.MaxValue)
            {
                unsafe
                {
                    *(int*)(this._parent.memoryStream.PositionPointer) = ((byte)val);
                }
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, "Field \"{0}\" can\'t be set, value overflows unsigned int".Replace("{0}", _fielddesc.Name));
            }
        }
        public override long asLong()
        {
            // The wider getters zero-extend, so 4294967295 reads as 4294967295 in each of them.
            return this.asUInt();
        }
        public override ulong asULong()
        {
            return this.asUInt();
        }
        public override double asDouble()
        {
            return this.asUInt();
        }
    }
}
