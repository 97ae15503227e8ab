using System;
using System.IO;
using LorleVo.Utilities;

namespace Tests
{
    /// <summary>The library's constants over a trial and a register file in a folder of the test's own.</summary>
    class TestConstants : ConstantsBase
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "lorlevo-trial-" + Guid.NewGuid().ToString("N"));
        readonly string _Name = Guid.NewGuid().ToString("N");

        public TestConstants()
        {
            Directory.CreateDirectory(Folder);
        }

        public override string TrialFileName { get { return Path.Combine(Folder, _Name + ".trial"); } }
        public override string RegisteredFileName { get { return Path.Combine(Folder, _Name + ".registered"); } }
        public override string ProductName { get { return "Test Product"; } }
        public override string ProductCode { get { return "TEST"; } }
        public override string ProductVersion { get { return "9.8.7"; } }
        public override string BuildDate { get { return "May 1, 2020"; } }
        public override int TrialDaysAmount { get { return 10; } }

        /// <summary>Moves the trial file's date back by the given days, as `touch -d` does.</summary>
        public void AgeTrialFile(int days)
        {
            File.SetLastWriteTime(TrialFileName, DateTime.Now.AddDays(-days));
        }
    }
}
