/*
 * Gives the active model sheet a plain look. It makes sure the scene's top node has an appearance
 * attribute, hides the grid and its axis on 3D sheets, replaces the view background with solid
 * white and redraws.
 */
#region Using directives

using System.Drawing;

using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;

#endregion

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    #region CommandRenderingTransparent Class

    internal class CommandRenderingTransparent : CommandForModel
    {
        #region Public Methods

        public CommandRenderingTransparent(Application application)
            : base(application)
        {
        }
        #endregion

        #region Command Members

        public override string UniqueIdentifier
        {
            get
            {
                return Names.Commands.CommandRenderingTransparent;
            }
        }

        protected override void OnExecute()
        {
            ModelDocument document = this.ModelDocument;

            // make sure the top node carries an appearance attribute
            AppearanceAttribute appearance = ((Node)document.ActiveModelSheet.Scene.TopNode).Attributes.AppearanceAttribute;
            // An existing appearance attribute is left as it is; a hatch appearance is created and
            // added only when none exists.
            if (null == appearance)
            {
                // The new attribute and the background below are both built with the document's
                // storage provider, reached by casting the document to StorageObject.
                appearance = new AppearanceAttribute(new HatchAppearance(((StorageObject)document)._StorageProvider));
                ((Node)document.ActiveModelSheet.Scene.TopNode).Attributes.Add(appearance);
            }

            // hide the grid and its axis
            ModelSheet3D sheet3D = document.ActiveModelSheet as ModelSheet3D;
            // Only 3D sheets carry a grid here, so on other sheet types this step is skipped.
            if (null != sheet3D)
            {
                sheet3D.ActiveGrid.Visible = false;
                sheet3D.ActiveGrid.Axis = false;
            }

            // A new background object replaces the view's current one each time the command runs.
            document.ActiveModelSheet.Scene.View.Background = new SolidBackground(((StorageObject)document)._StorageProvider, Color.White);
            // Redraws so that the attribute, grid and background changes appear at once.
            document.Draw();
        }

        public override bool IsExclusive()
        {
            return false;
        }

        #endregion
    }

    #endregion
}
