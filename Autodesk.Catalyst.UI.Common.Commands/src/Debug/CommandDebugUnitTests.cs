/*
 * Debug command that acts on the first selected object when it is a ComponentInstance, giving it a
 * red material where the diffuse color is copied into the ambient color. With the local flags as
 * set, only the child branch runs, and it writes the material onto the instance's child. The other
 * branch would set a Material trait on the instance for the selected path.
 */
namespace Autodesk.Catalyst.UI.Common.Commands.Debug
{
    using System.Drawing;

    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces;
    using Autodesk.Catalyst.Components.Model;
    using Autodesk.Catalyst.Components.Model.Objects;

    using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

    /// <summary>
    /// Command to do various debug material tests.
    /// </summary>
    internal class CommandDebugUnitTests : Command
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandDebugUnitTests"/> class.
        /// </summary>
        /// <param name="application">The application.</param>
        public CommandDebugUnitTests(Application application)
            : base(application)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Unique identifier.
        /// </summary>
        public override string UniqueIdentifier
        {
            get
            {
                return Names.Commands.CommandDebugUnitTests;
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Is selection used.
        /// </summary>
        /// <returns>True.</returns>
        public override bool IsSelectionUsed()
        {
            // Reports that the command works on the current selection, though OnExecute reads only
            // its first entry.
            return true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// OnExecute.
        /// </summary>
        protected override void OnExecute()
        {
            // Change the color of a leaf hub.
            var useApplyTrait = false;

            // Change the collor of a network override.
            var useChildTrait = true;

            // Both branches index SelectionSet[0], so an empty selection ends the command here
            // with no change.
            if (this.Application.ActiveDocument.SelectionSet.Count == 0)
            {
                return;
            }

            if (useApplyTrait)
            {
                var pathedObject = this.Application.ActiveDocument.SelectionSet[0];
                // The as-cast yields null for any object that is not a ComponentInstance, so such
                // a selection is skipped without any message.
                var instance = pathedObject.Object as ComponentInstance;
                if (instance != null)
                {
                    var value = instance.CreateMaterial();
                    value.DiffuseColor = Color.Red;
                    value.AmbientColor = value.DiffuseColor;
                    instance.SetTraitValue(ComponentInstanceTraitName.Material, pathedObject, value);
                }
            }

            if (useChildTrait)
            {
                var pathedObject = this.Application.ActiveDocument.SelectionSet[0];
                var instance = pathedObject.Object as ComponentInstance;
                if (instance != null)
                {
                    var child = instance.Child;
                    var value = child.CreateMaterial();
                    value.DiffuseColor = Color.Red;
                    value.AmbientColor = value.DiffuseColor;
                    // Unlike the trait branch, this assigns the material directly to the child
                    // object, without passing the selection path.
                    child.Material = value;
                }
            }
        }

        #endregion
    }
}
