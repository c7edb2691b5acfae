/*
 * Exposes the running framework application to COM automation clients under a fixed class id and
 * ProgId. Each instance allocates an unmanaged root, has ModuleGlobals initialise it and bind it
 * to the framework application, and reads the application back through it in every member. The
 * finalizer releases the binding before the memory. Documents come back in new Document wrappers,
 * or null when the framework has none.
 */
using System;
using System.Runtime.InteropServices;
using FrameworkApplication = Autodesk.Catalyst.Components.Framework.Objects.Application;
using FrameworkDocument = Autodesk.Catalyst.Components.Framework.Objects.Document;

namespace Autodesk.Catalyst.Novastar.Automation
{
    /// <summary>
    /// The program as its automation clients see it: the running application, kept in its root.
    /// </summary>
    [ComVisible(true), Guid("E2A94B37-0C6D-4F18-9B5E-3A7C1D8F6B42"), ProgId("Catalyst.Application")]
    public unsafe class Application
    {
        private ApplicationRoot* mRoot;

        public Application()
        {
            // AllocHGlobal leaves the block uninitialised, so InitApplicationRoot runs on it
            // before SetApplicationRoot stores anything.
            mRoot = (ApplicationRoot*)Marshal.AllocHGlobal(sizeof(ApplicationRoot));
            ModuleGlobals.InitApplicationRoot(mRoot);
            ModuleGlobals.SetApplicationRoot(mRoot, FrameworkApplication.ApplicationInstance);
        }

        ~Application()
        {
            // The root's contents are released first, while its memory is still valid.
            ModuleGlobals.FreeApplicationRoot(mRoot);
            Marshal.FreeHGlobal((IntPtr)mRoot);
        }

        public Document ActiveDocument
        {
            get
            {
                FrameworkDocument document = ModuleGlobals.GetApplicationRoot(mRoot).ActiveDocument;
                // Every read builds a new wrapper, so two reads of the same document yield
                // distinct Document objects.
                return null == document ? null : new Document(document);
            }
        }

        /// <summary>
        /// The document of the file, opened in the program unless it is open already.
        /// </summary>
        public Document Open(string fileName)
        {
            FrameworkApplication application = ModuleGlobals.GetApplicationRoot(mRoot);
            foreach (FrameworkDocument open in application.Documents)
            {
                // Documents without storage never match. The comparison ignores case only:
                // "C:\A.doc" matches "c:\a.DOC", but a relative and a full path to the same file
                // do not.
                if (null != open.Storage && string.Equals(open.Storage.Filename, fileName, StringComparison.OrdinalIgnoreCase))
                    return new Document(open);
            }
            FrameworkDocument document = application.Documents.OpenNative(fileName, true);
            return null == document ? null : new Document(document);
        }
    }
}
