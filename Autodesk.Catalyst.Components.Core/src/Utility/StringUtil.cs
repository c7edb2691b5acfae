using System.IO;
using System.Text;

namespace Autodesk.Catalyst.Components.Core.Utility
{
	public static class StringUtil
	{
		/// <summary>
		/// The name with only its letters, digits and underscores, so names that differ in spaces
		/// or punctuation map to one internal name.
		/// </summary>
		public static string GetInternalName(string name)
		{
			if (name == null)
				return null;
			StringBuilder sb = new StringBuilder(name.Length);
			foreach (char c in name)
				if (char.IsLetterOrDigit(c) || c == '_')
					sb.Append(c);
			return sb.ToString();
		}

		/// <summary>
		/// The name without the characters that a file name may not hold.
		/// </summary>
		public static string RemoveSpecialCharacters(string name)
		{
			if (name == null)
				return null;
			char[] invalid = Path.GetInvalidFileNameChars();
			StringBuilder sb = new StringBuilder(name.Length);
			foreach (char c in name)
				if (System.Array.IndexOf(invalid, c) < 0)
					sb.Append(c);
			return sb.ToString();
		}
	}
}
