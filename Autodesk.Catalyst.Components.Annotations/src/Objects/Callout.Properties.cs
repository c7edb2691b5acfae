/*
 * Exposes the Callout's settings as properties, each backed by a trait whose ActiveValue is read
 * and written, and keeps the related parts in step. Setting the 3D position also updates the 2D
 * window position and the text block, the shape, the leader ends and the position-updated event.
 * The associated-property feature walks each associative leader's arrowhead path to a component
 * definition or instance. It gathers summary, user-defined and table-view properties from that
 * component and writes the chosen property's values into the RTF text. Visibility and the sick
 * state follow the leaders' associations. Deletion and restore move the shape and leaders between
 * storage states and detach or reattach bindings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Annotations.Events;
using Autodesk.Catalyst.Components.Annotations.Graphics;
using Autodesk.Catalyst.Components.Annotations.Interface;
using static Autodesk.Catalyst.Components.Annotations.Traits.CalloutTraits;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Events;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.States;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Utils;
using Point3d = Autodesk.Catalyst.Components.Core.Math.Point3d;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using AnnotationUtility = Autodesk.Catalyst.Components.Annotations.Utility.AnnotationUtility;
using Autodesk.Catalyst.Components.Annotations.Transactions;
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// CalloutAnnotation shape.
    /// </summary>
    public partial class Callout : Model.Objects.Annotation, Interfaces.Actions.IActionOwner, Interface.IBillboardAnnotation, IDisplayNode, ISickObject, Interfaces.Style.IStyleOwner
    {
        #region Propeties
        #region interface properties
        /// <summary>
        /// Position accessor.
        /// </summary>
        public new Point3d Position
        {
            // The getter reads the trait's active value, not the shape's position, so the trait is
            // the source of truth for callers.
            get { return mPositionTrait.ActiveValue; }
            set
            {
                //set Position2d from the 3d position for the first time.
                if (Position2d.isEqualTo(Point2d.kOrigin))
                {
                    //position pair value set directly, then no callback function will be called, so we should only
                    //set it when local mPoistion equals to Point3d.kOrigin,only for the situation convert between building and billboard.
                    Annotations.Utility.AnnotationUtility.PushWriteToObjectMode(this.Document);
                    // Both branches convert the same world point to window coordinates through the
                    // active model sheet's view. Only the first-time branch wraps the assignment
                    // in the write-to-object mode push and pop, which must stay paired.
                    Position2d = this.Document.ActiveModelSheet.Scene.View.WorldToWindow(value);
                    Annotations.Utility.AnnotationUtility.PopWriteToObjectMode(this.Document);
                }
                else
                {
                    //also update position2d.
                    Position2d = this.Document.ActiveModelSheet.Scene.View.WorldToWindow(value);
                }
                // Shape, trait and leaders are all updated before the event fires, so
                // PositionUpdated handlers see a consistent callout. The event fires on every set,
                // even when the value equals the current position, because nothing compares the
                // two.
                this.Shape.Position = value;
                mPositionTrait.ActiveValue = value;

                // Moves the end of each leader to the new callout position.
                this.Leaders.UpdateEndPosition(value);
                mCalloutEvents.FirePositionUpdated(new CalloutEventContext(
                                                       this.Application,
                                                       this));

            }
        }

        /// <summary>
        /// Callout seeded 2d position.
        /// </summary>
        public override Point2d Position2d
        {
            get
            {
                return base.Position2d;
            }
            set
            {
                // The base value is stored first, and the text block then receives the value read
                // back through the base getter rather than the raw argument.
                base.Position2d = value;

                //then setting textblock position
                this.Shape.SetTextBlockPosition(base.Position2d);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [lock position].
        /// </summary>
        /// <value><c>true</c> if [lock position]; otherwise, <c>false</c>.</value>
        public override bool LockPosition
        {
            get { return base.LockPosition; }
            set
            {
                // The lock flag is copied to the text block only when one exists; without a text
                // block only the base flag changes.
                base.LockPosition = value;
                if (this.Shape.TextBlock != null)
                {
                    this.Shape.TextBlock.LockPosition = value;
                }
            }
        }

        /// <summary>
        /// Creates the transaction.
        /// </summary>
        /// <returns>Transaction.</returns>
        public virtual Transaction CreateTransaction()
        {
            // Returns a Callout-specific transaction bound to the application's transaction
            // manager and this callout.
            return new TransactionForCallout(Application.TransactionManager, this);
        }
        #endregion

        #region Callout Properties
        /// <summary>
        /// Gets/Sets the FillColor.
        /// </summary>
        public Color FillColor
        {
            get
            {
                return mCalloutFillColorTrait.ActiveValue;
            }
            set
            {
                // This setter writes the trait only when the value differs, so assigning an equal
                // color causes no trait write. The setters below use the same compare-then-write
                // pattern.
                if (mCalloutFillColorTrait.ActiveValue != value)
                {
                    mCalloutFillColorTrait.ActiveValue = value;
                }
            }
        }

        /// <summary>
        /// Gets/Sets the LineColor.
        /// </summary>
        public Color LineColor
        {
            get
            {
                return mCalloutLineColorTrait.ActiveValue;
            }
            set
            {
                if (mCalloutLineColorTrait.ActiveValue != value)
                {
                    mCalloutLineColorTrait.ActiveValue = value;
                }
            }
        }

        /// <summary>
        /// Gets/Sets the LineWeight.
        /// </summary>
        /// 
        public float LineWeight
        {
            get
            {
                return mCalloutLineWeightTrait.ActiveValue;
            }
            set
            {
                if (mCalloutLineWeightTrait.ActiveValue != value)
                {
                    mCalloutLineWeightTrait.ActiveValue = value;
                }
            }
        }

        /// <summary>
        /// Gets/Sets the ShapeGUID.
        /// </summary>
        public Guid ShapeGuid
        {
            get
            {
                return mCalloutShapeGuidTrait.ActiveValue;
            }
            set
            {
                if (mCalloutShapeGuidTrait.ActiveValue != value)
                {
                    mCalloutShapeGuidTrait.ActiveValue = value;
                }
            }
        }

        /// <summary>
        /// Gets/Sets the ArrowHeadGUID.
        /// </summary>
        public Guid ArrowHeadGuid
        {
            get
            {
                return mCalloutArrowHeadGuidTrait.ActiveValue;
            }
            set
            {
                // Same compare-then-write pattern; an unchanged arrowhead GUID leaves the trait
                // untouched.
                if (value != mCalloutArrowHeadGuidTrait.ActiveValue)
                {
                    mCalloutArrowHeadGuidTrait.ActiveValue = value;
                }
            }
        }


        /// <summary>
        /// Get and set: whether this annotation should fit the text.
        /// </summary>
        public bool AutoFit
        {
            get
            {
                return mCalloutAutoFitTrait.ActiveValue;
            }

            set
            {
                if (value != mCalloutAutoFitTrait.ActiveValue)
                {
                    mCalloutAutoFitTrait.ActiveValue = value;
                }
            }
        }

        /// <summary>
        /// Gets/Sets a string containing Rich Text Format for Rendering this annotation.
        /// </summary>
        public string RTFString
        {
            get
            {
                return mCalloutRtfStringTrait.ActiveValue;
            }
            set
            {
                // The trait is rewritten when it differs from the value or when the text block's
                // message differs from it. Re-assigning the same string can therefore still
                // refresh a text block that has gone out of step. A null shape or text block skips
                // the second test.
                if (mCalloutRtfStringTrait.ActiveValue != value ||
                    (Shape != null && Shape.TextBlock != null && Shape.TextBlock.Text.Message != value))
                {
                    mCalloutRtfStringTrait.ActiveValue = value;
                }

                // This runs on every set, whether or not the trait changed. While association is
                // disabled, ManualText always holds the plain text taken from the last RTF
                // assigned.
                if (!EnableAssociateProperty)
                {
                    mCalloutManualText.ActiveValue = RTFConvertor.GetText(value);
                }
            }
        }


        /// <summary>
        /// Gets a string containing Rich Text Format for Rendering this annotation only in callout manual mode.
        /// </summary>
        public string ManualText
        {
            get
            {
                return mCalloutManualText.ActiveValue;
            }
        }

        /// <summary>
        /// Gets/Sets the CircumscribedBoundingBox.
        /// </summary>
        public Size CircumscribedBoundingBox
        {
            get
            {
                // The trait is created lazily by the setter, so a callout whose box was never set
                // reports Size.Empty.
                if (mCalloutCircumscribedBoundingBoxTrait == null)
                {
                    return Size.Empty;
                }
                return mCalloutCircumscribedBoundingBoxTrait.ActiveValue;
            }

            set
            {
                // Writes made while a trait change is being handled are ignored, so handlers that
                // set this property cannot loop back into the trait.
                if (mIsInOnTraitChange)
                {
                    return;
                }
                //there is a default value called from Shape.Paint,keep the two values sync.
                if (mCalloutCircumscribedBoundingBoxTrait == null)
                {
                    // On first use the trait is created with the raw incoming size, before
                    // clamping. For example, if Shape.MINSIZE were 10 by 10 and the first value 5
                    // by 5, the trait starts at 5 by 5. The value is then clamped to 10 by 10,
                    // found to differ, stored, and OnBoundingboxChanged fires.
                    mCalloutCircumscribedBoundingBoxTrait =
                        new Traits.CalloutTraits.CalloutCircumscribedBoundingBoxTrait(this, value);
                }
                // Each dimension is clamped on its own, so a 50 by 2 request keeps its width and
                // only raises the height to the minimum.
                if (value.Height < Shape.MINSIZE.Height)
                {
                    value.Height = Shape.MINSIZE.Height;
                }
                if (value.Width < Shape.MINSIZE.Width)
                {
                    value.Width = Shape.MINSIZE.Width;
                }
                // When the clamped size equals the stored one, the method returns without writing
                // or raising OnBoundingboxChanged.
                if (value.Width == mCalloutCircumscribedBoundingBoxTrait.ActiveValue.Width &&
                    value.Height == mCalloutCircumscribedBoundingBoxTrait.ActiveValue.Height)
                {
                    return;
                }
                mCalloutCircumscribedBoundingBoxTrait.ActiveValue = value;

                // Listeners are told only after a real change has been stored.
                this.OnBoundingboxChanged();
            }
        }

        /// <summary>
        /// Gets/Sets the InscribedBoundingBox.
        /// </summary>
        public Size InscribedBoundingBox
        {
            get
            {
                if (mCalloutInscribedBoundingBoxTrait == null)
                {
                    return Size.Empty;
                }
                return mCalloutInscribedBoundingBoxTrait.ActiveValue;
            }
            set
            {
                if (mIsInOnTraitChange)
                {
                    return;
                }
                if (mCalloutInscribedBoundingBoxTrait == null)
                {
                    // Unlike the circumscribed box, there is no minimum-size clamp and no change
                    // notification here.
                    mCalloutInscribedBoundingBoxTrait =
                       new Traits.CalloutTraits.CalloutInscribedBoundingBoxTrait(this, value);
                }

                // On the first call the trait has just been created with this value, so the check
                // returns at once; the first set only creates the trait.
                if (value.Width == mCalloutInscribedBoundingBoxTrait.ActiveValue.Width &&
                    value.Height == mCalloutInscribedBoundingBoxTrait.ActiveValue.Height)
                {
                    return;
                }

                mCalloutInscribedBoundingBoxTrait.ActiveValue = value;
            }
        }

        /// <summary>
        /// Gets/Sets the AssociateProperty.
        /// </summary>
        public string AssociateProperty
        {
            get
            {
                return mCalloutAssociateProperty.ActiveValue;
            }
            set
            {
                if (mCalloutAssociateProperty.ActiveValue != value)
                {
                    mCalloutAssociateProperty.ActiveValue = value;
                    // The callout text is rebuilt only when the selected property name actually
                    // changes.
                    UpdateAssociateProperty();
                }
            }
        }

        /// <summary>
        /// Gets/Sets the EnableAssociateProperty.
        /// </summary>
        public bool EnableAssociateProperty
        {
            get
            {
                return mCalloutEnableAssociateProperty.ActiveValue;
            }
            set
            {
                if (mCalloutEnableAssociateProperty.ActiveValue != value)
                {
                    mCalloutEnableAssociateProperty.ActiveValue = value;
                    // Bind runs only when the flag changes. The disable branch below runs on every
                    // false assignment, even when the flag was already false.
                    Bind();
                }

                if (!value)
                {
                    this.UnBind();
                    // Puts the saved manual text back into the current RTF. Because the flag is
                    // now false, the RTFString setter also refreshes ManualText from the result.
                    this.RTFString = RTFConvertor.ApplyText(this.RTFString, ManualText);
                }
            }
        }

        /// <summary>
        /// Gets/Sets the NoBorder.
        /// </summary>
        public bool NoBorder
        {
            get
            {
                return mCalloutNoBorder.ActiveValue;
            }
            set
            {
                if (mCalloutNoBorder.ActiveValue != value)
                {
                    mCalloutNoBorder.ActiveValue = value;
                }
            }
        }

        /// <summary>
        /// Gets/Sets the HaloGap.
        /// </summary>
        public float HaloGap
        {
            get
            {
                return mHaloGapTrait.ActiveValue;
            }
            set
            {
                if (mHaloGapTrait == null)
                {
                    // The first assignment creates the trait with the value and returns; later
                    // assignments use the compare-then-write pattern.
                    mHaloGapTrait = new HaloGapTrait(this, value);
                    return;
                }
                if (mHaloGapTrait.ActiveValue != value)
                {
                    mHaloGapTrait.ActiveValue = value;
                }
            }
        }


        public bool? PreviousLockPosition
        {
        get
            {
                return mPreviousLockPosition;
            }
        }

        /// <summary>
        /// Gets the occlusion group ID.
        /// </summary>
        /// <value>The occlusion group ID.</value>
        public Guid OcclusionGroupID { get { return mOcclusionGUID; } }

        /// <summary>
        /// Gets OcclusionLeaderAndShapeGroupID.
        /// </summary>
        /// <value>OcclusionLeaderAndShapeGroupID.</value>
        public Guid OcclussionLeaderAndShapeGroupID { get { return mOcclussionLeaderAndShapeGroupID; } }

        /// <summary>
        /// Gets OcclusionLeaderandShapeBlockGroupID
        /// </summary>
        /// <value>OcclusionLeaderandShapeBlockGroupID</value>
        public Guid OcclussionLeaderAndShapeBlockGroupID { get { return mOcclussionLeaderAndShapeBlockGroupID; } }

        /// <summary>
        /// Gets the Callout Events.
        /// </summary>
        /// <value>The Callout Events being used to fire related events.</value>
        public CalloutEvents CalloutEvents { get {return mCalloutEvents; } }
        #endregion
        #endregion

        #region Methods
        /// <summary>
        /// Sets the rtf content.
        /// </summary>
        /// <param name="planeText">The plane text.</param>
        public void SetRtfContent(string planeText)
        {
            // Applies the plain text to the trait's current RTF and routes it through the
            // RTFString setter, so that setter's change test and manual-text sync still apply.
            this.RTFString = RTFConvertor.ApplyText(mCalloutRtfStringTrait.ActiveValue, planeText);
        }

        /// <summary>
        /// Gets all the associated PropertySets
        /// </summary>
        /// <returns>all the associated PropertySets</returns>
        public List<PropertySet> GetAssociatePropertySets()
        {
            // One entry is made per component found. The set prevents the same definition or
            // instance, reached by several leaders, from being added twice.
            List<PropertySet> associatedPropertySets = new List<PropertySet>();
            Set<object> set = new Set<object>();
            foreach(Leader leader in Leaders)
            {
                if(leader.ArrowHead.IsAssociative)
                {
                    Model.Objects.ComponentDefinition compDef = null;
                    Model.Objects.ComponentInstance compIn = null;
                    object[] pathObjs = leader.ArrowHead.AssociatedObject.ToArray();
                    // The path is scanned from its end backwards, so the last definition and last
                    // instance in the path win. For a path [instA, defA, instB, defB], i=3 takes
                    // defB and i=2 takes instB, then the loop breaks.
                    for (int i = pathObjs.Count() - 1; i >= 0; --i)
                    {
                        if(pathObjs[i] is Model.Objects.ComponentDefinition)
                        {
                            compDef = pathObjs[i] as Model.Objects.ComponentDefinition;
                        }
                        else if(pathObjs[i] is Model.Objects.ComponentInstance)
                        {
                            compIn = pathObjs[i] as Model.Objects.ComponentInstance;
                        }

                        if(compDef != null && compIn != null) 
                        {
                            break;
                        }
                    }

                    // A definition is marked as seen before its properties are checked, so a
                    // definition that yields an empty set is not tried again for later leaders.
                    if(compDef != null && compDef.PropertySets.Count > 0 && !set.Contains(compDef))
                    {
                        set.Add(compDef);
                        // The helper pops and pushes on the PathedObject it is given to move to
                        // the component.
                        PropertySet properties = GetPropertySetFromComponentDefinition(leader.ArrowHead.AssociatedObject);
                        if (properties != null && properties.Properties.Count > 0)
                        {
                            associatedPropertySets.Add(properties);
                            // When the definition produced properties, the instance branch is
                            // skipped for this leader; the definition takes precedence.
                            continue;
                        }
                    }

                    // Fallback used when the path has no definition or the definition gave no
                    // properties; it follows the same de-duplication rule.
                    if(compIn != null && compIn.PropertySets.Count > 0 && !set.Contains(compIn))
                    {
                        set.Add(compIn);
                        PropertySet properties = GetPropertySetFromComponentInstance(leader.ArrowHead.AssociatedObject);
                        if (properties != null && properties.Properties.Count > 0)
                        {
                            associatedPropertySets.Add(properties);
                        }
                    }
                }
            }

            return associatedPropertySets;
        }

        /// <summary>
        /// Gets and returns property set from component definition.
        /// </summary>
        /// <param name="pathedComponentDefinition">pathed component definition</param>
        /// <returns>the associated component definition's properties</returns>
        private PropertySet GetPropertySetFromComponentDefinition(PathedObject pathedComponentDefinition)
        {
            if (null == pathedComponentDefinition)
            {
                // A null path yields null, and the caller skips a null result.
                return null;
            }
            // Trims the path back to its last ComponentInstance, then pushes that instance's Child
            // so the path ends at the definition.
            pathedComponentDefinition.PopToLast(typeof(Model.Objects.ComponentInstance), true); 

            Model.Objects.ComponentInstance comp = pathedComponentDefinition.Object as Model.Objects.ComponentInstance;
            if (comp == null)
            {
                return null;
            }
            pathedComponentDefinition.Push(comp.Child);

            Model.Objects.ComponentDefinition compDef = pathedComponentDefinition.Object as Model.Objects.ComponentDefinition;
            if (compDef == null)
            {
                return null;
            }

            // Precedence inside the result: summary information is copied first and user-defined
            // properties merged on top. Table-view columns then fill only names that are still
            // missing.
            PropertySet properties = new PropertySet();
            if (compDef.PropertySets.ContainsKey(Interfaces.Names.PropertySets.SummaryInformation))
            {
                CopyFrom(ref properties, compDef.PropertySets[Interfaces.Names.PropertySets.SummaryInformation]);
            }

            if (compDef.PropertySets.ContainsKey(Interfaces.Names.PropertySets.UserDefinedProperties))
            {
                MergeUserDefinedProperites(ref properties, compDef.PropertySets[Interfaces.Names.PropertySets.UserDefinedProperties]);
            }

            Model.Objects.ModelDocument document = this.Document;
            if (document != null && document.TableViews != null)
            {
                foreach (Model.Objects.TableView tableView in document.TableViews)
                {
                    Model.Objects.ViewRow viewRow = this.FindViewRowForComponent(tableView, pathedComponentDefinition);
                    if (viewRow != null)
                    {
                        foreach (Model.Objects.ViewColumn viewColumn in tableView.Columns)
                        {
                            // Columns without a name, or whose name is already present, are
                            // skipped, so table values never overwrite component properties.
                            if (viewColumn.Name != null && !properties.Properties.ContainsKey(viewColumn.Name))
                            {
                                Model.Objects.ViewCell viewCell = viewRow.GetViewCell(viewColumn.ColumnID);
                                // The column's cell value and display name go into an entry named
                                // after the column.
                                Interfaces.Core.Property property = properties.Properties.Obtain(viewColumn.Name);

                                property.OriginalValue = viewCell.Value;
                                property.DisplayName = viewColumn.DisplayName;
                            }
                        }

                        // Only the first table view that has a row for the component contributes
                        // columns.
                        break;
                    }
                }
            }

            return properties;
        }

        /// <summary>
        /// Gets and returns property set from component instance.
        /// </summary>
        /// <param name="pathedComponentInstance">pathed component instance</param>
        /// <returns>the associate component instance's properties.</returns>
        private PropertySet GetPropertySetFromComponentInstance(PathedObject pathedComponentInstance)
        {
            if (null == pathedComponentInstance)
            {
                return null;
            }
            // Same steps as the definition variant, but the path stops at the instance and its own
            // property sets are read.
            pathedComponentInstance.PopToLast(typeof(Model.Objects.ComponentInstance), true);

            Model.Objects.ComponentInstance comp = pathedComponentInstance.Object as Model.Objects.ComponentInstance;
            if (comp == null)
            {
                return null;
            }

            PropertySet properties = new PropertySet();
            if (comp.PropertySets.ContainsKey(Interfaces.Names.PropertySets.SummaryInformation))
            {
                CopyFrom(ref properties, comp.PropertySets[Interfaces.Names.PropertySets.SummaryInformation]);
            }

            if (comp.PropertySets.ContainsKey(Interfaces.Names.PropertySets.UserDefinedProperties))
            {
                MergeUserDefinedProperites(ref properties, comp.PropertySets[Interfaces.Names.PropertySets.UserDefinedProperties]);
            }

            Model.Objects.ModelDocument document = this.Document;
            if (document != null && document.TableViews != null)
            {
                foreach (Model.Objects.TableView tableView in document.TableViews)
                {
                    Model.Objects.ViewRow viewRow = this.FindViewRowForComponent(tableView, pathedComponentInstance);
                    if (viewRow != null)
                    {
                        foreach (Model.Objects.ViewColumn viewColumn in tableView.Columns)
                        {
                            if (viewColumn.Name != null && !properties.Properties.ContainsKey(viewColumn.Name))
                            {
                                Model.Objects.ViewCell viewCell = viewRow.GetViewCell(viewColumn.ColumnID);
                                Interfaces.Core.Property property = properties.Properties.Obtain(viewColumn.Name);

                                property.OriginalValue = viewCell.Value;
                                property.DisplayName = viewColumn.DisplayName;
                            }
                        }

                        break;
                    }
                }
            }

            return properties;
        }

        /// <summary>
        /// Update the AssociateProperty.
        /// </summary>
        public void UpdateAssociateProperty()
        {
            // With nothing associated, an enabled callout shows a single space and a disabled one
            // keeps its text.
            List<PropertySet> associateProperties = GetAssociatePropertySets();
            if (associateProperties == null || associateProperties.Count == 0)
            {
                if (EnableAssociateProperty)
                {
                    this.SetRtfContent(" ");
                }
                return;
            }
            // A disabled association, or the "Manual Text" selection, leaves the current text
            // unchanged.
            if (!EnableAssociateProperty || mCalloutAssociateProperty.ActiveValue == "Manual Text")
            {
                return;
            }

            // Values from every set that has the selected property are joined with "; ". For
            // example, two components with values "A" and "B" give "A; B". If no set has the
            // property, an empty string is applied.
            string result = string.Empty;
            foreach (PropertySet propertySet in associateProperties)
            {
                if (propertySet.Properties.ContainsKey(mCalloutAssociateProperty.ActiveValue))
                {
                    string displayValue = PropertyLocalization.GetPropertyDisplayValue(propertySet.Properties[mCalloutAssociateProperty.ActiveValue], false);
                    if (result == string.Empty)
                    {
                        result = displayValue;
                    }
                    else
                    {
                        result = result + "; " + displayValue;
                    }
                }
            }

            // The result goes through the RTFString setter, so existing RTF is kept and only its
            // text is replaced through RTFConvertor.ApplyText.
            this.RTFString = RTFConvertor.ApplyText(this.RTFString, result);
        }

        /// <summary>
        /// Determines whether [is associated].
        /// </summary>
        public bool IsAssociated()
        {
            // True as soon as any leader's arrowhead is associative; a callout with no leaders
            // returns false.
            foreach (Leader leader in this.Leaders)
            {
                if (leader.ArrowHead.IsAssociative)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Update the visibility property
        /// </summary>
        internal void UpdateVisibility()
        {
            // Starts as hidden-by-default: the callout stays visible when at least one leader's
            // associated object is visible. With no leaders it is marked hidden with its
            // associated object.
            bool visibility = false;

            foreach (Leader leader in this.Leaders)
            {
                bool temp = leader.ArrowHead.GetVisibilityOfAssociatedObject();
                if (temp==true) // this is to handle the scenario if there are more than one associated object
                    visibility = true;
            }
            HiddenWithAssociatedObject = !visibility;
        }
        #endregion


        #region overriden properties
        /// <summary>
        /// Gets or sets a value indicating whether annotation be visible.
        /// </summary>
        public override bool Visibility
        {
            get
            {
                // Being hidden with the associated object overrides the base visibility flag.
                if (HiddenWithAssociatedObject)
                {
                    return false;
                }

                return base.Visibility;
            }
            set
            {
                // An explicit visibility assignment clears the association-driven hide, so the
                // caller's choice holds until UpdateVisibility runs again.
                if (HiddenWithAssociatedObject)
                {
                    HiddenWithAssociatedObject = false;
                }

                base.Visibility = value;
            }
        }



        /// <summary>
        /// Gets or sets a value indicating whether [hidden with associated object].
        /// </summary>
        /// <value><c>true</c> if [hidden with associated object]; otherwise, <c>false</c>.</value>
        public bool HiddenWithAssociatedObject
        {
            get
            {
                // A missing trait reads as false; the setter creates it with false before applying
                // the value.
                return mHiddenWithAssociatedObject != null && mHiddenWithAssociatedObject.ActiveValue;
            }
            set
            {
                if (mHiddenWithAssociatedObject == null)
                {
                    mHiddenWithAssociatedObject = new Traits.CalloutTraits.HiddenWithAssociatedObjectTrait(this, false);
                }
                mHiddenWithAssociatedObject.ActiveValue = value;
            }
        }

        /// <summary>
        /// Check callout sick state.
        /// </summary>
        public void CheckSickState()
        {
            // A callout is sick exactly when none of its leaders is associative.
            IsSick = !IsAssociated();
        }

        /// <summary>
        /// Gets and sets a value indicating whether for "SickObject".
        /// </summary>
        public virtual bool IsSick
        {
            get
            {
                // IgnoreSick masks the reported state as healthy, while mbSick keeps the real
                // state.
                if (IgnoreSick)
                {
                    return false;
                }
                return mbSick;
            }

            protected set
            {
                // On a real change the state is stored, the sick-object event is fired, and the
                // ignore flag is cleared once healthy. Highlighting then follows the effective
                // IsSick, which includes IgnoreSick.
                if (mbSick != value)
                {
                    mbSick = value;
                    SickObjectEventContext context = new SickObjectEventContext(Application, Document, this);
                    Interfaces.Events.SickObjectEvents sickObjectEvents = Application.EventManager["Catalyst-Events-SickObjects"] as SickObjectEvents;
                    sickObjectEvents.FireSickObjectStateChanged(context);

                    if (!mbSick)
                    {
                        // Clearing IgnoreSick goes through its setter, which fires its own event
                        // and re-highlights when the flag actually changes.
                        IgnoreSick = false;
                    }

                    if (IsSick)
                    {
                        HighlightSickObject();
                    }
                    else
                    {
                        UnHighlightSickObject();
                    }
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether [ignore or not for "SickObject" IhaveSick object.]
        /// </summary>

        public virtual bool IgnoreSick
        {
            get
            {
                return mbIgnoreSick;
            }
            set
            {
                if (mbIgnoreSick != value)
                {
                    // The event fires before highlighting is updated. For example, ignoring a sick
                    // callout makes IsSick false and removes its highlight.
                    mbIgnoreSick = value;
                    SickObjectEventContext context = new SickObjectEventContext(Application, Document, this);
                    Interfaces.Events.SickObjectEvents sickObjectEvents = Application.EventManager["Catalyst-Events-SickObjects"] as SickObjectEvents;
                    sickObjectEvents.FireSickObjectStateChanged(context);
                    if (IsSick)
                    {
                        HighlightSickObject();
                    }
                    else
                    {
                        UnHighlightSickObject();
                    }
                }
            }
        }

        #endregion



        /// <summary>
        /// Get Graphics Factory.
        /// </summary>
        public override IDisplayNodeGraphicsFactory GraphicsFactory
        {
            // Every callout shares the same graphics factory instance.
            get { return CalloutGraphicsFactory.Instance; }
        }

        /// <summary>
        /// Called when [storage state changed to deleted].
        /// </summary>
        protected override void _StorageStateChangedToDeleted()
        {
            // Highlighting is removed first, then the shape and leaders are marked Deleted before
            // the base handler runs. Event advising and binding are detached last.
            if (IsSick)
            {
                UnHighlightSickObject();
            }
            mShape._StorageChangeState(StorageObjectStates.Deleted);
            mLeaders._StorageChangeState(StorageObjectStates.Deleted);
            
            base._StorageStateChangedToDeleted();

            UnAdvise();
            UnBind();
        }
        /// <summary>
        /// Clone an annotation for copy, cutting, moving objects.
        /// </summary>
        /// <param name="isTransient">if the object need to be clone is Transient or not.</param>
        /// <returns>return the annotation instance</returns>
        public override Model.Objects.Annotation CloneForCopy(bool isTransient)
        {
            // Copies through the copy constructor and gives the clone a copy name generated
            // against the owner's existing annotation names.
            return new Callout(this, isTransient) { DisplayName = DefaultNameGenerator.GetCopyDefaultName(this.Owner.Annotations, this.DisplayName) };
        }


        /// <summary>
        /// change state from deleted to other state.
        /// </summary>
        protected override void _StorageStateChangedFromDeleted()
        {
            // Restore reverses deletion: the base state first, then the shape and leaders become
            // Active, and advising and binding are reattached.
            base._StorageStateChangedFromDeleted();
            mShape._StorageChangeState(StorageObjectStates.Active);
            mLeaders._StorageChangeState(StorageObjectStates.Active);
            Advise();
            Bind();
        }

        /// <summary>
        /// Send a TraitChanged event
        /// </summary>
        /// <param name="size">Size</param>
        protected void SetDefaultCircumscribedBoundingBox(Size size)
        {
            // Writes the trait's Value rather than ActiveValue, skipping the property setter's
            // clamp, equality check and OnBoundingboxChanged. The trait must already exist.
            mCalloutCircumscribedBoundingBoxTrait.Value = size;
        }

       
    }
}
