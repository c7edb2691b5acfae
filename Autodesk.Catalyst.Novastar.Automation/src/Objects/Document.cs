using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using FrameworkDocument = Autodesk.Catalyst.Components.Framework.Objects.Document;

namespace Autodesk.Catalyst.Novastar.Automation
{
    /// <summary>
    /// A document open in the program, kept in its root: its file, its storyboards, whether it
    /// keeps a publish area.
    /// </summary>
    [ComVisible(true), Guid("C41F6A83-2B9E-4D57-8E0A-7F3D5B1C9E26"), ProgId("Catalyst.Document")]
    public unsafe class Document
    {
        private DocumentRoot* mRoot;

        internal Document(FrameworkDocument document)
        {
            mRoot = (DocumentRoot*)Marshal.AllocHGlobal(sizeof(DocumentRoot));
            ModuleGlobals.InitDocumentRoot(mRoot);
            ModuleGlobals.SetDocumentRoot(mRoot, document);
        }

        ~Document()
        {
            ModuleGlobals.FreeDocumentRoot(mRoot);
            Marshal.FreeHGlobal((IntPtr)mRoot);
        }

        public string FullName
        {
            get { return ModuleGlobals.GetDocumentRoot(mRoot).Storage.Filename; }
        }

        /// <summary>
        /// The storyboards of the document's sheet, in their order.
        /// </summary>
        public object[] Storyboards
        {
            get
            {
                List<object> storyboards = new List<object>();
                foreach (Autodesk.Catalyst.Components.Framework.Objects.SequenceEntry entry in ModuleGlobals.GetDocumentRoot(mRoot).ActiveSheet.StoryboardSequenceEntry.Storyboard.Sequence)
                {
                    Autodesk.Catalyst.Components.Framework.Objects.StoryboardSequenceEntry storyboard = entry as Autodesk.Catalyst.Components.Framework.Objects.StoryboardSequenceEntry;
                    if (null != storyboard)
                        storyboards.Add(new Storyboard(storyboard.Storyboard));
                }
                return storyboards.ToArray();
            }
        }

        /// <summary>
        /// -1 (true) when the active illustration keeps a publish area, 0 when it was made before.
        /// </summary>
        public short IsSupportPubArea
        {
            get
            {
                short value;
                ModuleGlobals.GetIsSupportPubArea((CPubDocument*)mRoot, &value);
                return value;
            }
        }

        public void Close()
        {
            ModuleGlobals.GetDocumentRoot(mRoot).Close();
        }
    }
}
