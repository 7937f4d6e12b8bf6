<%@ Control Language="C#" Inherits="BakalarkaWebControl.FolderListControl" %>
<asp:Label ID="LbObsah" runat="server" />
