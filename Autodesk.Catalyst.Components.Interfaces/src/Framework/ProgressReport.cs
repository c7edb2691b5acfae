using System;

namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <forDev>
    /// The ProgressReportString is the legacy way to receive progress reports, the better way is to use the
    /// ProgressReport class.
    /// </forDev>
    public class ProgressReport
    {

        /// <summary>
        /// No range checks are applied; callers set any step number or step progress.
        /// </summary>
        public int CurrentStep
        {
            get { return mCurrentStep; }
            set { mCurrentStep = value; }
        }

        public float StepProgress
        {
            get { return mStepProgress; }
            set { mStepProgress = value; }
        }

        public string TopText
        {
            get { return mTopText; }
            set { mTopText = value; }
        }

        public string BottomText
        {
            get { return mBottomText; }
            set { mBottomText = value; }
        }

        private int mCurrentStep;
        private float mStepProgress;
        /// <summary>
        /// The texts start empty rather than null.
        /// </summary>
        private string mTopText = string.Empty;
        private string mBottomText = string.Empty;
    }

    /// <forDev>
    /// The ProgressReportString is the legacy way to receive progress reports, the better way is to use the
    /// ProgressReport class.
    /// </forDev>
    public class RealisiticProgressReport : ProgressReport
    {
        #region Public classes, enums, structs

        // Enums
        public enum ProgressType
        {
            InteractiveProgress,
            SnapShotProgress,
            kSnapShotPass = SnapShotProgress
        };
        #endregion

        /// <summary>
        /// Adds a time-limit flag and the kind of progress, interactive or snapshot, to the basic
        /// report.
        /// </summary>
        public bool TimeLimitReached
        {
            get { return mTimeLimitReached; }
            set { mTimeLimitReached = value; }
        }

        public ProgressType Type
        {
            get { return mProgressType; }
            set { mProgressType = value; }
        }

        private bool mTimeLimitReached;
        private ProgressType mProgressType;

    }
}
