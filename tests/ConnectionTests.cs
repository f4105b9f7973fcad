/*
 * Sends a talent message over a real loopback socket and checks that the client applies it. A
 * listener on port 0 takes a free port, the ConnectionServer subclass connects to it, the accepted
 * socket writes an ScTalentInfo, and engine frames run until TalentManager.Points reads 7.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading;
using com.syvanex.gclient;
using com.syvanex.user;
using UnityEngine;
using Xunit;

// The engine stand-in's frame loop is one for the process: tests that run frames go one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ConnectionTests
{
	class Server : ConnectionServer
	{
		protected override void DoLogin() { }
		protected override void DoRejoin() { }
	}

	[Fact]
	public void DeliversServerMessageToItsHandler()
	{
		CodecManager.Init();
		new GameObject("ThreadSyncher").AddComponent<ThreadSyncher>();
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		var server = new Server();
		server.SetHost("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
		server.CreateConnection();
		using (TcpClient client = listener.AcceptTcpClient())
		{
			new ScTalentInfo { points = 7, reloadacc = 3 }.Write(client.GetStream());
			// At most 300 rounds of one frame and a 10 ms sleep (3 s of sleeping) before the
			// asserts report the result; the loop ends early once Points reads 7.
			for (int i = 0; i < 300 && TalentManager.Points != 7; i++)
			{
				EngineHost.Frame(0.02f);
				Thread.Sleep(10);
			}
		}
		listener.Stop();
		Assert.Equal(7, TalentManager.Points);
		Assert.Equal(3, TalentManager.ReloadAcc);
	}
}
