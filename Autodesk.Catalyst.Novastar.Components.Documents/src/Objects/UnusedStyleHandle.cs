/*
 * Bundles a style handle, its collection and a style-set-to-style dictionary into one holder,
 * filled once by the constructor and then exposed only through getter-only properties.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Annotations;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Body;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Storage;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions;

namespace Autodesk.Catalyst.Novastar.Components.Documents.Objects
{
    public class UnusedStyleHandle
    {
        IStyleHandle mStyleHandle;
        IStyleHandleCollection mCollection;
        Dictionary<StyleSet, Style> mStyleDic;
        /// <summary>
        /// Stores all three arguments as given with no null checks; the dictionary is kept by
        /// reference, so later caller changes show through Styles.
        /// </summary>
        public UnusedStyleHandle(IStyleHandle styleHandle, IStyleHandleCollection collection, Dictionary<StyleSet, Style> styleDic)
        {
            mStyleHandle = styleHandle;
            mCollection = collection;
            mStyleDic = styleDic;
        }

        public IStyleHandle StyleHandle
        {
            get { return mStyleHandle; }
        }
        public IStyleHandleCollection StyleHandleCollection
        {
            get { return mCollection; }
        }
        /// <summary>
        /// Having no setter does not stop callers from adding or removing entries in this shared
        /// dictionary.
        /// </summary>
        public Dictionary<StyleSet, Style> Styles
        {
            get { return mStyleDic; }
        }
     }
}
