using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using gnet;

/// <summary>
/// The room's position sync over UDP: each datagram holds one protocol frame (see gnet.Protocol).
/// Received protocols are processed on the frame loop's thread through ThreadSyncher.
/// </summary>
public class UdpChannel
{
	public static readonly UdpChannel instance = new UdpChannel();
	private readonly UdpClient client = new UdpClient(0);
	private IPEndPoint server;

	private UdpChannel()
	{
		new Thread(Receive) { IsBackground = true }.Start();
	}

	public void SetServerAddr(string ip, short port)
	{
		server = new IPEndPoint(IPAddress.Parse(ip), (ushort)port);
	}

	public void Send(Protocol p)
	{
		if (server == null) return;
		byte[] frame = p.Encode();
		client.Send(frame, frame.Length, server);
	}

	private void Receive()
	{
		IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
		while (true)
		{
			try
			{
				Protocol p = Protocol.Decode(client.Receive(ref from));
				ThreadSyncher.Enqueue(delegate { p.Process(); });
			}
			catch (Exception e)
			{
				Debug.Log("udp: " + e.Message);
			}
		}
	}
}
