/*
 * Internal ApplicationException subtype whose two constructors pass a message, and optionally a
 * wrapped cause, to the base.
 */
using System;

namespace SPaDevToolkit.StsAdm
{
    internal class SPaCommandInterpreterException : ApplicationException
    {
        public SPaCommandInterpreterException(String message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the caught exception as InnerException so its details survive rethrowing.
        /// </summary>
        public SPaCommandInterpreterException(String message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
