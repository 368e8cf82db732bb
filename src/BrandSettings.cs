using System;
using System.Collections.Specialized;
using System.Web;

namespace Priveren.Web.Common
{
	/// <summary>
	/// Branding strings that the application puts into Session["BrandingStrings"], a
	/// NameValueCollection of resource name to text.
	/// </summary>
	public class BrandSettings
	{
		/// <summary>
		/// Returns the branded text for key, or null when the key is not branded, so callers fall
		/// back to the resource tables.
		/// </summary>
		public static string GetBrandingString(string key)
		{
			NameValueCollection brandingStrings = HttpContext.Current.Session["BrandingStrings"] as NameValueCollection;
			if (brandingStrings == null)
				return null;

			return brandingStrings[key];
		}
	}
}
