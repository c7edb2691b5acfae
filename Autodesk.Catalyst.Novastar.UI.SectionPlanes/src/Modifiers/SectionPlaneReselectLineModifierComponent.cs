/*
 * Draws a small box handle and, when it is picked, switches the parent modifier into plane
 * reselection. CreateNode builds the box mesh once and keeps its node in GraphicsCache. Draw
 * rebuilds the colour and transform from the parent's current state on each call. OnSelection and
 * Color share the parent's IsReselecting flag. A click sets the flag, and the next Draw reads it
 * back, so the colour change only shows once the node is redrawn.
 */
using System;

using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Body.Selections;

using Autodesk.Catalyst.Components.Model;

using Display = Autodesk.Catalyst.Components.Display;
using Scene = Autodesk.Catalyst.Components.Display.Scene;
using Attributes = Autodesk.Catalyst.Components.Display.Attributes;
using Geometry = Autodesk.Catalyst.Components.Display.Geometry;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Modifiers
{
    /// <summary>
    /// Box handle that puts the parent back into plane reselection. It turns yellow while
    /// reselecting and is green otherwise.
    /// </summary>
    public class SectionPlaneReselectLineModifierComponent : SectionPlaneModifierComponent
    {
        public SectionPlaneReselectLineModifierComponent(ModelModifier modelModifier) : base(modelModifier)
        {
            EventsHandledDirectly = true;
        }

        public System.Drawing.Color Color
        {
            get
            {
                if (ParentModifier.IsReselecting)
                {
                    return System.Drawing.Color.Yellow;
                }
                else
                {
                    return System.Drawing.Color.Green;
                }
            }
        }

        public override Scene.Node CreateNode()
        {
            // The box is built in unscaled local units, and Draw later scales the node by the
            // parent radius. A width of 0.05 therefore becomes 0.05 × radius, so a radius of 10
            // gives 0.5.
            double width = 0.05;

            // The point (0,0,1) lies one unit along local Z. Draw maps it to one radius along the
            // parent normal from the primary plane's position.
            var mesh = Geometry.Geometry.CreateBox(GlobalStorageProvider.Instance, new Point3d(0,0,1), width);
            Scene.Node node = new Scene.Instance(mesh);
            node.UserData = this;
            GraphicsCache = node;

            return node;
        }

        public override void Draw(Scene.Node node)
        {
            node.Attributes.Clear();

            // Returns with no attributes when there is no CrossSectionPlaneModifier parent,
            // leaving the node bare.
            if (ParentModifier == null)
            {
                return;
            }

            // Shared material...
            {
                // The colour is read at draw time, so a change in IsReselecting shows only after
                // Draw runs again.
                var color = Color;
                var material = new Display.Common.StdMaterial(GlobalStorageProvider.Instance);
                var app = new Attributes.AppearanceAttribute(material); material.AmbientColor = color; material.DiffuseColor = color;
                node.Attributes.Add(app);
            }
            // Shared transform...
            {
                Matrix3d totalMat = new Matrix3d(true);

                // The box is anchored only to the primary plane's position; the secondary plane
                // does not affect where it appears.
                Point3d tangentPoint = ParentModifier.PrimarySectionPlane.Position;

                Plane plane = new Plane(tangentPoint, ParentModifier.Normal);
                totalMat.setCoordinateSystem(plane); 

               // Unlike the flip handles, no extra rotation, side offset or quarter-size scale is
               // composed. The mesh coordinates go straight into the plane frame scaled by the
               // radius.
               totalMat.scale(ParentModifier.Radius);

                var Transform = new Attributes.TransformAttribute(totalMat);
                node.Attributes.Add(Transform);
            }

            // Unlike the other handles, visibility is never switched here. The box stays shown
            // while reselecting so it can signal that state.
            node.Attributes.SetDepthLayer(0xff, (byte)Display.Attributes.DepthPlacement.Over);
            // Depth priority and selectability are set for Highlight mode only.
            node.Attributes.SetDepthPriority((byte)Display.Attributes.DepthPriorityLevel.Component, (byte)Display.Attributes.DisplayMode.Highlight);
            node.Attributes.SetSelectability(true, (byte)Display.Attributes.DisplayMode.Highlight);
        }

        public override void OnSelection(SelectionEventContext context)
        {
            // Each check in this chain ends the handler without any effect when its value is null
            // or the cast fails.
            if (context.Selection != null && null != context.Selection.PathedObject)
            {
                ModelSelection selection = context.Selection as ModelSelection;
                if (null != selection)
                {
                    Display.Common.PickItem item = selection.PickItem;
                    if (null != item)
                    {
                        PathedObject pathedObject = item.PathedObjectFull;
                        // Picks whose full path ends at some other object are ignored, leaving
                        // IsReselecting unchanged.
                        if (pathedObject.Object.Equals(this))
                        {
                            // IsReselecting is set before the prompts are shown. On the next
                            // redraw this hides the flip, rotate and move handles.
                            ParentModifier.IsReselecting = true;
                            // Clearing the selection keeps the box itself from staying selected
                            // after the click.
                            context.SelectionSet.Clear();

                            {
                                // Only one of the two interactor types can be active. A failed
                                // cast yields null and skips that prompt.
                                Commands.CommandCreateThreeQuarterSectionPlaneInteractor interactor =
                                    context.Document.Interactors.ActiveInteractor as Commands.CommandCreateThreeQuarterSectionPlaneInteractor;
                                if (null != interactor)
                                {
                                    interactor.ShowPromptMessage();
                                }
                            }

                            {
                                // Both casts are tried in turn. If the active interactor is of
                                // neither type, reselection is still switched on but no prompt is
                                // shown.
                                Commands.CommandEditCrossSectionGroupInteractor interactor =
                                    context.Document.Interactors.ActiveInteractor as Commands.CommandEditCrossSectionGroupInteractor;
                                if (null != interactor)
                                {
                                    interactor.ShowPromptMessage();
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
