// Stand-in for the game's servers: one TCP listener on 127.0.0.1 speaking the client's own
// protocol classes (gnet.Protocol frames); each connection is a Session read on its own thread.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using gnet;

namespace GameServer
{
	public class Session
	{
		public readonly TcpClient client;
		readonly NetworkStream stream;
		public Account account;
		public Role role;
		public byte[] nonce;
		public System.DateTime loginTime;
		public int nextReward = 1;

		public Session(TcpClient client)
		{
			this.client = client;
			stream = client.GetStream();
		}

		public void Send(Protocol p)
		{
			lock (stream) {
				try {
					p.Write(stream);
				} catch (Exception) {
					client.Close();
				}
			}
		}

		public Protocol Read()
		{
			return Protocol.Read(stream);
		}
	}

	public abstract class Service
	{
		protected readonly State state;
		readonly TcpListener listener;
		protected readonly List<Session> sessions = new List<Session>();

		protected Service(State state, int port)
		{
			this.state = state;
			listener = new TcpListener(IPAddress.Loopback, port);
		}

		public void Start()
		{
			listener.Start();
			new Thread(Accept) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			listener.Stop();
			lock (state)
				foreach (var s in sessions)
					s.client.Close();
		}

		void Accept()
		{
			while (true) {
				TcpClient client;
				try {
					client = listener.AcceptTcpClient();
				} catch (Exception) {
					return;
				}
				var session = new Session(client);
				new Thread(() => Run(session)) { IsBackground = true }.Start();
			}
		}

		void Run(Session session)
		{
			try {
				lock (state) {
					sessions.Add(session);
					OnConnected(session);
				}
				for (Protocol p; (p = session.Read()) != null; ) {
					lock (state)
						Handle(session, p);
				}
			} catch (Exception e) {
				Console.WriteLine(GetType().Name + ": " + e);
			}
			lock (state) {
				sessions.Remove(session);
				OnClosed(session);
			}
			session.client.Close();
		}

		protected virtual void OnConnected(Session session) { }

		protected virtual void OnClosed(Session session) { }

		protected abstract void Handle(Session session, Protocol p);
	}
}
