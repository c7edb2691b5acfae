/*
 * Applies a chosen color to the selected objects of the active model document and keeps a
 * contextual ribbon tab in step with the selection. OnUpdateUI checks the selection for component
 * instances whose style can carry a color override and for meshes with a material; it shows the
 * tab and enables the derived command's EditControl when any qualify, and hides the tab otherwise.
 * OnExecute takes the color from the clicked menu item's Tag or from a color dialog. It writes the
 * color through SetColorValue for components or straight into a mesh material, between the
 * OnBeginEditColor and OnEndEditColor hooks.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Styles.Objects.RenderingStyles;
using Components = Autodesk.Catalyst.Components;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.UI.Common.Commands.Rendering
{
    public class CommandModelEditColor : CommandForModel
    {
        // Storage for custom colors
        private static int[] mCustomColors = null;

        public CommandModelEditColor(Application application) 
            : base(application)
        {
        }

        // Contextual ribbon tab that is shown while colorable objects are selected.
        public RibbonPage ContextualTab
        {
            get
            {
                return Application.ControlManager.Ribbon.Pages["Catalyst-Page-Model-Modify"];
            }
        }

        private void SetControlsValue(Color color)
        {
        }

        private void ClearControls()
        {
        }

        private void UpdateControlStatus(bool enabled)
        {
            if (this.EditControl != null)
            {
                this.EditControl.Enabled = enabled;
            }
        }

        /// <summary>
        /// Accepts a missing handle, a handle with no style, or a style that implements
        /// ISupportOverrideColor. Only a style that is present but lacks override support is
        /// rejected, and OnUpdateUI then skips that object.
        /// </summary>
        private bool Verify(RenderingStyleHandle style)
        {
            return style == null || style.Style == null || style.Style as ISupportOverrideColor != null;
        }

        /// <summary>
        /// Reads the color from the component's Style trait for this path. It returns Color.Empty
        /// when the object is not a ComponentInstance, when the trait is not a
        /// RenderingStyleHandle, or when its style has no override color support.
        /// </summary>
        private Color GetColorValue(PathedObject pathedObject)
        {
            Color result = Color.Empty;
 
            var comp = pathedObject.Object as ComponentInstance;
            if (comp == null)
            {
                return result;
            }

            // Current wall design retrieves overriden color (color from toolbar) and returns it
            // as picker color. 
            var style = comp.GetTraitValue(ComponentInstanceTraitName.Style, pathedObject) as Components.Framework.Objects.RenderingStyleHandle;
            if (style != null)
            {               
                var styleHandle = style.Style as ISupportOverrideColor;
                if (styleHandle != null)
                {
                    result = styleHandle.Color;
                }
            }
            return result;
        }

        /// <summary>
        /// Gives the component a new standard-override style that carries the color, and reports
        /// whether it did. It returns false when the object is not a ComponentInstance, when the
        /// style cannot take a color override, or when ColorOverride returns null.
        /// </summary>
        private bool SetColorValue(PathedObject pathedObject, Color color)
        {
            bool modified = false;
            var component = pathedObject.Object as Components.Model.Objects.ComponentInstance;
            if (component == null)
            {
                return modified;
            }

            // set the color of the updated styed override
            var style = Components.Model.Objects.ComponentInstance.GetStyleFromPathedObject(pathedObject);
            if (null == style)
            {
                // With no style on the path, a system-classified handle around the document's
                // default rendering style becomes the base, so an unstyled component can still
                // receive an override.
                style = new Components.Framework.Objects.RenderingStyleHandle(Components.Styles.Objects.RenderingStyles.RenderingStyleCreator.Instance.GetDefaultRenderingStyle(ModelDocument))
                {
                    Classification = Components.Framework.Objects.StyleClassification.System
                };
            }

            var styleHandle = style.Style as ISupportOverrideColor;
            if (styleHandle != null)
            {
                var RenderingStyle = styleHandle.ColorOverride(color);
                if (RenderingStyle != null)
                {
                    RenderingStyle.StyleClassification = StyleClassification.StandardOverride;

                    // see if the style color override mask is on
                    if (style.Style.IsOverride(OverrideMask.Color))
                    {
                        // This runs only when the base style already had its color mask set, so
                        // the new style keeps the same override flag.
                        RenderingStyle.SetOverride(OverrideMask.Color);
                    }

                    var component_container = style;
                    // Example: a second recolor of the same component finds the StandardOverride
                    // created by the first. If that handle has exactly one RefHandles entry, the
                    // new handle is created on and added to that entry instead of the override
                    // handle itself.
                    if (style.Classification == StyleClassification.StandardOverride && style.RefHandles.Count == 1)
                    {
                        component_container = style.RefHandles.First();
                    }
                    var handle = new Components.Framework.Objects.RenderingStyleHandle(component_container)
                    {
                        Classification = StyleClassification.StandardOverride,
                        Style = RenderingStyle 
                    };
                    // The handle is registered with its container first and then set as the
                    // component's Style trait for this path; GetColorValue reads that trait back.
                    component_container.RefHandles.AddStyle(handle);
                    component.SetTraitValue(ComponentInstanceTraitName.Style, pathedObject, handle);                
                    modified = true;
                }
            }
            return modified;
        }

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandModelEditColor; }
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        public override bool IsExclusive()
        {
            return false;
        }

        public override bool IsInterrupting()
        {
            return false;
        }

        /// <summary>
        /// Walks the selection once. The first qualifying object shows the tab, enables the edit
        /// control and records its color. A later qualifying object with a different color calls
        /// ClearControls and ends the walk. If nothing qualifies, the control is disabled and the
        /// tab hidden.
        /// </summary>
        public override void OnUpdateUI()
        {
            // get the context tab if there is any
            var contextTab = this.ContextualTab;

            base.OnUpdateUI();

            // With no active document, or while the command is suspended, nothing is changed, so
            // the tab keeps its last visibility.
            if (null != this.Application.ActiveDocument && !Suspended)
            {
                bool enabled = false;
                bool render_style = false;
                bool render_style_taken = false;
                Color colorOld = Color.Empty;
                Color colorNew = Color.Empty;
                foreach (var pObj in this.Application.ActiveDocument.SelectionSet)
                {
                    // Reset for each object so that a rejected object does not inherit the
                    // previous object's state.
                    enabled = false;
                    var comp = pObj.Object as ComponentInstance;
                    Mesh ibody = null;
                    if (comp != null)
                    {
                        // Can't assume the component has style handle.
                        var style = ComponentInstance.GetStyleFromPathedObject(pObj);
                        // Skips components whose style exists but cannot hold an override color.
                        if (!Verify(style))
                        {
                            continue;
                        }

                        render_style = enabled = true;
                        colorOld = GetColorValue(pObj);
                    }
                    else
                    {
                        // A non-component object counts only when it is a mesh with a material;
                        // its diffuse color stands in for the style color.
                        ibody = pObj.Object as Mesh;
                        if (ibody != null && ibody.Material != null)
                        {
                            render_style = enabled = true;
                            colorOld = ibody.Material.DiffuseColor;
                        }
                    }

                    if (enabled)
                    {
                        if (render_style_taken)
                        {
                            // Example: a red object followed by a blue one. The first sets
                            // colorNew to red; the second differs, so ClearControls runs and the
                            // loop ends, leaving the tab visible and the control enabled.
                            if (colorNew != colorOld)
                            {
                                ClearControls();
                                break;
                            }
                        }
                        else
                        {
                            colorNew = colorOld;
                            if (!render_style_taken)
                            {
                                // this is a contexual tab, it can only enabled/disabled and shown/hidden
                                if (null != contextTab)
                                {
                                    contextTab.Visible = true;
                                }
                                UpdateControlStatus(true);
                                SetControlsValue(colorOld);
                            }
                        }
                        render_style_taken = true;
                    }
                }

                // Stays false only when no selected object qualified, which includes an empty
                // selection.
                if (!render_style)
                {
                    UpdateControlStatus(false);
                    if (null != contextTab)
                    {
                        // when we find we are no longer mouning anything hide the tab
                        contextTab.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Executes the command when the user invokes the command.
        /// </summary>
        protected override void OnExecute()
        {
            base.OnExecute();

            bool modified = false;
            // The control here is the color picker inside the contex gallery.
            var rbControl = this.ExecuteContext as RibbonControlMenuItem;

            if (rbControl != null)
            {
                // A Tag holding a Color is a preset swatch; any other Tag leads to the color
                // dialog.
                Color? color = rbControl.Tag as Color?;
                if (!color.HasValue)
                {
                    // The Tag text is kept as the UserName for colors that have no name.
                    var tag = rbControl.Tag.ToString();
                    var cpDialog = new ColorDialog();
                    // Seeding and saving CustomColors through the static field carries the user's
                    // custom swatches from one dialog to the next, across every instance of this
                    // command.
                    cpDialog.CustomColors = mCustomColors;
                    if (cpDialog.ShowDialog() == DialogResult.OK)
                    {
                        color = cpDialog.Color;
                        mCustomColors = cpDialog.CustomColors;
                    }
                    else
                    {
                        // Cancelling the dialog ends the command before any object is touched and
                        // before the begin and end hooks run.
                        return;
                    }

                    if (color.HasValue)
                    {
                        // A named color such as Red supplies its own name; a color picked by value
                        // falls back to the Tag text.
                        UserName = color.Value.IsNamedColor ? color.Value.Name.ToString() : tag;
                    }
                }
                else
                {
                    UserName = rbControl.Text;
                }
                 
                OnBeginEditColor();
                // Components are recolored through style overrides, and meshes with a material
                // have their diffuse color set directly; other selected objects are ignored.
                foreach (var pObj in this.Application.ActiveDocument.SelectionSet)
                {
                    var comp = pObj.Object as ComponentInstance;
                    var renderMesh = pObj.Object as Mesh;
                    if (comp != null)
                    {
                        if (SetColorValue(pObj, color.Value))
                        {
                            modified = true;
                        }
                    }
                    else if (renderMesh != null && renderMesh.Material != null)
                    {
                        renderMesh.Material.DiffuseColor = color.Value;
                        modified = true;
                    }
                }
                OnEndEditColor();
            }

            // A redraw is requested only when at least one object changed.
            if (modified)
            {
                this.ModelDocument.DrawLater();
            }
        }

        /// <summary>
        /// Derived commands may be able to override this event to track the before the color is modified.
        /// </summary>
        protected virtual void OnBeginEditColor() { }

        /// <summary>
        /// Derived commands may be able to override this event to track the end of the color modification.
        /// </summary>
        protected virtual void OnEndEditColor() { }

        /// <summary>
        /// Derived commands should override the getter to specify which control
        /// in the contextual tab should be enabled.
        /// </summary>
        protected virtual RibbonControl EditControl
        {
            // Null by default, so UpdateControlStatus does nothing unless a derived command
            // returns a control.
            get { return null; }
        }

    }
}
