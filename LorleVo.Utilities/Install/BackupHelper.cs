/*
 * Creates a backup folder and copies files into it, rebuilding each file's subfolder path relative
 * to a given root. _FolderBackupRootPath is set by either CreateBackupFolder overload and must be
 * set before BackupFiles or CreateBackupSubFolder. _FolderBackupSubPath holds the subfolder made
 * for the file being copied, and the copy target is built from it.
 */
using System;

using LorleVo.Utilities.IO;



namespace LorleVo.Utilities.Install
{
	/// <summary>
	/// Summary description for BackupHelper.
	/// </summary>
	public class BackupHelper
	{
		#region Data Members
		private string _FolderBackupRootPath = string.Empty;
		private string _FolderBackupSubPath = string.Empty;
		#endregion Data Members


		#region Constructors
		public BackupHelper()
		{
		}
		#endregion Constructors


		#region Public Methodes
		public string CreateBackupFolder(string rootFolder, string prefix)
		{
			// The timestamp uses hyphens rather than colons for the time part, so the name is a
			// legal folder name and differs per second.
			_FolderBackupRootPath =rootFolder+ "\\"+prefix+"_Backup "+DateTime.Now.ToString("dd-MM-yyyy HH-mm-ss");
			return CreateBackupFolder(_FolderBackupRootPath);
		}

		public string CreateBackupFolder(string path)
		{
			IOFolder iOFolder = new IOFolder();
			iOFolder.CreateFolder(path);
			_FolderBackupRootPath = path;
			return _FolderBackupRootPath;
		}

		public string CreateBackupSubFolder(string path)
		{
			_FolderBackupSubPath = _FolderBackupRootPath+"//"+path;
			IOFolder iOFolder = new IOFolder();
			iOFolder.CreateFolder(_FolderBackupSubPath);
			return _FolderBackupSubPath;
		}

		public void BackupFiles(string folderPath, string fileName)
		{
			IOFolder iOFolder = new IOFolder();
			string[] files = iOFolder.LookForFiles(folderPath, fileName, true);
			BackupFiles(folderPath, files);
		}

		public void BackupFiles(string folderPath, string[] files)
		{
			IOFile iOFile = new IOFile();
			string currentParentFolderPath;
			string currentFileName;

			foreach(string file in files)
			{
				currentParentFolderPath = iOFile.GetParentFolderPath(file);
				currentFileName = iOFile.GetFileName(file);
				// Keeps only the part of the file's folder below folderPath (a trailing separator
				// aside), so every file must lie under folderPath to reproduce the tree inside the
				// backup root.
				currentParentFolderPath = currentParentFolderPath.Substring(folderPath.TrimEnd('\\', '/').Length);
				// The subfolder is created again for every file. The copy then targets the path it
				// just stored in _FolderBackupSubPath; copying throws if that name already exists
				// there.
				CreateBackupSubFolder(currentParentFolderPath);
				iOFile.CopyFile(file, _FolderBackupSubPath+"\\"+currentFileName);
			}
		}

		#endregion Public Methodes

	}
}
