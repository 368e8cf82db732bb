<%@ Page Language="C#" Src="Tests.aspx.cs" Inherits="Priveren.Web.Tests.TestsPage" %>
<%@ Import Namespace="Priveren.Web.Resources" %>
<html>
<body>
	<p><asp:Label id="InboxFolderName" runat="server" /></p>
	<p><asp:Label id="lblSent" runat="server" /></p>
	<p><asp:Label id="FileGreeting" runat="server" /></p>
	<p><asp:Label id="AbsentKey" runat="server" /></p>
	<p>Nested: <%= this.folders.DraftFolderName.Text %></p>
	<p>GetString: <%= ResourceText.GetString("deletedFOLDERname") %></p>
	<p>Branded GetString: <%= ResourceText.GetString("SentFolderName") %></p>
	<p>CharSet: <%= ResourceText.GetStringUsingCharSet("InboxFolderName", "fr-FR") %></p>
	<p>Branded CharSet: <%= ResourceText.GetStringUsingCharSet("SentFolderName", "fr-FR") %></p>
	<p>Absent GetString: <%= ResourceText.GetString("NoSuchKey") %></p>
	<p>Absent CharSet: <%= ResourceText.GetStringUsingCharSet("NoSuchKey", "fr-FR") %></p>
	<p>Bad culture: <%= ResourceText.GetStringUsingCharSet("InboxFolderName", "no-such-culture") %></p>
</body>
</html>
