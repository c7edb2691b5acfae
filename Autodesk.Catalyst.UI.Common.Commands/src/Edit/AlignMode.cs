/*
 * Runs a sub-mode of a triad command in which the user reorients the triad: first by picking one
 * of its components, then by picking model geometry. Begin saves the triad transform and the
 * default cursor, subscribes to selection events and pushes a filtering selection mode. End undoes
 * those steps and, if the transform changed meanwhile, passes the new transform to the first
 * positioner's IPositioningSupport. While the mode runs, the permission handlers block area
 * selection, the unselecting of component instances, and most drags. The select handler either
 * arms a triad component or reorients the triad along the direction taken from the picked
 * geometry. OnSuspend and OnResume detach and reattach the same hooks and selection mode.
 */
using System;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Body.Selections;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Materials.Objects;
using Autodesk.Catalyst.Components.Modifiers.Objects;
using Autodesk.Catalyst.Components.Modifiers.Triad.Objects;
using Autodesk.Catalyst.UI.Common.Selections;
using Autodesk.Catalyst.UI.Common.Properties;

namespace Autodesk.Catalyst.UI.Common.Commands.Edit
{
    public class AlignMode
    {
        private CommandTriadInteractor mTriadInteractor;
        private bool mActive; 
        /// <summary>
        /// Guards PushSelectionMode and PopSelectionMode, so the filter mode is pushed at most once
        /// and removed only while it is pushed. End after OnSuspend therefore does not remove it
        /// twice.
        /// </summary>
        private bool mSelectionModePushed; 
        /// <summary>
        /// Built lazily on the first push and kept for the object's lifetime, so each later push
        /// and removal uses the same instance.
        /// </summary>
        Components.Framework.Selections.FilterSelectionMode mFilterSelectionMode;
        /// <summary>
        /// Cursor shown before Begin replaced it; End puts it back.
        /// </summary>
        private System.Windows.Forms.Cursor mOriginalCur = null;
        /// <summary>
        /// Triad transform captured in Begin; End compares the current transform with it to decide
        /// whether anything must be written back.
        /// </summary>
        private Matrix3d mOriginalTriadTransform = Matrix3d.Identity;

        public AlignMode(CommandTriadInteractor triadInteractor)
        {
            mTriadInteractor = triadInteractor;
        }

        public bool Active
        {
            get
            {
                return mActive;
            }
        }

        /// <summary>
        /// Order matters here. The cursor is read before it is replaced, so End can restore it.
        /// ActiveComponent is cleared before UpdateStatusBar, so the prompt asks for a triad
        /// component first.
        /// </summary>
        public void Begin()
        {
            mActive = true;
            Advise();
            PushSelectionMode();

            // With no component armed, the pre-select handler rejects entities, so the first pick
            // must land on a non-entity such as a triad part.
            mTriadInteractor.TriadModifier.ActiveComponent = null;

            mOriginalCur = mTriadInteractor.DefaultCursor;
            mTriadInteractor.SetDefaultCursor(ResourceUtilities.LoadCustomizeCursor(Properties.Resources.ReorientTriadComponent));
            mOriginalTriadTransform = mTriadInteractor.TriadModifier.CurrentTransformation;

            UpdateStatusBar();

        }

        /// <summary>
        /// Reverses Begin: it unhooks events, removes the filter mode, restores the cursor and
        /// clears the origin flag set by an origin pick.
        /// </summary>
        public void End()
        {
            UnAdvise();        
            PopSelectionMode();
            mTriadInteractor.SetDefaultCursor(mOriginalCur);

            if (mTriadInteractor.TriadModifier.ReorientTriadOrigin)
            {
                mTriadInteractor.TriadModifier.ReorientTriadOrigin = false;
            }

            mActive = false;

            // Writes back only when the triad actually moved. For example, if a component was
            // armed but no geometry was picked, the transform still equals the saved one and
            // nothing is written.
            if (!mOriginalTriadTransform.Equals(mTriadInteractor.TriadModifier.CurrentTransformation))
            {
                IPositioningSupport ps = mTriadInteractor.FirstPositioner.Object as IPositioningSupport;
                ps.SetTriadReorientTransform(mTriadInteractor.FirstPositioner, mTriadInteractor.TriadModifier.CurrentTransformation);
            }

        }

        /// <summary>
        /// Unlike End, this leaves mActive, the cursor and the saved transform untouched, so
        /// OnResume can continue the same alignment.
        /// </summary>
        public void OnSuspend()
        {
            UnAdvise();
            PopSelectionMode();
        }
        public void OnResume()
        {
            Advise();
            PushSelectionMode();
        }
        
        /// <summary>
        /// Area (rubber-band) selection is refused throughout this mode.
        /// </summary>
        private void selectionEvents_OnSelectionEventSelectAreaPermitted(SelectAreaEventQueryContext context)
        {
            context.IsPermitted = false;
        }
        /// <summary>
        /// Dragging is allowed only while the triad origin is the armed component. With nothing
        /// armed, or with an axis or plane armed, it is refused, and DrageEnableEvent is set only
        /// in the allowed case.
        /// </summary>
        private void selectionEvents_OnSelectionEventDragPermitted(DragEventQueryContext context)
        {
            if (this.mTriadInteractor.TriadModifier.ActiveComponent == null)
            {
                context.IsPermitted = false;
            }
            else if (mTriadInteractor.TriadModifier.ActiveComponent is TriadOrigin)
            {
                context.IsPermitted = true;
                context.DrageEnableEvent = true;
            }
            else
            {
                context.IsPermitted = false;
            }
        }

        /// <summary>
        /// Only component instances are kept from being unselected; for any other object,
        /// IsPermitted keeps the value the context arrived with.
        /// </summary>
        private void selectionEvents_OnSelectionEventUnSelectPermitted(UnSelectEventQueryContext context)
        {
            PathedObject po = context.Selection.PathedObject;
            if (po.Object is ComponentInstance)
            {
                context.IsPermitted = false;
            }
        }

        /// <summary>
        /// Until a triad component is armed, entities cannot be preselected, which forces the
        /// two-step order of triad part first and geometry second. Once a component is armed, every
        /// object is permitted.
        /// </summary>
        private void selectionEvents_OnSelectionEventPreSelectPermitted(SelectionEventQueryContext context)
        {
            if (mTriadInteractor.TriadModifier.ActiveComponent == null)
            {
                PathedObject po = context.Selection.PathedObject;
                if (po.Object is Entity)
                {

                    context.IsPermitted = false;
                }
                else
                {
                    context.IsPermitted = true;
                }
            }
            else
            {
                context.IsPermitted = true;
            }
           
        }

        /// <summary>
        /// A triad component pick arms that component and shows a cursor for its kind. An entity
        /// pick made through a ModelSelection reorients the triad and disarms it.
        /// </summary>
        private void selectionEvents_OnSelectionEventSelect(SelectionEventContext context)
        {

            PathedObject po = context.Selection.PathedObject;
            TriadComponent component = (po.Object as TriadComponent);
            if (component != null)
            {
                // The component is armed on its own ModelModifier, taken from the component rather
                // than from mTriadInteractor.
                component.ModelModifier.ActiveComponent = component;
                // An axis with a direction other than X, Y or Z keeps the current cursor.
                if(component is TriadAxis)
                {
                    TriadAxis axis = (component as TriadAxis);
                    if(axis.Axis == TriadComponent.Dir.X)
                    {
                        mTriadInteractor.SetDefaultCursor(Autodesk.Catalyst.Components.Core.Utility.ResourceUtilities.LoadCustomizeCursor(Autodesk.Catalyst.UI.Common.Properties.Resources.ReorientTriadDirectionX));
                    }
                    else if (axis.Axis == TriadComponent.Dir.Y)
                    {
                        mTriadInteractor.SetDefaultCursor(Autodesk.Catalyst.Components.Core.Utility.ResourceUtilities.LoadCustomizeCursor(Autodesk.Catalyst.UI.Common.Properties.Resources.ReorientTriadDirectionY));
                    }
                    else if(axis.Axis == TriadComponent.Dir.Z)
                    {
                        mTriadInteractor.SetDefaultCursor(Autodesk.Catalyst.Components.Core.Utility.ResourceUtilities.LoadCustomizeCursor(Autodesk.Catalyst.UI.Common.Properties.Resources.ReorientTriadDirectionZ));
                    }

                }
                else if(component is TriadPlane)
                {
                    mTriadInteractor.SetDefaultCursor(Autodesk.Catalyst.Components.Core.Utility.ResourceUtilities.LoadCustomizeCursor(Autodesk.Catalyst.UI.Common.Properties.Resources.ReorientTriadPlane));
                } 
                else if(component is TriadOrigin)
                {
                    mTriadInteractor.SetDefaultCursor(Autodesk.Catalyst.Components.Core.Utility.ResourceUtilities.LoadCustomizeCursor(Autodesk.Catalyst.UI.Common.Properties.Resources.ReorientTriadCenter));
                    // An origin pick also sets ReorientTriadOrigin; End resets this flag.
                    mTriadInteractor.TriadModifier.ReorientTriadOrigin = true;
                }

                UpdateStatusBar();
            }    
            else if (po.Object is Entity && context.Selection is ModelSelection)
            {
                ModelSelection modelSelect = context.Selection as ModelSelection;
                Point3d point = Point3d.kOrigin;
                Vector3d dir = Vector3d.kZeroVec;
                // Only the direction is used for the reorientation; the returned point is ignored.
                PositionUtility.GetPositionAndDirectionFromSelection(modelSelect, Tol.defaultTol.equalPoint, false, out point, out dir);
                mTriadInteractor.Reorient(dir);
                // Disarming here means the next alignment must start again by picking a triad
                // component.
                mTriadInteractor.TriadModifier.ActiveComponent = null;

                // The picked geometry is taken out of the document's selection set, so it does not
                // stay selected after serving as the alignment reference.
                PathedObjectSet pos = new PathedObjectSet();
                pos.Add(po);
                ModelDocument.SelectionSet.RemoveSet(pos);
            }

            // This runs whatever was picked, including objects that match neither branch.
            mTriadInteractor.AlignMode = false;
            
        }

        /// <summary>
        /// The filter mode wraps both the modifier and the entity selection modes, so triad parts
        /// and body entities can both be picked while it is in place.
        /// </summary>
        private void PushSelectionMode()
        {
            if (mSelectionModePushed)
            {
                return;
            }
            SelectionEvents selectionEvents = Application.EventManager.SelectionEvents;
            if (mFilterSelectionMode == null)
            {
                mFilterSelectionMode = new ReorientTriadSelectionMode(Components.Framework.Selections.ModifierSelectionMode.Instance,      //add modifier selection mode
                                                                                Components.Body.Selections.EntitySelectionMode.Instance);
            }
            selectionEvents.PushSelectionMode(mFilterSelectionMode);

            mSelectionModePushed = true;
        }

        /// <summary>
        /// Removes the exact instance that PushSelectionMode pushed. The null check covers the case
        /// where the flag is set but no mode was ever built.
        /// </summary>
        private void PopSelectionMode()
        {
            if (!mSelectionModePushed)
            {
                return;
            }

            if(mFilterSelectionMode != null)
            {
                SelectionEvents selectionEvents = Application.EventManager.SelectionEvents;
                selectionEvents.RemoveSelectionMode(mFilterSelectionMode);
            }

            mSelectionModePushed = false;
        }

        private Application Application
        {
            get
            {
                return mTriadInteractor.Application;
            }
        }

        private ModelDocument ModelDocument
        {
            get
            {
                return mTriadInteractor.ModelDocument;
            }
        }

        /// <summary>
        /// Must be paired with UnAdvise. The removals there build new delegates from the same
        /// instance methods, and C# delegate equality matches them to the ones added here.
        /// </summary>
        private void Advise()
        {
            SelectionEvents selectionEvents = Application.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventSelectAreaPermitted += new SelectAreaEventQueryContextHandler(selectionEvents_OnSelectionEventSelectAreaPermitted);
            selectionEvents.OnSelectionEventUnSelectPermitted += new UnSelectEventQueryContextHandler(selectionEvents_OnSelectionEventUnSelectPermitted);
            selectionEvents.OnSelectionEventPreSelectPermitted += new SelectionEventQueryContextHandler(selectionEvents_OnSelectionEventPreSelectPermitted);
            selectionEvents.OnSelectionEventDragPermitted += new DragEventQueryContextHandler(selectionEvents_OnSelectionEventDragPermitted);
            selectionEvents.OnSelectionEventSelect += new SelectionEventContextHandler(selectionEvents_OnSelectionEventSelect);
        }
       

        private void UnAdvise()
        {
            SelectionEvents selectionEvents = Application.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventSelectAreaPermitted -= new SelectAreaEventQueryContextHandler(selectionEvents_OnSelectionEventSelectAreaPermitted);
            selectionEvents.OnSelectionEventUnSelectPermitted -= new UnSelectEventQueryContextHandler(selectionEvents_OnSelectionEventUnSelectPermitted);
            selectionEvents.OnSelectionEventPreSelectPermitted -= new SelectionEventQueryContextHandler(selectionEvents_OnSelectionEventPreSelectPermitted);
            selectionEvents.OnSelectionEventDragPermitted -= new DragEventQueryContextHandler(selectionEvents_OnSelectionEventDragPermitted);
            selectionEvents.OnSelectionEventSelect -= new SelectionEventContextHandler(selectionEvents_OnSelectionEventSelect);

        }

        /// <summary>
        /// Prompts for a triad component while none is armed, and otherwise for geometry. If
        /// TriadModifier is null, the geometry prompt is shown.
        /// </summary>
        private void UpdateStatusBar()
        {
            if(mTriadInteractor.TriadModifier != null && mTriadInteractor.TriadModifier.ActiveComponent == null)
            {
                Application.StatusBarText = Resources.TriadAlignSelectModifier;
            }
            else
            {
                Application.StatusBarText = Resources.TriadAlignSelectGeometry;
            }
        }
    }
}
