/*
 * Base class for the controls that show one storyboard sequence entry in the storyboard editor
 * display, with each subclass supplying the size. It reports whether the sheet's active snapshot
 * lies below its entry. It opens a context menu for either the whole storyboard selection or this
 * entry's storyboard. It activates its entry by selecting it and then running the activate
 * storyboard command. Parts such as the thumbnail image call ShowContextMenu and Activate from
 * their mouse handlers.
 */
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls.Storyboard
{
   public abstract class StoryboardSequenceEntryControl : SequenceEntryControl
   {
      /// <summary>
      /// Gets the size of the control.
      /// </summary>
      protected abstract Size Size { get; }

      /// <summary>
      /// Constructs a control to display a storyboard sequence entry.
      /// </summary>
      /// <param name="headsUpDisplay">The heads up display context.</param>
      /// <param name="storyboardSequenceEntry">The storyboard sequence entry being displayed.</param>
      public StoryboardSequenceEntryControl(Autodesk.Catalyst.Components.Framework.Objects.HeadsUpDisplay headsUpDisplay, Autodesk.Catalyst.Components.Framework.Objects.StoryboardSequenceEntry storyboardSequenceEntry)
         : base(headsUpDisplay, storyboardSequenceEntry)
      {
         // Size is abstract and is read here during base construction, so a subclass's override
         // runs before that subclass's constructor body and must not depend on anything the body
         // sets.
         SetSize(Size);
      }

      public override bool Selected
      {
         get
         {
            return base.Selected;
         }
         set
         {
            base.Selected = value;
         }
      }

      /// <summary>
      /// Gets the storyboard of the sequence entry being displayed.
      /// </summary>
      public Autodesk.Catalyst.Components.Framework.Objects.Storyboard Storyboard
      {
         get { return (SequenceEntry as Autodesk.Catalyst.Components.Framework.Objects.StoryboardSequenceEntry).Storyboard; }
      }

      /// <summary>
      /// Gets whether the sequence entry being displayed contains the currently active snapshot.
      /// </summary>
      public bool ContainActiveSnapshot
      {
         get
         {
            IllustrationSheet sheet = HeadsUpDisplay.Document.ActiveSheet as IllustrationSheet;
            // If no illustration sheet is active, there is no snapshot to look for.
            if (sheet == null)
            {
               return false;
            }

            SequenceEntry nextEntry = sheet.ActiveSnapshotSequenceEntry;
            // Walks up from the active snapshot entry, comparing each parent with this control's
            // entry and stopping once the parent is the sheet's storyboard entry, which is never
            // compared itself. Example: snapshot S under A under the sheet's entry R gives true
            // only for the control showing A.
            while (nextEntry.Parent != sheet.StoryboardSequenceEntry)
            {
               if (nextEntry.Parent == SequenceEntry)
               {
                  return true;
               }

               nextEntry = nextEntry.Parent;
            }

            return false;
         }
      }

      /// <summary>
      /// Displays the context sensitive menu.
      /// </summary>
      internal void ShowContextMenu()
      {
         ContextMenuEvents menuEvents = HeadsUpDisplay.Application.EventManager.ContextMenuEvents;

         ContextMenuSource source = null;


         ContextMenuHeadsUpDisplayTrigger trigger = new ContextMenuHeadsUpDisplayTrigger(HeadsUpDisplay, this);

         Autodesk.Catalyst.Components.Framework.Objects.StoryboardSelectionSet selectionSet = (Autodesk.Catalyst.Components.Framework.Objects.StoryboardSelectionSet)HeadsUpDisplay.Document.SelectionSets["Catalyst-SelectionSet-Storyboard"];

         // With more than one item selected the menu source covers the whole selection; otherwise
         // it is built for this entry's storyboard alone.
         if (selectionSet != null && selectionSet.Count > 1)
         {
            source = new ContextMenuMultiSelectionSource(selectionSet);
         }
         else
         {
            source = new ContextMenuStoryboardSource((this.SequenceEntry as Autodesk.Catalyst.Components.Framework.Objects.StoryboardSequenceEntry).Storyboard);
         }

         Point pt = Extents.Location;
         MouseEventArgs eMouse = new MouseEventArgs(MouseButtons.None, 0, pt.X, pt.Y, 0);
         MouseEventContext meEvent = new MouseEventContext(HeadsUpDisplay.Application, this, eMouse);

         // The menu is anchored to this control's Extents within the display's window.
         ContextMenuEventShowContext contextMSG = new ContextMenuEventShowContext(Extents, source, trigger, HeadsUpDisplay.Window);

         menuEvents.FireShow(contextMSG);
      }

      internal void Activate()
      {
         // Selecting comes first so the entry is selected when the command runs;
         // ActivateStoryboardCommand then clears the storyboard selection.
         Select();

         Command cmd = HeadsUpDisplay.Application.CommandManager.Commands[Globals.ActivateStoryboardCommand];
         if (cmd != null)
            cmd.Execute();
      }

   }
}
