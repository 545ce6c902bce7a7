using System;

namespace ru.torreren.cgate
{
    /// <summary>
    /// Error codes carried by CGateException
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>The value does not fit the field, or the field's value does not fit the type asked for</summary>
        OverFlow,
        /// <summary>The field's type does not offer the conversion, or the type code is unknown</summary>
        NotSupported
    }

    /// <summary>
    /// The exception raised by message fields
    /// </summary>
    public class CGateException : Exception
    {
        public ErrorCode Code { get; }

        public CGateException(ErrorCode code, string message) : base(message)
        {
            Code = code;
        }
    }
}
