<%@ Page Language="C#" %>
<%@ Register TagPrefix="bk" Namespace="BakalarkaWebControl" Assembly="BakalarkaWebControl" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Dokumenty</title></head>
<body>
  <form runat="server">
    <bk:FolderList runat="server" />
    <bk:FileList runat="server" />
    <bk:SearchDocument runat="server" />
    <bk:XMLRPCDocuments runat="server" />
    <bk:XMLRPCEmployees runat="server" />
  </form>
</body>
</html>
