/*
 * Holds localized labels in two layers: DefaultLabels, read from the bundled Settings/Dictionary
 * CSV at construction, and Labels, filled by Parse from downloaded data. Lookups try Labels first
 * and fall back to DefaultLabels. The language is Russian when the device reports Russian and
 * English otherwise, and it picks which CSV column is read.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using System;

namespace Settings
{
	public class I18n
	{
		public I18n()
		{
			Language = SystemLanguage.English.ToString();
			SystemLanguage deviceSysLang = Application.systemLanguage;
			if (deviceSysLang == SystemLanguage.Russian)
			{
				Language = SystemLanguage.Russian.ToString();
			}

			TextAsset textDict = (TextAsset)Resources.Load("Settings/Dictionary");
			List<CSVRow> rows = CSVHelper.ReadCSV(textDict.text);
			// Row 0 holds language names from column 1 on, column 0 holds keys, and data starts at
			// row 2, so row 1 is skipped. When no column matches the language, langNum stays 0 and
			// each label equals its own key.
			CSVRow headersRow = rows[0];
			int langNum = 0;
			for (int i = 1; i < headersRow.Elements.Count; i++)
			{
				if (headersRow.Elements[i] == Language)
				{
					langNum = i;
					break;
				}
			}

			DefaultLabels = new Dictionary<string, string>();

			for (int i = 2; i < rows.Count; i++)
			{
				var row = rows[i];
				DefaultLabels[row.Elements[0]] = row.Elements[langNum];
			}

			Labels = new Dictionary<string, string>();
		}

		public string Language { get; private set; }
		public Dictionary<string, string> DefaultLabels { get; private set; }
		public Dictionary<string, List<string>> Hints { get; private set; }
		public Dictionary<string, string> Labels { get; private set; }

		/// <summary>
		/// Tries weapons, then units, then buildings, so a name found in several tables gets the
		/// projectile label.
		/// </summary>
		public string GetWeaponName(string name)
		{
			if (Locator.Defs.Weapons.ContainsKey(name))
			{
				return GetProjectileName(name);
			}

			if (Locator.Defs.Units.ContainsKey(name))
			{
				return GetUnitName(name);
			}

			if (Locator.Defs.Buildings.ContainsKey(name))
			{
				return GetBuildingName(name);
			}

			return "name not found";
		}

        public string GetTabName(string name)
        {
            return GetLabel("TAB_NAME_" + name);
        }

		public string GetBuildingName(string name)
		{
			return GetLabel("BUILDING_NAME_" + name);
		}

		public string GetUnitName(string name)
		{
			return GetLabel("UNIT_NAME_" + name);
		}

		public string GetProjectileName(string name)
		{
			return GetLabel("PROJECTILE_NAME_" + name);
		}

		/// <summary>
		/// A missing key logs a warning and returns the message text itself, whereas Get returns
		/// the bare key.
		/// </summary>
		public string GetLabel(string key)
		{
			string value;
			if (Labels.TryGetValue(key, out value) || DefaultLabels.TryGetValue(key, out value))
			{
				return value;
			}
			
		    var message = "Key: " + key + " not found";
            Logger.Warning(message);

            return message;
		}

		public string Get(string key)
		{
			if (Labels.ContainsKey(key))
			{
				return Labels[key];
			}

			if (DefaultLabels.ContainsKey(key))
			{
				return DefaultLabels[key];
			}

			return key;
		}

		public void Reset()
		{
			Labels.Clear();
		}

		public void Parse(string data)
		{
			Labels.Clear();
			List<CSVRow> rows = CSVHelper.ReadCSV(data);
			CSVRow headersRow = rows[0];
			int langNum = 0;
			// Unlike the constructor, this loop does not stop at a match, so a repeated language
			// header uses its last column.
			for (int i = 1; i < headersRow.Elements.Count; i++)
			{
				if (headersRow.Elements[i] == Language)
				{
					langNum = i;
				}
			}

			for (int i = 2; i < rows.Count; i++)
			{
				var row = rows[i];
				// Literal backslash-n pairs in the data become real line breaks; DefaultLabels get
				// no such conversion.
				Labels[row.Elements[0]] = row.Elements[langNum].Replace("\\n", "\n");
			}
		}
	}
}
