/*
 * Holds the drawing values that every annotation style shares and carries them along three paths:
 * copying from another style, reading an element of the standard styles file, and saving and
 * loading through the storage stream. Save and Load both handle the base Style inside a "Style"
 * base section first and then the eight values by name in the same order, so a value added to one
 * must be added to the other. A new style starts with a white fill, a black outline, a line weight
 * of 1, no halo with a gap of 0, and all flags off.
 */
using System.Drawing;
using System.Globalization;
using System.Xml;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Utils;
using Globals = Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    /// <summary>
    /// What the styles of the annotations (callouts, labels, arrows, trails, tables) share: fill
    /// and outline colors, line weight, halo, keeping on top, border and pinning.
    /// </summary>
    public abstract class AnnotationStyle : Style
    {
        private Color mFillColor = Color.White;
        private Color mOutlineColor = Color.Black;
        private float mLineWeight = 1.0f;
        /// <summary>
        /// The gap is only written into the description when Halo is set.
        /// </summary>
        private float mHaloGap;
        private bool mHalo;
        private bool mOnTop;
        private bool mNoBorder;
        private bool mLockPosition;

        protected AnnotationStyle(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        protected AnnotationStyle(IStyleAsset styleAsset, string displayName, string description)
            : base(styleAsset, displayName, description)
        {
        }

        public Color FillColor
        {
            get { return mFillColor; }
            set { mFillColor = value; }
        }

        public Color OutlineColor
        {
            get { return mOutlineColor; }
            set { mOutlineColor = value; }
        }

        public float LineWeight
        {
            get { return mLineWeight; }
            set { mLineWeight = value; }
        }

        public float HaloGap
        {
            get { return mHaloGap; }
            set { mHaloGap = value; }
        }

        public bool Halo
        {
            get { return mHalo; }
            set { mHalo = value; }
        }

        public bool OnTop
        {
            get { return mOnTop; }
            set { mOnTop = value; }
        }

        public bool NoBorder
        {
            get { return mNoBorder; }
            set { mNoBorder = value; }
        }

        public bool LockPosition
        {
            get { return mLockPosition; }
            set { mLockPosition = value; }
        }

        /// <summary>
        /// The shared values are told by the traits of each kind of annotation, so the base has
        /// none of its own.
        /// </summary>
        public override bool HasAttribute(ITraitType type)
        {
            // Returns false for every trait type.
            return false;
        }

        /// <summary>
        /// Adds the halo and the keeping on top to the description.
        /// </summary>
        public override void UpdateDescription()
        {
            // Appends to the current Description rather than replacing it, so the base text must
            // already be in place before this runs.
            if (Halo)
            {
                // The halo gap is formatted into the localized text, so a gap of 2.5 appears as
                // that number in the description.
                Description += string.Format(Globals.AStyleDescription_HaloGap, HaloGap);
            }
            if (OnTop)
            {
                Description += Globals.AStyleDescription_KeepOnTop;
            }
        }

        public override void CopyFrom(Style sourceStyle)
        {
            // The base values are always copied; the shared values are copied only when the source
            // is also an annotation style, and otherwise keep their current values.
            base.CopyFrom(sourceStyle);
            AnnotationStyle source = sourceStyle as AnnotationStyle;
            if (source != null)
            {
                FillColor = source.FillColor;
                OutlineColor = source.OutlineColor;
                LineWeight = source.LineWeight;
                HaloGap = source.HaloGap;
                Halo = source.Halo;
                OnTop = source.OnTop;
                NoBorder = source.NoBorder;
                LockPosition = source.LockPosition;
            }
        }

        /// <summary>
        /// Reads the shared values of a style of the standard styles file; a value the element
        /// does not have stays as it was.
        /// </summary>
        public override void LoadDataFromXML(XmlElement element)
        {
            base.LoadDataFromXML(element);

            // GetAttribute gives an empty string for a missing attribute, so a missing color and
            // an empty one are both skipped.
            string value = element.GetAttribute(Globals.StdAStyle_xmlNameFillColor);
            if (!string.IsNullOrEmpty(value))
            {
                FillColor = StdStyleReaderUtility.ConvertStringToRGB(value);
            }
            value = element.GetAttribute(Globals.StdAStyle_xmlNameOutlineColor);
            if (!string.IsNullOrEmpty(value))
            {
                OutlineColor = StdStyleReaderUtility.ConvertStringToRGB(value);
            }
            float number;
            value = element.GetAttribute(Globals.StdAStyle_xmlNameOutlineWidth);
            // Parsed with the invariant culture, so "0.5" reads the same under any locale; a value
            // that does not parse leaves LineWeight unchanged.
            if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                LineWeight = number;
            }
            value = element.GetAttribute(Globals.StdAStyle_xmlNameHaloGap);
            if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                HaloGap = number;
                // The file has no separate halo switch: a gap of 2.5 turns the halo on, while a
                // gap of 0 or less turns it off but is still stored.
                Halo = number > 0;
            }
            bool flag;
            value = element.GetAttribute(Globals.StdAStyle_xmlNameKeepOnTop);
            // bool.TryParse accepts only "true" or "false" in any letter case; any other text
            // leaves OnTop unchanged. NoBorder and LockPosition are not read here and keep their
            // values.
            if (bool.TryParse(value, out flag))
            {
                OnTop = flag;
            }
        }

        public override void Save(IStorageContext context)
        {
            // The base class writes into its own named section, which keeps its names apart from
            // this class's names; PopBase has to follow before this class's own values are
            // written.
            context.CurrentStream.PushBase("Style");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveColor("FillColor", mFillColor);
            context.CurrentStream.SaveColor("OutlineColor", mOutlineColor);
            context.CurrentStream.SaveFloat("LineWeight", mLineWeight);
            context.CurrentStream.SaveFloat("HaloGap", mHaloGap);
            context.CurrentStream.SaveBoolean("Halo", mHalo);
            context.CurrentStream.SaveBoolean("OnTop", mOnTop);
            context.CurrentStream.SaveBoolean("NoBorder", mNoBorder);
            context.CurrentStream.SaveBoolean("LockPosition", mLockPosition);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("Style");
            base.Load(context);
            context.CurrentStream.PopBase();
            // Reads straight into the fields, so no setter runs while loading.
            context.CurrentStream.LoadColor("FillColor", out mFillColor);
            context.CurrentStream.LoadColor("OutlineColor", out mOutlineColor);
            context.CurrentStream.LoadFloat("LineWeight", out mLineWeight);
            context.CurrentStream.LoadFloat("HaloGap", out mHaloGap);
            context.CurrentStream.LoadBoolean("Halo", out mHalo);
            context.CurrentStream.LoadBoolean("OnTop", out mOnTop);
            context.CurrentStream.LoadBoolean("NoBorder", out mNoBorder);
            context.CurrentStream.LoadBoolean("LockPosition", out mLockPosition);
        }
    }
}
