/*
 * Serves as the base for publish commands. It reads the application's active document and, through
 * that document's active illustration sheet, the storyboard and the snapshot its sequence entries
 * point at. It passes publish options on to whichever Publisher a subclass supplies.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Publish.Commands
{
    /// <summary>
    /// A command that publishes the active document through its publisher.
    /// </summary>
    public abstract class CommandPublish : Command
    {
        protected CommandPublish(Application application)
            : base(application)
        {
        }

        public abstract Publisher Publisher { get; }

        public Document ActiveDocument
        {
            get { return Application.ActiveDocument; }
        }

        private IllustrationSheet ActiveSheet
        {
            // Yields null when no document is open or its active sheet is not an
            // IllustrationSheet, so callers never get a sheet of another kind.
            get { return ActiveDocument == null ? null : ActiveDocument.ActiveSheet as IllustrationSheet; }
        }

        public Storyboard ActiveStoryboard
        {
            // Reads the storyboard through the active sheet's current storyboard sequence entry,
            // so it follows whatever entry the sheet has selected at the moment of the call.
            get { return ActiveSheet.ActiveStoryboardSequenceEntry.Storyboard; }
        }

        public Snapshot ActiveSnapshot
        {
            get { return ActiveSheet.ActiveSnapshotSequenceEntry.Snapshot; }
        }

        protected void DoPublish(PublishOptions options)
        {
            // Hands the options straight to the subclass's Publisher; nothing in this class reads
            // or alters them first.
            Publisher.DoPublish(options);
        }
    }
}
