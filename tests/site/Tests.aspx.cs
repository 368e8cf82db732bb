using System;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;
using Priveren.Web.Resources;

namespace Priveren.Web.Tests
{
	/// <summary>
	/// The tests' page: branding put into the session before Init when ?brand is given, an object
	/// walked in turn, and fields whose base name is not embedded.
	/// </summary>
	[Localize(Mode=LocalizeAttribute.LocalizeMode.Fields, ResourceBaseName="Priveren.Web.Resources.Strings")]
	public class TestsPage : Page
	{
		public class Folders
		{
			[Localize]
			public Label DraftFolderName = new Label();
		}

		[Localize]
		protected Label InboxFolderName;

		[Localize(ResourceName="SentFolderName")]
		protected Label lblSent;

		[Localize(Mode=LocalizeAttribute.LocalizeMode.Fields)]
		protected Folders folders = new Folders();

		[Localize(ResourceBaseName="Tests.NotEmbedded")]
		protected Label FileGreeting;

		[Localize(ResourceBaseName="Tests.NotEmbedded")]
		protected Label AbsentKey;

		protected override void OnPreInit(EventArgs e)
		{
			if (this.Request.QueryString["brand"] != null)
			{
				NameValueCollection brandingStrings = new NameValueCollection();
				brandingStrings["SentFolderName"] = "Branded Sent";
				this.Session["BrandingStrings"] = brandingStrings;
			}
			base.OnPreInit(e);
		}
	}
}
