// Stand-in for the UseDefaultFiles / UseStaticFiles extensions of Microsoft.Owin.StaticFiles (not
// served). Default files: a GET for a directory of the file system that holds one of the default
// file names is rewritten to that file (a directory path without its last '/' is redirected).
// Static files: a GET or HEAD for a file is answered with it; other requests go on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Owin.FileSystems;
using Microsoft.Owin.StaticFiles;

namespace Owin
{
	public static class StaticFilesExtensions
	{
		private static readonly Dictionary<string, string> ContentTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
		{
			{ ".html", "text/html" }, { ".htm", "text/html" }, { ".js", "application/javascript" }, { ".css", "text/css" },
			{ ".json", "application/json" }, { ".png", "image/png" }, { ".jpg", "image/jpeg" }, { ".gif", "image/gif" },
			{ ".svg", "image/svg+xml" }, { ".ico", "image/x-icon" }, { ".txt", "text/plain" }, { ".woff", "font/woff" }
		};

		public static IAppBuilder UseDefaultFiles(this IAppBuilder builder, DefaultFilesOptions options)
		{
			return AppBuilder.Of(builder).Use((context, next) =>
			{
				string subpath;
				IEnumerable<IFileInfo> contents;
				var path = context.Path.EndsWith("/") ? context.Path : context.Path + "/";
				if (context.IsGetOrHead && options.RequestPath.Matches(path, out subpath)
					&& options.FileSystem.TryGetDirectoryContents(subpath, out contents))
				{
					foreach (var defaultFile in options.DefaultFileNames)
					{
						IFileInfo file;
						if (options.FileSystem.TryGetFileInfo(subpath + defaultFile, out file))
						{
							if (!context.Path.EndsWith("/"))
							{
								context.Response.StatusCode = 301;
								context.Response.RedirectLocation = path;
								return Task.FromResult(0);
							}
							context.Path = path + defaultFile;
							break;
						}
					}
				}
				return next();
			});
		}

		public static IAppBuilder UseStaticFiles(this IAppBuilder builder, StaticFileOptions options)
		{
			return AppBuilder.Of(builder).Use(async (context, next) =>
			{
				string subpath, contentType;
				IFileInfo file;
				if (!context.IsGetOrHead || !options.RequestPath.Matches(context.Path, out subpath)
					|| !options.FileSystem.TryGetFileInfo(subpath, out file) || file.IsDirectory
					|| (!ContentTypes.TryGetValue(Path.GetExtension(subpath), out contentType) && !options.ServeUnknownFileTypes))
				{
					await next();
					return;
				}
				var response = context.Response;
				response.ContentType = contentType ?? "application/octet-stream";
				response.ContentLength64 = file.Length;
				response.AddHeader("Last-Modified", file.LastModified.ToUniversalTime().ToString("r", CultureInfo.InvariantCulture));
				if (options.OnPrepareResponse != null)
				{
					options.OnPrepareResponse(new StaticFileResponseContext());
				}
				if (context.Request.HttpMethod == "GET")
				{
					using (var stream = file.CreateReadStream())
					{
						await stream.CopyToAsync(response.OutputStream);
					}
				}
			});
		}
	}
}
