using System;
using System.IO;
using System.Linq;
using com.syvanex.gclient;
using com.syvanex.io;

namespace gnet
{
	/// <summary>
	/// Base of every message between the client and its servers (all Cs* and Sc* classes, the login
	/// handshake, KeepAlive...). One marshal scheme serves them all:
	///
	/// Wire format (TCP; a UDP datagram holds one frame too):
	///   frame   = int32 length, then `length` bytes of body
	///   body    = int32 type id, then the message's public instance fields in declaration order
	///   type id = index of the message's class in CodecManager.codecs: all non-abstract Protocol
	///             subclasses of this assembly ordered by full name (both ends share Assembly-CSharp
	///             and call CodecManager.Init() once before the first message, so ids agree)
	///   field   = bool/byte/short/int/long/float/double little-endian, enums as their underlying
	///             type; string = int32 byte count + UTF-8 bytes; byte[] and Octets = int32 count +
	///             bytes; List, LinkedList, HashSet, array = int32 count + elements; Dictionary =
	///             int32 count + key, value pairs; any other class or struct = its own public
	///             instance fields, recursively (a null is written as a default instance).
	///
	/// A server (stubs/GameServer) uses the same classes: call CodecManager.Init(), read a client's
	/// message with `Protocol p = Protocol.Read(stream)` (null at end of stream) and switch on its
	/// class (`p is CsAuanyLogin`...); answer with e.g. `new ScLoginRet { retcode = 0 }.Write(stream)`.
	/// `Encode()`/`Decode(bytes)` give and take one frame as bytes (UDP: PlayerAnnounce and
	/// CsRoleStatusReport come in, ScRoleStatusSync may go out). OctetsStream builds the byte
	/// strings some messages carry, e.g. the login reply's reserved info:
	/// `reserved = new Octets(new OctetsStream(0).marshal("name").getBytes())`.
	///
	/// On the client each received message is handed to the frame loop's thread (ThreadSyncher),
	/// which calls its Process(): the message passes itself to the handler the game has for it.
	/// </summary>
	public abstract class Protocol
	{
		/// <summary>Called on the frame loop's thread when the message arrives.</summary>
		public virtual void Process() { }

		public byte[] Encode()
		{
			byte[] body = new OctetsStream(64).marshal(CodecManager.codecs.IndexOf(GetType())).marshal(this, GetType()).getBytes();
			return new OctetsStream(body.Length + 4).marshal(body).getBytes();
		}

		public static Protocol Decode(byte[] frame)
		{
			OctetsStream os = new OctetsStream(new Octets(frame));
			os = new OctetsStream(new Octets(os.unmarshal_bytes()));
			return (Protocol)os.unmarshal(CodecManager.codecs[os.unmarshal_int()]);
		}

		public void Write(Stream stream)
		{
			byte[] frame = Encode();
			stream.Write(frame, 0, frame.Length);
		}

		public static Protocol Read(Stream stream)
		{
			byte[] head = ReadFully(stream, 4);
			if (head == null) return null;
			byte[] body = ReadFully(stream, BitConverter.ToInt32(head, 0));
			return body == null ? null : Decode(head.Concat(body).ToArray());
		}

		private static byte[] ReadFully(Stream stream, int count)
		{
			byte[] bytes = new byte[count];
			for (int n = 0, read; n < count; n += read)
			{
				read = stream.Read(bytes, n, count - n);
				if (read <= 0) return null;
			}
			return bytes;
		}
	}
}
