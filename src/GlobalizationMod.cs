/*
 * Hooks each request so that, when the handler is an ASP.NET page, the page's Init event runs
 * attribute-driven localization. Init registers the request hook, and that hook stores the page
 * and attaches the Init handler.
 */
using System;
using System.Web;
using System.Web.UI;

namespace Priveren.Web.Resources
{
	public class GlobalizationMod : IHttpModule
	{
		private HttpApplication _app;
		private Page _page;

		public GlobalizationMod()
		{
		}

		public void Init(HttpApplication app)
		{
			this._app = app;
			this._app.PreRequestHandlerExecute += new EventHandler(this.OnPreRequest);
		}

		public void Dispose()
		{
			this._app.PreRequestHandlerExecute -= new EventHandler(this.OnPreRequest);
			this._page.PreRender -= new EventHandler(this.OnPreRender);
		}

		public void OnPreRequest(Object sender, EventArgs eventArgs)
		{
			HttpContext ctx = ((HttpApplication) sender).Context;
			IHttpHandler handler = ctx.Handler;

			// Check if the page being processed is an aspx page
			if (handler is Page)
			{
				this._page = (Page) handler;
				this._page.Init += new EventHandler(this.OnInit);
			}
		}

		public void OnInit(Object sender, EventArgs eventArgs)
		{
			// A new ResourcePage is created for each call because ResourcePage keeps the target
			// page and root attribute in instance fields, so pages never share that state.
			ResourcePage resource = new ResourcePage();
			resource.LocalizePage(sender, eventArgs);
		}

		public void OnPreRender(Object sender, EventArgs eventArgs)
		{
			ResourcePage resource = new ResourcePage();
			resource.LocalizePage(sender, eventArgs);
		}
	}
}
