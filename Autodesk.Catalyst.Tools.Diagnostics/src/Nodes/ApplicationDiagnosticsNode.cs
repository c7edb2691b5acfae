/*
 * Adds an "Application" node to the diagnostics tree whose operations menu offers a forced garbage
 * collection and three presets that resize the main MDI window. GetOperations appends four entries
 * after the base class's entries, each pairing a resource label with a handler. Each resize
 * handler passes a fixed pixel size to NewSize. NewSize sizes the parent window so that the active
 * document's window, not the outer frame, ends up at that size. The node has no children.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Shapes;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Profiles;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Shapes.Objects;
using Autodesk.Catalyst.Tools.Diagnostics.Nodes;
using Autodesk.Catalyst.Components;

namespace Autodesk.Catalyst.Tools.Diagnostics.Nodes
{
    //ApplicationDiagnosticsNode is responsible mainly for all functions related to the overall Application and main window
    public class ApplicationDiagnosticsNode : DiagnosticsNode
    {
        public ApplicationDiagnosticsNode()
            : base("Application")
        {
        }


        public void OnOperationGarbageCollect(object sender, EventArgs e)
        {
            // Forces a full collection of all generations so memory use can be checked from the
            // diagnostics UI.
            GC.Collect();
        }

        //NewSize receives a width and height in pixels and resizes the app to this size accounting for any open views
        public void NewSize(int width, int height)
        {
            // The parent size is read before the document check, but it is only used when a
            // document is open.
            System.Drawing.Size oldSize = Components.Framework.Global.Application.MDIParent.Size;

            // With no open document there is no inner window to measure, so the call does nothing.
            if (Components.Framework.Global.Application.ActiveDocument != null)
            {
                System.Drawing.Size currentPt = Components.Framework.Global.Application.ActiveDocument.DefaultWindow.Size;

                // The difference is the space the parent adds around the document window. For
                // example, a parent of 1600×1000 and a window of 1500×850 give a difference of
                // 100×150, so a request for 1920×1080 sets the parent to 2020×1230.
                System.Drawing.Size delta = oldSize - currentPt;

                System.Drawing.Size newSize = new System.Drawing.Size(width, height) + delta;

                Components.Framework.Global.Application.MDIParent.Size = newSize;
            }
        }
        public void OnSetSize1080(object sender, EventArgs e)
        {
            NewSize(1920, 1080);
        }
        public void OnSetSize720(object sender, EventArgs e)
        {
            NewSize(1280, 720);

        }
        public void OnSetSizeSD(object sender, EventArgs e)
        {
            NewSize(720, 480);
        }

        public override void LoadChildren()
        {
            // The application node has no child nodes, so loading only empties the list.
            Nodes.Clear();
        }

        public override void GetOperations(List<DiagnosticNodeOperation> operations)
        {
            // The base class entries come first, and this node's entries are added after them in
            // menu order.
            base.GetOperations(operations);

            DiagnosticNodeOperation garbageCollect =
                new DiagnosticNodeOperation();

            garbageCollect.DisplayText = Autodesk.Catalyst.Tools.Diagnostics.Properties.Resources.OperationGC;
            garbageCollect.Callback = new EventHandler(OnOperationGarbageCollect);

            operations.Add(garbageCollect);

            DiagnosticNodeOperation resize1080 =
                new DiagnosticNodeOperation();

            resize1080.DisplayText = Autodesk.Catalyst.Tools.Diagnostics.Properties.Resources.ResizeApp1080;
            resize1080.Callback = new EventHandler(OnSetSize1080);

            operations.Add(resize1080);

            DiagnosticNodeOperation resize720 =
                new DiagnosticNodeOperation();

            resize720.DisplayText = Autodesk.Catalyst.Tools.Diagnostics.Properties.Resources.ResizeApp720;
            resize720.Callback = new EventHandler(OnSetSize720);

            operations.Add(resize720);

            DiagnosticNodeOperation resizeSD =
                new DiagnosticNodeOperation();

            resizeSD.DisplayText = Autodesk.Catalyst.Tools.Diagnostics.Properties.Resources.ResizeAppSD;
            resizeSD.Callback = new EventHandler(OnSetSizeSD);

            operations.Add(resizeSD);
        }
    }
}
