// Stands in for the game, check and login servers: starts StandInServer on 127.0.0.1 (port from the command line or GAME_SERVER_PORT), with the chat and room stand-ins beside it, and the CDN's CdnServer when GAME_CDN_DIR names a folder.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string portText = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
			int port;
			if (string.IsNullOrEmpty(portText) || !int.TryParse(portText, out port) || port < 0 || port > 65535)
			{
				Console.Error.WriteLine("usage: dotnet run --project stubs/GameServer -- <port>  (or set GAME_SERVER_PORT)");
				return 2;
			}

			StandInServer server;
			try
			{
				server = new StandInServer(port);
			}
			catch (InvalidOperationException e)
			{
				Console.Error.WriteLine(e.Message);
				return 1;
			}
			string cdnFolder = Environment.GetEnvironmentVariable("GAME_CDN_DIR");
			CdnServer cdn = null;
			if (!string.IsNullOrEmpty(cdnFolder))
			{
				int cdnPort;
				int.TryParse(Environment.GetEnvironmentVariable("GAME_CDN_PORT"), out cdnPort);
				cdn = new CdnServer(cdnFolder, cdnPort) { Log = Console.Out };
				cdn.Start();
				server.Addresses.Cdn = cdn.Address;
				Console.WriteLine("CDN stand-in on " + cdn.Address + " serving " + cdnFolder);
			}
			server.Log = Console.Out;
			server.Start();
			Console.WriteLine("game server stand-in on 127.0.0.1:" + server.Port + " (Ctrl+C stops it)");
			server.StartBeside();
			Console.WriteLine("chat stand-in on " + server.Addresses.Chat + ", boss raid room on " + server.Addresses.RaidRoom + ", arena room on " + server.Addresses.ArenaRoom);

			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += delegate (object sender, ConsoleCancelEventArgs e)
			{
				e.Cancel = true;
				stop.Set();
			};
			stop.WaitOne();
			server.Stop();
			if (cdn != null)
				cdn.Stop();
			return 0;
		}
	}
}
