/*
 * Marks a page class or field for localization and, in Action mode, writes a localized string into
 * a named property of the target object. When the session holds branding strings, the branding
 * value is used. Otherwise the string comes from a resource lookup cached in the page cache by
 * assembly, culture and name, with the ResourceManager cached in application state. If the
 * embedded resources are missing, a file-based Strings.<culture> set under the application's
 * Resources folder is tried, and an empty result becomes a visible MISSING RESOURCE message.
 */
using System;
using System.Text;
using System.Threading;
using System.Reflection;
using System.Globalization;
using System.Resources;
using System.Web;
using System.Web.UI;

namespace Priveren.Web.Resources
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Class, AllowMultiple=false)]
	public class LocalizeAttribute : Attribute
	{
		/// <summary>
		/// In Fields mode, ResourcePage walks the target's fields and recurses into them. In Action
		/// mode, a single property of the target is set.
		/// </summary>
		public enum LocalizeMode
		{
			Fields = 0,
			Action = 1
		};

		string _action;
		string _resourceName;
		string _resourceBaseName;
		LocalizeMode _mode; 

		/// <summary>
		/// With these defaults, a bare Localize attribute on a field sets that object's Text
		/// property.
		/// </summary>
		public LocalizeAttribute()
		{
			this._action = "Text";
			this._mode = LocalizeMode.Action;
		}

		public string Action
		{
			get {return this._action;}
			set {this._action = value;}
		}

		public string ResourceName
		{
			get {return this._resourceName;}
			set {this._resourceName = value;}
		}

		public string ResourceBaseName
		{
			get {return this._resourceBaseName;}
			set {this._resourceBaseName = value;}
		}

		public LocalizeMode Mode
		{
			get {return this._mode;}
			set {this._mode = value;}
		}

		public virtual void LocalizeObject(object target, Page page)
		{
			// Resources are looked up in the assembly that holds this attribute code, not in the
			// page's assembly.
			Assembly targetAssembly = System.Reflection.Assembly.GetExecutingAssembly();
			CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
			string resourceValue = string.Empty;
			bool brandingAssigned = false;

			// Branding is used only when the session has BrandingStrings and a non-null branding
			// value comes back. An empty branding string still counts as assigned and skips the
			// resource lookup.
			if(HttpContext.Current.Session["BrandingStrings"] != null)
			{
				string brandingValue = Priveren.Web.Common.BrandSettings.GetBrandingString(this.ResourceName);
				if (brandingValue != null)
				{
					resourceValue = brandingValue;
					brandingAssigned = true;
				}
			}

			if(!brandingAssigned)
				resourceValue = (string)LoadResource(this.ResourceName, culture, page, targetAssembly);

			// Sets the property named by Action. For example, Action "Text" on a Label gives
			// label.Text = resourceValue. A name with no matching settable property throws a
			// MissingMemberException.
			target.GetType().InvokeMember(this.Action, 
				BindingFlags.SetProperty, 
				null, 
				target, 
				new object[]{resourceValue});
		}


		#region Protected Methods

		protected object LoadResource(string resourceName, CultureInfo culture, Page page, Assembly assembly)
		{
			// For example, name SaveButton under culture fr-FR gives "resource.<assembly full
			// name>.fr-FR.SaveButton".
			string resourceKey = String.Format("resource.{0}.{1}.{2}", assembly.FullName, culture.Name, resourceName);
			
			object value = page.Cache[resourceKey];
			if (value != null)
				return value;

			ResourceManager localManager = GetResourceManager(this.ResourceBaseName, page, assembly);

			// alloc a new value
			string newValue = string.Empty;

			try
			{	// first try to get the 'official' runtime resource
				// GetString returns null for an unknown key. It throws only when no resource set
				// can be found, which sends control to the file-based fallback.
				newValue = localManager.GetString(resourceName, culture);
			}
			catch(MissingManifestResourceException)
			{
				// now try to resolve file based resources.
				try
				{
					// get the full path to the Resources directory
					string resourcesDir = HttpContext.Current.Request.PhysicalApplicationPath.ToString() + "Resources";

					// format the full filename
					string resourceBaseName = String.Format("Strings.{0}", culture.Name);

					// now create resource manager for file based resource
					ResourceManager newResManager = ResourceManager.CreateFileBasedResourceManager(resourceBaseName, resourcesDir, null);

					// and load the resource from the file-based resource
					newValue = newResManager.GetString(resourceName, culture);
				}
				catch(Exception ex)
				{
					System.Diagnostics.Debug.WriteLine("Resource Error: " + ex.Message);

				}
			}
			
			if (newValue == null || newValue.Length == 0 || newValue == string.Empty)
				newValue = string.Format("MISSING RESOURCE {0} FOR CULTURE: {1}", resourceName, culture.Name);

			// The placeholder message is cached too, so a missing resource is not looked up again
			// while the cache entry lives.
			page.Cache[resourceKey] = newValue;

			return newValue;
		}

		protected ResourceManager GetResourceManager(String baseName, Page page, Assembly assembly)
		{
			// One manager per assembly and base name is kept in Application state and shared by
			// every request.
			string resKey = string.Format("{0}.{1}", assembly.FullName, baseName);
			if (page.Application[resKey] == null)
				page.Application[resKey] = new ResourceManager(baseName, assembly);

			return (ResourceManager) page.Application[resKey];
		}

		#endregion Protected Methods

	}
}
