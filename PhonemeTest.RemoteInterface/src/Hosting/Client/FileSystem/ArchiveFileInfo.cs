/*
 * Exposes one entry of a zip archive as an OWIN file. Name, length, timestamp and the directory
 * flag are copied from the entry once, at construction. Content is read later by reopening the
 * archive from its path, so an ArchiveFileInfo does not hold the archive open between reads.
 */
using System;
using System.IO;
using Microsoft.Owin.FileSystems;
using System.IO.Compression;

namespace Norlebex.PhonemeTest.RemoteInterface.Hosting.Client.FileSystem
{
    public class ArchiveFileInfo : IFileInfo
    {
        private readonly string _path;
        private readonly string _fullName;
        private readonly long _length;
        private readonly string _name;
        private readonly DateTime _lastModified;
        private readonly bool _isDirectory;

        public ArchiveFileInfo(string path, ZipArchiveEntry entry)
        {
            _path = path;
            _fullName = entry.FullName;
            _length = entry.Length;
            _name = entry.Name;
            _lastModified = entry.LastWriteTime.DateTime;
            // Zip directory entries have a full name ending in "/", for example "img/"; file
            // entries do not.
            _isDirectory = entry.FullName.EndsWith("/");
        }

        /// <summary>
        /// Opens a new archive handle on every call, so each returned stream reads independently.
        /// Disposing the returned stream releases both the entry stream and that handle.
        /// </summary>
        public Stream CreateReadStream()
        {
            if (IsDirectory)
            {
                return Stream.Null;
            }

            var archive = ZipFile.Open(_path, ZipArchiveMode.Read); // Disposed with the returned StreamWrapper.
            var entry = archive.GetEntry(_fullName);
            // The entry can be missing if the archive changed after this object was built; the
            // handle is released and an empty stream is returned.
            if (entry == null)
            {
                archive.Dispose();
                return Stream.Null;
            }

            var stream = entry.Open();

            // The ArchiveEntry stream and the ZipArchive both need to stay alive until the caller is done with it.
            return new StreamWrapper(stream, archive);
        }

        public long Length { get { return _length; } }

        /// <summary>
        /// Null because the content lives inside the archive and not in its own file on disk.
        /// </summary>
        public string PhysicalPath { get { return null; } }

        public string Name { get { return _name; } }

        public DateTime LastModified { get { return _lastModified; } }

        public bool IsDirectory { get { return _isDirectory; } }
    }
}
