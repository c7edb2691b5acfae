/*
 * Runs an in-place text editor over a dimension's text and writes the edited text back to the
 * dimension inside a transaction. The constructor reads the text block's RTF message, keeps its
 * plain text as the original, and can apply one typed string up front. OnBegin shows the edit box
 * by firing in-place edit events and subscribes to window, camera, mouse and selection events.
 * Camera operations hide the box and show it again. Closing the box, clicking outside it, or a
 * window state change ends the command. The flags Editing, mIsSuspend, mAdvised and
 * HasSuspendDucument keep each show, subscription and draw suspension from being applied twice.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Transactions;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using System.Drawing;
using System;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Commands
{
    class CommandEditTextInteractor : CommandForModelInteractor
    {
        /// <summary>
        /// Used when the hidden box returns null or empty text, so EndEdit compares and submits a
        /// single space instead.
        /// </summary>
        const string EMPTY_TEXT = " ";
        /// <summary>
        /// An appended string equal to this removes text instead of adding it.
        /// </summary>
        const string BACKSPACE = "\b";
        /// <summary>
        /// Passes an empty append text, so AppendText returns without changing anything.
        /// </summary>
        public CommandEditTextInteractor(Application application, ModelDocument document, CommandForModel command, AnnotativeDimension dimension) :
            this(application, document, command, dimension, string.Empty)
        {
        }

        public CommandEditTextInteractor(Autodesk.Catalyst.Components.Framework.Objects.Application application, ModelDocument document, CommandForModel command, AnnotativeDimension dimension, string appendText)
            : base(application, document, command)
        {
            mDimension = dimension;
            mTextBlock = dimension.TextBlock;

            // Order matters: the original text is read from the RTF before mTempText is set,
            // because AppendText compares mTempText with mOriginalText.
            mRTFString = mTextBlock.Message;
            mOriginalText = GetContent();
            mTempText = mOriginalText;
            AppendText(appendText);
            // Editing starts false so the BeginEdit call in OnBegin actually shows the box.
            Editing = false;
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
            BeginEdit();
            Advise();
        }

        /// <summary>
        /// SuspendCore hides the box without submitting and detaches the handlers. The draw
        /// suspension taken by ShowEditControl is then released.
        /// </summary>
        public override void OnSuspend()
        {
            SuspendCore();
            ResumeDocument();
        }

        /// <summary>
        /// Shows the box again if it was hidden, re-subscribes, and moves the box if the text block
        /// has moved.
        /// </summary>
        public override void OnResume()
        {
            ResumeCore();
            MakeSureEditBoxOverlayTextBlock();
        }

        /// <summary>
        /// Handlers are detached first. An edit still open is then hidden and submitted
        /// (ForceToHide with true), and the references are cleared before a final redraw.
        /// </summary>
        public override void OnEnd(Autodesk.Catalyst.Components.Framework.Objects.Interactor.ReasonsForEnding reason)
        {
            UnAdvise();

            if (Editing)
            {
                ForceToHide(true);
            }

            ResumeDocument();
            
            mDimension = null;
            mTextBlock = null;
            mTempText = string.Empty;
            Document.Draw();
        }

        /// <summary>
        /// The closing box supplies the final text and whether it may be applied. The closed
        /// handler is removed here because the box is already gone.
        /// </summary>
        void EditEvents_OnInPlaceEditClosed(InPlaceEditClosedEventContext context)
        {
            // user may close this window, so here do endedit action
            EndEdit(context.NewValue, context.Permited);

            InPlaceEditEvents inplaceEditEvents = Application.EventManager.InPlaceEditEvents;
            inplaceEditEvents.OnInPlaceEditClosed -= this.EditEvents_OnInPlaceEditClosed;

            // Begin root command to compelet end this command
            End(ReasonsForEnding.BeginRootCommand);
        }

        void WindowEvents_OnWindowEventWindowStateChanged(WindowEventContext context)
        {
            if (Editing)
            {
                // Begin root command to compelet end this command
                End(ReasonsForEnding.BeginRootCommand);
            }
        }

        /// <summary>
        /// The box is hidden during a camera move, and its text is saved in mTempText by
        /// HideEditControl.
        /// </summary>
        void cameraEvents_OnCameraEventOperationBegin(CameraEventContext context)
        {
        if (Editing)
        {
            Editing = false;
            HideEditControl();
        }
        }

        /// <summary>
        /// After the move, a hidden box is shown again at the new text position with the saved
        /// text. A box still open is only moved.
        /// </summary>
        void cameraEvents_OnCameraEventOperationEnd(CameraEventContext context)
        {
            if (Editing == false)
            {
                Editing = true;
                ShowEditControl();
            }
            else
            {
                MakeSureEditBoxOverlayTextBlock();
            }
        }

        /// <summary>
        /// Clicks inside the last rectangle sent to the box, or on its edge, are ignored.
        /// </summary>
        void MouseEvents_OnMouseEventClick(MouseEventContext context)
        {
            if (Editing)
            {
                if (OutOfControl(context.MouseEventArgs.Location))
                {
                    // Begin root command to compelet end this command
                    End(ReasonsForEnding.BeginRootCommand);
                }
            }
        }

        /// <summary>
        /// Vetoes unselecting the edited dimension in this document, so it stays selected while its
        /// text is edited.
        /// </summary>
        void SelectionEvents_OnSelectionEventUnSelectPermitted(UnSelectEventQueryContext context)
        {
            if (context.Document != Document)
                return;

            if (context.Selection == null)
                return;

            if (context.Selection.PathedObject == null)
                return;

            if (context.Selection.PathedObject.Object == mDimension)
                context.IsPermitted = false;
        }

        IllustrationDocument IllustrationDocument
        {
            get
            {
                return Document as IllustrationDocument;
            }
        }

        bool Editing
        {
            get;
            set;
        }

        bool HasSuspendDucument
        {
            get;
            set;
        }

        /// <summary>
        /// Does nothing when already editing. Otherwise it marks the text block as editing and
        /// refreshes command UI before the box appears.
        /// </summary>
        void BeginEdit()
        {
            if (Editing)
                return;

            Editing = true;
            mTextBlock.Editing = true;

            Document.Application.CommandManager.UpdateUI();
            ShowEditControl();
        }

        /// <summary>
        /// Text is committed only when permitted and changed. For example, if the original is
        /// "12.5" and the box returns "12.5", no transaction is made. The editing flags are cleared
        /// either way.
        /// </summary>
        void EndEdit(string newValue, bool permited)
        {
            if (!Editing)
                return;

            if (permited)
            {
                // add a check on real text change
                if (newValue != mOriginalText)
                {
                    SubmitText(newValue);
                }
            }

            Editing = false;
            mTextBlock.Editing = false;

            Document.Application.CommandManager.UpdateUI();
        }

        /// <summary>
        /// Each show adds the closed handler and HideEditControl removes it, so the two calls must
        /// stay paired. The font style is built once from the RTF and reused on later shows.
        /// </summary>
        void ShowEditControl()
        {
            InPlaceEditEvents inplaceEditEvents = Application.EventManager.InPlaceEditEvents;
            if (inplaceEditEvents == null)
                return;

            inplaceEditEvents.OnInPlaceEditClosed += this.EditEvents_OnInPlaceEditClosed;
            if (mLatestStyle == null)
                mLatestStyle = PrepareInitializeStyle();

            InPlaceEditShowEventContext context = new InPlaceEditShowEventContext(Application, Document);
            context.Text = mTempText;
            mLatestControlPosition = GetTextBlockRectange();
            context.ShowPlace = mLatestControlPosition;
            context.SelectAll = mSelectTextAll;
            context.MultiLines = true;
            context.AutoHide = false;
            context.AutoSize = true;
            context.Border = true;
            // show prefix and suffix

            string prefix = string.Empty;
            // A radius dimension whose text was not typed over gets the first character of its
            // property text as a fixed prefix.
            if (mDimension is RadiusDimension && !mDimension.TextUserOverrided)
            {
                prefix = RTFConvertor.GetText(mDimension.DimensionProperties.TextRTFString).Substring(0, 1);
            }

            string suffix = string.Empty;

            // There are no accuracy in DimensionProperties, but there are UnitType
            // we must convert the unittype to string
            if (mDimension is AngularDimension)
            {
                suffix = Autodesk.Catalyst.Components.Framework.Objects.Units.GetAngleUnitSpecifier(Document, 
                    (Autodesk.Catalyst.Components.Framework.Objects.AngleUnit)(int)mDimension.DimensionProperties.UnitType);
            }
            else
            {
                suffix = Autodesk.Catalyst.Components.Framework.Objects.Units.GetLengthUnitSpecifier(
                    Document, 
                    (Autodesk.Catalyst.Components.Framework.Objects.LengthUnit)(int)mDimension.DimensionProperties.UnitType);
            }

            context.Prefix = prefix;
            context.Suffix = suffix;
            // Straightway is false only on the first show while select-all is still on. For
            // example, the first show without appended text gives !true || !true = false. Every
            // later show, or a first show after typing, gives true.
            context.Straightway = !mTheFirstTimeShow || !mSelectTextAll;
            mTheFirstTimeShow = false;
            inplaceEditEvents.FireInPlaceEditShow(context);
            Application.EventManager.InPlaceEditEvents.FireInPlaceEditChangeStyle(mLatestStyle);
            // Drawing stays suspended while the box is shown. Select-all is turned back on so
            // later shows select the whole text.
            SuspendDocument();
            mSelectTextAll = true;
        }

        /// <summary>
        /// Releases the draw suspension, detaches the closed handler, and fires the hide event. It
        /// reads back the text written into the context, which is kept so the next show restores
        /// it.
        /// </summary>
        string HideEditControl()
        {
            ResumeDocument();
            InPlaceEditEvents inplaceEditEvents = Application.EventManager.InPlaceEditEvents;
            inplaceEditEvents.OnInPlaceEditClosed -= this.EditEvents_OnInPlaceEditClosed;

            InPlaceEditHideEventContext context = new InPlaceEditHideEventContext(Application, Document);
            inplaceEditEvents.FireInPlaceEditHide(context);

            // store the edit field's text 
            string hideText = context.Text;
            mTempText = hideText;

            return hideText;
        }

        void ForceToHide(bool submit)
        {
            string content = HideEditControl();
            if (string.IsNullOrEmpty(content))
                content = EMPTY_TEXT;

            EndEdit(content, submit);
        }

		/// <summary>
		/// Font name, size, style and colour come from the RTF string held when the style is first
		/// needed.
		/// </summary>
		InPlaceEditChangeStyleEventContext PrepareInitializeStyle()
		{
			InPlaceEditChangeStyleEventContext context = new InPlaceEditChangeStyleEventContext(Application, Document);

			FontStyle fontStyle = RTFConvertor.GetFontStyle(mRTFString);
			float fontSize = RTFConvertor.GetFontSize(mRTFString);
			string fontName = RTFConvertor.GetFontName(mRTFString);
			Color tmpfontColor = RTFConvertor.GetFontColor(mRTFString);

			context.FontName = fontName;
			context.FontColor = tmpfontColor;
			context.FontSize = fontSize;
			context.FontStyle = fontStyle;

			return context;
		}

        /// <summary>
        /// Centers a rectangle of the text block's envelope size on the window position of the
        /// dimension's text (its graphics place it at the text position), rounding to the nearest
        /// pixel. For example, center (100, 50) with size 40x20 gives top left (80, 40). With no
        /// model sheet active, the origin is used as the center.
        /// </summary>
        Rectangle GetTextBlockRectange()
        {
            // Make sure text position will not be changed
            ModelSheet sheet = Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance.ActiveDocument.ActiveSheet 
                as Autodesk.Catalyst.Components.Model.Objects.ModelSheet;
            Point2d centerPoint = Point2d.kOrigin;
            if (sheet != null)
            {
                centerPoint = sheet.Scene.View.WorldToWindow(mDimension.DimensionProperties.TextPosition);
            }
            Size size = mTextBlock.Envelope;
            Point leftTopPoint = new Point((int)((double)centerPoint.x - size.Width / 2.0 + 0.5), 
                (int)((double)centerPoint.y - size.Height / 2.0 + 0.5));
            return new Rectangle(leftTopPoint, size);
        }

        string GetContent()
        {
            return RTFConvertor.GetText(mRTFString);
        }

        /// <summary>
        /// ApplyText places the new plain text into the existing RTF, keeping its formatting. The
        /// transaction starts before the dimension's properties change and commits after the
        /// display update.
        /// </summary>
        void SubmitText(string newValue)
        {
            // all the create command will be in transaction
            TransactionManager manager = this.Application.TransactionManager;

            // build up end string
            mRTFString = RTFConvertor.ApplyText(mRTFString, newValue);

            // commit transaction
            TransactionForDimensionText transaction = new TransactionForDimensionText(manager, Document, mDimension, mRTFString, true);
            transaction.UserName = Command.UserName;

            manager.StartTransaction(Document, transaction);
            mDimension.DimensionProperties.TextRTFString = mRTFString;
            // Marked as typed in before the redraw, so the graphics show the text typed, not the
            // measure.
            mDimension.TextUserOverrided = true;
            mDimension.Update(Autodesk.Catalyst.Components.Interfaces.Display.UpdateFlags.UpdateDisplay);

            transaction.Commit();
        }

        /// <summary>
        /// Runs only once per suspension: it detaches the handlers and hides an open box without
        /// submitting.
        /// </summary>
        void SuspendCore()
        {
            if (!mIsSuspend)
            {
                UnAdvise();
                if (Editing)
                {
                    ForceToHide(false);
                }
                mIsSuspend = true;
            }
        }

        /// <summary>
        /// Only undoes a prior SuspendCore. It reopens the box if it was closed and then
        /// re-subscribes.
        /// </summary>
        void ResumeCore()
        {
            if (mIsSuspend)
            {
                if (!Editing)
                {
                    BeginEdit();
                }

                Advise();
                mIsSuspend = false;
            }
        }

        /// <summary>
        /// HasSuspendDucument keeps DrawSuspend to one call until ResumeDocument releases it.
        /// </summary>
        void SuspendDocument()
        {
            if (!HasSuspendDucument)
            {
                Document.DrawSuspend();
                HasSuspendDucument = true;
            }
        }

        /// <summary>
        /// Resumes drawing only if this command suspended it and the document still reports being
        /// suspended.
        /// </summary>
        void ResumeDocument()
        {
            if (HasSuspendDucument && Document.DrawSuspended)
            {
                Document.DrawResume(true);
                HasSuspendDucument = false;
            }
        }

        /// <summary>
        /// mAdvised prevents double subscription. The camera events are looked up by name in the
        /// event manager.
        /// </summary>
        void Advise()
        {
            if (!mAdvised)
            {
                Application.EventManager.WindowEvents.OnWindowEventWindowStateChanged += this.WindowEvents_OnWindowEventWindowStateChanged;
                CameraEvents cameraEvents = 
                    Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;
                cameraEvents.OnCameraEventOperationBegin += this.cameraEvents_OnCameraEventOperationBegin;
                cameraEvents.OnCameraEventOperationEnd += this.cameraEvents_OnCameraEventOperationEnd;
                Application.EventManager.MouseEvents.OnMouseEventClick += this.MouseEvents_OnMouseEventClick;
                Application.EventManager.SelectionEvents.OnSelectionEventUnSelectPermitted += this.SelectionEvents_OnSelectionEventUnSelectPermitted;
                mAdvised = true;
            }
        }

        void UnAdvise()
        {
            if (mAdvised)
            {
                // do not care command document changed
                Application.EventManager.WindowEvents.OnWindowEventWindowStateChanged -= this.WindowEvents_OnWindowEventWindowStateChanged;

                CameraEvents cameraEvents =
                    Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;

                cameraEvents.OnCameraEventOperationBegin -= this.cameraEvents_OnCameraEventOperationBegin;
                cameraEvents.OnCameraEventOperationEnd -= this.cameraEvents_OnCameraEventOperationEnd;

                // for edit textbox' selection
                Application.EventManager.MouseEvents.OnMouseEventClick -= this.MouseEvents_OnMouseEventClick;
                Application.EventManager.SelectionEvents.OnSelectionEventUnSelectPermitted -= this.SelectionEvents_OnSelectionEventUnSelectPermitted;

                mAdvised = false;
            }
        }

        /// <summary>
        /// Edges count as inside. For example, a box at left 80 with width 40 has Right 120, so x =
        /// 120 is inside and x = 121 is outside.
        /// </summary>
        bool OutOfControl(Point pt)
        {
            if (mLatestControlPosition.Top > pt.Y ||
                mLatestControlPosition.Bottom < pt.Y)
            {
                return true;
            }
            else if (mLatestControlPosition.Left > pt.X ||
                mLatestControlPosition.Right < pt.X)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Fires a new show only when the computed rectangle differs from the last one sent. This
        /// show sets no prefix, suffix, select-all or style.
        /// </summary>
        void MakeSureEditBoxOverlayTextBlock()
        {
            Rectangle newControlRect = GetTextBlockRectange();
            if (newControlRect != mLatestControlPosition)
            {
                InPlaceEditEvents inplaceEditEvents = Application.EventManager.InPlaceEditEvents;
                if (inplaceEditEvents == null)
                    return;

                InPlaceEditShowEventContext context = new InPlaceEditShowEventContext(Application, Document);
                context.Text = mTempText;

                mLatestControlPosition = newControlRect;
                context.ShowPlace = mLatestControlPosition;
                context.MultiLines = true;
                context.AutoHide = false;
                context.AutoSize = true;

                inplaceEditEvents.FireInPlaceEditShow(context);
            }
        }

        /// <summary>
        /// If the text still equals the original, typing replaces it: original "10.00" plus "5"
        /// gives "5", and a backspace gives "". Otherwise a backspace drops the last character
        /// ("10.5" becomes "10.") and other input is appended.
        /// </summary>
        void AppendText(string appendText)
        {
            if (string.IsNullOrEmpty(appendText))
                return;

            if (IsDefaultText(mDimension, mTempText))
            {
                // replace it with append text
                if (appendText == BACKSPACE)
                    mTempText = string.Empty;
                else
                    mTempText = appendText;
            }
            else if (appendText == BACKSPACE && mTempText.Length > 0)
            {
                // remove last character
                mTempText = mTempText.Remove(mTempText.Length - 1);
            }
            else
            {
                // append the content
                mTempText += appendText;
            }

            // When customer input,do not selectall text
            mSelectTextAll = false;
        }

        /// <summary>
        /// True when the text equals the plain text read at construction.
        /// </summary>
        bool IsDefaultText(AnnotativeDimension dimension, string text)
        {
            return mOriginalText == text;
        }

        AnnotativeDimension mDimension = null;
        TextBlock mTextBlock = null;
        bool mAdvised = false;
        bool mIsSuspend = false;

        string mRTFString = string.Empty;
        string mOriginalText = string.Empty;
        /// <summary>
        /// The last rectangle sent to the box, used by OutOfControl and by
        /// MakeSureEditBoxOverlayTextBlock to detect movement.
        /// </summary>
        Rectangle mLatestControlPosition = new Rectangle();
        string mTempText = string.Empty;

        InPlaceEditChangeStyleEventContext mLatestStyle = null;
        /// <summary>
        /// Together with mSelectTextAll, this sets Straightway on the next show.
        /// </summary>
        bool mTheFirstTimeShow = true;
        bool mSelectTextAll = true;
    }
}
