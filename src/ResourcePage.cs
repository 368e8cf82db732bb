/*
 * Localizes a page by reflection. LocalizePage reads the LocalizeAttribute on the page class.
 * LocalizeObject then walks instance fields in Fields mode, recursing into each non-null field
 * that carries its own attribute, until an Action-mode attribute sets a value on its object. The
 * first Page target stores the page and root attribute on the instance, so nested attributes can
 * borrow the root's ResourceBaseName and hand the page on for caching. Separately,
 * GetSupportedLanguages reads name and key pairs from Languages.xml.
 */
using System;
using System.Threading;
using System.Web;
using System.Web.UI;
using System.Reflection;
using System.IO;
using System.Xml;
using System.Globalization;
using System.Collections.Specialized;


namespace Priveren.Web.Resources
{
	public class ResourcePage
	{
		Page _targetPage = null;
		LocalizeAttribute _rootAttribute = null;

		public ResourcePage()
		{
		}

		public NameValueCollection GetSupportedLanguages()
		{
			string sLanguagesXMLPath = "Languages.xml";

			string sLanguagesFilePath = HttpContext.Current.Server.MapPath(sLanguagesXMLPath);

			NameValueCollection mylangList = new NameValueCollection();

			if (File.Exists(sLanguagesFilePath))
			{
				// load the big xml string that contains file list
				XmlDocument xdocLanguages = new XmlDocument();
				// A null resolver keeps the loader from fetching external DTDs or entities.
				xdocLanguages.XmlResolver = null;
				xdocLanguages.Load(sLanguagesFilePath);

				// get all the children into a nodelist
				XmlNodeList languageNodeList;
				languageNodeList = xdocLanguages.SelectSingleNode("languages").ChildNodes;

				foreach (XmlNode aLanguageNode in languageNodeList)
				{
					// make sure it's not a coment line
					if(aLanguageNode.NodeType != XmlNodeType.Comment)
					{
						// Each non-comment child needs both attributes. Adding a repeated name
						// joins its keys with commas under that name.
						mylangList.Add(aLanguageNode.Attributes["name"].Value,	 aLanguageNode.Attributes["key"].Value);
					}
				}
			}

			return mylangList;
		}

		public void LocalizePage(Object sender, EventArgs eventArgs)
		{
			Page aPage = (Page)sender;
			
			// check for the attributes we are interested in - okay for these to be inherited, but not multiple
			object[] attrs = aPage.GetType().GetCustomAttributes(typeof(LocalizeAttribute), true);
			if (attrs != null && attrs.Length > 0) 
			{
				LocalizeObject(null, sender, (LocalizeAttribute) attrs[0]);
			}
		}

		protected void LocalizeObject(FieldInfo fieldInfo, Object target, LocalizeAttribute attr)
		{ 
			if (attr.Mode == LocalizeAttribute.LocalizeMode.Fields)
			{
				FieldInfo[] fields = null;
				Type type = null;
				if (target is Page)
				{
					_targetPage = (Page) target;
					_rootAttribute = attr;
					// The runtime page is a generated subclass of the class that declares the
					// annotated fields, and GetFields does not return private fields of base
					// classes, so the search starts at the base type.
					type = target.GetType().BaseType;
				}
				else
				{
					type = target.GetType();
				}
				
				fields = type.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);

				foreach (FieldInfo nestingFieldInfo in fields)
				{
					Object nestingTarget = nestingFieldInfo.GetValue(target);
					if (nestingTarget != null) 
					{
						// check for the attributes we are interested in
						Object[] attrs = nestingFieldInfo.GetCustomAttributes(typeof(LocalizeAttribute), false);
						if (attrs != null && attrs.Length > 0) 
						{
							LocalizeObject(nestingFieldInfo, nestingTarget, (LocalizeAttribute) attrs[0]);
						}
					}
				}
			}
			else
			{
				// For example, a field lblTitle with a bare attribute gets ResourceName "lblTitle"
				// and the page attribute's ResourceBaseName.
				if (attr.ResourceBaseName == null) 
					attr.ResourceBaseName = this._rootAttribute.ResourceBaseName;

				if (attr.ResourceName == null) 
					attr.ResourceName = fieldInfo.Name;

				attr.LocalizeObject(target, this._targetPage);
			}
		}

	}
}
