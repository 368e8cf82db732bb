/*
 * Builds a throwaway copy of the site in a temporary directory and runs the repository's start
 * script with bash to serve it on loopback. It then polls "/" until it answers 200 OK, so tests
 * begin only once the site is up. Get sends one request and returns the body whatever the status.
 * Dispose stops the script's process tree and deletes the temporary directory.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Resources;
using System.Threading;

namespace Priveren.Web.Resources.Tests
{
	/// <summary>
	/// Starts a temp copy of web/ plus tests/site/ through the start script on free loopback
	/// ports, with Resources/Strings.fr-FR.resources for the file fallback, and stops it at the end.
	/// It sends no cookies, so no request sees another's session.
	/// </summary>
	public class Site : IDisposable
	{
		readonly string _root = Directory.CreateTempSubdirectory("priveren").FullName;
		readonly HttpClient _client = new HttpClient(new HttpClientHandler() { UseCookies = false });
		readonly Process _start;
		readonly int _port = FreePort();

		public Site()
		{
			string repo = AppContext.BaseDirectory;
			// If no ancestor holds a start file, repo becomes null above the root and Path.Combine
			// throws.
			while (!File.Exists(Path.Combine(repo, "start")))
				repo = Path.GetDirectoryName(repo);

			string site = Path.Combine(this._root, "site");
			Copy(Path.Combine(repo, "web"), site);
			// File.Copy overwrites, so a file in tests/site replaces the file with the same
			// relative path from web/.
			Copy(Path.Combine(repo, "tests", "site"), site);
			Directory.CreateDirectory(Path.Combine(site, "Resources"));
			// The using block makes the writer generate and close the file before the site starts.
			using (ResourceWriter writer = new ResourceWriter(Path.Combine(site, "Resources", "Strings.fr-FR.resources")))
			{
				writer.AddResource("FileGreeting", "Bonjour du fichier");
			}

			ProcessStartInfo info = new ProcessStartInfo("bash", Path.Combine(repo, "start"));
			info.Environment["SITE"] = site;
			info.Environment["PORT"] = this._port.ToString();
			info.Environment["FCGI_PORT"] = FreePort().ToString();
			// Anything the processes put in the temporary directory lands under _root, which
			// Dispose deletes.
			info.Environment["TMPDIR"] = this._root;
			this._start = Process.Start(info);

			// Retries every 500 ms for up to three minutes and fails early if the script exits.
			for (DateTime end = DateTime.Now.AddMinutes(3); ; Thread.Sleep(500))
			{
				if (this._start.HasExited || DateTime.Now > end)
					throw new Exception("The site did not start.");
				try
				{
					// .Result wraps connection errors in AggregateException, so a refused
					// connection during startup just retries, as does any status other than OK.
					if (this._client.GetAsync(this.Url("/")).Result.StatusCode == HttpStatusCode.OK)
						break;
				}
				catch (AggregateException)
				{
				}
			}
		}

		public string Get(string path, string language)
		{
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, this.Url(path));
			request.Headers.Add("Accept-Language", language);
			HttpResponseMessage response = this._client.SendAsync(request).Result;
			return response.Content.ReadAsStringAsync().Result;
		}

		public void Dispose()
		{
			// Kill(true) ends the whole process tree, and waiting first lets the delete run once
			// the processes have exited.
			this._start.Kill(true);
			this._start.WaitForExit();
			Directory.Delete(this._root, true);
		}

		string Url(string path)
		{
			return "http://127.0.0.1:" + this._port + path;
		}

		static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			// Port 0 makes the OS choose a free port, which is read back and then released.
			int port = ((IPEndPoint) listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		static void Copy(string from, string to)
		{
			foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
			{
				string target = Path.Combine(to, Path.GetRelativePath(from, file));
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				File.Copy(file, target, true);
			}
		}
	}
}
