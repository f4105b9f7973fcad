/*
 * Round-trips every registered message type. Fill builds an instance with non-default field values
 * by reflection, and Encode turns it into a frame. Protocol.Decode must give back the same type,
 * and re-encoding must give the same bytes, so every field the codec writes is compared without
 * naming any of them.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.Serialization;
using com.syvanex.gclient;
using com.syvanex.io;
using Xunit;

public class ProtocolTests
{
	/// <summary>
	/// Shared counter raised on every Fill call, so fields get different values. It keeps growing
	/// across calls in the process.
	/// </summary>
	static int seed;

	// Gives every public field a distinct non-default value (collections get two elements).
	static object Fill(Type t)
	{
		seed++;
		if (t == typeof(string)) return "s" + seed;
		if (t == typeof(Octets)) return new Octets(new[] { (byte)seed });
		if (t == typeof(bool)) return true;
		if (t.IsEnum) return Enum.GetValues(t).GetValue(seed % Enum.GetValues(t).Length);
		// seed % 100 + 1 keeps values in 1..100, which fits a byte and is never the default 0. For
		// example, seed 205 gives 6.
		if (t.IsPrimitive) return Convert.ChangeType(seed % 100 + 1, t);
		if (t.IsArray) return new[] { Fill(t.GetElementType()), Fill(t.GetElementType()) };
		// Types with no parameterless constructor are created without running any constructor and
		// are then filled field by field.
		object o = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : FormatterServices.GetUninitializedObject(t);
		if (o is IDictionary) { ((IDictionary)o)[Fill(t.GetGenericArguments()[0])] = Fill(t.GetGenericArguments()[1]); return o; }
		if (o is IEnumerable)
		{
			// AddLast is tried first because a linked list has no public Add that takes the
			// element.
			var add = t.GetMethod("AddLast", t.GetGenericArguments()) ?? t.GetMethod("Add", t.GetGenericArguments());
			add.Invoke(o, new[] { Fill(t.GetGenericArguments()[0]) });
			add.Invoke(o, new[] { Fill(t.GetGenericArguments()[0]) });
			return o;
		}
		foreach (var f in OctetsStream.Fields(t)) f.SetValue(o, Fill(f.FieldType));
		return o;
	}

	[Fact]
	public void EveryMessageRoundTrips()
	{
		CodecManager.Init();
		Assert.NotEmpty(CodecManager.codecs);
		foreach (Type t in CodecManager.codecs)
		{
			var message = (gnet.Protocol)Fill(t);
			byte[] frame = message.Encode();
			gnet.Protocol back = gnet.Protocol.Decode(frame);
			Assert.IsType(t, back);
			Assert.Equal(frame, back.Encode());
		}
	}
}
