/*
 * Reads an action's type name from the first 40 bytes of its public data. Returns an empty string
 * when that data is null or shorter than 40 bytes.
 */
namespace Norlebex.NoahIntegration.Module.DataStandards
{
    public static class DeviceAction
    {
        private const int TypeNameIndex = 0;
        private const int TypeNameCount = 40;

        public static string TypeName(INoahAction deviceAction)
        {
            byte[] publicData = deviceAction.PublicData;
            if (publicData == null || publicData.Length < TypeNameCount)
            {
                return string.Empty;
            }
            // The 40 bytes are decoded as they are, without trimming, so any padding bytes remain
            // in the returned string.
            return ByteDataHelper.ByteArrayToString(publicData, TypeNameIndex, TypeNameCount);
        }
    }
}
