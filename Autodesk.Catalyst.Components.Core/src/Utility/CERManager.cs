using System;
using System.IO;
using System.Text;

namespace Autodesk.Catalyst.Components.Core.Utility
{
	/// <summary>
	/// The command history: one line per command run, kept in a file that a crash report copies.
	/// </summary>
	public class CommandHistoryLogger
	{
		private readonly string mLogFilePathName;
		private StreamWriter mWriter;

		public CommandHistoryLogger(string logFilePathName)
		{
			mLogFilePathName = logFilePathName;
		}

		/// <summary>
		/// The file the history is written to.
		/// </summary>
		public string LogFilePathName
		{
			get { return mLogFilePathName; }
		}

		/// <summary>
		/// Adds a line to the history, opening the file again if it was closed.
		/// </summary>
		public void WriteLine(string line)
		{
			if (mWriter == null)
			{
				mWriter = new StreamWriter(mLogFilePathName, true, Encoding.UTF8);
				mWriter.AutoFlush = true;
			}
			mWriter.WriteLine(line);
		}

		/// <summary>
		/// Closes the file so that it can be read; the file is created empty if nothing was written.
		/// </summary>
		public void Close()
		{
			if (mWriter != null)
			{
				mWriter.Close();
				mWriter = null;
			}
			else if (!File.Exists(mLogFilePathName))
			{
				File.WriteAllText(mLogFilePathName, string.Empty);
			}
		}
	}

	/// <summary>
	/// The customer error report: once made, an exception nobody handled is written to a report
	/// file with what the program adds (GetApplicationInfo) and a CDATA file (WriteCData).
	/// </summary>
	public abstract class CERManager
	{
		private readonly ApplicationInformation mApplicationInformation;
		private Exception mException;
		protected CommandHistoryLogger mCommandHistoryLogger;

		protected CERManager(ApplicationInformation appInfo)
		{
			mApplicationInformation = appInfo;
			DirectoryInfo folder = Configuration.EnsurePath(Configuration.TemporaryLocation);
			mCommandHistoryLogger = new CommandHistoryLogger(Path.Combine(folder.FullName, "CommandHistory.log"));
			AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
		}

		/// <summary>
		/// The exception being reported; null until one is.
		/// </summary>
		protected Exception Exception
		{
			get { return mException; }
		}

		/// <summary>
		/// The file the report's CDATA is written to, beside the command history.
		/// </summary>
		protected string AppCDATAPath
		{
			get { return Path.Combine(Path.GetDirectoryName(mCommandHistoryLogger.LogFilePathName), "CERData.xml"); }
		}

		/// <summary>
		/// The file the report itself is written to.
		/// </summary>
		private string ReportPath
		{
			get { return Path.Combine(Path.GetDirectoryName(mCommandHistoryLogger.LogFilePathName), "CERReport.xml"); }
		}

		/// <summary>
		/// Closes the command history so that it can be read.
		/// </summary>
		public void CloseCommandHistory()
		{
			mCommandHistoryLogger.Close();
		}

		public abstract string GetApplicationInfo();

		public abstract void WriteCData();

		/// <summary>
		/// Text made safe inside an XML element: markup characters escaped, null gives "".
		/// </summary>
		protected static string StripChars(string text)
		{
			if (text == null)
				return string.Empty;
			StringBuilder result = new StringBuilder(text.Length);
			foreach (char c in text)
			{
				switch (c)
				{
					case '&': result.Append("&amp;"); break;
					case '<': result.Append("&lt;"); break;
					case '>': result.Append("&gt;"); break;
					case '"': result.Append("&quot;"); break;
					case '\'': result.Append("&apos;"); break;
					default: result.Append(c); break;
				}
			}
			return result.ToString();
		}

		/// <summary>
		/// Records the exception and writes the report and its CDATA.
		/// </summary>
		protected virtual void OnException(Exception e)
		{
			mException = e;
			string name = mApplicationInformation != null ? mApplicationInformation.Name : string.Empty;
			StringBuilder report = new StringBuilder();
			report.Append("<CERReport Application=\"").Append(StripChars(name)).Append("\">");
			report.Append(GetApplicationInfo());
			report.Append("</CERReport>");
			File.WriteAllText(ReportPath, report.ToString(), Encoding.UTF8);
			WriteCData();
		}

		private void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			Exception exception = e.ExceptionObject as Exception;
			if (exception == null)
				return;
			try
			{
				OnException(exception);
			}
			catch (Exception)
			{
				// A report that cannot be written must not hide the exception itself.
			}
		}
	}
}
