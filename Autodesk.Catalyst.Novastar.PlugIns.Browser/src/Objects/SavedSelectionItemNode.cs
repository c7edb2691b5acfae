/*
 * Proxy node for one stored item of a saved selection; it resolves the real browser node from the
 * item's path once, at construction. When the node is found, its icon and text are copied;
 * otherwise the node shows the unbound icon and the lost-binding name. Deleting it runs the
 * remove-saved-selection-item command against the parent's saved selection and then detaches the
 * node from its parent.
 */
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Novastar.PlugIns.Browser.Properties;
using Autodesk.Catalyst.Novastar.UI.Commands.Commands;
using System.Drawing;

namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects
{
    public class SavedSelectionItemNode : ProxyNode
    {
        #region Constructors

        public SavedSelectionItemNode(BrowserHUD browserHUD, PathedStorageObject pathedObject)
            : base(browserHUD)
        {
            PathedStroageObject = pathedObject;

            // Resolved only here; a null RealNode makes the inherited proxy members fall back to
            // this node's own state.
            this.RealNode = Extention.FindNodeByGivenPath(browserHUD.BrowserTree, pathedObject);

            if (RealNode != null)
            {
                this.Icon = RealNode.Icon;
                this.Text = RealNode.Text;
                return;
            }

            this.Icon = Autodesk.Catalyst.Novastar.PlugIns.Browser.PlugIn.Statics.IconUnBinding;
            this.Text = Resource.LostBindingDisplayName;
        }

        #endregion

        #region Public Properties

        public PathedStorageObject PathedStroageObject { private set; get; }

        public override bool Deletable
        {
            get { return true; }
        }

        #endregion

        #region Delete

        protected override void OnDelete()
        {
            this.Browser.BrowserBehavior.PushSuspend();

            // The command is looked up by its global name; if it is absent, the stored item is
            // left as is and only the tree node is removed.
            var removeCommmand = HeadsUpDisplay.Application.CommandManager.Commands[Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.CommandRemoveSavedSelectionItem];

            if (removeCommmand != null)
            {
                // The parent's SavedSelection tells the command which saved selection holds the
                // item being removed.
                var savedSelectionParentNode = Parent as SavedSelectionNode;

                removeCommmand.Execute(new RemoveSavedSelectionItemCommandContext()
                {
                    SavedSelection = savedSelectionParentNode.SavedSelection,
                    Item = this.PathedStroageObject,
                });
            }

            // The suspend ends before the node leaves its parent, so the removal from the tree
            // happens outside it.
            this.Browser.BrowserBehavior.PopSuspend();

            if (Parent != null)
            {
                Parent.RemoveChild(this);
            }
        }

        #endregion

    }
}
