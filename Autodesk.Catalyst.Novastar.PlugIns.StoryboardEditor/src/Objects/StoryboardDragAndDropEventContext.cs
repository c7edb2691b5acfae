/*
 * Adds a storyboard drop position to the framework's drag-and-drop event context; the application
 * and drag arguments go straight to the base constructor.
 */
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Objects
{
    public class StoryboardDragAndDropEventContext : DragAndDropEventContext
    {
        private StoryboardDropPosition mDropPosition;

        public StoryboardDragAndDropEventContext(Application application, DragAndDropArgs args) : base(application, args)
        {
        }

        /// <summary>
        /// The constructor never sets this, so it reads as the type's default value until a caller
        /// assigns it.
        /// </summary>
        public StoryboardDropPosition DropPosition
        {
            get { return mDropPosition; }
            set { mDropPosition = value; }
        }
    }
}
