/*
 * Lets a caller fill an action's public or private data by writing to a stream. Each Write method
 * hands the callback a fresh MemoryStream, then stores the stream's whole contents on the action
 * as a byte array before the stream is disposed.
 */
using System;
using System.IO;

namespace Norlebex.NoahIntegration.Module
{
    public static class NoahActionExtensions
    {
        /// <summary>
        /// Noah3Action.Description cuts longer values to this length. The field is static and
        /// writable, so changing it affects every action set afterwards.
        /// </summary>
        public static int MaxCharactersOfDescription = 63;

        public static void WritePublicData(this INoahAction action, Action<Stream> writeAction)
        {
            using (var stream = new MemoryStream())
            {
                // The callback must finish all its writing before it returns, because the stream
                // is read right after and disposed when the block ends.
                writeAction(stream);
                action.PublicData = stream.AsByteArray();
            }
        }

        public static void WritePrivateData(this INoahAction action, Action<Stream> writeAction)
        {
            using (var stream = new MemoryStream())
            {
                writeAction(stream);
                action.PrivateData = stream.AsByteArray();
            }
        }

        private static byte[] AsByteArray(this MemoryStream stream)
        {
            // A null stream yields an empty array rather than null.
            if (stream == null)
            {
                return new byte[0];
            }
            stream.Position = 0;
            return stream.ToArray();
        }
    }
}
