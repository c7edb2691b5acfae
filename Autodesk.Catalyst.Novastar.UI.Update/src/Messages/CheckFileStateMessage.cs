/*
 * A queued message that runs a file-state check over every file of one document when processed.
 * CanCoexist returns false when the existing message is also a CheckFileStateMessage, so such
 * checks do not stack up while one is queued.
 */
using System.Diagnostics;
using System.IO.Packaging;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Novastar.UI.Update.Plugin;
using Autodesk.Catalyst.Novastar.UI.Update.Commands;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Update.Messages
{
    public class CheckFileStateMessage : Message
    {
        private Document mActiveDocument;

        public CheckFileStateMessage(Document activeDocument)
        {
            mActiveDocument = activeDocument;
        }

        public override bool CanCoexist(Message existingMessage)
        {
            return !(existingMessage is Messages.CheckFileStateMessage);            
        }

        public override bool Process()
        {
            // Always reports success, whatever the check finds.
            Commands.CommandCheckFileStatus.CheckAllFilesStates(mActiveDocument);
            return true;
        }
    }
}
