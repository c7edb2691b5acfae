/*
 * Translates raw Windows mouse-move and mouse-wheel messages into the application's own mouse
 * events before they are dispatched. Each handled message becomes a MouseEventArgs at the current
 * cursor position. That is wrapped in a MouseEventContext built with the application as both of
 * its first two arguments, and fired through the application's event manager. Only wheel messages
 * can be consumed.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.UI.Common.Model
{
    #region MDIMessageFilter

    internal class MDIMessageFilter : IMessageFilter
    {
        private const int WM_MOUSEMOVE = 0x0200;
        private const int WM_MOUSEWHEEL = 0x020A;

        /// <summary>
        /// Application whose EventManager receives the fired events; set once in the constructor.
        /// </summary>
        Application mApplication;

        #region Construction

        public MDIMessageFilter(Application application)
        {
            mApplication = application;
        }

        #endregion

        public Application Application
        {
            get { return mApplication; }
        }

        #region IMessageFilter

        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            bool retVal = false;

            switch (m.Msg)
            {
                case WM_MOUSEMOVE:
                {
                    // A document window hands on the moves over it itself, in its coordinates.
                    if (Control.FromHandle(m.HWnd) is Components.Interfaces.UI.IClientMDIChild)
                    {
                        break;
                    }
                    // Cursor.Position gives screen coordinates, not the client coordinates packed
                    // in the message's LParam.
                    MouseEventArgs args = new MouseEventArgs(
                                                MouseButtons.None,
                                                0,
                                                Cursor.Position.X,
                                                Cursor.Position.Y,
                                                0);

                    MouseEventContext context = new MouseEventContext(Application, Application, args);

                    Application.EventManager.MouseEvents.FireMouseMove(context);
                    break;
                }
                case WM_MOUSEWHEEL:
                {
                    // The signed wheel delta sits in the high word of WParam. The mask drops the
                    // key flags in the low word and the arithmetic shift keeps the sign, so
                    // 0x00780000 yields 120 and 0xFF880000 yields -120.
                    int wheelData = unchecked((int)((long)m.WParam & 0xFFFF0000)) >> 16;

                    MouseEventArgs args = new MouseEventArgs(
                                                MouseButtons.Middle,
                                                0,
                                                Cursor.Position.X,
                                                Cursor.Position.Y,
                                                wheelData);

                    MouseEventContext context = new MouseEventContext(Application, Application, args);

                    Application.EventManager.MouseEvents.FireMouseWheel(context); 
                    // Returning Handled lets a handler consume the wheel message, so the window
                    // under the cursor does not also act on it.
                    retVal = context.Handled;
                    break;
                }
            }

            return retVal;
        }

        #endregion
    }

    #endregion
}
