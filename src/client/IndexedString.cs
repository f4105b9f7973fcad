using System.Collections.Generic;

namespace client
{
	/// <summary>
	/// An event key made from a name: each name gets one index, so two keys of the same name are
	/// equal. Default is the key of the empty name.
	/// </summary>
	public class IndexedString
	{
		static readonly Dictionary<string, int> indices = new Dictionary<string, int>();

		public static readonly IndexedString Default = "";

		public readonly string name;
		public readonly int index;

		public IndexedString(string name)
		{
			this.name = name;
			lock (indices)
			{
				if (!indices.TryGetValue(name, out index))
				{
					index = indices.Count;
					indices.Add(name, index);
				}
			}
		}

		public static implicit operator IndexedString(string name)
		{
			return new IndexedString(name);
		}

		public override bool Equals(object obj)
		{
			IndexedString other = obj as IndexedString;
			return other != null && other.index == index;
		}

		public override int GetHashCode()
		{
			return index;
		}

		public override string ToString()
		{
			return name;
		}
	}
}
