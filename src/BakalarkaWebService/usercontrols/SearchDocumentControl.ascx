<%@ Control Language="C#" Inherits="BakalarkaWebControl.WebParts.SearchDocumentControl" %>
<asp:TextBox ID="TBFileName" runat="server" />
<asp:Button ID="BtnSearch" runat="server" Text="Hledat" OnClick="BtnSearch_Click" />
<asp:Label ID="LbObsah" runat="server" />
