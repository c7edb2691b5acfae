/*
 * Draws a clickable flip handle for one side of one section plane, and when it is clicked asks the
 * parent cross-section modifier to flip that plane. The constructor fixes which plane (primary or
 * secondary) and which side (positive or negative) the handle stands for. Angle, ModifierColor and
 * the transform built in Draw are all derived from those two choices plus state read from
 * ParentModifier. CreateNode wraps the shared FlipHandle.gPartMesh in a scene instance whose
 * UserData points back to this component, and OnSelection checks the picked object against this
 * before acting. Draw rebuilds the node's attributes from scratch on every call.
 */
using System;

using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Body.Selections;

using Autodesk.Catalyst.Novastar.UI.SectionPlanes.Modifiers.Data;

using Display = Autodesk.Catalyst.Components.Display;
using Scene = Autodesk.Catalyst.Components.Display.Scene;
using Attributes = Autodesk.Catalyst.Components.Display.Attributes;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Modifiers
{
    public class SectionPlaneFlipModifierComponent : SectionPlaneModifierComponent
    {
        /// <summary>
        /// Set once in the constructor; together these three fields select the angle, color and
        /// placement used in Draw.
        /// </summary>
        PlaneIdentify mPlaneIdentify;
        FlipSide mFlipSide;
        SectionPlane mSectionPlane;

        public SectionPlaneFlipModifierComponent(ModelModifier modelModifier, SectionPlane sectionPlane, PlaneIdentify planeIdentify, FlipSide flipSide) : base(modelModifier)
        {
            EventsHandledDirectly = true;
            
            mPlaneIdentify = planeIdentify;
            mFlipSide = flipSide;
            mSectionPlane = sectionPlane;
        }

        public SectionPlane SectionPlane
        {
            get
            {
                return mSectionPlane;
            }
        }

        public Boolean IsPositive
        {
            get
            {
                return mFlipSide == FlipSide.Positive;
            }
        }

        public Boolean IsPrimary
        {
            get
            {
                return mPlaneIdentify == PlaneIdentify.Primary;
            }
        }

        /// <summary>
        /// Rotation about the local Z axis applied in Draw: primary handles follow
        /// ParentModifier.PrimaryAngle and secondary handles SecondaryAngle, so each handle turns
        /// with its own plane.
        /// </summary>
        public double Angle
        {
            get
            {
                if (IsPrimary)
                {
                    return ParentModifier.PrimaryAngle;
                }
                else
                {
                    return ParentModifier.SecondaryAngle;
                }
            }
        }

        /// <summary>
        /// Green marks the active side and gray the inactive one: a positive handle is green only
        /// when SectionPlane.Flipped is true, a negative handle only when it is false, so of a
        /// positive/negative pair on the same SectionPlane exactly one is green.
        /// </summary>
        public System.Drawing.Color ModifierColor
        {
            get
            {
                if (IsPositive)
                {
                    if (!SectionPlane.Flipped)
                    {
                        return System.Drawing.Color.Gray;
                    }
                    else
                    {
                        return System.Drawing.Color.Green;
                    }
                }
                else
                {
                    if (!SectionPlane.Flipped)
                    {
                        return System.Drawing.Color.Green;
                    }
                    else
                    {
                        return System.Drawing.Color.Gray;
                    }
                }
            }
        }

        /// <summary>
        /// Also stores the node in GraphicsCache; UserData = this is what OnSelection later
        /// compares against when a pick arrives.
        /// </summary>
        public override Scene.Node CreateNode()
        {
            Scene.Node node = new Scene.Instance(FlipHandle.gPartMesh);
            node.UserData = this;
            GraphicsCache = node;

            return node;
        }

        public override void Draw(Scene.Node node)
        {
            // Cleared first so repeated Draw calls replace the appearance and transform instead of
            // stacking duplicates.
            node.Attributes.Clear();

            // Shared material...
            {
                var color = ModifierColor;
                // A new material is built on each draw so the color follows the plane's current
                // Flipped state.
                var material = new Display.Common.StdMaterial(GlobalStorageProvider.Instance);
                var app = new Attributes.AppearanceAttribute(material); material.AmbientColor = color; material.DiffuseColor = color;
                node.Attributes.Add(app);
            }
            // Shared transform...
            {
                // Starts from a frame whose origin is the section plane's position and whose Z
                // axis is ParentModifier.Normal, scaled by ParentModifier.Radius, then composes
                // the handle's local offsets and rotations onto it.
                Matrix3d totalMat = new Matrix3d(true);

                Plane plane = new Plane(SectionPlane.Position, ParentModifier.Normal);
                totalMat.setCoordinateSystem(plane);

                totalMat.scale(ParentModifier.Radius);

                Matrix3d arbitraryTransform = new Matrix3d(true);
                
                Matrix3d angleRotation = new Matrix3d(true);

                Matrix3d scale = new Matrix3d(true);

                // Shrinks the shared handle mesh to a quarter size in the composed transform.
                scale.scale(0.25);

                angleRotation.setRotation(Point3d.kOrigin, Vector3d.kAxisZ, Angle);

                // side is +1 or -1 and mirrors the small 0.05 offset so the positive and negative
                // handles of one plane sit on opposite sides of it, e.g. a negative primary handle
                // gets the translation (-0.05, 0.75, 0.75).
                double side = 1.0;

                Matrix3d positiveTransform = new Matrix3d(true);

                if (!IsPositive)
                {
                    side = -1;
                }

                Matrix3d sideRotation = new Matrix3d(true);
                
                if (IsPrimary)
                {
                    // Primary handles are offset along local X; the secondary branch offsets along
                    // Y instead, so the two planes' handles do not overlap.
                    sideRotation.setTranslation(new Point3d(side * 0.05, 0.75, 0.75));
                    
                    if (!IsPositive)
                    {
                        // We need to flip it manually because we're not doing anything else. 
                        positiveTransform.setRotation(Point3d.kOrigin, Vector3d.kAxisY, System.Math.PI);
                    }
                }
                else
                {
                    // Secondary handles are also turned a quarter turn about -Z so the mesh lines
                    // up with the Y-based offset.
                    arbitraryTransform.setRotation(Point3d.kOrigin, Vector3d.kAxisMZ, System.Math.PI / 2);
                    sideRotation.setTranslation(new Point3d(0.75, side * 0.05, 0.75));

                    if (!IsPositive)
                    {
                        // We need to flip it manually because we're not doing anything else. 
                        positiveTransform.setRotation(Point3d.kOrigin, Vector3d.kAxisX, System.Math.PI);
                    }

                }

                // The order of this product sets the result: the angle rotation comes before the
                // side offset, so the offset point swings with the plane's angle, and the flip and
                // quarter turn act on the mesh before it is offset.
                totalMat = totalMat * angleRotation * sideRotation *  positiveTransform * arbitraryTransform * scale;

                var Transform = new Attributes.TransformAttribute(totalMat);
                node.Attributes.Add(Transform);
            }

            // While ParentModifier is reselecting, the handle is hidden in Highlight mode;
            // otherwise it is shown.
            if (ParentModifier.IsReselecting)
            {
                node.Attributes.SetVisibility(false, (byte)Display.Attributes.DisplayMode.Highlight);
            }
            else
            {
                node.Attributes.SetVisibility(true, (byte)Display.Attributes.DisplayMode.Highlight); 
            }

            // The same depth layer, depth priority and Highlight-mode selectability are set on
            // every section-plane handle in this folder.
            node.Attributes.SetDepthLayer(0xff, (byte)Display.Attributes.DepthPlacement.Over);
            node.Attributes.SetDepthPriority((byte)Display.Attributes.DepthPriorityLevel.Component, (byte)Display.Attributes.DisplayMode.Highlight);
            node.Attributes.SetSelectability(true, (byte)Display.Attributes.DisplayMode.Highlight);
        }

        /// <summary>
        /// Acts only when the pick resolves through ModelSelection and PickItem to this very
        /// component; it clears the selection set and calls ParentModifier.FlipSectionPlane(this),
        /// leaving the flip itself to the parent.
        /// </summary>
        public override void OnSelection(SelectionEventContext context)
        {
            if (context.Selection != null && null != context.Selection.PathedObject)
            {
                ModelSelection selection = context.Selection as ModelSelection;
                if (null != selection)
                {
                    Display.Common.PickItem item = selection.PickItem;
                    if (null != item)
                    {
                        PathedObject pathedObject = item.PathedObjectFull;
                        if (pathedObject.Object.Equals(this))
                        {
                            context.SelectionSet.Clear();

                            ParentModifier.FlipSectionPlane(this);
                        }
                    }
                }
            }
        }
    }
}
