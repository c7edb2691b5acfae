/*
 * Runs rich-text edits and queries through shared static fields of RTFConvertorSTA, such as
 * applying a font style, size, colour or name, and reading plain or wrapped text or font
 * attributes back. Every use of those fields happens under mConvertLock, so one request's inputs
 * and results are not mixed with another's. A caller on a single-threaded apartment thread calls
 * the RTFConvertorSTA method directly. Any other caller gets its own STAThread from GetThread,
 * records the operation in Type, stores the inputs, sets MainThreadSignal and blocks on
 * ChildThreadSignal before reading the result fields. The four font getters also remember their
 * last input and result. GetLineNumber, and GetTextFromRTF on STA threads, use RichTextBox
 * controls directly.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Windows.Markup;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows;

namespace Autodesk.Catalyst.Components.Core.Utility
{
    public static class RTFConvertor
    {
        /// <summary>
        /// Maps each requesting thread to its STAThread. Entries are added on first use and never
        /// removed, so an entry outlives its requesting thread.
        /// </summary>
        private static Dictionary<Thread, STAThread> mThreadLookUp = new Dictionary<Thread, STAThread>();
        /// <summary>
        /// Holds one RichTextBox for each STA caller of GetTextFromRTF, reused on later calls from
        /// that thread and never removed.
        /// </summary>
        private static Dictionary<Thread, RichTextBox> mSThreadTextBoxes = new Dictionary<Thread, RichTextBox>();
        // Guards the shared RTFConvertorSTA fields and the caches from one request to its result.
        private static readonly object mConvertLock = new object();

        /// <summary>
        /// Returns the requester's STAThread, creating it on the first call, or null if its
        /// WorkerThread has stopped. Only the lookup is under the mThreadLookUp lock; the liveness
        /// check runs outside it.
        /// </summary>
        private static STAThread GetThread()
        {
            // Get the thread for the current request
            Thread requester = Thread.CurrentThread;
            STAThread workingThread = null;
            lock (mThreadLookUp)
            {
                // if there is no existing thread, create a new one
                bool keyExists = mThreadLookUp.TryGetValue(requester, out workingThread);
                if (!keyExists)
                {
                    workingThread = new STAThread();
                    mThreadLookUp.Add(requester, workingThread);
                }
            }

            // A dead worker is not replaced: its entry stays in mThreadLookUp, so every later call
            // from the same requester also gets null, and callers return their fallback values.
            if (!workingThread.WorkerThread.IsAlive || workingThread.WorkerThread.ThreadState == ThreadState.Stopped)
                return null;

            return workingThread;
        }

        /// <summary>
        /// Hands sRTFText and text to RTFConvertorSTA and returns RTFString, or String.Empty if
        /// this thread's worker has stopped.
        /// </summary>
        public static string ApplyText(string sRTFText, string text)
        {
            lock (mConvertLock)
            {
                Thread currentThread = Thread.CurrentThread;
                // On an STA thread the work is done inline, with no handoff.
                if (currentThread.GetApartmentState() == ApartmentState.STA)
                {
                    RTFConvertorSTA.RTFText = sRTFText;
                    RTFConvertorSTA.Text = text;
                    RTFConvertorSTA.ApplyText();
                }
                else
                {
                    STAThread workingThread = GetThread();
                    if (workingThread == null)
                        return String.Empty;
                    workingThread.Type = STAThread.ThreadType.ApplyText;
                    // Inputs are written before MainThreadSignal is set, because anything woken by
                    // the signal can read them at once; the held lock stops another request from
                    // overwriting them.
                    RTFConvertorSTA.RTFText = sRTFText;
                    RTFConvertorSTA.Text = text;
                    workingThread.MainThreadSignal.Set();
                    // WaitOne has no timeout, so this call, and mConvertLock with it, stays
                    // blocked until ChildThreadSignal is set.
                    workingThread.ChildThreadSignal.WaitOne();
                }
                // Read inside the lock, so the value belongs to this request.
                return RTFConvertorSTA.RTFString;
            }
        }

        /// <summary>
        /// Create an RTF text by combining the RTF style and an RTF content text.
        /// Note: RTF style is the RTF text that only contains the style but not the actual text.
        /// for example, the style RTF text can be "{\rtf1\ansi\deff0{\fonttbl{\f0\fnil\fcharset0 Arial;}}{\colortbl ;\red0\green0\blue0;}`plain1}".
        /// </summary>
        public static string Combin(string styleRTFText, string contentRTFText)
        {
            // GetText and ApplyText each take mConvertLock separately. The plain text is held in a
            // local, so another thread running between the two calls cannot change what gets
            // applied.
            string text = GetText(contentRTFText);
            return ApplyText(styleRTFText, text);
        }

        /// <summary>
        /// Same handoff as ApplyText; the style travels in RTFConvertorSTA.FontStyle.
        /// </summary>
        public static string ApplyFontStyle(string sRTFText, System.Drawing.FontStyle style)
        {
            lock (mConvertLock)
            {
                Thread currentThread = Thread.CurrentThread;
                if (currentThread.GetApartmentState() == ApartmentState.STA)
                {
                    RTFConvertorSTA.RTFText = sRTFText;
                    RTFConvertorSTA.FontStyle = style;
                    RTFConvertorSTA.ApplyFontStyle();
                }
                else
                {
                    STAThread workingThread = GetThread();
                    if (workingThread == null)
                        return String.Empty;
                    workingThread.Type = STAThread.ThreadType.ApplyFontStyle;
                    RTFConvertorSTA.RTFText = sRTFText;
                    RTFConvertorSTA.FontStyle = style;
                    workingThread.MainThreadSignal.Set();
                    workingThread.ChildThreadSignal.WaitOne();
                }
                return RTFConvertorSTA.RTFString;
            }
        }

        /// <summary>
        /// Same handoff as ApplyText; the size travels in RTFConvertorSTA.FontSize.
        /// </summary>
        public static string ApplyFontSize(string sRTFText, float fontSize)
        {
            lock (mConvertLock)
            {
                Thread currentThread = Thread.CurrentThread;
                if (currentThread.GetApartmentState() == ApartmentState.STA)
                {
                    RTFConvertorSTA.RTFText = sRTFText;
                    RTFConvertorSTA.FontSize = fontSize;
                    RTFConvertorSTA.ApplyFontSize();
                }
                else
                {
                    STAThread workingThread = GetThread();
                    if (workingThread == null)
                        return String.Empty;
                    workingThread.Type = STAThread.ThreadType.ApplyFontSize;
                    RTFConvertorSTA.RTFText = sRTFText;
                    RTFConvertorSTA.FontSize = fontSize;
                    workingThread.MainThreadSignal.Set();
                    workingThread.ChildThreadSignal.WaitOne();
                }
                return RTFConvertorSTA.RTFString;
            }
        }

        /// <summary>
        /// Same handoff as ApplyText; the colour travels in RTFConvertorSTA.FontColor.
        /// </summary>
        public static string ApplyFontColor(string sRTFText, System.Drawing.Color fontColor)
        {
            lock (mConvertLock)
            {
                Thread currentThread = Thread.CurrentThread;
                if (currentThread.GetApartmentState() == ApartmentState.STA)
                {
                    RTFConvertorSTA.RTFText = sRTFText;
                    RTFConvertorSTA.FontColor = fontColor;
                    RTFConvertorSTA.ApplyFontColor();
                }
                else
                {
                    STAThread workingThread = GetThread();
                    if (workingThread == null)
                        return String.Empty;
                    workingThread.Type = STAThread.ThreadType.ApplyFontColor;
                    RTFConvertorSTA.RTFText = sRTFText;
                    RTFConvertorSTA.FontColor = fontColor;
                    workingThread.MainThreadSignal.Set();
                    workingThread.ChildThreadSignal.WaitOne();
                }
                return RTFConvertorSTA.RTFString;
            }
        }

        /// <summary>
        /// Same handoff as ApplyText; the name travels in RTFConvertorSTA.FontName.
        /// </summary>
        public static string ApplyFontName(string sRTFText, string fontName)
        {
            lock (mConvertLock)
            {
                Thread currentThread = Thread.CurrentThread;
                if (currentThread.GetApartmentState() == ApartmentState.STA)
                {
                    RTFConvertorSTA.RTFText = sRTFText;
                    RTFConvertorSTA.FontName = fontName;
                    RTFConvertorSTA.ApplyFontName();
                }
                else
                {
                    STAThread workingThread = GetThread();
                    if (workingThread == null)
                        return String.Empty;
                    workingThread.Type = STAThread.ThreadType.ApplyFontName;
                    RTFConvertorSTA.RTFText = sRTFText;
                    RTFConvertorSTA.FontName = fontName;
                    workingThread.MainThreadSignal.Set();
                    workingThread.ChildThreadSignal.WaitOne();
                }
                return RTFConvertorSTA.RTFString;
            }
        }

        /// <summary>
        /// Text is the output here, though ApplyText uses it as input; it is read inside the lock,
        /// so it is this request's result.
        /// </summary>
        public static string GetText(string sRTFText)
        {
            lock (mConvertLock)
            {
                Thread currentThread = Thread.CurrentThread;
                if (currentThread.GetApartmentState() == ApartmentState.STA)
                {
                    RTFConvertorSTA.RTFText = sRTFText;
                    RTFConvertorSTA.GetText();
                }
                else
                {
                    STAThread workingThread = GetThread();
                    if (workingThread == null)
                        return String.Empty;
                    workingThread.Type = STAThread.ThreadType.GetText;
                    RTFConvertorSTA.RTFText = sRTFText;
                    workingThread.MainThreadSignal.Set();
                    workingThread.ChildThreadSignal.WaitOne();
                }
                return RTFConvertorSTA.Text;
            }
        }

        /// <summary>
        /// PixelWidth is stored along with the RTF before the handoff, and the result again comes
        /// back in Text.
        /// </summary>
        public static string GetWrappedText(string sRTFText, int pixelWidth)
        {
            lock (mConvertLock)
            {
                Thread currentThread = Thread.CurrentThread;
                if (currentThread.GetApartmentState() == ApartmentState.STA)
                {
                    RTFConvertorSTA.RTFText = sRTFText;
                    RTFConvertorSTA.PixelWidth = pixelWidth;
                    RTFConvertorSTA.GetWrappedText();
                }
                else
                {
                    STAThread workingThread = GetThread();
                    if (workingThread == null)
                        return String.Empty;
                    workingThread.Type = STAThread.ThreadType.GetWrappedText;
                    RTFConvertorSTA.RTFText = sRTFText;
                    RTFConvertorSTA.PixelWidth = pixelWidth;
                    workingThread.MainThreadSignal.Set();
                    workingThread.ChildThreadSignal.WaitOne();
                }
                return RTFConvertorSTA.Text;
            }
        }

        /// <summary>
        /// Unlike GetText, an STA caller here bypasses mConvertLock and RTFConvertorSTA and
        /// converts with its own RichTextBox; only other threads take the shared worker path.
        /// </summary>
        public static string GetTextFromRTF(string sRTFText)
        {
            Thread currentThread = Thread.CurrentThread;
            if(currentThread.GetApartmentState() == ApartmentState.STA)
            {
                RichTextBox textBox;

                // The dictionary is shared across threads, so lookup and insert are locked. Each
                // box is then used only by its owning thread, outside the lock.
                lock(mSThreadTextBoxes)
                {
                    if(!mSThreadTextBoxes.TryGetValue(currentThread, out textBox))
                    {
                        textBox = new RichTextBox();
                        mSThreadTextBoxes.Add(currentThread, textBox);
                    }
                }

                // Assigning Rtf loads the RTF into the box, and Text then yields its plain
                // characters.
                textBox.Rtf = sRTFText;
                return textBox.Text;
            }
            else
            {
                lock (mConvertLock)
                {
                    STAThread workingThread = GetThread();
                    if(workingThread == null)
                        return String.Empty;
                    // Non-STA requests reuse the GetText operation, so they get the same result
                    // GetText would.
                    workingThread.Type = STAThread.ThreadType.GetText;
                    RTFConvertorSTA.RTFText = sRTFText;
                    workingThread.MainThreadSignal.Set();
                    workingThread.ChildThreadSignal.WaitOne();
                    return RTFConvertorSTA.Text;
                }
            }
        }

        /// <summary>
        /// Single-entry cache for GetFontStyle. The key starts as null, so GetFontStyle(null)
        /// returns Regular at once without any conversion.
        /// </summary>
        private static string RTFTextFontStyleCache = null;
        private static System.Drawing.FontStyle FontStyleCache = System.Drawing.FontStyle.Regular;

        public static System.Drawing.FontStyle GetFontStyle(string sRTFText)
        {
            lock (mConvertLock)
            {
                // String == compares contents, so an equal string built elsewhere still hits the
                // cache.
                if (RTFTextFontStyleCache == sRTFText)
                    return FontStyleCache;
                Thread currentThread = Thread.CurrentThread;
                if (currentThread.GetApartmentState() == ApartmentState.STA)
                {
                    RTFConvertorSTA.RTFText = sRTFText;
                    RTFConvertorSTA.GetFontStyle();
                }
                else
                {
                    STAThread workingThread = GetThread();
                    // The fallback returns before the cache is written, so a stopped worker leaves
                    // the cache unchanged.
                    if (workingThread == null)
                        return System.Drawing.FontStyle.Regular;
                    workingThread.Type = STAThread.ThreadType.GetFontStyle;
                    RTFConvertorSTA.RTFText = sRTFText;
                    workingThread.MainThreadSignal.Set();
                    workingThread.ChildThreadSignal.WaitOne();
                }
                // The key and value are stored together under the lock, so a hit always returns
                // the style computed for that same string.
                RTFTextFontStyleCache = sRTFText;
                FontStyleCache = RTFConvertorSTA.FontStyle;
                return FontStyleCache;
            }
        }

        /// <summary>
        /// Single-entry cache for GetFontSize. A null argument hits the initial entry and returns
        /// 0.0f, the same as the stopped-worker fallback.
        /// </summary>
        private static string RTFTextFontSizeCache = null;
        private static float FontSizeCache = 0.0f;

        public static float GetFontSize(string sRTFText)
        {
            lock (mConvertLock)
            {
                if (RTFTextFontSizeCache == sRTFText)
                    return FontSizeCache;
                Thread currentThread = Thread.CurrentThread;
                if (currentThread.GetApartmentState() == ApartmentState.STA)
                {
                    RTFConvertorSTA.RTFText = sRTFText;
                    RTFConvertorSTA.GetFontSize();
                }
                else
                {
                    STAThread workingThread = GetThread();
                    if (workingThread == null)
                        return 0;
                    workingThread.Type = STAThread.ThreadType.GetFontSize;
                    RTFConvertorSTA.RTFText = sRTFText;
                    workingThread.MainThreadSignal.Set();
                    workingThread.ChildThreadSignal.WaitOne();
                }
                RTFTextFontSizeCache = sRTFText;
                FontSizeCache = RTFConvertorSTA.FontSize;
                return FontSizeCache;
            }
        }

        /// <summary>
        /// Single-entry cache for GetFontColor. A null argument hits the initial entry and returns
        /// the default Color value, while a stopped worker returns Black.
        /// </summary>
        private static System.Drawing.Color FontColorCache = new System.Drawing.Color();
        private static string RTFTextFontColorCache = null;

        public static System.Drawing.Color GetFontColor(string sRTFText)
        {
            lock (mConvertLock)
            {
                if (RTFTextFontColorCache == sRTFText)
                    return FontColorCache;
                Thread currentThread = Thread.CurrentThread;
                if (currentThread.GetApartmentState() == ApartmentState.STA)
                {
                    RTFConvertorSTA.RTFText = sRTFText;
                    RTFConvertorSTA.GetFontColor();
                }
                else
                {
                    STAThread workingThread = GetThread();
                    if (workingThread == null)
                        return System.Drawing.Color.Black;
                    workingThread.Type = STAThread.ThreadType.GetFontColor;
                    RTFConvertorSTA.RTFText = sRTFText;
                    workingThread.MainThreadSignal.Set();
                    workingThread.ChildThreadSignal.WaitOne();
                }
                RTFTextFontColorCache = sRTFText;
                FontColorCache = RTFConvertorSTA.FontColor;
                return FontColorCache;
            }
        }

        /// <summary>
        /// Lays sRTFText out in a new RichTextBox that is pixcelWidth wide and returns what
        /// SendMessage gives for message 0x0BA on its handle. It takes no lock and uses no worker,
        /// so it runs on whichever thread calls it.
        /// </summary>
        public static int GetLineNumber(string sRTFText, int pixcelWidth)
        {
            RichTextBox contentTextBox = new RichTextBox();
            contentTextBox.Width = pixcelWidth;
            contentTextBox.Height = 5000;
            contentTextBox.Rtf = sRTFText;
            // Reading Handle creates the control's window if it does not exist yet, so the message
            // reaches a window that already holds the RTF.
            int lineCount = Autodesk.Catalyst.Components.Core.Win32.User32.SendMessage(contentTextBox.Handle, 0x0BA, 0, 0);
            return lineCount;
        }

        /// <summary>
        /// Single-entry cache for GetFontName. A null argument hits the initial entry and returns
        /// null, while a stopped worker returns String.Empty.
        /// </summary>
        private static string RTFTextFontNameCache = null;
        private static string FontNameCache = null;

        public static string GetFontName(string sRTFText)
        {
            lock (mConvertLock)
            {
                if (RTFTextFontNameCache == sRTFText)
                    return FontNameCache;
                Thread currentThread = Thread.CurrentThread;
                if (currentThread.GetApartmentState() == ApartmentState.STA)
                {
                    RTFConvertorSTA.RTFText = sRTFText;
                    RTFConvertorSTA.GetFontName();
                }
                else
                {
                    STAThread workingThread = GetThread();
                    if (workingThread == null)
                        return String.Empty;
                    workingThread.Type = STAThread.ThreadType.GetFontName;
                    RTFConvertorSTA.RTFText = sRTFText;
                    workingThread.MainThreadSignal.Set();
                    workingThread.ChildThreadSignal.WaitOne();
                }
                // The cache is written only after a completed conversion, never on the fallback
                // path.
                RTFTextFontNameCache = sRTFText;
                FontNameCache = RTFConvertorSTA.FontName;
                return FontNameCache;
            }
        }
    }
}
