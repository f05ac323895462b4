/*
 * Serves the browser client from the zip archive named by the environment. One ArchiveFileSystem
 * is shared by the default-files and static-files middleware on the OWIN pipeline.
 */
using System.Collections.Generic;
using Microsoft.Owin;
using Microsoft.Owin.FileSystems;
using Microsoft.Owin.StaticFiles;
using Owin;
using Norlebex.PhonemeTest.RemoteInterface.Hosting.Client.FileSystem;
using Norlebex.PhonemeTest.RemoteInterface.Infrastructure;

namespace Norlebex.PhonemeTest.RemoteInterface.Hosting.Client
{
    public class StaticFilesConfig
    {
        /// <summary>
        /// The default file to server in case of url like http://localhost:1234/.
        /// </summary>
        private const string DefaultFile = "index.html";

        /// <summary>
        /// UseDefaultFiles must be registered before UseStaticFiles. It only rewrites a directory
        /// request such as "/" to "/index.html" and leaves the actual serving to the static-files
        /// middleware. Building the ArchiveFileSystem opens the archive here, so a missing archive
        /// throws during configuration.
        /// </summary>
        public static void ConfigureAndUseStaticFiles(IAppBuilder appBuilder, IEnvironment environment)
        {
            var fileSystem = new ArchiveFileSystem(environment.RemoteInterfaceClientArchive);

            appBuilder.UseDefaultFiles(new DefaultFilesOptions
            {
                DefaultFileNames = new List<string>
                {
                    DefaultFile
                },
                FileSystem = fileSystem,
                RequestPath = new PathString("")
            });
            // ServeUnknownFileTypes lets files with an unmapped extension be served instead of
            // answered with 404.
            appBuilder.UseStaticFiles(new StaticFileOptions
            {
                RequestPath = new PathString(""),
                FileSystem = fileSystem,
                OnPrepareResponse = OnPrepareResponse,
                ServeUnknownFileTypes = true
            });
        }

        private static void OnPrepareResponse(StaticFileResponseContext staticFileResponseContext)
        {
        }
    }
}
