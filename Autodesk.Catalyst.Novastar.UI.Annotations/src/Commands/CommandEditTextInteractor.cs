using System.Drawing;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    /// <summary>
    /// Edits the text of a callout or label in place, as a dimension's text is edited: the in-place
    /// editor is shown over the text block, in its font, with the text selected, and the text block
    /// is marked editing meanwhile. Enter (or a click outside the editor) keeps the typed text as
    /// one undo step; Escape keeps the old text.
    /// </summary>
    class CommandEditTextInteractor : CommandForModelInteractor
    {
        public CommandEditTextInteractor(Application application, IllustrationDocument document, CommandEditText command, Annotation annotation, TextBlock textBlock, string rtf)
            : base(application, document, command)
        {
            mCommand = command;
            mDocument = document;
            mAnnotation = annotation;
            mTextBlock = textBlock;
            mRTFString = rtf;
        }

        public override bool IsTransient()
        {
            return true;
        }

        public override bool ClearSelectionOnEnd()
        {
            return false;
        }

        public override void OnBegin()
        {
            mTextBlock.Editing = true;
            Application.CommandManager.UpdateUI();
            Application.EventManager.InPlaceEditEvents.OnInPlaceEditClosed += EditEvents_OnInPlaceEditClosed;
            Application.EventManager.MouseEvents.OnMouseEventClick += MouseEvents_OnMouseEventClick;

            // The editor is centered on the text block's place in the window, as large as its
            // envelope; it grows to hold the text.
            Point2d center = mDocument.ActiveModelSheet.Scene.View.WorldToWindow(mTextBlock.Position);
            Size size = mTextBlock.Envelope;
            mPlace = new Rectangle(new Point((int)(center.x - size.Width / 2.0 + 0.5), (int)(center.y - size.Height / 2.0 + 0.5)), size);
            InPlaceEditShowEventContext show = new InPlaceEditShowEventContext(Application, Document);
            show.Text = RTFConvertor.GetText(mRTFString);
            show.ShowPlace = mPlace;
            show.SelectAll = true;
            show.MultiLines = true;
            show.AutoSize = true;
            show.Border = true;
            Application.EventManager.InPlaceEditEvents.FireInPlaceEditShow(show);

            InPlaceEditChangeStyleEventContext style = new InPlaceEditChangeStyleEventContext(Application, Document);
            style.FontName = RTFConvertor.GetFontName(mRTFString);
            style.FontColor = RTFConvertor.GetFontColor(mRTFString);
            style.FontSize = RTFConvertor.GetFontSize(mRTFString);
            style.FontStyle = RTFConvertor.GetFontStyle(mRTFString);
            Application.EventManager.InPlaceEditEvents.FireInPlaceEditChangeStyle(style);
        }

        /// <summary>
        /// Ended while the editor is open (a click outside it, another command), the editor is
        /// hidden and its text kept.
        /// </summary>
        public override void OnEnd(ReasonsForEnding reason)
        {
            Application.EventManager.InPlaceEditEvents.OnInPlaceEditClosed -= EditEvents_OnInPlaceEditClosed;
            Application.EventManager.MouseEvents.OnMouseEventClick -= MouseEvents_OnMouseEventClick;
            if (mTextBlock.Editing)
            {
                InPlaceEditHideEventContext hide = new InPlaceEditHideEventContext(Application, Document);
                Application.EventManager.InPlaceEditEvents.FireInPlaceEditHide(hide);
                EndEdit(hide.Text, true);
            }
        }

        void EditEvents_OnInPlaceEditClosed(InPlaceEditClosedEventContext context)
        {
            EndEdit(context.NewValue, context.Permited);
            End(ReasonsForEnding.BeginRootCommand);
        }

        void MouseEvents_OnMouseEventClick(MouseEventContext context)
        {
            if (!mPlace.Contains(context.MouseEventArgs.Location))
                End(ReasonsForEnding.BeginRootCommand);
        }

        void EndEdit(string text, bool permitted)
        {
            mTextBlock.Editing = false;
            if (permitted && text != null && text != RTFConvertor.GetText(mRTFString))
                mCommand.SetText(mDocument, mAnnotation, text);
            Application.CommandManager.UpdateUI();
        }

        CommandEditText mCommand;
        IllustrationDocument mDocument;
        Annotation mAnnotation;
        TextBlock mTextBlock;
        string mRTFString;
        Rectangle mPlace;
    }
}
