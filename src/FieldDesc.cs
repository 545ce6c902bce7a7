namespace ru.torreren.cgate.message
{
    /// <summary>
    /// Describes one field of a message: its name, its type code and its offset in the message's data
    /// </summary>
    public class FieldDesc
    {
        public string Name { get; }
        public string Type { get; }
        public int Offset { get; }

        public FieldDesc(string name, string type, int offset)
        {
            Name = name;
            Type = type;
            Offset = offset;
        }
    }
}
