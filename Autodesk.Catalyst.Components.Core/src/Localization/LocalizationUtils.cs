using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace Autodesk.Catalyst.Components.Core.Localization
{
	public static class LocalizationUtils
	{
		public static CultureInfo CurrentCulture
		{
			get { return Thread.CurrentThread.CurrentCulture; }
		}

		public static CultureInfo CurrentUICulture
		{
			get { return Thread.CurrentThread.CurrentUICulture; }
		}

		/// <summary>
		/// The cultures that have a sub-folder of the given folder named after them.
		/// </summary>
		public static CultureInfo[] GetSupportedLanguages(DirectoryInfo folder)
		{
			List<CultureInfo> cultures = new List<CultureInfo>();
			if (folder != null && folder.Exists)
			{
				foreach (DirectoryInfo sub in folder.GetDirectories())
				{
					try
					{
						cultures.Add(CultureInfo.GetCultureInfo(sub.Name));
					}
					catch (ArgumentException)
					{
						// Not a culture name.
					}
				}
			}
			return cultures.ToArray();
		}

		/// <summary>
		/// Reads a number written in the current culture, then in the invariant culture.
		/// </summary>
		public static bool ParseNumberFromLocaleString(string text, out double value)
		{
			return double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CurrentCulture, out value)
				|| double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value);
		}

		/// <summary>
		/// Turns full-width characters into their half-width forms: the ideographic space into a
		/// space and U+FF01 to U+FF5E into '!' to '~'.
		/// </summary>
		public static string ToDBC(string text)
		{
			if (text == null)
				return null;
			StringBuilder sb = new StringBuilder(text.Length);
			foreach (char c in text)
			{
				if (c == '\u3000')
					sb.Append(' ');
				else if (c >= '\uFF01' && c <= '\uFF5E')
					sb.Append((char)(c - 0xFEE0));
				else
					sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
