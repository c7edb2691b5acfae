/*
 * A label style for image labels that adds one stored setting, LockAspectRatio, on top of
 * LabelStyle. It extends the style's trait lookup so that the image-label aspect-ratio trait is
 * both reported and answered from that setting. It also copies the setting between image styles,
 * writes it into the style description, and saves and loads it after the LabelStyle section.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.PlugIn;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
using LabelTraits = Autodesk.Catalyst.Components.Annotations.Traits.LabelTraits;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    public class ImageLabelStyle : LabelStyle
    {
        #region Constructors

        public ImageLabelStyle(Interfaces.Types.IRegisteredTypeActivationContext context) : base(context) { }

        public ImageLabelStyle(IStyleAsset styleAsset, string name, string description)
            : base(styleAsset, name, description)
        {
            //Because an image is displayed on this label, do not autofit the size of the label
            AutoFit = false;

            // Default the image label icon.
            Icon = new System.Drawing.Bitmap(Properties.Resources.ImageLabel_Custom);
        }

        #endregion

        /// <summary>
        /// Defaults to true for new styles; CopyFrom and Load overwrite it.
        /// </summary>
        private bool mLockAspectRatio = true;

        public bool LockAspectRatio
        {
            get { return mLockAspectRatio; }
            set { mLockAspectRatio = value; }
        }

        public override string CollectionName
        {
            get
            {
                return Properties.Resources.ImageLabelDefaultName;
            }
        }

        public override IStyleHandle CreateStyleHandle(IStorageProvider provider)
        {
            return new ImageLabelStyleHandle(provider, this);
        }

        public override bool HasAttribute(ITraitType type)
        {
            bool rValue = base.HasAttribute(type);
            // Adds the image aspect-ratio trait to whatever LabelStyle already reports.
            if (type == LabelTraits.ImageLabelLockAspectRatioTraitType.Instance)
            {
                rValue = true;
            }
            return rValue;
        }

        public override ITrait GetAttributeValue(ITrait referenceTrait)
        {
            ITrait rTrait = null;
            ITraitType type = referenceTrait.Type;
            // Answers the aspect-ratio trait from this style's LockAspectRatio for the requesting
            // owner; every other trait type is passed to LabelStyle.
            if (type == LabelTraits.ImageLabelLockAspectRatioTraitType.Instance)
            {
                rTrait = new LabelTraits.ImageLabelLockAspectRatioTrait(referenceTrait.Owner, LockAspectRatio);
            }
            else
            {
                rTrait = base.GetAttributeValue(referenceTrait);
            }
            return rTrait;
        }

        public override void CopyFrom(Style sourceStyle)
        {
            base.CopyFrom(sourceStyle);

            // A source that is a LabelStyle but not an ImageLabelStyle leaves LockAspectRatio
            // unchanged after the base copy.
            ImageLabelStyle sourceImageLabelStyle = sourceStyle as ImageLabelStyle;

            if (sourceImageLabelStyle != null)
            {
                LockAspectRatio = sourceImageLabelStyle.LockAspectRatio;
            }
        }

        protected override Style NewInstance(IStyleAsset asset)
        {
            // Creates an ImageLabelStyle rather than a LabelStyle, so the new instance gets
            // AutoFit off and the image label icon.
            return new ImageLabelStyle(asset, DisplayName, Description);
        }

        public override void UpdateDescription()
        {
            // Builds the whole description here without calling LabelStyle.UpdateDescription, so
            // fill color, fonts and auto-size are not listed; only the shape, outline, aspect
            // lock, halo, on-top and pin-to-screen parts appear.
            string shapeStyleName = Model.Utils.StdStyleReaderUtility.GetShapeDisplayName(this.ShapeGuid);
            Description = string.Format(Interfaces.PlugIn.Globals.AStyleDescription_Shape, shapeStyleName);

            Description += string.Format(Interfaces.PlugIn.Globals.AStyleDescription_Outline, OutlineColor.R, OutlineColor.G, OutlineColor.B, LineWeight);

            if (LockAspectRatio)
            {
                Description += string.Format(Interfaces.PlugIn.Globals.AStyleDescription_LockAspectRatio);
            }

            if (Halo)
            {
                Description += string.Format(Interfaces.PlugIn.Globals.AStyleDescription_HaloGap, HaloGap);
            }
            if (OnTop)
            {
                Description += Interfaces.PlugIn.Globals.AStyleDescription_KeepOnTop;
            }
            if (LockPosition)
            {
                Description += Interfaces.PlugIn.Globals.AStyleDescription_PinToScreen;
            }

            //Remove trailing comma and whitespace
            Description = Description.Remove(Description.Length - 2, 2);

            // The closing text is added only after the last two characters have been cut, so it is
            // never trimmed itself.
            Description += Interfaces.PlugIn.Globals.AStyleDescription_End;
        }

        public override void Save(IStorageContext context)
        {
            // Save and Load use the same order, the LabelStyle section first and then the
            // LockAspectRatio boolean, and the two must stay in step.
            context.CurrentStream.PushBase("LabelStyle");

            base.Save(context);

            context.CurrentStream.PopBase();

            context.CurrentStream.SaveBoolean("LockAspectRatio", this.mLockAspectRatio);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("LabelStyle");

            base.Load(context);

            context.CurrentStream.PopBase();

            // Read without a version check, so every stored image label style is expected to
            // contain this value.
            context.CurrentStream.LoadBoolean("LockAspectRatio", out this.mLockAspectRatio);
        }
    }
}
