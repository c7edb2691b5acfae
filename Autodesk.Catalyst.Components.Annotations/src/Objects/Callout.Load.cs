/*
 * Restores a Callout from a stored property stream, choosing the read sequence by the object's
 * stored version number, 0 through 11. Every version first hands the inherited Annotation data to
 * the base Load inside a scope named "Annotation". It then reads the shape, the leaders, the
 * anchor point and a long run of callout traits in a fixed order. Fields that a given version did
 * not store are built from defaults, and the two oldest versions register migrators on the
 * context. Each case ends by calling Advise, and versions 8 and later then highlight the object if
 * it was saved as sick.
 */
using System;
using System.Linq;
using Autodesk.Catalyst.Components.Annotations.Interface;
using Autodesk.Catalyst.Components.Annotations.Migrators;
using Autodesk.Catalyst.Components.Annotations.PlugIn;
using Autodesk.Catalyst.Components.Annotations.Properties;
using static Autodesk.Catalyst.Components.Annotations.Traits.CalloutTraits;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Environments;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.States;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Style;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Evaluators;
using Autodesk.Catalyst.Components.Model.Objects;
using Resources = Autodesk.Catalyst.Components.Annotations.Properties.Resources;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    public partial class Callout : Annotation, IActionOwner, IBillboardAnnotation, IDisplayNode, ISickObject, IStyleOwner
    {
        /// <summary>
        /// Called when the object should read its property bag data from the invoking
        /// context.  This informs all context callbacks to this object that this object
        /// has data available for access.
        /// </summary>
        /// <param name="context">The context for the storage operaiton in progress.</param>
        public override void Load(IStorageContext context)
        {
            // Each case matches one stored layout, and a newer layout either adds keys to the
            // sequence or replaces a constructed default with a loaded value. A version above 11
            // matches no case, so the method returns without reading anything, not even the base
            // Annotation data. For example, a callout saved at version 3 reads LeaderType from the
            // stream. It still builds AlwaysOnTop as false, builds PositionTrait from the stored
            // CalloutPosition and takes HaloGap from the style settings. It calls Bind if
            // EnableAssociateProperty is set.
            switch (context.CurrentObject.StorageObjectVersion)
            {
                #region Version 0

                // Version 0 is the oldest layout. It has no NoBorder, ManualText, LeaderType,
                // AlwaysOnTop, Evaluators, HiddenWithAssociatedObject, sick-flag, HaloGap or
                // StyleHandle entries. Some of those fields are built with defaults below, and the
                // rest are not assigned in this case.
                case 0UL:
                    // The base class reads its entries inside the Annotation scope. PopBase must
                    // follow base.Load so that the Shape, Leaders and trait keys below are read at
                    // the Callout's own level and not inside the base scope.
                    context.CurrentStream.PushBase("Annotation");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    // Shape and Leaders are loaded as storage objects, not traits. mLeaders is
                    // read before the traits because cases 3 and later loop over it to apply the
                    // loaded leader type.
                    context.CurrentStream.LoadStorageObject("Shape", out mShape);
                    context.CurrentStream.LoadStorageObject("Leaders", out mLeaders);

                    // This local is declared once in the switch block, so it stays in scope in
                    // every later case. The kOrigin initializer runs only on the version 0 path.
                    // Cases 1 to 6 rely on the out argument of LoadPoint3d for definite
                    // assignment. From version 7 on, the position is stored as a trait and this
                    // local is not used.
                    Point3d calloutPosition = Point3d.kOrigin;
                    // The stored position goes into a local, not a field, because it is needed
                    // only to seed the PositionTrait built near the end of the case.
                    context.CurrentStream.LoadPoint3d("CalloutPosition", out calloutPosition);
                    context.CurrentStream.LoadPoint3d("AnchorPosition", out mAnchorPosition);
                    // Every case reads these trait keys in the same order. Later layouts add their
                    // new keys after EnableAssociateProperty or after LeaderType and do not move
                    // the existing ones.
                    context.CurrentStream.LoadTrait("CalloutFillColor", out mCalloutFillColorTrait);
                    context.CurrentStream.LoadTrait("CalloutLineColor", out mCalloutLineColorTrait);
                    context.CurrentStream.LoadTrait("CalloutLineWeight", out mCalloutLineWeightTrait);
                    context.CurrentStream.LoadTrait("CalloutShapeGuid", out mCalloutShapeGuidTrait);
                    context.CurrentStream.LoadTrait("CalloutArrowHeadGuid", out mCalloutArrowHeadGuidTrait);
                    context.CurrentStream.LoadTrait("CalloutRTFString", out mCalloutRtfStringTrait);
                    context.CurrentStream.LoadTrait("CalloutCircumscribedBoundingBox", out mCalloutCircumscribedBoundingBoxTrait);
                    context.CurrentStream.LoadTrait("CalloutInscribedBoundingBox", out mCalloutInscribedBoundingBoxTrait);
                    context.CurrentStream.LoadTrait("CalloutAutoFit", out mCalloutAutoFitTrait);
                    // Both associate-property traits are loaded in every version. Only cases 0 to
                    // 4 later test EnableAssociateProperty to decide whether to call Bind.
                    context.CurrentStream.LoadTrait("CalloutAssociateProperty", out mCalloutAssociateProperty);
                    context.CurrentStream.LoadTrait("CalloutEnableAssociateProperty", out mCalloutEnableAssociateProperty);

                    // NoBorder was not stored in version 0, so it is constructed as false here.
                    // Version 1 and later read the stored value under the CalloutNoBorder key.
                    mCalloutNoBorder = new CalloutNoBorderTrait(this, false);

                    // ManualText starts from the DefaultText resource string until version 2,
                    // which stores it under the ManualText key.
                    mCalloutManualText = new CalloutManualTextTrait(this, Resources.DefaultText);

                    // Version 0 data registers all three migrators with the context. Version 1
                    // data registers only the last two, and versions 2 and later register none.
                    // The migrators are registered after the traits are loaded and before the
                    // remaining defaults are built.
                    context.RequiresMigration(CalloutMigrator.Instance);
                    context.RequiresMigration(CalloutMigratorRemoveHalfWidthLine.Instance);
                    context.RequiresMigration(CalloutMigratorManualTextEnhancement.Instance);

                    // Before version 3 no leader type was stored, so the trait defaults to Bent.
                    // Unlike cases 3 and later, the leaders are not told about this value here.
                    mCalloutLeaderType = new CalloutLeaderTypeTrait(this, LeaderType.Bent);

                    // AlwaysOnTop is constructed as false until version 4 stores it under the
                    // CalloutAlwaysOnTop key.
                    mCalloutAlwaysOnTopTrait = new CalloutAlwaysOnTopTrait(this, false);

                    // The PositionTrait is built from the position read above. Versions 7 and
                    // later instead load the trait itself under the PositionTrait key.
                    mPositionTrait = new PositionTrait(this, calloutPosition);

                    // The check runs after every associate trait has been read and before HaloGap
                    // and Advise. Cases 5 and later have no such branch.
                    if (EnableAssociateProperty)
                    {
                        Bind();
                    }

                    // HaloGap comes from the shared CalloutStyleSettings instance until version 9,
                    // which stores its own value. A callout loaded from older data therefore takes
                    // whatever gap that setting holds at load time.
                    mHaloGapTrait = new HaloGapTrait(this, CalloutStyleSettings.Instance.HaloGap);

                    // Advise runs at the end of each case, after every trait field the case
                    // handles has been loaded or constructed.
                    Advise();
                    break;
                #endregion

                #region Version 1
                // Version 1 reads the same keys as version 0, in the same order, and then adds the
                // stored NoBorder trait. For this reason CalloutMigrator is no longer registered.
                case 1UL:
                    context.CurrentStream.PushBase("Annotation");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadStorageObject("Shape", out mShape);
                    context.CurrentStream.LoadStorageObject("Leaders", out mLeaders);

                    // This reassigns the local declared in case 0 through the out argument. The
                    // kOrigin initializer is not run on this path.
                    context.CurrentStream.LoadPoint3d("CalloutPosition", out calloutPosition);
                    context.CurrentStream.LoadPoint3d("AnchorPosition", out mAnchorPosition);
                    context.CurrentStream.LoadTrait("CalloutFillColor", out mCalloutFillColorTrait);
                    context.CurrentStream.LoadTrait("CalloutLineColor", out mCalloutLineColorTrait);
                    context.CurrentStream.LoadTrait("CalloutLineWeight", out mCalloutLineWeightTrait);
                    context.CurrentStream.LoadTrait("CalloutShapeGuid", out mCalloutShapeGuidTrait);
                    context.CurrentStream.LoadTrait("CalloutArrowHeadGuid", out mCalloutArrowHeadGuidTrait);
                    context.CurrentStream.LoadTrait("CalloutRTFString", out mCalloutRtfStringTrait);
                    context.CurrentStream.LoadTrait("CalloutCircumscribedBoundingBox", out mCalloutCircumscribedBoundingBoxTrait);
                    context.CurrentStream.LoadTrait("CalloutInscribedBoundingBox", out mCalloutInscribedBoundingBoxTrait);
                    context.CurrentStream.LoadTrait("CalloutAutoFit", out mCalloutAutoFitTrait);
                    context.CurrentStream.LoadTrait("CalloutAssociateProperty", out mCalloutAssociateProperty);
                    context.CurrentStream.LoadTrait("CalloutEnableAssociateProperty", out mCalloutEnableAssociateProperty);
                    // NoBorder is read right after EnableAssociateProperty, which is the position
                    // it keeps in every later layout.
                    context.CurrentStream.LoadTrait("CalloutNoBorder", out mCalloutNoBorder);

                    // ManualText is still not stored in version 1, so it again starts from the
                    // DefaultText resource.
                    mCalloutManualText = new CalloutManualTextTrait(this, Resources.DefaultText);

                    // Only the half-width-line and manual-text migrators are needed for version 1
                    // data.
                    context.RequiresMigration(CalloutMigratorRemoveHalfWidthLine.Instance);
                    context.RequiresMigration(CalloutMigratorManualTextEnhancement.Instance);

                    mCalloutLeaderType = new CalloutLeaderTypeTrait(this, LeaderType.Bent);

                    mCalloutAlwaysOnTopTrait = new CalloutAlwaysOnTopTrait(this, false);

                    // The position comes from the CalloutPosition entry read at the top of this
                    // case.
                    mPositionTrait = new PositionTrait(this, calloutPosition);

                    if (EnableAssociateProperty)
                    {
                        Bind();
                    }

                    mHaloGapTrait = new HaloGapTrait(this, CalloutStyleSettings.Instance.HaloGap);

                    Advise();
                    break;
                #endregion

                #region Version 2
                // Version 2 adds the stored ManualText trait after NoBorder and registers no
                // migrators at all.
                case 2UL:
                    context.CurrentStream.PushBase("Annotation");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadStorageObject("Shape", out mShape);
                    context.CurrentStream.LoadStorageObject("Leaders", out mLeaders);

                    context.CurrentStream.LoadPoint3d("CalloutPosition", out calloutPosition);
                    context.CurrentStream.LoadPoint3d("AnchorPosition", out mAnchorPosition);
                    context.CurrentStream.LoadTrait("CalloutFillColor", out mCalloutFillColorTrait);
                    context.CurrentStream.LoadTrait("CalloutLineColor", out mCalloutLineColorTrait);
                    context.CurrentStream.LoadTrait("CalloutLineWeight", out mCalloutLineWeightTrait);
                    context.CurrentStream.LoadTrait("CalloutShapeGuid", out mCalloutShapeGuidTrait);
                    context.CurrentStream.LoadTrait("CalloutArrowHeadGuid", out mCalloutArrowHeadGuidTrait);
                    context.CurrentStream.LoadTrait("CalloutRTFString", out mCalloutRtfStringTrait);
                    context.CurrentStream.LoadTrait("CalloutCircumscribedBoundingBox", out mCalloutCircumscribedBoundingBoxTrait);
                    context.CurrentStream.LoadTrait("CalloutInscribedBoundingBox", out mCalloutInscribedBoundingBoxTrait);
                    context.CurrentStream.LoadTrait("CalloutAutoFit", out mCalloutAutoFitTrait);
                    context.CurrentStream.LoadTrait("CalloutAssociateProperty", out mCalloutAssociateProperty);
                    context.CurrentStream.LoadTrait("CalloutEnableAssociateProperty", out mCalloutEnableAssociateProperty);
                    context.CurrentStream.LoadTrait("CalloutNoBorder", out mCalloutNoBorder);
                    // ManualText is stored under a key without the Callout prefix that the earlier
                    // trait keys use.
                    context.CurrentStream.LoadTrait("ManualText", out mCalloutManualText);

                    // LeaderType is still constructed as Bent in version 2, and the leaders are
                    // not notified.
                    mCalloutLeaderType = new CalloutLeaderTypeTrait(this, LeaderType.Bent);

                    mCalloutAlwaysOnTopTrait = new CalloutAlwaysOnTopTrait(this, false);

                    mPositionTrait = new PositionTrait(this, calloutPosition);

                    if (EnableAssociateProperty)
                    {
                        Bind();
                    }

                    mHaloGapTrait = new HaloGapTrait(this, CalloutStyleSettings.Instance.HaloGap);

                    Advise();
                    break;
                #endregion

                #region Version 3
                // Version 3 stores LeaderType after ManualText and pushes the loaded value to each
                // leader.
                case 3UL:
                    context.CurrentStream.PushBase("Annotation");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadStorageObject("Shape", out mShape);
                    context.CurrentStream.LoadStorageObject("Leaders", out mLeaders);

                    context.CurrentStream.LoadPoint3d("CalloutPosition", out calloutPosition);
                    context.CurrentStream.LoadPoint3d("AnchorPosition", out mAnchorPosition);
                    context.CurrentStream.LoadTrait("CalloutFillColor", out mCalloutFillColorTrait);
                    context.CurrentStream.LoadTrait("CalloutLineColor", out mCalloutLineColorTrait);
                    context.CurrentStream.LoadTrait("CalloutLineWeight", out mCalloutLineWeightTrait);
                    context.CurrentStream.LoadTrait("CalloutShapeGuid", out mCalloutShapeGuidTrait);
                    context.CurrentStream.LoadTrait("CalloutArrowHeadGuid", out mCalloutArrowHeadGuidTrait);
                    context.CurrentStream.LoadTrait("CalloutRTFString", out mCalloutRtfStringTrait);
                    context.CurrentStream.LoadTrait("CalloutCircumscribedBoundingBox", out mCalloutCircumscribedBoundingBoxTrait);
                    context.CurrentStream.LoadTrait("CalloutInscribedBoundingBox", out mCalloutInscribedBoundingBoxTrait);
                    context.CurrentStream.LoadTrait("CalloutAutoFit", out mCalloutAutoFitTrait);
                    context.CurrentStream.LoadTrait("CalloutAssociateProperty", out mCalloutAssociateProperty);
                    context.CurrentStream.LoadTrait("CalloutEnableAssociateProperty", out mCalloutEnableAssociateProperty);
                    context.CurrentStream.LoadTrait("CalloutNoBorder", out mCalloutNoBorder);
                    context.CurrentStream.LoadTrait("ManualText", out mCalloutManualText);
                    // LeaderType must be read after Leaders and before the loop below, because the
                    // loop depends on both.
                    context.CurrentStream.LoadTrait("LeaderType", out mCalloutLeaderType);

                    // Each loaded leader receives the callout's leader type. For example, a stored
                    // Bent value is passed to every leader's OnLeaderTypeChange. If the Leaders
                    // list is empty, the loop does nothing. Earlier cases skip this step because
                    // they construct the default trait instead.
                    foreach (Leader leader in mLeaders)
                    {
                        leader.OnLeaderTypeChange((LeaderType)mCalloutLeaderType.ActiveValue);
                    }

                    // AlwaysOnTop is still constructed as false in version 3.
                    mCalloutAlwaysOnTopTrait = new CalloutAlwaysOnTopTrait(this, false);

                    mPositionTrait = new PositionTrait(this, calloutPosition);

                    // Version 3 is one of the layouts that still binds when
                    // EnableAssociateProperty is set.
                    if (EnableAssociateProperty)
                    {
                        Bind();
                    }

                    mHaloGapTrait = new HaloGapTrait(this, CalloutStyleSettings.Instance.HaloGap);

                    Advise();
                    break;
                #endregion

                #region Version 4
                // Version 4 adds the stored AlwaysOnTop trait and is the last layout that calls
                // Bind.
                case 4UL:
                    context.CurrentStream.PushBase("Annotation");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadStorageObject("Shape", out mShape);
                    context.CurrentStream.LoadStorageObject("Leaders", out mLeaders);

                    context.CurrentStream.LoadPoint3d("CalloutPosition", out calloutPosition);
                    context.CurrentStream.LoadPoint3d("AnchorPosition", out mAnchorPosition);
                    context.CurrentStream.LoadTrait("CalloutFillColor", out mCalloutFillColorTrait);
                    context.CurrentStream.LoadTrait("CalloutLineColor", out mCalloutLineColorTrait);
                    context.CurrentStream.LoadTrait("CalloutLineWeight", out mCalloutLineWeightTrait);
                    context.CurrentStream.LoadTrait("CalloutShapeGuid", out mCalloutShapeGuidTrait);
                    context.CurrentStream.LoadTrait("CalloutArrowHeadGuid", out mCalloutArrowHeadGuidTrait);
                    context.CurrentStream.LoadTrait("CalloutRTFString", out mCalloutRtfStringTrait);
                    context.CurrentStream.LoadTrait("CalloutCircumscribedBoundingBox", out mCalloutCircumscribedBoundingBoxTrait);
                    context.CurrentStream.LoadTrait("CalloutInscribedBoundingBox", out mCalloutInscribedBoundingBoxTrait);
                    context.CurrentStream.LoadTrait("CalloutAutoFit", out mCalloutAutoFitTrait);
                    context.CurrentStream.LoadTrait("CalloutAssociateProperty", out mCalloutAssociateProperty);
                    context.CurrentStream.LoadTrait("CalloutEnableAssociateProperty", out mCalloutEnableAssociateProperty);
                    context.CurrentStream.LoadTrait("CalloutNoBorder", out mCalloutNoBorder);
                    context.CurrentStream.LoadTrait("ManualText", out mCalloutManualText);
                    context.CurrentStream.LoadTrait("LeaderType", out mCalloutLeaderType);

                    foreach (Leader leader in mLeaders)
                    {
                        leader.OnLeaderTypeChange((LeaderType)mCalloutLeaderType.ActiveValue);
                    }

                    // AlwaysOnTop follows LeaderType in the stored sequence. The leader loop
                    // between them reads nothing from the stream.
                    context.CurrentStream.LoadTrait("CalloutAlwaysOnTop", out mCalloutAlwaysOnTopTrait);

                    mPositionTrait = new PositionTrait(this, calloutPosition);

                    if (EnableAssociateProperty)
                    {
                        Bind();
                    }

                    mHaloGapTrait = new HaloGapTrait(this, CalloutStyleSettings.Instance.HaloGap);

                    Advise();
                    break;
                #endregion

                #region Version 5
                // Version 5 adds the Evaluators list and drops the Bind call.
                // HiddenWithAssociatedObject is constructed as false because it is not stored
                // until version 6.
                case 5UL:
                    context.CurrentStream.PushBase("Annotation");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadStorageObject("Shape", out mShape);
                    context.CurrentStream.LoadStorageObject("Leaders", out mLeaders);

                    context.CurrentStream.LoadPoint3d("CalloutPosition", out calloutPosition);
                    context.CurrentStream.LoadPoint3d("AnchorPosition", out mAnchorPosition);
                    context.CurrentStream.LoadTrait("CalloutFillColor", out mCalloutFillColorTrait);
                    context.CurrentStream.LoadTrait("CalloutLineColor", out mCalloutLineColorTrait);
                    context.CurrentStream.LoadTrait("CalloutLineWeight", out mCalloutLineWeightTrait);
                    context.CurrentStream.LoadTrait("CalloutShapeGuid", out mCalloutShapeGuidTrait);
                    context.CurrentStream.LoadTrait("CalloutArrowHeadGuid", out mCalloutArrowHeadGuidTrait);
                    context.CurrentStream.LoadTrait("CalloutRTFString", out mCalloutRtfStringTrait);
                    context.CurrentStream.LoadTrait("CalloutCircumscribedBoundingBox", out mCalloutCircumscribedBoundingBoxTrait);
                    context.CurrentStream.LoadTrait("CalloutInscribedBoundingBox", out mCalloutInscribedBoundingBoxTrait);
                    context.CurrentStream.LoadTrait("CalloutAutoFit", out mCalloutAutoFitTrait);
                    context.CurrentStream.LoadTrait("CalloutAssociateProperty", out mCalloutAssociateProperty);
                    context.CurrentStream.LoadTrait("CalloutEnableAssociateProperty", out mCalloutEnableAssociateProperty);
                    context.CurrentStream.LoadTrait("CalloutNoBorder", out mCalloutNoBorder);
                    context.CurrentStream.LoadTrait("ManualText", out mCalloutManualText);
                    context.CurrentStream.LoadTrait("LeaderType", out mCalloutLeaderType);

                    foreach (Leader leader in mLeaders)
                    {
                        leader.OnLeaderTypeChange((LeaderType)mCalloutLeaderType.ActiveValue);
                    }

                    context.CurrentStream.LoadTrait("CalloutAlwaysOnTop", out mCalloutAlwaysOnTopTrait);

                    // Evaluators is read with LoadList rather than LoadTrait. Cases 0 to 4 do not
                    // assign mEvaluators.
                    context.CurrentStream.LoadList("Evaluators", out mEvaluators);

                    // This flag defaults to false here. Cases 0 to 4 do not assign it, and version
                    // 6 and later read it from the stream.
                    mHiddenWithAssociatedObject = new HiddenWithAssociatedObjectTrait(this, false);

                    // Version 5 still builds the position from the CalloutPosition entry.
                    mPositionTrait = new PositionTrait(this, calloutPosition);

                    mHaloGapTrait = new HaloGapTrait(this, CalloutStyleSettings.Instance.HaloGap);

                    // Advise follows directly after HaloGap, with no associate-property check
                    // before it.
                    Advise();
                    break;
                #endregion

                #region Version 6
                // Version 6 stores HiddenWithAssociatedObject after Evaluators. Otherwise it
                // follows the version 5 sequence.
                case 6UL:
                    context.CurrentStream.PushBase("Annotation");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadStorageObject("Shape", out mShape);
                    context.CurrentStream.LoadStorageObject("Leaders", out mLeaders);

                    context.CurrentStream.LoadPoint3d("CalloutPosition", out calloutPosition);
                    context.CurrentStream.LoadPoint3d("AnchorPosition", out mAnchorPosition);
                    context.CurrentStream.LoadTrait("CalloutFillColor", out mCalloutFillColorTrait);
                    context.CurrentStream.LoadTrait("CalloutLineColor", out mCalloutLineColorTrait);
                    context.CurrentStream.LoadTrait("CalloutLineWeight", out mCalloutLineWeightTrait);
                    context.CurrentStream.LoadTrait("CalloutShapeGuid", out mCalloutShapeGuidTrait);
                    context.CurrentStream.LoadTrait("CalloutArrowHeadGuid", out mCalloutArrowHeadGuidTrait);
                    context.CurrentStream.LoadTrait("CalloutRTFString", out mCalloutRtfStringTrait);
                    context.CurrentStream.LoadTrait("CalloutCircumscribedBoundingBox", out mCalloutCircumscribedBoundingBoxTrait);
                    context.CurrentStream.LoadTrait("CalloutInscribedBoundingBox", out mCalloutInscribedBoundingBoxTrait);
                    context.CurrentStream.LoadTrait("CalloutAutoFit", out mCalloutAutoFitTrait);
                    context.CurrentStream.LoadTrait("CalloutAssociateProperty", out mCalloutAssociateProperty);
                    context.CurrentStream.LoadTrait("CalloutEnableAssociateProperty", out mCalloutEnableAssociateProperty);
                    context.CurrentStream.LoadTrait("CalloutNoBorder", out mCalloutNoBorder);
                    context.CurrentStream.LoadTrait("ManualText", out mCalloutManualText);
                    context.CurrentStream.LoadTrait("LeaderType", out mCalloutLeaderType);

                    foreach (Leader leader in mLeaders)
                    {
                        leader.OnLeaderTypeChange((LeaderType)mCalloutLeaderType.ActiveValue);
                    }

                    context.CurrentStream.LoadTrait("CalloutAlwaysOnTop", out mCalloutAlwaysOnTopTrait);

                    context.CurrentStream.LoadList("Evaluators", out mEvaluators);

                    // The flag is read right after the Evaluators list, the place it keeps in all
                    // later layouts.
                    context.CurrentStream.LoadTrait("HiddenWithAssociatedObject", out mHiddenWithAssociatedObject);

                    // Version 6 is the last layout that builds PositionTrait from the
                    // CalloutPosition local.
                    mPositionTrait = new PositionTrait(this, calloutPosition);

                    mHaloGapTrait = new HaloGapTrait(this, CalloutStyleSettings.Instance.HaloGap);

                    Advise();
                    break;
                #endregion

                #region Version 7
                // Version 7 stores the position as a trait. The CalloutPosition entry is no longer
                // read, and the local calloutPosition is unused from here on.
                case 7UL:
                    context.CurrentStream.PushBase("Annotation");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadStorageObject("Shape", out mShape);
                    context.CurrentStream.LoadStorageObject("Leaders", out mLeaders);

                    // AnchorPosition is now the first point read, because the CalloutPosition
                    // entry is absent from this layout.
                    context.CurrentStream.LoadPoint3d("AnchorPosition", out mAnchorPosition);
                    context.CurrentStream.LoadTrait("CalloutFillColor", out mCalloutFillColorTrait);
                    context.CurrentStream.LoadTrait("CalloutLineColor", out mCalloutLineColorTrait);
                    context.CurrentStream.LoadTrait("CalloutLineWeight", out mCalloutLineWeightTrait);
                    context.CurrentStream.LoadTrait("CalloutShapeGuid", out mCalloutShapeGuidTrait);
                    context.CurrentStream.LoadTrait("CalloutArrowHeadGuid", out mCalloutArrowHeadGuidTrait);
                    context.CurrentStream.LoadTrait("CalloutRTFString", out mCalloutRtfStringTrait);
                    context.CurrentStream.LoadTrait("CalloutCircumscribedBoundingBox", out mCalloutCircumscribedBoundingBoxTrait);
                    context.CurrentStream.LoadTrait("CalloutInscribedBoundingBox", out mCalloutInscribedBoundingBoxTrait);
                    context.CurrentStream.LoadTrait("CalloutAutoFit", out mCalloutAutoFitTrait);
                    context.CurrentStream.LoadTrait("CalloutAssociateProperty", out mCalloutAssociateProperty);
                    context.CurrentStream.LoadTrait("CalloutEnableAssociateProperty", out mCalloutEnableAssociateProperty);
                    context.CurrentStream.LoadTrait("CalloutNoBorder", out mCalloutNoBorder);
                    context.CurrentStream.LoadTrait("ManualText", out mCalloutManualText);
                    context.CurrentStream.LoadTrait("LeaderType", out mCalloutLeaderType);

                    foreach (Leader leader in mLeaders)
                    {
                        leader.OnLeaderTypeChange((LeaderType)mCalloutLeaderType.ActiveValue);
                    }

                    context.CurrentStream.LoadTrait("CalloutAlwaysOnTop", out mCalloutAlwaysOnTopTrait);

                    context.CurrentStream.LoadList("Evaluators", out mEvaluators);

                    context.CurrentStream.LoadTrait("HiddenWithAssociatedObject", out mHiddenWithAssociatedObject);

                    // The stored PositionTrait takes the place of the trait that earlier cases
                    // constructed from calloutPosition.
                    context.CurrentStream.LoadTrait("PositionTrait", out mPositionTrait);

                    // HaloGap is still taken from the style settings in versions 7 and 8.
                    mHaloGapTrait = new HaloGapTrait(this, CalloutStyleSettings.Instance.HaloGap);

                    Advise();
                    break;
                #endregion

                #region Version 8
                // Version 8 adds the IsSick and IgnoreSick flags after PositionTrait.
                case 8UL:

                    context.CurrentStream.PushBase("Annotation");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadStorageObject("Shape", out mShape);
                    context.CurrentStream.LoadStorageObject("Leaders", out mLeaders);

                    context.CurrentStream.LoadPoint3d("AnchorPosition", out mAnchorPosition);
                    context.CurrentStream.LoadTrait("CalloutFillColor", out mCalloutFillColorTrait);
                    context.CurrentStream.LoadTrait("CalloutLineColor", out mCalloutLineColorTrait);
                    context.CurrentStream.LoadTrait("CalloutLineWeight", out mCalloutLineWeightTrait);
                    context.CurrentStream.LoadTrait("CalloutShapeGuid", out mCalloutShapeGuidTrait);
                    context.CurrentStream.LoadTrait("CalloutArrowHeadGuid", out mCalloutArrowHeadGuidTrait);
                    context.CurrentStream.LoadTrait("CalloutRTFString", out mCalloutRtfStringTrait);
                    context.CurrentStream.LoadTrait("CalloutCircumscribedBoundingBox", out mCalloutCircumscribedBoundingBoxTrait);
                    context.CurrentStream.LoadTrait("CalloutInscribedBoundingBox", out mCalloutInscribedBoundingBoxTrait);
                    context.CurrentStream.LoadTrait("CalloutAutoFit", out mCalloutAutoFitTrait);
                    context.CurrentStream.LoadTrait("CalloutAssociateProperty", out mCalloutAssociateProperty);
                    context.CurrentStream.LoadTrait("CalloutEnableAssociateProperty", out mCalloutEnableAssociateProperty);
                    context.CurrentStream.LoadTrait("CalloutNoBorder", out mCalloutNoBorder);
                    context.CurrentStream.LoadTrait("ManualText", out mCalloutManualText);
                    context.CurrentStream.LoadTrait("LeaderType", out mCalloutLeaderType);

                    foreach (Leader leader in mLeaders)
                    {
                        leader.OnLeaderTypeChange((LeaderType)mCalloutLeaderType.ActiveValue);
                    }

                    context.CurrentStream.LoadTrait("CalloutAlwaysOnTop", out mCalloutAlwaysOnTopTrait);

                    context.CurrentStream.LoadList("Evaluators", out mEvaluators);

                    context.CurrentStream.LoadTrait("HiddenWithAssociatedObject", out mHiddenWithAssociatedObject);

                    context.CurrentStream.LoadTrait("PositionTrait", out mPositionTrait);
                    // The two sick flags are read straight into boolean fields with LoadBoolean
                    // and are not wrapped as traits.
                    context.CurrentStream.LoadBoolean("IsSick", out mbSick);
                    context.CurrentStream.LoadBoolean("IgnoreSick", out mbIgnoreSick);

                    mHaloGapTrait = new HaloGapTrait(this, CalloutStyleSettings.Instance.HaloGap);

                    // Advise runs before the sick check, so HighlightSickObject is called only
                    // after every field for this version has been set.
                    Advise();

                    // Cases 0 to 7 read neither flag and never call HighlightSickObject.
                    if (IsSick)
                    {
                        HighlightSickObject();
                    }
                    break;
                #endregion

                #region Version 9
                // Version 9 stores HaloGap after the sick flags, so the gap no longer comes from
                // CalloutStyleSettings.
                case 9UL:
                    context.CurrentStream.PushBase("Annotation");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadStorageObject("Shape", out mShape);
                    context.CurrentStream.LoadStorageObject("Leaders", out mLeaders);

                    context.CurrentStream.LoadPoint3d("AnchorPosition", out mAnchorPosition);
                    context.CurrentStream.LoadTrait("CalloutFillColor", out mCalloutFillColorTrait);
                    context.CurrentStream.LoadTrait("CalloutLineColor", out mCalloutLineColorTrait);
                    context.CurrentStream.LoadTrait("CalloutLineWeight", out mCalloutLineWeightTrait);
                    context.CurrentStream.LoadTrait("CalloutShapeGuid", out mCalloutShapeGuidTrait);
                    context.CurrentStream.LoadTrait("CalloutArrowHeadGuid", out mCalloutArrowHeadGuidTrait);
                    context.CurrentStream.LoadTrait("CalloutRTFString", out mCalloutRtfStringTrait);
                    context.CurrentStream.LoadTrait("CalloutCircumscribedBoundingBox", out mCalloutCircumscribedBoundingBoxTrait);
                    context.CurrentStream.LoadTrait("CalloutInscribedBoundingBox", out mCalloutInscribedBoundingBoxTrait);
                    context.CurrentStream.LoadTrait("CalloutAutoFit", out mCalloutAutoFitTrait);
                    context.CurrentStream.LoadTrait("CalloutAssociateProperty", out mCalloutAssociateProperty);
                    context.CurrentStream.LoadTrait("CalloutEnableAssociateProperty", out mCalloutEnableAssociateProperty);
                    context.CurrentStream.LoadTrait("CalloutNoBorder", out mCalloutNoBorder);
                    context.CurrentStream.LoadTrait("ManualText", out mCalloutManualText);
                    context.CurrentStream.LoadTrait("LeaderType", out mCalloutLeaderType);

                    foreach (Leader leader in mLeaders)
                    {
                        leader.OnLeaderTypeChange((LeaderType)mCalloutLeaderType.ActiveValue);
                    }

                    context.CurrentStream.LoadTrait("CalloutAlwaysOnTop", out mCalloutAlwaysOnTopTrait);

                    context.CurrentStream.LoadList("Evaluators", out mEvaluators);

                    context.CurrentStream.LoadTrait("HiddenWithAssociatedObject", out mHiddenWithAssociatedObject);

                    context.CurrentStream.LoadTrait("PositionTrait", out mPositionTrait);
                    context.CurrentStream.LoadBoolean("IsSick", out mbSick);
                    context.CurrentStream.LoadBoolean("IgnoreSick", out mbIgnoreSick);
                    // HaloGap is read before Advise, just as the constructed default was in
                    // earlier cases.
                    context.CurrentStream.LoadTrait("HaloGap", out mHaloGapTrait);

                    Advise();

                    // The highlight step again runs only after Advise.
                    if (IsSick)
                    {
                        HighlightSickObject();
                    }
                    break;
                #endregion

                #region Version 10
                // Version 10 adds the style handle, stored as a storage object after HaloGap.
                case 10UL:
                    context.CurrentStream.PushBase("Annotation");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadStorageObject("Shape", out mShape);
                    context.CurrentStream.LoadStorageObject("Leaders", out mLeaders);

                    context.CurrentStream.LoadPoint3d("AnchorPosition", out mAnchorPosition);
                    context.CurrentStream.LoadTrait("CalloutFillColor", out mCalloutFillColorTrait);
                    context.CurrentStream.LoadTrait("CalloutLineColor", out mCalloutLineColorTrait);
                    context.CurrentStream.LoadTrait("CalloutLineWeight", out mCalloutLineWeightTrait);
                    context.CurrentStream.LoadTrait("CalloutShapeGuid", out mCalloutShapeGuidTrait);
                    context.CurrentStream.LoadTrait("CalloutArrowHeadGuid", out mCalloutArrowHeadGuidTrait);
                    context.CurrentStream.LoadTrait("CalloutRTFString", out mCalloutRtfStringTrait);
                    context.CurrentStream.LoadTrait("CalloutCircumscribedBoundingBox", out mCalloutCircumscribedBoundingBoxTrait);
                    context.CurrentStream.LoadTrait("CalloutInscribedBoundingBox", out mCalloutInscribedBoundingBoxTrait);
                    context.CurrentStream.LoadTrait("CalloutAutoFit", out mCalloutAutoFitTrait);
                    context.CurrentStream.LoadTrait("CalloutAssociateProperty", out mCalloutAssociateProperty);
                    context.CurrentStream.LoadTrait("CalloutEnableAssociateProperty", out mCalloutEnableAssociateProperty);
                    context.CurrentStream.LoadTrait("CalloutNoBorder", out mCalloutNoBorder);
                    context.CurrentStream.LoadTrait("ManualText", out mCalloutManualText);
                    context.CurrentStream.LoadTrait("LeaderType", out mCalloutLeaderType);

                    foreach (Leader leader in mLeaders)
                    {
                        leader.OnLeaderTypeChange((LeaderType)mCalloutLeaderType.ActiveValue);
                    }

                    context.CurrentStream.LoadTrait("CalloutAlwaysOnTop", out mCalloutAlwaysOnTopTrait);

                    context.CurrentStream.LoadList("Evaluators", out mEvaluators);

                    context.CurrentStream.LoadTrait("HiddenWithAssociatedObject", out mHiddenWithAssociatedObject);

                    context.CurrentStream.LoadTrait("PositionTrait", out mPositionTrait);
                    context.CurrentStream.LoadBoolean("IsSick", out mbSick);
                    context.CurrentStream.LoadBoolean("IgnoreSick", out mbIgnoreSick);
                    context.CurrentStream.LoadTrait("HaloGap", out mHaloGapTrait);
                    // StyleHandle is read with LoadStorageObject, like Shape and Leaders. This is
                    // the only case that assigns mStyleHandle.
                    context.CurrentStream.LoadStorageObject("StyleHandle", out mStyleHandle);

                    Advise();

                    // The sick highlight follows Advise, as it does in versions 8 and 9.
                    if (IsSick)
                    {
                        HighlightSickObject();
                    }

                    break;
                #endregion

                #region Version 11
                // Version 11 reads the same keys as version 9, in the same order, ending with
                // HaloGap.
                case 11UL:
                    context.CurrentStream.PushBase("Annotation");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadStorageObject("Shape", out mShape);
                    context.CurrentStream.LoadStorageObject("Leaders", out mLeaders);


                    context.CurrentStream.LoadPoint3d("AnchorPosition", out mAnchorPosition);
                    context.CurrentStream.LoadTrait("CalloutFillColor", out mCalloutFillColorTrait);
                    context.CurrentStream.LoadTrait("CalloutLineColor", out mCalloutLineColorTrait);
                    context.CurrentStream.LoadTrait("CalloutLineWeight", out mCalloutLineWeightTrait);
                    context.CurrentStream.LoadTrait("CalloutShapeGuid", out mCalloutShapeGuidTrait);
                    context.CurrentStream.LoadTrait("CalloutArrowHeadGuid", out mCalloutArrowHeadGuidTrait);
                    context.CurrentStream.LoadTrait("CalloutRTFString", out mCalloutRtfStringTrait);
                    context.CurrentStream.LoadTrait("CalloutCircumscribedBoundingBox", out mCalloutCircumscribedBoundingBoxTrait);
                    context.CurrentStream.LoadTrait("CalloutInscribedBoundingBox", out mCalloutInscribedBoundingBoxTrait);
                    context.CurrentStream.LoadTrait("CalloutAutoFit", out mCalloutAutoFitTrait);
                    context.CurrentStream.LoadTrait("CalloutAssociateProperty", out mCalloutAssociateProperty);
                    context.CurrentStream.LoadTrait("CalloutEnableAssociateProperty", out mCalloutEnableAssociateProperty);
                    context.CurrentStream.LoadTrait("CalloutNoBorder", out mCalloutNoBorder);
                    context.CurrentStream.LoadTrait("ManualText", out mCalloutManualText);
                    context.CurrentStream.LoadTrait("LeaderType", out mCalloutLeaderType);

                    foreach (Leader leader in mLeaders)
                    {
                        // In this case the leader type passed to each leader comes from the
                        // trait's Value, whereas cases 3 to 10 pass ActiveValue.
                        leader.OnLeaderTypeChange((LeaderType)mCalloutLeaderType.Value);
                    }

                    context.CurrentStream.LoadTrait("CalloutAlwaysOnTop", out mCalloutAlwaysOnTopTrait);

                    context.CurrentStream.LoadList("Evaluators", out mEvaluators);

                    context.CurrentStream.LoadTrait("HiddenWithAssociatedObject", out mHiddenWithAssociatedObject);

                    context.CurrentStream.LoadTrait("PositionTrait", out mPositionTrait);
                    context.CurrentStream.LoadBoolean("IsSick", out mbSick);
                    context.CurrentStream.LoadBoolean("IgnoreSick", out mbIgnoreSick);
                    // HaloGap is the last entry read before Advise in this layout.
                    context.CurrentStream.LoadTrait("HaloGap", out mHaloGapTrait);

                    // As in versions 8 to 10, Advise runs after all fields are assigned and before
                    // the sick highlight.
                    Advise();

                    // The highlight is triggered only for objects saved with the sick state, and
                    // it comes last in the case.
                    if (IsSick)
                    {
                        HighlightSickObject();
                    }

                    break;
                    #endregion
            }
        }
    }
}
