/*
 * Turns count bytes starting at index into a string using Encoding.Default, so the result depends
 * on the runtime's default encoding.
 */
using System.Text;

namespace Norlebex.NoahIntegration.Module.DataStandards
{
    public static class ByteDataHelper
    {
        public static string ByteArrayToString(byte[] bytes, int index, int count)
        {
            return Encoding.Default.GetString(bytes, index, count);
        }
    }
}
