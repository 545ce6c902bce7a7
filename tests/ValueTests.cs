/*
 * Checks each field type against a pinned 32-byte buffer. Every test builds a one-field message at
 * offset 8, writes through set and reads back through the as conversions. It also asserts the
 * error code raised when a value does not fit or a conversion is not offered.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using ru.torreren.cgate;
using ru.torreren.cgate.message;
using Xunit;

public class ValueTests
{
    private const int Offset = 8;
    /// <summary>
    /// Pinned so the address handed to the message's unmanaged stream stays valid while the garbage
    /// collector runs.
    /// </summary>
    private readonly byte[] data = GC.AllocateArray<byte>(32, pinned: true);

    private Value Field(string type)
    {
        // Each call makes a new Message over the same buffer, so Values from separate calls see
        // the same bytes.
        Message message = new Message(Marshal.UnsafeAddrOfPinnedArrayElement(data, 0), data.Length, new FieldDesc("f", type, Offset));
        return message["f"];
    }

    private static void AssertFails(ErrorCode code, Action action)
    {
        // Compares the Code, so an exception with the wrong ErrorCode still fails the test.
        Assert.Equal(code, Assert.Throws<CGateException>(action).Code);
    }

    [Fact]
    public void I1()
    {
        Value v = Field("i1");
        v.set((short)-100);
        Assert.Equal(-100, v.asLong());
        Assert.Equal(-100.0, v.asDouble());
        // 128 is one past sbyte's maximum of 127.
        AssertFails(ErrorCode.OverFlow, () => v.set(128));
    }

    [Fact]
    public void I2()
    {
        Value v = Field("i2");
        v.set(-30000L);
        Assert.Equal(-30000, v.asInt());
        AssertFails(ErrorCode.OverFlow, () => v.set(40000.0));
    }

    [Fact]
    public void I4()
    {
        Value v = Field("i4");
        v.set(-2147483648.0);
        Assert.Equal(int.MinValue, v.asInt());
        AssertFails(ErrorCode.OverFlow, () => v.set(2147483648L));
    }

    [Fact]
    public void I8()
    {
        Value v = Field("i8");
        v.set(long.MinValue);
        Assert.Equal(long.MinValue, v.asLong());
        AssertFails(ErrorCode.OverFlow, () => v.asInt());
    }

    [Fact]
    public void U1()
    {
        Value v = Field("u1");
        v.set(200.0);
        Assert.Equal(200, v.asByte());
        Assert.Equal(200UL, v.asULong());
        AssertFails(ErrorCode.OverFlow, () => v.set((sbyte)-1));
    }

    [Fact]
    public void U2()
    {
        Value v = Field("u2");
        v.set(40000u);
        Assert.Equal(40000, v.asUShort());
        // 40000 is past short's maximum of 32767, so the read is expected to overflow.
        AssertFails(ErrorCode.OverFlow, () => v.asShort());
    }

    [Fact]
    public void U4()
    {
        Value v = Field("u4");
        v.set(uint.MaxValue);
        Assert.Equal(4294967295L, v.asLong());
        AssertFails(ErrorCode.OverFlow, () => v.set(-1));
    }

    [Fact]
    public void U8()
    {
        Value v = Field("u8");
        v.set(ulong.MaxValue);
        Assert.Equal(ulong.MaxValue, v.asULong());
        AssertFails(ErrorCode.OverFlow, () => v.asLong());
    }

    [Fact]
    public void BCD()
    {
        // A d16.5 field holds a scale byte and nine BCD bytes, offsets 8 to 17 of the buffer.
        Value v = Field("d16.5");
        v.set(-1234567L, 2);
        Assert.Equal(-1234567L, v.asLong());
        Assert.Equal(-12345.67, v.asDouble());
        Assert.Equal(-12345.67m, v.asDecimal());
        // 0.125m carries scale 3 over the digits 125, replacing the scale 2 written above.
        v.set(0.125m);
        Assert.Equal(0.125m, v.asDecimal());
        v.set(42);
        Assert.Equal(42UL, v.asULong());
    }

    [Fact]
    public void BCDOverflowsPastPDigits()
    {
        // Four digits take three BCD bytes: a leading zero nibble, the four digits and the sign
        // nibble.
        Value v = Field("d4.0");
        v.set(-9999);
        AssertFails(ErrorCode.OverFlow, () => v.set(10000));
        // The failed five-digit set is expected to leave -9999 in place.
        Assert.Equal(-9999L, v.asLong());
        AssertFails(ErrorCode.OverFlow, () => v.asULong());
    }

    [Fact]
    public void CString()
    {
        Value v = Field("c8");
        // The buffer starts zeroed, so the byte after abc ends the string.
        Encoding.ASCII.GetBytes("abc").CopyTo(data, Offset);
        Assert.Equal("abc", v.asString());
        Assert.Equal(Encoding.ASCII.GetBytes("abc"), v.asBytes());
    }

    [Fact]
    public void EmptyCString()
    {
        Value v = Field("c8");
        Assert.Equal("", v.asString());
        Assert.Empty(v.asBytes());
    }

    [Fact]
    public void WideString()
    {
        Value v = Field("w4");
        Encoding.Unicode.GetBytes("Жук").CopyTo(data, Offset);
        Assert.Equal("Жук", v.asString());
        Assert.Equal(Encoding.Unicode.GetBytes("Жук"), v.asBytes());
    }

    [Fact]
    public unsafe void Time()
    {
        Value v = Field("t");
        // 36000000000 ticks of 100 ns are 3600 seconds, one hour.
        v.set(36000000000UL);
        Assert.Equal(TimeSpan.FromHours(1), v.asDateTime().TimeOfDay);
        Assert.Equal(36000000000L, v.asLong());
        DateTime date = new DateTime(2026, 12, 13, 13, 45, 30);
        // Only the time of day, 13:45:30, is expected to be kept.
        v.set(&date);
        Assert.Equal(date.TimeOfDay.Ticks, v.asLong());
    }

    [Fact]
    public void ConversionsATypeDoesNotOfferRaiseNotSupported()
    {
        AssertFails(ErrorCode.NotSupported, () => Field("i4").asString());
        AssertFails(ErrorCode.NotSupported, () => Field("c8").set(1));
    }

    [Fact]
    public void UnknownTypeCodeIsRefused()
    {
        // Message's constructor raises this while building the field, before Field returns.
        AssertFails(ErrorCode.NotSupported, () => Field("x4"));
    }

    [Fact]
    public void I1StoresNegativeDouble()
    {
        Value v = Field("i1");
        v.set(-5.0);
        Assert.Equal(-5, v.asSByte());
    }

    /// <summary>
    /// 9223372036854775808 is long.MaxValue plus one, the smallest ulong an i8 cannot hold.
    /// </summary>
    [Theory]
    [InlineData("i1", ulong.MaxValue)]
    [InlineData("i2", ulong.MaxValue)]
    [InlineData("i4", ulong.MaxValue)]
    [InlineData("i8", 9223372036854775808UL)]
    public void SignedFieldsRefuseUnsignedOverflow(string type, ulong val)
    {
        AssertFails(ErrorCode.OverFlow, () => Field(type).set(val));
    }
}
