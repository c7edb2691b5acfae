using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Controls.Events;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Settings;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.Contexts;
using Autodesk.Catalyst.Novastar.UI.Commands.Menus;

namespace Autodesk.Catalyst.Novastar.UI.Commands.PlugIn
{
    public partial class PlugIn : IPlugIn
    {
        /// <summary>
        /// The user's recent dashes: read from the user settings the first time they are asked
        /// for, and written back when the plug-in is deactivated.
        /// </summary>
        IFrameworkSettings IPlugIn.Settings
        {
            get
            {
                if (DashesSettings.Instance == null)
                {
                    DashesSettings.Instance = Autodesk.Catalyst.Components.Core.Utility.Settings.DeserializeUserSettings<DashesSettings>(DashesSettings.UniqueId)
                        ?? new DashesSettings();
                }
                return DashesSettings.Instance;
            }
        }

        /// <summary>
        /// The plug-in stores no objects of its own kinds.
        /// </summary>
        RegisteredTypeFactories IPlugIn.RegisteredTypeFactories
        {
            get { return new RegisteredTypeFactories(); }
        }

        void IPlugIn.OnDestroyUI()
        {
        }

        void IPlugIn.OnCreatePropertiesUI(IPropertyUI propUI)
        {
        }
        #region Document events

        /// <summary>
        /// The pages of the plug-in join the ribbon with the first document.
        /// </summary>
        private void DocumentEvents_OnDocumentEventOpened(DocumentOpenEventContext context)
        {
            if (context.Timing == EventContextTiming.After)
            {
                LoadRibbonPages();
            }
        }

        private void DocumentEvents_OnDocumentEventNewReady(DocumentNewEventContext context)
        {
            LoadRibbonPages();
        }

        /// <summary>
        /// The rendering styles of the gallery are the document's.
        /// </summary>
        private void DocumentEvents_OnDocumentEventActivated(DocumentEventContext context)
        {
            UpdateRenderingStyleGallery();
        }

        private void DocumentEvents_OnDocumentEventDeactivated(DocumentEventContext context)
        {
        }

        private void DocumentEvents_OnDocumentEventQueryClose(DocumentEventQueryCloseContext context)
        {
        }

        /// <summary>
        /// The pages leave the ribbon with the last document.
        /// </summary>
        private void DocumentEvents_OnDocumentEventClosed(DocumentEventContext context)
        {
            if (!mRibbonPagesLoaded || mApplication.ActiveDocument != null)
            {
                return;
            }
            foreach (RibbonPage page in new[] { mPageHome, mPageView, mPageModel })
            {
                if (page != null)
                    mApplication.ControlManager.Ribbon.Pages.Remove(page);
            }
            mRibbonPagesLoaded = false;
        }

        private void LoadRibbonPages()
        {
            if (mRibbonPagesLoaded || mPageHome == null)
            {
                return;
            }
            // The model page is made by no one (Ribbons.Model.Create gives none).
            foreach (RibbonPage page in new[] { mPageHome, mPageView, mPageModel })
            {
                if (page != null)
                    mApplication.ControlManager.Ribbon.Pages.Add(page);
            }
            mRibbonPagesLoaded = true;
        }

        #endregion

        #region Application events

        /// <summary>
        /// Puts the start filter in force, and shows the welcome screen at the start, unless the
        /// user turned it off or a file is being opened from the command line.
        /// </summary>
        private void ApplicationEvents_OnApplicationEventReady(ApplicationEventContext context)
        {
            // Until the user chooses a filter, a click on a part selects the part.
            mApplication.CommandManager.Commands[Globals.CommandSelectFilter].Execute(StartSelectionMode);
            string file;
            Novastar.Components.Application.Objects.Application application = mApplication as Novastar.Components.Application.Objects.Application;
            if (application == null || application.ViewSettings == null || !application.ViewSettings.ShowWelcomeScreen
                || mApplication.CommandLineManager.GetFileToOpen(out file))
            {
                return;
            }
            Command welcome;
            if (mApplication.CommandManager.Commands.TryGetValue(Novastar.Components.Application.Objects.Application.CommandWelcomeScreen, out welcome))
            {
                welcome.Execute();
            }
        }

        /// <summary>
        /// A file of the program's own format named on the command line is opened by the open
        /// command.
        /// </summary>
        private void ApplicationEvents_OnApplicationEventProcessCommandLine(ApplicationEventProcessCommandLineContext context)
        {
            Translator translator = mApplication.Translators.GetTranslatorForFilename(context.CommandLineArgs);
            if (translator == null || translator.UniqueIdentifier != Names.Translators.C4X.UniqueIdentifier)
            {
                return;
            }
            mApplication.CommandManager.Commands[Globals.CommandFileOpen].Execute(context.CommandLineArgs);
            context.Handled = true;
        }

        /// <summary>
        /// Delete removes the selected models of the illustration. With a heads-up display active
        /// (the browser), the display deletes what is selected in it, as for the annotations.
        /// </summary>
        private void ApplicationEvents_OnApplicationEventDelete(ApplicationEventDeleteContext context)
        {
            Command deleteComponent = mApplication.CommandManager.Commands[Globals.CommandDeleteComponent];
            if (deleteComponent != null && deleteComponent.Enabled && mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay == null)
            {
                deleteComponent.Execute(null);
            }
        }

        private void ApplicationEvents_OnApplicationEventDeletePermitted(ApplicationEventDeleteQueryContext context)
        {
            Command deleteComponent = mApplication.CommandManager.Commands[Globals.CommandDeleteComponent];
            if (deleteComponent != null && deleteComponent.Enabled)
            {
                context.IsPermitted = true;
            }
        }

        #endregion

        #region Menu and ribbon events

        /// <summary>
        /// The move tool menu closes when the application menu opens.
        /// </summary>
        private void applicationMenuEvents_OnApplicationMenuOpening(object sender, EventArgs e)
        {
            if (mMoveToolMenu != null && mMoveToolMenu.IsShowing())
            {
                mMoveToolMenu.Hide();
            }
        }

        private void applicationMenuEvents_OnApplicationMenuClosing(object sender, EventArgs e)
        {
        }

        private void ribbonEvents_OnRibbonTruncatedChanged(RibbonTruncatedChangedEventContext context)
        {
        }

        /// <summary>
        /// The options button of the move triad opens the move tool menu: the triad's commands,
        /// where to measure from with precision and unit, and the trail of the moved part.
        /// </summary>
        private void ContextMenuEvents_OnContextMenuEventShow(ContextMenuEventShowContext context)
        {
            if (!(context.Source is ContextMenuMoveToolSource))
            {
                return;
            }
            RibbonControls controls = new RibbonControls();
            controls.Add(mReorientTriadControl);
            controls.Add(mResetTriadControl);
            controls.Add(mToggleTriadControl);
            controls.Add(mSnapControl);
            controls.Add(mToggleMoveEditor);
            GetMeasureFromControls(controls);
            controls.Add(mMeasurePrecisionButton);
            controls.Add(mMeasureUnitButton);
            GetElbowTrailRibbonControls(controls, false);

            mMoveToolMenu = new MoveToolMenu(context);
            mMoveToolMenu.SetRibbonControls(controls);
            mMoveToolMenu.Show();
        }

        #endregion

        #region Context menu contents

        /// <summary>
        /// Visibility applies to the parts of an illustration.
        /// </summary>
        private bool ShowVisibilityMenuItem
        {
            get { return mApplication.ActiveDocument is IllustrationDocument; }
        }

        /// <summary>
        /// The trail items are offered for moved parts, which have trails.
        /// </summary>
        private bool ShowTrailVisibilityMenuItem
        {
            get { return IsObjectMoved(); }
        }

        private bool ShowSaveSelectionMenuItem
        {
            get { return mApplication.ActiveDocument != null && mApplication.ActiveDocument.SelectionSet.Count > 0; }
        }

        private bool ShowPropertiesFilterMenuItem
        {
            get { return mApplication.ActiveDocument is ModelDocument; }
        }

        /// <summary>
        /// Whether all the selected parts are shown, as the visibility check box shows it.
        /// </summary>
        private bool CheckVisibility(ContextMenuEventQueryContentsContext context)
        {
            bool any = false;
            foreach (PathedObject pathedObject in mApplication.ActiveDocument.SelectionSet)
            {
                ComponentInstance instance = pathedObject.Object as ComponentInstance;
                if (instance == null)
                {
                    continue;
                }
                any = true;
                object visible = instance.GetTraitValue(ComponentInstanceTraitName.Visibility, ComponentInstanceOccurrence.ConvertComponentScenePathToOccurrence(pathedObject));
                if (visible is bool && !(bool)visible)
                {
                    return false;
                }
            }
            return any;
        }

        /// <summary>
        /// Whether a selected part has been moved: moved parts leave a trail.
        /// </summary>
        private static bool IsObjectMoved()
        {
            return CollectRelatedTrailAnnotations(mApplication.ActiveDocument as ModelDocument).Count > 0;
        }

        /// <summary>
        /// Whether the trails of the selected parts are all shown.
        /// </summary>
        private static bool CheckTrailVisibility()
        {
            List<TrailAnnotation> trails = CollectRelatedTrailAnnotations(mApplication.ActiveDocument as ModelDocument);
            return trails.Count > 0 && trails.TrueForAll(trail => trail.Visibility);
        }

        /// <summary>
        /// The favourite style buttons are filled again for each menu.
        /// </summary>
        private void ResetFavoriteSytles()
        {
            foreach (RibbonControlButton button in mFavoriteStyleList)
            {
                button.Text = string.Empty;
                button.Tag = null;
            }
            mRenderingStylesSplitButton.Items.Clear();
        }

        /// <summary>
        /// Invert selection, isolate and save selection, under the selection button.
        /// </summary>
        private void AddSelectionControls(RibbonControls container)
        {
            mSelectionSplitButton.Items.Clear();
            mSelectionSplitButton.Items.Add(mInvertSelectionBtn);
            mSelectionSplitButton.Items.Add(mIsolateBtn);
            container.Add(mSelectionSplitButton);
        }

        /// <summary>
        /// The saved selections that hold the selection, to activate one.
        /// </summary>
        private void AddSavedSelctionsCategory(RibbonControls container)
        {
            if (mApplication.ActiveDocument == null || mApplication.ActiveDocument.SelectionSet == null || mApplication.ActiveDocument.SelectionSet.Count == 0)
            {
                return;
            }
            List<PathedObject> selection = new List<PathedObject>();
            foreach (PathedObject pathedObject in mApplication.ActiveDocument.SelectionSet)
            {
                selection.Add(pathedObject);
            }
            List<SavedSelection> savedSelections = mApplication.ActiveDocument.SavedSelectionSet.Query(selection);
            if (savedSelections == null || savedSelections.Count == 0)
            {
                return;
            }
            foreach (RibbonControl control in Utility.SavedSelectionCategoryBuilder.Instance.BuildContextMenu(savedSelections))
            {
                container.Add(control);
            }
        }

        /// <summary>
        /// The rendering styles of the document, as many as there are favourite buttons, under the
        /// rendering style button, then the ground shadow and floor reflection of the view.
        /// </summary>
        private void AddRenderingStyleControls(ContextMenuEventQueryContentsContext context, bool canAdd3DRenderingRibbonControls)
        {
            ModelDocument document = mApplication.ActiveDocument as ModelDocument;
            if (!canAdd3DRenderingRibbonControls || document == null)
            {
                return;
            }
            if (document.RenderingStyleHandles != null)
            {
                int i = 0;
                foreach (RenderingStyleHandle styleHandle in document.RenderingStyleHandles)
                {
                    if (i == mFavoriteStyleList.Count || styleHandle.Style == null)
                    {
                        break;
                    }
                    RibbonControlButton button = mFavoriteStyleList[i++];
                    button.Text = styleHandle.Style.Name;
                    button.Image = styleHandle.Style.SmallImage;
                    button.Tag = styleHandle;
                    mRenderingStylesSplitButton.Items.Add(button);
                }
            }
            context.RibbonControls.Add(mRenderingStylesSplitButton);

            ModelSheet3D sheet = document.ActiveModelSheet as ModelSheet3D;
            if (sheet != null)
            {
                mShowGroundShadow.IsChecked = sheet.ShowGroundShadow;
                mShowFloorReflection.IsChecked = sheet.ShowFloorReflection;
                context.RibbonControls.Add(mShowGroundShadow);
                context.RibbonControls.Add(mShowFloorReflection);
            }
        }

        #endregion
    }
}
