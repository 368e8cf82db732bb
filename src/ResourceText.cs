using System;
using System.Globalization;
using System.Resources;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web;

namespace Priveren.Web.Resources
{
	/// <summary>
	/// A Mapped or flat file based resource lookup feature
	/// </summary>

	public class ResourceText 
	{
		/// <summary>
		/// Shared by all requests and created lazily. Concurrent first calls may both initialize
		/// it.
		/// </summary>
		static ResourceManager _resourceManager;

		#region Constructors
		private ResourceText()
		{
			//Cannot Create
		}
		#endregion

		#region Public Methods
		
		public static void InitializeResources()
		{
			Assembly targetAssembly = System.Reflection.Assembly.GetExecutingAssembly();

			ResourceManager manager = new ResourceManager("Priveren.Web.Resources.Strings", targetAssembly);
			// Case-insensitive keys, so "inboxfoldername" matches "InboxFolderName". Set before the
			// manager is shared, so no other request sees it case-sensitive.
			manager.IgnoreCase = true;
			_resourceManager = manager;
		}

		public static string GetString(string key, params object[] args)
		{
			// get the current cultureInfo

			CultureInfo culture = Thread.CurrentThread.CurrentUICulture;

			//If the branding strings are possbile in session skip resources and try branding
			//This is used by the Branding
			string branding = string.Empty;
			if(HttpContext.Current.Session["BrandingStrings"] != null)
			{
				branding = Priveren.Web.Common.BrandSettings.GetBrandingString(key);
				// A branding hit is returned without args formatting.
				if (branding != null)
					return branding;
			}

			string value = string.Empty;

			// the global manager was not initialized then do it
			if(_resourceManager == null)
				InitializeResources();

			try
			{
				// try to get the string from the resource
				value = _resourceManager.GetString(key, culture);
				
				// args is an empty array, not null, when no extra arguments are passed, so Format
				// runs for every value found. A value with braces but no arguments can throw
				// FormatException, and that exception is not caught here.
				if (args != null && value != null)  //format string with insert args
				 value = string.Format(value, args);

			}
			catch(MissingManifestResourceException)
			{
				try
				{
					// get the full path to the Resources directory
					string resourcesDir = HttpContext.Current.Request.PhysicalApplicationPath.ToString() + "Resources";

					// format the full filename
					string resourceBaseName = String.Format("Strings.{0}", culture.Name);

					// now create resource manager for file based resource
					ResourceManager newResManager = ResourceManager.CreateFileBasedResourceManager(resourceBaseName, resourcesDir, null);

					// and load the resource from the file-based resource
					value = newResManager.GetString(key, culture);

					if (args != null)  //format string with insert args
						value = string.Format(value, args);
				}
				catch(Exception ex)
				{
					System.Diagnostics.Debug.WriteLine("Resource Error: " + ex.Message);

				}
			}

			// Null and empty results both become a visible placeholder naming the key and culture.
			if (value == null || value.Length == 0 || value == string.Empty)
				value = String.Format("MISSING RESOURCE {0} FOR CULTURE: {1}", key, culture.Name);

			return value;
		}

		/// <summary>
		/// Same lookup as GetString, but with an explicit culture name instead of the thread's UI
		/// culture. An invalid name returns an error message rather than throwing.
		/// </summary>
		public static string GetStringUsingCharSet(string key, string sCultInfo, params object[] args)
		{
			string value = string.Empty;

			CultureInfo culture = null;

			try
			{
				culture = new CultureInfo(sCultInfo);
			}
			catch
			{
				value = String.Format("{0} is not a valid culture info string.", sCultInfo);
				return value;
			}
						
			//If the branding strings are possbile in session skip resources and try branding
			//This is used by the Branding
			if(HttpContext.Current.Session["BrandingStrings"] != null)
			{
				// Branding lookup ignores the requested culture.
				value = Priveren.Web.Common.BrandSettings.GetBrandingString(key);
				if (value != null)
					return value;
			}

			value = string.Empty;

			// the global manager was not initialized then do it
			if(_resourceManager == null)
				InitializeResources();

			try
			{
				// try to get the string from the resource
				value = _resourceManager.GetString(key, culture);
				
				if (args != null && value != null)  //format string with insert args
					value = string.Format(value, args);

			}
			catch(MissingManifestResourceException)
			{
				
				try
				{
					// get the full path to the Resources directory
					string resourcesDir = HttpContext.Current.Request.PhysicalApplicationPath.ToString() + "Resources";

					// format the full filename
					string resourceBaseName = String.Format("Strings.{0}", culture.Name);

					// now create resource manager for file based resource
					ResourceManager newResManager = ResourceManager.CreateFileBasedResourceManager(resourceBaseName, resourcesDir, null);

					// and load the resource from the file-based resource
					value = newResManager.GetString(key, culture);

					if (args != null)  //format string with insert args
						value = string.Format(value, args);
				}
				catch(Exception ex)
				{
					System.Diagnostics.Debug.WriteLine("Resource Error: " + ex.Message);

				}
			}

			if (value == null || value.Length == 0 || value == string.Empty)
				value = String.Format("MISSING RESOURCE {0} FOR CULTURE: {1}", key, culture.Name);
			return value;
		}

		/// <summary>
		/// Translates the first path segment of a mail folder path and keeps the rest, e.g.
		/// "Inbox/Work" becomes the InboxFolderName value + "/Work". Matching is case-insensitive.
		/// </summary>
		public static string GetSpecialFolderName(string name)
		{
			// PRODUCT CHANGE - add here special folder name condition for localization
			string[] parts = name.Split(new char[] {'/'});	
			// Split always returns a zero-based array with at least one element, so lb is 0.
			int lb = parts.GetLowerBound(0);

			if (String.Compare("inbox", parts[lb], true) == 0)
			{
				// The Substring length matches the segment name, so "inbox" takes 5 characters and
				// "/..." is kept.
				return GetString("InboxFolderName") + name.Substring(5);
			}
			else if (String.Compare("sent", parts[lb], true) == 0)
			{
				return GetString("SentFolderName") + name.Substring(4);
			}
			else if (String.Compare("drafts", parts[lb], true) == 0)
			{
				return GetString("DraftFolderName") + name.Substring(6);
			}
			else if (String.Compare("deleted", parts[lb], true) == 0)
			{
				return GetString("DeletedFolderName") + name.Substring(7);
			}
			else
			{
				return name;
			}
		}
		#endregion Public Methods
	}
}
