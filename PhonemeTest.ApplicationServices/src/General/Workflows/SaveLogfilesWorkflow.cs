/*
 * Packs the application's log, settings and config files into a zip archive and writes it to the
 * user's desktop, then shows a success or failure message. Initialize sets the folder used for the
 * intermediate zip and marks the workflow initialized. RunInternal passes the desktop path as task
 * data to SaveLogfiles, which runs in the background. It builds a timestamped file name, gets the
 * archive bytes through RetrieveLogFiles and writes them out. Two temp folders are involved, one
 * receiving copies of the source files and one holding the intermediate zip; each is wiped and
 * recreated before use and deleted afterwards.
 */
using System;
using System.Globalization;
using System.IO;
using Norlebex.Core;
using Norlebex.Core.Compression.Zip;
using Norlebex.Core.Logging;
using Norlebex.Core.Presentation.Threading;
using Norlebex.Core.Presentation.Threading.Tasks;
using Norlebex.Core.Presentation.Workflows;
using Norlebex.PhonemeTest.ApplicationServices.Infrastructure;
using Norlebex.PhonemeTest.Library.Presentation.Workflows;

namespace Norlebex.PhonemeTest.ApplicationServices.General.Workflows
{
	public class SaveLogfilesWorkflow : WorkflowWithBackgroundTaskBase<WorkflowResult>
	{
		private readonly ILogService _logService;
		private readonly IEnvironment _environment;
		private readonly IMessageDisplayWorkflowController _controller;

		/// <summary>
		/// Set only by Initialize; ZipSupportRelevantFiles builds the intermediate zip path from
		/// it.
		/// </summary>
		private string _zipFileDirectory;

        public SaveLogfilesWorkflow([LogServiceName] ILogService logService, IWorkflowWithBackgroundTaskContext workflowWithBackgroundTaskContext, IEnvironment environment, IMessageDisplayWorkflowController controller) : base(logService, workflowWithBackgroundTaskContext)
        {
			_logService = Guard.ArgumentNotNull(logService, "logService");
			_environment = Guard.ArgumentNotNull(environment, "environment");
            _controller = Guard.ArgumentNotNull(controller, "controller");
        }

		public SaveLogfilesWorkflow Initialize()
		{
			_zipFileDirectory = Path.Combine(Path.GetTempPath(), "pptSupportZip");

			SetAsInitialized();
			return this;
		}

		protected override WorkflowResult RunInternal()
		{
			var fileSaveLocation = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

			try
			{
				// The desktop path rides along as the task's data and is read back in
				// SaveLogfiles.
				var finishedBackgroundTask = PerformTaskInBackground("Save logfiles to desktop", SaveLogfiles, fileSaveLocation);
				// An exception thrown while starting or ending the task is caught below, logged,
				// and turned into a failure message and a Failed result.
				finishedBackgroundTask.EndTask<string>();
			}
			catch (Exception exception)
			{
				_logService.Error("Saving logfiles error", exception);
				_controller.ShowMessage("PhonemeTest.UserInterface.General.Workflows.SaveLogfilesFailedMessage");
				return WorkflowResult.Failed;
			}

            _controller.ShowMessage("PhonemeTest.UserInterface.General.Workflows.SaveLogfilesSuccessfulMessage");
			return WorkflowResult.Successful;
		}

		private object SaveLogfiles(IBackgroundTaskUpdate backgroundTaskUpdate)
		{
			// TaskData holds the desktop path handed over by RunInternal.
			var desktopPath = (string)backgroundTaskUpdate.TaskData;
			var saveFileResult = GetZipAndSaveLogfiles(desktopPath);

			// The file has already been written at this point; a cancel request or an empty path
			// only changes the returned value to null.
			return backgroundTaskUpdate.State != TaskState.CancelRequested && !string.IsNullOrEmpty(saveFileResult) ? saveFileResult : null;
		}

		private string GetZipAndSaveLogfiles(string fileSaveLocation)
		{
			// The name is built before any gathering, so the target file is written even when
			// gathering fails, because TryGetLogFile then yields an empty array and the result is
			// a zero-byte zip.
			var currentFileName = CreateCurrentFileName();
		    var file = TryGetLogFile();
			TrySaveFile(currentFileName, fileSaveLocation, file);

			// Rebuilds the same path TrySaveFile wrote to, so the caller gets the full location of
			// the saved archive.
			return Path.Combine(fileSaveLocation, currentFileName);
		}

        private string CreateCurrentFileName()
        {
            var appName = _environment.AppName;
            // Underscores keep slashes and colons out of the name, and the minute resolution means
            // two saves within the same minute get the same name, the second overwriting the
            // first.
            var shortDateWithDashes = DateTime.Now.ToString("dd_MM_yyyy HH_mm", CultureInfo.InvariantCulture);
            return string.Format(CultureInfo.InvariantCulture, "SupportInfo {0} {1}.zip", appName, shortDateWithDashes);
        }
	    
        private byte[] TryGetLogFile()
        {
            try
            {
                return RetrieveLogFiles();
            }
            catch (Exception e)
            {
                _logService.Error("General save logfiles exception.", e);
            }
	        // Reached only after a logged failure; the empty array still lets the caller write a
	        // file.
	        return new byte[]{};
        }

		private static void TrySaveFile(string fileName, string path, byte[] file)
		{
		    var fullPathToSaveFile = Path.Combine(path, fileName);
		    // FileMode.Create replaces any existing file of that name.
		    using (var fileToSave = new FileStream(fullPathToSaveFile, FileMode.Create, FileAccess.Write))
		    {
		        fileToSave.Write(file, 0, file.Length);
		        fileToSave.Close();
		    }
		}

		private byte[] RetrieveLogFiles()
		{
			// PrepareTempDirectory deletes whatever a previous run left in this staging folder
			// before the new copies go in.
			var tempFilesPath = Path.Combine(Path.GetTempPath(), "pptSupportMail");

			PrepareTempDirectory(tempFilesPath);

			// A copy failure is logged but zipping still goes ahead, so the archive holds whatever
			// was copied before the failure.
			try
			{
				PrepareLogFiles(tempFilesPath);
			}
			catch (Exception exception)
			{
				_logService.Error("Could not prepare logfiles.", exception);
			}

			var zip = ZipSupportRelevantFiles(tempFilesPath);

			// If zipping throws, this cleanup is skipped and the folder remains until the next
			// run's PrepareTempDirectory removes it.
			TryCleanTempDirectory(tempFilesPath);

			return zip;
		}

		private void PrepareLogFiles(string tempFilesPath)
		{
			// Only the top level of each folder is searched. File.Copy without overwrite throws if
			// the staging folder already holds a file of that name, which ends the remaining
			// copies.
			var logFiles = Directory.GetFiles(_environment.LoggingFolder, "*.log");
			string targetPath;
			foreach (var sourceFileName in logFiles)
			{
				targetPath = Path.GetFileName(sourceFileName);
				if (!string.IsNullOrEmpty(targetPath))
					File.Copy(sourceFileName, Path.Combine(tempFilesPath, targetPath));
			}

			var settingsFiles = Directory.GetFiles(_environment.SettingsFolder, "*.settings");
			string fileNameSettings;
			foreach (var sourceFileName in settingsFiles)
			{
				fileNameSettings = Path.GetFileName(sourceFileName);
				if (!string.IsNullOrEmpty(fileNameSettings))
					File.Copy(sourceFileName, Path.Combine(tempFilesPath, fileNameSettings));
			}

			var configFiles = Directory.GetFiles(_environment.ConfigFolder, "*.config");
			foreach (var sourceFileName in configFiles)
			{
				// Skips a config file that disappeared between the directory listing and the copy.
				if (File.Exists(sourceFileName))
				{
					var fileNameConfig = Path.GetFileName(sourceFileName);
					if (!string.IsNullOrEmpty(fileNameConfig))
						File.Copy(sourceFileName, Path.Combine(tempFilesPath, fileNameConfig));
				}
			}
		}

		private byte[] ZipSupportRelevantFiles(string tempFilesPath)
		{
			// The zip is built outside the staging folder so the archive is not written into the
			// folder being zipped.
			PrepareTempDirectory(_zipFileDirectory);

			var zipTempFilePath = Path.Combine(_zipFileDirectory, "tempZip.zip");
			ZipFile(zipTempFilePath, tempFilesPath);
			var zip = ReadAllBytes(zipTempFilePath);

			TryCleanTempDirectory(_zipFileDirectory);

			return zip;
		}

		private static void PrepareTempDirectory(string folderPath)
		{
			TryCleanTempDirectory(folderPath);
			Directory.CreateDirectory(folderPath);
		}

		/// <summary>
		/// The recursive delete removes every file and subfolder along with the folder.
		/// </summary>
		private static void TryCleanTempDirectory(string folderPath)
		{
			if (Directory.Exists(folderPath))
				Directory.Delete(folderPath, true);
		}

		private static void ZipFile(string sourceFileName, string sourceFilePath)
		{
			// Path.Combine returns its second argument when that argument is rooted, so with the
			// absolute zip path from ZipSupportRelevantFiles the archive lands in the zip folder,
			// not inside sourceFilePath.
			ZipHelper.CreateFastZip(Path.Combine(sourceFilePath, sourceFileName), sourceFilePath, true, "");
		}

		private static byte[] ReadAllBytes(string filename)
		{
			using (var fileToConvert = new FileStream(filename, FileMode.Open, FileAccess.Read))
			{
				// The buffer is sized to the file's length so the whole zip is returned as one
				// array.
				var bytes = new byte[fileToConvert.Length];
				fileToConvert.Read(bytes, 0, Convert.ToInt32(fileToConvert.Length));
				fileToConvert.Close();
				return bytes;
			}
		}
	}
}
