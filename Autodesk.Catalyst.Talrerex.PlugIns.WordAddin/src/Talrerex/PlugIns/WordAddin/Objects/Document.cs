using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;

namespace Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Objects
{
    /// <summary>
    /// Wraps a document opened in the program through its automation server, reached through
    /// late-bound calls; its storyboards are read once.
    /// </summary>
    public class Document
    {
        private static string mPubApplicationProgID = "Catalyst.Application";
        private static Guid mPubDocumentCLSID = new Guid("C41F6A83-2B9E-4D57-8E0A-7F3D5B1C9E26");
        private Type mPubDocumentType = null;
        private Object mPubDocumentObj = null;
        private List<Storyboard> mStoryboards = null;

        public Document(Object pubDocumentObj)
        {
            mPubDocumentType = ComActivation.ClassRegistry.GetTypeFromCLSID(mPubDocumentCLSID);
            mPubDocumentObj = pubDocumentObj;
        }

        /// <summary>
        /// Opens the file in the program (started through its program id) and wraps the document.
        /// </summary>
        public static Document Open(string fileName)
        {
            Type pubApplicationType = ComActivation.ClassRegistry.GetTypeFromProgID(mPubApplicationProgID);
            Object pubApplicationObj = Activator.CreateInstance(pubApplicationType);
            Object pubDocumentObj = pubApplicationType.InvokeMember("Open", BindingFlags.InvokeMethod, null, pubApplicationObj, new Object[] { fileName });
            return null == pubDocumentObj ? null : new Document(pubDocumentObj);
        }

        public string FileName
        {
            get
            {
                return (string)mPubDocumentType.InvokeMember("FullName", BindingFlags.GetProperty, null, mPubDocumentObj, null);
            }
        }

        /// <summary>
        /// False for a file made before the publish area was kept.
        /// </summary>
        public bool IsSupportPublishArea
        {
            get
            {
                return 0 != (Int16)mPubDocumentType.InvokeMember("IsSupportPubArea", BindingFlags.GetProperty, null, mPubDocumentObj, null);
            }
        }

        public ReadOnlyCollection<Storyboard> Storyboards
        {
            get
            {
                if (null == mStoryboards)
                {
                    mStoryboards = new List<Storyboard>();
                    foreach (Object storyboard in (Array)mPubDocumentType.InvokeMember("Storyboards", BindingFlags.GetProperty, null, mPubDocumentObj, null))
                        mStoryboards.Add(new Storyboard(this, storyboard));
                }
                return mStoryboards.AsReadOnly();
            }
        }

        /// <summary>
        /// The snapshot of that id in any storyboard, or null.
        /// </summary>
        public Snapshot FindSnapshot(Guid uniqueID)
        {
            foreach (Storyboard storyboard in Storyboards)
            {
                Snapshot snapshot = storyboard.RecursiveFindSnapshot(uniqueID);
                if (null != snapshot)
                    return snapshot;
            }
            return null;
        }

        public void Close()
        {
            mPubDocumentType.InvokeMember("Close", BindingFlags.InvokeMethod, null, mPubDocumentObj, null);
        }
    }
}
