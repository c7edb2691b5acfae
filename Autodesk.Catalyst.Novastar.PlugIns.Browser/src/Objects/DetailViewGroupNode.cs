using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.OverlayControls.Controls;


namespace Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects
{
    /// <summary>
    /// Visibility of the doc's visual groups are dependent on the current active layer being detail view or not.  It depends
    /// on the implementation of the browser so that it is shared with the traits managing display of the doc's geometry
    /// in the standard and detail view layers.  The app has to discuss a better pattern that provides the necessary attributes
    /// in some tunnel.
    /// </summary>
    internal class DetailViewGroupNode : MockNode
    {
        public DetailViewGroupNode(BrowserHUD browserHUD)
            : base(browserHUD)
        {
        }

        public override bool Show
        {
            get
            {
                // The group is hidden whenever the active trait layer is a DetailViewSnapshot,
                // whatever the base value.
                return (!IsInDetailView && base.Show);
            }
        }

        public override CheckBox.CheckState CheckState
        {
            get
            {
                return base.CheckState;
            }
            set
            {
                // Writes are ignored while in detail view. The getter still returns the base
                // value.
                if (!IsInDetailView)
                {
                    base.CheckState = value;
                }
            }
        }

        private bool IsInDetailView
        {
            get
            {
                // Any null along the document, sheet or trait system chain counts as not being in
                // detail view.
                return (
                    ModelDocument != null
                    && ModelDocument.ActiveSheet != null
                    && ModelDocument.ActiveSheet.TraitSystem != null
                    && ModelDocument.ActiveSheet.TraitSystem.ActiveTraitLayer is DetailViewSnapshot
                    );
            }
        }
    }
}
