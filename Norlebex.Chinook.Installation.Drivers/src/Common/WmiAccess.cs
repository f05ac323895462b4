/*
 * Runs WQL select queries against the local root\cimv2 WMI namespace and invokes a named method on
 * each object a query returns. Query doubles every backslash before building the search, so
 * callers pass strings with single backslashes.
 */
using System;
using System.Management;
using Norlebex.Chinook.Installation.Common;

namespace Norlebex.Chinook.Installation.Drivers.Common
{
    internal static class WmiAccess
    {
        private const string WmiPath = @"root\cimv2";

        public static ManagementObjectCollection Query(string queryString)
        {
            queryString.ArgumentNotNull("queryString");

            // A backslash needs to be doubled
            // http://msdn.microsoft.com/en-us/library/aa394606%28VS.85%29.aspx
            queryString = queryString.Replace(@"\", @"\\");

            ConnectionOptions options = new ConnectionOptions();

            // Give a path
            ManagementScope managementScope = new ManagementScope(WmiPath, options);

            // Query for the classes
            var selectQuery = new SelectQuery(queryString);

            ManagementObjectSearcher searcher = new ManagementObjectSearcher(managementScope, selectQuery);
            return searcher.Get();
        }

        public static void InvokeMethodOnEveryQueryCollectionItem(ManagementObjectCollection queryCollection, string method, object[] args)
        {
            queryCollection.ArgumentNotNull("queryCollection");
            method.ArgumentNotNull("method");

            foreach (ManagementObject managementObject in queryCollection)
            {
                // An exception from one call ends the loop, so objects after it are not invoked.
                managementObject.InvokeMethod(method, args);
            }
        }
    }
}
