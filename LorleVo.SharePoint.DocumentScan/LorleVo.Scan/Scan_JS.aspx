<%@ Page Language="C#" Inherits="LorleVo.SharePoint.DocumentScan.Scan_JS" %>
