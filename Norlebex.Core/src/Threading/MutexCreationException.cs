/*
 * Thrown when a named mutex cannot be created or opened, with the standard constructors, including
 * the protected one for serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Norlebex.Core.Threading
{
	[Serializable]
	internal class MutexCreationException : Exception
	{
		public MutexCreationException() { }

		public MutexCreationException(string message) : base(message) { }

		public MutexCreationException(string message, Exception innerException)
			: base(message, innerException) { }

		protected MutexCreationException(SerializationInfo info, StreamingContext context)
			: base(info, context) { }
	}
}
