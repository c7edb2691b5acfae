/*
 * CommandForFontStyle resolves the active document as an illustration document and reports an
 * empty selection. It reads and writes a selected item's RTF text through the last
 * AnnotativeDimension on its path, and it enables the command only while some selected item
 * resolves to such a dimension. CommandForFontBIUStyle toggles a single style flag chosen by the
 * subclass. Its OnUpdateUI sets Pressed when every selected dimension's text already has the flag,
 * and its OnExecute adds or removes the flag according to Pressed. OnExecute therefore depends on
 * the most recent OnUpdateUI.
 */
using System;

using System.Drawing;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;

using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Transactions;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Dimensions.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Commands
{
    public abstract class CommandForFontStyle : Command
    {
        public CommandForFontStyle(Application application)
            : base(application)
        { }

        public IllustrationDocument IllustrationDocument
        {
            get { return Application.ActiveDocument as IllustrationDocument; }
        }

        protected bool EmptySelection
        {
            get
            {
                if (IllustrationDocument == null || IllustrationDocument.SelectionSet == null || IllustrationDocument.SelectionSet.Count == 0)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Returns empty when no AnnotativeDimension is on the item's path or the dimension has no
        /// properties; callers treat empty as "skip this item". PopToLast runs on a new
        /// PathedObject built from the item, not on the item itself.
        /// </summary>
        protected string GetRtfString(PathedObject obj)
        {
            string returnValue = string.Empty;
            PathedObject correctPath = new PathedObject(obj);
            if (!correctPath.PopToLast(typeof(AnnotativeDimension), true))
            {
                return returnValue;
            }

            AnnotativeDimension Dimension = correctPath.Object as AnnotativeDimension;
            if (Dimension != null && Dimension.DimensionProperties != null)
            {
                returnValue = Dimension.DimensionProperties.TextRTFString;
            }

            return returnValue;
        }

        protected void SetRtfString(PathedObject obj, string rtfString)
        {
            PathedObject correctPath = new PathedObject(obj);
            if (!correctPath.PopToLast(typeof(AnnotativeDimension), true))
            {
                return;
            }

            AnnotativeDimension Dimension = correctPath.Object as AnnotativeDimension;
            if (Dimension != null && Dimension.DimensionProperties != null)
            {
                // The transaction is built with the new text before the property is assigned; it
                // is then started on the manager and committed, and the dimension is updated last
                // with the model-command flag.
                TransactionForDimensionText transaction = new TransactionForDimensionText(Application.TransactionManager, IllustrationDocument, Dimension, rtfString);
                Dimension.DimensionProperties.TextRTFString = rtfString;
                Application.TransactionManager.StartTransaction(IllustrationDocument, transaction);
                transaction.Commit();
                Dimension.Update(UpdateFlags.UpdateModelCommand);
            }
        }

        public override bool IsInterrupting()
        {
            return false;
        }

        /// <summary>
        /// Requires both the base condition and at least one selected item that resolves to an
        /// AnnotativeDimension.
        /// </summary>
        public override bool Enabled
        {
            get { return base.Enabled && IsEnabled(); }
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        private bool IsEnabled()
        {
            if (Dimension == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the dimension of the first selected item whose path contains one, or null when
        /// there is no illustration document or no such item.
        /// </summary>
        private AnnotativeDimension Dimension
        {
            get
            {
                if (IllustrationDocument != null)
                {
                    foreach (var item in IllustrationDocument.SelectionSet)
                    {
                        PathedObject correctPath = new PathedObject(item);
                        if (correctPath.PopToLast(typeof(AnnotativeDimension), true))
                        {
                            return correctPath.Object as AnnotativeDimension;
                        }
                    }
                }

                return null;
            }
        }
    }

    public abstract class CommandForFontBIUStyle : CommandForFontStyle
    {
        public CommandForFontBIUStyle(Application application) : base(application)
        { }

        /// <summary>
        /// Pressed starts true and becomes false at the first selected text that lacks the flag. A
        /// bold and a plain dimension together give false. A selection with no dimension text
        /// leaves it true.
        /// </summary>
        public override void OnUpdateUI()
        {
            if (EmptySelection)
            {
                Pressed = false;
            }
            else
            {
                Pressed = true;

                foreach (var item in IllustrationDocument.SelectionSet)
                {
                    string rtfString = GetRtfString(item);
                    if (rtfString != string.Empty)
                    {
                        FontStyle oldFontStyle = RTFConvertor.GetFontStyle(rtfString);
                        // The flag is set when masking the style with it gives the flag back. For
                        // example, Bold|Italic masked with Italic gives Italic, so Pressed stays
                        // true.
                        if (!CommandFontStyle.Equals(oldFontStyle & CommandFontStyle))
                        {
                            Pressed = false;
                            break;
                        }
                    }
                }
            }

            base.OnUpdateUI();
        }


        /// <summary>
        /// The direction of the change comes from Pressed as last set by OnUpdateUI, and every
        /// selected text is pushed the same way.
        /// </summary>
        protected override void OnExecute()
        {
            if (EmptySelection)
            {
                return;
            }

            Application.TransactionManager.StartMultiTransaction(IllustrationDocument, UserName, null, false);
            foreach (var item in IllustrationDocument.SelectionSet)
            {
                string rtfString = GetRtfString(item);
                if (rtfString != string.Empty)
                {
                    FontStyle oldFontStyle = RTFConvertor.GetFontStyle(rtfString);
                    FontStyle newFontStyle = ChangeFontStyle(oldFontStyle);
                    rtfString = RTFConvertor.ApplyFontStyle(rtfString, newFontStyle);
                    SetRtfString(item, rtfString);
                }
            }
            Application.TransactionManager.EndMultiTransaction(null);
            IllustrationDocument.Draw();
        }

        /// <summary>
        /// With Pressed true, the flag is cleared: Bold|Underline with Bold becomes Underline. With
        /// Pressed false, it is set: Italic with Bold becomes Italic|Bold. A mixed selection
        /// therefore ends with the flag set on all items.
        /// </summary>
        protected FontStyle ChangeFontStyle(FontStyle oldFontStyle)
        {
            FontStyle newFontStyle = oldFontStyle;
            if (Pressed)
            {
                newFontStyle = newFontStyle & (~CommandFontStyle);
            }
            else
            {
                newFontStyle = newFontStyle | CommandFontStyle;
            }

            return newFontStyle;
        }

        /// <summary>
        /// The single style flag, such as Bold, Italic or Underline, that a derived command reads
        /// and toggles.
        /// </summary>
        protected abstract FontStyle CommandFontStyle
        {
            get;
        }
    }
}
