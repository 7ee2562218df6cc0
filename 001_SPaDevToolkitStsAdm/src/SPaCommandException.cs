using System;

namespace SPaDevToolkit.StsAdm
{
    /// <summary>
    /// Custom exception class for use in custom command classes if the commands need to raise custom exceptions to the caller.
    /// </summary>
    public class SPaCommandException : ApplicationException
    {
        /// <summary>
        /// Thrown by command classes; Run reports it with its full text and returns 1.
        /// </summary>
        public SPaCommandException(string message) : base(message) { }
        public SPaCommandException(string message, Exception innerException) : base(message,innerException) { }
    }
}
