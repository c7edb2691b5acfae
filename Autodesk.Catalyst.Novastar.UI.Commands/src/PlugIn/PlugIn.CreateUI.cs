/*
 * Builds the plug-in's ribbon and menu controls in one pass when the host calls
 * IPlugIn.OnCreateUI. It first creates a control context and hands it, with the application, to
 * the saved-selection builder and the three ribbon page factories; every later control is created
 * from that same context's ControlDefinitions. Most controls follow one pattern: create a button,
 * checkbox, split button or separator under a string id, set its text and image, then attach as
 * Handler the command fetched from CommandManager, usually under that same id. The controls are
 * kept in fields of the partial PlugIn class, and the standard Open, Save and Save As menu items
 * and the quick access toolbar are wired to the file commands.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Novastar.UI.Commands.Properties;
using System.Windows.Forms;

namespace Autodesk.Catalyst.Novastar.UI.Commands.PlugIn
{
    public partial class PlugIn : IPlugIn
    {
        /// <summary>
        /// Runs straight through with no branching except the favorite-style loop. No Commands[...]
        /// lookup here is checked, so each one relies on its command already being registered with
        /// the CommandManager.
        /// </summary>
        void IPlugIn.OnCreateUI()
        {
            // The context must exist before anything below, because every control definition, the
            // saved-selection builder and the ribbon pages take it. It is created under
            // Globals.UniqueIdentifier and kept in mControlContext.
            mControlContext = mApplication.ControlManager.ControlContexts.Create(Globals.UniqueIdentifier);
            // Assigns the shared static Instance, so any reader of
            // SavedSelectionCategoryBuilder.Instance gets a builder bound to this application and
            // context. Calling OnCreateUI again would replace it with a new builder.
            Utility.SavedSelectionCategoryBuilder.Instance = new Utility.SavedSelectionCategoryBuilder(mApplication, mControlContext);
            // The Home, View and Model pages are built by their own factories from the same
            // context and application. No step in this method adds the controls created below to a
            // page.
            mPageHome = Ribbons.HomeForModel.Create(mControlContext, mApplication);
            mPageView = Ribbons.ViewForModel.Create(mControlContext, mApplication);
            mPageModel = Ribbons.Model.Create(mControlContext, mApplication);

            ////////////////////////////////////////////////
            /////File commands
            ///////////////////////////////////////////////
            var openItem = mApplication.ApplicationMenu
                .GetStandardMenuItem(ApplicationMenuStandardItems.Open) as ApplicationMenuItem;
            // Requires the standard Open item to be an ApplicationMenuItem. Otherwise the as cast
            // yields null and setting Handler throws NullReferenceException; the same holds for
            // Save and Save As below.
            openItem.Handler = mApplication.CommandManager.Commands[Globals.CommandFileOpen];

            var saveItem = mApplication.ApplicationMenu
                .GetStandardMenuItem(ApplicationMenuStandardItems.Save) as ApplicationMenuItem;
            // Save and Save As get separate commands, CommandFileSave and CommandFileSaveAs, from
            // the same CommandManager that supplied Open.
            saveItem.Handler = mApplication.CommandManager.Commands[Globals.CommandFileSave];

            var saveAsItem = mApplication.ApplicationMenu
                .GetStandardMenuItem(ApplicationMenuStandardItems.SaveAs) as ApplicationMenuItem;
            saveAsItem.Handler = mApplication.CommandManager.Commands[Globals.CommandFileSaveAs];

            ////////////////////////////////////////////////
            /////General selection commands
            ///////////////////////////////////////////////

            mSelectionSplitButton = mControlContext.ControlDefinitions.CreateRibbonControlSplitButton(Globals.RibbonControlSelectionCategory);
            // These four list settings recur on the rendering-styles and sick-object split
            // buttons. ListStyle is Menu only here and List on those others, while the style split
            // button near the end sets none of them.
            mSelectionSplitButton.IsSynchronizedWithCurrentItem = false;
            mSelectionSplitButton.IsSplit = false;
            mSelectionSplitButton.ListStyle = RibbonSplitButtonListStyle.Menu;
            mSelectionSplitButton.ListImageSize = RibbonImageSize.Regular;
            mSelectionSplitButton.Icon = Resources.SelectionCategory;
            mSelectionSplitButton.Text = Resources.RibbonControlSelectionCategory;


            // As with most controls here, the control id and the command id are the same Globals
            // constant. That shared string pairs the ribbon control with the command it triggers.
            mInvertSelectionBtn = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandInvertSelection);
            mInvertSelectionBtn.Text = Resources.RibbonControlInvertSelection;
            mInvertSelectionBtn.Icon = Resources.InvertSelection;
            mInvertSelectionBtn.Handler = mApplication.CommandManager.Commands[Globals.CommandInvertSelection];


            // Isolate follows the invert-selection pattern exactly: id, text, icon, then the
            // Handler looked up under the same constant.
            mIsolateBtn = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandIsolate);
            mIsolateBtn.Text = Resources.RibbonControlIsolate;
            mIsolateBtn.Icon = Resources.Isolate;
            mIsolateBtn.Handler = mApplication.CommandManager.Commands[Globals.CommandIsolate];

            mSaveSelectionBtn = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandAddSavedSelection);
            mSaveSelectionBtn.Text = Resources.RibbonControlCreateSavedSelection;
            mSaveSelectionBtn.Icon = Resources.CreateSavedSelection;
            mSaveSelectionBtn.Handler = mApplication.CommandManager.Commands[Globals.CommandAddSavedSelection];

            // The toolbar receives the same command objects that were attached to the Open and
            // Save menu items, so both entry points run one command. Save As is given no toolbar
            // slot here.
            var qtoolBar = mApplication.QuickAccessToolBar;
            qtoolBar.SetStandardCommand(QuickAccessStandardCommands.Open,
                mApplication.CommandManager.Commands[Globals.CommandFileOpen]);
            qtoolBar.SetStandardCommand(QuickAccessStandardCommands.Save,
                mApplication.CommandManager.Commands[Globals.CommandFileSave]);

            ////////////////////////////////////////////////
            /////Display Controls
            ///////////////////////////////////////////////

            // Visibility CheckBox
            var commandVisibilityCheckbox =
                mApplication.CommandManager.Commands[Globals.CommandToggleVisibility];
            // The checkboxes below take their Handler from a command fetched into a local just
            // before. Setting IsChecked to false gives each one its initial unchecked state.
            mVisibilityControl = mControlContext.ControlDefinitions.CreateRibbonControlCheckBox(Globals.CommandToggleVisibility);
            // The visibility and trail visibility checkboxes share the Visibility_Enabled image
            // and are told apart only by their text.
            mVisibilityControl.Image = Resources.Visibility_Enabled;
            mVisibilityControl.Text = Resources.RibbonMenuItemVisibility;
            mVisibilityControl.IsChecked = false;
            mVisibilityControl.Handler = commandVisibilityCheckbox;

            // Trail Visibility CheckBox
            // Allows to control the visibility of the trail for the selected Object
            var commandToggleTrailVisibilityCheckbox =
                mApplication.CommandManager.Commands[Globals.CommandToggleTrailVisibility];
            mTrailVisibilityControl = mControlContext.ControlDefinitions.CreateRibbonControlCheckBox(Globals.CommandToggleTrailVisibility);
            mTrailVisibilityControl.Image = Resources.Visibility_Enabled;
            mTrailVisibilityControl.Text = Resources.RibbonMenuItemTrailVisibility;
            mTrailVisibilityControl.IsChecked = false;
            mTrailVisibilityControl.Handler = commandToggleTrailVisibilityCheckbox;

            // Suppress Assembly Features Control
            var commandToggleAssemblyFeatures =
                mApplication.CommandManager.Commands[Globals.CommandToggleSuppressAssemblyFeatures];
            mSuppressAssemblyFeaturesControl = mControlContext.ControlDefinitions.CreateRibbonControlCheckBox(Globals.CommandToggleSuppressAssemblyFeatures);
            mSuppressAssemblyFeaturesControl.Image = Resources.IconOverridedBodyEnabled;
            mSuppressAssemblyFeaturesControl.Text = Resources.RibbonMenuItemSuppressAssemblyFeatures;
            mSuppressAssemblyFeaturesControl.IsChecked = false;
            mSuppressAssemblyFeaturesControl.Handler = commandToggleAssemblyFeatures;

            // Automatic Elbow 
            var commandToggleTrailAutoElbow =
                mApplication.CommandManager.Commands[Globals.CommandToggleTrailAutoElbow];
            // Unlike the other checkboxes, IsChecked is not assigned for the auto-elbow control,
            // so its starting state is whatever CreateRibbonControlCheckBox gives a new checkbox.
            // Its image is RadioChecked.
            mTrailAutoElbowControl = mControlContext.ControlDefinitions.CreateRibbonControlCheckBox(Globals.CommandToggleTrailAutoElbow);
            mTrailAutoElbowControl.Image = Resources.RadioChecked;
            mTrailAutoElbowControl.Text = Resources.RibbonMenuItemTrailAutoElbow;
            mTrailAutoElbowControl.Handler = commandToggleTrailAutoElbow;


            // Add Elbow 
            var commandAddTrailElbow =
                mApplication.CommandManager.Commands[Globals.CommandAddTrailElbow];
            // Add and remove elbow are buttons, not checkboxes, so unlike the auto-elbow control
            // beside them they carry no checked state.
            mAddTrailElbowControl = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandAddTrailElbow);
            mAddTrailElbowControl.Image = Resources.IconAddTrailElbow;
            mAddTrailElbowControl.Text = Resources.RibbonMenuItemAddTrailElbow;
            mAddTrailElbowControl.Handler = commandAddTrailElbow;

            // Remove Elbow
            var commandRemoveTrailElbow =
                mApplication.CommandManager.Commands[Globals.CommandRemoveTrailElbow];
            mRemoveTrailElbowControl = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandRemoveTrailElbow);
            mRemoveTrailElbowControl.Image = Resources.IconRemoveTrailElbow;
            mRemoveTrailElbowControl.Text = Resources.RibbonMenuItemRemoveTrailElbow;
            mRemoveTrailElbowControl.Handler = commandRemoveTrailElbow;

            //Reorient the selected triad.
            var commandReoriendTriadBtn = mApplication.CommandManager.Commands[Globals.CommandReorientTriad];
            // The locals commandReoriendTriadBtn and commandResetTitradBtn hold the reorient and
            // reset commands. Each is used only as the Handler of its own button.
            mReorientTriadControl = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandReorientTriad);
            mReorientTriadControl.Image = Resources.IconAlign;
            mReorientTriadControl.Text = Resources.RibbonMenuItemReorient;
            mReorientTriadControl.Handler = commandReoriendTriadBtn;

            //Reset orientation of triad.
            var commandResetTitradBtn = mApplication.CommandManager.Commands[Globals.CommandResetTriad];
            mResetTriadControl = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandResetTriad);
            mResetTriadControl.Image = Resources.IconResetTriad;
            mResetTriadControl.Text = Resources.RibbonMenuItemResetTriad;
            mResetTriadControl.Handler = commandResetTitradBtn;

            //Visibility of the triad
            var commandVisibilityTriadCheckbox = mApplication.CommandManager.Commands[Globals.CommandToggleTriad];

            // Of the triad controls, only this visibility toggle is a checkbox and starts
            // unchecked. Reorient, reset and snap are plain buttons.
            mToggleTriadControl = mControlContext.ControlDefinitions.CreateRibbonControlCheckBox(Globals.CommandToggleTriad);
            mToggleTriadControl.Text = Resources.RibbonMenuItemToggleTriad;
            mToggleTriadControl.Image = Resources.IconToggleTriad;
            mToggleTriadControl.IsChecked = false;
            mToggleTriadControl.Handler = commandVisibilityTriadCheckbox;

            //Snapping the triad between the axes and planes of a selected object
            var commandSnapTriadBtn = mApplication.CommandManager.Commands[Globals.CommandSnap];
            mSnapControl = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandSnap);
            mSnapControl.Image = Resources.IconSnapTo;
            mSnapControl.Text = Resources.RibbonMenuItemSnap;
            mSnapControl.Handler = commandSnapTriadBtn;

            //Restores home position.
            var commandRestoreHomeBtn = mApplication.CommandManager.Commands[Globals.CommandRestoreHome];
            mRestoreHomeControl = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandRestoreHome);
            // Restore home sets Icon, while most neighbouring controls set Image;
            // RibbonControlButton is given both properties in this method.
            mRestoreHomeControl.Icon = Resources.IconRestoreHome;
            mRestoreHomeControl.Text = Resources.RibbonMenuItemRestoreHome;
            mRestoreHomeControl.Handler = commandRestoreHomeBtn;

            // Shadow
            string idShowGroundShadow = Autodesk.Catalyst.Components.Interfaces.Names.Commands.
                  CommandGroundShadowForContext;
            // The shadow and reflection ids come from
            // Autodesk.Catalyst.Components.Interfaces.Names.Commands rather than Globals. The id
            // is kept in a local so the checkbox and its Handler use exactly the same string.
            mShowGroundShadow = mControlContext.ControlDefinitions.CreateRibbonControlCheckBox(idShowGroundShadow);
            // ToBitmap converts the resource into a bitmap for the Image property. The reflection
            // checkbox below does the same with its own resource.
            mShowGroundShadow.Image = Resources.INV_View_GroundShadow_Cmd_16x16.ToBitmap();
            mShowGroundShadow.Text = Resources.RibbonContextMenuItemShowGroundShadow;
            mShowGroundShadow.IsChecked = false;
            mShowGroundShadow.Handler = mApplication.CommandManager.Commands[idShowGroundShadow];

            // Reflection
            string idShowFloorReflection = Autodesk.Catalyst.Components.Interfaces.Names.Commands.
                    CommandFloorReflectionForContext;
            mShowFloorReflection = mControlContext.ControlDefinitions.CreateRibbonControlCheckBox(idShowFloorReflection);
            mShowFloorReflection.Image = Resources.INV_View_Reflection_Cmd_16x16.ToBitmap();
            mShowFloorReflection.Text = Resources.RibbonContextMenuItemShowFloorReflection;
            mShowFloorReflection.IsChecked = false;
            mShowFloorReflection.Handler = mApplication.CommandManager.Commands[idShowFloorReflection];

            // mSeperator is one of two menu-style separators created in this method. The other,
            // mSeparator, is created at the very end.
            mSeperator = mControlContext.ControlDefinitions.CreateRibbonControlSeparator();
            mSeperator.SeparatorStyle = RibbonControlSeparatorStyle.Menu;

            // The rendering-styles split button takes its text from ViewResource instead of
            // Resources, and its image is Technical_Line_DrawingSmall.
            mRenderingStylesSplitButton = mControlContext.ControlDefinitions.CreateRibbonControlSplitButton(Globals.RenderingStylesGalleryGroup);
            mRenderingStylesSplitButton.IsSynchronizedWithCurrentItem = false;
            mRenderingStylesSplitButton.IsSplit = false;
            mRenderingStylesSplitButton.ListStyle = RibbonSplitButtonListStyle.List;
            mRenderingStylesSplitButton.ListImageSize = RibbonImageSize.Regular;
            mRenderingStylesSplitButton.Image = Resources.Technical_Line_DrawingSmall;
            mRenderingStylesSplitButton.Text = ViewResource.RibbonControlStyle;

            CreateTrailElbowCommandButtons();

            // There are five fixed slots with ids RenderingStyle0 to RenderingStyle4. The list
            // capacity and the loop bound are both KFavoriteStylesCount.
            mFavoriteStyleList = new List<RibbonControlButton>(KFavoriteStylesCount);
            // Each pass appends the index to "RenderingStyle", so every slot gets a distinct id.
            // Buttons are added in index order, which keeps mFavoriteStyleList[i] equal to the
            // button whose id is "RenderingStyle" + i.
            for (int i = 0; i < KFavoriteStylesCount; i++)
            {
                RibbonControlButton btn = mControlContext.ControlDefinitions.CreateRibbonControlButton("RenderingStyle" + i);
                // Every slot gets the same Handler, CommandRenderingStyleForContextMenuItems, and
                // no text or icon is set on the slots here. The buttons therefore differ only by
                // id at this point.
                btn.Handler = mApplication.CommandManager.Commands[Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandRenderingStyleForContextMenuItems];
                mFavoriteStyleList.Add(btn);
            }

            // Assign material and filter properties get their commands from the static
            // Novastar.Components.Application.Application.CommandManager rather than from
            // mApplication. Their Handler is set before their text and icon.
            string id = Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandModelAssignMaterial;
            mAssignMaterial = mControlContext.ControlDefinitions.CreateRibbonControlButton(id);
            mAssignMaterial.Handler = Novastar.Components.Application.Application.CommandManager.Commands[id];
            mAssignMaterial.Text = Resources.RibbonMenuItemAssignMaterial;
            mAssignMaterial.Icon = Resources.IconMaterial;

            string idFilter = Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandFilterProperties;
            mFilterProperties = mControlContext.ControlDefinitions.CreateRibbonControlButton(idFilter);
            mFilterProperties.Handler = Novastar.Components.Application.Application.CommandManager.Commands[idFilter];
            mFilterProperties.Text = Resources.RibbonMenuItemPropertiesFilter;
            mFilterProperties.Icon = Resources.Properties_Filter;

            ////////////////////////////////////////////////
            ///// Edit Table Command
            mEditTableBtn = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandEditTable);
            // The icon comes from Statics, as do the measure tool icons further down, rather than
            // from Resources.
            mEditTableBtn.Text = Resources.RibbonControlEditTable;
            mEditTableBtn.Icon = Statics.EditPartsListData;
            mEditTableBtn.Handler = mApplication.CommandManager.Commands[Globals.CommandEditTable];

            ////////////////////////////////////////////////
            /////JOINERY ERRORS
            ///////////////////////////////////////////////
            mIgnoreSickObjectsControl = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandIgnoreSickObjects);
            // The ignore-objects button gets only a Handler, with no text or icon. The
            // delete-objects button gets an icon and a Handler but no text.
            mIgnoreSickObjectsControl.Handler = mApplication.CommandManager.Commands[Globals.CommandIgnoreSickObjects];

            mDeleteSickObjectsControl = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandDeleteSickObjects);
            mDeleteSickObjectsControl.Icon = Resources.sickobjects_delete;
            mDeleteSickObjectsControl.Handler = mApplication.CommandManager.Commands[Globals.CommandDeleteSickObjects];

            // Detail views and dimensions each have an ignore button and a delete button. Each
            // pair reuses the same text resource, TextDetailViews or TextDimensions, so the two
            // buttons of a pair differ only by id and command.
            mIgnoreSickDetailViews = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandIgnoreSickDetailViews);
            mIgnoreSickDetailViews.Handler = mApplication.CommandManager.Commands[Globals.CommandIgnoreSickDetailViews];
            mIgnoreSickDetailViews.Text = Resources.TextDetailViews;

            mIgnoreSickDimensions = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandIgnoreSickDimensions);
            mIgnoreSickDimensions.Handler = mApplication.CommandManager.Commands[Globals.CommandIgnoreSickDimensions];
            mIgnoreSickDimensions.Text = Resources.TextDimensions;

            mDeleteSickDetailVIews = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandDeleteSickDetailViews);
            mDeleteSickDetailVIews.Handler = mApplication.CommandManager.Commands[Globals.CommandDeleteSickDetailViews];
            mDeleteSickDetailVIews.Text = Resources.TextDetailViews;

            mDeleteSickDimensions = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandDeleteSickDimensions);
            mDeleteSickDimensions.Handler = mApplication.CommandManager.Commands[Globals.CommandDeleteSickDimensions];
            mDeleteSickDimensions.Text = Resources.TextDimensions;

            // The two sick-object split buttons use literal string ids, not Globals constants. No
            // Handler is set on either; they carry only list settings and the TextIgnoreAllInvalid
            // or TextDeleteAllInvalid text.
            mIgnoreSickObjectSplit = mControlContext.ControlDefinitions.CreateRibbonControlSplitButton("IgnoreSickObjectsCategory");
            mIgnoreSickObjectSplit.IsSynchronizedWithCurrentItem = false;
            mIgnoreSickObjectSplit.IsSplit = false;
            mIgnoreSickObjectSplit.ListStyle = RibbonSplitButtonListStyle.List;
            mIgnoreSickObjectSplit.ListImageSize = RibbonImageSize.Regular;
            mIgnoreSickObjectSplit.Text = Resources.TextIgnoreAllInvalid;

            mDeleteSickObjectsSplit = mControlContext.ControlDefinitions.CreateRibbonControlSplitButton("DeleteSickObjectsCategory");
            mDeleteSickObjectsSplit.IsSynchronizedWithCurrentItem = false;
            mDeleteSickObjectsSplit.IsSplit = false;
            mDeleteSickObjectsSplit.ListStyle = RibbonSplitButtonListStyle.List;
            mDeleteSickObjectsSplit.ListImageSize = RibbonImageSize.Regular;
            mDeleteSickObjectsSplit.Text = Resources.TextDeleteAllInvalid;

            ////////////////////////////////////////////////
            ///// Move Editor Command
            ///////////////////////////////////////////////
            mToggleMoveEditor = mControlContext.ControlDefinitions.CreateRibbonControlCheckBox(Globals.CommandToggleMoveEditor);
            // The move editor checkbox starts unchecked and sets Icon rather than the Image used
            // by the display checkboxes above.
            mToggleMoveEditor.Icon = Resources.ToggleMoveEditor;
            mToggleMoveEditor.Text = Resources.RibbonControlButtonToggleMoveEditor;
            mToggleMoveEditor.IsChecked = false;
            mToggleMoveEditor.Handler = mApplication.CommandManager.Commands[Globals.CommandToggleMoveEditor];

            ////////////////////////////////////////////////
            ///// Measure Tools >>From Here<< 
            ///// 
            mMeasureFromHere = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandMeasureFromHere);
            // The three measure buttons, from here, from face and from home, share one pattern:
            // icon from Statics, text from Resources, and Handler from the Globals command of the
            // same id.
            mMeasureFromHere.Icon = Statics.MeasureFromHere;
            mMeasureFromHere.Text = Resources.RibbonControlButtonMeasureFromHere;
            mMeasureFromHere.Handler = mApplication.CommandManager.Commands[Globals.CommandMeasureFromHere];

            ////////////////////////////////////////////////
            ///// Measure Tools >>From Face<< 
            ///// 
            mMeasureFromFace = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandMeasureFromFace);
            mMeasureFromFace.Icon = Statics.MeasureFromFace;
            mMeasureFromFace.Text = Resources.RibbonControlButtonMeasureFromFace;
            mMeasureFromFace.Handler = mApplication.CommandManager.Commands[Globals.CommandMeasureFromFace];

            ////////////////////////////////////////////////
            ///// Measure Tools >>From Home<< 
            //// 
            mMeasureFromHome = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandMeasureFromHome);
            mMeasureFromHome.Icon = Statics.MeasureFromHome;
            mMeasureFromHome.Text = Resources.RibbonControlButtonMeasureFromHome;
            mMeasureFromHome.Handler = mApplication.CommandManager.Commands[Globals.CommandMeasureFromHome];

            ////////////////////////////////////////////////
            ///// Measure Tools Precision number and units via split button
            ///// 
            mMeasurePrecisionButton = Ribbons.Utility.CreatePrecisionGroup(mControlContext.ControlDefinitions, mApplication);
            // The precision and unit controls are built by Ribbons.Utility helpers from the
            // definitions collection and the application. The returned controls are kept in
            // mMeasurePrecisionButton and mMeasureUnitButton.
            mMeasureUnitButton = Ribbons.Utility.CreateUnitGroup(mControlContext.ControlDefinitions, mApplication);


            //////////////////////////////////////////////
            // Style management commands
            //////////////////////////////////////////////
            string idSetAsDefault = Globals.CommandSetStyle;
            // The local idSetAsDefault holds Globals.CommandSetStyle; the set-as-default id is
            // idSetAsDefaultStyle in the next block. This is the only split button in the method
            // that is given a Handler.
            mSetStyleBtn = mControlContext.ControlDefinitions.CreateRibbonControlSplitButton(idSetAsDefault);
            mSetStyleBtn.Icon = Resources.Style;
            mSetStyleBtn.Text = Resources.CommandSetStyle;
            mSetStyleBtn.Handler = mApplication.CommandManager.Commands[idSetAsDefault];

            string idSetAsDefaultStyle = Globals.CommandSetAsDefaultStyle;
            // Set as default, update, save as new, delete and rename each keep their command id in
            // a local, so the control and its Handler use the same string.
            mSetAsDefaultStyleBtn = mControlContext.ControlDefinitions.CreateRibbonControlButton(idSetAsDefaultStyle);
            mSetAsDefaultStyleBtn.Icon = Resources.StyleSetAsDefault;
            mSetAsDefaultStyleBtn.Text = Resources.CommandSetAsDefaultStyle;
            mSetAsDefaultStyleBtn.Handler = mApplication.CommandManager.Commands[idSetAsDefaultStyle];

            string idUpdateStyle = Globals.CommandUpdateStyle;
            mUpdateStyleBtn = mControlContext.ControlDefinitions.CreateRibbonControlButton(idUpdateStyle);
            mUpdateStyleBtn.Icon = Resources.StyleUpdate;
            mUpdateStyleBtn.Text = Resources.CommandUpdateStyle;
            mUpdateStyleBtn.Handler = mApplication.CommandManager.Commands[idUpdateStyle];

            string idStyleSaveAsNew = Globals.CommandStyleSaveAsNew;
            mStyleSaveAsNewBtn = mControlContext.ControlDefinitions.CreateRibbonControlButton(idStyleSaveAsNew);
            mStyleSaveAsNewBtn.Icon = Resources.StyleNew;
            mStyleSaveAsNewBtn.Text = Resources.CommandSaveAsNewStyle;
            mStyleSaveAsNewBtn.Handler = mApplication.CommandManager.Commands[idStyleSaveAsNew];

            string idDeleteStyle = Globals.CommandDeleteStyle;
            mDeleteStyleBtn = mControlContext.ControlDefinitions.CreateRibbonControlButton(idDeleteStyle);
            mDeleteStyleBtn.Icon = Resources.StyleDelete;
            mDeleteStyleBtn.Text = Resources.CommandDeleteStyle;
            mDeleteStyleBtn.Handler = mApplication.CommandManager.Commands[idDeleteStyle];

            string idRenameStyle = Globals.CommandRenameStyle;
            mRenameStyleBtn = mControlContext.ControlDefinitions.CreateRibbonControlButton(idRenameStyle);
            // Rename is the only style button whose Icon is set explicitly, and it is set to null,
            // so it carries no icon.
            mRenameStyleBtn.Icon = null;
            mRenameStyleBtn.Text = Resources.CommandRenameStyle;
            mRenameStyleBtn.Handler = mApplication.CommandManager.Commands[idRenameStyle];

            // mSeparator, separate from mSeperator, is the last control created, and nothing
            // follows it in this method.
            mSeparator = mControlContext.ControlDefinitions.CreateRibbonControlSeparator();
            mSeparator.SeparatorStyle = RibbonControlSeparatorStyle.Menu;
        }
    }
}
