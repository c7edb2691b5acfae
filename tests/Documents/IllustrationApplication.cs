/*
 * Sets up an application for tests without a screen. It creates the Application from test
 * information, begins it with a headless client, then activates a fixed list of plug-ins in order,
 * followed by any extra plug-ins passed in. Each plug-in is wrapped and kept in a list so that
 * Dispose can end the application and deactivate the plug-ins in the reverse order of their
 * activation. NewDocument and Run give tests new documents and committed transactions.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using DocumentsGlobals = Autodesk.Catalyst.Novastar.Components.Documents.PlugIn.Globals;

namespace Tests.Documents
{
    /// <summary>
    /// An application with the plug-ins that illustration documents need, activated as the
    /// program activates them, without a screen.
    /// </summary>
    public class IllustrationApplication : IDisposable
    {
        public readonly Application Application;
        readonly List<PlugIn> mActivated = new List<PlugIn>();

        public IllustrationApplication(params IPlugIn[] more)
        {
            Application = new Application(new Tests.Framework.TestInformation());
            // The application is begun before any plug-in is activated.
            Application.OnApplicationBegin(new Autodesk.Catalyst.Components.Interfaces.Headless.ClientApplication());
            // Plug-ins are activated in this order, and any extra plug-ins always come after all
            // of these.
            Activate(new Autodesk.Catalyst.Components.Interfaces.PlugIn.PlugIn());
            Activate(new Autodesk.Catalyst.Components.Framework.PlugInImplementation.PlugIn());
            Activate(new Autodesk.Catalyst.Components.Display.PlugIn.PlugIn());
            Activate(new Autodesk.Catalyst.Components.Body.PlugIn.PlugIn());
            Activate(new Autodesk.Catalyst.Components.Shapes.PlugIn.PlugIn());
            Activate(new Autodesk.Catalyst.Components.Profiles.PlugIn.PlugIn());
            Activate(new Autodesk.Catalyst.Components.Model.PlugInImplementation.PlugIn());
            Activate(new Autodesk.Catalyst.Components.Annotations.PlugIn.PlugIn());
            Activate(new Autodesk.Catalyst.Novastar.Components.Dimensions.PlugIn.PlugIn());
            Activate(new Autodesk.Catalyst.Novastar.Components.Documents.PlugIn.PlugIn());
            foreach (IPlugIn plugIn in more)
                Activate(plugIn);
        }

        void Activate(IPlugIn plugIn)
        {
            // Each plug-in is wrapped together with the assembly that defines its type.
            PlugIn activated = new PlugIn(Application, plugIn.GetType().Assembly, plugIn);
            activated.Activate();
            mActivated.Add(activated);
        }

        /// <summary>
        /// A new document of the kind a new file is.
        /// </summary>
        public IllustrationDocument NewDocument()
        {
            return (IllustrationDocument)Application.Documents.Add(DocumentsGlobals.RegisteredTypes.IllustrationDocument, true);
        }

        public void Run(Transaction transaction, System.Action change)
        {
            // The transaction is started on its own document before the change and committed after
            // it, so the change falls within that transaction for Undo and Redo. If change throws,
            // Commit is never reached.
            Application.TransactionManager.StartTransaction(transaction.Document, transaction);
            change();
            transaction.Commit();
        }

        public void Dispose()
        {
            Application.OnApplicationEnd();
            // Reverses the list in place so that the last plug-in activated is the first one
            // deactivated.
            mActivated.Reverse();
            mActivated.ForEach(plugIn => plugIn.Deactivate());
        }
    }
}
