/*
 * Raised by InterProcessMutexFactory when the security descriptor or the mutex cannot be set up;
 * the message includes the Win32 error number. It derives from Exception rather than
 * ApplicationException, so the catch in TryRegisterSingleInstance does not handle it.
 */
using System;
using System.Runtime.Serialization;

namespace Norlebex.Chinook.Installation.Common.Win32
{
    [Serializable]
    internal class MutexCreationException : Exception
    {
        public MutexCreationException()
        {}

        public MutexCreationException(string message) : base(message)
        {}

        public MutexCreationException(string message, Exception innerException) : base(message, innerException)
        {}

        /// <summary>
        /// Serialization constructor that the Serializable attribute needs to rebuild the
        /// exception.
        /// </summary>
        protected MutexCreationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {}
    }
}
