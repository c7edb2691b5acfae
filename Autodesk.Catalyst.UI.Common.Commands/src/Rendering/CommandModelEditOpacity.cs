/*
 * A ribbon command that shows and changes the opacity of the selected component instances and
 * meshes. OnUpdateUI walks the active selection, reads each item's opacity, and enables the edit
 * control when at least one item can take an opacity. It stops at the first value that differs
 * from the earlier ones. OnExecute takes the target opacity from the pressed button's Tag. For
 * components it attaches a derived rendering style, and for meshes it runs an undoable
 * MeshOpacityTransaction. Subclasses supply EditControl and can hook the begin and end of an edit.
 */
using System;
using System.Linq;

using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Styles.Objects.RenderingStyles;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.UI.Common.Commands.Rendering
{
    public class CommandModelEditOpacity : CommandForModel
    {
        public CommandModelEditOpacity(Application application) : base(application) { }

        #region private methods

        private void SetControlsValue(int val)
        {
        }

        private void ClearControls()
        {
        }

        /// <summary>
        /// Does nothing while EditControl is null, which is what the base property returns, so only
        /// a subclass that overrides EditControl sees any effect.
        /// </summary>
        private void UpdateControlStatus(bool enabled)
        {
            if (null != EditControl)
            {
                EditControl.Enabled = enabled;
            }
        }

        /// <summary>
        /// Rejects a style only when it exists and does not implement ISupportOverrideOpacity; a
        /// null handle or a handle with no style passes.
        /// </summary>
        private bool Verify(RenderingStyleHandle style)
        {
            return null == style || null == style.Style || style.Style is ISupportOverrideOpacity;
        }

        /// <summary>
        /// Returns -1 for anything that is not a ComponentInstance. Otherwise it starts from the
        /// Opacity trait and lets an override-capable rendering style replace it. For example, a
        /// trait of 0.8 with a style opacity of 0.5 yields 0.5.
        /// </summary>
        private float GetOpacityValue(PathedObject pathedObject)
        {
            float opacity = -1f;

            ComponentInstance oComponent = pathedObject.Object as ComponentInstance;
            if (null == oComponent)
            {
                return opacity;
            }
            opacity = (float)oComponent.GetTraitValue(ComponentInstanceTraitName.Opacity, pathedObject);
            RenderingStyleHandle styleHandle = oComponent.GetTraitValue(ComponentInstanceTraitName.RenderingStyle, pathedObject) as RenderingStyleHandle;
            if (null != styleHandle)
            {
                ISupportOverrideOpacity osHandle = styleHandle.Style as ISupportOverrideOpacity;
                if (null != osHandle)
                {
                    opacity = osHandle.Opacity;
                }
            }
            return opacity;
        }

        /// <summary>
        /// Returns true only when the style in use, whether existing or the default, supports an
        /// opacity override. A value below 1 attaches a new Ref handle to the component. A value of
        /// 1 or more clears the rendering-style trait to null instead of storing full opacity.
        /// </summary>
        private bool SetOpacityValue(PathedObject pathedObject, float opacity)
        {
            bool ret = false;
            ComponentInstance oComponent = pathedObject.Object as ComponentInstance;
            if (null == oComponent)
            {
                return ret;
            }

            RenderingStyleHandle styleHandle = ComponentInstance.GetStyleFromPathedObject(pathedObject);
            if (null == styleHandle)
            {
                // With no style on the component, the document's default rendering style is
                // wrapped in a Base handle so the override has something to derive from.
                styleHandle = new RenderingStyleHandle(RenderingStyleCreator.Instance.GetDefaultRenderingStyle(ModelDocument));
                styleHandle.Classification = StyleClassification.Base;
            }
            ISupportOverrideOpacity osHandle = styleHandle.Style as ISupportOverrideOpacity;
            if (null != osHandle)
            {
                if (opacity < 1f)
                {
                    RenderingStyle newStyle = osHandle.OpacityOverride(opacity);
                    if (null != newStyle)
                    {
                        newStyle.StyleClassification = StyleClassification.Ref;
                        // The opacity override flag is carried over only when the current style
                        // already has it set.
                        if (styleHandle.Style.IsOverride(OverrideMask.Opacity))
                        {
                            newStyle.SetOverride(OverrideMask.Opacity);
                        }

                        RenderingStyleHandle parentRef = styleHandle;
                        // When the current handle is a Ref with exactly one entry in RefHandles,
                        // the new handle is parented to that entry rather than to the handle
                        // itself.
                        if (styleHandle.Classification == StyleClassification.Ref && styleHandle.RefHandles.Count == 1)
                        {
                            parentRef = styleHandle.RefHandles.First();
                        }

                        RenderingStyleHandle handle = new RenderingStyleHandle(parentRef);
                        handle.Classification = StyleClassification.Ref;
                        handle.Style = newStyle;
                        // The new handle is registered under its parent before the component's
                        // trait is pointed at it.
                        parentRef.RefHandles.AddStyle(handle);

                        oComponent.SetTraitValue(ComponentInstanceTraitName.RenderingStyle, pathedObject, handle);
                    }
                }
                else
                {
                    oComponent.SetTraitValue(ComponentInstanceTraitName.RenderingStyle, pathedObject, null);
                }
                ret = true;
            }
            return ret;
        }

        #endregion

        #region overrides

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandModelEditOpacity; }
        }

        /// <summary>
        /// The command works on the selection, does not run exclusively and does not interrupt
        /// other commands.
        /// </summary>
        public override bool IsSelectionUsed() { return true; }
        public override bool IsExclusive() { return false; }
        public override bool IsInterrupting() { return false; }

        public override void OnUpdateUI()
        {
            base.OnUpdateUI();

            // With no document, or while suspended, the control state is left as it was.
            if (null == Application.ActiveDocument || Suspended) return;

            bool updateExecuted = false;
            bool enabled = false;
            bool initValueSet = false;

            float opacity = -1f;
            float initialOpacity = -1f;

            foreach (PathedObject pathedObject in Application.ActiveDocument.SelectionSet)
            {
                // Reset per item; it marks whether this item produced an opacity value to compare.
                updateExecuted = false;

                ComponentInstance oComponent = pathedObject.Object as ComponentInstance;
                Mesh oMesh = null;
                if (null != oComponent)
                {
                    RenderingStyleHandle styleHandle = ComponentInstance.GetStyleFromPathedObject(pathedObject);
                    // An item whose style fails Verify is skipped and does not count toward
                    // enabling the control.
                    if (!Verify(styleHandle)) continue;
                    enabled = updateExecuted = true;

                    opacity = GetOpacityValue(pathedObject);
                }
                else if (null != (oMesh = pathedObject.Object as Mesh))
                {
                    enabled = updateExecuted = true;
                    opacity = oMesh.Opacity;
                }

                // For opacities 0.5, 0.5, 0.3 the first item sets the control to 50 and the second
                // matches. The third differs, so the controls are cleared and the loop ends, while
                // enabled stays true.
                if (updateExecuted)
                {
                    // if there are multiple selections with different attribute, clear the control and break the loop
                    if (initValueSet && initialOpacity != opacity)
                    {
                        ClearControls();
                        break;
                    }

                    initialOpacity = opacity;

                    // edit control values should be updated only once (the first one)
                    if (!initValueSet)
                    {
                        UpdateControlStatus(true);
                        // The fraction is scaled to a percentage and truncated by the int cast, so
                        // 0.555 becomes 55.
                        SetControlsValue((int)(opacity * 100));
                    }
                    initValueSet = true;
                }
            }
            // Only when no selected item produced a value is the control disabled; enabling
            // already happened at the first value.
            if (!enabled)
            {
                UpdateControlStatus(false);
            }
        }

        protected override void OnExecute()
        {
            base.OnExecute();

            bool updateExecuted = false;

            RibbonControlButton button = ExecuteContext as RibbonControlButton;
            // The Tag must hold a boxed float. Anything else, including null, makes the command do
            // nothing, and then neither hook is called.
            if (null != button && button.Tag != null && button.Tag is float)
            {
                float opacity = (float)button.Tag;
                // The button's text is used as the command's UserName.
                UserName = button.Text;
                OnBeginEditOpacity();
                foreach (PathedObject pathedObject in Application.ActiveDocument.SelectionSet)
                {
                    ComponentInstance oComponent = pathedObject.Object as ComponentInstance;
                    Mesh oMesh = pathedObject.Object as Mesh;
                    if (null != oComponent)
                    {
                        if (SetOpacityValue(pathedObject, opacity))
                        {
                            updateExecuted = true;
                        }
                    }
                    else if (null != oMesh)
                    {
                        // A step of the undo, as the styles of parts are.
                        MeshOpacityTransaction transaction = new MeshOpacityTransaction(Application.TransactionManager, ModelDocument, oMesh, opacity);
                        // The transaction is started before Commit, which applies the new opacity
                        // through Redo and then commits it to the manager.
                        Application.TransactionManager.StartTransaction(ModelDocument, transaction);
                        transaction.Commit();
                        updateExecuted = true;
                    }
                }
                if (updateExecuted)
                {
                    // The redraw is requested once after the loop, and only if at least one item
                    // changed.
                    ModelDocument.DrawLater();
                }
                OnEndEditOpacity();
            }
        }

        /// <summary>
        /// Empty in this class; subclasses can override it to act just before the selection is
        /// changed.
        /// </summary>
        protected virtual void OnBeginEditOpacity() { }

        protected virtual void OnEndEditOpacity() { }
        #endregion

        /// <summary>
        /// Null here; a subclass returns the ribbon control that UpdateControlStatus enables or
        /// disables.
        /// </summary>
        protected virtual RibbonControl EditControl
        {
            get { return null; }
        }

        /// <summary>
        /// The opacity given to a mesh, which undo takes back and redo gives again.
        /// </summary>
        private class MeshOpacityTransaction : Transaction
        {
            private Mesh mMesh;
            /// <summary>
            /// Captured when the transaction is built, so it must be constructed before the mesh's
            /// opacity changes.
            /// </summary>
            private float mBefore;
            private float mAfter;

            public MeshOpacityTransaction(TransactionManager transactionManager, Document document, Mesh mesh, float opacity)
                : base(transactionManager, document)
            {
                mMesh = mesh;
                mBefore = mesh.Opacity;
                mAfter = opacity;
            }

            /// <summary>
            /// Always reports a size of 0 to the transaction manager.
            /// </summary>
            public override uint Size
            {
                get { return 0; }
            }

            public override void Undo()
            {
                mMesh.Opacity = mBefore;
            }

            /// <summary>
            /// Discarding restores the earlier opacity, the same as Undo.
            /// </summary>
            public override void UndoForDiscard()
            {
                Undo();
            }

            public override void Redo()
            {
                mMesh.Opacity = mAfter;
            }

            /// <summary>
            /// Applies mAfter before telling the manager the transaction is committed.
            /// </summary>
            public override void Commit()
            {
                Redo();
                TransactionManager.CommitTransaction(this);
            }

            /// <summary>
            /// Restores mBefore before telling the manager the transaction was aborted.
            /// </summary>
            public override void Abort()
            {
                Undo();
                TransactionManager.AbortTransaction(this);
            }
        }
    }
}
