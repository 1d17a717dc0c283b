using System.IO;

namespace peldador.Utils
{
	public static class StringExtensions
	{
		/// <summary>
		/// The path without its extension; folders are kept, so "Sounds/bell.wav" gives
		/// "Sounds/bell".
		/// </summary>
		public static string RemoveExtension(this string path)
		{
			return Path.ChangeExtension(path, null);
		}

		/// <summary>
		/// The path with the given extension in place of any it had, e.g. "Pool" with "asset" gives
		/// "Pool.asset".
		/// </summary>
		public static string WithExtension(this string path, string extension)
		{
			return Path.ChangeExtension(path, extension);
		}

		/// <summary>
		/// One line per string, in order: "A", "B" gives "A\nB".
		/// </summary>
		public static string ConcatenateWithLineBreaks(params string[] lines)
		{
			return string.Join("\n", lines);
		}
	}
}
