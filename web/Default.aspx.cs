/*
 * Example page whose fields are marked with [Localize] and whose Page_Load builds two HTML lists
 * in literals. One list shows the supported languages and the other shows special folder names in
 * the request culture.
 */
using System;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;
using Priveren.Web.Resources;

namespace Priveren.Web.Example
{
	/// <summary>
	/// Example page: GlobalizationMod fills in its [Localize] labels for the request's culture.
	/// </summary>
	[Localize(Mode=LocalizeAttribute.LocalizeMode.Fields, ResourceBaseName="Priveren.Web.Resources.Strings")]
	public class DefaultPage : Page
	{
		/// <summary>Keyed by its field name.</summary>
		[Localize]
		protected Label InboxFolderName;

		[Localize(ResourceName="SentFolderName")]
		protected Label lblSent;

		protected Literal litLanguages;
		protected Literal litFolders;

		protected void Page_Load(object sender, EventArgs e)
		{
			// Each key is a display name mapped to a culture string; the tests expect "English" to
			// map to "en-US".
			NameValueCollection languages = new ResourcePage().GetSupportedLanguages();
			foreach (string name in languages)
				this.litLanguages.Text += "<li>" + name + ": " + languages[name] + "</li>";

			// The mixed case and subpaths show that only the first segment of each path is matched
			// and translated.
			foreach (string path in new string[] {"Inbox", "sent/2026", "DRAFTS/old", "Deleted", "Archive/2025"})
				this.litFolders.Text += "<li>" + ResourceText.GetSpecialFolderName(path) + "</li>";
		}
	}
}
