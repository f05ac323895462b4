/*
 * Declares the standalone entry point IEntryPointFactory creates, adding application launch and
 * last-error text to IEntryPoint.
 */
using System;

namespace Norlebex.NoahIntegration.EntryPoints.Standalone
{
    public interface IStandaloneEntryPoint : IEntryPoint
    {
        bool LaunchApplication(Int32 splash, Int32 startTime, string commandLine);
        string GetLastErrorMessage();
    }
}
