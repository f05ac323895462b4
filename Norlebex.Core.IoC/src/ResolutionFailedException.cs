/*
 * Exception raised when type resolution fails, offering the usual exception constructors plus one
 * that builds its message from an inner exception.
 */
using System;
using System.Runtime.Serialization;
using System.Globalization;
using System.Security.Permissions;

namespace Norlebex.Core.IoC
{
	[Serializable]
	public class ResolutionFailedException : Exception
	{
		public ResolutionFailedException()
		{
		}


		protected ResolutionFailedException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}


		public ResolutionFailedException(string message)
			: base(message)
		{
		}


		public ResolutionFailedException(string message, Exception innerException)
			: base(message, innerException)
		{
		}


		/// <summary>
		/// The message becomes "Type resolving failed: " followed by the inner exception's message,
		/// and the inner exception is kept as InnerException.
		/// </summary>
		public ResolutionFailedException(Exception innerException)
			: base(string.Format(CultureInfo.InvariantCulture, "Type resolving failed: {0}", innerException.Message), innerException)
		{
		}


		/// <summary>
		/// The link demand requires callers to hold serialization formatter permission, and info is
		/// checked for null before the base class fills it.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.ArgumentNotNull("info");

			base.GetObjectData(info, context);
		}
	}
}
