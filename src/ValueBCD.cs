using System;
using ru.torreren.cgate.message;


namespace ru.torreren.cgate
{
#if !P4
    /// <summary>
    /// This class implements Value interface for BCD (Binary Coded Decimals) values
    /// </summary>
    public class ValueBCD : Value
    {
        public override Int64 asLong()
        {
            setupPosition();
            return P2TypeParser.ParseBCDAsLong(_parent.Reader, _parent.memoryStream);
        }
        public override UInt64 asULong()
        {
            Int64 l = asLong();
            if (0 <= l && (UInt64)l <= UInt64.MaxValue)
            {
                return (UInt64)l;
            }
            else
            {
                throw new CGateException(ErrorCode.OverFlow, String.Format("Field \"{0}\" can't be represented in unsigned long", _fielddesc.Name));
            }
        }
        public override Double asDouble()
        {
            setupPosition();
            byte scale = P2TypeParser.ParseBCDAsScale(_parent.Reader, _parent.memoryStream);
            return P2TypeParser.ParseBCDAsLong(_parent.Reader, _parent.memoryStream) / Math.Pow(10, scale);
        }
        public override ValueType asDecimal()
        {
            setupPosition();
            return P2TypeParser.ParseBCDAsDecimal(_parent.Reader, _parent.memoryStream);
        }
        public override void set(Int64 val, byte scale)
        {
            setupPosition();
            P2TypeComposer.ComposeLongAsBCD(_parent.Writer, _fielddesc.Type, val, scale);
        }
        public override void set(ValueType val)
        {
            setupPosition();
            P2TypeComposer.ComposeDecimalAsBCD(_parent.Writer, _fielddesc.Type, val);
        }
        public override void set(UInt64 val)
        {
            setupPosition();
            if (val <= Int64.MaxValue) {
                P2TypeComposer.ComposeLongAsBCD(_parent.Writer, _fielddesc.Type, (Int64)val, 0);
            } else {
                throw new CGateException(ErrorCode.OverFlow, String.Format("Field \"{0}\" can't be set, value overflows long", _fielddesc.Name));
            }
        }
        public override void set(Int64 val)
        {
            setupPosition();
            P2TypeComposer.ComposeLongAsBCD(_parent.Writer, _fielddesc.Type, val, 0);
        }
        public override void set(UInt32 val)
        {
            setupPosition();
            P2TypeComposer.ComposeLongAsBCD(_parent.Writer, _fielddesc.Type, val, 0);
        }
        public override void set(Int32 val)
        {
            setupPosition();
            P2TypeComposer.ComposeLongAsBCD(_parent.Writer, _fielddesc.Type, val, 0);
        }
        public override void set(UInt16 val)
        {
            setupPosition();
            P2TypeComposer.ComposeLongAsBCD(_parent.Writer, _fielddesc.Type, val, 0);
        }
        public override void set(Int16 val)
        {
            setupPosition();
            P2TypeComposer.ComposeLongAsBCD(_parent.Writer, _fielddesc.Type, val, 0);
        }
        public override void set(byte val)
        {
            setupPosition();
            P2TypeComposer.ComposeLongAsBCD(_parent.Writer, _fielddesc.Type, val, 0);
        }
        public override void set(sbyte val)
        {
            setupPosition();
            P2TypeComposer.ComposeLongAsBCD(_parent.Writer, _fielddesc.Type, val, 0);
        }
    }
#endif
}
