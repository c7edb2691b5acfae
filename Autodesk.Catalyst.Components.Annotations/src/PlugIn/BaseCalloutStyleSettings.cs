/*
 * Holds the default look of a callout as plain fields behind read-write properties that implement
 * IBillboardSettings. Nothing here checks or links the values. Each setter stores what it is
 * given, so a reader gets the last value written or the field's initial value.
 */
using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Annotations.Interface;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Shapes.Objects.Arrowheads;

namespace Autodesk.Catalyst.Components.Annotations.PlugIn
{
    /// <summary>
    /// The look a new callout takes when it is made from settings rather than from a style: a
    /// black outlined white rectangle with a simple line leader ending in a filled arrow.
    /// Derived settings change the protected fields in their constructors.
    /// </summary>
    public class BaseCalloutStyleSettings : IBillboardSettings
    {
        protected Color mFillColor = Color.White;
        protected Color mLineColor = Color.Black;
        protected float mLineWeight = 1.0f;
        /// <summary>
        /// Shapes and arrowheads are chosen by unique identifier: here the ones that the Rectangle
        /// and FilledArrow classes declare.
        /// </summary>
        protected Guid mShapeGuid = Shapes.Objects.BaseShapes.Rectangle.gUniqueIdentifier;
        protected Guid mArrowHeadGuid = FilledArrow.gUniqueIdentifier;
        /// <summary>
        /// The default RTF style formatted with an empty string, so a new callout starts with that
        /// style but no text.
        /// </summary>
        protected string mRTFString = string.Format(Callout.RTF_DEFAULT_STYLE, string.Empty);
        protected bool mAssociateProperty;
        /// <summary>
        /// Stored independently of mAssociateProperty: no setter links the two, so this text stays
        /// as set whether or not the flag is on.
        /// </summary>
        protected string mAssociatedPropertyString = "Manual Text";
        protected bool mNoBorder;
        protected LeaderType mLeaderType = LeaderType.SimpleLine;
        protected bool mLockPosition;
        protected bool mHalo;
        /// <summary>
        /// Defaults to 2 although mHalo starts false; the gap and the halo flag are stored
        /// separately.
        /// </summary>
        protected float mHaloGap = 2.0f;
        protected bool mOnTop;

        public Color FillColor { get { return mFillColor; } set { mFillColor = value; } }

        public Color LineColor { get { return mLineColor; } set { mLineColor = value; } }

        public float LineWeight { get { return mLineWeight; } set { mLineWeight = value; } }

        public Guid ShapeGuid { get { return mShapeGuid; } set { mShapeGuid = value; } }

        public Guid ArrowHeadGuid { get { return mArrowHeadGuid; } set { mArrowHeadGuid = value; } }

        public string RTFString { get { return mRTFString; } set { mRTFString = value; } }

        public bool AssociateProperty { get { return mAssociateProperty; } set { mAssociateProperty = value; } }

        public string AssociatedPropertyString { get { return mAssociatedPropertyString; } set { mAssociatedPropertyString = value; } }

        public bool NoBorder { get { return mNoBorder; } set { mNoBorder = value; } }

        public LeaderType LeaderType { get { return mLeaderType; } set { mLeaderType = value; } }

        public bool LockPosition { get { return mLockPosition; } set { mLockPosition = value; } }

        public bool Halo { get { return mHalo; } set { mHalo = value; } }

        public float HaloGap { get { return mHaloGap; } set { mHaloGap = value; } }

        public bool OnTop { get { return mOnTop; } set { mOnTop = value; } }
    }
}
