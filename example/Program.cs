/*
 * Lays out a 72-byte block as twelve fields and fills the numeric, BCD and time fields through
 * their Values. The two strings are written straight into the memory instead. Each field is then
 * printed through several conversions, an overflow is shown being raised, and the block is freed.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using ru.torreren.cgate;
using ru.torreren.cgate.message;

// The memory allocated here stands in for the host that fills messages.
const int size = 72;
IntPtr data = Marshal.AllocHGlobal(size);
// Offsets pack the fields end to end: price takes a scale byte plus nine BCD bytes (30 to 39), and
// time's eight bytes end exactly at 72.
Message message = new Message(data, size,
    new FieldDesc("i8", "i8", 0), new FieldDesc("u8", "u8", 8),
    new FieldDesc("i4", "i4", 16), new FieldDesc("u4", "u4", 20),
    new FieldDesc("i2", "i2", 24), new FieldDesc("u2", "u2", 26),
    new FieldDesc("i1", "i1", 28), new FieldDesc("u1", "u1", 29),
    new FieldDesc("price", "d16.5", 30), new FieldDesc("name", "c8", 40),
    new FieldDesc("wide", "w8", 48), new FieldDesc("time", "t", 64));

message["i8"].set(-9000000000L);
message["u8"].set(ulong.MaxValue);
message["i4"].set(-70000);
message["u4"].set(3000000000u);
message["i2"].set((short)-300);
message["u2"].set((ushort)60000);
message["i1"].set((sbyte)-7);
message["u1"].set((byte)250);
// The literal 2 binds to the byte scale, so the unscaled -1234567 with scale 2 stands for
// -12345.67.
message["price"].set(-1234567L, 2);
message["time"].set((ulong)new TimeSpan(13, 45, 30).Ticks);
// String fields are only read through their Values: write them as the host would.
byte[] name = Encoding.ASCII.GetBytes("hello\0");
Marshal.Copy(name, 0, data + 40, name.Length);
byte[] wide = Encoding.Unicode.GetBytes("привет\0");
Marshal.Copy(wide, 0, data + 48, wide.Length);

foreach (string field in new[] { "i8", "i4", "i2", "i1" })
    Console.WriteLine("{0}: {1} {2}", field, message[field].asLong(), message[field].asDouble());
foreach (string field in new[] { "u8", "u4", "u2", "u1" })
    Console.WriteLine("{0}: {1} {2}", field, message[field].asULong(), message[field].asDouble());
Console.WriteLine("price: {0} {1}", message["price"].asLong(), message["price"].asDecimal());
Console.WriteLine("name: {0} {1}", message["name"].asString(), BitConverter.ToString(message["name"].asBytes()));
Console.WriteLine("wide: {0} {1}", message["wide"].asString(), BitConverter.ToString(message["wide"].asBytes()));
Console.WriteLine("time: {0:HH:mm:ss} {1}", message["time"].asDateTime(), message["time"].asLong());
try
{
    // The int overload is chosen, and 300 is past the 255 a u1 field holds.
    message["u1"].set(300);
}
catch (CGateException e)
{
    Console.WriteLine("u1 set(300): {0}: {1}", e.Code, e.Message);
}
// The message's streams read this memory, so the message must not be used after the block is
// freed.
Marshal.FreeHGlobal(data);
