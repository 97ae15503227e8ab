/*
 * Supplies fixed product settings by overriding base class members: two marker file paths under
 * the common program files folder, plus the name, code, version, build date and trial length, for
 * code that holds the base type.
 */
using System;

namespace LorleVo.SharePoint.DocumentScan
{
    public    class Constants:LorleVo.Utilities.ConstantsBase
    {
        public    Constants()
        {
        }

        /// <summary>
        /// The path is rebuilt on each read from the machine's common program files folder, so it
        /// follows that folder's location; the registered path differs only in its file name.
        /// </summary>
        public override string TrialFileName
        {
            get
            {
                string strCommonPath = System.Environment.GetFolderPath(  Environment.SpecialFolder.CommonProgramFiles);
              return    strCommonPath + "\\Microsoft Shared\\web server extensions\\60\\TEMPLATE\\IMAGES\\WPDS16.gif";
           }
        }
        public override string RegisteredFileName
        {
            get
            {
                string strCommonPath = System.Environment.GetFolderPath(  Environment.SpecialFolder.CommonProgramFiles);
              return    strCommonPath + "\\Microsoft Shared\\web server extensions\\60\\TEMPLATE\\IMAGES\\WPDS32.gif";
           }
        }
       
        public override string ProductName
        {
        get { return "LORLEVO SharePoint Scanner Plug-in"; }
        }
        public    override string ProductCode

        {
        get { return "WCDS"; }
        }
   
        public    override string ProductVersion
        {
        get { return "1.2.04"; }
        }
        public    override string BuildDate
        {
        get { return "December 2, 2006"; }
        }
        /// <summary>
        /// Length of the trial period, counted in days.
        /// </summary>
        public    override int TrialDaysAmount
        {
        get { return 30; }
        }
    }
}
