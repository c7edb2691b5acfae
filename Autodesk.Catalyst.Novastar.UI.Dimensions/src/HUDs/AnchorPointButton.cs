/*
 * Lets the user switch a linear dimension's anchor between point-to-edge and point-to-point
 * measurement from a heads-up-display button. The constructor and Update pick the button images
 * and tooltip text from the dimension's distance type and which end the anchor sits on. Draw
 * overlays a small icon chosen by that same default image. A click reads the current default image
 * to choose the switch direction. It then changes the dimension, refreshes the image and the
 * matching points modifier component, redraws the document, and starts and commits an update
 * transaction. Anchors whose dimension is not a LinearDimension get no image or tooltip, and
 * clicks on them do nothing beyond the cast.
 */
using System;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Transactions;
using Autodesk.Catalyst.Novastar.UI.Commands.Dimensions;


namespace Autodesk.Catalyst.Novastar.UI.Dimensions.HUDs
{
    public class AnchorPointButton : Button
    {
        /// <summary>
        /// The HUD whose AnchorPoint and Document every method reads; it is set once in the
        /// constructor.
        /// </summary>
        private Point2EdgeDistanceHUD mHUD;
        /// <summary>
        /// Used as the transaction user names for the two click branches.
        /// </summary>
        private readonly String DISTANCE_POINTTOEDGE = Properties.Resources.DistancePointToEdge;
        private readonly String DISTANCE_POINTTOPOINT = Properties.Resources.DistancePointToPoint;
        /// <summary>
        /// Overlay icons; Draw rewrites their Extents on every call, keeping only their size.
        /// </summary>
        private ImageSprite mP2EIcon = new ImageSprite(GlobalStorageProvider.Instance,Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn.Statics.Point2EdgeDefault);
        private ImageSprite mP2PIcon = new ImageSprite(GlobalStorageProvider.Instance,Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn.Statics.Point2PointDefault);

        public AnchorPointButton(Point2EdgeDistanceHUD hud) : base(hud)
        {
            mHUD = hud;
            var dim = hud.AnchorPoint.Dimension as LinearDimension;
            if (dim != null)
            {
                // The tooltip is added before SetImage, which looks up the active tooltip to fill
                // in title and text.
                var tooltip = new FullToolTip();
                this.ToolTips.Add(tooltip);
                this.SetImage(dim); 
            }
        }

        public Point2EdgeDistanceHUD Point2EdgeDistanceHUD { get { return mHUD; } }

        /// <summary>
        /// Recomputes images and tooltip from the dimension's current state; it does nothing when
        /// the dimension is not linear.
        /// </summary>
        public void Update()
        {
            var dim = mHUD.AnchorPoint.Dimension as LinearDimension;
            if (dim != null)
            {
                SetImage(dim);
            }
        }
        /// <summary>
        /// The button never reports itself as selectable.
        /// </summary>
        public override bool IsSelectable
        {
            get
            {
                return false;
            }
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            // Outside a model HUD draw context nothing is drawn, not even the base button.
            ModelHeadsUpDisplayDrawContext dc = context as ModelHeadsUpDisplayDrawContext;
            if (dc != null)
            {
                base.Draw(context);
                // The default image last set by SetImage decides the overlay: Point2EdgeDefault
                // draws the edge icon, and any other image draws the point icon.
                if (ReferenceEquals(DefaultImage, Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn.Statics.Point2EdgeDefault))
                {
                    var pt = this.Extents.Location;
                    // The same offset is applied on both axes, so the icon is inset equally from
                    // the top and left. For example, a 24-pixel button and a 16-pixel icon give an
                    // offset of (24-16)/2 = 4. A 25-pixel button also gives 4, because integer
                    // division truncates.
                    int offset = (this.Extents.Height - mP2EIcon.Extents.Height) / 2;
                    pt.Offset(offset, offset);
                    mP2EIcon.Extents = new System.Drawing.Rectangle(pt, mP2EIcon.Extents.Size);
                    dc.Draw(mP2EIcon);
                }
                else
                {
                    var pt = this.Extents.Location;
                    int offset = (this.Extents.Height - mP2PIcon.Extents.Height) / 2;
                    pt.Offset(offset, offset);
                    mP2PIcon.Extents = new System.Drawing.Rectangle(pt, mP2PIcon.Extents.Size);
                    dc.Draw(mP2PIcon);
                }
            }
        }

        public override void OnClick(Autodesk.Catalyst.Components.Core.Utility.PathedObject pathToObject)
        {
            var btn = pathToObject.Object as AnchorPointButton;
            // The dimension is read through the clicked button's HUD taken from the path, not
            // through mHUD.
            var linearDim = btn.Point2EdgeDistanceHUD.AnchorPoint.Dimension as LinearDimension;
            // Non-linear dimensions return here, before the transaction and before base.OnClick.
            if (linearDim == null) return;
            if (ReferenceEquals(DefaultImage, Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn.Statics.Point2EdgeDefault))
            {
                var mgr = this.mHUD.Application.TransactionManager;
                // The transaction is built before the dimension changes, but it is started and
                // committed only after the change, the modifier refresh and the redraw.
                var trans = new TransactionForDimensionUpdate(mgr,linearDim,DimensionUpdateFlag.Value);
                trans.UserName = DISTANCE_POINTTOEDGE;

                // Changes the dimension's type, so the SetImage call that follows picks images
                // from the new state.
                linearDim.UpdateToPoint2Line(btn.Point2EdgeDistanceHUD.AnchorPoint);
                SetImage(linearDim);
                UpdateModifier();
                btn.Point2EdgeDistanceHUD.Document.Draw();

                mgr.StartTransaction(this.mHUD.Application.ActiveDocument, trans);
                trans.Commit();
                trans = null;
            }
            else
            {
                var mgr = this.mHUD.Application.TransactionManager;
                var trans = new TransactionForDimensionUpdate(mgr,linearDim,DimensionUpdateFlag.Value);
                trans.UserName = DISTANCE_POINTTOPOINT;

                // Same steps as the other branch, but the dimension is switched to point-to-point.
                linearDim.UpdateToPoint2Point(btn.Point2EdgeDistanceHUD.AnchorPoint);
                SetImage(linearDim);
                UpdateModifier();
                btn.Point2EdgeDistanceHUD.Document.Draw();

                mgr.StartTransaction(this.mHUD.Application.ActiveDocument, trans);
                trans.Commit();
                trans = null;
            }
            // Runs in both branches after the commit.
            base.OnClick(pathToObject);
        }
        /// <summary>
        /// Maps the dimension to images and tooltip text. Point2Edge always gets the edge images.
        /// Point2Point gets the point images only when the anchor is the end point. Edge2Point gets
        /// them only when the anchor is the start point. For example, Point2Point with the anchor
        /// at StartPoint falls to the edge images. Any other type leaves images and tooltip
        /// unchanged.
        /// </summary>
        private void SetImage(LinearDimension linearDim)
        {
            // May be null, for example when the constructor added no tooltip; then only the images
            // change.
            FullToolTip tip = this.ToolTips.ActiveToolTip() as FullToolTip;
            switch (linearDim.Type)
            {
                case DistanceType.Point2Edge:
                    SetImages(Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn.Statics.Point2EdgeHighlight, Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn.Statics.Point2EdgeDefault);
                    if (tip != null)
                    {
                        tip.Title = Autodesk.Catalyst.Novastar.UI.Dimensions.Properties.Resources.ToolTipForLinearDimensionPoint2EdgeTitle;
                        tip.Content = Autodesk.Catalyst.Novastar.UI.Dimensions.Properties.Resources.ToolTipForLinearDimensionPoint2EdgeText;
                    }
                    break;
                case DistanceType.Point2Point:
                    if (linearDim.EndPoint == this.mHUD.AnchorPoint)
                    {
                        SetImages(Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn.Statics.Point2PointHighlight, Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn.Statics.Point2PointDefault);
                        if (tip != null)
                        {
                            tip.Title = Autodesk.Catalyst.Novastar.UI.Dimensions.Properties.Resources.ToolTipForLinearDimensionPoint2PointTitle;
                            tip.Content = Autodesk.Catalyst.Novastar.UI.Dimensions.Properties.Resources.ToolTipForLinearDimensionPoint2PointText;
                        }
                    }
                    else
                    {
                        SetImages(Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn.Statics.Point2EdgeHighlight, Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn.Statics.Point2EdgeDefault);
                        if (tip != null)
                        {
                            tip.Title = Autodesk.Catalyst.Novastar.UI.Dimensions.Properties.Resources.ToolTipForLinearDimensionPoint2EdgeTitle;
                            tip.Content = Autodesk.Catalyst.Novastar.UI.Dimensions.Properties.Resources.ToolTipForLinearDimensionPoint2EdgeText;
                        }
                    }
                    break;
                case DistanceType.Edge2Point:
                    if (linearDim.StartPoint == this.mHUD.AnchorPoint)
                    {
                        SetImages(Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn.Statics.Point2PointHighlight, Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn.Statics.Point2PointDefault);
                        if (tip != null)
                        {
                            tip.Title = Autodesk.Catalyst.Novastar.UI.Dimensions.Properties.Resources.ToolTipForLinearDimensionPoint2PointTitle;
                            tip.Content = Autodesk.Catalyst.Novastar.UI.Dimensions.Properties.Resources.ToolTipForLinearDimensionPoint2PointText;
                        }
                    }
                    else
                    {
                        SetImages(Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn.Statics.Point2EdgeHighlight, Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn.Statics.Point2EdgeDefault);
                        if (tip != null)
                        {
                            tip.Title = Autodesk.Catalyst.Novastar.UI.Dimensions.Properties.Resources.ToolTipForLinearDimensionPoint2EdgeTitle;
                            tip.Content = Autodesk.Catalyst.Novastar.UI.Dimensions.Properties.Resources.ToolTipForLinearDimensionPoint2EdgeText;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Finds points-modifier components whose anchor refers to the same dimension object as
        /// this HUD's anchor. Each match gets its shape, body and HUD refreshed so the modifier
        /// reflects the changed dimension.
        /// </summary>
        private void UpdateModifier()
        {
            foreach (var modifier in mHUD.Document.Modifiers)
            {
                bool done = false;
                var points = modifier as Autodesk.Catalyst.Novastar.UI.Dimensions.Modifiers.PointsModifier;
                if (points != null)
                {
                    foreach (var mcomponent in points.ModifierComponents)
                    {
                        var pt = mcomponent as Autodesk.Catalyst.Novastar.UI.Dimensions.Modifiers.PointsModifierComponent;
                        if (pt != null)
                        {
                            // Matches by reference to the dimension object, not by anchor point,
                            // so every component on that dimension is refreshed.
                            if (ReferenceEquals(pt.AnchorPoint.Dimension, mHUD.AnchorPoint.Dimension))
                            {
                                pt.Update(UpdateFlags.Shape);
                                pt.Update(UpdateFlags.Body);
                                pt.UpdateHUD();
                                done = true;
                            }
                        }
                    }
                }
                // The scan stops after the first modifier holding a match. Every matching
                // component inside that modifier is still updated, but later modifiers are
                // skipped.
                if (done)
                    break;
            }
        }
    }
}
