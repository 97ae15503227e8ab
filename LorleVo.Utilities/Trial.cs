/*
 * Records trial and activation state in two marker files named by the ConstantsBase it is given.
 * The trial file's creation time serves as the install date, and the registered file's mere
 * existence means the product is activated. CreateTrialFile and CreateRegisterFile write these
 * markers; the getters read creation times and fall back to one fixed early DateTime when a call
 * throws. ConstantsBase builds its Trial over itself, so both objects refer to each other.
 */
using System;
using System.IO;

namespace LorleVo.Utilities
{
  /// <summary>
  /// Trial management file. That file has a record of different dates used to calculate period of evaluation.
  /// </summary>
  public class Trial
  {
    /// <summary>
    /// Every file name and the trial length are read through this reference on each call, never
    /// copied.
    /// </summary>
    public ConstantsBase __Constants = null;

    /// <summary>
    /// Class Constructor.
    /// </summary>
    /// <param name="constants">Constant Object</param>
    public Trial(ConstantsBase constants)
    {
      __Constants = constants;
    }

    /// <summary>
    /// Creates the evaluation's record file.
    /// </summary>
    /// <param name="text">Text to be used in record file.</param>
    public void CreateTrialFile(String text)
    {
      //if trial file exists, check if need to update info
      if (File.Exists(__Constants.TrialFileName))
      {
        // The whole existing file is read so its text can be compared with the new text.
        FileStream f = new FileStream(__Constants.TrialFileName, FileMode.Open, FileAccess.Read);

        byte[] b = new byte[f.Length];
        int size = f.Read(b, 0, (int)f.Length);
        //Convert bytes in a string
        string actualInfo = System.Text.Encoding.UTF8.GetString(b, 0, size);
        // Contents equal to the new text, ignoring case and surrounding whitespace, cause an early
        // return, leaving the file and its creation time, and so the trial start, unchanged.
        f.Close();
        //check if need to update info
        if (actualInfo.Trim().ToLower() == text.Trim().ToLower())
          return;
      }

      // FileMode.Create truncates or creates the file, so differing text replaces the record and
      // restarts the trial period from now.
      FileStream fs = new FileStream(__Constants.TrialFileName, FileMode.Create, FileAccess.Write);
      //Transform text in bytes
      byte[] info = System.Text.Encoding.UTF8.GetBytes(text);
      fs.Write(info, 0, info.Length);
      fs.Flush();
      fs.Close();
      // Setting the creation time explicitly makes the install date the moment of this write.
      File.SetCreationTime(__Constants.TrialFileName, DateTime.Now);
    }

    /// <summary>
    /// Creates the evaluation's record file.
    /// </summary>
    public void CreateTrialFile()
    {
      // Uses a fixed default text, so repeated calls return early once the file holds it.
      CreateTrialFile("lorlevo");
    }

    /// <summary>
    /// Creates the register's record file.
    /// </summary>
    public void CreateRegisterFile()
    {
      // An existing register file is never rewritten, so the activation date stays at its first
      // creation.
      if (File.Exists(__Constants.RegisteredFileName))
        return;

      FileStream fs = new FileStream(__Constants.RegisteredFileName, FileMode.Create, FileAccess.Write);
      //Transform text in bytes
      byte[] info = System.Text.Encoding.UTF8.GetBytes("lorlevo");
      fs.Write(info, 0, info.Length);
      fs.Flush();
      fs.Close();
      File.SetCreationTime(__Constants.RegisteredFileName, DateTime.Now);
    }

    /// <summary>
    /// Product's status.
    /// </summary>
    /// <returns></returns>
    public bool IsProductRegistred()
    {
      return File.Exists(__Constants.RegisteredFileName);
    }

    /// <summary>
    /// Get Product's expired date
    /// </summary>
    /// <returns></returns>
    public DateTime GetProductExpiredDate()
    {
      DateTime installDate, expiredDate;
      try
      {
        installDate = File.GetCreationTime(__Constants.TrialFileName);
        // A creation time of 10:00 on day 1 with 30 trial days gives 10:00 on day 31.
        expiredDate = installDate.AddDays(__Constants.TrialDaysAmount);
        return expiredDate;
      }
      catch
      {
        // The fallback is far in the past, so for an unregistered product it reads as an expired
        // trial.
        return new DateTime(1, 1, 1, 1, 1, 1, 1);
      }
    }

    /// <summary>
    /// Get Product's Install date
    /// </summary>
    /// <returns></returns>
    public DateTime GetProductInstallDate()
    {
      try
      {
        return File.GetCreationTime(__Constants.TrialFileName);
      }
      catch
      {
        return new DateTime(1, 1, 1, 1, 1, 1, 1);
      }
    }

    /// <summary>
    /// Activation date is the registered file's creation time, with the same fallback value when
    /// the call throws.
    /// </summary>
    public DateTime GetProductActivationDate()
    {
      try
      {
        return File.GetCreationTime(__Constants.RegisteredFileName);
      }
      catch
      {
        return new DateTime(1, 1, 1, 1, 1, 1, 1);
      }
    }
  }
}
