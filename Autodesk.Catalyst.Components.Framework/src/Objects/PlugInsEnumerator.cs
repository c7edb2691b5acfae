/*
 * Wraps an enumerator of PlugIn objects so that callers see each element's InternalPlugIn as an
 * IPlugIn. MoveNext, Reset and Dispose are forwarded unchanged, so position and lifetime stay with
 * the wrapped enumerator.
 */
using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Core.Utility;



using Autodesk.Catalyst.Components.Core.Utility;

using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework.Services;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    public class PlugInsEnumerator : IEnumerator<IPlugIn>
    {
        public PlugInsEnumerator(IEnumerator<PlugIn> plugInEnumerator)
        {
            mEnumerator = plugInEnumerator;
        }

        #region IEnumerator Members

        IPlugIn IEnumerator<IPlugIn>.Current
        {
            get
            {
                // Reads the wrapped enumerator's current PlugIn on each access and returns its
                // InternalPlugIn, so both Current properties yield the same object.
                return mEnumerator.Current.InternalPlugIn;
            }
        }

        void IDisposable.Dispose()
        {
            mEnumerator.Dispose();
        }

        object System.Collections.IEnumerator.Current
        {
            get
            {
                return mEnumerator.Current.InternalPlugIn;
            }
        }

        bool System.Collections.IEnumerator.MoveNext()
        {
            return mEnumerator.MoveNext();
        }

        void System.Collections.IEnumerator.Reset()
        {
            mEnumerator.Reset();
        }
        #endregion IEnumerator Members
        /// <summary>
        /// Disposing this wrapper disposes the wrapped enumerator.
        /// </summary>
        private IEnumerator<PlugIn> mEnumerator;
    }
}
