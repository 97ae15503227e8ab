// Stand-in for the TWAIN scanner control (a device these machines lack). The scanner's feeder is
// a folder named by the environment variable TWAIN_FEEDER: its files are the pages, in name order.
using System;
using System.IO;

namespace TwainContrloller
{
    public class LorlevoTwainCom
    {
        /// <summary>
        /// Scans into folder\LorlevoScan, replacing the pages of the scan before: the first page
        /// of the feeder alone, or every page when isMulti is true.
        /// </summary>
        public void Scan(string folder, bool isMulti)
        {
            string feeder = Environment.GetEnvironmentVariable("TWAIN_FEEDER");
            if (string.IsNullOrEmpty(feeder) || !Directory.Exists(feeder))
                throw new InvalidOperationException("No scanner is connected.");

            string[] pages = Directory.GetFiles(feeder);
            Array.Sort(pages, StringComparer.Ordinal);
            string target = Path.Combine(folder, "LorlevoScan");
            Directory.CreateDirectory(target);
            foreach (string old in Directory.GetFiles(target))
                File.Delete(old);
            for (int i = 0; i < pages.Length && (isMulti || i == 0); i++)
                File.Copy(pages[i], Path.Combine(target, Path.GetFileName(pages[i])));
        }
    }
}
