// Stand-in for the options of Microsoft.Owin.StaticFiles (not served): DefaultFilesOptions,
// StaticFileOptions and the StaticFileResponseContext handed to OnPrepareResponse.
using System;
using System.Collections.Generic;
using Microsoft.Owin.FileSystems;

namespace Microsoft.Owin.StaticFiles
{
	public class DefaultFilesOptions
	{
		public IList<string> DefaultFileNames { get; set; }

		public IFileSystem FileSystem { get; set; }

		public PathString RequestPath { get; set; }
	}

	public class StaticFileOptions
	{
		public PathString RequestPath { get; set; }

		public IFileSystem FileSystem { get; set; }

		public Action<StaticFileResponseContext> OnPrepareResponse { get; set; }

		public bool ServeUnknownFileTypes { get; set; }
	}

	public class StaticFileResponseContext
	{
	}
}
