/*
 * Holds style defaults for DV callouts: a cone leader, a circle shape and no fill color, with
 * locked aspect ratio, a scale of 2, and the associated and focal-locked flags set to true. A
 * shared Instance carries these defaults, and each setter only stores the new value.
 */
using System.Drawing;

using Autodesk.Catalyst.Components.Annotations.Objects;

namespace Autodesk.Catalyst.Components.Annotations.PlugIn
{
    public class DVStyleSettings : BaseCalloutStyleSettings
    {
        public static readonly DVStyleSettings Instance = new DVStyleSettings();

        private bool mLockAspectRatio = true;
        private float mScale = 2f;
        private bool mAssociated = true;
        private bool mFocalLocked = true;

        public DVStyleSettings()
        {
            mLeaderType = LeaderType.Cone;
            mShapeGuid = Shapes.Objects.BaseShapes.Circle.gUniqueIdentifier;
            // Color.Empty means no fill color is set, and its IsEmpty is true.
            mFillColor = Color.Empty;
        }

        public bool LockAspectRatio
        {
            get { return mLockAspectRatio; }
            set {
                if (mLockAspectRatio != value) {
                    mLockAspectRatio = value;
                }
            }
        }

        public float Scale
        {
            get { return mScale; }
            set {
                // This is an exact float comparison, so even a tiny difference replaces the stored
                // scale.
                if (mScale != value) {
                    mScale = value;
                }
            }
        }

        public bool Associated
        {
            get { return mAssociated; }
            set {
                if (mAssociated != value) {
                    mAssociated = value;
                }
            }
        }

        public bool FocalLocked
        {
            get { return mFocalLocked; }
            set {
                if (mFocalLocked != value) {
                    mFocalLocked = value;
                }
            }
        }
    }
}
