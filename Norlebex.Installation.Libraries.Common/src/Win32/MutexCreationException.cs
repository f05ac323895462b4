/*
 * Exception thrown by InterProcessMutexFactory when setting up the security descriptor, or
 * creating or opening the mutex, fails. The protected constructor rebuilds it during
 * deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace Norlebex.Installation.Libraries.Common.Win32
{
    [Serializable]
    internal class MutexCreationException : Exception
    {
        public MutexCreationException()
        {
        }

        public MutexCreationException(string message)
            : base(message)
        {
        }

        public MutexCreationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected MutexCreationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
