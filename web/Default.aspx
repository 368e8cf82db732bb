<%@ Page Language="C#" Src="Default.aspx.cs" Inherits="Priveren.Web.Example.DefaultPage" %>
<html>
<body>
	<p><asp:Label id="InboxFolderName" runat="server" /></p>
	<p><asp:Label id="lblSent" runat="server" /></p>
	<ul><asp:Literal id="litLanguages" runat="server" /></ul>
	<ul><asp:Literal id="litFolders" runat="server" /></ul>
</body>
</html>
