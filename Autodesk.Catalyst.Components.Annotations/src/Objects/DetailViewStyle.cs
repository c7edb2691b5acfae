/*
 * Extends the callout style with four detail-view settings: aspect-ratio lock, scale, association
 * and focal lock. Copying, saving, loading and XML parsing each run the callout part through the
 * base call first and then handle these fields, but the description list is built here rather than
 * taken from CalloutStyle. Saved data nests the callout part under a "CalloutStyle" scope, ahead
 * of the four extra keys.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Xml;
using Autodesk.Catalyst.Components.Annotations.Properties;
using Autodesk.Catalyst.Components.Annotations.Traits.DetailViewTraits;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.PlugIn;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Utils;
using Autodesk.Catalyst.Components.Shapes.Objects.BaseShapes;
using Resources = Autodesk.Catalyst.Components.Annotations.Properties.Resources;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// Adds no trait handling of its own, so HasAttribute and GetAttributeValue answer only the
    /// callout traits inherited from CalloutStyle.
    /// </summary>
    public class DetailViewStyle : CalloutStyle
    {
        /// <summary>
        /// Neither constructor changes these initializers, so every instance starts with the aspect
        /// ratio locked, scale 2, associated and focal point locked.
        /// </summary>
        private bool mLockAspectRatio = true;
        private float mScale = 2f;
        private bool mAssociated = true;
        private bool mFocalLocked = true;
        
        /// <summary>
        /// Intialization from the trait creation process, or StorageCreator.
        /// </summary>
        /// <param name="context">Registered type activation context.</param>
        public DetailViewStyle(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        /// <summary>
        /// Use this constructor to create new detail view style templates.
        /// </summary>
        /// <param name="styleAsset">style asset.</param>
        /// <param name="name">Style name.</param>
        /// <param name="description">Style description.</param>
        public DetailViewStyle(IStyleAsset styleAsset, string name, string description)
            : base(styleAsset, name, description)
        {
            // Replaces the callout defaults with a cone leader, a circle shape, an empty fill
            // colour and no auto fit. The activation-context constructor skips this step, so an
            // object made that way keeps the rectangle, simple line and AutoFit true until Load or
            // CopyFrom replaces them.
            LeaderType = LeaderType.Cone;
            ShapeGuid = Circle.gUniqueIdentifier;
            FillColor = Color.Empty;
            AutoFit = false;
            Icon = new Bitmap(Autodesk.Catalyst.Components.Annotations.Properties.Resources.DetailView_Custom);
        }

        /// <summary>
        /// Preserve the apect ratio of the DetailView object.
        /// </summary>
        public bool LockAspectRatio
        {
            get { return mLockAspectRatio; }
            set { mLockAspectRatio = value; }
        }

        /// <summary>
        /// The size of the DetailView relative to the DetailBoundary.
        /// </summary>
        public float Scale
        {
            get { return mScale; }
            set { mScale = value; }
        }

        /// <summary>
        /// Whether the DetailView is associated to a DetailBoundary based in 3D space.
        /// </summary>
        public bool Associated
        {
            get { return mAssociated; }
            set { mAssociated = value; }
        }

        /// <summary>
        /// Whether the focal point is locked.
        /// </summary>
        public bool FocalLocked
        {
            get { return mFocalLocked; }
            set { mFocalLocked = value; }
        }

        public override void CopyFrom(Style sourceStyle)
        {
            base.CopyFrom(sourceStyle);
            var detailViewStyle = sourceStyle as DetailViewStyle;
            if (detailViewStyle != null)
            {
                LockAspectRatio = detailViewStyle.LockAspectRatio;
                // Reads the field directly; it holds the same value that Scale returns.
                Scale = detailViewStyle.mScale;
                Associated = detailViewStyle.Associated;
                FocalLocked = detailViewStyle.FocalLocked;
            }
        }

        protected override Style NewInstance(IStyleAsset styleAsset)
        {
            return new DetailViewStyle(styleAsset, this.DisplayName, this.Description);
        }
            
        public override string CollectionName
        {
            get
            {
                return Resources.DetailViewDefaultName;
            }
        }

        public override void LoadDataFromXML(XmlElement element)
        {
            base.LoadDataFromXML(element);
            var attributeString = element.GetAttribute(Globals.StdAStyle_xmlNameScale);
            if (!string.IsNullOrEmpty(attributeString))
            {
                // Parsed with the invariant culture, so "2.5" reads as 2.5 on any machine locale,
                // then narrowed to float. Text that is not a number throws FormatException.
                Scale = (float)Convert.ToDouble(attributeString, CultureInfo.InvariantCulture);
            }

            attributeString = element.GetAttribute(Globals.StdAStyle_xmlNameLockFocal);
            if (!string.IsNullOrEmpty(attributeString))
            {
                // Convert.ToBoolean accepts only True or False, in any letter case.
                FocalLocked = Convert.ToBoolean(attributeString);
            }

            attributeString = element.GetAttribute(Globals.StdAStyle_xmlNameAssociate);
            if (!string.IsNullOrEmpty(attributeString))
            {
                Associated = Convert.ToBoolean(attributeString);
            }
        }

        /// <summary>
        /// Like the callout version, this appends to the current Description. Instead of calling
        /// CalloutStyle.UpdateDescription, it builds its own list: the font and auto-size fragments
        /// are left out, and the halo, on-top and pin-to-screen fragments are added here. The halo
        /// gap appears only when Halo is on.
        /// </summary>
        public override void UpdateDescription()
        {
            // shape
            string shapeName = StdStyleReaderUtility.GetShapeDisplayName(ShapeGuid);
            Description += string.Format(
                Globals.AStyleDescription_Shape, shapeName);

            // Colors   
            Description +=
                string.Format(
                    Globals.AStyleDescription_FillColor,
                    FillColor.R, FillColor.G, FillColor.B);

            Description +=
                string.Format(
                    Globals.AStyleDescription_Outline,
                    OutlineColor.R, OutlineColor.G, OutlineColor.B,LineWeight);

            // ArrowHead
            Description +=
                string.Format(
                    Globals.AStyleDescription_Arrowhead,
                    StdStyleReaderUtility.GetArrowheadDisplayName(ArrowHeadGuid));

            //Leader
            Description +=
                string.Format(
                    Globals.AStyleDescription_Leader,
                    GetLeaderTypeName(LeaderType));
            // Scale
            Description += string.Format(
                Globals.AStyleDescription_Scale, Scale);

            // Lock 
            if (LockAspectRatio)
            {
                Description += string.Format(Globals.AStyleDescription_LockAspectRatio);
            }
            // Focal Locked
            if (FocalLocked)
            {
                Description += string.Format(Globals.AStyleDescription_LockFocal);
            }

            //Associate 
            if (Associated)
            {
                Description += string.Format(Globals.AStyleDescription_Associate);
            }

            // Halo and on top
            if (Halo)
            {
                Description += string.Format(Globals.AStyleDescription_HaloGap, HaloGap);
            }
            if (OnTop)
            {
                Description += Globals.AStyleDescription_KeepOnTop;
            }
            if (LockPosition)
            {
                Description += Globals.AStyleDescription_PinToScreen;
            }
            // Remove anyExtra _,_
            Description = Description.Remove(Description.Length - 2, 2);

            // End description
            Description += Globals.AStyleDescription_End;
        }


        /// <summary>
        /// Save the object to stream.
        /// </summary>
        /// <param name="context">Storage context.</param>
        public override void Save(IStorageContext context)
        {
            // The callout data goes inside a "CalloutStyle" scope that matches the one Load opens.
            // The four detail-view values follow in the same order that Load reads them.
            context.CurrentStream.PushBase("CalloutStyle");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveBoolean("LockAspectRatio", mLockAspectRatio);
            context.CurrentStream.SaveFloat("Scale", mScale);
            context.CurrentStream.SaveBoolean("Associated", mAssociated);
            context.CurrentStream.SaveBoolean("FocalLocked", mFocalLocked);
        }

        /// <summary>
        /// Load the object from stream.
        /// </summary>
        /// <param name="context">Storage context.</param>
        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("CalloutStyle");
            base.Load(context);
            context.CurrentStream.PopBase();
            // No version check happens here: these four keys are always read after the callout
            // data, whose own versions are handled in the base Load.
            context.CurrentStream.LoadBoolean("LockAspectRatio", out mLockAspectRatio);
            context.CurrentStream.LoadFloat("Scale", out mScale);
            context.CurrentStream.LoadBoolean("Associated", out mAssociated);
            context.CurrentStream.LoadBoolean("FocalLocked", out mFocalLocked);
        }
    }
}
