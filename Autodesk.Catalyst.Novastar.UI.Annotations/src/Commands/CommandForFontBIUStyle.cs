/*
 * Shared logic for the bold, italic and underline toggle buttons, each of which supplies one
 * FontStyle flag. OnUpdateUI sets Pressed when every selected object with RTF already has that
 * flag. OnExecute then reads each RTF style and uses ChangeFontStyle to clear the flag if the
 * button was pressed or set it otherwise, writing all the results back in one transaction.
 * OnExecute relies on the Pressed value left by the last OnUpdateUI.
 */
using System;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Objects;

using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    public abstract class CommandForFontBIUStyle : CommandForFontStyle
    {
        /// <summary>
        /// Expected to be a single flag, because the pressed test compares the masked style with
        /// the whole value.
        /// </summary>
        protected abstract System.Drawing.FontStyle CommandFontStyle { get; }

        public CommandForFontBIUStyle(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
        }


        public override void OnUpdateUI()
        {
            if (EmptySelection)
            {
                Pressed = false;
            }
            else
            {
                // check whether there are font style is selected or not. If none is selected. it cannot be pressed.
                Pressed = true;
                // Objects that give no RTF are skipped in this check, so they cannot clear
                // Pressed.
                foreach (var po in IllustrationDocument.SelectionSet)
                {
                    string rtfString = GetRtfString(po.Object);
                    System.Drawing.FontStyle fontStyle;

                    if (rtfString != string.Empty)
                    {
                        fontStyle = RTFConvertor.GetFontStyle(rtfString);
                        // Example for Bold: a style of Bold|Italic masked with Bold gives Bold,
                        // which is equal, so Pressed stays true; a style of Italic gives Regular,
                        // so Pressed becomes false.
                        if (!CommandFontStyle.Equals((fontStyle & CommandFontStyle)))
                        {
                            Pressed = false;
                            break;
                        }
                    }
                }
            }
            base.OnUpdateUI();
        }

        protected override void OnExecute()
        {
            if (EmptySelection)
            {
                return;
            }

            IllustrationDocument.BeginTransaction(this, true);

            foreach (var po in IllustrationDocument.SelectionSet)
            {
                string rtfString = GetRtfString(po.Object);
                System.Drawing.FontStyle fontStyle;

                if (rtfString != string.Empty)
                {
                    fontStyle = RTFConvertor.GetFontStyle(rtfString);
                    fontStyle = ChangeFontStyle(fontStyle);
                    rtfString = RTFConvertor.ApplyFontStyle(rtfString, fontStyle);
                    SetRtfString(po.Object, rtfString);
                }
            }

            IllustrationDocument.EndTransaction();
            IllustrationDocument.Draw();
        }

        /// <summary>
        /// Example for Bold: pressed with Bold|Italic gives Italic; not pressed with Italic gives
        /// Bold|Italic. Other flags are never changed.
        /// </summary>
        protected System.Drawing.FontStyle ChangeFontStyle(System.Drawing.FontStyle oldFontStyle)
        {
            System.Drawing.FontStyle fontStyle = oldFontStyle;
            if (Pressed)
            {
                fontStyle &= ~CommandFontStyle;
            }
            else
            {
                fontStyle |= CommandFontStyle;
            }
            return fontStyle;
        }
    }

}
