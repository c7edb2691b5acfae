/*
 * Applies a rendering style, chosen from a context menu button, to the selected component
 * instances, or to the model's own instance when none is selected. It also reads back the style
 * those instances share. OnExecute takes the style handle from the clicked button's Tag and passes
 * it to ApplyRenderingStyle. That method wraps all trait changes in one transaction, then records
 * the style as the latest used in the document's rendering settings. GetStyleFromSelectionSet is
 * the read side, used by derived commands to show the current style in their UI.
 */
namespace Autodesk.Catalyst.UI.Common.Commands.Rendering
{
    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.Model.Settings;
    using Autodesk.Catalyst.Components.Interfaces;

    public class CommandRenderingStyleForContextMenuItems : CommandRenderingStyle
    {
        #region Public - Methods

        public CommandRenderingStyleForContextMenuItems(Application app)
            : base(app)
        {
        }

        /// <summary>
        /// Supplies no adorner for this command.
        /// </summary>
        protected override Components.Framework.Objects.Adorner GetAdorner()
        {
            return null;
        }
        #endregion

        #region Public - Properties

        public override string UniqueIdentifier
        {
            get { return Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandRenderingStyleForContextMenuItems; }
        }

        #endregion

        #region Protected - Methods

        /// <summary>
        /// Acts only when invoked from a ribbon button whose Tag is a RenderingStyleHandle; the
        /// button text becomes UserName before the style is applied, and any other context does
        /// nothing.
        /// </summary>
        protected override void OnExecute()
        {
            if (ExecuteContext is RibbonControlButton)
            {   // this command is called as invocation of 'Related Commands' function
                RibbonControlButton active = ExecuteContext as RibbonControlButton;

                RenderingStyleHandle newStyle = active.Tag as RenderingStyleHandle;
                if (null != newStyle)
                {
                    UserName = active.Text;

                    ApplyRenderingStyle(newStyle);
                }
            }
        }

        #endregion
        
        #region Internal - Methods
        /// <summary>
        /// Sets the AppearanceStyle trait on each ComponentInstance in the selection, and falls
        /// back to the instance reached from this command's own pathed object when the selection
        /// holds none. The transaction is begun lazily on the first change, so doneIt both prevents
        /// a second BeginTransaction and decides whether EndTransaction is needed; with nothing to
        /// change, no transaction is opened.
        /// </summary>
        internal void ApplyRenderingStyle(RenderingStyleHandle activeStyle)
        {
            Document doc = this.Application.ActiveDocument;
            SelectionSet originalSelection = doc.SelectionSet;
            bool doneIt = false;
            bool includeGeometria = false;

            // First let's set the individual selected instances
            foreach (PathedObject entry in originalSelection)
            {
                ComponentInstance ci = entry.Object as ComponentInstance;
                if (null != ci)
                {
                    if (!doneIt)
                    {
                        BeginTransaction(this);
                        doneIt = true;
                    }
                    ci.SetTraitValue(ComponentInstanceTraitName.AppearanceStyle, entry, activeStyle);

                    includeGeometria = true;
                }
            }

            // Now let's check if the model itself was selected
            if (!includeGeometria)
            {
                PathedObject po = this.GetPathedObject();
                // The path is popped before its object is read, so the instance styled is the one
                // at the shortened path.
                po.Pop();
                ComponentInstance ci = po.Object as ComponentInstance;
                if (null != ci)
                {
                    if (!doneIt)
                    {
                        BeginTransaction(this);
                        doneIt = true;
                    }
                    ci.SetTraitValue(ComponentInstanceTraitName.AppearanceStyle, po, activeStyle);
                }
            }

            if (doneIt)
            {
                EndTransaction();
            }
            // The latest-style setting is updated even when no instance was changed, but only for
            // a non-null style.
            if(null != activeStyle)
            {
                UpdateRecentUsedStyle(activeStyle);
            }
        }
        #endregion

        private void UpdateRecentUsedStyle(RenderingStyleHandle activeStyle)
        {
            RenderingStyleSettings setting = GetRenderingSettings();
            if (null != setting)
            {
                setting.LatestSetStyle = activeStyle;
            }
        }

        /// <summary>
        /// Returns null when there is no application or active document, otherwise whatever
        /// RenderingStyleSettings.GetFor gives for the active document.
        /// </summary>
        public RenderingStyleSettings GetRenderingSettings()
        {
            RenderingStyleSettings setting = null;
            if (null == this.Application || null == this.Application.ActiveDocument)
            {
                return setting;
            }

            return RenderingStyleSettings.GetFor(this.Application.ActiveDocument);
        }

        /// <summary>
        /// Returns the style shared by all selected component instances, or null when any selected
        /// instance has no style handle or when two handles differ by style name; entries that are
        /// not instances are ignored. For example, two instances styled with names A and A yield
        /// that style, while A and B yield null. With no instance selected, it falls back to the
        /// model instance of the active 3D sheet, read without a path.
        /// </summary>
        protected RenderingStyle GetStyleFromSelectionSet()
        {
            if (null == ModelDocument || null == ModelDocument.SelectionSet)
                return null;

            ComponentInstance instance = null;
            RenderingStyle style = null;
            RenderingStyleHandle hand = null;
            for (int i = 0; i < ModelDocument.SelectionSet.Count; i++)
            {
                var obj = ModelDocument.SelectionSet[i].Object as ComponentInstance;
                if (null != obj)
                {
                    PathedObject path = ModelDocument.SelectionSet[i];
                    hand = obj.GetTraitValue(ComponentInstanceTraitName.AppearanceStyle, path) as RenderingStyleHandle;
                    if (null != hand)
                    {
                        if (null == style)
                        {
                            style = hand.Style;
                            instance = obj;
                        }
                        else
                        {
                            if (null == hand.Style || null == style || hand.Style.Name != style.Name)
                                return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            if (null == instance)
            {
                ModelSheet3D sheet = ModelDocument.ActiveSheet as ModelSheet3D;
                instance = null == sheet ? null : sheet.Model.ComponentInstance;
                if (null != instance)
                {
                    hand = instance.GetTraitValue(ComponentInstanceTraitName.AppearanceStyle) as RenderingStyleHandle;
                }
            }

            if (null != instance && null != hand)
            {
                // When instances were selected, hand is the last handle read, and its style has
                // the same name as the first one's.
                return hand.Style;
            }

            return null;
        }
        
    }
}
