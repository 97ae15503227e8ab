/*
 * Serves a SharePoint page that lets a user scan a document into a list and then stores the
 * uploaded result. Every request checks expiry through Constants and shows either the expired
 * message or the list form. It resolves the ScanListName query value to a list GUID in braces and
 * binds the list form web part and both list property controls to that GUID. On postback it
 * decodes the base64 ImageData field and adds it as a file to the chosen folder. It then copies
 * the prefixed form fields onto the new item and reports the outcome through the public string
 * flags.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Administration;
using Microsoft.SharePoint.WebControls;
using Microsoft.SharePoint.WebPartPages;
using LorleVo.Utilities.Resources;
using System.Reflection;

namespace LorleVo.SharePoint.DocumentScan
{
  /// <summary>
  /// Code-behind class for the scan form; Page_Load holds all the logic and runs once
  /// InitializeComponent has attached it.
  /// </summary>
  public class Scan : System.Web.UI.Page
  {
    protected Microsoft.SharePoint.WebPartPages.ListFormWebPart _wcListFormWebPart;
    protected Microsoft.SharePoint.WebControls.Theme Theme1;
    protected System.Web.UI.HtmlControls.HtmlGenericControl expiredMessage;
    protected Microsoft.SharePoint.WebControls.FormDigest _wcFormDigest;
    protected Microsoft.SharePoint.WebControls.ListProperty _ListProperty1;
    protected Microsoft.SharePoint.WebControls.ListProperty _Listproperty2;

    /// <summary>
    /// Return address taken from the Source query value; stays empty until Page_Load sets it.
    /// </summary>
    public string _SendTo = "";
    /// <summary>
    /// The flags are strings rather than booleans, holding "0" or "1"; _IsSubmited becomes "1" on
    /// every postback, even when the upload fails.
    /// </summary>
    public string _IsSubmited = "0";
    public string _IsError = "0";
    public string _IsErrorText = "";

    /// <summary>
    /// Created in Page_Load, so GetString can only be called after Page_Load has run.
    /// </summary>
    private ResourceReader res;

    private void Page_Load(object sender, System.EventArgs e)
    {
      // Makes the response expire at once, so each visit builds the form again.
      this.Page.Response.Expires = 0;

      Constants c = new Constants();
      // When expired, only the message is shown and the list form web part is hidden.
      if (c.IsProductExpired)
      {
        expiredMessage.Visible = true;
        expiredMessage.InnerHtml = c.TrialExpired;
        _wcListFormWebPart.Visible = false;
      }
      else
      {
        expiredMessage.Visible = false;
        _wcListFormWebPart.Visible = true;
      }




      string listId = Request.QueryString["ScanListName"];
      SPWeb w = SPControl.GetContextWeb(this.Context);
      // Strings come from the embedded resource set, in the language of the current web's locale.
      res = new ResourceReader("LorleVo.SharePoint.DocumentScan.strings", Assembly.GetExecutingAssembly(), w.Locale.LCID);

      string guidName = "";
      try
      {
        // Tries the query value as a list title first; the ID is written upper-case inside braces,
        // the form the list controls are given below.
        guidName = "{" + w.Lists[listId].ID.ToString().ToUpper() + "}";
      }
      catch
      {
        // When the title lookup throws, the fallback compares each list's root folder name without
        // regard to case; if nothing matches, guidName stays empty.
        w.Lists.IncludeRootFolder = true;
        foreach (SPList l in w.Lists)
        {
          if (l.RootFolder.Name.ToLower() == listId.ToLower())
          {
            guidName = "{" + l.ID.ToString().ToUpper() + "}";
            break;
          }
        }
      }

      // All three controls get the same GUID, so the form and both property displays refer to one
      // list.
      _wcListFormWebPart.ListName = guidName;
      _ListProperty1.List = guidName;
      _Listproperty2.List = guidName;
      _SendTo = Request.QueryString["Source"];

      // After a submit the form controls are hidden and the page only shows the result of the
      // upload.
      if (this.IsPostBack)
      {
        _ListProperty1.Visible = false;
        _Listproperty2.Visible = false;
        _wcListFormWebPart.Visible = false;
        _IsSubmited = "1";
        string b64Str = Request.Form["ImageData"];
        try
        {
          // A missing or malformed ImageData value throws here, and the outer catch turns it into
          // an error flag.
          byte[] data = Convert.FromBase64String(b64Str);
          SPFolder folderDestination = w.GetFolder(Request.Form["destination"]);
          // Convert.ToBoolean returns false for a null value, so the file is not overwritten when
          // the form leaves overwrite out.
          SPFile f = folderDestination.Files.Add(Request.Form["FileName"], data, Convert.ToBoolean(Request.Form["overwrite"]));
          //set fields
          foreach (string fld in Request.Form.AllKeys)
          {
            // Only keys carrying the prefix become item fields; for example
            // "urn:schemas-microsoft-com:office:office#Title" sets the Title field.
            if (fld.StartsWith("urn:schemas-microsoft-com:office:office#"))
            {
              string nm = fld.Replace("urn:schemas-microsoft-com:office:office#", "");
              try
              {
                // An error on one field is ignored, so the other fields are still copied.
                f.Item[nm] = Request.Form[fld];
              }
              catch
              {
              }
            }
          }
          // A single Update saves every field value set in the loop.
          f.Item.Update();
        }
        catch (Exception ex)
        {
          _IsError = "1";
          // The message is HTML-encoded before it is stored, because it is shown inside the page.
          _IsErrorText = Server.HtmlEncode(ex.Message);
        }
      }
    }

    public string GetString(string key)
    {
      // Returns text from the resource reader created in Page_Load.
      return res.GetString(key);
    }

    #region Web Form Designer generated code
    /// <summary>
    /// The Load handler must be attached before the page raises Load, or Page_Load never runs.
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
