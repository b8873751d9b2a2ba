using System;

namespace AlnoZa.AppFxApi
{
    /// <summary>
    /// An error that was already shown to the user; whoever catches it only stops quietly.
    /// </summary>
    public class CaughtAndHandledException : Exception
    {
        public CaughtAndHandledException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// A part of the program was used before it was set up.
    /// </summary>
    public class InitException : Exception
    {
        public InitException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// A file could not be added to the list.
    /// </summary>
    public class FileAdditionException : Exception
    {
        public enum ErrorTypeEnum
        {
            AlreadyExist,
            CannotOpen
        }

        public FileAdditionException(string message, ErrorTypeEnum errorType) : base(message)
        {
            ErrorType = errorType;
        }

        public ErrorTypeEnum ErrorType { get; private set; }
    }

    public enum DVSConverterError
    {
        INVALID_PRESET = 1,
        CONVERSION_FAILED = 2
    }

    /// <summary>
    /// The media engine failed on a file; Code is one of DVSConverterError.
    /// </summary>
    public class MediaConverterException : Exception
    {
        public MediaConverterException(int code, string message) : base(message)
        {
            Code = code;
        }

        public int Code { get; private set; }
    }

    /// <summary>
    /// Why a file of a conversion failed.
    /// </summary>
    public class BasicErrorInfo
    {
        public BasicErrorInfo(Exception exc)
        {
            Exc = exc;
        }

        public Exception Exc { get; private set; }
    }

    /// <summary>
    /// A file of a conversion is done: its index in the list, and a BasicErrorInfo when it failed.
    /// </summary>
    public class ItemProcessedEventArgs : EventArgs
    {
        public ItemProcessedEventArgs(int index, object state)
        {
            Index = index;
            State = state;
        }

        public int Index { get; private set; }
        public object State { get; private set; }
    }
}
