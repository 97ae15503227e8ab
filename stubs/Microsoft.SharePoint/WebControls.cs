// Stand-in for SharePoint's web controls: only what the _layouts pages set and render.
using System;
using System.Web;
using System.Web.UI;

namespace Microsoft.SharePoint.WebControls
{
    public static class SPControl
    {
        /// <summary>The web over the folder that SHAREPOINT_WEB names.</summary>
        public static SPWeb GetContextWeb(HttpContext context)
        {
            // The context is ignored here, and the web always comes from SHAREPOINT_WEB, whereas
            // SharePoint gives the web of the current request.
            return new SPWeb(Environment.GetEnvironmentVariable("SHAREPOINT_WEB"));
        }
    }

    public class Theme : Control
    {
        protected override void Render(HtmlTextWriter writer)
        {
        }
    }

    public class FormDigest : Control
    {
        protected override void Render(HtmlTextWriter writer)
        {
            // The digest is just a new GUID on each render, not a digest that SharePoint issues
            // and validates.
            writer.Write("<input type=\"hidden\" name=\"__REQUESTDIGEST\" value=\"" + Guid.NewGuid() + "\" />");
        }
    }

    public class ListProperty : Control
    {
        /// <summary>The list's ID, as {GUID}.</summary>
        public string List { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            SPList list = SPControl.GetContextWeb(Context).Lists.FindById(List);
            if (list != null)
                writer.Write(HttpUtility.HtmlEncode(list.Title));
        }
    }
}

namespace Microsoft.SharePoint.WebPartPages
{
    /// <summary>Renders the new-item form of the list whose ID, as {GUID}, is ListName.</summary>
    public class ListFormWebPart : Control
    {
        public string ListName { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            SPList list = WebControls.SPControl.GetContextWeb(Context).Lists.FindById(ListName);
            if (list == null)
                return;
            writer.Write("<input type=\"hidden\" name=\"destination\" value=\"" + HttpUtility.HtmlAttributeEncode(list.RootFolder.Name) + "\" />");
            writer.Write("<label><input type=\"checkbox\" name=\"overwrite\" value=\"true\" checked=\"checked\" /> Overwrite existing files</label><br />");
            writer.Write("<label>Title <input type=\"text\" name=\"urn:schemas-microsoft-com:office:office#Title\" /></label>");
        }
    }
}
