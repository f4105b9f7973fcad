// Stand-in for the game's resource site (HTTP on 127.0.0.1): the server list, the force-update
// file and the updater's version info, all read from the server's state; the updater's version list
// and update zips from the folder that the setting UPDATE_DIR names, when there is one.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer
{
	public class ResourceSite
	{
		readonly HttpListener listener = new HttpListener();
		readonly State state;

		public ResourceSite(State state, int port)
		{
			this.state = state;
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		public void Start()
		{
			listener.Start();
			new Thread(Run) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		void Run()
		{
			while (listener.IsListening) {
				HttpListenerContext context;
				try {
					context = listener.GetContext();
				} catch (Exception) {
					return;
				}
				string path = context.Request.Url.AbsolutePath;
				string body;
				byte[] bytes = Update(path);
				if (bytes != null) {
					// an update's file, sent as it is
					body = string.Empty;
				} else if (path.EndsWith("/clientcrash") || path.EndsWith("/clientexception")) {
					// the client's crash and exception reports: shown on the console
					using (var reader = new StreamReader(context.Request.InputStream))
						Console.WriteLine("report " + path + ": " + Uri.UnescapeDataString(reader.ReadToEnd().Replace('+', ' ')));
					body = "";
				} else {
					body = Answer(path);
				}
				var response = context.Response;
				if (body == null) {
					response.StatusCode = 404;
					body = "";
				}
				if (bytes == null)
					bytes = Encoding.UTF8.GetBytes(body);
				response.ContentLength64 = bytes.Length;
				response.OutputStream.Write(bytes, 0, bytes.Length);
				response.Close();
			}
		}

		// /<prefix>/versionInfo and /<prefix>/<md5>.zip from the updates folder, as they are there
		byte[] Update(string path)
		{
			string dir = state.updates;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (string.IsNullOrEmpty(dir) || name != "versionInfo" && !name.EndsWith(".zip"))
				return null;
			string file = Path.Combine(dir, name);
			return File.Exists(file) ? File.ReadAllBytes(file) : null;
		}

		// path without the site's prefix: /<any prefix>/serverlist, /<prefix>/forceup/<platform>, /<prefix>/versionInfo
		string Answer(string path)
		{
			lock (state) {
				if (path.EndsWith("/serverlist")) {
					var sb = new StringBuilder();
					foreach (var line in state.servers) {
						// port+address+name+id+status+group
						sb.Append(state.gamePort).Append('+').Append("127.0.0.1").Append('+').Append(line.name).Append('+')
							.Append(line.id).Append('+').Append(line.status).Append('+').Append(line.group).Append('\n');
					}
					return sb.ToString();
				}
				if (path.Contains("/forceup/")) {
					// version;download site;patch site: the client's own version, so nothing is downloaded
					return state.clientVersion + ";" + state.site + "/download;" + state.site + "/patch";
				}
				if (path.EndsWith("/versionInfo")) {
					// md5:version lines; the last one is the current resource version
					return "base:" + state.resourceVersion + "\n";
				}
				if (path.EndsWith("/getIpInfo.php")) {
					return "{\"code\":0,\"data\":{\"region_id\":\"" + state.region + "\"}}";
				}
			}
			return null;
		}
	}
}
