// Stand-in for SharePoint's OWS.JS (TEMPLATE\LAYOUTS\1033): only what the scan scripts call.
var L_Menu_LCID = "1033";

// The current page's address, escaped, for a Source parameter.
function GetSource()
{
	return escape(window.location.href);
}
