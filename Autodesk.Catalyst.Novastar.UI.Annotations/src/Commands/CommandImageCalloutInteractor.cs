/*
 * Builds image callouts for a callout interaction command by overriding two hooks of the base
 * interactor. CreateCallout pairs the given definition and two points with a texture, either one
 * supplied in advance or a default image. OnUpdateStatusBar shows the image callout prompt.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;
using System;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    internal class CommandImageCalloutInteractor : CommandCalloutInteractor
    {
        public CommandImageCalloutInteractor(
            Autodesk.Catalyst.Components.Framework.Objects.Application application, 
            Autodesk.Catalyst.Components.Model.Objects.ModelDocument document, 
            Autodesk.Catalyst.UI.Common.Commands.Base.CommandForModel command) 
            : base(application, document, command)
        {
        }

        /// <summary>
        /// Image for the next callout; left null, the default image is used instead.
        /// </summary>
        internal Texture InitialTexture { get; set; }

        protected override Autodesk.Catalyst.Components.Annotations.Objects.Callout CreateCallout(
            Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition componentDefinition,
            Autodesk.Catalyst.Components.Core.Math.Point3d anchorPt,
            Autodesk.Catalyst.Components.Core.Math.Point3d secondPt)
        {
            // The fallback builds a new texture on every call and does not store it back in
            // InitialTexture; the cast throws if Document is not a StorageObject.
            Texture texture = this.InitialTexture ?? new Texture(((Autodesk.Catalyst.Components.Interfaces.Storage.StorageObject)this.Document)._StorageProvider, Statics.DefaultImage);

            return new ImageCallout(componentDefinition, anchorPt, secondPt, texture);
        }

        protected override void OnUpdateStatusBar()
        {
            // Replaces the base prompt rather than adding to it.
            base.Application.StatusBarText = Properties.Resources.StatusBarImageCallout;
        }
    }
}
