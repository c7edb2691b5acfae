namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// The selection in the storyboard editor: paths to sequence entries and actions. It is in
    /// the document's SelectionSets under "Catalyst-SelectionSet-Storyboard".
    /// </summary>
    public class StoryboardSelectionSet : SelectionSet
    {
        public const string Identifier = "Catalyst-SelectionSet-Storyboard";

        public StoryboardSelectionSet(Application application, Document document)
            : base(application, document)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Identifier; }
        }
    }
}
