using System;

using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Interfaces.Controls.Handlers
{
	/// <summary>
    /// This interface is used to define the base interface for GUI handlers that are responsible for reporting progress to users with the ability to abort operations.
	/// </summary>
	public interface IProgressAndAbortHandler
	{
		/// <summary>
		/// This method begins the progress and abort reporting process.  
		/// A set of data called a ProgressAndAbortSetting defining the range of steps, the ability to abort, and user display attributes is passed to configure the
		/// progress reporting GUI.
		/// </summary>
		void OnBeginProgressReporting( ProgressAndAbortSettings settings );

	    /// <summary>
	    /// Report current progress step.
	    /// </summary>
	    /// <param name="progressReport">ProgressReport</param>
	    void OnProgressReport( ProgressReport progressReport );

	    /// <summary>
	    /// End a progress report.
	    /// </summary>
	    void OnEndProgressReport();

	    /// <summary>
	    /// Show the progress report dialog.
	    /// </summary>
	    void OnShowDialog();

	    /// <summary>
	    /// An Abort occured, return any way to handle it. 
	    /// </summary>
	    /// <param name="abortInfo"></param>
	    /// <returns></returns>
	    UserOperationResult OnAbort( AbortInformation abortInfo );

		/// <summary>
		/// When a user hits cancel, this event is broadcast.
		/// </summary>
		event EventHandler OnUserCancel;

	}

}
