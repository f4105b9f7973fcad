/*
 * Serializes values into a growable MemoryStream and reads them back from received bytes, using
 * reflection over the types involved. marshal dispatches on the given or runtime type and recurses
 * into collections and public fields; unmarshal walks the same order, so data must be read back
 * with exactly the types it was written with, or every later value shifts. The reader and writer
 * share one stream position, so reads continue from wherever the last write or read stopped.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;

namespace com.syvanex.io
{
	/// <summary>
	/// Reads and writes values in the wire format of gnet.Protocol (see there): little-endian
	/// primitives, enums as their underlying type, strings as UTF-8 byte strings, byte strings
	/// (byte[], Octets) as an int length and the bytes, collections (arrays, lists, sets, dictionaries)
	/// as an int count and the elements, and any other object as its public instance fields in declaration order.
	/// </summary>
	public class OctetsStream
	{
		private readonly MemoryStream stream;
		private readonly BinaryWriter writer;
		private readonly BinaryReader reader;

		public OctetsStream(int size) : this(new MemoryStream(size)) { }

		/// <summary>
		/// Starts at position 0 over the Octets' bytes, ready for unmarshal calls.
		/// </summary>
		public OctetsStream(Octets octets) : this(new MemoryStream(octets.getBytes())) { }

		private OctetsStream(MemoryStream ms)
		{
			stream = ms;
			writer = new BinaryWriter(ms);
			reader = new BinaryReader(ms);
		}

		/// <summary>
		/// True once every byte has been consumed; an empty buffer is at the end immediately.
		/// </summary>
		public bool eos()
		{
			return stream.Position >= stream.Length;
		}

		/// <summary>
		/// ToArray returns everything in the stream regardless of the current position.
		/// </summary>
		public byte[] getBytes()
		{
			return stream.ToArray();
		}

		/// <summary>
		/// Writes a 4-byte little-endian length, then the raw bytes, so 3 bytes take 7 in all; a
		/// null array throws here, while the typed overload turns null into an empty array first.
		/// </summary>
		public OctetsStream marshal(byte[] bytes)
		{
			writer.Write(bytes.Length);
			writer.Write(bytes);
			return this;
		}

		public OctetsStream marshal(object value)
		{
			// Uses the runtime type, so value must not be null; recursion passes declared field
			// types instead, which lets null members through.
			return marshal(value, value.GetType());
		}

		public int unmarshal_int()
		{
			return reader.ReadInt32();
		}

		public string unmarshal_String(Encoding encoding)
		{
			return encoding.GetString(unmarshal_bytes());
		}

		public byte[] unmarshal_bytes()
		{
			return reader.ReadBytes(reader.ReadInt32());
		}

		public static FieldInfo[] Fields(Type type)
		{
			// Ordering by MetadataToken gives declaration order, which both directions rely on, so
			// reordering public fields changes the wire layout.
			return type.GetFields(BindingFlags.Public | BindingFlags.Instance).OrderBy(f => f.MetadataToken).ToArray();
		}

		public OctetsStream marshal(object value, Type type)
		{
			// Null byte arrays and null Octets are written as length 0.
			if (type == typeof(byte[])) return marshal((byte[])value ?? new byte[0]);
			if (type == typeof(Octets)) return marshal(value == null ? new byte[0] : ((Octets)value).getBytes());
			// Enums report their underlying type code, so they are written as that integer type.
			switch (Type.GetTypeCode(type))
			{
				case TypeCode.Boolean: writer.Write((bool)value); return this;
				case TypeCode.Byte: writer.Write((byte)value); return this;
				case TypeCode.Int16: writer.Write((short)value); return this;
				case TypeCode.Int32: writer.Write((int)value); return this;
				case TypeCode.Int64: writer.Write((long)value); return this;
				case TypeCode.Single: writer.Write((float)value); return this;
				case TypeCode.Double: writer.Write((double)value); return this;
				// A null string becomes empty; "ab" is written as length 2 followed by 2 bytes, 6
				// bytes in all.
				case TypeCode.String: return marshal(Encoding.UTF8.GetBytes((string)value ?? string.Empty));
			}
			// A null collection or object is replaced by a fresh default instance, so it is
			// written as count 0 or as default field values.
			if (value == null) value = Create(type);
			if (value is IDictionary)
			{
				IDictionary map = (IDictionary)value;
				writer.Write(map.Count);
				foreach (DictionaryEntry e in map)
				{
					// Key and value types come from the dictionary's generic arguments, not from
					// each entry's runtime type.
					marshal(e.Key, type.GetGenericArguments()[0]);
					marshal(e.Value, type.GetGenericArguments()[1]);
				}
			}
			else if (value is IEnumerable)
			{
				// Count first, then elements; a List<int> holding 5 and 7 is written as 2, 5, 7,
				// three 4-byte ints.
				object[] items = ((IEnumerable)value).Cast<object>().ToArray();
				writer.Write(items.Length);
				foreach (object e in items) marshal(e, ElementType(type));
			}
			else
			{
				// Any other type is written as its public instance fields, each with its declared
				// field type.
				foreach (FieldInfo f in Fields(type)) marshal(f.GetValue(value), f.FieldType);
			}
			return this;
		}

		public object unmarshal(Type type)
		{
			if (type == typeof(byte[])) return unmarshal_bytes();
			if (type == typeof(Octets)) return new Octets(unmarshal_bytes());
			object value;
			switch (Type.GetTypeCode(type))
			{
				case TypeCode.Boolean: value = reader.ReadBoolean(); break;
				case TypeCode.Byte: value = reader.ReadByte(); break;
				case TypeCode.Int16: value = reader.ReadInt16(); break;
				case TypeCode.Int32: value = reader.ReadInt32(); break;
				case TypeCode.Int64: value = reader.ReadInt64(); break;
				// Single, Double and String return at once because only integral types can back an
				// enum.
				case TypeCode.Single: return reader.ReadSingle();
				case TypeCode.Double: return reader.ReadDouble();
				case TypeCode.String: return unmarshal_String(Encoding.UTF8);
				default:
					if (type.IsArray)
					{
						// Arrays are read as a length prefix followed by that many elements.
						Array array = Array.CreateInstance(type.GetElementType(), reader.ReadInt32());
						for (int i = 0; i < array.Length; i++) array.SetValue(unmarshal(type.GetElementType()), i);
						return array;
					}
					value = Create(type);
					if (value is IDictionary)
					{
						for (int n = reader.ReadInt32(); n > 0; n--)
							((IDictionary)value).Add(unmarshal(type.GetGenericArguments()[0]), unmarshal(type.GetGenericArguments()[1]));
					}
					else if (value is IEnumerable)
					{
						// AddLast is tried first so a LinkedList fills in order; otherwise Add is
						// used, as on List or HashSet.
						MethodInfo add = type.GetMethod("AddLast", new[] { ElementType(type) }) ?? type.GetMethod("Add", new[] { ElementType(type) });
						for (int n = reader.ReadInt32(); n > 0; n--) add.Invoke(value, new[] { unmarshal(ElementType(type)) });
					}
					else
					{
						foreach (FieldInfo f in Fields(type)) f.SetValue(value, unmarshal(f.FieldType));
					}
					return value;
			}
			// An integral value read for an enum type is converted back to that enum.
			return type.IsEnum ? Enum.ToObject(type, value) : value;
		}

		private static Type ElementType(Type type)
		{
			// Non-array collections take their element type from the first generic argument.
			return type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
		}

		private static object Create(Type type)
		{
			if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
			// Types without a parameterless constructor are created uninitialized, so their
			// constructors and field initializers do not run.
			return type.IsValueType || type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : FormatterServices.GetUninitializedObject(type);
		}
	}
}
