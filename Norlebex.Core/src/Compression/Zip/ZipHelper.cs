using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;

namespace Norlebex.Core.Compression.Zip
{
	public static class ZipHelper
	{
		/// <summary>Creates a zip file of the files in a folder, with their paths relative to it.</summary>
		/// <param name="fileFilter">A regular expression the file names must match; empty takes all files.</param>
		public static void CreateFastZip(string zipFileName, string sourceDirectory, bool recurse, string fileFilter)
		{
			var files = Directory.GetFiles(sourceDirectory, "*", recurse ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
				.Where(file => string.IsNullOrEmpty(fileFilter) || Regex.IsMatch(Path.GetFileName(file), fileFilter))
				.Where(file => Path.GetFullPath(file) != Path.GetFullPath(zipFileName))
				.ToList();

			var sourcePrefixLength = Path.GetFullPath(sourceDirectory).TrimEnd(Path.DirectorySeparatorChar).Length + 1;
			using (var zipArchive = ZipFile.Open(zipFileName, ZipArchiveMode.Create))
			{
				foreach (var file in files)
				{
					var entryName = Path.GetFullPath(file).Substring(sourcePrefixLength).Replace(Path.DirectorySeparatorChar, '/');
					zipArchive.CreateEntryFromFile(file, entryName);
				}
			}
		}
	}
}
