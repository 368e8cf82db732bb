/*
 * Checks the localization behaviour end to end by fetching pages from a running site with an
 * Accept-Language header and searching the returned HTML for expected fragments. xUnit's
 * IClassFixture gives every test in the class the same Site instance, so the site starts once and
 * each test only sends requests. The tests use the root page and /Tests.aspx, which adds ?brand=1
 * to put branding strings in the session.
 */
using Xunit;

namespace Priveren.Web.Resources.Tests
{
	/// <summary>
	/// One test a job of the localization part, each through real requests to the running site.
	/// </summary>
	public class LocalizationTests : IClassFixture<Site>
	{
		/// <summary>
		/// Shared by all tests in the class; xUnit disposes it after the last test, which stops the
		/// site.
		/// </summary>
		readonly Site _site;

		public LocalizationTests(Site site)
		{
			this._site = site;
		}

		[Fact]
		public void ModuleFillsLocalizeFieldsForTheRequestCulture()
		{
			string french = this._site.Get("/", "fr-FR");
			Assert.Contains("<span id=\"InboxFolderName\">Boîte de réception</span>", french);
			Assert.Contains("<span id=\"lblSent\">Éléments envoyés</span>", french);
			Assert.Contains("<span id=\"InboxFolderName\">Inbox</span>", this._site.Get("/", "en-US"));
			// The nested Folders object's DraftFolderName is expected to be filled too, because
			// the page marks that field with Mode=Fields.
			Assert.Contains("Nested: Brouillons", this._site.Get("/Tests.aspx", "fr-FR"));
		}

		[Fact]
		public void BaseNameNotEmbeddedFallsBackToResourcesFileThenMissingText()
		{
			string french = this._site.Get("/Tests.aspx", "fr-FR");
			Assert.Contains("<span id=\"FileGreeting\">Bonjour du fichier</span>", french);
			// Tests.NotEmbedded has no entry for AbsentKey, so the text names both the key and the
			// request culture.
			Assert.Contains("<span id=\"AbsentKey\">MISSING RESOURCE AbsentKey FOR CULTURE: fr-FR</span>", french);
			// Site writes only a fr-FR .resources file, so FileGreeting resolves for French but is
			// missing under en-US.
			Assert.Contains("<span id=\"FileGreeting\">MISSING RESOURCE FileGreeting FOR CULTURE: en-US</span>", this._site.Get("/Tests.aspx", "en-US"));
		}

		[Fact]
		public void GetStringUsesTheUICultureAndIgnoresKeyCase()
		{
			Assert.Contains("GetString: Éléments supprimés", this._site.Get("/Tests.aspx", "fr-FR"));
		}

		[Fact]
		public void GetStringUsingCharSetUsesTheGivenCulture()
		{
			string english = this._site.Get("/Tests.aspx", "en-US");
			Assert.Contains("CharSet: Boîte de réception", english);
			Assert.Contains("Bad culture: no-such-culture is not a valid culture info string.", english);
		}

		[Fact]
		public void AnAbsentKeyGivesTheMissingResourceText()
		{
			string english = this._site.Get("/Tests.aspx", "en-US");
			Assert.Contains("Absent GetString: MISSING RESOURCE NoSuchKey FOR CULTURE: en-US", english);
			// The CharSet call is expected to report fr-FR although the request is en-US, because
			// the culture comes from the call rather than from the request.
			Assert.Contains("Absent CharSet: MISSING RESOURCE NoSuchKey FOR CULTURE: fr-FR", english);
		}

		[Fact]
		public void SpecialFolderNamesAreTranslatedAndOtherPathsKept()
		{
			string french = this._site.Get("/", "fr-FR");
			// Only the first path segment is translated, case-insensitively, and the rest is kept:
			// "sent/2026" becomes "Éléments envoyés/2026" and "DRAFTS/old" becomes
			// "Brouillons/old".
			Assert.Contains("<li>Boîte de réception</li><li>Éléments envoyés/2026</li><li>Brouillons/old</li>", french);
			Assert.Contains("<li>Archive/2025</li>", french);
		}

		[Fact]
		public void SupportedLanguagesComeFromLanguagesXml()
		{
			Assert.Contains("<li>English: en-US</li><li>Français: fr-FR</li>", this._site.Get("/", "en-US"));
		}

		[Fact]
		public void BrandingWinsAndAnUnbrandedKeyFallsBackToTheTables()
		{
			string french = this._site.Get("/Tests.aspx?brand=1", "fr-FR");
			Assert.Contains("<span id=\"lblSent\">Branded Sent</span>", french);
			Assert.Contains("Branded GetString: Branded Sent", french);
			Assert.Contains("Branded CharSet: Branded Sent", french);
			Assert.Contains("<span id=\"InboxFolderName\">Boîte de réception</span>", french);
			Assert.Contains("GetString: Éléments supprimés", french);
		}
	}
}
