namespace Norlebex.Core.Compression
{
	/// <summary>How <see cref="CompressionHelper"/> stores data; the value is written as the first byte of the stream.</summary>
	public enum CompressionType : byte
	{
		Uncompressed = 0,
		DeflateStream = 1
	}
}
