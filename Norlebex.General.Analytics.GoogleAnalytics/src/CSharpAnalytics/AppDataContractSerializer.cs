using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Norlebex.General.Analytics.GoogleAnalytics.CSharpAnalytics
{
	/// <summary>
	/// Stores serialized objects as files in a per-user folder, one file per name or per type.
	/// </summary>
	internal static class AppDataContractSerializer
	{
		// Application-specific data folder.
		private static string _folderPath;
		public static string FolderPath 
		{
			get
			{
				// Resolved lazily on first use; assigning null makes the next read fall back to
				// the default folder again.
				return _folderPath ?? (_folderPath = GetDefaultFolderPath());
			}
			set
			{
				_folderPath = value;
			}
		}

		private static string GetDefaultFolderPath()
		{
			var appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			// Used when there is no entry assembly or it carries no company attribute.
			string companyName = @"CSharpAnalytics";
			var entryAssembly = Assembly.GetEntryAssembly();
			if (entryAssembly != null)
			{
				var attributes = entryAssembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
				if (attributes.Length > 0)
					companyName = ((AssemblyCompanyAttribute)attributes[0]).Company;
			}
			return Path.Combine(appData, companyName);
		}

		// Restores object from the local storage, using file named "filename" or a file named after the type (if filename is not specified).
		// If file exists but cannot be de-serialized, an exception is thrown; with deleteBadData==true the file is deleted first.
		public static async Task<T> Restore<T>(string filename = null, bool deleteBadData = false)
		{
			// DateTimeOffset is passed as a known type so values of that type held in object-typed
			// members can be read back.
			var serializer = new DataContractSerializer(typeof(T), new Type[] { typeof(DateTimeOffset) });
			try
			{
				string filepath = GetFilePath<T>(filename);
				using (var file = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, useAsync: true))
				{
					// An empty file is treated like a missing one and yields the default value
					// instead of failing in the deserializer.
					if (file.Length == 0)
						return default(T);
					using (var stream = new MemoryStream())
					{
						// The whole file is buffered in memory before deserializing, so the read
						// itself uses only async file I/O.
						await file.CopyToAsync(stream);
						await file.FlushAsync();
						stream.Seek(0, SeekOrigin.Begin);
						return (T)serializer.ReadObject(stream);
					}
				}
			}
			catch (SerializationException)
			{
				if (deleteBadData)
					File.Delete(GetFilePath<T>(filename));
				throw;
			}
			catch (FileNotFoundException)
			{
				// A missing file is not an error; callers get the default value.
				return default(T);
			}
		}

		// Saves object to the local storage under "filename" or file named after the type (if filename is not specified).
		public static async Task Save<T>(T value, string filename = null)
		{
			var serializer = new DataContractSerializer(typeof(T), new Type[] { typeof(DateTimeOffset) });
			string filepath = GetFilePath<T>(filename);
			using (var stream = new MemoryStream())
			{
				// Serializing before the file is opened means a serialization failure leaves the
				// existing file untouched.
				serializer.WriteObject(stream, value);
				// FileMode.Create truncates any previous content, so each save fully replaces the
				// file.
				using (var file = new FileStream(filepath, FileMode.Create, FileAccess.Write, FileShare.None, 4096, useAsync: true))
				{
					stream.Seek(0, SeekOrigin.Begin);
					await stream.CopyToAsync(file);
					await file.FlushAsync();
				}
			}
		}

		private static string GetFilePath<T>(string filename)
		{
			// Creates the folder on every lookup, so a folder deleted or changed at run time is
			// recreated.
			Directory.CreateDirectory(FolderPath);
			return Path.Combine(FolderPath, filename ?? typeof(T).Name);
		}
	}
}
