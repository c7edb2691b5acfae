/*
 * Makes the storyboard entry under the mouse cursor the active storyboard entry of the
 * illustration sheet. StoryboardSequenceEntryControl.Activate selects an entry and then runs this
 * command by its identifier, and the thumbnail image calls Activate on a double click. OnExecute
 * does not find the entry from that selection. Instead, GetClickedStoryboardSequenceEntry
 * hit-tests the current cursor position against the active storyboard editor display and maps the
 * hit part back to its sequence entry. Once that lookup is done, the storyboard selection set is
 * emptied whether or not an entry was found.
 */
using System.Drawing;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardAction;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardDetail;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard.StoryboardThumbnail;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands
{
   /// <summary>
   /// A command to activate the clicked storyboard.
   /// </summary>
   public class ActivateStoryboardCommand : CommandForStoryboardEditor
   {
      /// <summary>
      /// Constructs a new command with the specified application context.
      /// </summary>
      /// <param name="application">A reference to the active application.</param>
      public ActivateStoryboardCommand(Autodesk.Catalyst.Components.Framework.Objects.Application application)
         : base(application)
      {
      }

      /// <summary>
      /// The identifier of this command.
      /// </summary>
      public override string UniqueIdentifier
      {
         // Activate looks the command up with this same Globals constant, so the two must stay
         // identical for double clicks to reach this command.
         get { return Globals.ActivateStoryboardCommand; }
      }

      /// <summary>
      /// Called when the storyboard is to be activated.
      /// </summary>
      protected override void OnExecute()
      {
         StoryboardSelectionSet selectionSet = (StoryboardSelectionSet)Application.ActiveDocument.SelectionSets["Catalyst-SelectionSet-Storyboard"];

         Autodesk.Catalyst.Components.Framework.Objects.StoryboardSequenceEntry clickedSequenceEntry = GetClickedStoryboardSequenceEntry();

         // If nothing under the cursor maps to a storyboard entry, the active entry stays as it
         // was and nothing is redrawn, but the selection is still cleared below.
         if (clickedSequenceEntry != null)
         {
            // The clicked entry becomes the sheet's active storyboard entry, and the document is
            // redrawn right after so the display reflects the change.
            IllustrationSheet.ActiveStoryboardSequenceEntry = clickedSequenceEntry;
            Application.ActiveDocument.Draw();
         }

         // The selection is cleared on both paths, so the entry that Activate selected just before
         // running this command does not stay selected.
         selectionSet.Clear();
      }

      /// <summary>
      /// Gets the storyboard the user double clicked.
      /// </summary>
      private Autodesk.Catalyst.Components.Framework.Objects.StoryboardSequenceEntry GetClickedStoryboardSequenceEntry()
      {
         // Stays null if the active display is not a storyboard editor, if nothing is hit, or if
         // the hit item is not one of the part types checked below.
         Autodesk.Catalyst.Components.Framework.Objects.StoryboardSequenceEntry sequenceEntry = null;
         if (IllustrationDocument.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay != null &&
             IllustrationDocument.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay is Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor)
         {
            Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor sbEditor = IllustrationDocument.DefaultWindow.HeadsUpDisplays.
                ActiveHeadsUpDisplay as Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor;
            // The position is read from the cursor when the command runs, not taken from a click
            // event, so the pointer must still be over the clicked part.
            Point screenPoint = Cursor.Position;
            // Screen coordinates are converted to the client area of the document window's MDI
            // child before the display is asked about them.
            Point clientPoint = IllustrationDocument.DefaultWindow.MDIChild.PointToClientWindow(screenPoint);

            Point pt = Point.Empty;
            // The return value of Occupies is ignored; only the point it writes out is passed to
            // GetHitItem.
            sbEditor.Occupies(clientPoint, out pt);
            Autodesk.Catalyst.Components.Framework.Objects.HeadsUpDisplayItem clickedItem = sbEditor.GetHitItem(pt);

            if (clickedItem == null)
            {
               return null;
            }

            // Each thumbnail, detail and action part exposes its owning
            // StoryboardSequenceEntryControl, and the chain below tests the hit item's type in
            // turn and takes that control's entry. The as cast gives null when the entry is not a
            // StoryboardSequenceEntry.
            if (clickedItem is StoryboardThumbnailImage)
            {
               StoryboardThumbnailImage image = clickedItem as StoryboardThumbnailImage;
               sequenceEntry = image.StoryboardSequenceEntryControl.SequenceEntry as Autodesk.Catalyst.Components.Framework.Objects.StoryboardSequenceEntry;
            }
            else if (clickedItem is StoryboardThumbnailLeft)
            {
               StoryboardThumbnailLeft left = clickedItem as StoryboardThumbnailLeft;
               sequenceEntry = left.StoryboardSequenceEntryControl.SequenceEntry as Autodesk.Catalyst.Components.Framework.Objects.StoryboardSequenceEntry;
            }
            else if (clickedItem is StoryboardThumbnailRight)
            {
               StoryboardThumbnailRight right = clickedItem as StoryboardThumbnailRight;
               sequenceEntry = right.StoryboardSequenceEntryControl.SequenceEntry as Autodesk.Catalyst.Components.Framework.Objects.StoryboardSequenceEntry;
            }
            else if (clickedItem is StoryboardDetailImage)
            {
               StoryboardDetailImage image = clickedItem as StoryboardDetailImage;
               sequenceEntry = image.StoryboardSequenceEntryControl.SequenceEntry as Autodesk.Catalyst.Components.Framework.Objects.StoryboardSequenceEntry;
            }
            else if (clickedItem is StoryboardDetailLeft)
            {
               StoryboardDetailLeft left = clickedItem as StoryboardDetailLeft;
               sequenceEntry = left.StoryboardSequenceEntryControl.SequenceEntry as Autodesk.Catalyst.Components.Framework.Objects.StoryboardSequenceEntry;
            }
            else if (clickedItem is StoryboardDetailRight)
            {
               StoryboardDetailRight right = clickedItem as StoryboardDetailRight;
               sequenceEntry = right.StoryboardSequenceEntryControl.SequenceEntry as Autodesk.Catalyst.Components.Framework.Objects.StoryboardSequenceEntry;
            }
            else if (clickedItem is StoryboardActionImage)
            {
               StoryboardActionImage image = clickedItem as StoryboardActionImage;
               sequenceEntry = image.StoryboardSequenceEntryControl.SequenceEntry as Autodesk.Catalyst.Components.Framework.Objects.StoryboardSequenceEntry;
            }
            else if (clickedItem is StoryboardActionSide)
            {
               StoryboardActionSide side = clickedItem as StoryboardActionSide;
               sequenceEntry = side.StoryboardSequenceEntryControl.SequenceEntry as Autodesk.Catalyst.Components.Framework.Objects.StoryboardSequenceEntry;
            }
         }

         return sequenceEntry;
      }
   }
}
