<%@ Control Language="C#" Inherits="BakalarkaWebControl.XMLRPCDocumentsControl" %>
<asp:Label ID="LbObsah" runat="server" />
