/*
 * Switches the lighting of the active 3D model sheet from a ribbon button. The button's Tag holds
 * a LightingMode whose type picks the mode, and its Text becomes the command's user name. The new
 * mode is built on the sheet's storage provider and assigned between the OnBeginLightingChanged
 * and OnEndLightingChanged hooks. Those hooks do nothing here and let subclasses wrap the change.
 * The default window is then asked to redraw later. If the model document, button, mode or 3D
 * sheet is missing, execution does nothing.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    public class CommandViewLights : CommandForModel
    {
        public CommandViewLights(Application application)
            : base(application) { }
        public override string UniqueIdentifier { get { return Names.Commands.CommandViewLights; } }
        protected override void OnExecute()
        {
            ModelDocument md = Application.ActiveDocument as ModelDocument;
            if ( md != null )
            {
                RibbonControlButton button = ExecuteContext as RibbonControlButton;
                if ( button != null )
                {
                    UserName = button.Text;
                    var lm = button.Tag as LightingMode;
                    if ( lm != null )
                    {
                        ModelSheet3D sheet = md.ActiveModelSheet as ModelSheet3D;
                        if ( sheet != null )
                        {
                            // Starts from the current mode, so a Tag of any other LightingMode
                            // type assigns the sheet's existing mode back unchanged.
                            LightingMode lightMode = sheet.LightingMode;
                            if ( lm is HeadlightLightingMode )
                            {
                                lightMode = new HeadlightLightingMode(sheet._StorageProvider);
                            }
                            else if ( lm is CloudLightingMode )
                            {
                                lightMode = new CloudLightingMode(sheet._StorageProvider);
                            }

                            OnBeginLightingChanged();
                            sheet.LightingMode = lightMode;
                            // If the default window is null or not a ModelWindow, the redraw
                            // request is skipped but the end hook still runs.
                            var window = Application.ApplicationInstance.ActiveDocument.DefaultWindow as ModelWindow;
                            if ( window != null )
                            {
                                window.DrawLater();
                            }

                            OnEndLightingChanged();
                        }
                    }
                }
            }
        }
        public override bool IsExclusive()
        { // Ignore if deactivated due to suspension so as to allow execution while suspended
            return false;
        }
        public override bool IsInterrupting()
        {
            return false;
        }
        protected virtual void OnBeginLightingChanged()
        { }
        protected virtual void OnEndLightingChanged()
        { }
    }
}
