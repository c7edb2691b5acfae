/*
 * Ribbon check-box command that turns UseLineStyles on or off for every TwoDViewInstance in the
 * illustration document's selection. OnExecute reads the check box's value from the execute
 * context, applies it to each selected view, asks each view's graphics factory to update and
 * redraws the document. OnUpdateUI works the other way, setting every ribbon check box bound to
 * this command to the selection's value when all selected views agree. Enabled requires an
 * illustration document with at least one selected view.
 */
using System.Linq;
namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Commands
{
    public class CommandForToggleLineStyles : Autodesk.Catalyst.UI.Common.Commands.Base.CommandForModel
    {
        public CommandForToggleLineStyles(Autodesk.Catalyst.Components.Framework.Objects.Application application) : base(application) { }
        public override string UniqueIdentifier
        {
            get
            {
                return ID;
            }
        }
        public static string ID
        {
            get
            {
                // Reflection runs inside this class's own static getter, so DeclaringType is
                // CommandForToggleLineStyles and the ID is its full type name; UniqueIdentifier
                // returns the same string.
                return System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
            }
        }

        public static string StaticDescription
        {
            get
            {
                return "Toggle use of line styles";
            }
        }

        public static string StaticText
        {
            get
            {
                return "Use LineStyles";
            }
        }

        public static System.Drawing.Icon TestImage
        {
            get
            {
                return Plugin.Globals.IconToggleStyle;
            }
        }

        protected Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationDocument IllustrationDocument
        {
            get
            {
                return base.ModelDocument as Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationDocument;
            }
        }

        protected Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationSheet IllustrationSheet
        {
            get
            {
                // Null when the active sheet is not an IllustrationSheet.
                return base.ModelDocument.ActiveSheet as Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationSheet;
            }
        }

        public override bool Enabled
        {
            get
            {
                // Enabled only with an illustration document and at least one selected
                // TwoDViewInstance; other selected objects do not count.
                if (IllustrationDocument != null)
                {
                    System.Collections.Generic.List<Objects.TwoDViewInstance> selectedAnnotations;
                    SelectedAnnotations(out selectedAnnotations);
                    if (selectedAnnotations.Count > 0)
                        return true;

                }
                return false;
            }
        }
        protected override void OnExecute()
        {
            System.Collections.Generic.List<Objects.TwoDViewInstance> selectedAnnotations;
            SelectedAnnotations(out selectedAnnotations);
            if (selectedAnnotations.Count == 0)
            {                
                return;
            }
            // A null value means the trigger was not a ribbon check box, and the command then does
            // nothing.
            System.Nullable<bool> skipStyles = GetExecuteValue();
            if (!skipStyles.HasValue)
                return;
            selectedAnnotations.ForEach(view =>
            {
                UpdateView(view, skipStyles);

            });
            // The document is redrawn once, after all views have been updated.
            IllustrationDocument.Draw();
        }
        private static void UpdateView(Objects.TwoDViewInstance view,System.Nullable<bool> skip)
        {
            if (!skip.HasValue)
                return;
            // The check box's state is written directly as the new UseLineStyles value.
            view.UseLineStyles = skip.Value;

            Autodesk.Catalyst.Components.Interfaces.Display.IDisplayNode display = view;
            // Wraps the view, as an IDisplayNode, in a typed path and sends an update request with
            // UpdateFlags.NoCategory to that node's own graphics factory.
            Autodesk.Catalyst.Components.Core.Utility.TypedPathedObject<Autodesk.Catalyst.Components.Interfaces.Display.IDisplayNode, Autodesk.Catalyst.Components.Interfaces.Display.IDisplayNode> requested = new Autodesk.Catalyst.Components.Core.Utility.TypedPathedObject<Autodesk.Catalyst.Components.Interfaces.Display.IDisplayNode, Autodesk.Catalyst.Components.Interfaces.Display.IDisplayNode>(display);
            Autodesk.Catalyst.Components.Interfaces.Display.DisplayNodeGraphicsFactoryUpdateRequest request = new Autodesk.Catalyst.Components.Interfaces.Display.DisplayNodeGraphicsFactoryUpdateRequest(requested, Autodesk.Catalyst.Components.Interfaces.Display.UpdateFlags.NoCategory);
            requested.Object.GraphicsFactory.Update(request);
        }
        public override void OnUpdateUI()
        {
            base.OnUpdateUI();
            
            // No syncing while the command is suspended or when nothing is selected.
            if (this.Suspended)
            {
                return;
            }
            if (IllustrationDocument == null || IllustrationDocument.SelectionSet == null || IllustrationDocument.SelectionSet.Count == 0)
                return;
            System.Collections.Generic.List<Objects.TwoDViewInstance> selectedAnnotations;
            SelectedAnnotations(out selectedAnnotations);
            // flag stays true while every selected view has the same UseLineStyles value as the
            // first one; lineColor holds that first value. Example: true, true, false gives flag
            // false, and the check boxes are left as they were.
            bool flag = true;
            System.Nullable<bool> lineColor = null;
            foreach (Objects.TwoDViewInstance instance in selectedAnnotations)
            {
                if (!flag)
                    break;
                if (!lineColor.HasValue)
                {
                    lineColor = instance.UseLineStyles;
                    continue;
                }
                flag = (lineColor.Value == instance.UseLineStyles);
            }
            {
                System.Collections.Generic.List<Autodesk.Catalyst.Components.Controls.Objects.RibbonControlCheckBox> controls = GetUnderlyingControls<Autodesk.Catalyst.Components.Controls.Objects.RibbonControlCheckBox>();
                // Mixed values or no selected views leave the controls unchanged; the check boxes
                // are never shown as indeterminate.
                if (flag && lineColor.HasValue)
                {
                    foreach (Autodesk.Catalyst.Components.Controls.Objects.RibbonControlCheckBox control in controls)
                    {
                        control.CheckState = lineColor.Value;
                    }
                }
            }
            return;
        }
        protected void SelectedAnnotations(out System.Collections.Generic.List<Objects.TwoDViewInstance> viewInstance)
        {
            // Keeps only selection entries whose object is a TwoDViewInstance, in selection order.
            viewInstance = IllustrationDocument.SelectionSet.Where(pathObject => pathObject.Object is Objects.TwoDViewInstance).Select(pathObject => pathObject.Object as Objects.TwoDViewInstance).ToList();
        }
        private System.Nullable<bool> GetExecuteValue()
        {
            System.Nullable<bool> rtnval = null;
            Autodesk.Catalyst.Components.Controls.Objects.RibbonControlCheckBox box = ExecuteContext as Autodesk.Catalyst.Components.Controls.Objects.RibbonControlCheckBox;
            if (box != null)
            {
                rtnval = box.CheckState;     
            }
            return rtnval;
        }
        /// <summary>
        /// Collects, from every control context, the ribbon controls whose UniqueIdentifier matches
        /// this command's and that are of type T.
        /// </summary>
        protected System.Collections.Generic.List<T> GetUnderlyingControls<T>() where T : Autodesk.Catalyst.Components.Controls.Objects.RibbonControl
        {
            System.Collections.Generic.List<T> controls = new System.Collections.Generic.List<T>();
            foreach (Autodesk.Catalyst.Components.Controls.Objects.ControlContext context in base.Application.ControlManager.ControlContexts)
            {
                controls.AddRange(context.ControlDefinitions.RibbonControls.Where(control => control.UniqueIdentifier == UniqueIdentifier).OfType<T>());
            }
            return controls;
        }

        /// <summary>
        /// Neither exclusive nor interrupting.
        /// </summary>
        public override bool IsExclusive()
        {
            return false;
        }
        public override bool IsInterrupting()
        {
            return false;
        }
    }
}
