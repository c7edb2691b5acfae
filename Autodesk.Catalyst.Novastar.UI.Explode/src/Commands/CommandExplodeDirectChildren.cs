using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.UI.Explode.PlugIn;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Edit;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Commands
{
    /// <summary>
    /// Auto explode the direct children or subcomponents of selected component.
    /// </summary>
    internal class CommandExplodeDirectChildren : CommandAutoExplode
    {
        #region Construction

        public CommandExplodeDirectChildren(Application app)
            : base(app)
        {
        }
        #endregion
        
        #region Public methods

        /// <summary>
        /// Gets the unique Identifier of this command.
        /// </summary>
        public override string UniqueIdentifier
        {
            get { return Globals.CommandExplodeDirectChildren; }
        }

        #endregion

        #region Protected virtual methods

        /// <summary>
        /// Gets all the pathed objects that represent the selection.
        /// </summary>
        /// <returns>A list of PathedObjects.</returns>
        protected override IList<PathedObject> PathedObjects
        {
            get
            {
                IList<PathedObject> pathedObjectForExplode = new List<PathedObject>();
                // Only visible component instances among the shallowest selected objects are kept.
                Set<PathedObject> pathedObjects = PositionUtility.GetShallowestObjects(ModelDocument.SelectionSet);
                foreach (var pathedObject in pathedObjects)
                {
                    if (pathedObject.Object is ComponentInstance && IsComponentInstanceVisible(pathedObject))
                    {
                        pathedObjectForExplode.Add(pathedObject);
                    }
                }

                // A lone assembly is replaced by its visible direct children so that it can be
                // exploded by itself. A lone part stays single, and the base command then shows
                // its message.
                if (pathedObjectForExplode.Count == 1)
                {
                    PathedObject pathedObject = pathedObjectForExplode.First();
                    ComponentInstance component = pathedObject.Object as ComponentInstance;
                    if (component.Child.Type == ComponentDefinitions.Assembly)
                    {
                        // The result can have fewer than two entries. The command is then
                        // disabled, or a message is shown.
                        pathedObjectForExplode = this.GetDirectChildren(pathedObject);
                    }
                }

                return pathedObjectForExplode;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Gets the direct children of the given PathedObject.
        /// </summary>
        /// <param name="pathedObject">The PathedObject.</param>
        /// <returns>A list of pathed objects.</returns>
        private IList<PathedObject> GetDirectChildren(PathedObject pathedObject)
        {
            IList<PathedObject> directChildren = new List<PathedObject>();
            ComponentInstance componentInstance = pathedObject.Object as ComponentInstance;

            // PathedObject the assembly root.
            PathedObject assemblyRootPathedObject = new PathedObject(pathedObject);
            PathedObject newPathedObject;

            // foreach of the child of the object, get the direct children by pop to component instance.
            foreach (ComponentInstance component in componentInstance.Child.ReferencedComponentInstances)
            {
                // deep copy a new pathedobject for the child as root.
                newPathedObject = new PathedObject(assemblyRootPathedObject);
                // The same definition, collection and instance push order used for the tree
                // numbering, so these paths can be found when sorting.
                newPathedObject.Push(componentInstance.Child);
                newPathedObject.Push(componentInstance.Child.ReferencedComponentInstances);
                newPathedObject.Push(component);

                // Filter out the children that is not visible, such as AdaptiveParts.
                if (IsComponentInstanceVisible(newPathedObject))
                {
                    directChildren.Add(newPathedObject);
                }
            }

            return directChildren;
        }
        #endregion
    }
}
