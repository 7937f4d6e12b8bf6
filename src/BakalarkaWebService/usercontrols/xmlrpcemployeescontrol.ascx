<%@ Control Language="C#" Inherits="BakalarkaWebControl.XMLRPCEmployeesControl" %>
<asp:Label ID="LbObsah" runat="server" />
