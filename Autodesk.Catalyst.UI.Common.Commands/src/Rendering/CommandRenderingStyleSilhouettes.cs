/*
 * Toggles silhouette display on the active 3D model sheet and keeps the command button's pressed
 * state in step with the sheet. It replaces the inherited execution, so no rendering style
 * adorners are swapped and no transaction is started here.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.UI.Common.PlugIn;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.UI.Common.Commands.Rendering
{
    public class CommandRenderingStyleSilhouettes : CommandRenderingStyle
    {
        public CommandRenderingStyleSilhouettes(Application application)
            : base(application) 
        { 
        }

        public override string UniqueIdentifier
        {
            get
            {
                return Globals.CommandRenderingStyleSilhouettes;
            }
        }

        protected override Adorner GetAdorner()
        {
            return null;
        }

        /// <summary>
        /// Unlike the base, this leaves existing rendering style adorners untouched.
        /// </summary>
        protected override void OnExecute()
        {
            ModelSheet3D modelSheet = ModelDocument.ActiveSheet as ModelSheet3D;
            modelSheet.ToggleSilhouette();
            // Redraws so the toggled silhouettes appear at once.
            ModelDocument.Draw();
        }

        public override bool Enabled
        {
            get
            {
                if (ModelDocument == null)
                {
                    return false;
                }

                // NOTE - only works on 3d model sheets right now 
                ModelSheet3D modelSheet = ModelDocument.ActiveSheet as ModelSheet3D;
                if (modelSheet == null)
                {
                    return false;
                }
                // Disabled whenever model edges are hidden, even if the base checks pass.
                return base.Enabled && modelSheet.ShowModelEdges;
            }
        }
        
        public override void OnUpdateUI()
        {
            base.OnUpdateUI();

            if (ModelDocument != null && ModelDocument.ActiveSheet != null && ModelDocument.ActiveSheet is ModelSheet3D)
            {
                // Mirrors the sheet's silhouette flag; the base calls OnUpdateUI on snapshot
                // activation, so the button also refreshes then.
                Pressed = (ModelDocument.ActiveSheet as ModelSheet3D).ShowSilhouette;
            }
        }
    }
}
