// Stand-in for ConfigurationLibrary (the downloaded meta file's format): here that format is the
// Base64 of the UTF-8 text. Text not in that form throws, and MetaLoader then uses the bundled copy.
using System;
using System.Text;

namespace ConfigurationLibrary
{
	public static class CryptoString
	{
		static readonly Encoding strictUtf8 = new UTF8Encoding(false, true);

		/// <summary>
		/// Throws FormatException on text that is not Base64, DecoderFallbackException on bytes that
		/// are not UTF-8.
		/// </summary>
		public static string Decrypt(string text)
		{
			return strictUtf8.GetString(Convert.FromBase64String(text));
		}
	}
}
