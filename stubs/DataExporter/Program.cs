// Stand-in for the maker's table exporter: turns the readable tables in Assets/Data (one JSON file
// per table, named after its row type) into the two binary assets the client deserializes:
// Assets/Configs/Configs.bytes (Dictionary<Type, object>: each table's *Mgr holder by its type) and
// Assets/Text/Text.bytes (a TextMgr, from Text.json). A table with no file is exported empty.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using com.syvanex.data;
using LitJson;

static class Program
{
	const string TableNamespace = "com.syvanex.data";

	static int Main(string[] args)
	{
		string assets = args.Length > 0 ? args[0] : "Assets";
		string data = Path.Combine(assets, "Data");

		var configs = new Dictionary<Type, object>();
		foreach (Type type in typeof(TextMgr).Assembly.GetTypes())
		{
			if (type.Namespace != TableNamespace || !type.Name.EndsWith("Mgr"))
				continue;
			string table = type.Name.Substring(0, type.Name.Length - 3);
			FieldInfo rows = type.GetField(table);
			if (rows == null)
				continue;
			object holder = Activator.CreateInstance(type);
			string file = Path.Combine(data, table + ".json");
			object list = File.Exists(file)
				? Read(JsonMapper.ToObject(File.ReadAllText(file)), rows.FieldType, table)
				: Activator.CreateInstance(typeof(List<>).MakeGenericType(rows.FieldType.GetGenericArguments()));
			rows.SetValue(holder, list);
			configs[type] = holder;
		}
		Write(Path.Combine(assets, "Configs", "Configs.bytes"), configs);

		var text = (TextMgr)Read(JsonMapper.ToObject(File.ReadAllText(Path.Combine(data, "Text.json"))), typeof(TextMgr), "Text");
		Write(Path.Combine(assets, "Text", "Text.bytes"), text);
		Console.WriteLine("DataExporter: {0} tables, {1} texts", configs.Count, text.texts.Count);
		return 0;
	}

	static void Write(string path, object graph)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		using (var stream = File.Create(path))
			new BinaryFormatter().Serialize(stream, graph);
	}

	/// <summary>
	/// A JSON value as a value of the given type: rows by their field names, lists, arrays,
	/// dictionaries (keys from the JSON names), enums by name or number.
	/// </summary>
	static object Read(JsonData json, Type type, string where)
	{
		if (json == null)
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		if (type == typeof(string))
			return json.IsString ? (string)json : json.ToJson();
		if (type.IsEnum)
			return json.IsString ? Enum.Parse(type, (string)json) : Enum.ToObject(type, Number(json, where));
		if (type == typeof(bool))
			return json.IsBoolean ? (bool)json : Number(json, where) != 0;
		if (type.IsPrimitive || type == typeof(decimal))
			return Convert.ChangeType(Number(json, where), type);
		if (type.IsArray)
		{
			Array array = Array.CreateInstance(type.GetElementType(), json.Count);
			for (int i = 0; i < json.Count; i++)
				array.SetValue(Read(json[i], type.GetElementType(), where), i);
			return array;
		}
		if (type.IsGenericType)
		{
			Type[] args = type.GetGenericArguments();
			Type def = type.GetGenericTypeDefinition();
			if (def == typeof(Dictionary<,>))
			{
				var dict = (IDictionary)Activator.CreateInstance(type);
				foreach (string key in json.Keys)
					dict[Convert.ChangeType(key, args[0])] = Read(json[key], args[1], where + "." + key);
				return dict;
			}
			if (def == typeof(List<>) || def == typeof(IList<>))
			{
				var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(args));
				for (int i = 0; i < json.Count; i++)
					list.Add(Read(json[i], args[0], where + "[" + i + "]"));
				return list;
			}
		}
		object row = Activator.CreateInstance(type);
		foreach (string key in json.Keys)
		{
			FieldInfo field = type.GetField(key);
			if (field == null)
				throw new Exception(where + ": " + type.Name + " has no field " + key);
			field.SetValue(row, Read(json[key], field.FieldType, where + "." + key));
		}
		return row;
	}

	static double Number(JsonData json, string where)
	{
		if (json.IsInt) return (int)json;
		if (json.IsLong) return (long)json;
		if (json.IsDouble) return (double)json;
		throw new Exception(where + ": not a number: " + json.ToJson());
	}
}
