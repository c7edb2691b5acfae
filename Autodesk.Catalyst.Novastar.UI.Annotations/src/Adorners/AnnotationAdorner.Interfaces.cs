/*
 * Builds editing manipulators for an adorned annotation or leader and keeps them registered in the
 * active document while the adorner is active. The constructor creates the manipulators once and
 * stores them in mManipulators. OnBegin subscribes to annotation visibility changes and registers
 * them, and OnEnd unsubscribes and unregisters them. Visibility events then add or remove the same
 * instances, so the document's Contains checks can match them. With the Preselection style, every
 * manipulator is created with CanOperate set to false.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Adorners;
using Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Manipulators;
using Autodesk.Catalyst.Novastar.UI.Annotations.Interfaces;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Adorners
{
    /// <summary>
    /// Adorner that can be used to display different styles of selection adorners.
    /// </summary>
    public class AnnotationAdorner : HighlightAdorner
    {
        #region Private Fields
        /// <summary>
        /// The wrapped Object is either an annotation or a leader; GetAnnotation resolves it to the
        /// owning annotation.
        /// </summary>
        PathedObject mAdornedObject;
        /// <summary>
        /// Filled only in the constructor and never cleared, so the same instances can be added to
        /// and removed from the document any number of times.
        /// </summary>
        List<Manipulator> mManipulators;
        /// <summary>
        /// Stored here because the base class always receives None; only its Preselection value is
        /// checked, to turn off CanOperate on each new manipulator.
        /// </summary>
        HighlightAdornerStyles mHighlightStyle;
        #endregion Private Fields

        //============================================= 

        #region Constructor
        /// <summary>
        /// Creates the adorner and prepares the manipulators of the adorned object.
        /// </summary>
        /// <param name="adornedObject">The adorned object.</param>
        /// <param name="application">Application instance.</param>
        /// <param name="hightlightStyle">The highlight style of the adorner.</param>
        public AnnotationAdorner(PathedObject adornedObject, Application application, HighlightAdornerStyles hightlightStyle)
            : base(adornedObject, HighlightAdornerStyles.None)
        {
            // Must be assigned before AddManipulator runs, since every branch there reads the
            // style.
            mHighlightStyle = hightlightStyle;
            mAdornedObject = adornedObject;
            mManipulators = new List<Manipulator>();
            // Only builds the list; the manipulators are not added to the document until OnBegin
            // calls the parameterless overload.
            AddManipulator(mAdornedObject.Object, application);
        }
        #endregion Constructor

        //============================================= 

        #region Private Methods
        /// <summary>
        /// Checks whether a manipulator already exists for the given leader.
        /// </summary>
        /// <param name="leader">The leader to check.</param>
        private bool HasManipulator(Leader leader)
        {
            // Only reached from the callout path, so the adorned object resolves to the callout
            // itself.
            Annotation annotation = GetAnnotation();
            // Manipulators already in the document count only if they can operate. A non-operating
            // leader manipulator left by a preselection adorner therefore does not stop a new,
            // operable one from being created.
            foreach (Manipulator manipulator in annotation.Document.Manipulators)
            {
                ManipulatorForLeader leaderManipulator = manipulator as ManipulatorForLeader;
                if (leaderManipulator != null && leaderManipulator.CanOperate && leaderManipulator.Leader == leader)
                {
                    return true;
                }
            }

            // Manipulators already collected by this adorner count whatever their CanOperate
            // value, so one leader is never given two manipulators in this list.
            foreach (Manipulator manipulator in mManipulators)
            {
                ManipulatorForLeader leaderManipulator = manipulator as ManipulatorForLeader;
                if (leaderManipulator != null && leaderManipulator.Leader == leader)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Creates the manipulator that matches the type of the given object.
        /// </summary>
        /// <param name="hoverObj">The adorned object.</param>
        /// <param name="application">Application instance.</param>
        private void AddManipulator(object hoverObj, Application application)
        {
            // Stays null for leaders and for unrecognised types. The leader branch adds its
            // manipulator directly, so the shared tail below is skipped for it.
            Manipulator manipulator = null;
            if (hoverObj is DetailView)
            {
                ManipulatorForDetailView detailViewManipulator = new ManipulatorForDetailView(hoverObj as DetailView);
                if (mHighlightStyle == HighlightAdornerStyles.Preselection)
                {
                    detailViewManipulator.CanOperate = false;
                }
                manipulator = detailViewManipulator;
            }
            else if (hoverObj is Callout)
            {
                ManipulatorForCallout calloutManipulator = new ManipulatorForCallout(hoverObj as Callout);
                if (mHighlightStyle == HighlightAdornerStyles.Preselection)
                {
                    calloutManipulator.CanOperate = false;
                }
                manipulator = calloutManipulator;
            }
            else if (hoverObj is Label)
            {
                ManipulatorForLabel labelManipulator = new ManipulatorForLabel(hoverObj as Label);
                if (mHighlightStyle == HighlightAdornerStyles.Preselection)
                {
                    labelManipulator.CanOperate = false;
                }
                manipulator = labelManipulator;
            }
            else if (hoverObj is Leader)
            {
                // An adorned leader gets its manipulator without the HasManipulator check that
                // callout leaders go through.
                Leader leader = hoverObj as Leader;
                Callout callout = leader.Callout;
                ManipulatorForLeader leaderManipulator = new ManipulatorForLeader(callout.Document, leader);
                if (mHighlightStyle == HighlightAdornerStyles.Preselection)
                {
                    leaderManipulator.CanOperate = false;
                }
                mManipulators.Add(leaderManipulator);
            }
            else if (hoverObj is LinearArrow)
            {
                ManipulatorForLinearArrow linearArrowManipulator = new ManipulatorForLinearArrow(hoverObj as LinearArrow);
                if (mHighlightStyle == HighlightAdornerStyles.Preselection)
                {
                    linearArrowManipulator.CanOperate = false;
                }
                manipulator = linearArrowManipulator;
            }
            else if (hoverObj is CircularArrow)
            {
                ManipulatorForCircularArrow circularArrowManipulator = new ManipulatorForCircularArrow(hoverObj as CircularArrow);
                if (mHighlightStyle == HighlightAdornerStyles.Preselection)
                {
                    circularArrowManipulator.CanOperate = false;
                }
                manipulator = circularArrowManipulator;
            }
            else if (hoverObj is TableAnnotation)
            {
                ManipulatorForTableAnnotation tableManipulator = new ManipulatorForTableAnnotation(hoverObj as TableAnnotation);
                if (mHighlightStyle == HighlightAdornerStyles.Preselection)
                {
                    tableManipulator.CanOperate = false;
                }
                manipulator = tableManipulator;
            }
            else if (hoverObj is IManipulatorProvider)
            {
                // Checked last, so an object that is also one of the concrete types above gets the
                // concrete manipulator instead.
                manipulator = (hoverObj as IManipulatorProvider).Manipulator;
                if (mHighlightStyle == HighlightAdornerStyles.Preselection)
                {
                    (manipulator as IAnnotationManipulator).CanOperate = false;
                }
            }

            if (manipulator != null)
            {
                // Callout leaders are added before the callout's own manipulator, so the list ends
                // up as leaders first, then the callout.
                if (hoverObj is Callout)
                {
                    AddManipulatorForLeader(hoverObj as Callout, application);
                }
                mManipulators.Add(manipulator);
            }
        }

        /// <summary>
        /// Creates the manipulators for the leaders of the given callout.
        /// </summary>
        /// <param name="callout">The callout owning the leaders.</param>
        /// <param name="application">Application instance.</param>
        private void AddManipulatorForLeader(Callout callout, Application application)
        {
            // Each leader is checked separately. For example, a callout with three leaders, one of
            // which already has an operable manipulator in the document, gets two new leader
            // manipulators.
            foreach (Leader leader in callout.Leaders)
            {
                if (!HasManipulator(leader))
                {
                    ManipulatorForLeader leaderManipulator = new ManipulatorForLeader(callout.Document, leader);
                    if (mHighlightStyle == HighlightAdornerStyles.Preselection)
                    {
                        leaderManipulator.CanOperate = false;
                    }
                    mManipulators.Add(leaderManipulator);
                }
            }
        }

        /// <summary>
        /// Adds the manipulators to the active document.
        /// </summary>
        private void AddManipulator()
        {
            // A null annotation reaches IsEditingText safely, because both of its casts fail and
            // it returns false.
            Annotation annotation = GetAnnotation();
            // Manipulators are not registered while the callout or label text is being edited.
            if (IsEditingText(annotation))
            {
                return;
            }

            // Hidden annotations get no manipulators now. The visibility handler calls this again
            // when the annotation is shown.
            if (mManipulators.Count > 0 && annotation != null && annotation.Visibility)
            {
                foreach (Manipulator manipulator in mManipulators)
                {
                    // Without this check, repeated calls from OnBegin and from visibility events
                    // would register the same instance twice.
                    if (!annotation.Application.ActiveDocument.Manipulators.Contains(manipulator))
                    {
                        annotation.Application.ActiveDocument.Manipulators.AddManipulator(manipulator);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the annotation of the adorned object.
        /// </summary>
        private Annotation GetAnnotation()
        {
            // An annotation is used as is, and a leader resolves to its Parent. Any other object
            // yields null, which makes both AddManipulator and RemoveManipulator do nothing.
            Annotation annotation = mAdornedObject.Object as Annotation;
            if (annotation == null)
            {
                Leader leader = mAdornedObject.Object as Leader;
                if (leader == null)
                {
                    return null;
                }
                annotation = leader.Parent;
            }
            return annotation;
        }

        /// <summary>
        /// Checks whether the text of the given annotation is being edited.
        /// </summary>
        /// <param name="ann">The annotation to check.</param>
        private bool IsEditingText(Annotation ann)
        {
            // Only callouts and labels have their text block checked, so every other annotation
            // type reports false.
            TextBlock textBlock = null;
            Callout callout = ann as Callout;
            if (callout != null)
            {
                textBlock = callout.Shape.TextBlock;
            }

            Label label = ann as Label;
            if (label != null)
            {
                textBlock = label.Shape.TextBlock;
            }
            return textBlock != null && textBlock.Editing;
        }

        /// <summary>
        /// Adds or removes the manipulators when the visibility of the annotation changes.
        /// </summary>
        /// <param name="context">The annotation event context.</param>
        private void annEvents_OnVisibilityChanged(AnnotationEventContexts context)
        {
            // The event is raised for any annotation, so only events for the adorned annotation
            // (or the leader's parent) are handled, compared by reference.
            if (context.Annotation != GetAnnotation())
            {
                return;
            }

            // Becoming visible re-adds the stored manipulators, subject to the text-editing check.
            // Becoming hidden removes them.
            if (context.Annotation.Visibility)
            {
                AddManipulator();
                return;
            }
            RemoveManipulator();
        }
        #endregion Private Methods

        //============================================= 

        #region Internal Methods
        /// <summary>
        /// Removes the manipulators from the active document.
        /// </summary>
        internal void RemoveManipulator()
        {
            // Only removes the manipulators from the document; mManipulators is kept so a later
            // AddManipulator can register the same instances again.
            Annotation annotation = GetAnnotation();
            if (mManipulators.Count > 0 && annotation != null)
            {
                foreach (Manipulator manipulator in mManipulators)
                {
                    if (annotation.Application.ActiveDocument.Manipulators.Contains(manipulator))
                    {
                        annotation.Application.ActiveDocument.Manipulators.RemoveManipulator(manipulator);
                    }
                }
            }
        }
        #endregion Internal Methods

        //============================================= 

        #region Protected Methods
        /// <summary>
        /// Handles the Begin functionality for the highlight adorner.
        /// </summary>
        /// <param name="adorners"></param>
        protected override void OnBegin(Autodesk.Catalyst.Components.Framework.Objects.Adorners adorners)
        {
            // The event source is looked up by key. If none is found, manipulators are still
            // registered but do not follow visibility changes.
            AnnotationEvents eventsAnn = adorners.Application.EventManager["Catalyst-Events-Annotation"] as AnnotationEvents;
            if (eventsAnn != null)
            {
                // Unsubscribing in OnEnd works with a new delegate because C# delegates compare
                // equal by target and method.
                eventsAnn.OnVisibilityChanged += new BaseEventContextHandler<AnnotationEventContexts>(annEvents_OnVisibilityChanged);
            }

            // Subscribing before registering means a visibility change right after this point is
            // still handled.
            AddManipulator();
        }

        /// <summary>
        /// Handles the End functionality for the highlight adorner.
        /// </summary>
        /// <param name="adorners"></param>
        protected override void OnEnd(Autodesk.Catalyst.Components.Framework.Objects.Adorners adorners)
        {
            AnnotationEvents eventsAnn = adorners.Application.EventManager["Catalyst-Events-Annotation"] as AnnotationEvents;
            if (eventsAnn != null)
            {
                eventsAnn.OnVisibilityChanged -= new BaseEventContextHandler<AnnotationEventContexts>(annEvents_OnVisibilityChanged);
            }

            // Runs after unsubscribing, so no event can re-add the manipulators once the adorner
            // has ended.
            RemoveManipulator();
        }
        #endregion Protected Methods
    }
}
