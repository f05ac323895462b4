/*
 * Finds, checks and removes OEM driver .inf files in the Windows inf folder. Each public method
 * that searches lists oem*.inf there and asks InfFileParser whether a file mentions the given
 * device id. It then either collects the parsed file info or deletes the matching files. The
 * assertion method instead checks one given file's device id and version. Deletion uses
 * SetupUninstallOEMInf when the setup API is available. Otherwise each .inf and its .pnf are
 * deleted directly, with read-only attributes cleared first. Found files and planned deletions are
 * written to the log service.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Norlebex.Chinook.Installation.Common;
using Norlebex.Chinook.Installation.Drivers.Configuration.WinApi;

namespace Norlebex.Chinook.Installation.Drivers.Configuration
{
    public class InfFileManager
    {
        #region Private Fields

        /// <summary>
        /// Filled by InfFileSystemFolder on first use and reused for the life of the instance.
        /// </summary>
        private string _infFileSystemFolder;

        private readonly InfFileParser _infFileParser;

        private readonly ILogService _logService;

        #endregion

        #region Constructor

        public InfFileManager(ILogService logService)
        {
            _logService = logService;
            _infFileParser = new InfFileParser();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns an empty array when no oem*.inf file mentions the id. Each matching file is
        /// passed to the parser twice, once to match and once to read its info.
        /// </summary>
        public IInfFileInfo[] GetAllInfFilesIncludingDeviceId(string deviceId)
        {
            deviceId.ArgumentNotNull("deviceId");

            var infFilesIncludingDeviceId = new List<IInfFileInfo>();

            foreach (var infFileFullPath in GetAllInfFiles())
            {
                if (_infFileParser.MatchDeviceId(deviceId, infFileFullPath))
                {
                    var infFileInfo = _infFileParser.GetInfFileInfo(deviceId, infFileFullPath);
                    infFilesIncludingDeviceId.Add(infFileInfo);
                }
            }

            LogFoundInfFiles(deviceId,infFilesIncludingDeviceId);

            return infFilesIncludingDeviceId.ToArray();
        }

        /// <summary>
        /// Throws FileNotFoundException when the file is missing. It throws FormatException when
        /// the id is absent or the version differs, stopping at the first failure. Success is only
        /// logged.
        /// </summary>
        public void AssertDeviceIdAndVersionMatchToContentOfInfFile(string deviceId, Version driverVersion, string infFilePath)
        {
            AssertFileExist(infFilePath);

            if (!_infFileParser.MatchDeviceId(deviceId, infFilePath))
            {
                throw new FormatException(string.Format(CultureInfo.InvariantCulture, "The .inf file '{0}' does not include driverId '{1}'", infFilePath, deviceId));
            }

            var infFileInfo = _infFileParser.GetInfFileInfo(deviceId, infFilePath);
            // Version comparison is per component, and an undefined component counts as -1, so an
            // expected 1.2 does not equal 1.2.0.
            if (driverVersion != infFileInfo.DriverVersion)
            {
                throw new FormatException(String.Format(CultureInfo.InvariantCulture, "The .inf file '{0}' for driverId '{1}' includes a wrong version (expected '{2}' / included '{3}')", infFilePath, deviceId, driverVersion, infFileInfo.DriverVersion));
            }

            _logService.DebugFormat("Assertion: the .inf file '{0}' include Device ID = '{1}', Version = '{2}'", infFilePath, deviceId, driverVersion);
        }

        /// <summary>
        /// All matching files are collected before any is removed. The log line also names which
        /// removal path is taken.
        /// </summary>
        public void RemoveAllInfFilesIncludingDeviceId(string deviceId)
        {
            deviceId.ArgumentNotNull("deviceId");

            var infFilesIncludingDeviceId = new List<string>();

            foreach (var fileFullPath in GetAllInfFiles())
            {
                if (_infFileParser.MatchDeviceId(deviceId, fileFullPath))
                {
                    infFilesIncludingDeviceId.Add(fileFullPath);
                }
            }

			if(SafeNativeMethods.IsSetupApiUninstallAvailable)
			{
				LogInfFilesToDelete(deviceId,infFilesIncludingDeviceId,true);

				foreach (string fileToDeleteFullpath in infFilesIncludingDeviceId)
				{
					MakeFileWriteable(fileToDeleteFullpath);
					// SetupUninstallOEMInf expects a bare name such as oem12.inf, not a full path.
					// SUOI_FORCEDELETE asks it to remove the package even if a device still uses
					// it.
					SafeNativeMethods.SetupUninstallOEMInf(
						Path.GetFileName(fileToDeleteFullpath)
						, OemUninstallStyle.SUOI_FORCEDELETE
						, IntPtr.Zero);
				}
			}
			else
			{
				LogInfFilesToDelete(deviceId,infFilesIncludingDeviceId,false);

				foreach (string fileToDeleteFullpath in infFilesIncludingDeviceId)
				{
					// The .pnf is the precompiled companion with the same base name and is removed
					// first. If it does not exist, MakeFileWriteable throws FileNotFoundException,
					// and the .inf and any later files stay in place.
					var correspondingPnfFileName = GetCorrespondingPnfFileName(fileToDeleteFullpath);
					MakeFileWriteable(correspondingPnfFileName);
					File.Delete(correspondingPnfFileName);

					MakeFileWriteable(fileToDeleteFullpath);
					File.Delete(fileToDeleteFullpath);
				}
			}
        }

        #endregion

        #region Private Methods

        private string[] GetAllInfFiles()
        {
            // Only the top folder is searched. Because the pattern's extension has three
            // characters, Directory.GetFiles also returns names like oem1.info.
            return Directory.GetFiles(InfFileSystemFolder, "oem*.inf");
        }

        private static string GetCorrespondingPnfFileName(string infFileName)
        {
            // 'C:\Windows\inf\oem3.inf' gives 'C:\Windows\inf\oem3.pnf'.
            return Path.Combine(Path.GetDirectoryName(infFileName), Path.GetFileNameWithoutExtension(infFileName)+ ".pnf");
        }

        #endregion

        #region Private Properties

        private string InfFileSystemFolder
        {
            get
            {
                if (_infFileSystemFolder == null)
                {
                    // For example, a Windows directory of C:\Windows becomes C:\Windows\inf.
                    _infFileSystemFolder = Path.Combine(GetWindowsDirectory(), "inf");
                }

                return _infFileSystemFolder;
            }
        }

        #endregion

        #region Private Static Methods

        private static void MakeFileWriteable(string filePath)
        {
            AssertFileExist(filePath);

            // XOR clears the ReadOnly bit only because this branch runs when it is set. All other
            // attributes are kept.
            if ((File.GetAttributes(filePath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                File.SetAttributes(filePath, File.GetAttributes(filePath) ^ FileAttributes.ReadOnly);
            }
        }

        private static string GetWindowsDirectory()
        {
            // The builder offers 255 characters of room. GetWindowsDirectory returns the count of
            // characters it wrote, and that count trims the string.
            int dwRoomRequired = 255;
            var sbWindowsDir = new System.Text.StringBuilder(dwRoomRequired);

            dwRoomRequired = UnsafeNativeMethods.GetWindowsDirectory(sbWindowsDir, dwRoomRequired);
            return sbWindowsDir.ToString().Substring(0, dwRoomRequired);
        }

        private static void AssertFileExist(string filePath)
        {
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException("Unable to find the file.", filePath);
            }
        }

        private void LogInfFilesToDelete(string deviceId, IEnumerable<string> infFileNames, Boolean isSetupApiUninstallAvailable)
        {
            // Only chooses the wording of the debug line. File names are joined as a','b inside
            // the quotes.
            string usingOemUninstallApiText = isSetupApiUninstallAvailable ? "over setup API" : "by deleting files from file system";

            _logService.DebugFormat("All .inf files including DeviceID '{0}' will be removed {1} ('{2}').", deviceId, usingOemUninstallApiText, String.Join("','", infFileNames.ToArray()));
        }

        private void LogFoundInfFiles(string deviceId, ICollection<IInfFileInfo> infFiles)
        {
            // Each found file is listed as 'name (version)', separated by commas.
            if (infFiles.Count > 0)
            {
                _logService.DebugFormat("The following .inf files have been found including DeviceID '{0}': {1}", deviceId, String.Join(", ", infFiles.Select(file => String.Format(CultureInfo.InvariantCulture,"'{0} ({1})'",file.FileName,file.DriverVersion)).ToArray()));
            }
            else
            {
                _logService.DebugFormat("No .inf file has been found including DeviceID '{0}'.", deviceId);
            }
        }

        #endregion
    }
}
