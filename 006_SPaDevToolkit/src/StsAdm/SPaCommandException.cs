using System;

namespace SPaDevToolkit.StsAdm
{
    /// <summary>
    /// Simple exception denoting a problem with the stsadm operation.
    /// </summary>
    public class SPaCommandException : ApplicationException
    {
        /// <summary>
        /// Create a new SPaCommandException wrapper for the supplied exception message.
        /// </summary>
        /// <param name="message">The exception message to wrap.</param>
        public SPaCommandException(string message) : base(message) { }

        /// <summary>
        /// Create a new SPaCommandException wrapper for the supplied exception message.
        /// </summary>
        /// <param name="message">The exception message to wrap.</param>
        /// <param name="innerException">The system generated inner exception.</param>
        public SPaCommandException(string message, Exception innerException) : base(message, innerException) { }
    }
}
