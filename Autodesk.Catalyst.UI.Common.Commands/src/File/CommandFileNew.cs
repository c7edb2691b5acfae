/*
 * Defines the repeatable new-document command. Running it adds a document of the type given by
 * DocumentType. By default that type is the global type identifier of the document service's
 * default document type.
 */
using System;
using DocumentService = Autodesk.Catalyst.Components.Framework.Services.DocumentService;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Command = Autodesk.Catalyst.Components.Framework.Objects.Command;

namespace Autodesk.Catalyst.UI.Common.Commands.File
{
    internal class CommandFileNew : Command
    {
        public CommandFileNew(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get
            {
                return Components.Interfaces.Names.Commands.CommandFileNew;
            }
        }

        public override bool Repeatable
        {
            get
            {
                return true;
            }
        }

        protected override void OnExecute()
        {
            this.Application.Documents.Add(this.DocumentType);
        }

        /// <summary>
        /// Override this property if a different file type is preferred for the New Document command.
        /// </summary>
        protected virtual System.Guid DocumentType
        {
            get
            {
                var service = this.Application.ServiceManager.GetService(DocumentService.DocumentServiceType) as DocumentService;
                // Without a registered document service the type is Guid.Empty, and that value is
                // passed on to Documents.Add unchanged.
                if (service == null)
                {
                    return Guid.Empty;
                }

                return service.DefaultDocumentType.GlobalTypeIdentifier;
            }
        }
    }
}
