/*
 * Pulls pieces out of device strings: the text inside the parentheses of a logical device name,
 * the number of a COMn port name, and the text between the first pair of double quotes of a
 * relative path. Each method first rejects a null argument. Malformed input is handled differently
 * per method: a logical device name without parentheses throws NotSupportedException, and a bad
 * port name returns -1 after a warning. A relative path without a double quote makes split[1]
 * throw IndexOutOfRangeException.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Norlebex.Chinook.Installation.Common;

namespace Norlebex.Chinook.Installation.Drivers.Common
{
    internal static class StringValueParser
    {
        /// <summary>
        /// Matches only uppercase COM followed by digits and nothing else, so 'com3' and 'COM3 '
        /// are rejected.
        /// </summary>
        private static readonly Regex PortNumberRegex = new Regex("^COM\\d+$", RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>
        /// The first .* is greedy, so the group takes what follows the last opening parenthesis.
        /// For example, 'USB Serial Port (COM3)' yields 'COM3'.
        /// </summary>
        private static readonly Regex PortNameRegex = new Regex(".*\\((.*)\\)", RegexOptions.Compiled | RegexOptions.CultureInvariant);

        internal static string GetPortNameByParsingLogicalDeviceName(string logicalDeviceName)
        {
            logicalDeviceName.ArgumentNotNull("logicalDeviceName");

            var portNameRegexMatch = PortNameRegex.Match(logicalDeviceName);

            if (!portNameRegexMatch.Success)
            {
                throw new NotSupportedException(String.Format(CultureInfo.InvariantCulture, "The logical device name '{0}' is malformatted", logicalDeviceName));
            }

            return portNameRegexMatch.Groups[1].Value;
        }

        internal static int GetPortNumberByParsingPortName(string portName, ILogService logService)
        {
            portName.ArgumentNotNull("portName");
            logService.ArgumentNotNull("logService");

            int portNumber = -1;
            if (PortNumberRegex.IsMatch(portName))
            {
                // 'COM12' becomes '12' and then 12. A digit run too long for Int32 makes
                // Convert.ToInt32 throw OverflowException.
                portNumber = Convert.ToInt32(portName.Replace("COM",String.Empty),CultureInfo.InvariantCulture);
            }
            else
            {
                logService.WarnFormat("The port name = '{0}' is not formatted correctly.", portName);
            }
            return portNumber;
        }

        internal static string GetDeviceIdByParsingRelativePath(string relativePath)
        {
            relativePath.ArgumentNotNull("relativePath");

            // For 'Key="A\\B"' the second split element is 'A\\B', and each doubled backslash is
            // then collapsed to one, giving 'A\B'.
            var split = relativePath.Split('"');

            // Return the correct id. Remove the invalid double backslash     
            return split[1].Replace("\\\\", @"\");
        }
    }
}
