/*
 * Writes a callout's persistent state into the current stream of a storage context as a fixed
 * sequence of named entries. The inherited annotation data goes first, inside a base scope
 * labelled Annotation; the callout's own shape, leaders, anchor point, style and behaviour traits,
 * evaluator list, sick flags and halo gap follow. Each entry is stored under a string key, so
 * renaming a key changes the layout of the saved data.
 */
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Annotations.Interface;
using static Autodesk.Catalyst.Components.Annotations.Traits.CalloutTraits;
using Autodesk.Catalyst.Components.Annotations.Traits.LeaderTraits;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.States;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Style;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Evaluators;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Shapes.Objects;


namespace Autodesk.Catalyst.Components.Annotations.Objects {
    #region Callout

    #region Class Data

    /// <summary>
    /// Callout annotation.
    /// </summary>
    public partial class Callout : Annotation, IActionOwner, IBillboardAnnotation,
        IDisplayNode, ISickObject, IStyleOwner {
        /// <summary>
        /// Overrides the annotation's save so that the base data and the callout-specific data end
        /// up in one stream.
        /// </summary>
        public override void Save(IStorageContext context) {
            // The base class's entries are written between PushBase and PopBase with the name
            // Annotation, which keeps them grouped apart from the callout's own keys.
            context.CurrentStream.PushBase("Annotation");
            base.Save(context);
            // The pop must come straight after base.Save so that the entries below are written
            // outside the Annotation base scope.
            context.CurrentStream.PopBase();
            // Shape and leaders are whole storage objects handed to SaveStorageObject, unlike the
            // single trait values saved below with SaveTrait.
            context.CurrentStream.SaveStorageObject("Shape", mShape);
            context.CurrentStream.SaveStorageObject("Leaders", mLeaders);
            context.CurrentStream.SavePoint3d("AnchorPosition", mAnchorPosition);
            context.CurrentStream.SaveTrait(
                "CalloutFillColor",
                mCalloutFillColorTrait);
            context.CurrentStream.SaveTrait(
                "CalloutLineColor",
                mCalloutLineColorTrait);
            context.CurrentStream.SaveTrait(
                "CalloutLineWeight",
                mCalloutLineWeightTrait);
            context.CurrentStream.SaveTrait(
                "CalloutShapeGuid",
                mCalloutShapeGuidTrait);
            context.CurrentStream.SaveTrait(
                "CalloutArrowHeadGuid",
                mCalloutArrowHeadGuidTrait);
            context.CurrentStream.SaveTrait(
                "CalloutRTFString",
                mCalloutRtfStringTrait);
            context.CurrentStream.SaveTrait(
                "CalloutCircumscribedBoundingBox",
                mCalloutCircumscribedBoundingBoxTrait);
            context.CurrentStream.SaveTrait(
                "CalloutInscribedBoundingBox",
                mCalloutInscribedBoundingBoxTrait);
            context.CurrentStream.SaveTrait("CalloutAutoFit",
                mCalloutAutoFitTrait);
            context.CurrentStream.SaveTrait(
                "CalloutAssociateProperty",
                mCalloutAssociateProperty);
            context.CurrentStream.SaveTrait(
                "CalloutEnableAssociateProperty",
                mCalloutEnableAssociateProperty);
            context.CurrentStream.SaveTrait(
                "CalloutNoBorder", mCalloutNoBorder);
            context.CurrentStream.SaveTrait(
                "ManualText",
                mCalloutManualText);
            context.CurrentStream.SaveTrait(
                "LeaderType", mCalloutLeaderType);
            context.CurrentStream.SaveTrait(
                "CalloutAlwaysOnTop",
                mCalloutAlwaysOnTopTrait);
            // The evaluators are written as a list through SaveList, placed among the trait
            // entries.
            context.CurrentStream.SaveList("Evaluators", mEvaluators);
            context.CurrentStream.SaveTrait(
                "HiddenWithAssociatedObject",
                mHiddenWithAssociatedObject);
            context.CurrentStream.SaveTrait(
                "PositionTrait",
                mPositionTrait);
            // The sick state lives in plain boolean fields, so both flags are stored with
            // SaveBoolean rather than as traits.
            context.CurrentStream.SaveBoolean("IsSick", mbSick);
            context.CurrentStream.SaveBoolean("IgnoreSick", mbIgnoreSick);
            // HaloGap is the last entry the callout writes.
            context.CurrentStream.SaveTrait(
                "HaloGap",
                mHaloGapTrait);
        }
    }
    #endregion
    #endregion
}
