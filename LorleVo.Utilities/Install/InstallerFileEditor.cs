/*
 * Applies and reverses edits to installed files, driven by instruction .txt files in a single
 * folder. Each instruction file holds sections delimited as "[name start]" and "[name end]":
 * destinationpath, type, sourcetext, and tags specific to the type. EditProcessFile parses one
 * file and applies the action. UndoEditProcessFile parses the same file and applies the inverse.
 * For the between-markers replacement, the replaced text is saved to the instruction file's path
 * plus ".old", which undo reads back and deletes. Undo for the other types relies on the file
 * still holding exactly what the edit left.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Specialized;

namespace LorleVo.Utilities.Install
{
	/// <summary>
	/// Summary description for InstallerFileEditor.
	/// </summary>
	public class InstallerFileEditor
	{
		#region Data Members
		/// <summary>
		/// Destination paths already copied to a .bcp file by this instance; it lets each
		/// destination be copied once per instance however many instructions target it.
		/// </summary>
		private ArrayList _BackupArray = new ArrayList();
		#endregion Data Members


		#region Constructors
		public InstallerFileEditor()
		{
		}
		#endregion Constructors


		#region Public Methodes
		/// <summary>
		/// The last argument is false, so only the folder's own .txt files are read, not its
		/// subfolders.
		/// </summary>
		public void EditFiles(string sourcesFolder)
		{
			string[] filePaths = LookForFiles(sourcesFolder, "*.txt", false);
			foreach(string filePath in filePaths)
				EditProcessFile( filePath);
		}

		/// <summary>
		/// Reverses the actions described by the same instruction files, last edit first; they
		/// should be processed against the files as EditFiles left them.
		/// </summary>
		public void UndoEditFiles(string sourcesFolder)
		{
			string[] filePaths = LookForFiles(sourcesFolder, "*.txt", false);
			Array.Reverse(filePaths);
			foreach(string filePath in filePaths)
				UndoEditProcessFile(filePath);
		}
		#endregion Public Methodes


		#region Private Methodes

		/// <summary>
		/// Inverse mapping: insertbefore and insertafter delete text.Length characters beside the
		/// marker, replacebeetwin restores the saved .old text, and replacetext swaps the
		/// arguments. An unrecognised type does nothing.
		/// </summary>
		private void UndoEditProcessFile(string filePath)
		{
			string contentText;
			string destinationPath;
			string typeAction;
			string sourceText;
			string destinationText;
			string beginText;
			string endText;

			contentText = ReadFileToString(filePath);
			destinationPath =ParseDestinationPath(GetTextForTag(contentText, "destinationpath"));
			typeAction = GetTextForTag(contentText, "type");
			sourceText = GetTextForTag(contentText, "sourcetext");
			destinationText = "";

			switch (typeAction)
			{
				case "insertbefore":
					destinationText = GetTextForTag(contentText, "destinationtext");
					RemoveTextToFileBefore( destinationPath, destinationText, sourceText);
					break;

				case "insertafter":
					destinationText = GetTextForTag(contentText, "destinationtext");
					RemoveTextToFileAfter( destinationPath, destinationText, sourceText);
					break;

				case "replacebeetwin":
					beginText = GetTextForTag(contentText, "beginafter");
					endText = GetTextForTag(contentText, "endbefore");
					// The saved text is found by the instruction file's path, so undo must read
					// the instruction files from the same location the edit used.
					RemoveTextToFileBetween(destinationPath, beginText, endText, sourceText, filePath+".old");
					break;

				case "replacetext":
					destinationText = GetTextForTag(contentText, "destinationtext");
					ReplaceTextInFile(destinationPath, sourceText, destinationText);
					break;
			}
		}

		private void EditProcessFile(string filePath)
		{

			string contentText;
			string destinationPath;
			string typeAction;
			string sourceText;
			string destinationText;
			string beginText;
			string endText;


			contentText = ReadFileToString(filePath);

			destinationPath =ParseDestinationPath(GetTextForTag(contentText, "destinationpath"));
			// Matching is by exact string, so the same file written with a different spelling of
			// its path gets a second backup.
			if (!_BackupArray.Contains(destinationPath))
			{
				//Copy current file for backup
				//the backup isn't for the undo process, but
				//for getting the current version of the edited file
				CopyFile(destinationPath, destinationPath+DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss")+".bcp");
				_BackupArray.Add(destinationPath);
			}

			typeAction = GetTextForTag(contentText, "type");
			sourceText = GetTextForTag(contentText, "sourcetext");
			destinationText = "";

			switch (typeAction)
			{
				case "insertbefore":
					destinationText = GetTextForTag(contentText, "destinationtext");
					InsertTextToFileBefore( destinationPath, destinationText, sourceText);
					break;

				case "insertafter":
					destinationText = GetTextForTag(contentText, "destinationtext");
					InsertTextToFileAfter( destinationPath, destinationText, sourceText);
					break;

				case "replacebeetwin":
					beginText = GetTextForTag(contentText, "beginafter");
					endText = GetTextForTag(contentText, "endbefore");
					InsertTextToFileBetween(destinationPath, beginText, endText, sourceText, filePath+".old");
					break;

				case "replacetext":
					destinationText = GetTextForTag(contentText, "destinationtext");
					ReplaceTextInFile(destinationPath, destinationText, sourceText);
					break;
			}
		}

		/// <summary>
		/// The text before the first backslash is treated as a keyword. Example:
		/// "[CommonFiles]\x\y.ini" becomes the Common Program Files folder followed by "\x\y.ini".
		/// Any other first segment is returned unchanged. A path with no backslash makes Substring
		/// throw.
		/// </summary>
		private string ParseDestinationPath(string path)
		{

			string currentKeyWord = path.Substring(0, path.IndexOf(@"\"));
			switch (currentKeyWord)
			{
				case "[CommonFiles]":
					path = path.Replace("[CommonFiles]", System.Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles));
					break;
			}
			return path;
		}

		/// <summary>
		/// Returns the text between the first start tag and the first end tag, trimmed of CR and LF
		/// only, so spaces and tabs in values are kept. Example: "[type
		/// start]\r\ninsertafter\r\n[type end]" yields "insertafter".
		/// </summary>
		private string GetTextForTag(string text, string tagName)
		{
			string startTag = "["+tagName+" start]";
			string endTag = "["+tagName+" end]";

			int contentStartIndex = text.IndexOf(startTag) + startTag.Length;
			int contentEndIndex = text.IndexOf(endTag);

			return text.Substring(contentStartIndex, contentEndIndex-contentStartIndex).Trim('\n','\r');
		}

		/// <summary>
		/// With isHierarchical, a folder's own files come first, then each subfolder's results,
		/// depth-first. A missing folder raises a plain Exception.
		/// </summary>
		private string[] LookForFiles(string folderPath, string searchPattern, bool isHierarchical)
		{
			StringCollection foundFiles = new StringCollection();

			if (!Directory.Exists(folderPath))
				throw new Exception("Source directory can not be located");

			string[] files = Directory.GetFiles( folderPath, searchPattern);

			if(isHierarchical)
			{
				foundFiles.AddRange( files);
				foreach (string subFolder in Directory.GetDirectories( folderPath))
					foundFiles.AddRange(LookForFiles(subFolder, searchPattern, isHierarchical));
				files = new string[foundFiles.Count];
				foundFiles.CopyTo( files, 0);
			}
			return files;
		}


	#region IO operations
		/// <summary>
		/// Throws if destPath already exists.
		/// </summary>
		private void CopyFile(string sourceFile, string destPath)
		{
			File.Copy(sourceFile,destPath);
		}

		private void DeleteFile(string filePath)
		{
			File.Delete(filePath);
		}

		/// <summary>
		/// Same chunked UTF-8 decoding as IOFile.ReadFileToString, so the inserted text is matched
		/// against the same decoded form.
		/// </summary>
		private string ReadFileToString(string filePath)
		{
			FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
			StringBuilder builder = new StringBuilder(100);
			byte [] bytes = new byte[1024];
			Decoder decoder = new UTF8Encoding(true).GetDecoder();
			char [] chars = new char[new UTF8Encoding(true).GetMaxCharCount(bytes.Length)];

			for (int readCount = fileStream.Read(bytes, 0, bytes.Length);
				readCount > 0;
				readCount = fileStream.Read(bytes, 0, bytes.Length))
			{
				int charCount = decoder.GetChars(bytes, 0, readCount, chars, 0);
				builder.Append(chars, 0, charCount);
			}

			fileStream.Close();
			return builder.ToString();
		}

		private void WriteStringToFile(string parameterText, string filePath)
		{
			FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite);
			byte [] bytes = new UTF8Encoding(true).GetBytes(parameterText);
			fileStream.Write(bytes, 0, bytes.Length);

			fileStream.Flush();
			fileStream.Close();
		}
	#endregion IO operations

		private void InsertTextToFileAfter( string fileName, string findText, string text)
		{
			string originalText =ReadFileToString(fileName);

			int startIndex = originalText.IndexOf(findText);
			if (startIndex < 0)
				return;
			startIndex += findText.Length;
			originalText = originalText.Insert(startIndex, text);
			WriteStringToFile(originalText, fileName);
		}

		/// <summary>
		/// Removes text.Length characters right after the marker without checking they equal text.
		/// Example: "A=xy1", marker "A=", text "xy": Remove(2, 2) gives "A=1".
		/// </summary>
		private void RemoveTextToFileAfter( string fileName, string findText, string text)
		{
			string originalText =ReadFileToString(fileName);

			int startIndex = originalText.IndexOf(findText);
			if (startIndex < 0)
				return;
			startIndex += findText.Length;
			originalText = originalText.Remove(startIndex, text.Length);
			WriteStringToFile(originalText, fileName);
		}


		private void InsertTextToFileBefore( string fileName, string findText, string text)
		{
			string originalText =ReadFileToString(fileName);

			int startIndex = originalText.IndexOf(findText);
			if (startIndex < 0)
				return;
			originalText = originalText.Insert(startIndex, text);
			WriteStringToFile(originalText, fileName);
		}

		/// <summary>
		/// Removes the text.Length characters just before the marker. Example: "xyEND", marker
		/// "END", text "xy": index 2, Remove(0, 2) gives "END". If the marker sits nearer the start
		/// than text.Length, Remove throws.
		/// </summary>
		private void RemoveTextToFileBefore( string fileName, string findText, string text)
		{
			string originalText =ReadFileToString(fileName);

			int startIndex = originalText.IndexOf(findText);
			if (startIndex < 0)
				return;
			originalText = originalText.Remove(startIndex-text.Length, text.Length);
			WriteStringToFile(originalText, fileName);
		}

		/// <summary>
		/// Replaces everything between the first `after` and the next `before`. Example:
		/// "&lt;a&gt;old&lt;/a&gt;" with "&lt;a&gt;" and "&lt;/a&gt;": start 3, length 6 - 3 = 3,
		/// so "old" is saved and replaced. The target file is written before the .old file.
		/// </summary>
		private void InsertTextToFileBetween( string fileName, string after, string before, string text,string backTextFileName)
		{
			string originalText =ReadFileToString(fileName);
			string backupDirectText;

			int startIndex = originalText.IndexOf(after);
			startIndex += after.Length;

			int length = originalText.IndexOf(before, startIndex)-startIndex;
			backupDirectText = originalText.Substring(startIndex, length);
			originalText = originalText.Remove(startIndex, length);
			originalText = originalText.Insert(startIndex, text);
			WriteStringToFile(originalText, fileName);
			WriteStringToFile( backupDirectText, backTextFileName);
		}

		/// <summary>
		/// Undo puts back whatever now lies between the markers with the saved text. The .old file
		/// is then deleted, so each saved text serves a single undo.
		/// </summary>
		private void RemoveTextToFileBetween( string fileName, string after, string before, string text,string backTextFileName)
		{
			string originalText =ReadFileToString(fileName);
			string backupDirectText = ReadFileToString(backTextFileName);

			int currenttextStartIndex = originalText.IndexOf(after);

			currenttextStartIndex += after.Length;
			int length = originalText.IndexOf(before, currenttextStartIndex)-currenttextStartIndex;
			originalText = originalText.Remove(currenttextStartIndex, length);
			originalText = originalText.Insert(currenttextStartIndex, backupDirectText);
			WriteStringToFile(originalText, fileName);
			DeleteFile(backTextFileName);
		}

		private void InsertTextToEndFile(string fileName, string text)
		{
			string originalText = ReadFileToString(fileName);
			originalText += text;
			WriteStringToFile(originalText, fileName);
		}

		private void RemoveTextFromFile(string fileName, string text)
		{
			string originalText = ReadFileToString(fileName);
			int index = originalText.IndexOf(text);
			if (index>=0)
			{
				originalText = originalText.Remove(index, text.Length);
				WriteStringToFile(originalText, fileName);
			}
		}

		/// <summary>
		/// String.Replace changes every occurrence, and the file is rewritten even when nothing
		/// matched.
		/// </summary>
		private void ReplaceTextInFile(string fileName, string oldtext, string newtext)
		{
			string originalText = ReadFileToString(fileName);
			originalText = originalText.Replace(oldtext, newtext);
			WriteStringToFile(originalText, fileName);
		}

		#endregion Private Methodes
	}
}
