/*
 * Represents a tag whose text carries no settings: ParseTagText leaves it as given, and the base
 * class holds the page, text, rectangle and annotation.
 */
using System;
using pdftron.PDF;

using Autodesk.Catalyst.Components.Core.Localization;

namespace Autodesk.Catalyst.Novastar.PlugIns.PDF.Objects
{
    public class TextTag : CustomTag
    {
        public unsafe TextTag(Page* page, string tagText, Rect* rect, Annot* annot)
            : base(page, tagText, rect, annot)
        {
        }

        public override void ParseTagText(System.Globalization.CultureInfo currentLanguage)
        {
        }
        #region IDisposable Members
        //just overriding the correct dispose function so that no leaks happen
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                }
                finally
                {
                    // Called in finally so the base class still releases its resources, even
                    // though this class adds none of its own.
                    base.Dispose(true);
                }
                return;
            }
            else
            {
                // On the finalizer path, false is passed straight on to the base class.
                base.Dispose(false);
                return;
            }
        }
        #endregion
    }
}
