/*
 * Declares the Noah 3 entry point, which IEntryPointFactory creates, adding child container
 * creation, site window, error text and shutdown.
 */
namespace Norlebex.NoahIntegration.EntryPoints.Noah
{
    public interface INoah3EntryPoint : IEntryPoint
    {
        int CreateChildContainer(int hwnd, int splash, int startTime);

        void SetSiteWindow(int siteWindow);

        string GetCreateChildContainerErrorMessage();
        
        void ShutDown();
    }
}
