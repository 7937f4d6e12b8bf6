<%@ Control Language="C#" Inherits="BakalarkaWebControl.FileListControl" %>
<asp:DropDownList ID="DDLFolders" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList1_SelectedIndexChanged" />
<asp:Label ID="LbObsah" runat="server" />
