// Shows the library's About dialog for the product's own Constants; OK closes it.
using System.Windows.Forms;
using LorleVo.SharePoint.DocumentScan;
using LorleVo.Utilities.About;

static class Program
{
    static void Main()
    {
        Application.Run(new AboutForm(new Constants()));
    }
}
