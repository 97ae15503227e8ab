<%@ Page Language="C#" Inherits="LorleVo.SharePoint.DocumentScan.Scan1" %>
<%@ Register Tagprefix="SharePoint" Namespace="Microsoft.SharePoint.WebControls" Assembly="Microsoft.SharePoint" %>
<html>
<body>
  <form id="ScanForm" method="post" runat="server">
    <SharePoint:FormDigest id="_wcFormDigest" runat="server" />
    <input type="hidden" name="ImageData" id="ImageData" />
    <input type="hidden" name="FileName" id="FileName" />
  </form>
  <p id="ScanError"></p>
  <script type="text/javascript">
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
