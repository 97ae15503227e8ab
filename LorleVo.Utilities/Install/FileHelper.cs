/*
 * Applies IOFile text edits to many files at once. Each overload taking a folder and file name
 * gathers matches through IOFolder.LookForFiles with its third argument true, then hands the array
 * to the matching array overload. When a sourceFile is given, its whole content is read once and
 * used as the text to insert or remove in every target. Targets are edited one at a time, so an
 * exception stops the loop with earlier files already changed.
 */
using LorleVo.Utilities.IO;

namespace LorleVo.Utilities.Install
{
	/// <summary>
	/// Summary description for FileHelper.
	/// </summary>
	public class FileHelper
	{
		#region Constructors
		public FileHelper()
		{
		}
		#endregion Constructors


		#region Public Methodes
		public void InsertTextToEndFiles(string folderPath, string fileName, string sourceFile)
		{
			IOFolder iOFolder = new IOFolder();
			string[] files = iOFolder.LookForFiles(folderPath, fileName, true);
			InsertTextToEndFiles(files, sourceFile);
		}

		/// <summary>
		/// Each target gets the full source text appended and is rewritten in full.
		/// </summary>
		public void InsertTextToEndFiles(string[] files, string sourceFile)
		{
			IOFile iOFile = new IOFile();
			string textToInsert;
			textToInsert = iOFile.ReadFileToString(sourceFile);
			foreach(string file in files)
				iOFile.InsertTextToEndFile(file, textToInsert);
		}

		public void InsertTextToFile(string folderPath, string fileName, string sourceFile, string findText, bool isInsertBefore)
		{
			IOFolder iOFolder = new IOFolder();
			string[] files = iOFolder.LookForFiles(folderPath, fileName, true);
			InsertTextToFile(files, sourceFile, findText, isInsertBefore);
		}

		public void InsertTextToFile(string[] files, string sourceFile, string findText, bool isInsertBefore)
		{
			IOFile iOFile = new IOFile();
			string textToInsert;
			textToInsert = iOFile.ReadFileToString(sourceFile);
			foreach(string file in files)
				iOFile.InsertTextToFile(file, findText, textToInsert, isInsertBefore);
		}

		public void RemoveTextFromFiles(string folderPath, string fileName, string beginText, string endText)
		{
			IOFolder iOFolder = new IOFolder();
			string[] files = iOFolder.LookForFiles(folderPath, fileName, true);
			RemoveTextFromFiles(files, beginText, endText);
		}

		/// <summary>
		/// A file without beginText, or without endText after it, is left unchanged.
		/// </summary>
		public void RemoveTextFromFiles(string[] files, string beginText, string endText)
		{
			IOFile iOFile = new IOFile();
			foreach(string file in files)
				iOFile.RemoveTextFromFile(file, beginText, endText);
		}

		public void RemoveTextFromFiles(string folderPath, string fileName, string sourceFile)
		{
			IOFolder iOFolder = new IOFolder();
			string[] files = iOFolder.LookForFiles(folderPath, fileName, true);
			RemoveTextFromFiles(files, sourceFile);
		}

		/// <summary>
		/// The entire source file's text must appear verbatim in a target for its first occurrence
		/// to be removed.
		/// </summary>
		public void RemoveTextFromFiles(string[] files, string sourceFile)
		{
			IOFile iOFile = new IOFile();
			string textToInsert;
			textToInsert = iOFile.ReadFileToString(sourceFile);
			foreach(string file in files)
				iOFile.RemoveTextFromFile(file, textToInsert);
		}


		/// <summary>
		/// Same rule as IOFile.ReplaceFileIsNewest: the copy also happens when both files have the
		/// same write time.
		/// </summary>
		public void ReplaceNewestFile(string oldFile, string newFile)
		{
			IOFile ioFile = new IOFile();
			ioFile.ReplaceFileIsNewest(oldFile, newFile);
		}
		#endregion Public Methodes
	}
}
