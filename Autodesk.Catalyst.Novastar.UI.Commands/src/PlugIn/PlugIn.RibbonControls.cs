/*
 * Keeps, as static fields shared by every PlugIn instance, the ribbon pages, the control context
 * and the ribbon controls the plug-in works with, along with its selection filters.
 * UpdateRenderingStyleGallery rebuilds the rendering-styles group of the home page's gallery from
 * the control definitions. CollectRelatedTrailAnnotations finds trail annotations of the active 3D
 * model that point at selected component instances. It relies on CollectSelectedComponents to pick
 * those instances out of the selection.
 */
#region Available Namespaces
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Body.Selections;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using static Autodesk.Catalyst.Components.Display.Common.LineAppearance;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Materials;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Modifiers.Objects;
using Autodesk.Catalyst.Components.Modifiers.Triad.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.OverlayControls.Messages;
using Autodesk.Catalyst.Components.OverlayControls.Windows;
using Autodesk.Catalyst.Components.ProteinMaterialUtility;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.Commands;
using Autodesk.Catalyst.Novastar.UI.Commands.Controls;
using Autodesk.Catalyst.Novastar.UI.Commands.HUDs;
using Autodesk.Catalyst.Novastar.UI.Commands.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Commands.Ribbons;
using Autodesk.Catalyst.UI.Common;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Commands.Edit;
using Autodesk.Catalyst.UI.Common.Commands.Rendering;
using Autodesk.Catalyst.UI.Common.Commands.View;
using Autodesk.Catalyst.UI.Common.HUDs;
using Autodesk.Catalyst.UI.Common.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
#endregion

namespace Autodesk.Catalyst.Novastar.UI.Commands.PlugIn
{
    public partial class PlugIn : Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn
    {
        /// <summary>
        /// Selection controls, made up of the selection split button and its save, invert and
        /// isolate buttons, all starting null.
        /// </summary>
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlSplitButton   mSelectionSplitButton = null;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton        mSaveSelectionBtn = null;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton        mInvertSelectionBtn = null;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton        mIsolateBtn = null;

        /// <summary>
        /// Rendering-style controls; mSeperator here is a separate field from mSeparator further
        /// down.
        /// </summary>
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlSplitButton   mRenderingStylesSplitButton = null;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlCheckBox      mShowGroundShadow = null;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlCheckBox      mShowFloorReflection = null;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlSeperator     mSeperator = null;

        /// <summary>
        /// The favorite style list starts null rather than empty.
        /// </summary>
        private static List<Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton > mFavoriteStyleList = null;

        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlCheckBox      mVisibilityControl = null;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlCheckBox      mTrailVisibilityControl = null;

        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlSplitButton   mTrailElbowButtons = null;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlCheckBox      mTrailAutoElbowControl = null;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton        mAddTrailElbowControl = null;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton        mRemoveTrailElbowControl = null;

        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton        mReorientTriadControl = null;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton        mResetTriadControl = null;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton        mToggleTriadControl = null;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton        mSnapControl = null;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton        mRestoreHomeControl = null;

        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlCheckBox      mSuppressAssemblyFeaturesControl = null;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton        mEditTableBtn = null;
       
        /// <summary>
        /// Starts null, unlike sDefaultDashes below.
        /// </summary>
        private static List<Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton > mRecentlyUsedDashes = null;
        /// <summary>
        /// Unlike the other static fields, this is created during type initialization, so it is
        /// never null; it maps each DashLineStyle key to a string.
        /// </summary>
        private static Dictionary<DashLineStyle, string> sDefaultDashes = new Dictionary<DashLineStyle, string>();

		// Ignore sick objects
	    private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton   mIgnoreSickObjectsControl = null;
	    private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton   mDeleteSickObjectsControl = null;
        /// <summary>
        /// Split buttons for ignoring and deleting sick objects, followed by separate buttons for
        /// detail views and dimensions.
        /// </summary>
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlSplitButton   mIgnoreSickObjectSplit = null;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlSplitButton   mDeleteSickObjectsSplit = null;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton mIgnoreSickDetailViews = null;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton mIgnoreSickDimensions = null;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton mDeleteSickDetailVIews = null;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton mDeleteSickDimensions = null;

        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlCheckBox mHalo = null;

        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlCheckBox mToggleMoveEditor;

        /// <summary>
        /// Style-management buttons under mSetStyleBtn; mSeparator is its own separator, distinct
        /// from mSeperator.
        /// </summary>
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlSplitButton mSetStyleBtn;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton mSetAsDefaultStyleBtn;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton mUpdateStyleBtn;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton mStyleSaveAsNewBtn;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton mDeleteStyleBtn;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton mRenameStyleBtn;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlSeperator mSeparator;

        /// <summary>
        /// Measure-from buttons, plus the precision and unit menu buttons.
        /// </summary>
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton mMeasureFromHere;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton mMeasureFromFace;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton mMeasureFromHome;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlMenuButton mMeasurePrecisionButton;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonControlMenuButton mMeasureUnitButton;

        /// <summary>
        /// Its ControlDefinitions feed the rendering-styles gallery rebuild, which also needs
        /// mPageHome to be set.
        /// </summary>
        private static Autodesk.Catalyst.Components.Controls.Objects.ControlContext mControlContext = null;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonPage mPageHome = null;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonPage mPageView = null;
        private static Autodesk.Catalyst.Components.Controls.Objects.RibbonPage mPageModel = null;
        /// <summary>
        /// Starts false and records whether the ribbon pages have been loaded.
        /// </summary>
        private static bool mRibbonPagesLoaded = false;

        /// <summary>
        /// Static field initializers run in textual order, so this must stay above
        /// StartSelectionMode, which nests it; placed below, StartSelectionMode would capture null.
        /// It combines ModifierSelectionMode and LeafComponentSelectionMode as siblings.
        /// </summary>
        internal static Autodesk.Catalyst.Components.Framework.Selections.SiblingFilterSelectionMode
            ComponentSelectionMode = new Autodesk.Catalyst.Components.Framework.Selections.SiblingFilterSelectionMode(
                Autodesk.Catalyst.Components.Framework.Selections.ModifierSelectionMode.Instance,
                Autodesk.Catalyst.Components.Model.Selections.LeafComponentSelectionMode.Instance);

        /// <summary>
        /// The filter in force until the user chooses one (the filter box shows the part item's
        /// image): a click on a part selects the part as under the part item's filter, a click on
        /// an annotation or a dimension selects it.
        /// </summary>
        internal static Autodesk.Catalyst.Components.Framework.Selections.SiblingFilterSelectionMode
            StartSelectionMode = new Autodesk.Catalyst.Components.Framework.Selections.SiblingFilterSelectionMode(
                ComponentSelectionMode,
                Autodesk.Catalyst.Components.Model.Selections.AnnotationSelectionMode.Instance,
                Autodesk.Novastar.Components.Dimensions.Selections.DimensionSelectionMode.Instance);

        /// <summary>
        /// Pairs ModifierSelectionMode with the body EntitySelectionMode, in the same way
        /// ComponentSelectionMode pairs it with leaf components.
        /// </summary>
        internal static Autodesk.Catalyst.Components.Framework.Selections.SiblingFilterSelectionMode
            GeometrySelectionMode = new Autodesk.Catalyst.Components.Framework.Selections.SiblingFilterSelectionMode(
                Autodesk.Catalyst.Components.Framework.Selections.ModifierSelectionMode.Instance,
                Autodesk.Catalyst.Components.Body.Selections.EntitySelectionMode.Instance);

        /// <summary>
        /// Walks from the home page to the group keyed Catalyst-Group-Model-Modify, then to the
        /// gallery control keyed by the rendering-style gallery command, then to the gallery group
        /// keyed by Globals.RenderingStylesGalleryGroup. Any missing link ends the method without
        /// changes, and so does an unset application, control context or definitions.
        /// </summary>
        private void UpdateRenderingStyleGallery()
        {
            if (mPageHome == null || mApplication == null || mControlContext == null || mControlContext.ControlDefinitions == null)
            {
                return;
            }
            Autodesk.Catalyst.Components.Controls.Objects.RibbonPageGroup group = mPageHome.Groups["Catalyst-Group-Model-Modify"];
            if (group == null)
            {
                return;
            }
            // The as cast also gives null when the control under that key is not a gallery.
            Autodesk.Catalyst.Components.Controls.Objects.RibbonControlGallery gallery = group.Controls[Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandRenderingStyleForGalleryItems] as Autodesk.Catalyst.Components.Controls.Objects.RibbonControlGallery;
            if (gallery == null)
            {
                return;
            }
            Autodesk.Catalyst.Components.Controls.Objects.RibbonControlGalleryGroup galleryGroup = gallery.Groups[Globals.RenderingStylesGalleryGroup];
            if (galleryGroup == null)
            {
                return;
            }
            // The group is refilled from the control definitions before gallery.Update, so the
            // update shows the rebuilt items.
            Autodesk.Catalyst.Novastar.UI.Commands.Ribbons.Model.CreateTheRenderingStylesGalleryGroup(galleryGroup, mControlContext.ControlDefinitions, mApplication);
            gallery.Update();
        }

		/// <summary>
		/// Returns a new list of the selection entries whose Object is a ComponentInstance, in
		/// selection order. A null document, a null selection set or an empty selection gives an
		/// empty list, never null.
		/// </summary>
		private static List<PathedObject> CollectSelectedComponents(ModelDocument activeDocument)
		{
			if (activeDocument == null || activeDocument.SelectionSet == null || activeDocument.SelectionSet.Count == 0)
				return new List<PathedObject>();
			
			var pathObjectList = new List<PathedObject>();
			foreach (var selected in activeDocument.SelectionSet)
			{
				if (selected.Object is ComponentInstance)
					pathObjectList.Add(selected);
			}
			
			return pathObjectList;
		}

		/// <summary>
		/// Returns each trail annotation of the active 3D model whose target instance and path
		/// target both match a selected component instance. For example, with instances P and Q
		/// selected, one trail aimed at P on P's path and one aimed at Q on Q's path give two
		/// results. A trail aimed at P through a different path does not match, and no selected
		/// instances or no trails give an empty list.
		/// </summary>
		internal static List<TrailAnnotation> CollectRelatedTrailAnnotations(ModelDocument activeDocument)
		{
			var selectedComponents = CollectSelectedComponents(activeDocument);
			if (selectedComponents == null || selectedComponents.Count == 0)
				return new List<TrailAnnotation>();

			// Needs the active model sheet to be a ModelSheet3D, since its Model's component
			// definition supplies the annotations searched.
			var componentDef = (activeDocument.ActiveModelSheet as Autodesk.Catalyst.Components.Model.Objects.ModelSheet3D).Model.ComponentDefinition;
			var annotations = componentDef.Annotations;
				
			var trailList = annotations.OfType<Autodesk.Catalyst.Components.Annotations.Objects.TrailAnnotation>().ToList();
			if (trailList == null || trailList.Count == 0)
				return new List<TrailAnnotation>();

			List<TrailAnnotation> results = new List<TrailAnnotation>(); // could include duplicates, but that shouldn't be a problem.
				
			List<TrailAnnotation> matchingTrails;
			foreach (var selectedComponent in selectedComponents)
			{
				// Each entry is converted against the active sheet of Application.ActiveDocument,
				// not of the activeDocument argument, before the comparison.
				var pathObj = selectedComponent.ConvertToType<PathedObject, object, object>(Application.ActiveDocument.ActiveSheet);

				// Both the instance and its path must match, so a trail on the same instance
				// reached through another path is left out.
				matchingTrails = trailList.Where(trail => (trail.TargetComponentInstance == pathObj.Object) && (trail.PathTargetComponentInstance == pathObj)).ToList();
				results.AddRange(matchingTrails);
			}

			return results;
		}	
    }
}
