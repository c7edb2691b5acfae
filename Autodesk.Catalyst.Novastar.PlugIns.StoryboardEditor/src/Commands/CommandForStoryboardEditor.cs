/*
 * Base class for storyboard editor commands. It exposes the active document as an
 * IllustrationDocument and that document's active sheet as an IllustrationSheet. It reports itself
 * as neither exclusive nor interrupting, and it is disabled unless both of those objects exist.
 * Derived commands read the two properties when they execute.
 */
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
using Autodesk.Catalyst.Novastar.Components.Documents;
using Autodesk.Catalyst.Components.Framework.Settings;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands
{
    public abstract class CommandForStoryboardEditor : Command
    {
        public CommandForStoryboardEditor(Application application) : base(application) { }

        protected IllustrationDocument IllustrationDocument
        {
            get { return Application.ActiveDocument as IllustrationDocument; }
        }

        protected IllustrationSheet IllustrationSheet
        {
            // Reads through IllustrationDocument, so callers check that property for null first,
            // as Enabled does.
            get { return IllustrationDocument.ActiveSheet as IllustrationSheet; }
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandForStoryboardEditor; }
        }

        public override bool IsExclusive()
        {
            return false;
        }

        public override bool IsInterrupting()
        {
            return false;
        }

        public override bool Enabled
        {
            get
            {
                // The document test comes first and || short-circuits, so IllustrationSheet is
                // never evaluated when the active document is not an IllustrationDocument.
                if ((IllustrationDocument == null) || (IllustrationSheet == null))
                {
                    return false;
                }

                return base.Enabled;
            }
        }
    }
}
