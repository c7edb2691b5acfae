using System;
using System.IO;
using System.Reflection;

namespace Autodesk.Catalyst.Components.Core.Utility
{
	/// <summary>
	/// The folders the program reads and writes: where it is installed, the settings shared by all
	/// users, the current user's settings, and temporary files. The settings folders are named by
	/// ApplicationInformation.Instance's Name and are made on first use.
	/// </summary>
	public static class Configuration
	{
		/// <summary>
		/// The folder of the program's assemblies.
		/// </summary>
		public static DirectoryInfo ApplicationLocation
		{
			get { return new DirectoryInfo(Path.GetDirectoryName(typeof(Configuration).Assembly.Location)); }
		}

		public static DirectoryInfo GlobalSettingsLocation
		{
			get { return EnsurePath(new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ProductFolder))); }
		}

		public static DirectoryInfo UserSettingsLocation
		{
			get { return EnsurePath(new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ProductFolder))); }
		}

		public static DirectoryInfo TemporaryLocation
		{
			get { return EnsurePath(new DirectoryInfo(Path.Combine(Path.GetTempPath(), ProductFolder))); }
		}

		/// <summary>
		/// The name the list of recently used files is kept under in the user settings.
		/// </summary>
		public const string MRUFileName = "MostRecentlyUsed";

		public enum BuildTypeEnum
		{
			eDevelopment,
			eCustom,
		}

		/// <summary>
		/// A debug build is a development build; a release build is the one given to customers.
		/// </summary>
		public static BuildTypeEnum BuildType
		{
			get
			{
#if DEBUG
				return BuildTypeEnum.eDevelopment;
#else
				return BuildTypeEnum.eCustom;
#endif
			}
		}

		/// <summary>
		/// Makes the folder when it does not exist, and returns it.
		/// </summary>
		public static DirectoryInfo EnsurePath(DirectoryInfo folder)
		{
			if (!folder.Exists)
			{
				folder.Create();
				folder.Refresh();
			}
			return folder;
		}

		private static string ProductFolder
		{
			get
			{
				ApplicationInformation info = ApplicationInformation.Instance;
				return info != null && !string.IsNullOrEmpty(info.Name) ? info.Name : "Catalyst";
			}
		}
	}
}
