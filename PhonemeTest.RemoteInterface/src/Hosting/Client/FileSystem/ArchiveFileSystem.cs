/*
 * Serves a zip archive as a read-only OWIN file system for the static-file middleware. The
 * constructor reads the archive once and indexes every entry under its parent directory, so
 * directory listings need no further archive access. Single-file lookups instead reopen the
 * archive and ask it for the entry by name. Both paths hand out ArchiveFileInfo objects that keep
 * only the archive path and reopen it to read content.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Owin.FileSystems;
using System.IO.Compression;

namespace Norlebex.PhonemeTest.RemoteInterface.Hosting.Client.FileSystem
{
    public class ArchiveFileSystem : IFileSystem
    {
        private readonly string _path;
        private readonly Dictionary<string, IList<ArchiveFileInfo>> _index;

        /// <summary>
        /// Builds the index: the key is "/" plus the parent directory, and the value lists that
        /// directory's entries. For example, "index.html" has an empty parent and goes under "/",
        /// "img/logo.png" goes under "/img", and the directory entry "img/" is trimmed to "img" and
        /// also listed under "/". Throws if the archive cannot be opened.
        /// </summary>
        public ArchiveFileSystem(string path)
        {
            _path = path;
            using (var archive = ZipFile.Open(_path, ZipArchiveMode.Read))
            {
                _index = new Dictionary<string, IList<ArchiveFileInfo>>();
                foreach (var entry in archive.Entries)
                {
                    var name = entry.FullName;
                    if (name.EndsWith("/"))
                    {
                        name = name.Substring(0, name.Length - 1);
                    }
                    var parent = Path.GetDirectoryName(name);
                    // Path.GetDirectoryName returns null for a root path; treating that as empty
                    // files the entry under "/".
                    if (parent == null)
                    {
                        parent = "";
                    }
                    parent = "/" + parent;
                    IList<ArchiveFileInfo> contents;
                    if (!_index.TryGetValue(parent, out contents))
                    {
                        contents = new List<ArchiveFileInfo>();
                        _index.Add(parent, contents);
                    }
                    contents.Add(new ArchiveFileInfo(_path, entry));
                }
            }
        }

        /// <summary>
        /// Strips one leading slash because archive entry names are relative, for example
        /// "/css/site.css" becomes "css/site.css".
        /// </summary>
        public bool TryGetFileInfo(string subpath, out IFileInfo fileInfo)
        {
            if (subpath.StartsWith("/"))
            {
                subpath = subpath.Substring(1);
            }

            using (var archive = ZipFile.Open(_path, ZipArchiveMode.Read))
            {
                var entry = archive.GetEntry(subpath);

                if (entry == null)
                {
                    fileInfo = null;
                    return false;
                }

                fileInfo = new ArchiveFileInfo(_path, entry);
                return true;
            }
        }

        /// <summary>
        /// Looks up the subpath exactly as given, with no trimming, so callers must use the "/dir"
        /// key form. On a miss, contents is null and the result is false.
        /// </summary>
        public bool TryGetDirectoryContents(string subpath, out IEnumerable<IFileInfo> contents)
        {
            IList<ArchiveFileInfo> fileContent;
            bool result = _index.TryGetValue(subpath, out fileContent);
            contents = fileContent;
            return result;
        }
    }
}
