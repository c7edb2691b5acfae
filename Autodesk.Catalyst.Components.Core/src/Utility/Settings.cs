using System;
using System.IO;
using System.Xml.Serialization;

namespace Autodesk.Catalyst.Components.Core.Utility
{
	/// <summary>
	/// Keeps objects as XML files named after them, by default in the user settings folder.
	/// </summary>
	public static class Settings
	{
		public static void SerializeUserSettings<T>(string name, T settings) where T : class, new()
		{
			SerializeUserSettings(name, settings, null, Configuration.UserSettingsLocation);
		}

		/// <summary>
		/// Writes the object to name.xml in the folder; extraTypes are the types that its members
		/// may hold besides their declared ones, or null.
		/// </summary>
		public static void SerializeUserSettings<T>(string name, T settings, Type[] extraTypes, DirectoryInfo folder) where T : class, new()
		{
			Configuration.EnsurePath(folder);
			XmlSerializer serializer = extraTypes == null ? new XmlSerializer(typeof(T)) : new XmlSerializer(typeof(T), extraTypes);
			using (StreamWriter writer = new StreamWriter(FileName(name, folder)))
				serializer.Serialize(writer, settings);
		}

		public static T DeserializeUserSettings<T>(string name) where T : class, new()
		{
			return DeserializeUserSettings<T>(name, null, Configuration.UserSettingsLocation);
		}

		/// <summary>
		/// Reads the object back: a new T when there is no file yet, null when it cannot be read.
		/// </summary>
		public static T DeserializeUserSettings<T>(string name, Type[] extraTypes, DirectoryInfo folder) where T : class, new()
		{
			string file = FileName(name, folder);
			if (!File.Exists(file))
				return new T();
			try
			{
				XmlSerializer serializer = extraTypes == null ? new XmlSerializer(typeof(T)) : new XmlSerializer(typeof(T), extraTypes);
				using (StreamReader reader = new StreamReader(file))
					return serializer.Deserialize(reader) as T;
			}
			catch (InvalidOperationException)
			{
				return null;
			}
		}

		private static string FileName(string name, DirectoryInfo folder)
		{
			return Path.Combine(folder.FullName, StringUtil.RemoveSpecialCharacters(name) + ".xml");
		}
	}
}
