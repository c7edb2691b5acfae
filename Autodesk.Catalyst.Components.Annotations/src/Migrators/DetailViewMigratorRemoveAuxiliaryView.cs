namespace Autodesk.Catalyst.Components.Annotations.Migrators
{
  using Autodesk.Catalyst.Components.Annotations.Objects;
  using Autodesk.Catalyst.Components.Annotations.PlugIn;
  using static Autodesk.Catalyst.Components.Annotations.Traits.CalloutTraits;
  using Autodesk.Catalyst.Components.Annotations.Traits.LabelTraits;
  using Autodesk.Catalyst.Components.Framework.Objects;
  using Autodesk.Catalyst.Components.Interfaces.Storage;
  using Autodesk.Catalyst.Components.Interfaces.Traits;
  using Autodesk.Catalyst.Components.Model.Traits.AnnotationTraits;
  using System.Collections.Generic;
  using System.Drawing;

  /// <summary>
  /// Migrator for removing functionality based on an auxillary view callout
  /// including actual callouts, leader line, and trails
  /// </summary>
  public class DetailViewMigratorRemoveAuxiliaryView : DetailViewMigrator
  {
    /// <summary>
    /// Public static instnace of class
    /// </summary>
    public static DetailViewMigratorRemoveAuxiliaryView Instance = new DetailViewMigratorRemoveAuxiliaryView();

    /// <summary>
    /// Create an instance of DetailViewMigratorRemoveAuxiliaryView.
    /// </summary>
    public DetailViewMigratorRemoveAuxiliaryView()
    {
    }

    /// <inheritdoc />
    /// <remarks>
    /// AuxiliaryView has been deprecated since R5.3.0 and will be removed in R6.0.0
    /// </remarks>
    public override void Migrate(IStorageObject storageObject)
    {
      // Only auxiliary views are migrated here; any other storage object passed in is left
      // untouched.
      AuxiliaryView auxiliaryView = storageObject as AuxiliaryView;
      if (auxiliaryView == null)
      {
        return;
      }

      // An auxiliary view with no detail view snapshot has nothing to build a detail view from, so
      // it is skipped rather than migrated.
      DetailViewSnapshot mainSnapshot = auxiliaryView.DetailViewSnapshot;
      if (mainSnapshot != null)
      {
        this.Migrate(auxiliaryView.Document, auxiliaryView, mainSnapshot);
      }
    }

    /// <summary>
    /// Populate given style settings with the given traits
    /// </summary>
    /// <param name="styleSettings">style setting to be populated</param>
    /// <param name="traitOwner">object of whom has the traits to be used to populate the style setting</param>
    protected override void PopulateStyleSettings(DVStyleSettings styleSettings, ITraitOwner traitOwner)
    {
      // Leader line does not exist for auxiliary views, and the property in the Detail view must be reset.
      // Otherwise, the Detail View would not pass verification.
      styleSettings.LeaderType = LeaderType.None;

      // Member marks are not Label instances, so for them this cast yields null and the style
      // keeps its defaults apart from the leader type.
      Label currentLabel = traitOwner as Label;

      // Only TextLabels (instead of MemberMarks) have these traits manipulated, because for MemberMarks, these should be defaulted already.
      if (currentLabel != null)
      {
        // The callout colours, border and shape are copied from the label so the new detail view
        // looks like the old auxiliary view.
        styleSettings.FillColor = currentLabel.FillColor;
        styleSettings.LineColor = currentLabel.LineColor;

        // in catalyst LineWeight in the working traits is stored as an int
        // on backup in a bundle it is stored as an int but on restore it is interperted a a float
        styleSettings.LineWeight = currentLabel.LineWeight;
        styleSettings.NoBorder = currentLabel.NoBorder;
        styleSettings.ShapeGuid = currentLabel.ShapeGuid;
      }
    }

    /// <summary>
    /// Create a detail view with the given information
    /// </summary>
    /// <param name="detailViewImage">image of the detail view</param>
    /// <param name="mainSnapshot">main snapshot of the detail view</param>
    /// <param name="detailViewSnapshot">underlying detail view snapshot</param>
    /// <param name="traitOwner">object who has the traits to be used to create the detail view</param>
    /// <param name="styleSettings">style settings to be used for the creation of the detail view</param>
    /// <returns>a detail view of the give information</returns>
    protected override DetailView CreateDetailView(Bitmap detailViewImage, Snapshot mainSnapshot, DetailViewSnapshot detailViewSnapshot, ITraitOwner traitOwner, DVStyleSettings styleSettings)
    {
      // This cast is not checked; a trait owner that is not an AuxiliaryView will fail at the
      // first member access below.
      AuxiliaryView currentAuxiliaryView = traitOwner as AuxiliaryView;
      // When no image was supplied, the view's own shape texture is used so the detail view still
      // has a picture.
      if (detailViewImage == null)
      {
        detailViewImage = currentAuxiliaryView.Shape.ImageBlock.Texture.Bitmap;
      }

      // The same position is passed for both location arguments because an auxiliary view has only
      // one anchor point.
      DetailView detailView = new DetailView(currentAuxiliaryView.Owner, currentAuxiliaryView.Position, currentAuxiliaryView.Position, styleSettings, currentAuxiliaryView.DisplayName, detailViewImage, mainSnapshot, detailViewSnapshot);
      return detailView;
    }

    /// <summary>
    /// Replace traits owned by old owder in snapshot with new ones owned by new owner
    /// </summary>
    /// <param name="snapshot">snapshot of whom contains the traits</param>
    /// <param name="oldOwner">the old owner same as the key object in this case</param>
    /// <param name="newOwner">new owner</param>
    /// <returns>true if requested traits were found and replaced</returns>
    protected override bool ReplaceTraits(Snapshot snapshot, ITraitOwner oldOwner, ITraitOwner newOwner)
    {
      // Changes are gathered first and applied after the loop, because removing from or adding to
      // the snapshot while enumerating it would invalidate the enumerator.
      List<ITrait> tobeRemoved = new List<ITrait>();
      List<ITrait> tobeAdded = new List<ITrait>();

      foreach (ITrait trait in snapshot)
      {
        // Only traits of the old owner are moved; traits of other objects in the same snapshot
        // stay as they are.
        if (trait != null && trait.Owner == oldOwner)
        {
          // Each label trait maps to its callout counterpart and keeps its active value. A label
          // trait with no case here stays attached to the old owner.
          if (trait is VisibilityTrait)
          {
            VisibilityTrait newTrait = new VisibilityTrait(newOwner, ((VisibilityTrait)trait).ActiveValue);
            tobeRemoved.Add(trait);
            tobeAdded.Add(newTrait);
          }
          else if (trait is LabelFillColorTrait)
          {
            CalloutFillColorTrait newTrait = new CalloutFillColorTrait(newOwner, ((LabelFillColorTrait)trait).ActiveValue);
            tobeRemoved.Add(trait);
            tobeAdded.Add(newTrait);
          }
          else if (trait is LabelLineColorTrait)
          {
            CalloutLineColorTrait newTrait = new CalloutLineColorTrait(newOwner, ((LabelLineColorTrait)trait).ActiveValue);
            tobeRemoved.Add(trait);
            tobeAdded.Add(newTrait);
          }
          else if (trait is LabelLineWeightTrait)
          {
            CalloutLineWeightTrait newTrait = new CalloutLineWeightTrait(newOwner, ((LabelLineWeightTrait)trait).ActiveValue);
            tobeRemoved.Add(trait);
            tobeAdded.Add(newTrait);
          }
          else if (trait is LabelShapeGuidTrait)
          {
            CalloutShapeGuidTrait newTrait = new CalloutShapeGuidTrait(newOwner, ((LabelShapeGuidTrait)trait).ActiveValue);
            tobeRemoved.Add(trait);
            tobeAdded.Add(newTrait);
          }
          else if (trait is LabelAutoFitTrait)
          {
            CalloutAutoFitTrait newTrait = new CalloutAutoFitTrait(newOwner, ((LabelAutoFitTrait)trait).ActiveValue);
            tobeRemoved.Add(trait);
            tobeAdded.Add(newTrait);
          }
          else if (trait is LabelRTFStringTrait)
          {
            CalloutRTFStringTrait newTrait = new CalloutRTFStringTrait(newOwner, ((LabelRTFStringTrait)trait).ActiveValue);
            tobeRemoved.Add(trait);
            tobeAdded.Add(newTrait);
          }
          else if (trait is LabelInscribedBoundingBoxTrait)
          {
            CalloutInscribedBoundingBoxTrait newTrait = new CalloutInscribedBoundingBoxTrait(newOwner, ((LabelInscribedBoundingBoxTrait)trait).ActiveValue);
            tobeRemoved.Add(trait);
            tobeAdded.Add(newTrait);
          }
          else if (trait is LabelCircumscribedBoundingBoxTrait)
          {
            CalloutCircumscribedBoundingBoxTrait newTrait = new CalloutCircumscribedBoundingBoxTrait(newOwner, ((LabelCircumscribedBoundingBoxTrait)trait).ActiveValue);
            tobeRemoved.Add(trait);
            tobeAdded.Add(newTrait);
          }
          else if (trait is LabelNoBorderTrait)
          {
            CalloutNoBorderTrait newTrait = new CalloutNoBorderTrait(newOwner, ((LabelNoBorderTrait)trait).ActiveValue);
            tobeRemoved.Add(trait);
            tobeAdded.Add(newTrait);
          }
          else if (trait is ImageLabelLockAspectRatioTrait)
          {
            ImageCalloutLockAspectRatioTrait newTrait = new ImageCalloutLockAspectRatioTrait(newOwner, ((ImageLabelLockAspectRatioTrait)trait).ActiveValue);
            tobeRemoved.Add(trait);
            tobeAdded.Add(newTrait);
          }
          else if (trait is LabelAlwaysOnTopTrait)
          {
            CalloutAlwaysOnTopTrait newTrait = new CalloutAlwaysOnTopTrait(newOwner, ((LabelAlwaysOnTopTrait)trait).ActiveValue);
            tobeRemoved.Add(trait);
            tobeAdded.Add(newTrait);
          }
        }
      }

      // Old traits are removed before the new ones are added, so a snapshot never holds both the
      // label and callout versions of a trait at once.
      foreach (ITrait trait in tobeRemoved)
      {
        snapshot.Remove(trait);
      }

      foreach (ITrait trait in tobeAdded)
      {
        snapshot.Add(trait);
      }

      // Returns false when the snapshot held none of the listed traits for the old owner, even if
      // it held other traits for it.
      return tobeAdded.Count > 0;
    }
  }
}
