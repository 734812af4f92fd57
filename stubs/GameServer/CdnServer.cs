// Stands in for the CDN Title downloads its asset list, bundles and movies from: serves the files of a folder over HTTP on 127.0.0.1 (GAME_CDN_DIR, port GAME_CDN_PORT).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
	/// <summary>
	/// The framework's HttpListener on 127.0.0.1:port: each GET gets the file of the folder its path
	/// names (the query left aside: AssetList.xlsx.json?nocache=N), 404 when there is none.
	/// </summary>
	public class CdnServer
	{
		readonly HttpListener listener = new HttpListener();
		readonly string folder;

		/// <summary>
		/// Writes one line per request: the status, the method and the path with its query; null for silence.
		/// </summary>
		public TextWriter Log;

		/// <summary>
		/// Port 0 takes a free port (Port tells which).
		/// </summary>
		public CdnServer(string folder, int port)
		{
			this.folder = Path.GetFullPath(folder);
			if (port == 0)
			{
				TcpListener free = new TcpListener(IPAddress.Loopback, 0);
				free.Start();
				port = ((IPEndPoint)free.LocalEndpoint).Port;
				free.Stop();
			}
			Port = port;
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		public int Port { get; private set; }

		/// <summary>
		/// What the game server's replies name as the CDN (cdnurl): host and port, as Title puts
		/// "http://" before it and the file's path after it.
		/// </summary>
		public string Address
		{
			get { return "127.0.0.1:" + Port; }
		}

		public void Start()
		{
			listener.Start();
			Thread serve = new Thread(Serve);
			serve.IsBackground = true;
			serve.Name = "CDN";
			serve.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		void Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (HttpListenerException)
				{
					break;
				}
				catch (ObjectDisposedException)
				{
					break;
				}
				catch (InvalidOperationException)
				{
					break;
				}
				try
				{
					Answer(context);
				}
				catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
				{
					// the listener was stopped, or the client went away, while this answer was written
				}
			}
		}

		void Answer(HttpListenerContext context)
		{
			string file = Path.GetFullPath(Path.Combine(folder, Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/')));
			HttpListenerResponse response = context.Response;
			byte[] body = new byte[0];
			if (context.Request.HttpMethod != "GET")
				response.StatusCode = 405;
			else if (!file.StartsWith(folder + Path.DirectorySeparatorChar, StringComparison.Ordinal) || !File.Exists(file))
				response.StatusCode = 404;
			else
				body = File.ReadAllBytes(file);
			WriteLog(response.StatusCode + " " + context.Request.HttpMethod + " " + context.Request.RawUrl);
			try
			{
				response.ContentLength64 = body.Length;
				response.Close(body, false);
			}
			catch (HttpListenerException)
			{
			}
		}

		void WriteLog(string line)
		{
			TextWriter log = Log;
			if (log != null)
			{
				lock (log)
				{
					log.WriteLine(line);
				}
			}
		}
	}
}
