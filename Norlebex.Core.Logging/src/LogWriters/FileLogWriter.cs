using System;
using System.IO;
using System.Text;

namespace Norlebex.Core.Logging.LogWriters
{
	/// <summary>
	/// Appends each entry as a line to a file. When the file has reached maxSize it is rolled:
	/// "name" becomes "name.1", "name.1" becomes "name.2" and so on up to maxBackups.
	/// </summary>
	public sealed class FileLogWriter : ILogWriter, IDisposable
	{
		private readonly object _lock = new object();
		private readonly string _path;
		private readonly long _maxSize;
		private readonly int _maxBackups;
		private StreamWriter _writer;

		public FileLogWriter(string path, long maxSize, int maxBackups)
		{
			_path = path;
			_maxSize = maxSize;
			_maxBackups = maxBackups;
			_writer = Open(FileMode.Append);
		}

		public void WriteLog(LogEventArgs logEntry)
		{
			lock (_lock)
			{
				if (_writer.BaseStream.Length >= _maxSize)
					Roll();
				_writer.WriteLine(logEntry.ToString());
			}
		}

		public void Dispose()
		{
			lock (_lock)
			{
				_writer.Dispose();
			}
		}

		private StreamWriter Open(FileMode mode)
		{
			var stream = new FileStream(_path, mode, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete);
			return new StreamWriter(stream, Encoding.UTF8) { AutoFlush = true };
		}

		private void Roll()
		{
			_writer.Dispose();
			for (int i = _maxBackups; i > 0; i--)
			{
				string source = i == 1 ? _path : _path + "." + (i - 1);
				string target = _path + "." + i;
				if (File.Exists(target))
					File.Delete(target);
				if (File.Exists(source))
					File.Move(source, target);
			}
			_writer = Open(FileMode.Create);
		}
	}
}
