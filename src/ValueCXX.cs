using System;
using System.Runtime.InteropServices;

namespace ru.torreren.cgate
{
    /// <summary>
    /// This class implements Value interface for CXX values (stings with terminating symbols)
    /// </summary>
    public class ValueCXX : message.Value
    {
        unsafe public override string asString()
        {
            // The pointer must be taken after positioning; before it, the pointer would refer to
            // another field's offset.
            setupPosition();
            // The string is read up to the first zero byte and decoded with the system's default
            // ANSI code page.
            return new string((sbyte*)_parent.memoryStream.PositionPointer);
        }
        unsafe public override byte[] asBytes()
        {
            setupPosition();
            sbyte* p = (sbyte*)_parent.memoryStream.PositionPointer;
            sbyte* p1 = p;
            // The scan stops on the terminator, so the returned bytes never include it; an empty
            // string gives a zero-length array.
            if (*p != 0)
                while (*++p1 != 0) ;
            int l = (int)(p1 - p);
            byte[] data = new byte[l];
            System.IntPtr src = new System.IntPtr(p);
            Marshal.Copy(src, data, 0, l);
            return data;
        }
    }
    /// <summary>
    /// This class implements Value interface for WXX values (UNICODE strings with terminating symbols)
    /// </summary>
    public class ValueWXX : message.Value
    {
        unsafe public override string asString()
        {
            setupPosition();
            return new string((char*)_parent.memoryStream.PositionPointer);
        }
        unsafe public override byte[] asBytes()
        {
            setupPosition();
            char* p = (char*)_parent.memoryStream.PositionPointer;
            char* p1 = p;
            // Characters are compared as 16-bit units, so only a zero 16-bit unit ends the string,
            // not a single zero byte.
            if (*(short*)p != 0)
                while (*(short*)++p1 != 0) ;
            // Convert the character count to bytes, for example 3 characters give 6 bytes, without
            // the terminator.
            int l = (int)(p1 - p) * 2;
            byte[] data = new byte[l];
            System.IntPtr src = new System.IntPtr(p);
            Marshal.Copy(src, data, 0, l);
            return data;
        }
    }
    
    /// <summary>
    /// This class implements Value interface for T (time without date) values 
    /// </summary>
    public class ValueT : message.Value
    {
        /// <summary>
        /// Converts T value as System.DateTime value
        /// </summary>
        /// <returns>time value as System.DateTime</returns>
        public override DateTime asDateTime()
        {
            setupPosition();
            return P2TypeParser.ParseTimeAsDate(_parent.Reader);
        }
        /// <summary>
        /// Converts T value as long value
        /// </summary>
        /// <returns>time value as long</returns>
        public override Int64 asLong()
        {
            setupPosition();
            return P2TypeParser.ParseTimeAsLong(_parent.Reader);
        }
        #region Set value
        /// <summary>
        /// Sets field value from unsigned long
        /// </summary>
        /// <param name="val">field value as unsigned long</param>
        public override void set(UInt64 val)
        {
            setupPosition();
            // The value is taken as DateTime ticks of 100 ns each, for example 36000000000 is
            // 01:00.
            DateTime dt = new DateTime((Int64)val);
            P2TypeComposer.ComposeDateAsTime(_parent.Writer, dt);
        }
        /// <summary>
        /// Sets field value from TIME value
        /// </summary>
        /// <param name="val">field value as unsafe pointer to timer value</param>
        unsafe public override void set(DateTime* val)
        {
            setupPosition();
            P2TypeComposer.ComposeDateAsTime(_parent.Writer, *val);
        }
        #endregion
    }
}
