// Calls the client control as the scan page's script does: Scan [multi]
// prints the scanned paths, then the XML of each scanned file.
using System;
using CalleRa;

static class Program
{
    static void Main(string[] args)
    {
        LorlevoScan scanner = new LorlevoScan();
        string paths = scanner.GetScanData(args.Length > 0 && args[0] == "multi");
        Console.WriteLine(paths);
        foreach (string path in paths.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
            Console.WriteLine(scanner.GetFileXml(path));
    }
}
