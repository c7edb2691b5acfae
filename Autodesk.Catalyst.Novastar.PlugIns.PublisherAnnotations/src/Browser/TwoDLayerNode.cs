/*
 * Shows one 2D line-style layer as a row in the browser tree, with a check box that hides or shows
 * the layer and a colour swatch button that opens the layer-style context menu. The node wraps a
 * TwoDStyleInstance: its check state is the inverse of the style's Visible flag, and it reports
 * its state to a parent TwoDViewLayerGroupNode, which becomes indeterminate when its layers
 * disagree. Draw lays out the expander, header, buttons and text left to right and re-syncs the
 * swatch from the style's LineColor on every pass. The swatch icon is a copy of a shared bitmap
 * with its key-colour pixels recoloured.
 */
using System.Linq;
namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Browser
{
    public class TwoDLayerNode : Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects.ModelNode
    {
        private const string TOOLTIPID_FORLAYERNODE = "Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects.TwoDLayerNode.Button";
        /// <summary>
        /// Swatch button; its icon is rebuilt from mLayerColor by GetColorIcon whenever the colour
        /// changes.
        /// </summary>
        private readonly Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects.TreeNodeButton mColorButton;
        private readonly Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects.TwoDStyleInstance mStyleInstance;
        private readonly Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects.TwoDViewInstance mViewInstance;
        private readonly Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects.TreeNodeButton mStyleButton;
        private readonly Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects.TreeNodeButton mWeightButton;
        /// <summary>
        /// Starts as Color.Empty, so the first LayerColor assignment always differs from it (unless
        /// LineColor is itself Empty) and rebuilds the icon.
        /// </summary>
        private System.Drawing.Color mLayerColor = System.Drawing.Color.Empty;
        public TwoDLayerNode(Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects.BrowserHUD browserHUD, Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects.TwoDStyleInstance styleInstance, Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects.TwoDViewInstance viewInstance)
            : base(browserHUD)
        {
            mStyleInstance = styleInstance;
            Text = mStyleInstance.Name;
            // The header keeps its height but is narrowed to half its default width.
            System.Drawing.Size dimensions = TreeNodeHeader.Extents.Size;
            TreeNodeHeader.SetSize(new System.Drawing.Size(dimensions.Width / 2, dimensions.Height));

            mColorButton = new Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects.TreeNodeButton(browserHUD, this);
            // At this point mLayerColor is still Empty, so this first icon is drawn with a
            // transparent black fill; the LayerColor assignment below replaces it with the real
            // colour.
            mColorButton.Icon = GetColorIcon();
            mColorButton.OverrideTooltip = TOOLTIPID_FORLAYERNODE;
            // The setter ignores the assigned value and copies StyleInstance.LineColor, so this
            // line syncs mLayerColor from the style.
            LayerColor = styleInstance.LineColor;
            mColorButton.OnButtonClick += ColorButtonClick;
            mViewInstance = viewInstance;
        }
        public Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects.TwoDStyleInstance StyleInstance
        {
            get {   return mStyleInstance; }
        }
        protected System.Drawing.Color LayerColor
        {
            get { return mLayerColor; }
            set 
            {
                // The icon is rebuilt only when the style's colour differs from the cached one,
                // which keeps the per-frame call in Draw cheap.
                if (mLayerColor == StyleInstance.LineColor)
                {
                    return;
                }
                mLayerColor = StyleInstance.LineColor;
                // Guards against calls made before the button exists.
                if (mColorButton != null)
                {
                    mColorButton.Icon = GetColorIcon();
                }
            }
        }
        public override Autodesk.Catalyst.Components.OverlayControls.Controls.CheckBox.CheckState CheckState
        {
            // Checked means hidden: Checked sets Visible to false and Unchecked sets it to true;
            // Inderminate also sets Visible to true.
            set
            {
                // Setting the current value again does nothing; on the first assignment
                // mCheckState has no value, so the set always goes through.
                if (mCheckState.HasValue && mCheckState.Value == value)
                {
                    return;
                }
                // The suspend is pushed before any state changes and popped after the parent is
                // recalculated, so the visibility write and the parent update happen as one batch;
                // PopSuspend must stay paired with PushSuspend.
                Browser.BrowserBehavior.PushSuspend();

                mCheckState = value;

                if (mCheckState.Value == Autodesk.Catalyst.Components.OverlayControls.Controls.CheckBox.CheckState.Checked)
                {
                    StyleInstance.Visible = false;
                }
                else
                {
                    StyleInstance.Visible = true;
                }
                RecursiveCalculateParentCheckState(mCheckState.Value);
                Browser.BrowserBehavior.PopSuspend();
            }
        }
        protected override void OnCheckStateChange()
        {
            // No state or an indeterminate state says nothing about visibility, so the style is
            // left untouched.
            if (!mCheckState.HasValue || mCheckState.Value == Autodesk.Catalyst.Components.OverlayControls.Controls.CheckBox.CheckState.Inderminate)
                return;

            // Writes Visible only when it disagrees with the check state, so a consistent node
            // causes no property change.
            if (mCheckState == Autodesk.Catalyst.Components.OverlayControls.Controls.CheckBox.CheckState.Unchecked && mCheckState.HasValue && !mStyleInstance.Visible)
            {
                mStyleInstance.Visible = true;
                return;
            }
            if (mCheckState == Autodesk.Catalyst.Components.OverlayControls.Controls.CheckBox.CheckState.Checked && mCheckState.HasValue && mStyleInstance.Visible)
            {
                mStyleInstance.Visible = false;
                return;
            }
        }
        protected override Autodesk.Catalyst.Components.OverlayControls.Controls.CheckBox.CheckState InitializeCheckState()
        {
            // Seeds the check box from the style: a hidden style starts Checked, a visible one
            // Unchecked.
            if (!StyleInstance.Visible)
                return Autodesk.Catalyst.Components.OverlayControls.Controls.CheckBox.CheckState.Checked;
            return Autodesk.Catalyst.Components.OverlayControls.Controls.CheckBox.CheckState.Unchecked;
        }
        /// <summary>
        /// Overridden to do nothing, so a check-state change on this node never propagates
        /// downward.
        /// </summary>
        protected override void PropigateCheckStateToChildren()
        {
        }
        protected override void UpdateParentCheckState()
        {
            // With no parent, no children list or no state of its own, there is nothing to
            // recalculate.
            if (Parent == null || !mCheckState.HasValue || Parent.Children == null)
            {
                return;
            }
            TwoDViewLayerGroupNode view = Parent as TwoDViewLayerGroupNode;
            if(view != null)
            {
                Autodesk.Catalyst.Components.OverlayControls.Controls.CheckBox.CheckState? tempState = mCheckState;
                // If any sibling's state differs from this node's, the group becomes Inderminate;
                // otherwise it takes the shared value. Example: siblings Checked, Checked,
                // Unchecked give Inderminate, while all Checked give Checked.
                if(view.Children.Any(treeNode => (tempState != treeNode.CheckState || !tempState.HasValue)))
                {
                    view.CheckState = Autodesk.Catalyst.Components.OverlayControls.Controls.CheckBox.CheckState.Inderminate;
                }
                else
                {
                    view.CheckState = tempState.Value;
                }
                return;
            }
            // Parents of any other type fall back to the base class rule.
            base.UpdateParentCheckState();
        }
        /// <summary>
        /// Always drawn, editable, not deletable, not copyable and not selectable.
        /// </summary>
        public override bool Show
        {
            get { return true; }
        }
        public override bool EnableEdit
        {
            get { return true; }
        }
        public override bool Deletable
        {
            get { return false; }
        }
        public override bool SupportClipboard
        {
            get
            {
                return false;
            }
        }
        public override bool IsSelectable
        {
            get { return false; }
        }
        /// <summary>
        /// Builds the object path from the style instance up to the sheet's root component
        /// instance: style, its view, the definition's annotations, the definition, then the
        /// instance. Returns null when the HUD document is not an IllustrationDocument, the active
        /// sheet is not a ModelSheet3D, or the model has no component instance; ColorButtonClick
        /// stops on null.
        /// </summary>
        public override System.Collections.Generic.List<object> GeneratePath()
        {
            Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationDocument doc = HeadsUpDisplay.Document as Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationDocument;
            if (doc == null)
            {
                return null;
            }
            Autodesk.Catalyst.Components.Model.Objects.ModelSheet3D sheet = doc.ActiveModelSheet as Autodesk.Catalyst.Components.Model.Objects.ModelSheet3D;
            if (sheet == null || sheet.Model.ComponentInstance == null)
            {
                return null;
            }
            Autodesk.Catalyst.Components.Model.Objects.ComponentInstance instance = sheet.Model.ComponentInstance;
            Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition cd = instance.Child;
            object referencedInstances = cd.ReferencedComponentInstances;

            return new System.Collections.Generic.List<object>
                {
                    StyleInstance,
                    StyleInstance.View,
                    cd.Annotations,
                    cd,
                    instance
                };
        }
        public override void Draw(Autodesk.Catalyst.Components.Framework.Objects.HeadsUpDisplayDrawContext context)
        {
            if (Show)
            {
                Autodesk.Catalyst.Components.Model.Objects.ModelHeadsUpDisplayDrawContext modelContext = context as Autodesk.Catalyst.Components.Model.Objects.ModelHeadsUpDisplayDrawContext;
                if (modelContext != null)
                {
                    Autodesk.Catalyst.Components.Display.Attributes.OpacityAttribute attribute = null;
                    // When this node or one of its parts is the HUD's active item, it is drawn
                    // fully opaque; the attribute is popped at the end only if it was pushed here.
                    if (Actived())
                    {
                        attribute = Autodesk.Catalyst.Components.Display.Attributes.OpacityAttribute.AbsoluteOpaque;
                        modelContext.PushAttribute(attribute);
                    }

                    // xy is the drawing cursor; each element is placed at it and then xy moves
                    // right by that element's width.
                    System.Drawing.Point xy = Extents.Location;

                    if (Expander != null && TreeNodeHeader != null)
                    {
                        // The expander is drawn only when the node has children; otherwise the
                        // header starts at the node's left edge.
                        if (Children != null && Children.Count > 0)
                        {
                            modelContext.PushHitTestItem(Expander);
                            Expander.SetLocation(new System.Drawing.Point(xy.X + EXPANDER_MARGINS.Left, xy.Y + EXPANDER_MARGINS.Top));
                            modelContext.DrawOpaqueIfActive(Expander);
                            modelContext.PopHitTestItem();
                            System.Drawing.Rectangle expanderBackgroundRect = Expander.Extents;
                            xy.Offset(expanderBackgroundRect.Width + EXPANDER_MARGINS.Left + EXPANDER_MARGINS.Right, 0);
                        }
                    }

                    TreeNodeHeader.SetLocation(xy);
                    // Copies the node's check state into the header before drawing so the check
                    // box shows the current value.
                    if (TreeNodeHeader.CheckState != CheckState)
                    {
                        TreeNodeHeader.CheckState = CheckState;
                    }
                    modelContext.PushHitTestItem(TreeNodeHeader);
                    TreeNodeHeader.Draw(modelContext);
                    modelContext.PopHitTestItem();
                    System.Drawing.Rectangle tnhrect = TreeNodeHeader.Extents;

                    xy.Offset(tnhrect.Width, 0);

                    if (mColorButton != null)
                    {
                        // Re-syncs the swatch with the style's colour on every draw, so colour
                        // changes made elsewhere appear on the next frame.
                        LayerColor = StyleInstance.LineColor;
                        modelContext.PushHitTestItem(mColorButton);
                        mColorButton.SetLocation(xy);
                        mColorButton.Draw(modelContext);
                        modelContext.PopHitTestItem();
                        System.Drawing.Rectangle buttonRect = mColorButton.Extents;
                        xy.Offset ( buttonRect.Width, 0);
                    }
                    // mWeightButton and mStyleButton are only drawn when non-null; with neither
                    // present the text follows the colour button directly.
                    if (mWeightButton != null)
                    {
                        modelContext.PushHitTestItem(mWeightButton);
                        mWeightButton.SetLocation(xy);
                        mWeightButton.Draw(modelContext);
                        modelContext.PopHitTestItem();
                        System.Drawing.Rectangle buttonRect = mWeightButton.Extents;
                        xy.Offset(buttonRect.Width, 0);
                    }
                    if (mStyleButton != null)
                    {
                        modelContext.PushHitTestItem(mStyleButton);
                        mStyleButton.SetLocation(xy);
                        mStyleButton.Draw(modelContext);
                        modelContext.PopHitTestItem();
                        System.Drawing.Rectangle buttonRect = mStyleButton.Extents;
                        xy.Offset(buttonRect.Width, 0);
                    }

                    TreeNodeText.SetLocation(xy);

                    // Text width is the node's MaxWidth minus the expander allowance and the
                    // header width, and is applied only when positive. Example: MaxWidth 300,
                    // allowance 20, header 80 gives 200.
                    int width = (MaxWidth - Autodesk.Catalyst.Components.OverlayControls.Controls.TreeNode.SPACE_FOR_EXPANDER) - TreeNodeHeader.Extents.Width;
                    if (width > 0)
                    {
                        TreeNodeText.MaxWidth = width;
                    }
                    TreeNodeText.NodeTextStyle = NodeTextStyle;
                    modelContext.PushHitTestItem(TreeNodeText);
                    TreeNodeText.Draw(modelContext);
                    modelContext.PopHitTestItem();

                    // The node's width runs from its left edge to the right edge of the text, the
                    // last element drawn.
                    SetWidth(TreeNodeText.Extents.Right - this.Extents.Left);

                    if (attribute != null)
                    {
                        modelContext.PopAttribute();
                    }
                }
            }
        }
        /// <summary>
        /// Works on a clone so the shared global icon is never modified. Every pixel exactly equal
        /// to oldColor becomes the layer colour at alpha 128; other pixels are kept. Example: a
        /// layer colour of (255, 0, 0) turns key pixels into ARGB (128, 255, 0, 0).
        /// </summary>
        private System.Drawing.Bitmap GetColorIcon()
        {
            System.Drawing.Bitmap iconBitmap = (System.Drawing.Bitmap)Plugin.Globals.Icon2DLayer2.Clone();
            System.Drawing.Color oldColor = System.Drawing.Color.FromArgb(255, 255, 0, 255);
            System.Drawing.Color newColor = System.Drawing.Color.FromArgb(128, mLayerColor.R, mLayerColor.G, mLayerColor.B);

            // GetPixel/SetPixel is called once per pixel, so the cost grows with the icon's width
            // times its height.
            for (int w = 0; w < iconBitmap.Width; w++)
            {
                for (int h = 0; h < iconBitmap.Height; h++)
                {
                    System.Drawing.Color current = iconBitmap.GetPixel(w, h);
                    if (current == oldColor)
                        iconBitmap.SetPixel(w, h, newColor);
                }
            }
            return iconBitmap;
        }
        /// <summary>
        /// True when the active HUD item is this node, its header, its text or the colour button.
        /// </summary>
        private bool Actived()
        {
            if (HeadsUpDisplay.ActiveItem == this)
            {
                return true;
            }
            if (HeadsUpDisplay.ActiveItem == TreeNodeHeader)
            {
                return true;
            }
            if (HeadsUpDisplay.ActiveItem == TreeNodeText)
            {
                return true;
            }
            if (HeadsUpDisplay.ActiveItem == mColorButton)
            {
                return true;
            }
            if (HeadsUpDisplay.ActiveItem == mColorButton)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Opens the context menu for this layer's style. A query is fired with a
        /// ContextMenuLayerStyleSource built from GeneratePath and the view instance, then the menu
        /// is shown at this node's extents. If LineColor differs from its value before the menu
        /// once FireShow returns, the swatch icon is rebuilt at once.
        /// </summary>
        private void ColorButtonClick(Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects.TreeNodeButton sender, Autodesk.Catalyst.Components.Core.Utility.PathedObject target)
        {
            System.Drawing.Color oldColor = mStyleInstance.LineColor ;

            Autodesk.Catalyst.Components.Framework.Events.ContextMenuEvents menuEvents = Browser.Application.EventManager.ContextMenuEvents;
            Autodesk.Catalyst.Components.Framework.Contexts.ContextMenuHeadsUpDisplayTrigger trigger = new Autodesk.Catalyst.Components.Framework.Contexts.ContextMenuHeadsUpDisplayTrigger(Browser, this);
            Autodesk.Catalyst.Components.Framework.Contexts.ContextMenuEventQuerySourceContext querySourceContext = new Autodesk.Catalyst.Components.Framework.Contexts.ContextMenuEventQuerySourceContext(trigger, HeadsUpDisplay.Window);
            System.Collections.Generic.List<object> path = GeneratePath();
            // Without a path there is no source for the menu, so nothing is shown.
            if (path == null)
            {
                return;
            }
            Autodesk.Catalyst.Components.Core.Utility.PathedObject bPath = new Autodesk.Catalyst.Components.Core.Utility.PathedObject(path.ToArray());
            querySourceContext.Source = new Autodesk.Catalyst.Components.Framework.Contexts.ContextMenuLayerStyleSource(bPath, mViewInstance);
            menuEvents.FireQuerySource(querySourceContext);
            Autodesk.Catalyst.Components.Framework.Contexts.ContextMenuEventShowContext showContext = new Autodesk.Catalyst.Components.Framework.Contexts.ContextMenuEventShowContext(Extents, querySourceContext.Source, trigger, Browser.Window);
            menuEvents.FireShow(showContext);

            if (oldColor != mStyleInstance.LineColor)
            {
                mColorButton.Icon = GetColorIcon();
            }          
        }
        private void StyleButtonClick(Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects.TreeNodeButton sender, Autodesk.Catalyst.Components.Core.Utility.PathedObject target)
        {
            
        }
        private void WeightButtonClick(Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects.TreeNodeButton sender, Autodesk.Catalyst.Components.Core.Utility.PathedObject target)
        {

        }

    }
}
