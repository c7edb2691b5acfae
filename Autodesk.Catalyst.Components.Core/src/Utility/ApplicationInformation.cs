using System.Drawing;

namespace Autodesk.Catalyst.Components.Core.Utility
{
	/// <summary>
	/// The product's names, versions and images, given by the program that runs; Instance is the
	/// one the program set at its start.
	/// </summary>
	public abstract class ApplicationInformation
	{
		public static ApplicationInformation Instance { get; set; }

		/// <summary>
		/// True while performance counters are being recorded.
		/// </summary>
		public static bool IsPerfMonActive { get; set; }

		/// <summary>
		/// True while files are being checked as they load, which reports problems that a
		/// normal load passes over.
		/// </summary>
		public static bool UsingFileValidation { get; set; }

		public abstract string Name { get; }
		public abstract string ShortName { get; }
		public abstract string CopyrightName { get; }
		public abstract string Trademarks { get; }
		public abstract int MajorVersion { get; }
		public abstract int MinorVersion { get; }
		public abstract int BuildVersion { get; }
		public abstract int RevisionVersion { get; }
		public abstract string ProductReleaseVersion { get; }
		public abstract string ProductNameInRegistry { get; }
		public abstract string ProductVersionInRegistry { get; }
		public abstract string ProductOnlineHelpAppID { get; }
		public abstract string ProductOnlineSearchAppID { get; }
		public abstract Image SplashScreen { get; }
		public abstract Image AboutImage { get; }

		/// <summary>
		/// The mode the program was started in, such as a reduced set of plug-ins; null or empty
		/// for the normal mode.
		/// </summary>
		public virtual string OperationalMode
		{
			get { return null; }
		}
	}
}
