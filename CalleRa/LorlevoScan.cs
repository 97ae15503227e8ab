/*
 * Runs a scan through LorlevoTwainCom and hands the resulting files back as strings. GetScanData
 * calls Scan with the internet cache folder, then lists the files in its "LorlevoScan" subfolder.
 * GetFileData and GetFileXml take a path from that list and return the file's bytes as Base64;
 * GetFileXml also wraps them in XML. Every read first passes ResolveScanFile, which rejects paths
 * outside the scan subfolder.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using TwainContrloller;

namespace CalleRa
{
    public class LorlevoScan
    {
        #region Constructors
        public LorlevoScan() { }
        #endregion

        #region Twain Methods
        /// <summary>
        /// 獲取掃描文件
        /// </summary>
        public string GetScanData(bool isMulti)
        {
            LorlevoTwainCom twainCom = new LorlevoTwainCom();
            // Scan receives the cache root, while the files are listed from its "LorlevoScan"
            // subfolder.
            twainCom.Scan(Environment.GetFolderPath(Environment.SpecialFolder.InternetCache), isMulti);

            //文件獲取
            string lorlevoScanFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.InternetCache), "LorlevoScan");
            // A missing folder and an empty folder both give an empty string, so callers cannot
            // tell them apart; two files give "C:\...\a.jpg|C:\...\b.jpg".
            if (Directory.Exists(lorlevoScanFolder))
            {
                string[] files = Directory.GetFiles(lorlevoScanFolder);
                return string.Join("|", files);
            }
            return string.Empty;
        }

        public string ReadFileToBase64String(string file)
        {
            // The path check runs before the file is opened, so a path outside the scan folder
            // throws UnauthorizedAccessException and nothing is read.
            FileStream fs = File.OpenRead(ResolveScanFile(file));
            long size = fs.Length;
            byte[] bytes = new byte[size];
            fs.Read(bytes, 0, (int)size);
            fs.Close();

            return Convert.ToBase64String(bytes);
        }

        public string GetFileXml(string fileName)
        {
            XmlDocument xmldoc = new XmlDocument();
            XmlElement element1 = xmldoc.CreateElement("Content");
            XmlAttribute attribute = xmldoc.CreateAttribute("filename");
            // The attribute keeps the name as the caller passed it, not the resolved full path.
            attribute.Value = fileName;
            element1.Attributes.Append(attribute);
            element1.InnerText = ReadFileToBase64String(fileName);
            xmldoc.AppendChild(element1);

            // The result has the form <Content filename="...">Base64 data</Content>, with no XML
            // declaration.
            return xmldoc.OuterXml;
        }

        public string GetFileData(string fileName)
        {
            return ReadFileToBase64String(fileName);
        }

        private static string ResolveScanFile(string file)
        {
            string folder = Path.GetFullPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.InternetCache), "LorlevoScan"));
            string folderPrefix = folder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // Relative input is resolved against the process's current directory, so callers
            // should pass the full paths that GetScanData returns.
            string fullPath = Path.GetFullPath(file);
            // The separator is appended so that a sibling folder whose name merely starts with
            // "LorlevoScan" does not pass, and GetFullPath resolves ".." segments before the
            // comparison.
            if (!fullPath.StartsWith(folderPrefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new UnauthorizedAccessException("The file is not located in the scan folder.");
            }
            return fullPath;
        }
        #endregion
    }
}
