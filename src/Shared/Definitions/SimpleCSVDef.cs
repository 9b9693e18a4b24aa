using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Common;
using Shared.Definitions.BinarySerialization;

namespace Shared.Definitions
{
	/// <summary>
	/// Base of every CSV row definition. Parse fills the public fields whose names stand in the
	/// header row. A dictionary or list field spans its own column and the following columns whose
	/// header cell is empty; the second name row gives each of those columns its key.
	/// </summary>
	public class SimpleCSVDef : IBinarySerializable
	{
		public virtual void Lock()
		{
		}

		public void Parse(CSVRow header, CSVRow firstNames, CSVRow row)
		{
			for (int i = 0; i < header.Elements.Count; i++)
			{
				FieldInfo field = GetType().GetField(header.Elements[i], BindingFlags.Public | BindingFlags.Instance);
				if (field == null)
					continue;

				int end = i + 1;
				while (end < header.Elements.Count && header.Elements[end] == String.Empty)
					end++;

				if (field.FieldType == typeof(LockableDictionary<string, int>))
				{
					var dict = new LockableDictionary<string, int>();
					for (int j = i; j < end; j++)
					{
						string cell = Cell(row, j);
						if (cell != String.Empty)
							dict[Cell(firstNames, j)] = int.Parse(cell, CultureInfo.InvariantCulture);
					}
					field.SetValue(this, dict);
				}
				else if (field.FieldType == typeof(LockableList<string>))
				{
					var list = new LockableList<string>();
					for (int j = i; j < end; j++)
					{
						string cell = Cell(row, j);
						if (cell != String.Empty)
							list.Add(cell);
					}
					field.SetValue(this, list);
				}
				else if (Cell(row, i) != String.Empty)
				{
					field.SetValue(this, ParseValue(field.FieldType, Cell(row, i)));
				}
			}
		}

		static string Cell(CSVRow row, int index)
		{
			return index < row.Elements.Count ? row.Elements[index] : String.Empty;
		}

		/// <summary>
		/// A grid cell (bool[][]) holds one group of '0'/'1' characters per x, separated by ';'.
		/// </summary>
		static object ParseValue(Type type, string text)
		{
			if (type == typeof(string))
				return text;
			if (type == typeof(bool))
				return text == "1" || text.ToLowerInvariant() == "true";
			if (type == typeof(bool[][]))
			{
				string[] columns = text.Split(';');
				bool[][] grid = new bool[columns.Length][];
				for (int x = 0; x < columns.Length; x++)
				{
					grid[x] = new bool[columns[x].Length];
					for (int y = 0; y < columns[x].Length; y++)
						grid[x][y] = columns[x][y] == '1';
				}
				return grid;
			}
			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}

		public virtual void Deserialize(BinaryReader br)
		{
			BinarySerializationHelpers.ReadFields(br, this);
		}

		public virtual void Serialize(BinaryWriter bw)
		{
			BinarySerializationHelpers.WriteFields(bw, this);
		}
	}
}
