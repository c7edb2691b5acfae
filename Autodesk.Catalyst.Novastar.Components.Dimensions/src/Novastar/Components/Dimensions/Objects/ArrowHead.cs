/*
 * Builds an arrowhead's Profile from its dimension's properties, taking the style or the line
 * weight from the caller and the other value from those properties. The display node is refreshed
 * only when a graphics cache exists. Save and Load wrap the base class data in a section named
 * "BaseArrowHead".
 */
using System;

using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Graphics;

namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Objects
{
    /// <summary>
    /// An arrowhead at the start of a curve of a dimension line; its kind and size come from the
    /// dimension's properties.
    /// </summary>
    public class ArrowHead : BaseArrowHead
    {
        public ArrowHead(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public ArrowHead(DimensionLine owner, Guid arrowheadGuid, float lineWeight)
            : base(owner, arrowheadGuid, lineWeight)
        {
        }

        public DimensionLine DimensionLine
        {
            // The as cast gives null when Owner is not a DimensionLine; the members below read
            // DimensionLine.Dimension without a check, so they need such an owner.
            get { return Owner as DimensionLine; }
        }

        public override void SetArrowHead(Guid arrowheadGuid)
        {
            // Only the style comes from the caller; the size still follows the dimension's current
            // line thickness.
            Profile = CreateProfile(arrowheadGuid, DimensionLine.Dimension.DimensionProperties.LineThickness);
        }

        public override void UpdateSizeUsingLineWeight(float lineweight)
        {
            // The reverse of SetArrowHead: the style stays the dimension's current one and only
            // the weight changes.
            Profile = CreateProfile(DimensionLine.Dimension.DimensionProperties.ArrowHeadStyle, lineweight);
            // Without a graphics cache only Profile changes and no display update is requested.
            if (GraphicsCache != null)
                UpdateDisplayNode(this, UpdateFlags.Geometry);
        }

        /// <summary>
        /// Dots, circles and origins always face the camera; the other kinds lie in the plane of
        /// the dimension.
        /// </summary>
        public override BillboardingAttribute.BillboardingStyle BillboardingStyle
        {
            get
            {
                // IndexOf returns -1 for a style not in SCREENARROWHEAD, so any other style falls
                // through to dynamic creation.
                if (Array.IndexOf(SCREENARROWHEAD, DimensionLine.Dimension.DimensionProperties.ArrowHeadStyle) >= 0)
                    return BillboardingAttribute.BillboardingStyle.ALWAYS_CAMERA_FACING;
                return BillboardingAttribute.BillboardingStyle.DYNAMIC_CREATION;
            }
        }

        public override IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return ArrowHeadGraphicsFactory.Instance; }
        }

        public override void Save(IStorageContext context)
        {
            // Save and Load must push the same name and pop it after the base call, so the loaded
            // data is read from the section Save wrote.
            context.CurrentStream.PushBase("BaseArrowHead");
            base.Save(context);
            context.CurrentStream.PopBase();
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("BaseArrowHead");
            base.Load(context);
            context.CurrentStream.PopBase();
        }
    }
}
