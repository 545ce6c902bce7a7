using System;
using System.Collections.Generic;
using System.IO;

namespace ru.torreren.cgate.message
{
    /// <summary>
    /// A message over data that its caller hands in. Each field is reached by name as the Value
    /// of its type, which reads and writes the data in place.
    /// </summary>
    public class Message
    {
        public UnmanagedMemoryStream memoryStream { get; }
        public BinaryReader Reader { get; }
        public BinaryWriter Writer { get; }

        private readonly Dictionary<string, Value> _fields = new Dictionary<string, Value>();

        unsafe public Message(IntPtr data, int size, params FieldDesc[] fields)
        {
            memoryStream = new UnmanagedMemoryStream((byte*)data, size, size, FileAccess.ReadWrite);
            Reader = new BinaryReader(memoryStream);
            Writer = new BinaryWriter(memoryStream);
            foreach (FieldDesc field in fields)
            {
                Value value = createValue(field.Type);
                value._parent = this;
                value._fielddesc = field;
                _fields[field.Name] = value;
            }
        }

        public Value this[string name]
        {
            get { return _fields[name]; }
        }

        private static Value createValue(string type)
        {
            switch (type)
            {
                case "i1": return new ValueI1();
                case "i2": return new ValueI2();
                case "i4": return new ValueI4();
                case "i8": return new ValueI8();
                case "u1": return new ValueU1();
                case "u2": return new ValueU2();
                case "u4": return new ValueU4();
                case "u8": return new ValueU8();
                case "t": return new ValueT();
            }
#if !P4
            if (type.StartsWith("d"))
                return new ValueBCD();
#endif
            if (type.StartsWith("c"))
                return new ValueCXX();
            if (type.StartsWith("w"))
                return new ValueWXX();
            throw new CGateException(ErrorCode.NotSupported, String.Format("Unknown field type \"{0}\"", type));
        }
    }
}
