namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// This class is used to communicate settings between a requestor of progress reporting, and the handler through which details are displayed to the user.
    /// </summary>
    public class ProgressAndAbortSettings
	{
        /// <summary>
        /// Primary constructor for this class.
        /// </summary>
        /// <param name="firstStep">First step of the progress handler's display range</param>
        /// <param name="lastStep">Last display step</param>
        /// <param name="ability">Whether or not abort requests are allowed/desired during the progress report</param>
        /// <param name="dlgTitle">Title string to display</param>
        /// <param name="topText">First description text to display</param>
        /// <param name="bottomText">Second description text to display</param>
        public ProgressAndAbortSettings(int firstStep, int lastStep, ProgressAndAbortAbility ability,
                                        string dlgTitle, string topText, string bottomText)
		{
            // No validation is done: firstStep may exceed lastStep, and null strings are stored as
            // given. All values are fixed after construction.
            this.mFirstStep = firstStep;
            this.mLastStep = lastStep;
            this.mAbility = ability;
            this.mProgressDialogTitle = dlgTitle;
            this.mTopText = topText;
            this.mBottomText = bottomText;
		}

        /// <summary>
        /// Read-only variable for the first step display parameter used in this dialog.
        /// </summary>
		public int FirstStep
		{
			get { return mFirstStep; }
		}

        /// <summary>
        /// Read-only variable for the last step display parameter used in this dialog.
        /// </summary>
		public int LastStep
		{
			get { return mLastStep; }
		}

        /// <summary>
        /// Read-only variable representing the abort-allowed setting for this dialog.
        /// </summary>
		public ProgressAndAbortAbility Ability
		{
			get { return mAbility; }
		}

        /// <summary>
        /// Read-only variable mentioning the progress dialog title for this dialog.
        /// </summary>
		public string ProgressDialogTitle
		{
			get { return mProgressDialogTitle; }
		}

        /// <summary>
        /// Read-only variable with the top line text for this dialog.
        /// </summary>
		public string TopText
		{
			get { return mTopText; }
		}

        /// <summary>
        /// Read-only variable with the bottom text for this dialog.
        /// </summary>
		public string BottomText
		{
			get { return mBottomText; }
		}
		

		#region Member Variables

        /// <summary>
        /// These defaults never survive, because the only constructor assigns every field. Null
        /// arguments are therefore not replaced by empty strings or None.
        /// </summary>
        private int mFirstStep = 0;
        private int mLastStep = 0;
        private ProgressAndAbortAbility mAbility = ProgressAndAbortAbility.None;
        private string mProgressDialogTitle = string.Empty;
        private string mTopText = string.Empty;
        private string mBottomText = string.Empty;
		#endregion

    }

}
