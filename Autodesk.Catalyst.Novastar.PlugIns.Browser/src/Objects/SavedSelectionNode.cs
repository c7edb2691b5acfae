using System.Linq;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects
{
    /// <summary>
    /// Browser node of a saved selection: a node bound to each of its items.
    /// </summary>
    public class SavedSelectionNode : MockNode
    {
        public SavedSelectionNode(BrowserHUD browserHUD, SavedSelection savedSelection)
            : base(browserHUD)
        {
            SavedSelection = savedSelection;
            Tag = savedSelection;
            Icon = PlugIn.Statics.IconSavedSelection;
            Text = savedSelection.DisplayName;
            LoadChildren();
        }

        public SavedSelection SavedSelection { get; protected set; }

        public override bool Deletable
        {
            get { return true; }
        }

        public override void LoadChildren()
        {
            foreach (PathedStorageObject item in SavedSelection)
            {
                AddChild(new SavedSelectionItemNode(Browser, item));
            }
        }

        /// <summary>
        /// Adds a node for an item added to the saved selection (none when it has one).
        /// </summary>
        public virtual void AddPathedStorageObject(PathedStorageObject pathedStorageObject)
        {
            if (pathedStorageObject == null || FindItemNode(pathedStorageObject) != null)
                return;

            AddChild(new SavedSelectionItemNode(Browser, pathedStorageObject));
            CheckState = GetCheckStateByChildren(this);
        }

        /// <summary>
        /// Takes out the node of an item removed from the saved selection.
        /// </summary>
        public void RemovePathedStorageObject(PathedStorageObject pathedStorageObject)
        {
            SavedSelectionItemNode node = FindItemNode(pathedStorageObject);
            if (node == null)
                return;

            if (node.Selected)
                node.Selected = false;
            RemoveChild(node);
        }

        /// <summary>
        /// Binds the node anew to the items of the redefined saved selection.
        /// </summary>
        public void Refine(SavedSelection savedSelection)
        {
            foreach (SavedSelectionItemNode node in Children.OfType<SavedSelectionItemNode>().ToList())
            {
                if (node.Selected)
                    node.Selected = false;
                RemoveChild(node);
            }
            SavedSelection = savedSelection;
            LoadChildren();
        }

        /// <summary>
        /// Deletes the saved selection through its command.
        /// </summary>
        protected override void OnDelete()
        {
            Command command = HeadsUpDisplay.Application.CommandManager.Commands[UI.Commands.PlugIn.Globals.CommandDeleteSavedSelection];
            if (command == null)
                return;

            Browser.BrowserBehavior.PushSuspend();
            command.Execute(SavedSelection);
            Browser.BrowserBehavior.PopSuspend();

            if (Parent != null)
            {
                Parent.RemoveChild(this);
            }
        }

        private SavedSelectionItemNode FindItemNode(PathedStorageObject pathedStorageObject)
        {
            return Children.OfType<SavedSelectionItemNode>().FirstOrDefault(node => node.PathedStroageObject == pathedStorageObject);
        }
    }
}
