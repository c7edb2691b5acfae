/*
 * Builds a contextual ribbon tab for hatching and acts as the handler for its gallery and menu
 * items. CreateHatchingStyleContextCategory builds the whole tab once: a pattern gallery, a
 * line-weight menu, a colour menu with a colour-dialog entry, and scale and angle spinners. User
 * choices reach this class through the gallery's preview calls, the menu-item clicks and the
 * spinners' update events, and each is raised as a typed event. SetPattern, SetScale and SetAngle
 * push outside values back into the controls and do nothing before the tab exists.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Novastar.UI.SectionPlanes.Commands;
using Autodesk.Catalyst.Novastar.UI.SectionPlanes.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Controls
{
    /// <summary>
    /// The contextual "Hatching" ribbon tab: a gallery of patterns, and line weight, line colour,
    /// scale and angle of the hatch. It handles its own controls and raises an event for each
    /// choice the user makes.
    /// </summary>
    internal class HatchingStyleRibbonSelector : IRibbonControlGalleryHandler, IRibbonControlMenuItemHandler
    {
        /// <summary>
        /// One submenu item is made for each of these colours, and each item carries its Color in
        /// its Tag.
        /// </summary>
        private static readonly Color[] StandardColors = { Color.Black, Color.White, Color.Red, Color.Yellow, Color.Green, Color.Cyan, Color.Blue, Color.Magenta };

        private Autodesk.Catalyst.Components.Framework.Objects.Application mApplication;
        private ControlDefinitions mControlDefinitions;
        private RibbonPageCategory mHatchingStyleContextPageCategory;
        private RibbonControlGallery mPatternGallery;
        private HatchingRibbonControlSpinner mScaleSpinner;
        private HatchingRibbonControlSpinner mAngleSpinner;
        /// <summary>
        /// The gallery item previewed last; it is raised on commit and cleared on commit or abort.
        /// </summary>
        private IRibbonControlGalleryItem mPreviewedItem;

        public HatchingStyleRibbonSelector(Autodesk.Catalyst.Components.Framework.Objects.Application application)
        {
            mApplication = application;
            mControlDefinitions = application.ControlManager.ControlContexts[Globals.UniqueIdentifier].ControlDefinitions;
        }

        public event HatchingStylePatternEventHandler OnPatternChanged;
        public event HatchingStyleLineWeightEventHandler OnLineWeightChanged;
        public event HatchingStyleColorEventHandler OnColorChanged;
        public event HatchingStyleAngleEventHandler OnAngleChanged;
        public event HatchingStyleScaleEventHandler OnScaleChanged;

        public RibbonPageCategory HatchingStyleContextPageCategory
        {
            get { return mHatchingStyleContextPageCategory; }
        }

        public void CreateHatchingStyleContextCategory()
        {
            // A second call returns at once, so the tab and its controls are created only once.
            if (null != mHatchingStyleContextPageCategory)
                return;
            mHatchingStyleContextPageCategory = mControlDefinitions.CreateRibbonPageCategory(Globals.RibbonPageCategoryContextHatchingStyle);
            mHatchingStyleContextPageCategory.Text = Statics.RibbonButtonHatchingStyle;
            // Category and page get the largest Order value a ushort can hold.
            mHatchingStyleContextPageCategory.Order = ushort.MaxValue;

            RibbonPage page = mControlDefinitions.CreateRibbonPage(Globals.RibbonPageContextHatchingStyle);
            page.Text = Statics.RibbonButtonHatchingStyle;
            page.Order = ushort.MaxValue;
            page.IsContextualPage = true;
            page.IsMergedContextualPage = false;

            // The patterns
            RibbonPageGroup patternGroup = mControlDefinitions.CreateRibbonPageGroup(Globals.RibbonPatternGalleryGroup);
            patternGroup.Text = Statics.RibbonGalleryHatchingPattern;
            mPatternGallery = mControlDefinitions.CreateRibbonControlGallery(Globals.HatchingStylePatternGallery);
            mPatternGallery.Text = Statics.RibbonGalleryHatchingPattern;
            mPatternGallery.Handler = this;
            // The gallery group is created with the same identifier as the gallery itself.
            RibbonControlGalleryGroup galleryGroup = mControlDefinitions.CreateRibbonControlGalleryGroup(Globals.HatchingStylePatternGallery);
            galleryGroup.Items.Add(CreatePattern(Globals.HatchingStyleClearPatternItem, Statics.RibbonUnsetPatternGalleryItem, Statics.IconUnsetPattern));
            galleryGroup.Items.Add(CreatePattern(Globals.HatchingStylePatternANSI31Item, Statics.RibbonANSI31PatternGalleryItem, Statics.IconPatternANSI31));
            galleryGroup.Items.Add(CreatePattern(Globals.HatchingStylePatternANSI34Item, Statics.RibbonANSI34PatternGalleryItem, Statics.IconPatternANSI34));
            galleryGroup.Items.Add(CreatePattern(Globals.HatchingStylePatternANSI36Item, Statics.RibbonANSI36PatternGalleryItem, Statics.IconPatternANSI36));
            mPatternGallery.Groups.Add(galleryGroup);
            patternGroup.Controls.Add(mPatternGallery);
            page.Groups.Add(patternGroup);

            // The format of the lines
            RibbonPageGroup formatGroup = mControlDefinitions.CreateRibbonPageGroup(Globals.RibbonHatchingStyleFormatGroup);
            formatGroup.Text = Statics.RibbonGroupFormat;

            RibbonControlMenuButton lineWeight = mControlDefinitions.CreateRibbonControlMenuButton(Globals.HatchingStyleLineWeightBtn);
            lineWeight.Icon = Statics.IconLineWeight;
            // The line-weight items have no Tag and no subitems, which is how OnClick tells them
            // apart from the colour entries.
            lineWeight.Items.Add(CreateMenuItem(Globals.HatchingStyleLineWeightOnePtItem, Statics.LineWeightOnePtText, Statics.IconLineOnePt, null));
            lineWeight.Items.Add(CreateMenuItem(Globals.HatchingStyleLineWeightTwoPtItem, Statics.LineWeightTwoPtText, Statics.IconLineTwoPt, null));
            lineWeight.Items.Add(CreateMenuItem(Globals.HatchingStyleLineWeightFourPtItem, Statics.LineWeightFourPtText, Statics.IconLineFourPt, null));
            lineWeight.Items.Add(CreateMenuItem(Globals.HatchingStyleLineWeightSixPtItem, Statics.LineWeightSixPtText, Statics.IconLineSixPt, null));
            formatGroup.Controls.Add(lineWeight);

            RibbonControlMenuButton lineColor = mControlDefinitions.CreateRibbonControlMenuButton(Globals.HatchingStyleLineColorBtn);
            lineColor.Icon = Statics.IconLineColor;
            // This parent item holds the colour entries; because it has subitems, a click on it
            // raises nothing.
            RibbonControlMenuItem colors = CreateMenuItem(Globals.RibbonMenuItemLineColor, Statics.RibbonMenuItemColor, Statics.IconLineColor, null);
            for (int i = 0; i < StandardColors.Length; i++)
            {
                // Each colour entry gets a distinct identifier, the colour item's identifier plus
                // a dot and its index, e.g. suffix ".2" for Red.
                colors.Items.Add(CreateMenuItem(Globals.RibbonMenuItemLineColor + "." + i, StandardColors[i].Name, null, StandardColors[i]));
            }
            lineColor.Items.Add(colors);
            lineColor.Items.Add(CreateMenuItem(Globals.RibbonMenuItemLineMoreColors, Statics.RibbonMenuItemMoreColors, Statics.IconMoreColors, null));
            formatGroup.Controls.Add(lineColor);

            // Scale runs from 0.01 to 100 in steps of 0.1, and angle from 0 to 360 in steps of 1.
            mScaleSpinner = CreateSpinner(Globals.RibbonSpinnerScale, Statics.RibbonScaleSpinnerText, UnitType.Scalar, 0.01d, 100.0d, 0.1d);
            // The handler ignores its argument and reads the value from the spinner field.
            mScaleSpinner.OnSpinnerValueUpdated += spinner => RaiseScale((double)mScaleSpinner.Value);
            formatGroup.Controls.Add(mScaleSpinner);
            mAngleSpinner = CreateSpinner(Globals.RibbonSpinnerAngle, Statics.RibbonAngleSpinnerText, UnitType.Angle, 0.0d, 360.0d, 1.0d);
            mAngleSpinner.OnSpinnerValueUpdated += spinner => RaiseAngle((double)mAngleSpinner.Value);
            formatGroup.Controls.Add(mAngleSpinner);

            page.Groups.Add(formatGroup);
            mHatchingStyleContextPageCategory.Pages.Add(page);
        }

        public void SetPattern(string idPattern)
        {
            if (null == mPatternGallery)
                return;
            // Every group is searched and the last match wins; an identifier found nowhere leaves
            // the current selection unchanged.
            foreach (RibbonControlGalleryGroup group in mPatternGallery.Groups)
            {
                RibbonControlGalleryItem item = group.Items.Find(candidate => candidate.UniqueIdentifier == idPattern);
                if (null != item)
                    mPatternGallery.SelectedItem = item;
            }
        }

        public void SetScale(double scale)
        {
            // Before the tab is built the spinners do not exist, so the value is dropped.
            if (null != mScaleSpinner)
                mScaleSpinner.Value = scale;
        }

        public void SetAngle(double degAngle)
        {
            if (null != mAngleSpinner)
                mAngleSpinner.Value = degAngle;
        }

        private RibbonControlGalleryItem CreatePattern(string id, string text, Icon icon)
        {
            RibbonControlGalleryItem item = mControlDefinitions.CreateRibbonControlGalleryItem(id);
            item.Text = text;
            item.LargeImage = icon.ToBitmap();
            return item;
        }

        private RibbonControlMenuItem CreateMenuItem(string id, string text, Icon icon, object tag)
        {
            RibbonControlMenuItem item = mControlDefinitions.CreateRibbonControlMenuItem(id);
            item.Text = text;
            item.ShowText = true;
            if (null != icon)
                item.Icon = icon;
            item.Tag = tag;
            item.Handler = this;
            return item;
        }

        private HatchingRibbonControlSpinner CreateSpinner(string id, string text, UnitType unitType, double minimum, double maximum, double change)
        {
            HatchingRibbonControlSpinner spinner = new HatchingRibbonControlSpinner(id, mApplication, unitType);
            spinner.Text = text;
            spinner.ShowText = true;
            spinner.IsEditable = true;
            spinner.Minimum = minimum;
            spinner.Maximum = maximum;
            spinner.Change = change;
            // The width grows by one unit per character of the label, e.g. a 5-character label
            // gives 130.
            spinner.Width = 125d + Math.Ceiling(text.Length * 1.0d);
            return spinner;
        }

        private void RaiseScale(double scale)
        {
            if (null != OnScaleChanged)
                OnScaleChanged(this, scale);
        }

        private void RaiseAngle(double degAngle)
        {
            if (null != OnAngleChanged)
                OnAngleChanged(this, degAngle);
        }

        #region Handlers of the controls

        void IRibbonControlGalleryHandler.OnPreview(IRibbonControlGalleryItem galleryItem)
        {
            // Previewing only records the item; nothing is raised until the preview is committed.
            mPreviewedItem = galleryItem;
        }

        /// <summary>
        /// The pattern previewed last was chosen.
        /// </summary>
        void IRibbonControlGalleryHandler.OnPreviewCommit()
        {
            // Without a preview before the commit, no pattern is raised; the previewed item is
            // cleared either way, so a stale preview is never raised later.
            if (null != mPreviewedItem && null != OnPatternChanged)
                OnPatternChanged(this, ((RibbonControlGalleryItem)mPreviewedItem).UniqueIdentifier);
            mPreviewedItem = null;
        }

        void IRibbonControlGalleryHandler.OnPreviewAbort(IRibbonControlGalleryItem galleryItemPeek)
        {
            // An aborted preview is forgotten, so a later commit without a new preview raises
            // nothing.
            mPreviewedItem = null;
        }

        /// <summary>
        /// A line weight, a colour, or more colours from the colour dialog.
        /// </summary>
        void IRibbonControlMenuItemHandler.OnClick(IRibbonControlMenuItem menuItem)
        {
            RibbonControlMenuItem item = menuItem as RibbonControlMenuItem;
            if (null == item)
                return;
            // Branch order matters: a Tag holding a Color marks a colour entry, the more-colours
            // identifier opens the dialog, and any other item without subitems is taken as a line
            // weight.
            if (item.Tag is Color)
            {
                if (null != OnColorChanged)
                    OnColorChanged(this, (Color)item.Tag);
            }
            else if (item.UniqueIdentifier == Globals.RibbonMenuItemLineMoreColors)
            {
                // The dialog is disposed when the block ends, and a cancelled dialog raises no
                // colour.
                using (ColorDialog dialog = new ColorDialog())
                {
                    if (DialogResult.OK == dialog.ShowDialog() && null != OnColorChanged)
                        OnColorChanged(this, dialog.Color);
                }
            }
            else if (item.Items.Count == 0 && null != OnLineWeightChanged)
            {
                // The line weight is raised as the item's identifier.
                OnLineWeightChanged(this, item.UniqueIdentifier);
            }
        }

        /// <summary>
        /// These IControlHandler members are required by the interfaces and have empty bodies here.
        /// </summary>
        void IControlHandler.Advise(IControl control)
        {
        }

        void IControlHandler.UnAdvise(IControl control)
        {
        }

        void IControlHandler.OnPreCreate(IControl control)
        {
        }

        #endregion
    }
}
