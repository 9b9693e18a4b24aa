/*
 * Writes definition tables to a binary stream and reads them back. Each collection is written as
 * an Int32 count followed by its entries, and nested tables reuse the flat readers and writers.
 * Every Read must therefore consume exactly what its matching Write produced. WriteFields and
 * ReadFields handle a definition's own public fields by reflection, in one fixed order, and both
 * skip any field type they do not know. A null string or collection is written as empty, so it
 * reads back empty, not null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Shared.Definitions.BinarySerialization
{
	/// <summary>
	/// Writes and reads the definition tables. Every Read returns new, unlocked objects.
	/// </summary>
	public static class BinarySerializationHelpers
	{
		/// <summary>
		/// Reads the format WriteStringClassDictionary writes: a count, then for each entry a key
		/// and the value's own Deserialize data. Each value is made with new T() and then fills
		/// itself.
		/// </summary>
		public static LockableDictionary<string, T> ReadStringClassDictionary<T>(BinaryReader br) where T : IBinarySerializable, new()
		{
			var result = new LockableDictionary<string, T>();
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				string key = br.ReadString();
				T value = new T();
				value.Deserialize(br);
				result.Add(key, value);
			}
			return result;
		}

		public static void WriteStringClassDictionary<T>(BinaryWriter bw, LockableDictionary<string, T> dict) where T : IBinarySerializable, new()
		{
			// One entry "A" is written as Int32 1, then the length-prefixed string "A", then
			// whatever that value's Serialize writes.
			bw.Write(dict.Count);
			foreach (var pair in dict)
			{
				bw.Write(pair.Key);
				pair.Value.Serialize(bw);
			}
		}

		public static LockableDictionary<int, T> ReadIntClassDictionary<T>(BinaryReader br) where T : IBinarySerializable, new()
		{
			var result = new LockableDictionary<int, T>();
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				int key = br.ReadInt32();
				T value = new T();
				value.Deserialize(br);
				result.Add(key, value);
			}
			return result;
		}

		public static void WriteIntClassDictionary<T>(BinaryWriter bw, LockableDictionary<int, T> dict) where T : IBinarySerializable, new()
		{
			bw.Write(dict.Count);
			foreach (var pair in dict)
			{
				bw.Write(pair.Key);
				pair.Value.Serialize(bw);
			}
		}

		/// <summary>
		/// An outer count, then for each entry an outer key followed by a complete inner table in
		/// ReadStringClassDictionary's format.
		/// </summary>
		public static LockableDictionary<string, LockableDictionary<string, T>> ReadString_Dictionary_String_Class_Dictionary<T>(BinaryReader br) where T : IBinarySerializable, new()
		{
			var result = new LockableDictionary<string, LockableDictionary<string, T>>();
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				string key = br.ReadString();
				result.Add(key, ReadStringClassDictionary<T>(br));
			}
			return result;
		}

		public static void WriteString_Dictionary_String_Class_Dictionary<T>(BinaryWriter bw, LockableDictionary<string, LockableDictionary<string, T>> dict) where T : IBinarySerializable, new()
		{
			bw.Write(dict.Count);
			foreach (var pair in dict)
			{
				bw.Write(pair.Key);
				WriteStringClassDictionary<T>(bw, pair.Value);
			}
		}

		public static LockableDictionary<string, int> ReadStringIntDictionary(BinaryReader br)
		{
			var result = new LockableDictionary<string, int>();
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				string key = br.ReadString();
				result.Add(key, br.ReadInt32());
			}
			return result;
		}

		public static void WriteStringIntDictionary(BinaryWriter bw, LockableDictionary<string, int> dict)
		{
			bw.Write(dict.Count);
			foreach (var pair in dict)
			{
				bw.Write(pair.Key);
				bw.Write(pair.Value);
			}
		}

		public static LockableList<string> ReadStringList(BinaryReader br)
		{
			var result = new LockableList<string>();
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
				result.Add(br.ReadString());
			return result;
		}

		public static void WriteStringList(BinaryWriter bw, LockableList<string> list)
		{
			bw.Write(list.Count);
			foreach (string item in list)
				bw.Write(item);
		}

		public static LockableDictionary<string, LockableList<string>> ReadStringListStringDictionary(BinaryReader br)
		{
			var result = new LockableDictionary<string, LockableList<string>>();
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				string key = br.ReadString();
				result.Add(key, ReadStringList(br));
			}
			return result;
		}

		public static void WriteStringListStringDictionary(BinaryWriter bw, LockableDictionary<string, LockableList<string>> dict)
		{
			bw.Write(dict.Count);
			foreach (var pair in dict)
			{
				bw.Write(pair.Key);
				WriteStringList(bw, pair.Value);
			}
		}

		/// <summary>
		/// Writes the public fields of a definition in declaration order; ReadFields reads them
		/// back in the same order.
		/// </summary>
		public static void WriteFields(BinaryWriter bw, object def)
		{
			// A field whose type matches no branch writes nothing, and ReadFields skips it the
			// same way, so the two stay aligned.
			foreach (FieldInfo field in Fields(def))
			{
				object value = field.GetValue(def);
				Type type = field.FieldType;
				if (type == typeof(string))
					bw.Write((string)value ?? String.Empty);
				else if (type == typeof(int))
					bw.Write((int)value);
				else if (type == typeof(long))
					bw.Write((long)value);
				else if (type == typeof(float))
					bw.Write((float)value);
				else if (type == typeof(bool))
					bw.Write((bool)value);
				else if (type == typeof(LockableDictionary<string, int>))
					WriteStringIntDictionary(bw, (LockableDictionary<string, int>)value ?? new LockableDictionary<string, int>());
				else if (type == typeof(LockableList<string>))
					WriteStringList(bw, (LockableList<string>)value ?? new LockableList<string>());
				else if (type == typeof(bool[][]))
				{
					// Written as the outer length, then each inner array's length and cells, so
					// inner arrays may differ in length; a null grid is written with length zero.
					bool[][] grid = (bool[][])value ?? new bool[0][];
					bw.Write(grid.Length);
					foreach (bool[] column in grid)
					{
						bw.Write(column.Length);
						foreach (bool cell in column)
							bw.Write(cell);
					}
				}
			}
		}

		/// <summary>
		/// Must walk the same fields in the same order that WriteFields did. Data written for a
		/// different field set or order is read into the wrong fields.
		/// </summary>
		public static void ReadFields(BinaryReader br, object def)
		{
			foreach (FieldInfo field in Fields(def))
			{
				Type type = field.FieldType;
				if (type == typeof(string))
					field.SetValue(def, br.ReadString());
				else if (type == typeof(int))
					field.SetValue(def, br.ReadInt32());
				else if (type == typeof(long))
					field.SetValue(def, br.ReadInt64());
				else if (type == typeof(float))
					field.SetValue(def, br.ReadSingle());
				else if (type == typeof(bool))
					field.SetValue(def, br.ReadBoolean());
				else if (type == typeof(LockableDictionary<string, int>))
					field.SetValue(def, ReadStringIntDictionary(br));
				else if (type == typeof(LockableList<string>))
					field.SetValue(def, ReadStringList(br));
				else if (type == typeof(bool[][]))
				{
					// Sizes come from the stream, and each inner array is allocated at the length
					// written for it.
					bool[][] grid = new bool[br.ReadInt32()][];
					for (int x = 0; x < grid.Length; x++)
					{
						grid[x] = new bool[br.ReadInt32()];
						for (int y = 0; y < grid[x].Length; y++)
							grid[x][y] = br.ReadBoolean();
					}
					field.SetValue(def, grid);
				}
			}
		}

		static List<FieldInfo> Fields(object def)
		{
			// Takes public instance fields, including inherited public ones, which GetFields also
			// returns.
			var fields = new List<FieldInfo>(def.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance));
			// GetFields promises no order, so fields are sorted by MetadataToken, which follows
			// declaration order within a type; writer and reader then agree.
			fields.Sort((a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
			return fields;
		}
	}
}
