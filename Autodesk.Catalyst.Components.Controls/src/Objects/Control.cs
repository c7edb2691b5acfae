using System.Drawing;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Controls.Objects
{
    /// <summary>
    /// The logical control: it keeps its own state (text, enabled, visible, icon, tooltips) and
    /// hands every change on to the support the host gives for it, when there is one. The
    /// framework controls that show it register themselves in UnderlyingControls.
    /// </summary>
    public abstract class Control : IControl, IKeyTipSupporter
    {
        #region Members

        private string mUniqueIdentifier;
        private string mText = string.Empty;
        private bool mEnabled = true;
        private bool mVisible = true;
        private Icon mIcon;
        private ToolTips mToolTips;
        private Set<object> mUnderlyingControls = new Set<object>();

        #endregion

        #region Constructor

        protected Control(string uniqueIdentifier)
        {
            mUniqueIdentifier = uniqueIdentifier;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The identifier the control was defined with; several controls may share one.
        /// </summary>
        public string UniqueIdentifier
        {
            get { return mUniqueIdentifier; }
        }

        public virtual string Text
        {
            get { return mText; }
            set
            {
                mText = value;
                ISupportForControl support = Support;
                if (support != null)
                {
                    support.SetText(this, value);
                }
            }
        }

        public virtual bool Enabled
        {
            get { return mEnabled; }
            set
            {
                mEnabled = value;
                ISupportForControl support = Support;
                if (support != null)
                {
                    support.SetEnabled(this, value);
                }
            }
        }

        public virtual bool Visible
        {
            get { return mVisible; }
            set
            {
                mVisible = value;
                ISupportForControl support = Support;
                if (support != null)
                {
                    support.SetVisible(this, value);
                }
            }
        }

        public Icon Icon
        {
            get { return mIcon; }
            set
            {
                mIcon = value;
                ISupportForControl support = Support;
                if (support != null)
                {
                    support.SetIcon(this, value);
                }
            }
        }

        public string KeyTip { get; set; }

        /// <summary>
        /// Free data of the caller, e.g. the value a shared command applies for this control.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// The tooltips of the control; the first FullToolTip is the one shown.
        /// </summary>
        public ToolTips ToolTips
        {
            get
            {
                if (mToolTips == null)
                {
                    mToolTips = new ToolTips(mUniqueIdentifier);
                }
                return mToolTips;
            }
            set { mToolTips = value; }
        }

        /// <summary>
        /// The support of the host for this control, or null when the host shows no controls.
        /// </summary>
        public ISupportForControl Support
        {
            get
            {
                ISupport support = ControlSupport;
                return (support == null) ? null : support.GetSupport(this);
            }
        }

        public Set<object> UnderlyingControls
        {
            get { return mUnderlyingControls; }
        }

        #endregion

        #region Internal

        /// <summary>
        /// The control support of the running application's main window, or null when there is
        /// no window (headless runs) or no application yet.
        /// </summary>
        internal static ISupport ControlSupport
        {
            get
            {
                IApplication application = Singletons.Application;
                if (application == null || application.ClientApplication == null || application.ClientApplication.MDIParent == null)
                {
                    return null;
                }
                return application.ClientApplication.MDIParent.ControlSupport;
            }
        }

        #endregion
    }
}
