using System;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
	/// <summary>
	/// Names the operational modes an assembly of plug-ins is loaded in, such as
	/// "Modeling;Publishing". When the application runs in a mode, only assemblies naming it load.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	public sealed class EnableOperationalModeAttribute : Attribute
	{
		private readonly string mModes;

		public EnableOperationalModeAttribute(string modes)
		{
			mModes = modes;
		}

		/// <summary>
		/// The modes as written in the attribute.
		/// </summary>
		public string Modes
		{
			get { return mModes; }
		}

		/// <summary>
		/// Splits the text into its mode names; separators are ';', ',' and '|', blanks around a
		/// name are dropped. Empty or null text gives an empty list.
		/// </summary>
		public static void GetOperationalModeFromString(string text, out IList<string> modes)
		{
			modes = new List<string>();
			if (string.IsNullOrEmpty(text))
				return;
			foreach (string part in text.Split(new char[] { ';', ',', '|' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string mode = part.Trim();
				if (mode.Length > 0 && !modes.Contains(mode))
					modes.Add(mode);
			}
		}
	}
}
