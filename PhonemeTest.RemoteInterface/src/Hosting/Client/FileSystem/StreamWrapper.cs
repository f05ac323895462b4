/*
 * Stream that forwards every read, write, seek and property to an inner stream. It also owns a
 * second disposable that must outlive that stream. ArchiveFileInfo uses it to tie an open zip
 * archive to the entry stream read from it, so both are released when the caller disposes the
 * result.
 */
using System;
using System.IO;

namespace Norlebex.PhonemeTest.RemoteInterface.Hosting.Client.FileSystem
{
    internal class StreamWrapper : Stream
    {
        private readonly Stream _stream;
        private readonly IDisposable _disposable;

        /// <summary>
        /// Takes ownership of both arguments; neither may be null, since Dispose calls them without
        /// checks.
        /// </summary>
        public StreamWrapper(Stream stream, IDisposable disposable)
        {
            _stream = stream;
            _disposable = disposable;
        }

        /// <summary>
        /// Only on explicit disposal, the inner stream is closed first and then the owner it reads
        /// from. Finalization releases neither.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                _stream.Dispose();
                _disposable.Dispose();
            }
        }

        public override void Flush()
        {
            _stream.Flush();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return _stream.Seek(offset, origin);
        }

        public override void SetLength(long value)
        {
            _stream.SetLength(value);
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return _stream.Read(buffer, offset, count);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            _stream.Write(buffer, offset, count);
        }

        public override bool CanRead { get { return _stream.CanRead; } }

        public override bool CanSeek { get { return _stream.CanSeek; } }

        public override bool CanWrite { get { return _stream.CanWrite; } }

        public override long Length { get { return _stream.Length; } }

        public override long Position
        {
            get { return _stream.Position; }
            set { _stream.Position = value; }
        }
    }
}
