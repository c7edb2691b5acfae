/*
 * Fits the camera of the active model document to the selected objects. When a selection exists at
 * execution, it is fitted at once. Otherwise a CommandZoomSelectedInteractor is started, which
 * calls FitToSelection back once the user has picked something. FitToSelection resolves each
 * selected object to a scene tree node, then fits the camera to the bounds of those nodes in two
 * passes, inside a camera transition while drawing is suspended.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Components.Body.Selections;
using Autodesk.Catalyst.Components.Model.Selections;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Properties;
using SceneUtil = Autodesk.Catalyst.Components.Display.Scene.Scene;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using System.Linq;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Display.Scene.Resolve;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Adorners.Adorners;
using TreeNode = Autodesk.Catalyst.Components.Display.Scene.Resolve.TreeNode;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    #region CommandZoomSelected

    internal class CommandZoomSelected : CommandForViewing
    {
        #region Construction
        public CommandZoomSelected(Application application)
            : base( application )
        {
        }
        #endregion

        #region Command Methods

        public override string UniqueIdentifier
        {
            get { return Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandZoomSelected; }
        }

        protected override void OnExecute()
        {
            if (Application.ActiveDocument.SelectionSet != null &&
                0 < Application.ActiveDocument.SelectionSet.Count)
            {
                FitToSelection(Application.ActiveDocument.SelectionSet);
            }
            else
            {
                CommandZoomSelectedInteractor interactor = new CommandZoomSelectedInteractor(Application, ModelDocument, this);
                interactor.Begin();
            }
        }

        /// <summary>
        /// Returns true only when the camera was fitted. It returns false for a null or empty
        /// selection, and when no selected object resolves to a tree node, for example when only
        /// section planes are selected.
        /// </summary>
        public bool FitToSelection(SelectionSet selection)
        {
            if (null != selection && 0 < selection.Count)
            {
                List<TreeNode> nodes = new List<TreeNode>();
                for (int loop = 0; loop < selection.Count; loop++)
                {
                    object selObject = selection[loop].Object;

                    // Tree node components and section planes are skipped and so never add to the
                    // fitted bounds.
                    if (selObject is TreeNodeComponent || selObject is SectionPlanes || selObject is SectionPlane)
                        continue;

                    PathedObject path = Autodesk.Catalyst.Components.Interfaces.Core.Singletons.PathedObjectUtility.EnsurePathForScene(selection[loop]);

                    if (path.Length != 0)
                    {
                        // create a window from root object to
                        // selection node. This is needed to obtain
                        // resolved object from OC object.
                        PathedObject window = new PathedObject();

                        // Each path item is pushed unless it equals the current window.Object, so
                        // an item matching it is not pushed twice.
                        foreach (var item in path)
                        {
                            if (window.Object != item)
                            {
                                window.Push(item);
                            }
                        }

                        TreeNode node = SceneUtil.GetTreeNodeFromPath( window );

                        // Objects whose path resolves to no tree node are dropped silently.
                        if (null != node)
                        {
                            nodes.Add(node);
                        }
                    }
                }

                if (nodes.Count != 0)
                {
                    var camera = this.ModelDocument.ActiveModelSheet.ActiveCamera;
                    var scene = this.ModelDocument.ActiveModelSheet.Scene;
                    // Drawing stays suspended across both fits and the transition, and
                    // DrawResume(true) is called only after EndCameraTransition.
                    this.ModelDocument.DrawSuspend();
                    BeginCameraTransition();

                    // The directions are taken once, before either fit, so both bound passes use
                    // the same axes.
                    Vector3d[] dir = camera.GetDirectionForOrientedBoundingBox();

                    // First pass over the collected nodes along dir, used for a first fit. A
                    // second pass, with the third flag false and these bounds passed in, gives the
                    // bounds of the final fit.
                    Bounds bounds = scene.ComputeOrientedBounds(dir, true, true, null, nodes, true, false);

                    camera.Fit(bounds);

                    bounds = scene.ComputeOrientedBounds(dir, true, false, bounds, nodes, true, false);

                    // Fit() creates some dirty flag that forces
                    // ComputeOrientedBounds() to be recomputed.
                    // We need to clear those flags to prevent this from happening
                    scene.View.ClearDirty();

                    camera.Fit(bounds);

                    this.EndCameraTransition();

                    this.ModelDocument.DrawResume(true);

                    return true;
                }
            }

            return false;
        }

        public override bool IsExclusive()
        {
            return false;
        }

        public override string Description
        {
            get { return Resources.CommandZoomSelectedDescription; }
        }

        #endregion
    }
    #endregion
}
