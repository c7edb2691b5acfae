using System;
using System.Threading;

namespace Autodesk.Catalyst.Components.Core.Utility
{
	/// <summary>
	/// A single-threaded-apartment worker that runs RTFConvertorSTA requests for a thread that may
	/// not host the rich-text control itself. The caller sets Type and the RTFConvertorSTA inputs,
	/// sets MainThreadSignal and waits on ChildThreadSignal, which the worker sets when done.
	/// </summary>
	internal class STAThread
	{
		public enum ThreadType
		{
			ApplyText,
			ApplyFontStyle,
			ApplyFontSize,
			ApplyFontColor,
			ApplyFontName,
			GetText,
			GetWrappedText,
			GetFontStyle,
			GetFontSize,
			GetFontColor,
			GetFontName,
		}

		public ThreadType Type;
		public readonly AutoResetEvent MainThreadSignal = new AutoResetEvent(false);
		public readonly AutoResetEvent ChildThreadSignal = new AutoResetEvent(false);
		public readonly Thread WorkerThread;

		public STAThread()
		{
			WorkerThread = new Thread(Run);
			WorkerThread.SetApartmentState(ApartmentState.STA);
			// A background thread does not keep the program alive once its other threads end.
			WorkerThread.IsBackground = true;
			WorkerThread.Start();
		}

		private void Run()
		{
			while (true)
			{
				MainThreadSignal.WaitOne();
				try
				{
					switch (Type)
					{
					case ThreadType.ApplyText: RTFConvertorSTA.ApplyText(); break;
					case ThreadType.ApplyFontStyle: RTFConvertorSTA.ApplyFontStyle(); break;
					case ThreadType.ApplyFontSize: RTFConvertorSTA.ApplyFontSize(); break;
					case ThreadType.ApplyFontColor: RTFConvertorSTA.ApplyFontColor(); break;
					case ThreadType.ApplyFontName: RTFConvertorSTA.ApplyFontName(); break;
					case ThreadType.GetText: RTFConvertorSTA.GetText(); break;
					case ThreadType.GetWrappedText: RTFConvertorSTA.GetWrappedText(); break;
					case ThreadType.GetFontStyle: RTFConvertorSTA.GetFontStyle(); break;
					case ThreadType.GetFontSize: RTFConvertorSTA.GetFontSize(); break;
					case ThreadType.GetFontColor: RTFConvertorSTA.GetFontColor(); break;
					case ThreadType.GetFontName: RTFConvertorSTA.GetFontName(); break;
					}
				}
				finally
				{
					// The caller is released even when the request failed, so it never hangs.
					ChildThreadSignal.Set();
				}
			}
		}
	}
}
