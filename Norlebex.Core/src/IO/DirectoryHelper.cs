/*
 * Copies a directory tree recursively after checking that the source exists. The target and any
 * missing subdirectories are created as needed. Files already in the target are overwritten, and
 * target files that have no counterpart in the source are left in place.
 */
namespace Norlebex.Core.IO
{
    using System.IO;

    /// <summary>
    /// Utility for common file operations.
    /// </summary>
    public static class DirectoryHelper
    {
        public static void Copy(string sourceDirectory, string targetDirectory)
        {
            Guard.ArgumentNotNullOrEmpty(sourceDirectory, "sourceDirectory");
            Guard.ArgumentNotNullOrEmpty(targetDirectory, "targetDirectory");

            // Only the source is checked. The target may be absent because CopyAll creates it.
            AssertIfDirectoryExists(sourceDirectory);

            DirectoryInfo sourceDirectoryInfo = new DirectoryInfo(sourceDirectory);
            DirectoryInfo targetDirectoryInfo = new DirectoryInfo(targetDirectory);

            CopyAll(sourceDirectoryInfo, targetDirectoryInfo);
        }

        private static void CopyAll(DirectoryInfo sourceDirectoryInfo, DirectoryInfo targetDirectoryInfo)
        {
            if (!Directory.Exists(targetDirectoryInfo.FullName))
            {
                Directory.CreateDirectory(targetDirectoryInfo.FullName);
            }

            // The files of each directory are copied before its subdirectories are visited. For
            // example, source with a.txt and B\b.txt yields target\a.txt, then target\B\b.txt.
            foreach (FileInfo fileInfo in sourceDirectoryInfo.GetFiles())
            {
                // The true argument overwrites an existing file of the same name instead of
                // throwing.
                fileInfo.CopyTo(Path.Combine(targetDirectoryInfo.ToString(), fileInfo.Name), true);
            }

            foreach (DirectoryInfo subDirectoryInfo in sourceDirectoryInfo.GetDirectories())
            {
                // CreateSubdirectory also succeeds when the subdirectory already exists, so
                // copying into a filled target works.
                DirectoryInfo subDirectoryInfoCopy = targetDirectoryInfo.CreateSubdirectory(subDirectoryInfo.Name);
                CopyAll(subDirectoryInfo, subDirectoryInfoCopy);
            }
        }

        private static void AssertIfDirectoryExists(string directory)
        {
            if (!Directory.Exists(directory))
            {
                throw new DirectoryNotFoundException(Format.Invariant("Directory {0} not found.", directory));
            }
        }
    }
}
