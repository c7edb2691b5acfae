/*
 * Builds and refreshes the ribbon controls for trail-elbow styling and marks snapshots for
 * re-rendering when a rendering style is edited. CreateTrailElbowCommandButtons builds one
 * drop-down menu (color, line weight, dash gallery, halo gap, halo toggle, a separator, a
 * solid-line button) and a fixed pool of spare buttons. Each time the contextual ribbon is
 * requested, GetElbowTrailRibbonControls refills the pool buttons from the recently used dashes
 * and appends them after that separator. The dash gallery and the recent-dash buttons both take
 * their labels from the DefaultDashes lookup. The rendering handler walks every sheet's storyboard
 * tree and marks each snapshot dirty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Autodesk.Catalyst.Components.Annotations;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Body;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Materials;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Settings;
using Autodesk.Catalyst.Components.Model.Traits;
using Autodesk.Catalyst.Components.Modifiers;
using Autodesk.Catalyst.Components.Storage;
using Autodesk.Catalyst.Components.ProteinMaterialUtility;
using Autodesk.Catalyst.Novastar.Components.Application;
using Autodesk.Catalyst.Novastar.Components.Documents;
using Autodesk.Catalyst.Novastar.UI.Commands.Ribbons;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using System.Windows.Media.Animation;
using Control = Autodesk.Catalyst.Components.Controls.Objects.Control;
using Autodesk.Catalyst.Components.Framework.Events;
using TextBlock = System.Windows.Controls.TextBlock;
using RibbonControlSeperator = Autodesk.Catalyst.Components.Controls.Objects.RibbonControlSeperator;
using Section = System.Windows.Documents.Section;
using Utility = Autodesk.Catalyst.Novastar.UI.Commands.Ribbons.Utility;
using DashLineStyle = Autodesk.Catalyst.Components.Display.Common.LineAppearance.DashLineStyle;
using System.Windows.Forms;

namespace Autodesk.Catalyst.Novastar.UI.Commands.PlugIn
{
    public partial class PlugIn : Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn
    {
        #region Public Members

        /// <summary>
        /// Lookup from each dash line style to its display label, filled on first read and shared
        /// by the dash gallery and the recently used buttons. It holds the 45 styles added below,
        /// so any style missing from it cannot be shown in the recently used list.
        /// </summary>
        public static Dictionary<DashLineStyle, string> DefaultDashes
        {
            get
            {
                // prepare default dashes
                if (sDefaultDashes.Count == 0)
                {
                    // The existing field is read for Count before it is replaced, so it must
                    // already hold a dictionary; a null field would throw here instead of being
                    // filled. Once filled, Count is nonzero and later reads return the same
                    // instance.
                    sDefaultDashes = new Dictionary<DashLineStyle, string>();
                    sDefaultDashes.Add(DashLineStyle.ACAD_ISO02W100, Autodesk.Catalyst.Components.Annotations.Properties.Resources.ACAD_ISO02W100);
                    sDefaultDashes.Add(DashLineStyle.ACAD_ISO03W100, Autodesk.Catalyst.Components.Annotations.Properties.Resources.ACAD_ISO03W100);
                    sDefaultDashes.Add(DashLineStyle.ACAD_ISO04W100, Autodesk.Catalyst.Components.Annotations.Properties.Resources.ACAD_ISO04W100);
                    sDefaultDashes.Add(DashLineStyle.ACAD_ISO05W100, Autodesk.Catalyst.Components.Annotations.Properties.Resources.ACAD_ISO05W100);
                    sDefaultDashes.Add(DashLineStyle.ACAD_ISO06W100, Autodesk.Catalyst.Components.Annotations.Properties.Resources.ACAD_ISO06W100);
                    sDefaultDashes.Add(DashLineStyle.ACAD_ISO07W100, Autodesk.Catalyst.Components.Annotations.Properties.Resources.ACAD_ISO07W100);
                    sDefaultDashes.Add(DashLineStyle.ACAD_ISO08W100, Autodesk.Catalyst.Components.Annotations.Properties.Resources.ACAD_ISO08W100);
                    sDefaultDashes.Add(DashLineStyle.ACAD_ISO09W100, Autodesk.Catalyst.Components.Annotations.Properties.Resources.ACAD_ISO09W100);
                    sDefaultDashes.Add(DashLineStyle.ACAD_ISO10W100, Autodesk.Catalyst.Components.Annotations.Properties.Resources.ACAD_ISO10W100);
                    sDefaultDashes.Add(DashLineStyle.ACAD_ISO11W100, Autodesk.Catalyst.Components.Annotations.Properties.Resources.ACAD_ISO11W100);
                    sDefaultDashes.Add(DashLineStyle.ACAD_ISO12W100, Autodesk.Catalyst.Components.Annotations.Properties.Resources.ACAD_ISO12W100);
                    sDefaultDashes.Add(DashLineStyle.ACAD_ISO13W100, Autodesk.Catalyst.Components.Annotations.Properties.Resources.ACAD_ISO13W100);
                    sDefaultDashes.Add(DashLineStyle.ACAD_ISO14W100, Autodesk.Catalyst.Components.Annotations.Properties.Resources.ACAD_ISO14W100);
                    sDefaultDashes.Add(DashLineStyle.ACAD_ISO15W100, Autodesk.Catalyst.Components.Annotations.Properties.Resources.ACAD_ISO15W100);
                    sDefaultDashes.Add(DashLineStyle.BATTING, Autodesk.Catalyst.Components.Annotations.Properties.Resources.BATTING);
                    sDefaultDashes.Add(DashLineStyle.BORDER1, Autodesk.Catalyst.Components.Annotations.Properties.Resources.BORDER1);
                    sDefaultDashes.Add(DashLineStyle.BORDER2, Autodesk.Catalyst.Components.Annotations.Properties.Resources.BORDER2);
                    sDefaultDashes.Add(DashLineStyle.BORDERX2, Autodesk.Catalyst.Components.Annotations.Properties.Resources.BORDERX2);
                    sDefaultDashes.Add(DashLineStyle.CENTER, Autodesk.Catalyst.Components.Annotations.Properties.Resources.CENTER);
                    sDefaultDashes.Add(DashLineStyle.CENTER2, Autodesk.Catalyst.Components.Annotations.Properties.Resources.CENTER2);
                    sDefaultDashes.Add(DashLineStyle.CENTERX2, Autodesk.Catalyst.Components.Annotations.Properties.Resources.CENTERX2);
                    sDefaultDashes.Add(DashLineStyle.DASHDOT, Autodesk.Catalyst.Components.Annotations.Properties.Resources.DASHDOT);
                    sDefaultDashes.Add(DashLineStyle.DASHDOT2, Autodesk.Catalyst.Components.Annotations.Properties.Resources.DASHDOT2);
                    sDefaultDashes.Add(DashLineStyle.DASHDOTX2, Autodesk.Catalyst.Components.Annotations.Properties.Resources.DASHDOTX2);
                    sDefaultDashes.Add(DashLineStyle.DASHED, Autodesk.Catalyst.Components.Annotations.Properties.Resources.DASHED);
                    sDefaultDashes.Add(DashLineStyle.DASHED2, Autodesk.Catalyst.Components.Annotations.Properties.Resources.DASHED2);
                    sDefaultDashes.Add(DashLineStyle.DASHEDX2, Autodesk.Catalyst.Components.Annotations.Properties.Resources.DASHEDX2);
                    sDefaultDashes.Add(DashLineStyle.DIVIDE, Autodesk.Catalyst.Components.Annotations.Properties.Resources.DIVIDE);
                    sDefaultDashes.Add(DashLineStyle.DIVIDE2, Autodesk.Catalyst.Components.Annotations.Properties.Resources.DIVIDE2);
                    sDefaultDashes.Add(DashLineStyle.DIVIDEX2, Autodesk.Catalyst.Components.Annotations.Properties.Resources.DIVIDEX2);
                    sDefaultDashes.Add(DashLineStyle.DOT, Autodesk.Catalyst.Components.Annotations.Properties.Resources.DOT);
                    sDefaultDashes.Add(DashLineStyle.DOT2, Autodesk.Catalyst.Components.Annotations.Properties.Resources.DOT2);
                    sDefaultDashes.Add(DashLineStyle.DOTX2, Autodesk.Catalyst.Components.Annotations.Properties.Resources.DOTX2);
                    sDefaultDashes.Add(DashLineStyle.FENCELINE1, Autodesk.Catalyst.Components.Annotations.Properties.Resources.FENCELINE1);
                    sDefaultDashes.Add(DashLineStyle.FENCELINE2, Autodesk.Catalyst.Components.Annotations.Properties.Resources.FENCELINE2);
                    sDefaultDashes.Add(DashLineStyle.GAS_LINE, Autodesk.Catalyst.Components.Annotations.Properties.Resources.GAS_LINE);
                    sDefaultDashes.Add(DashLineStyle.HIDDEN, Autodesk.Catalyst.Components.Annotations.Properties.Resources.HIDDEN);
                    sDefaultDashes.Add(DashLineStyle.HIDDEN2, Autodesk.Catalyst.Components.Annotations.Properties.Resources.HIDDEN2);
                    sDefaultDashes.Add(DashLineStyle.HIDDENX2, Autodesk.Catalyst.Components.Annotations.Properties.Resources.HIDDENX2);
                    sDefaultDashes.Add(DashLineStyle.HOT_WATER_SUPPLY, Autodesk.Catalyst.Components.Annotations.Properties.Resources.HOT_WATER_SUPPLY);
                    sDefaultDashes.Add(DashLineStyle.PHANTOM, Autodesk.Catalyst.Components.Annotations.Properties.Resources.PHANTOM);
                    sDefaultDashes.Add(DashLineStyle.PHANTOM2, Autodesk.Catalyst.Components.Annotations.Properties.Resources.PHANTOM2);
                    sDefaultDashes.Add(DashLineStyle.PHANTOMX2, Autodesk.Catalyst.Components.Annotations.Properties.Resources.PHANTOMX2);
                    sDefaultDashes.Add(DashLineStyle.TRACKS, Autodesk.Catalyst.Components.Annotations.Properties.Resources.TRACKS);
                    sDefaultDashes.Add(DashLineStyle.ZIGZAG, Autodesk.Catalyst.Components.Annotations.Properties.Resources.ZIGZAG);
                }

                // Returns the shared instance, so a caller that adds or removes entries changes
                // what every later caller sees.
                return sDefaultDashes;
            }
        }

        #endregion

        #region Private Members

        #region Set trail elbow color/weight/dash
        /// <summary>
        /// Creates ControlButtons for the TrailElbow Split Button on the EditPanel
        /// </summary>
        private void CreateTrailElbowCommandButtons()
        {
            // Color and line-weight menus come from the shared ribbon utility. The weight menu is
            // bound to the trail-elbow weight command and gets its own label here.
            RibbonControlSplitButton ribbonControl_TrailElbowColorButton = Autodesk.Catalyst.Novastar.UI.Commands.Ribbons.Utility.CreateStandardColorsSplitButton(mControlContext.ControlDefinitions, mApplication);
            RibbonControlSplitButton ribbonControl_TrailElbowLineWeightButton = Autodesk.Catalyst.Novastar.UI.Commands.Ribbons.Utility.CreateLineWeightSplitButton(mControlContext.ControlDefinitions, mApplication, Globals.CommandTrailElbowWeight);
            ribbonControl_TrailElbowLineWeightButton.Text = Autodesk.Catalyst.Novastar.UI.Commands.Properties.Resources.LineWeightMenuItemName;

            // The dash gallery is a split button whose drop-down shows one text button per default
            // dash style. Because IsSynchronizedWithCurrentItem is false, picking an item does not
            // make it the button's current face.
            RibbonControlSplitButton ribbonControl_TrailElbowDashesButton = mControlContext.ControlDefinitions.CreateRibbonControlSplitButton(Globals.CommandTrailElbowDashes);
            ribbonControl_TrailElbowDashesButton.IsSynchronizedWithCurrentItem = false;
            ribbonControl_TrailElbowDashesButton.IsSplit = true;
            ribbonControl_TrailElbowDashesButton.ListStyle = RibbonSplitButtonListStyle.Gallery;
            ribbonControl_TrailElbowDashesButton.ListImageSize = RibbonImageSize.Standard;
            ribbonControl_TrailElbowDashesButton.Icon = Autodesk.Catalyst.Novastar.UI.Commands.Properties.Resources.IconDashes;
            ribbonControl_TrailElbowDashesButton.Text = Autodesk.Catalyst.Novastar.UI.Commands.Properties.Resources.RibbonControlTrailElbowDashes;

            // add default dashes
            if (DefaultDashes != null && 0 < DefaultDashes.Count)
            {
                // One gallery entry is made for each dictionary entry. The enum name becomes the
                // control id, so each style gets a distinct id, and the label comes from the
                // dictionary value.
                foreach (KeyValuePair<DashLineStyle, string> item in DefaultDashes)
                {
                    RibbonControlButton ribbonControl_TrailElbowDashButton = mControlContext.ControlDefinitions.CreateRibbonControlButton(item.Key.ToString());
                    // All gallery buttons share the same dash command. Only the Tag differs, and
                    // it carries the DashLineStyle value that identifies which dash was picked.
                    ribbonControl_TrailElbowDashButton.Tag = item.Key;
                    ribbonControl_TrailElbowDashButton.Text = item.Value;
                    ribbonControl_TrailElbowDashButton.ShowText = true;
                    ribbonControl_TrailElbowDashButton.Handler = mApplication.CommandManager.Commands[Globals.CommandTrailElbowDashes];
                    ribbonControl_TrailElbowDashesButton.Items.Add(ribbonControl_TrailElbowDashButton);
                }
            }

            // The halo-gap control reuses the line-weight split-button builder, bound to the
            // halo-gap command, with its own label and icon.
            RibbonControlSplitButton ribbonControl_HaloGapSliderButton = Autodesk.Catalyst.Novastar.UI.Commands.Ribbons.Utility.CreateLineWeightSplitButton(mControlContext.ControlDefinitions, Application, Globals.CommandHaloGapForTrailElbow);
            ribbonControl_HaloGapSliderButton.Text = Autodesk.Catalyst.Novastar.UI.Commands.Properties.Resources.CommandHaloGapForTrailElbow;
            ribbonControl_HaloGapSliderButton.Icon = Autodesk.Catalyst.Novastar.UI.Commands.Properties.Resources.Halo_Gap;

            // Kept in a field so GetElbowTrailRibbonControls can later sync its checked state and
            // image with the selected trail annotation. It starts unchecked.
            mHalo = mControlContext.ControlDefinitions.CreateRibbonControlCheckBox(Globals.CommandHaloForTrailElbow);
            mHalo.Text = Autodesk.Catalyst.Novastar.UI.Commands.Properties.Resources.CommandHaloForTrailElbow;
            mHalo.IsChecked = false;
            mHalo.Handler = mApplication.CommandManager.Commands[Globals.CommandHaloForTrailElbow];

            // A fresh GUID is used as the control id, so each call creates a menu with an id no
            // other control shares. IsSplit false means the whole button only opens the column
            // menu.
            mTrailElbowButtons = mControlContext.ControlDefinitions.CreateRibbonControlSplitButton(System.Guid.NewGuid().ToString());
            mTrailElbowButtons.IsSynchronizedWithCurrentItem = false;
            mTrailElbowButtons.IsSplit = false;
            mTrailElbowButtons.ListStyle = RibbonSplitButtonListStyle.ColumnMenu;
            mTrailElbowButtons.ListImageSize = RibbonImageSize.Standard;
            mTrailElbowButtons.Icon = Autodesk.Catalyst.Novastar.UI.Commands.Properties.Resources.IconTrailElbow;
            mTrailElbowButtons.Text = Autodesk.Catalyst.Novastar.UI.Commands.Properties.Resources.RibbonControlTrailElbow;
            mTrailElbowButtons.Items.Add(ribbonControl_TrailElbowColorButton);
            mTrailElbowButtons.Items.Add(ribbonControl_TrailElbowLineWeightButton);
            mTrailElbowButtons.Items.Add(ribbonControl_TrailElbowDashesButton);
            mTrailElbowButtons.Items.Add(ribbonControl_HaloGapSliderButton);
            mTrailElbowButtons.Items.Add(mHalo);
            // The separator marks where the fixed items end.
            // UpdateTrailElbowDashesRecentlyUsedList finds it by reference and keeps exactly one
            // item after it, which is the solid-line button added next, so these two must stay in
            // this order.
            mTrailElbowButtons.Items.Add(mSeperator);
            // This button applies the solid-line command. It is the last fixed item; everything
            // appended after it is treated as a removable recently used entry.
            RibbonControlButton ribbonControl_BySnapShotButton = mControlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandTrailElbowSolid);
            ribbonControl_BySnapShotButton.Text = Autodesk.Catalyst.Novastar.UI.Commands.Properties.Resources.RibbonControlSolid;
            ribbonControl_BySnapShotButton.ShowText = true;
            ribbonControl_BySnapShotButton.ShowImage = true;
            ribbonControl_BySnapShotButton.Icon = Autodesk.Catalyst.Novastar.UI.Commands.Properties.Resources._1_pt;
            ribbonControl_BySnapShotButton.Handler = mApplication.CommandManager.Commands[Globals.CommandTrailElbowSolid];
            mTrailElbowButtons.Items.Add(ribbonControl_BySnapShotButton);

            // dynamic recently used dashes buttons
            mRecentlyUsedDashes = new List<RibbonControlButton>(kRecentlyUsedDashes);
            // Creates a pool of exactly kRecentlyUsedDashes buttons with ids "Trail Elbow Dash 0",
            // "Trail Elbow Dash 1" and so on. They get no Tag or text here;
            // UpdateTrailElbowDashesRecentlyUsedList fills them in and reuses the same objects on
            // every refresh.
            for (int i = 0; i < kRecentlyUsedDashes; i++)
            {
                RibbonControlButton ribbonControl_TrailElbowDash = mControlContext.ControlDefinitions.CreateRibbonControlButton("Trail Elbow Dash " + i);
                ribbonControl_TrailElbowDash.Handler = mApplication.CommandManager.Commands[Globals.CommandTrailElbowDashes];
                mRecentlyUsedDashes.Add(ribbonControl_TrailElbowDash);
            }
        }
        
        /// <summary>
        /// Updates the RibbonControlButtons which have Dashes assigned to them with the latest
        /// recently used ones stored in the DashesSettings Singleton
        /// </summary>
        private static void UpdateTrailElbowDashesRecentlyUsedList()
        {
            // remove RecentlyUsed dashes list
            int count = mTrailElbowButtons.Items.IndexOf(mSeperator);
            // Trims the menu back to the separator plus one following item. With seven fixed items
            // the separator sits at index 5, so removal runs while Count exceeds 7, leaving only
            // the fixed items. If the separator is absent, IndexOf gives -1 and the menu is cut
            // down to a single item.
            while (mTrailElbowButtons.Items.Count > count + 2)
            {
                mTrailElbowButtons.Items.Remove(mTrailElbowButtons.Items.Last());
            }

            // add new recently used lines styles from Dashes settings singleton
            DashesSettings dashesSettings = DashesSettings.Instance;
            // With no settings object, a null list or an empty list, the menu keeps just its fixed
            // items.
            if (dashesSettings != null && dashesSettings.RecentlyUsedDashes != null && 0 < dashesSettings.RecentlyUsedDashes.Count)
            {
                // Recent dashes are mapped to pool buttons in list order: the first dash goes to
                // pool button 0, the second to button 1. The list must hold no more entries than
                // kRecentlyUsedDashes, or indexing past the pool throws.
                int ii = 0;
                foreach (DashLineStyle dash in dashesSettings.RecentlyUsedDashes)
                {
                    RibbonControlButton ribbonControl_TrailElbowDash = mRecentlyUsedDashes[ii++];
                    ribbonControl_TrailElbowDash.Tag = dash;
                    // The label is looked up by key, so every recently used dash must be one of
                    // the DefaultDashes styles; an unknown style throws KeyNotFoundException.
                    ribbonControl_TrailElbowDash.Text = DefaultDashes[dash];
                    ribbonControl_TrailElbowDash.Handler = mApplication.CommandManager.Commands[Globals.CommandTrailElbowDashes];
                    // Pool buttons were removed from the menu above before being added again here,
                    // so one button never appears twice.
                    mTrailElbowButtons.Items.Add(ribbonControl_TrailElbowDash);
                }
            }
        }

        /// <summary>
        /// Provides Ribbon Control for TheTrailElbow
        /// </summary>
        public static void GetElbowTrailRibbonControls(RibbonControls ribbonControls, bool isNeedAutoElbow)
        {
            // Does nothing for a null collection or when IsObjectMoved reports false.
            if (ribbonControls == null)
            {
                return;
            }

            if (!IsObjectMoved())
            {
                return;
            }

            // The visibility toggle reflects the current trail state each time the controls are
            // requested.
            mTrailVisibilityControl.IsChecked = CheckTrailVisibility();

            // When trails are hidden only the visibility toggle is offered, without a leading
            // separator, so the user can turn trails back on.
            if (!mTrailVisibilityControl.IsChecked)
            {
                ribbonControls.Add(mTrailVisibilityControl);
                return;
            }
            // A separator is added only if the collection is non-empty and does not already end
            // with one, which avoids two separators in a row or a leading one.
            if (ribbonControls.Count > 0 && !(ribbonControls[ribbonControls.Count - 1] is RibbonControlSeperator))
            {
                ribbonControls.Add(mSeperator);
            }
            ribbonControls.Add(mTrailVisibilityControl);

            if (isNeedAutoElbow)
            {
                // The auto-elbow toggle copies the trail manager's AutoElbow flag and shows a
                // checked or unchecked radio image to match.
                mTrailAutoElbowControl.IsChecked = Autodesk.Catalyst.Components.Annotations.Objects.TrailManager.Instance.AutoElbow;
                if (mTrailAutoElbowControl.IsChecked)
                {
                    mTrailAutoElbowControl.Image = Statics.RadioChecked;
                }
                else
                {
                    mTrailAutoElbowControl.Image = Statics.RadioUnChecked;
                }
                ribbonControls.Add(mTrailAutoElbowControl);
            }
            
            ribbonControls.Add(mAddTrailElbowControl);
            ribbonControls.Add(mRemoveTrailElbowControl);

            // The recent-dash entries are refreshed before the menu is handed out, so it shows the
            // current list from DashesSettings.
            UpdateTrailElbowDashesRecentlyUsedList();

            ribbonControls.Add(mTrailElbowButtons);
            // Only the first related trail annotation is consulted. If it exists and is visible,
            // the halo checkbox is aligned with its Halo flag. The image is swapped only when the
            // state changes, so an unchanged checkbox keeps its current image.
            TrailAnnotation TrailAnnotation = CollectRelatedTrailAnnotations(mApplication.ActiveDocument as ModelDocument).FirstOrDefault();
            if (TrailAnnotation != null && TrailAnnotation.Visibility)
            {
                if (mHalo.IsChecked != TrailAnnotation.Halo)
                {
                    mHalo.IsChecked = TrailAnnotation.Halo;
                    mHalo.Image = mHalo.IsChecked ? Statics.RadioChecked : Statics.RadioUnChecked;
                }
            }
            // The same separator instance is used inside the trail-elbow menu and in this
            // collection.
            ribbonControls.Add(mSeperator);
        }
        #endregion

        #region Set Measure From ControlButtons

        /// <summary>
        /// Appends the three measure-from controls in a fixed order. There is no null check, so a
        /// null collection throws.
        /// </summary>
        public static void GetMeasureFromControls(RibbonControls ribboncontrols)
        {
            ribboncontrols.Add(mMeasureFromHere);
            ribboncontrols.Add(mMeasureFromFace);
            ribboncontrols.Add(mMeasureFromHome);
        }
        #endregion

        #region Render
        /// <summary>
        /// Runs after a rendering style is edited. It refreshes the style gallery, marks the active
        /// document's rendering style settings dirty and, for a model document, flags every
        /// snapshot on every sheet for redraw.
        /// </summary>
        private void command_RenderingStyleEditingHandler(object sender, System.EventArgs e)
        {
            UpdateRenderingStyleGallery();

            // update rendering style settings for this model document
            RenderingStyleSettings settings = RenderingStyleSettings.GetFor(mApplication.ActiveDocument);
            settings.SetDirty();

            if (mApplication.ActiveDocument is ModelDocument)
            {
                ModelDocument activeDocument = mApplication.ActiveDocument as ModelDocument;
                foreach (Sheet sheet in activeDocument.Sheets)
                {
                    // Each sheet's top trait layer is popped before its storyboard is walked and
                    // pushed back afterwards, so the sheet's trait stack ends as it started. The
                    // push must follow the walk for that to hold.
                    TraitLayer traitLayer = sheet.TraitSystem.PopTraitLayer();
                    Sequence sequence = sheet.StoryboardSequenceEntry.Storyboard.Sequence;
                    UpdateSequence(sequence);
                    sheet.TraitSystem.PushTraitLayer(traitLayer);
                }
            }
        }

        /// <summary>
        /// Walks a sequence depth-first and sets Dirty on each snapshot entry, descending into each
        /// nested storyboard entry; any other entry is skipped. For example, a sequence holding one
        /// snapshot and one storyboard with two snapshots ends with three snapshots marked. A null
        /// sequence, including a nested one, is a no-op.
        /// </summary>
        private void UpdateSequence(Sequence sequence)
        {
            if (sequence == null)
            {
                return;
            }
            foreach (SequenceEntry entry in sequence)
            {
                if (entry is Autodesk.Catalyst.Components.Framework.Objects.SnapshotSequenceEntry)
                {
                    ((entry as Autodesk.Catalyst.Components.Framework.Objects.SnapshotSequenceEntry).Snapshot).Dirty = true;
                }
                else if (entry is StoryboardSequenceEntry)
                {
                    // Recursion follows storyboard nesting to any depth, so a storyboard that
                    // contains itself would not terminate.
                    UpdateSequence((entry as StoryboardSequenceEntry).Storyboard.Sequence);
                }
            }
        }
        #endregion

        #endregion
    }
}
