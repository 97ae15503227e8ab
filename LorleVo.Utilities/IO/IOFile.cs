/*
 * Stateless wrappers over System.IO for file checks, copies, moves, deletes, timestamps,
 * attributes and path parts, plus whole-file text edits. Each text edit reads the entire file as
 * UTF-8 through ReadFileToString and changes the string in memory. It then rewrites the file
 * completely through WriteStringToFile. Edits that find no match return before writing, leaving
 * the file untouched.
 */
using System;
using System.IO;
using System.Text;

namespace LorleVo.Utilities.IO
{
	/// <summary>
	/// Summary description for IOFile.
	/// </summary>
	public class IOFile
	{
		public IOFile()
		{
		}


		#region Public methodes

		public bool IsFileExists(string filePath)
		{
			return File.Exists(filePath);
		}


		/// <summary>
		/// No overwrite flag is passed, so an existing destPath makes File.Copy throw.
		/// </summary>
		public void CopyFile(string sourceFile, string destPath)
		{
			File.Copy(sourceFile,destPath);
		}

		public void RenameFile(string sourceFile, string destPath)
		{
			File.Move(sourceFile,destPath);
		}

		public void DeleteFile(string filePath)
		{
			File.Delete(filePath);
		}


		public DateTime GetFileCreationDate(string filePath)
		{
			return File.GetCreationTime(filePath);
		}

		/// <summary>
		/// DateTime.Today is midnight of the current day, so the time part of the creation stamp is
		/// zeroed.
		/// </summary>
		public void SetFileCreationDate(string filePath)
		{
			File.SetCreationTime(filePath, DateTime.Today);
		}

		public string GetFileName(string filePath)
		{
			FileInfo currentFile = new FileInfo(filePath);
			return currentFile.Name;
		}

		/// <summary>
		/// For a path like C:\a\b\c.txt this gives C:\a\b, while GetParentFolderName gives only b.
		/// </summary>
		public string GetParentFolderPath(string filePath)
		{
			FileInfo currentFile = new FileInfo(filePath);
			return currentFile.DirectoryName;
		}

		public string GetParentFolderName(string filePath)
		{
			FileInfo currentFile = new FileInfo(filePath);
			return currentFile.Directory.Name;
		}


		public void CancelReadOnly(string file)
		{

			if(File.Exists(file))
			{ 
				FileAttributes fileAttributes = File.GetAttributes(file);
				// Clearing ReadOnly keeps every other attribute as it was.
				File.SetAttributes(file, fileAttributes & ~FileAttributes.ReadOnly);
			}

		}

		#endregion Public methodes




		#region file methodes
		/// <summary>
		/// Reads 1024-byte chunks through one Decoder, which carries an incomplete multi-byte
		/// sequence over to the next chunk, so a character split across two reads still decodes
		/// correctly. The char buffer is sized to the most characters 1024 bytes can yield, so
		/// GetChars never overruns it.
		/// </summary>
		public string ReadFileToString(string filePath)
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

		public void WriteStringToFile(string parameterText, string filePath)
		{
			// FileMode.Create truncates an existing file. Encoding.GetBytes returns no preamble,
			// so the text is written without a byte-order mark.
			FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite);
			byte [] bytes = new UTF8Encoding(true).GetBytes(parameterText);
			fileStream.Write(bytes, 0, bytes.Length);

			fileStream.Flush();
			fileStream.Close();
		}

		/// <summary>
		/// startPosition is a character index into the decoded text. A value past its length makes
		/// String.Insert throw before anything is written.
		/// </summary>
		public void InsertTextToFile(string fileName, int startPosition, string text)
		{
			string originalText =ReadFileToString(fileName);
			originalText = originalText.Insert(startPosition, text);
			WriteStringToFile(originalText, fileName);
		}
		/// <summary>
		/// The text goes in front of the first match of findText, or right after it when
		/// isInsertBefore is false; a file without findText is left as it is.
		/// </summary>
		public void InsertTextToFile(string fileName, string findText, string text, bool isInsertBefore)
		{
			string originalText =ReadFileToString(fileName);

			int startIndex = originalText.IndexOf(findText);
			if (startIndex < 0)
				return;
			// Example: text "key=1", findText "key=", inserting "9" after: index 0 + 4 = 4, giving
			// "key=91".
			if (!isInsertBefore)
				startIndex += findText.Length;
			originalText = originalText.Insert(startIndex, text);
			WriteStringToFile(originalText, fileName);
		}

		public void InsertTextToEndFile(string fileName, string text)
		{
			string originalText = ReadFileToString(fileName);
			originalText += text;
			WriteStringToFile(originalText, fileName);
		}

		/// <summary>
		/// Only the first occurrence is removed.
		/// </summary>
		public void RemoveTextFromFile(string fileName, string text)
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
		/// Removes from the start of beginText through the end of endText, both included. Example:
		/// "a&lt;x&gt;b&lt;/x&gt;c" with "&lt;x&gt;" and "&lt;/x&gt;": start 1, end 5 + 4 = 9,
		/// Remove(1, 8) leaves "ac". endText is searched only from beginText onward.
		/// </summary>
		public void RemoveTextFromFile(string fileName, string beginText, string endText)
		{
			string originalText = ReadFileToString(fileName);
			int startIndex = originalText.IndexOf(beginText);
			if (startIndex>=0)
			{
				int endIndex = originalText.IndexOf(endText, startIndex);
				if (endIndex>startIndex)
				{
					endIndex += endText.Length;
					originalText = originalText.Remove(startIndex, endIndex-startIndex);
					WriteStringToFile(originalText, fileName);
				}
			}
		}

		/// <summary>
		/// Copies newFile over oldFile when oldFile's last write time is earlier than or equal to
		/// newFile's. It does nothing when either file is missing and swallows copy errors.
		/// </summary>
		public void ReplaceFileIsNewest(string oldFile, string newFile)
		{
			bool isExists =  File.Exists(oldFile) && File.Exists(newFile);
			if (!isExists)
				return;

			DateTime oldTime = File.GetLastWriteTime(oldFile);
			DateTime newTime = File.GetLastWriteTime(newFile);
			if (DateTime.Compare(oldTime, newTime) <= 0)
			{
				try
				{
					File.Copy(newFile, oldFile, true);
				}
				catch {}
			}
		}

		#endregion file methodes
	}
}
