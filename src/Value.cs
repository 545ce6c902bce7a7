/*
 * Serves as the base for message fields. Message builds one subclass per FieldDesc and fills in
 * _parent and _fielddesc. From then on, reads and writes go through the parent's single stream at
 * this field's offset. All fields of a message share that stream, so setupPosition has to run
 * before each access. Every conversion here defaults to raising NotSupported with the field's name
 * and type.
 */
using System;

namespace ru.torreren.cgate.message
{
    /// <summary>
    /// A field of a message. Each field type overrides the conversions it offers; the others raise
    /// CGateException(ErrorCode.NotSupported) naming the field.
    /// </summary>
    public abstract class Value
    {
        protected internal Message _parent;
        protected internal FieldDesc _fielddesc;

        /// <summary>
        /// Puts the message's stream at this field's offset
        /// </summary>
        protected void setupPosition()
        {
            // The offset counts from the start of the message's data, so the example's name field
            // sits at 40 whatever field was read before it.
            _parent.memoryStream.Position = _fielddesc.Offset;
        }

        private CGateException notSupported(string conversion)
        {
            // For a field "f" of type i4 asked for asString, this reads: Field "f" of type i4
            // can't be read as string.
            return new CGateException(ErrorCode.NotSupported, String.Format("Field \"{0}\" of type {1} can't be {2}", _fielddesc.Name, _fielddesc.Type, conversion));
        }

        public virtual sbyte asSByte() { throw notSupported("read as byte"); }
        public virtual byte asByte() { throw notSupported("read as unsigned byte"); }
        public virtual short asShort() { throw notSupported("read as short"); }
        public virtual ushort asUShort() { throw notSupported("read as unsigned short"); }
        public virtual int asInt() { throw notSupported("read as int"); }
        public virtual uint asUInt() { throw notSupported("read as unsigned int"); }
        public virtual long asLong() { throw notSupported("read as long"); }
        public virtual ulong asULong() { throw notSupported("read as unsigned long"); }
        public virtual double asDouble() { throw notSupported("read as double"); }
        public virtual ValueType asDecimal() { throw notSupported("read as decimal"); }
        public virtual string asString() { throw notSupported("read as string"); }
        public virtual byte[] asBytes() { throw notSupported("read as bytes"); }
        public virtual DateTime asDateTime() { throw notSupported("read as DateTime"); }

        public virtual void set(double val) { throw notSupported("set from double"); }
        public virtual void set(ulong val) { throw notSupported("set from unsigned long"); }
        public virtual void set(long val) { throw notSupported("set from long"); }
        public virtual void set(uint val) { throw notSupported("set from unsigned int"); }
        public virtual void set(int val) { throw notSupported("set from int"); }
        public virtual void set(ushort val) { throw notSupported("set from unsigned short"); }
        public virtual void set(short val) { throw notSupported("set from short"); }
        public virtual void set(byte val) { throw notSupported("set from unsigned byte"); }
        public virtual void set(sbyte val) { throw notSupported("set from byte"); }
        public virtual void set(long val, byte scale) { throw notSupported("set from long with scale"); }
        /// <summary>
        /// A decimal argument such as 0.125m binds here through boxing. Decimal has no implicit
        /// conversion to any of the numeric overloads above.
        /// </summary>
        public virtual void set(ValueType val) { throw notSupported("set from decimal"); }
        /// <summary>
        /// Takes a pointer, so callers need an unsafe context and pass the address of a local
        /// DateTime.
        /// </summary>
        unsafe public virtual void set(DateTime* val) { throw notSupported("set from DateTime"); }
    }
}
