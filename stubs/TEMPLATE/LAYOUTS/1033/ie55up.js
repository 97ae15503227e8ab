// Stand-in for SharePoint's ie55up.js (TEMPLATE\LAYOUTS\1033): the scan scripts call nothing from it.
