using System;
using System.IO;

namespace Autodesk.Catalyst.Components.Core.Utility
{
	/// <summary>
	/// A file name in this process's own temporary folder, which is removed when the process ends.
	/// Acquiring a name creates no file.
	/// </summary>
	public class TemporaryFile
	{
		private readonly string mFullName;

		private TemporaryFile(string fullName)
		{
			mFullName = fullName;
		}

		public string FullName
		{
			get { return mFullName; }
		}

		public static implicit operator string(TemporaryFile file)
		{
			return file == null ? null : file.mFullName;
		}

		public DateTime LastWriteTimeUtc
		{
			get { return File.GetLastWriteTimeUtc(mFullName); }
		}

		/// <summary>
		/// Removes the file, if there is one.
		/// </summary>
		public void Delete()
		{
			File.Delete(mFullName);
		}

		public override string ToString()
		{
			return mFullName;
		}

		/// <summary>
		/// A new unique name with no extension.
		/// </summary>
		public static TemporaryFile Acquire()
		{
			return Acquire(string.Empty, string.Empty);
		}

		/// <summary>
		/// A new unique name: the prefix, a unique part, then the extension (with its dot).
		/// </summary>
		public static TemporaryFile Acquire(string prefix, string extension)
		{
			return AcquireByName(prefix + Guid.NewGuid().ToString("N") + extension);
		}

		public static TemporaryFile AcquireByExtension(string extension)
		{
			return Acquire(string.Empty, extension);
		}

		/// <summary>
		/// The given file name in the temporary folder; acquiring one name twice gives the same
		/// file.
		/// </summary>
		public static TemporaryFile AcquireByName(string name)
		{
			return new TemporaryFile(Path.Combine(Folder, name));
		}

		private static string Folder
		{
			get
			{
				lock (typeof(TemporaryFile))
				{
					if (mFolder == null)
					{
						mFolder = Path.Combine(Path.GetTempPath(), "Catalyst." + System.Diagnostics.Process.GetCurrentProcess().Id + "." + Guid.NewGuid().ToString("N").Substring(0, 8));
						Directory.CreateDirectory(mFolder);
						AppDomain.CurrentDomain.ProcessExit += delegate
						{
							try { Directory.Delete(mFolder, true); }
							catch (IOException) { }
							catch (UnauthorizedAccessException) { }
						};
					}
					return mFolder;
				}
			}
		}

		private static string mFolder;
	}
}
