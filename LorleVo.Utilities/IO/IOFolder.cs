/*
 * Stateless recursive folder helpers over System.IO: copy a tree, clear read-only flags through a
 * tree, delete, create, and search for files by pattern. CopyFolder and CancelReadOnly both handle
 * the files of one level first and then recurse into each subfolder. CopyFolder calls
 * CancelReadOnly before a recursive delete so read-only entries cannot block it. LookForFiles
 * gathers each recursion's results into one StringCollection and only then turns them into an
 * array.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;

namespace LorleVo.Utilities.IO
{
  /// <summary>
  /// Class that handles folders management
  /// </summary>
  public class IOFolder
  {
    /// <summary>
    /// Constructor of the class
    /// </summary>
    public IOFolder()
    {

    }

    /// <summary>
    /// Copy a folder with its contents.
    /// </summary>
    /// <param name="sourceFolder">Source folder path.</param>
    /// <param name="destinationFolder">Destination folder path.</param>
    /// <param name="isOverwrite">If this is true, you cancel read only of destination folder files and then delete this folder.</param>
    public void CopyFolder(string sourceFolder, string destinationFolder, bool isOverwrite)
    {
      // A missing source throws before anything is created at the destination.
      if (!Directory.Exists(sourceFolder))
        throw new Exception("Source directory can not be located");

      // When the destination exists and isOverwrite is false its contents are kept, and File.Copy
      // without an overwrite flag throws on the first file whose name already exists there.
      if (!Directory.Exists(destinationFolder))
        Directory.CreateDirectory(destinationFolder);
      else
        if (isOverwrite)
        {
          // Read-only flags are cleared first so the recursive delete can remove every entry; the
          // folder is then recreated empty.
          CancelReadOnly(destinationFolder);
          Directory.Delete(destinationFolder, true);
          Directory.CreateDirectory(destinationFolder);
        }

      // copy all files from sourceFolder
      String[] files = Directory.GetFiles(sourceFolder);      
      foreach (string fileName in files)
      {
        System.IO.FileInfo fi = new System.IO.FileInfo(fileName);
        // The target path joins the destination folder, a separator and only the source file's
        // name.
        String destinationFile = destinationFolder + "//";
        destinationFile += fi.Name;
        System.IO.File.Copy(fileName, destinationFile);
        System.IO.FileInfo copiedFile = new System.IO.FileInfo(destinationFile);
        // Each copy is reset to Normal attributes, so flags such as ReadOnly carried over from the
        // source do not stay on it.
        copiedFile.Attributes = FileAttributes.Normal;
      }
      // copy all folders from sourceFolder, in a recursive mode
      String[] folders = Directory.GetDirectories(sourceFolder);
      foreach (string folderPath in folders)
      {
        DirectoryInfo folderInfo = new DirectoryInfo(folderPath);
        string destination = destinationFolder + "\\";
        destination += folderInfo.Name;
        // The same isOverwrite flag is passed down; after an overwrite the parent was just
        // recreated empty, so each subfolder is created fresh.
        CopyFolder(folderPath, destination, isOverwrite);
      }
    }

    /// <summary>
    /// Cancel read only of all files in the specified folder and all its subfolders.
    /// </summary>
    /// <param name="parameterFolder">Folder to verify.</param>
    public void CancelReadOnly(String parameterFolder)
    {
      if (Directory.Exists(parameterFolder))
      {
        String[] arrayFiles = Directory.GetFiles(parameterFolder);
        foreach (String file in arrayFiles)
        {
          FileAttributes attributes = System.IO.File.GetAttributes(file);
          // The mask removes only the ReadOnly bit and keeps every other attribute.
          System.IO.File.SetAttributes(file, attributes & ~FileAttributes.ReadOnly);
        }
        DirectoryInfo folderInfo = new DirectoryInfo(parameterFolder);
        // The folder's own ReadOnly flag is cleared too, not just its files'.
        folderInfo.Attributes &= ~FileAttributes.ReadOnly;

        String[] arrayFolders = Directory.GetDirectories(parameterFolder);
        foreach (String folderPath in arrayFolders)
        {
          // A path that does not exist is skipped silently rather than throwing.
          CancelReadOnly(folderPath);
        }
      }
    }

    /// <summary>
    /// Delete a folder and all its contents
    /// </summary>
    /// <param name="folderPath">Folder's path to delete</param>
    public void DeleteFolder(String folderPath)
    {
      // Deletes recursively; unlike CreateFolder there is no existence check first.
      Directory.Delete(folderPath, true);
    }

    /// <summary>
    /// Create a new folder
    /// </summary>
    /// <param name="folderPath">Path of the folder that must be created</param>
    public void CreateFolder(String folderPath)
    {
      // Existing folders are left as they are, so repeated calls do no harm.
      if (!Directory.Exists(folderPath))
        Directory.CreateDirectory(folderPath);
    }

    /// <summary>
    /// Obtain the files names that match a wilcard expression.
    /// </summary>
    /// <param name="folderPath">Path and name of folder to be search.</param>
    /// <param name="searchPattern">Find expression to use.</param>
    /// <param name="isHierarchical">If folders must be searched in a recursive mode.</param>
    public String[] LookForFiles(String folderPath, String searchPattern, Boolean isHierarchical)
    {
      StringCollection filesNames = new StringCollection();
      if (!Directory.Exists(folderPath))
        throw new Exception("Source directory can not be located");

      // verify all files in current folder
      String[] currentFilesNames = Directory.GetFiles(folderPath, searchPattern);
      if (isHierarchical)
      {
        // Depth-first order: root matches come first, then each subfolder's. With a.txt in the
        // root and b.txt in sub, the result is root\a.txt followed by root\sub\b.txt.
        filesNames.AddRange(currentFilesNames);
        String[] foldersNames = Directory.GetDirectories(folderPath);
        foreach (String subFolderPath in foldersNames)
          filesNames.AddRange(this.LookForFiles(subFolderPath, searchPattern, isHierarchical));

        currentFilesNames = new String[filesNames.Count];
        filesNames.CopyTo(currentFilesNames, 0);
        return currentFilesNames;
      }
      return currentFilesNames;
    }
  }
}
