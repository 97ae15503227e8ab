/*
 * Patches SharePoint's script files in the TEMPLATE\LAYOUTS folder under Common Program Files, and
 * is run by the .NET installer framework. Install creates a trial file and backs up OWS.JS and
 * ie55up.js into a backup folder under TEMPLATE. It then strips any block between the "LORLEVO -
 * Scan: Start" and "End" markers from both files and appends text from a file to OWS.JS. Rollback
 * and Uninstall only strip that marked block from both files and do not touch the backups. Each
 * phase copies the "ipath" context parameter into _CurrentInstallPath.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using LorleVo.Utilities;
using LorleVo.Utilities.Install;
using LorleVo.SharePoint.DocumentScan;

namespace Installer
{
	/// <summary>
	/// Summary description for ScanInstaller.
	/// </summary>
	[RunInstaller(true)]
	public class ScanInstaller : System.Configuration.Install.Installer
	{
        /// <summary>
        /// Holds the "ipath" install context parameter; it stays empty until Install, Rollback or
        /// Uninstall assigns it.
        /// </summary>
        private string _CurrentInstallPath = String.Empty;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ScanInstaller()
		{
			// This call is required by the Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Calls base.Install first, then reads the context parameter. The backups are taken before
        /// any edit, so the saved copies hold the files as they were found.
        /// </summary>
        public override void Install(IDictionary mySavedState)
        {
            base.Install(mySavedState);
            _CurrentInstallPath = this.Context.Parameters["ipath"];

            //Configure files
            FileHelper obj = new FileHelper();

            //Get path to SharePoint Root
            string PathToSPRoot = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonProgramFiles);
            string layoutsPath;
            string templatePath;
            Constants objC = new Constants();
            Trial objTrail = new Trial(objC);
            objTrail.CreateTrialFile("lorlevo");

            // templatePath is the parent of the "LORLEVO-Scan" backup folder. PathToSPRoot is then
            // reassigned to the LAYOUTS subfolder, for example ...\Common Files\Microsoft
            // Shared\web server extensions\60\TEMPLATE\LAYOUTS, which holds both script files.
            templatePath = PathToSPRoot + "\\Microsoft Shared\\web server extensions\\60\\TEMPLATE";
            layoutsPath = PathToSPRoot + "\\Microsoft Shared\\web server extensions\\60\\TEMPLATE";
            PathToSPRoot = PathToSPRoot + "\\Microsoft Shared\\web server extensions\\60\\TEMPLATE\\LAYOUTS";
            
            BackupHelper obj_Backup = new BackupHelper();
            obj_Backup.CreateBackupFolder(templatePath, "LORLEVO-Scan");
            obj_Backup.BackupFiles(PathToSPRoot, "OWS.JS");
            obj_Backup.BackupFiles(PathToSPRoot, "ie55up.js");
            
            // Removing the marked block before appending means a marked block left in OWS.JS by an
            // earlier run is cleared first rather than kept alongside the new text.
            obj.RemoveTextFromFiles(PathToSPRoot, "ie55up.js", "LORLEVO - Scan: Start", "LORLEVO - Scan: End");
            obj.RemoveTextFromFiles(PathToSPRoot, "OWS.JS", "LORLEVO - Scan: Start", "LORLEVO - Scan: End");

            // The source path joins the backslash LAYOUTS path with a forward-slash suffix,
            // pointing at LorleVo.Scan\OWS.JS.txt inside LAYOUTS. Only OWS.JS receives inserted
            // text; ie55up.js is only stripped.
            obj.InsertTextToEndFiles(PathToSPRoot, "OWS.JS", PathToSPRoot + "/LorleVo.Scan/OWS.JS.txt");

        }

        public override void Rollback(IDictionary mySavedState)
        {
            base.Rollback(mySavedState);
            
            // Any exception from reading the parameter or editing the files is swallowed, so this
            // rollback step never throws after base.Rollback has run.
            try
            {
                _CurrentInstallPath = this.Context.Parameters["ipath"];

                //Remove installed files
                string PathToSPRoot = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonProgramFiles);
                string templatePath;

                templatePath = PathToSPRoot + "\\Microsoft Shared\\web server extensions\\60\\TEMPLATE";
                PathToSPRoot = PathToSPRoot + "\\Microsoft Shared\\web server extensions\\60\\TEMPLATE\\LAYOUTS";

                FileHelper obj = new FileHelper();
                obj.RemoveTextFromFiles(PathToSPRoot, "ie55up.js", "LORLEVO - Scan: Start", "LORLEVO - Scan: End");
                obj.RemoveTextFromFiles(PathToSPRoot, "OWS.JS", "LORLEVO - Scan: Start", "LORLEVO - Scan: End");
           }
            catch 
            { 
            }
        }

        public override void Uninstall(IDictionary mySavedState)
        {
            // When the saved state is null, nothing runs, not even base.Uninstall.
            if (mySavedState != null)
            {
                base.Uninstall(mySavedState);
                _CurrentInstallPath = this.Context.Parameters["ipath"];

                //Remove installed files
                string PathToSPRoot = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonProgramFiles);
                string templatePath;

                templatePath = PathToSPRoot + "\\Microsoft Shared\\web server extensions\\60\\TEMPLATE";
                PathToSPRoot = PathToSPRoot + "\\Microsoft Shared\\web server extensions\\60\\TEMPLATE\\LAYOUTS";

                FileHelper obj = new FileHelper();
                obj.RemoveTextFromFiles(PathToSPRoot, "ie55up.js", "LORLEVO - Scan: Start", "LORLEVO - Scan: End");
                obj.RemoveTextFromFiles(PathToSPRoot, "OWS.JS", "LORLEVO - Scan: Start", "LORLEVO - Scan: End");

            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
	}
}
