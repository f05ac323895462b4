/*
 * Exposes the application's name, version and AppInstVariant.
 */
using System;

namespace Norlebex.PhonemeTest.Infrastructure
{
    public interface IProductEnvironment
    {
        string ApplicationName { get; }

        Version ApplicationVersion { get; }

        AppInstVariant AppInstVariant { get; }
    }
}
