/*
 * Writes JavaScript text as the response body instead of HTML. The text starts with two variables
 * holding localized strings for the LCID given in the query string. The script waits until the
 * document is ready, then finds the upload toolbar items and builds a Scan.aspx address from the
 * first one's link. It clones that toolbar cell and its separator and inserts a scan button after
 * it, only once per page.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using LorleVo.Utilities.Resources;
using System.Reflection;

namespace LorleVo.SharePoint.DocumentScan
{
  public class Scan_JS : System.Web.UI.Page
  {
    #region Web Form Designer generated code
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
    /// <summary>
    /// Response.Write sends the script to the client, which runs it when it loads the text as a
    /// script.
    /// </summary>
    private void Page_Load(object sender, System.EventArgs e)
    {
      // Convert.ToInt32 returns 0 when LCID is absent from the query.
      int lcid = Convert.ToInt32(Request.QueryString["LCID"]);
      ResourceReader r = new ResourceReader("LorleVo.SharePoint.DocumentScan.strings", Assembly.GetExecutingAssembly(), lcid);

      // The script's button label and title come from these two resource strings.
      Response.Write(" var g_ScanDocumentMenuItem = \"" + r.GetString("Toolbar_Button_Scan") + "\";");
      Response.Write(" var g_ScanButtonTitle = \"" + r.GetString("Button_Scan") + "\";");

      // The script polls every 100 ms until readyState is complete or interactive, and stops if
      // diidIOScanItem already exists. A link such as
      // ".../Shared%20Documents/Forms/Upload.aspx?x=1" loses its query and form path, giving list
      // name "Shared%20Documents", which unescapes to "Shared Documents" in ScanListName.
      // LorleVo_FindToolBarCell climbs to the first enclosing table and returns its parent cell.
      // That cell's next sibling is cloned as the separator, and the script returns after the
      // first insert.
      Response.Write(@"
LorleVo_ScanOnLoad();
function LorleVo_ScanOnLoad()
{
	if((document.readyState.toLowerCase() != ""complete"") && (document.readyState.toLowerCase() != ""interactive"")) 
	{ 
		window.setTimeout(""LorleVo_ScanOnLoad()"", 100); 
		return; 
	} 

	if( document.all[""diidIOScanItem""] != null)
		return;
	var uplItemButtons = document.all[""diidIOUploadItem""];
	if(uplItemButtons != null)
	{
		try
		{
			var parentEll = null;
			for(var i = 0; i < uplItemButtons.length; i++)
			{
				if(parentEll != null)
				{
					if(parentEll.contains(uplItemButtons[i]) == true)
						continue;
				}
				var hRef = uplItemButtons[i].href;
				var ind = hRef.lastIndexOf(""?"");
				if(ind > 0)
				{
					hRef = hRef.substr(0, hRef.lastIndexOf(""?""));
				}
				hRef = hRef.replace(/\/forms\/upload.aspx/gi, """");
				var listName = hRef.substr(hRef.lastIndexOf(""/"") + 1);
				hRef = hRef.substr(0, hRef.lastIndexOf(""/""));
				hRef = hRef + ""/_layouts/LorleVo.Scan/Scan.aspx"";
				hRef = hRef + ""?ScanListName="" + unescape(listName);
				var srcUrl = GetSource();
				if (srcUrl != null && srcUrl != """")
					hRef = hRef + ""&Source="" + srcUrl;
				var parentEll = LorleVo_FindToolBarCell(uplItemButtons[i]);
				if(parentEll != null)
				{
					var sep = parentEll.nextSibling.cloneNode(true);
					var newEll = parentEll.cloneNode(false);
//LorleVo_FormatButtonHtml(g_ScanDocumentMenuItem, hRef, listName);
					newEll.innerHTML = LorleVo_FormatButtonHtml(g_ScanDocumentMenuItem, hRef, listName);
					parentEll.insertAdjacentElement(""afterEnd"", newEll);
					newEll.insertAdjacentElement(""beforeBegin"", sep);
					return;
				}
			}
		}
		catch(e)
		{
		}
	}
}

function LorleVo_FormatButtonHtml(sTitle, hRef, listName)
{
	var text = ""<table cellpadding='1' cellspacing='0' border='0' ID='Table1'><tr><td class='ms-toolbar' nowrap><a tabindex='2' ID='diidIOScanItem' class='ms-toolbar' ACCESSKEY='S' href='"" + hRef + ""' "";
	text += ""target='_self' title='""+ sTitle + ""'><img src='/_layouts/LorleVo.Scan/scan.gif' ID='tbbutton1S' alt='"" + sTitle + ""' border='0' width='16' "";
	text += ""height='16'></a></td> "";
	text += ""<td nowrap> "";
	text += ""<a tabindex='2' class='ms-toolbar' ACCESSKEY='S' ID='S1' href='"" + hRef + ""' "";
	text += ""target='_self'>"" + sTitle + ""</a></td> "";
	text += ""</tr> "";
	text += ""</table> "";
	return text;
}

function LorleVo_FindToolBarCell(ell)
{
	try
	{
		while(ell.tagName.toLowerCase() != ""table"")
		{
			ell = ell.parentElement;
		}
		return ell.parentElement;
	}
	catch(e)
	{
	}
	return null;
}

");
    }
  }
}
