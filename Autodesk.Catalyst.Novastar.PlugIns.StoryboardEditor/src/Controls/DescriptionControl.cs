using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
using Control = Autodesk.Catalyst.Components.OverlayControls.Controls.Control;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls
{
    /// <summary>
    /// The caption of a storyboard view: the description of the selected entries in a box under
    /// them, with an indicator at each anchor (the centre of a selected entry, on the box's top
    /// edge). A click on the box edits the text in place; TextEndEdit tells when an edit ends.
    /// </summary>
    public class DescriptionControl : Control
    {
        private InPlaceEditControl mInPlaceEditControl;
        private List<Point> mAnchors = new List<Point>();

        public DescriptionControl(HeadsUpDisplay headsUpDisplay)
            : base(headsUpDisplay)
        {
            // The box stretches to the width the view gives it, under a row for the indicators.
            SetImages(Statics.DescriptionHighlighted, Statics.DescriptionNormal, true);
            SetSize(new Size(Statics.DescriptionNormal.Width, Statics.DescriptionIndicatorTopNormal.Height + Statics.DescriptionNormal.Height));

            mInPlaceEditControl = new InPlaceEditControl(headsUpDisplay);
            mInPlaceEditControl.Readonly = false;
            mInPlaceEditControl.SizeFixed = true;
            mInPlaceEditControl.Multiline = true;
            mInPlaceEditControl.Alignment = Autodesk.Catalyst.Components.Display.Geometry.Text.TextAlignment.Near;
            mInPlaceEditControl.VerticalAlignment = Autodesk.Catalyst.Components.Display.Geometry.Text.VerticalTextAlignment.Near;
            mInPlaceEditControl.ImageForSelectedActive = Statics.DescriptionActive;
            mInPlaceEditControl.ImageForSelectedHighlight = Statics.DescriptionHighlighted;
            mInPlaceEditControl.ImageForSelectedNormal = Statics.DescriptionNormal;
            mInPlaceEditControl.ImageForUnselectedActive = Statics.DescriptionActive;
            mInPlaceEditControl.ImageForUnselectedHighlight = Statics.DescriptionHighlighted;
            mInPlaceEditControl.ImageForUnselectedNormal = Statics.DescriptionNormal;
            mInPlaceEditControl.ImageForSelectedEditText = Statics.DescriptionEdit;
            mInPlaceEditControl.UniqueIdentifier = UniqueIdentifier;
            mInPlaceEditControl.TextEndEdit += new EventHandler(mInPlaceEditControl_TextEndEdit);
            mInPlaceEditControl.Click += new InPlaceEditControl.MouseEventHandler(mInPlaceEditControl_Click);
        }

        /// <summary>
        /// Raised when an edit of the description ends; Description then holds the edited text.
        /// </summary>
        public event EventHandler TextEndEdit;

        /// <summary>
        /// The points the indicators point at, in client coordinates.
        /// </summary>
        public List<Point> Anchors
        {
            get { return mAnchors; }
        }

        public string Description
        {
            get { return mInPlaceEditControl.Text; }
            set { mInPlaceEditControl.Text = value ?? string.Empty; }
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            ModelHeadsUpDisplayDrawContext modelContext = context as ModelHeadsUpDisplayDrawContext;
            if (modelContext == null)
            {
                return;
            }

            // The indicators stand on the box's top edge; the text fills the box below them.
            Bitmap indicator = mInPlaceEditControl.Editing ? Statics.DescriptionIndicatorTopEdit
                : (IsHighlighted ? Statics.DescriptionIndicatorTopHighlighted : Statics.DescriptionIndicatorTopSelected);
            int indicatorHeight = indicator.Height;
            mInPlaceEditControl.Extents = new Rectangle(Extents.X, Extents.Y + indicatorHeight, Extents.Width, Extents.Height - indicatorHeight);
            mInPlaceEditControl.MaxWidth = Extents.Width;

            foreach (Point anchor in mAnchors)
            {
                ImageSprite sprite = new ImageSprite(GlobalStorageProvider.Instance, indicator);
                sprite.Extents = new Rectangle(anchor.X - indicator.Width / 2, Extents.Top, indicator.Width, indicatorHeight);
                modelContext.Draw(sprite);
            }

            modelContext.PushHitTestItem(mInPlaceEditControl);
            mInPlaceEditControl.Draw(context);
            modelContext.PopHitTestItem();
        }

        private void mInPlaceEditControl_Click(object sender, MouseEventContext context)
        {
            if (context.MouseEventArgs.Button == MouseButtons.Left)
            {
                mInPlaceEditControl.BeginEdit();
            }
        }

        private void mInPlaceEditControl_TextEndEdit(object sender, EventArgs e)
        {
            if (TextEndEdit != null)
            {
                TextEndEdit(this, e);
            }
        }
    }
}
