// Stand-in for SharePoint (WSS 2.0), a host these machines lack: a web is a folder on disk, named by
// the environment variable SHAREPOINT_WEB, and each of its sub folders is a document library.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Microsoft.SharePoint
{
    public class SPWeb
    {
        private readonly string _Folder;

        public SPWeb(string folder)
        {
            _Folder = folder;
        }

        public SPListCollection Lists
        {
            get { return new SPListCollection(_Folder); }
        }

        public CultureInfo Locale
        {
            // This stub gives the thread's current culture, whereas SharePoint gives the locale
            // set in the web's regional settings.
            get { return CultureInfo.CurrentCulture; }
        }

        public SPFolder GetFolder(string url)
        {
            return new SPFolder(Path.Combine(_Folder, (url ?? "").Trim('/', '\\')));
        }
    }

    public class SPListCollection : IEnumerable
    {
        private readonly List<SPList> _Lists = new List<SPList>();

        internal SPListCollection(string webFolder)
        {
            foreach (string folder in Directory.GetDirectories(webFolder))
                _Lists.Add(new SPList(new SPFolder(folder)));
        }

        public bool IncludeRootFolder { get; set; }

        public SPList this[string title]
        {
            get
            {
                foreach (SPList list in _Lists)
                    if (list.Title == title)
                        return list;
                throw new ArgumentException("List '" + title + "' does not exist.");
            }
        }

        /// <summary>The list whose ID, written as {GUID}, is guidName, or null.</summary>
        internal SPList FindById(string guidName)
        {
            foreach (SPList list in _Lists)
                if (string.Equals("{" + list.ID + "}", guidName, StringComparison.OrdinalIgnoreCase))
                    return list;
            return null;
        }

        public IEnumerator GetEnumerator()
        {
            return _Lists.GetEnumerator();
        }
    }

    public class SPList
    {
        internal SPList(SPFolder rootFolder)
        {
            RootFolder = rootFolder;
            using (MD5 md5 = MD5.Create())
                ID = new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(rootFolder.Name)));
        }

        public Guid ID { get; private set; }
        public SPFolder RootFolder { get; private set; }
        public string Title { get { return RootFolder.Name; } }
    }

    public class SPFolder
    {
        private readonly string _Path;

        internal SPFolder(string path)
        {
            _Path = path;
        }

        public string Name { get { return Path.GetFileName(_Path); } }
        public SPFileCollection Files { get { return new SPFileCollection(_Path); } }
    }

    public class SPFileCollection
    {
        private readonly string _Folder;

        internal SPFileCollection(string folder)
        {
            _Folder = folder;
        }

        public SPFile Add(string urlOfFile, byte[] file, bool overwrite)
        {
            if (!Directory.Exists(_Folder))
                throw new DirectoryNotFoundException("The folder '" + Path.GetFileName(_Folder) + "' does not exist.");
            string path = Path.Combine(_Folder, urlOfFile);
            if (File.Exists(path) && !overwrite)
                throw new IOException("A file with the name '" + urlOfFile + "' already exists.");
            File.WriteAllBytes(path, file);
            return new SPFile(path);
        }
    }

    public class SPFile
    {
        internal SPFile(string path)
        {
            Item = new SPListItem(path + ".fields");
        }

        public SPListItem Item { get; private set; }
    }

    /// <summary>The fields of a file, stored as Name=Value lines in a file beside it.</summary>
    public class SPListItem
    {
        private readonly string _FieldsFile;
        private readonly Dictionary<string, object> _Fields = new Dictionary<string, object>();

        internal SPListItem(string fieldsFile)
        {
            _FieldsFile = fieldsFile;
        }

        public object this[string fieldName]
        {
            // This stub's indexer can only set values, whereas SharePoint's SPListItem indexer
            // also reads them.
            set { _Fields[fieldName] = value; }
        }

        public void Update()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, object> field in _Fields)
                text.Append(field.Key).Append('=').Append(field.Value).Append('\n');
            File.WriteAllText(_FieldsFile, text.ToString());
        }
    }
}

namespace Microsoft.SharePoint.Administration
{
    internal class NamespaceHolder
    {
    }
}
