<%@ Page Language="C#" Inherits="LorleVo.SharePoint.DocumentScan.Scan" %>
<%@ Register Tagprefix="SharePoint" Namespace="Microsoft.SharePoint.WebControls" Assembly="Microsoft.SharePoint" %>
<%@ Register Tagprefix="WebPartPages" Namespace="Microsoft.SharePoint.WebPartPages" Assembly="Microsoft.SharePoint" %>
<html>
<head>
  <SharePoint:Theme id="Theme1" runat="server" />
  <title><SharePoint:ListProperty id="_ListProperty1" runat="server" />: <%= GetString("Button_Scan") %></title>
</head>
<body>
  <h2><SharePoint:ListProperty id="_Listproperty2" runat="server" /></h2>
  <div id="expiredMessage" runat="server"></div>
  <form id="ScanForm" method="post" runat="server">
    <SharePoint:FormDigest id="_wcFormDigest" runat="server" />
    <WebPartPages:ListFormWebPart id="_wcListFormWebPart" runat="server" />
    <input type="hidden" name="ImageData" id="ImageData" />
    <input type="hidden" name="FileName" id="FileName" />
    <input type="button" value="<%= GetString("Button_Scan") %>" onclick="LorleVo_Scan()" />
  </form>
  <p id="ScanError"></p>
  <script type="text/javascript">
    // Scans one page with the client control and posts it with the list form's fields.
    function LorleVo_Scan()
    {
      try
      {
        var scanner = new ActiveXObject("CalleRa.LorlevoScan");
        var files = scanner.GetScanData(false);
        if (files == "")
          return;
        var file = files.split("|")[0];
        document.getElementById("ImageData").value = scanner.GetFileData(file);
        document.getElementById("FileName").value = file.substr(file.lastIndexOf("\\") + 1);
        document.forms["ScanForm"].submit();
      }
      catch (e)
      {
        document.getElementById("ScanError").innerHTML = e.message;
      }
    }
    if ("<%= _IsSubmited %>" == "1")
    {
      if ("<%= _IsError %>" == "1")
        document.getElementById("ScanError").innerHTML = "<%= _IsErrorText %>";
      else
        window.location.href = "<%= _SendTo %>";
    }
  </script>
</body>
</html>
