using System;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using gnet;

/// <summary>
/// A TCP connection to one of the game's servers (base of GsServer and RoomServer). Connecting and
/// receiving run on background threads; every received protocol and every state change is handed
/// to the frame loop's thread through ThreadSyncher, where the protocol's Process() runs.
/// A lost connection of a logged-in server is retried (DoRejoin) up to maxRetry times.
/// </summary>
public abstract class ConnectionServer
{
	public enum State
	{
		Closed,
		Connecting,
		Connected,
		ReConnecting,
	}

	public enum FailedType
	{
		TokenFailed,
	}

	/// <summary>One TCP connection; ClosedDelegate fires (on the frame loop) when it ends.</summary>
	public class Connection
	{
		public event Action<bool> ClosedDelegate;
		private readonly TcpClient client = new TcpClient();
		private NetworkStream stream;
		private bool closed;

		public Connection(ConnectionServer server)
		{
			new Thread(() => Run(server)) { IsBackground = true }.Start();
		}

		private void Run(ConnectionServer server)
		{
			try
			{
				client.Connect(server.ip, (ushort)server.port);
				stream = client.GetStream();
				ThreadSyncher.Enqueue(delegate { if (!closed) server.OnConnected(); });
				for (Protocol read; (read = Protocol.Read(stream)) != null; )
				{
					Protocol p = read;
					ThreadSyncher.Enqueue(delegate
					{
						if (closed) return;
						server.lastReceivedTime = Time.time;
						p.Process();
					});
				}
			}
			catch (Exception e)
			{
				Debug.Log(server.GetType().Name + " connection: " + e.Message);
			}
			ThreadSyncher.Enqueue(delegate
			{
				if (closed) return;
				Close();
				if (ClosedDelegate != null) ClosedDelegate(stream != null);
			});
		}

		public void Send(Protocol p)
		{
			if (stream == null || closed) return;
			lock (stream)
			{
				try { p.Write(stream); }
				catch (Exception e) { Debug.Log("send " + p.GetType().Name + ": " + e.Message); }
			}
		}

		public void Close()
		{
			closed = true;
			client.Close();
		}
	}

	protected Connection connection;
	public string ip;
	public short port;
	protected State state = State.Closed;
	public float lastReceivedTime;
	private int maxRetry;
	private int retry;

	public event Action<int> LoginSuccess;
	public event Action<FailedType, int> LoginFailed;
	public event Action RetrySuccess;
	public event Action<bool, State> ConnectionLost;

	public bool IsConnected
	{
		get { return state == State.Connected; }
	}

	public void SetHost(string ip, int port)
	{
		this.ip = ip;
		this.port = (short)port;
	}

	public virtual void CreateConnection(int maxRetry = 0)
	{
		this.maxRetry = maxRetry;
		retry = 0;
		Connect(State.Connecting);
	}

	private void Connect(State newState)
	{
		if (connection != null) connection.Close();
		state = newState;
		lastReceivedTime = Time.time;
		connection = new Connection(this);
		connection.ClosedDelegate += OnClosed;
	}

	private void OnConnected()
	{
		if (state == State.ReConnecting) DoRejoin();
		else DoLogin();
	}

	protected abstract void DoLogin();

	protected abstract void DoRejoin();

	public void Send(Protocol p)
	{
		if (connection != null) connection.Send(p);
	}

	public void Close()
	{
		if (connection != null)
		{
			connection.ClosedDelegate -= OnClosed;
			connection.Close();
			connection = null;
		}
		state = State.Closed;
	}

	/// <summary>Closes a connection that has been silent longer than timeout seconds.</summary>
	public void CheckAlive(int timeout)
	{
		if (connection != null && state != State.Closed && Time.time - lastReceivedTime > timeout)
		{
			connection.Close();
			OnClosed(false);
		}
	}

	protected void OnClosed(bool serverClose)
	{
		if (state != State.Closed && retry < maxRetry)
		{
			retry++;
			Connect(state == State.Connecting ? State.Connecting : State.ReConnecting);
		}
		else
		{
			OnConnectionLost(serverClose);
		}
	}

	protected void OnConnectionLost(bool serverClose)
	{
		State lost = state;
		Close();
		if (ConnectionLost != null) ConnectionLost(serverClose, lost);
	}

	protected void OnLoginSuccess(int code)
	{
		bool rejoined = state == State.ReConnecting;
		state = State.Connected;
		retry = 0;
		if (rejoined)
		{
			if (RetrySuccess != null) RetrySuccess();
		}
		else if (LoginSuccess != null)
		{
			LoginSuccess(code);
		}
	}

	protected void OnLoginFailed(FailedType type, int code)
	{
		if (LoginFailed != null) LoginFailed(type, code);
	}
}
