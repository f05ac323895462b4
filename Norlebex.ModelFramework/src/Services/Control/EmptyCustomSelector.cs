/*
 * Lets a missing custom selector travel as a non-null IModelHint and become null again later.
 * Encoding replaces null with one shared placeholder whose value is null and whose property type
 * is None. Decoding turns null, that placeholder, or any hint with type None and a null value back
 * into null, and returns every other hint unchanged.
 */
using Norlebex.ModelFramework.ModelInfo;

namespace Norlebex.ModelFramework.Services.Control
{
	public class EmptyCustomSelector : IModelHint
	{
		/// <summary>
		/// The private constructor makes this the only instance, which is what the reference check
		/// in DecodeNullCustomSelector relies on.
		/// </summary>
		private static readonly EmptyCustomSelector Empty = new EmptyCustomSelector();

		public static IModelHint EncodeNullCustomSelector(ICustomSelector selectorToEncode)
		{
			if (selectorToEncode == null)
			{
				return Empty;
			}

			return selectorToEncode;
		}

		public static IModelHint DecodeNullCustomSelector(IModelHint selectorToDecode)
		{
			if (selectorToDecode == null)
			{
				return null;
			}
			if (ReferenceEquals(Empty, selectorToDecode))
			{
				return null;
			}
			// Also treats empty hints that are not the shared placeholder as a missing selector.
			if (selectorToDecode.PropertyType == PropertyType.None && selectorToDecode.Value == null)
			{
				return null;
			}
			return selectorToDecode;
		}

		private EmptyCustomSelector()
		{
		}

		public object Value
		{
			get { return null; }
		}

		public PropertyType PropertyType
		{
			get { return PropertyType.None; }
		}

		public override string ToString()
		{
			return "EmptyCustomSelector";
		}
	}
}
