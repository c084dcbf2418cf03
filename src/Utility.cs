using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Velvomex.Utils {
	/// <summary>
	/// Text, number and screen helpers shared by the game.
	/// </summary>
	public static class Utility {
		#region ENCRYPTION
		/// <summary>
		/// Symmetric: running the result through again with the same key gives the text back.
		/// Each printable ASCII character (space to '~') is reflected inside that 95-character
		/// range around a value taken from the key and its position, so the result stays printable
		/// text; every other character is kept as it is.
		/// </summary>
		public static string Encrypt(string text, int key) {
			int seed = (int)((uint)key % 95);
			StringBuilder result = new StringBuilder(text.Length);
			for (int i = 0; i < text.Length; i++) {
				char c = text[i];
				if (c >= ' ' && c <= '~') {
					int k = (seed + i) % 95;
					c = (char)(' ' + (k - (c - ' ') + 95) % 95);
				}
				result.Append(c);
			}
			return result.ToString();
		}
		#endregion

		#region NUMBERS
		public static int ToInt(string value) {
			return int.Parse(value, CultureInfo.InvariantCulture);
		}

		public static float ToFloat(string value) {
			return float.Parse(value, CultureInfo.InvariantCulture);
		}

		public static double ToDouble(string value) {
			return double.Parse(value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Below a million the whole number; from a million on, at most two decimals (cut, not
		/// rounded) and a suffix from TextConstants.CurrencyShortNotations: 1500000 gives "1.5M",
		/// 2345678901 gives "2.34B".
		/// </summary>
		public static string ConvertToCurrencyNotation(double value) {
			if (value < 1000000)
				return Math.Floor(value).ToString(CultureInfo.InvariantCulture);
			string[] notations = TextConstants.CurrencyShortNotations;
			double unit = 1000000;
			int index = 0;
			while (value >= unit * 1000 && index < notations.Length - 1) {
				unit *= 1000;
				index++;
			}
			double hundredths = Math.Floor(value / (unit / 100));
			return (hundredths / 100).ToString("0.##", CultureInfo.InvariantCulture) + notations[index];
		}
		#endregion

		#region DICTIONARIES
		/// <summary>
		/// "key=value" pairs joined by '|', e.g. "HighScore=120.5|playerCash=300"; keys and values
		/// must not hold '|', and keys must not hold '='.
		/// </summary>
		public static string DictionaryToString(Dictionary<string, string> dictionary) {
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, string> pair in dictionary) {
				pairs.Add(pair.Key + "=" + pair.Value);
			}
			return string.Join("|", pairs);
		}

		/// <summary>
		/// Reads what DictionaryToString writes; empty text gives an empty dictionary.
		/// </summary>
		public static Dictionary<string, string> StringToDictionary(string text) {
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			foreach (string pair in text.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries)) {
				int separator = pair.IndexOf('=');
				dictionary[pair.Substring(0, separator)] = pair.Substring(separator + 1);
			}
			return dictionary;
		}

		/// <summary>
		/// Copies every entry of elements into dictionary; a key already there takes the new value.
		/// </summary>
		public static void AddDictionaryElementInDictionary(this Dictionary<string, string> dictionary, Dictionary<string, string> elements) {
			foreach (KeyValuePair<string, string> pair in elements) {
				dictionary[pair.Key] = pair.Value;
			}
		}
		#endregion

		#region DEVICE
		/// <summary>
		/// Screen height over width, about 1.78 for a 16:9 portrait phone.
		/// </summary>
		public static float DeviceAspectRatio() {
			return (float)Screen.height / Screen.width;
		}

		/// <summary>
		/// The tall notched screens (about 2.16 high per 1 wide) count as iPhone X.
		/// </summary>
		public static bool IsiPhoneX() {
			return DeviceAspectRatio() >= 2.1f;
		}
		#endregion
	}
}
