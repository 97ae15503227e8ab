/*
 * Runs the same postback upload as Scan, without list binding, expiry display or localized
 * strings: it decodes the base64 ImageData and adds the file to the posted destination folder. It
 * then copies the prefixed form fields onto the item and sets the public string flags.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint.WebControls;
using Microsoft.SharePoint.WebPartPages;
using LorleVo.Utilities.Resources;

namespace LorleVo.SharePoint.DocumentScan
{
  public class Scan1 : System.Web.UI.Page
  {
    protected Microsoft.SharePoint.WebControls.FormDigest _wcFormDigest;

    /// <summary>
    /// Holds the Source query value on every request, postback or not.
    /// </summary>
    public string _SendTo = "";
    public string _IsSubmited = "0";
    public string _IsError = "0";
    public string _IsErrorText = "";
    private ResourceReader res;

    private void Page_Load(object sender, System.EventArgs e)
    {
      Constants c = new Constants();
      string listId = Request.QueryString["ScanListName"];
      SPWeb w = SPControl.GetContextWeb(this.Context);
      _SendTo = Request.QueryString["Source"];

      // The upload happens only on postback; a first visit only sets _SendTo.
      if (this.IsPostBack)
      {
        _IsSubmited = "1";
        string b64Str = Request.Form["ImageData"];
        try
        {
          // Invalid or missing base64 throws here and ends in the catch below, so no file is
          // added.
          byte[] data = Convert.FromBase64String(b64Str);
          SPFolder folderDestination = w.GetFolder(Request.Form["destination"]);
          // The file name, folder and overwrite choice all come from the posted form; a missing
          // overwrite value means false.
          SPFile f = folderDestination.Files.Add(Request.Form["FileName"], data, Convert.ToBoolean(Request.Form["overwrite"]));
          //set fields
          foreach (string fld in Request.Form.AllKeys)
          {
            // The text after the prefix is used as the field name; any field that cannot be set is
            // skipped without stopping the loop.
            if (fld.StartsWith("urn:schemas-microsoft-com:office:office#"))
            {
              string nm = fld.Replace("urn:schemas-microsoft-com:office:office#", "");
              try
              {
                f.Item[nm] = Request.Form[fld];
              }
              catch
              {
              }
            }
          }
          // The field values are saved with one Update after the loop.
          f.Item.Update();
        }
        catch (Exception ex)
        {
          _IsError = "1";
          // _IsSubmited stays "1" even on error, so both flags need checking to tell success from
          // failure.
          _IsErrorText = Server.HtmlEncode(ex.Message);
        }
      }
    }

    #region Web Form Designer generated code
    /// <summary>
    /// Attaches Page_Load before the base class raises Load.
    /// </summary>
    override protected void OnInit(EventArgs e)
    {
      //
      // CODEGEN: This call is required by the ASP.NET Web Form Designer.
      //
      InitializeComponent();
      base.OnInit(e);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.Load += new System.EventHandler(this.Page_Load);
    }
    #endregion
    
  }
}
