/*
 * Handles the trait side of a callout annotation. OnTraitChanged matches the changed trait against
 * each callout trait field, adjusts the shape, text, leaders or arrowheads, collects UpdateFlags,
 * and for most traits sends one update request to the display node's graphics factory. The Traits
 * property puts every existing callout trait into the base trait dictionary.
 * DoManualTextEnhancement rewrites the RTF and manual-text traits in a snapshot from the
 * associated property values that GetAssociatePropertyValue collects. The draw-image handler keeps
 * a position-locked callout in the same screen place while the window is drawn at a size other
 * than its client rectangle.
 */
namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    using System;
    using System.Linq;
    using System.Drawing;
    using System.Collections.Generic;
    using Autodesk.Catalyst.Components.Core;
    using Autodesk.Catalyst.Components.Framework;
    using Autodesk.Catalyst.Components.Shapes.Objects;
    using Autodesk.Catalyst.Components.Shapes.Objects.BaseShapes;
    using Autodesk.Catalyst.Components.Interfaces;
    using Autodesk.Catalyst.Components.Annotations.Interface;
    using Autodesk.Catalyst.Components.Annotations.Utility;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Display;
    using Autodesk.Catalyst.Components.Interfaces.Traits;
    using Autodesk.Catalyst.Components.Interfaces.States;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Interfaces.Style;
    using Autodesk.Catalyst.Components.Annotations.Events;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Model.Utils;
    using Autodesk.Catalyst.Components.Annotations.Traits;
    using Autodesk.Catalyst.Components.Interfaces.Events;
    using Autodesk.Catalyst.Components.Annotations.Actions;
    using Autodesk.Catalyst.Components.Annotations.Properties;
    using static Autodesk.Catalyst.Components.Annotations.Traits.CalloutTraits;
    using Autodesk.Catalyst.Components.Interfaces.Actions;
    using Autodesk.Catalyst.Components.Shapes;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Annotations;
    using Autodesk.Catalyst.Components.Interfaces.Core;

    #region public class Callout : Annotation, IBillboardAnnotation
    public partial class Callout : Annotation, IActionOwner, IBillboardAnnotation, IDisplayNode, ISickObject, IStyleOwner
    {
        /// <summary>
        /// Runs on every trait change of this object. Only changes with After timing do anything
        /// here. The first matching else-if branch decides the work, so one call handles exactly
        /// one callout trait.
        /// </summary>
        public override void OnTraitChanged(TraitChangedContext context)
        {
            // The base class handles the change first, so annotation-level traits are processed
            // before the callout-specific work below.
            base.OnTraitChanged(context);
            ITraitType type = context.Trait.Type;
            bool changedToken = false;

            // Leader type changes reach every leader even when no trait layer is active, because
            // this check sits outside the trait-layer guard below. With an active layer, the
            // LeaderType branch further down also requests a Shape redraw.
            if ((context.Timing == ValueChangedTiming.After) &&
                (mCalloutLeaderType != null) &&
                (type == mCalloutLeaderType.Type))
            {
                foreach (Leader leader in mLeaders)
                {
                    leader.OnLeaderTypeChange((LeaderType)mCalloutLeaderType.ActiveValue);
                }
            }

            // The per-trait handling below runs only when the owner's trait system has an active
            // trait layer. Without one, only the leader update above can happen.
            if (context.Timing == ValueChangedTiming.After &&
                context.Trait.Owner.TraitSystem != null &&
                context.Trait.Owner.TraitSystem.ActiveTraitLayer != null)
            {
                // Each branch adds its flags here. The graphics request is sent at the end, and
                // only if a branch set needUpdating.
                UpdateFlags flags = UpdateFlags.None;
                bool needUpdating = false;

                if (mCalloutFillColorTrait != null && type == mCalloutFillColorTrait.Type)
                {
                    flags |= UpdateFlags.FillColor;
                    needUpdating = true;
                }
                else if (mCalloutLineColorTrait != null && type == mCalloutLineColorTrait.Type)
                {
                    // Line colour changes request the same FillColor redraw as fill colour
                    // changes.
                    flags |= UpdateFlags.FillColor;
                    needUpdating = true;
                }
                else if (mCalloutLineWeightTrait != null && type == mCalloutLineWeightTrait.Type)
                {
                    // Weights below 1 are raised to 1 (for example 0.5 becomes 1) and nothing else
                    // happens in this call. Weights of 1 or more resize every leader arrowhead and
                    // trigger a FillColor redraw.
                    if ((double)LineWeight < 1)
                    {
                        LineWeight = 1f;
                    }
                    else
                    {
                        flags |= UpdateFlags.FillColor;

                        foreach (Leader leader in mLeaders)
                        {
                            leader.ArrowHead.UpdateSizeUsingLineWeight(LineWeight);
                        }

                        needUpdating = true;
                    }
                }
                else if (mCalloutShapeGuidTrait != null && type == mCalloutShapeGuidTrait.Type)
                {
                    // When the shape is set to the none shape, the circumscribed box is first set
                    // to the text block's size, so the outline collapses to fit the text before
                    // the shape is rebuilt.
                    if (mCalloutShapeGuidTrait.ActiveValue == NoneShape.gUniqueIdentifier)
                    {
                        mCalloutCircumscribedBoundingBoxTrait.ActiveValue = mShape.TextBlock.Size;
                    }

                    flags |= UpdateFlags.Shape;
                    mShape.UpdateShape(CircumscribedBoundingBox, AutoFit, ShapeGuid);
                    needUpdating = true;
                    // Raise a flag to let the UpdateManager know that when this Trait's OnValueChanged is callback,
                    // it means that the environment has a shape change 
                    mIsInOnTraitChange = true;
                }
                
                else if (mCalloutArrowHeadGuidTrait != null && type == mCalloutArrowHeadGuidTrait.Type)
                {
                    // Every leader's arrowhead is switched to the newly selected arrowhead
                    // identifier, then the shape is redrawn.
                    flags |= UpdateFlags.Shape;
                    foreach (Leader leader in mLeaders)
                    {
                        leader.ArrowHead.SetArrowHead(mCalloutArrowHeadGuidTrait.ActiveValue);
                    }

                    needUpdating = true;
                }
                else if (mCalloutRtfStringTrait != null && type == mCalloutRtfStringTrait.Type)
                {
                    flags |= UpdateFlags.Shape;
                    // The envelope is refitted to the inscribed box, when that trait exists,
                    // before the new RTF is applied. The text is then laid out inside the current
                    // box.
                    if (mCalloutInscribedBoundingBoxTrait != null)
                    {
                        mShape.UpdateEnvelop(InscribedBoundingBox);
                    }

                    mShape.SetText(mCalloutRtfStringTrait.ActiveValue, AutoFit, ShapeGuid);
                    needUpdating = true;
                }
                else if (mCalloutCircumscribedBoundingBoxTrait != null && type == mCalloutCircumscribedBoundingBoxTrait.Type)
                {
                    flags |= UpdateFlags.Shape;

                    // changedToken is true only when no undo or redo is in progress (or there is
                    // no transaction manager) and AutoFit is on. For example, with AutoFit on in
                    // normal editing, the shape is rebuilt. During undo, or with AutoFit off, the
                    // size is applied directly and listeners get a CircumscribedBoundingBoxUpdated
                    // event.
                    changedToken = (Application.TransactionManager == null ||
                                    Application.TransactionManager.IsUndoingOrRedoing == false) &&
                                   AutoFit;
                    if (!changedToken)
                    {
                        mShape.UpdateSize(CircumscribedBoundingBox, true, ShapeGuid);

                        mCalloutEvents.FireCircumscribedBoundingBoxUpdated(
                            new CalloutEventContext(this.Application, this));
                    }
                    else
                    {
                        mShape.UpdateShape(CircumscribedBoundingBox, true, ShapeGuid);
                    }

                    needUpdating = true;
                    // Raise a flag to let the UpdateManager know that when this Trait's OnValueChanged is callback,
                    // it means that the environment has a shape change 
                    mIsInOnTraitChange = true;
                }
                else if (mCalloutInscribedBoundingBoxTrait != null && type == mCalloutInscribedBoundingBoxTrait.Type)
                {
                    // This uses the same test as the circumscribed case. The inscribed size is
                    // pushed to the shape with a Position flag only during undo or redo, or when
                    // AutoFit is off. This branch never sets needUpdating, so no graphics request
                    // follows.
                    changedToken = (Application.TransactionManager == null ||
                                    Application.TransactionManager.IsUndoingOrRedoing == false) &&
                                   AutoFit;
                    if (!changedToken)
                    {
                        flags |= UpdateFlags.Position;

                        mShape.UpdateSize(InscribedBoundingBox, false, ShapeGuid);
                    }
                }
                else if (mCalloutAutoFitTrait != null && type == mCalloutAutoFitTrait.Type && mCalloutAutoFitTrait.ActiveValue)
                {
                    // This branch only runs when AutoFit is turned on. The shape is refitted
                    // outside undo and redo, but needUpdating stays false, so no graphics request
                    // is sent from here.
                    flags |= UpdateFlags.Shape;

                    if (Application.TransactionManager == null ||
                        Application.TransactionManager.IsUndoingOrRedoing == false)
                    {
                        mShape.UpdateShape(CircumscribedBoundingBox, AutoFit, ShapeGuid);
                    }

                    needUpdating = false;
                    // Raise a flag to let the UpdateManager know that when this Trait's OnValueChanged is callback,
                    // it means that the environment has a shape change 
                    mIsInOnTraitChange = true;
                }
                else if (mCalloutAssociateProperty != null && type == mCalloutAssociateProperty.Type)
                {
                    flags |= UpdateFlags.Shape;

                    // If the callout is associated but property association is disabled, choosing
                    // any property other than "Manual Text" switches association on. No graphics
                    // request is sent from this branch.
                    if (IsAssociated() && !EnableAssociateProperty)
                    {
                        if (mCalloutAssociateProperty.ActiveValue != "Manual Text")
                        {
                            EnableAssociateProperty = true;
                        }
                    }
                    
                    needUpdating = false;
                }
                else if (mCalloutEnableAssociateProperty != null && type == mCalloutEnableAssociateProperty.Type)
                {
                    flags |= UpdateFlags.Shape;

                    // The enable trait is tested directly as a boolean. Turning it on refreshes
                    // the associated property. Turning it off sets the associate property back to
                    // "Manual Text".
                    if (mCalloutEnableAssociateProperty)
                    {
                        UpdateAssociateProperty();
                    }
                    else
                    {
                        AssociateProperty = "Manual Text";

                    }

                    needUpdating = false;
                }
                else if (mCalloutNoBorder != null && type == mCalloutNoBorder.Type)
                {
                    flags |= UpdateFlags.FillColor;

                    needUpdating = true;
                }
                else if (mCalloutLeaderType != null && type == mCalloutLeaderType.Type)
                {
                    flags |= UpdateFlags.Shape;

                    needUpdating = true;
                }
                else if (mCalloutAlwaysOnTopTrait != null && type == mCalloutAlwaysOnTopTrait.Type)
                {
                    flags |= UpdateFlags.OnTopChanged;

                    needUpdating = true;
                }
                else if (mHiddenWithAssociatedObject != null && type == mHiddenWithAssociatedObject.Type)
                {
                    flags |= UpdateFlags.VisibleChanged;
                    // Visibility listeners are notified right away, before the VisibleChanged
                    // redraw request is sent below.
                    FireVisibilityChangedEvent();

                    needUpdating = true;
                }
                else if (mPositionTrait != null && type == mPositionTrait.Type)
                {
                    flags |= UpdateFlags.Position;
                    // The text block follows the new 2D position only when that position is not
                    // the origin and the object is in the Evaluated storage state. Otherwise only
                    // the Position flag is raised.
                    if (!Position2d.Equals(Point2d.kOrigin) && (_StorageState == StorageObjectStates.Evaluated))
                    {
                        this.Shape.SetTextBlockPosition(this.Position2d);
                    }

                    needUpdating = true;
                }
                else if (mHaloGapTrait != null && type == mHaloGapTrait.Type)
                {
                    flags |= UpdateFlags.Shape;

                    needUpdating = true;
                }

                // A single request carries the flags collected above, wrapped around this object
                // as its display node.
                if (needUpdating)
                {
                    TypedPathedObject<IDisplayNode, IDisplayNode> displayObject = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                    DisplayNodeGraphicsFactoryUpdateRequest graphicsUpdateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(displayObject, flags);
                    
                    displayObject.Object.GraphicsFactory.Update(graphicsUpdateRequest);
                    needUpdating = false;
                }

                // The shape-change marker is cleared here, so it is set only while this call's
                // graphics update runs.
                mIsInOnTraitChange = false;
            }
        }

        /// <summary>
        /// Retrieves the object's TraitSystem, the central node which may declare a
        /// TraitSystemGraph for the object instance.
        /// </summary>
        /// <value>The TraitSystem</value>
        public override TraitSystem TraitSystem
        {
            // Returns the base trait system without changes.
            get
            {
                return base.TraitSystem;
            }
        }

        /// <summary>
        /// Gets the traits of this interface
        /// </summary>
        /// <value>The trait dictionary.</value>
        public override TraitDictionary Traits
        {
            get
            {
                // Every read offers each non-null callout trait to the base dictionary again and
                // then returns that dictionary. Traits that were never created are skipped.
                if (mCalloutFillColorTrait != null)
                {
                    base.Traits.Add(mCalloutFillColorTrait);
                }

                if (mCalloutLineColorTrait != null)
                {
                    base.Traits.Add(mCalloutLineColorTrait);
                }

                if (mCalloutLineWeightTrait != null)
                {
                    base.Traits.Add(mCalloutLineWeightTrait);
                }

                if (mCalloutShapeGuidTrait != null)
                {
                    base.Traits.Add(mCalloutShapeGuidTrait);
                }

                if (mCalloutArrowHeadGuidTrait != null)
                {
                    base.Traits.Add(mCalloutArrowHeadGuidTrait);
                }

                if (mCalloutRtfStringTrait != null)
                {
                    base.Traits.Add(mCalloutRtfStringTrait);
                }

                if (mCalloutCircumscribedBoundingBoxTrait != null)
                {
                    base.Traits.Add(mCalloutCircumscribedBoundingBoxTrait);
                }

                if (mCalloutInscribedBoundingBoxTrait != null)
                {
                    base.Traits.Add(mCalloutInscribedBoundingBoxTrait);
                }

                if (mCalloutAutoFitTrait != null)
                {
                    base.Traits.Add(mCalloutAutoFitTrait);
                }

                if (mCalloutAssociateProperty != null)
                {
                    base.Traits.Add(mCalloutAssociateProperty);
                }

                if (mCalloutEnableAssociateProperty != null)
                {
                    base.Traits.Add(mCalloutEnableAssociateProperty);
                }

                if (mCalloutNoBorder != null)
                {
                    base.Traits.Add(mCalloutNoBorder);
                }

                if (mHiddenWithAssociatedObject != null)
                {
                    base.Traits.Add(mHiddenWithAssociatedObject);
                }

                if (mPositionTrait != null)
                {
                    base.Traits.Add(mPositionTrait);
                }

                if (mHaloGapTrait != null)
                {
                    base.Traits.Add(mHaloGapTrait);
                }

                if (mCalloutLeaderType != null)
                {
                    base.Traits.Add(mCalloutLeaderType);
                }

                if (mCalloutAlwaysOnTopTrait != null)
                {
                    base.Traits.Add(mCalloutAlwaysOnTopTrait);
                }

                if (mCalloutManualText != null)
                {
                    base.Traits.Add(mCalloutManualText);
                }

                return base.Traits;
            }
        }

        /// <summary>
        /// Sends the same kind of display update request that OnTraitChanged sends, but with flags
        /// the caller chooses.
        /// </summary>
        public void UpdateGraphics(UpdateFlags flag)
        {
            TypedPathedObject<IDisplayNode, IDisplayNode> displayObject = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            DisplayNodeGraphicsFactoryUpdateRequest graphicsUpdateRequest = new DisplayNodeGraphicsFactoryUpdateRequest(displayObject, flag);

            displayObject.Object.GraphicsFactory.Update(graphicsUpdateRequest);
        }

        private void UpdateStyleForManualText(string rtfString)
        {
            // Keeps the current plain text, takes its formatting from rtfString, and stores the
            // result back in the RTF trait.
            string pureText = Core.Utility.RTFConvertor.GetText(mCalloutRtfStringTrait.ActiveValue);
            string rtf = Core.Utility.RTFConvertor.ApplyText(rtfString, pureText);
            mCalloutRtfStringTrait.ActiveValue = rtf;
        }

        private void UpdateStyleForAssociateProperty(string rtfString)
        {
            // Takes the text now shown in the shape's text block, puts it into the formatting of
            // the current RTF trait value, and sets it on the shape. The RTF trait itself is left
            // unchanged.
            string pureText = Core.Utility.RTFConvertor.GetText(mShape.TextBlock.Message);
            string rtf = Core.Utility.RTFConvertor.ApplyText(mCalloutRtfStringTrait.ActiveValue, pureText);
            mShape.SetText(rtf, AutoFit, ShapeGuid);
        }

        /// <summary>
        /// The function will merge all of user-defined properties into a given property set
        /// </summary>
        /// <param name="propSet">a property set in which a set of properties will be added</param>
        /// <param name="userdefinedSet">a set of properties which the function will use</param>
        private void MergeUserDefinedProperites(ref PropertySet propSet, PropertySet userdefinedSet)
        {
            string temp;
            Property prop;
            foreach (KeyValuePair<string, Property> pair in userdefinedSet.Properties)
            {
                // Each new key is built from the internal user-defined prefix and the property's
                // own Key, not the dictionary key. Only the value is copied, as OriginalValue.
                temp = INTERNAL_PREFIX_USERDEFINED + pair.Value.Key;
                prop = propSet.Properties.Add(temp);
                prop.OriginalValue = pair.Value.Value;
            }
        }

        /// <summary>
        /// The function will  copy all items from a property set to another property set
        /// </summary>
        /// <param name="propSet">a property set in which a set of properties will be added</param>
        /// <param name="from">a set of properties which the function will use</param>
        private void CopyFrom(ref PropertySet propSet, PropertySet from)
        {
            // If either set is null, nothing is copied.
            if (propSet == null || from == null)
            {
                return;
            }

            foreach (KeyValuePair<string, Property> pair in from.Properties)
            {
                // The key is added first, then its entry is set to the source's Property.
                propSet.Properties.Add(pair.Key);
                propSet.Properties[pair.Key] = pair.Value;
            }
        }

        /// <summary>
        /// Works only on the traits held in the given snapshot, not on this object's live traits.
        /// Either trait may be missing from the snapshot, and the checks below allow for that.
        /// </summary>
        internal void DoManualTextEnhancement(Snapshot snapshot)
        {
            ITrait pt = null;
            snapshot.TryGetValue(mCalloutRtfStringTrait, out pt);
            CalloutRTFStringTrait rtfStringTrait = null;
            if (pt != null)
            {
                rtfStringTrait = pt as CalloutRTFStringTrait;
            }

            CalloutAssociatePropertyTrait assocTrait = null;
            pt = null;
            snapshot.TryGetValue(mCalloutAssociateProperty, out pt);
            if (pt != null)
            {
                assocTrait = pt as CalloutAssociatePropertyTrait;
            }

            // A missing associate trait is treated like "Manual Text". In that case only the
            // manual-text trait is replaced, and only if the snapshot has RTF to take plain text
            // from.
            if (assocTrait == null || assocTrait.Value.Equals("Manual Text"))
            {
                if (rtfStringTrait != null)
                {
                    CalloutManualTextTrait manualTextTrait = new CalloutManualTextTrait(this,
                        Autodesk.Catalyst.Components.Core.Utility.RTFConvertor.GetText(rtfStringTrait.Value));
                    snapshot.Replace(manualTextTrait);
                }
            }
            else
            {
                // For an associated property, the text is the joined property values. Without an
                // existing RTF trait, that text is placed in the default RTF style.
                string associeText = GetAssociatePropertyValue(assocTrait.Value);
                string rtfStyle = string.Format(RTF_DEFAULT_STYLE, associeText);

                CalloutManualTextTrait manualTextTrait;
                if (rtfStringTrait != null)
                {
                    // With an existing RTF trait, the associated text is set into that trait's
                    // formatting, and its old plain text is kept as manual text. For example, a
                    // bold "Note" RTF with the value "Pump A" becomes a bold "Pump A", and the
                    // manual text stays "Note".
                    rtfStyle = Core.Utility.RTFConvertor.ApplyText(rtfStringTrait.Value, associeText);

                    manualTextTrait = new CalloutManualTextTrait(this,
                        Autodesk.Catalyst.Components.Core.Utility.RTFConvertor.GetText(rtfStringTrait.Value));

                    snapshot.Replace(manualTextTrait);
                }

                // The snapshot's RTF trait is always replaced in the associated case, using the
                // default style when the snapshot had no RTF trait.
                CalloutRTFStringTrait newRtfStringTrait = new CalloutRTFStringTrait(this, rtfStyle);
                snapshot.Replace(newRtfStringTrait);
            }
        }

        public string GetAssociatePropertyValue(string assoicateProperty)
        {
            // Joins the named property's display value from each associated property set that
            // contains it. For example, sets holding "A" and "B" give "A; B".
            List<PropertySet> propertySets = this.GetAssociatePropertySets();

            if (propertySets == null || propertySets.Count == 0)
            {
                // With no property sets, a single space is returned. With sets but no matching
                // key, the result is an empty string.
                return " ";
            }

            string allProperties = string.Empty;
            string temp;
            foreach (PropertySet propSet in propertySets)
            {
                if (propSet.Properties.ContainsKey(assoicateProperty))
                {
                    temp = PropertyLocalization.GetPropertyDisplayValue(propSet.Properties[assoicateProperty], false);
                    // An empty value found first does not start the list. For example, "" followed
                    // by "B" gives "B", not "; B".
                    if (allProperties == string.Empty)
                    {
                        allProperties = temp;
                    }
                    else
                    {
                        allProperties = allProperties + "; " + temp;
                    }
                }
            }

            return allProperties;
        }

        /// <summary>
        /// Register certain events
        /// </summary>
        private void Advise()
        {
            // Subscribes this callout to evaluator, document, window, draw-image and trait-layer
            // events on the application's event manager.
            EvaluationNetworkEvents events = Application.EventManager.EvaluationNetworkEvents;
            events.OnEvaluatorDirtied += new EvaluationNetworkEventHandler(evalNetworkEvents_OnEvaluatorDirtied);
            
            Application.EventManager.DocumentEvents.OnDocumentEventClosed += new Framework.Events.DocumentEventContextHandler(DocumentEvents_OnDocumentEventClosed);
            Application.EventManager.WindowEvents.OnWindowEventSizeChanged += new Framework.Events.WindowEventContextHandler(WindowEvents_OnWindowEventSizeChanged);

            // The model window events are looked up by name and cast with as, so this subscription
            // needs that entry to be ModelWindowEvents.
            Model.Events.ModelWindowEvents windowEvents = Application.EventManager["Catalyst-Events-ModelWindow"] as Model.Events.ModelWindowEvents;
            windowEvents.OnDrawImage += new Model.Events.DrawImageEventContextHandler(this.modelWindowEvents_OnDrawImage);
            Application.EventManager.DocumentEvents.OnDocumentEventActivated += new Framework.Events.DocumentEventContextHandler(DocumentEvents_OnDocumentEventActivated);


            TraitSystemEvents traitEvents = Application.EventManager.TraitSystemEvents;
            traitEvents.OnTraitLayerActivated += new TraitSystemEventHandler(traitSystemEvents_OnTraitLayerActivated);
        }

        void modelWindowEvents_OnDrawImage(Model.Events.DrawImageEventContext context)
        {
            // Draw events for other documents are ignored. This return comes before the push
            // below, so the push and the pop at the end always happen together.
            if (context.Document != base.Document)
            {
                return;
            }

            // When the drawn document is not the active one, a local trait system mode is pushed
            // for it and popped again at the end of this handler.
            if (this.Application.ActiveDocument != context.Document)
            {
                AnnotationUtility.PushLocalTraitSystemMode(context.Document as ModelDocument);
            }

            System.Drawing.Rectangle lastestClientWindowRectangle = Document.MDIChild.ClientWindowRectangle;
            // Runs for a visible callout, or for any callout whose document is not active. Work is
            // done only when the drawing size differs from the client rectangle, for example an
            // 800x600 window drawn at 1600x1200.
            if (Visibility || Application.ActiveDocument != Document)
            {
                if (context.Timing == Interfaces.Framework.Events.EventContextTiming.Before)
                {
                    if (lastestClientWindowRectangle.Width != context.DrawSize.Width ||
                        lastestClientWindowRectangle.Height != context.DrawSize.Height)
                    {
                        // The lock state is saved before drawing. A locked callout has its
                        // property overrides suspended and is unlocked, so it can be moved for the
                        // larger or smaller drawing.
                        mPreviousLockPosition = LockPosition;
                        if (LockPosition)
                        {
                            this.SuspendPropertyOverridden();
                            LockPosition = false;
                        }

                        if (mPreviousLockPosition.HasValue && mPreviousLockPosition.Value)
                        {
                            // Saves the screen position to restore afterwards. If it is the
                            // origin, the world position is projected to the window instead. The
                            // world position is then taken from the screen point.
                            mPreviousScreenPosition = Position2d;
                            if (mPreviousScreenPosition.isEqualTo(Point2d.kOrigin))
                            {
                                mPreviousScreenPosition = this.Document.ActiveModelSheet.Scene.View.WorldToWindow(Position);
                            }

                            Position = this.Document.ActiveModelSheet.Scene.View.WindowToWorld(Position2d);

                            TypedPathedObject<IDisplayNode, IDisplayNode> displayObject =
                                new TypedPathedObject<IDisplayNode, IDisplayNode>(this);

                            DisplayNodeGraphicsFactoryUpdateRequest graphicsUpdateRequest =
                            new DisplayNodeGraphicsFactoryUpdateRequest(displayObject, UpdateFlags.OnTopChanged);

                            displayObject.Object.GraphicsFactory.Update(graphicsUpdateRequest);
                        }
                    }
                }
            }

            if (Visibility || Application.ActiveDocument != Document)
            {
                if (context.Timing == Interfaces.Framework.Events.EventContextTiming.After)
                {
                    if (lastestClientWindowRectangle.Width != context.DrawSize.Width ||
                        lastestClientWindowRectangle.Height != context.DrawSize.Height)
                    {
                        // After drawing, a callout that was locked is locked again, its overrides
                        // are resumed and its saved screen position is restored. The saved lock
                        // state is then cleared for the next draw.
                        if (mPreviousLockPosition.HasValue && mPreviousLockPosition.Value)
                        {
                            LockPosition = mPreviousLockPosition.Value;
                            this.ResumePropertyOverridden();
                            Position2d = mPreviousScreenPosition;

                            TypedPathedObject<IDisplayNode, IDisplayNode> displayObject =
                                new TypedPathedObject<IDisplayNode, IDisplayNode>(this);

                            DisplayNodeGraphicsFactoryUpdateRequest graphicsUpdateRequest =
                                new DisplayNodeGraphicsFactoryUpdateRequest(displayObject, UpdateFlags.OnTopChanged);

                            displayObject.Object.GraphicsFactory.Update(graphicsUpdateRequest);
                        }
                        mPreviousLockPosition = null;
                    }
                }
            }

            // Matches the push at the start of this handler, for the same non-active document.
            if (this.Application.ActiveDocument != context.Document)
            {
                AnnotationUtility.PopLocalTraitSystemMode(context.Document as ModelDocument);
            }
        }
            
    }
    #endregion
}
