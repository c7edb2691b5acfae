/*
 * Base for commands that switch the display mode of the active 3D model sheet and keep the display
 * split button in step with that mode. Derived commands call SetDisplay when executed, which sets
 * the sheet's Display and redraws. OnUpdateUI then copies Enabled onto the button and mirrors the
 * sheet's current mode into the split button's CurrentIndex. Enabled depends only on the active
 * sheet being a ModelSheet3D, and the commands report themselves as not exclusive.
 */
namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    using System;

    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces;
    using Autodesk.Catalyst.Components.Model.Objects;

    using ModelSheet3D = Autodesk.Catalyst.Components.Model.Objects.ModelSheet3D;

    internal abstract class CommandDisplayBase : Command
    {
        public CommandDisplayBase(Application application) : base(application)
        {
        }

        #region Properties

        private RibbonControlSplitButton mDisplaySplitButton;
        protected RibbonControlSplitButton DisplaySplitButton
        {
            get
            {
                // The Novastar context is tried first under the view-display identifier, then the
                // Freeway context under the shaded-with-edges identifier; if neither yields a
                // split button, the property returns null and the search repeats on the next
                // access.
                if (mDisplaySplitButton == null)
                {
                    if (this.Application.ControlManager.ControlContexts.Contains("Autodesk.Catalyst.Novastar.UI.Commands"))
                    {
                        var modelingContext = this.Application.ControlManager.ControlContexts["Autodesk.Catalyst.Novastar.UI.Commands"];

                        mDisplaySplitButton = modelingContext.ControlDefinitions.RibbonControls[Names.Commands.CommandViewDisplay] as RibbonControlSplitButton;
                    }

                    if (mDisplaySplitButton == null && this.Application.ControlManager.ControlContexts.Contains("Autodesk.Catalyst.Freeway.UI.Commands"))
                    {
                        var modelingContext = this.Application.ControlManager.ControlContexts["Autodesk.Catalyst.Freeway.UI.Commands"];

                        mDisplaySplitButton = modelingContext.ControlDefinitions.RibbonControls[Names.Commands.CommandRenderingShadedWithEdges] as RibbonControlSplitButton;
                    }
                }

                return mDisplaySplitButton;
            }
        }

        #endregion Properties

        #region Implementation

        public override bool IsExclusive()
        {
            return false;
        }

        public override void OnUpdateUI()
        {
            base.OnUpdateUI();

            if (DisplaySplitButton != null)
            {
                // The cached button's Enabled follows this command's Enabled, which is whether a
                // 3D sheet is active.
                this.DisplaySplitButton.Enabled = Enabled;
            }

            if (this.ModelDocument != null)
            {
                ModelSheet3D sheet = this.ModelDocument.ActiveSheet as ModelSheet3D;
                if (sheet != null)
                {
                    // The sheet names the control context that owns its display button, so the
                    // button updated here can differ from the cached DisplaySplitButton.
                    string commandDocId = sheet.DisplayUIIdentifier;
                    if (commandDocId != null)
                    {
                        var modelingContext = this.Application.ControlManager.ControlContexts[commandDocId];

                        // As in DisplaySplitButton, the view-display identifier is tried before
                        // the shaded-with-edges one.
                        var splitButton = modelingContext.ControlDefinitions.RibbonControls[Names.Commands.CommandViewDisplay] as RibbonControlSplitButton;

                        if (splitButton == null)
                        {
                            splitButton = modelingContext.ControlDefinitions.RibbonControls[Names.Commands.CommandRenderingShadedWithEdges] as RibbonControlSplitButton;
                        }

                        if (splitButton != null)
                        {
                            // Index positions must match the order of items in the split button;
                            // for example, a sheet in Wireframe mode sets CurrentIndex to 2, and
                            // display values not listed leave the index unchanged.
                            switch (sheet.Display)
                            {
                                case ModelSheet3D.DisplayOptions.ShadedWithEdges:
                                    {
                                        splitButton.CurrentIndex = 0; // 'Shade With Edges'
                                        break;
                                    }

                                case ModelSheet3D.DisplayOptions.WireframeHiddenLine:
                                    {
                                        splitButton.CurrentIndex = 1; // 'Hidden Edges'
                                        break;
                                    }

                                case ModelSheet3D.DisplayOptions.Wireframe:
                                    {
                                        splitButton.CurrentIndex = 2; // 'Wireframe'
                                        break;
                                    }

                                case ModelSheet3D.DisplayOptions.WireframeOcclusionCull:
                                    {
                                        splitButton.CurrentIndex = 3; // 'Occlusion'
                                        break;
                                    }

                                case ModelSheet3D.DisplayOptions.Shaded:
                                    {
                                        splitButton.CurrentIndex = 4; // 'Shaded'
                                        break;
                                    }

                                case ModelSheet3D.DisplayOptions.ShadedDepthCue:
                                    {
                                        splitButton.CurrentIndex = 5; // 'Depth Cue'
                                        break;
                                    }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True only when the active document has an active sheet that is a ModelSheet3D; a missing
        /// document, a missing sheet or any other sheet type gives false.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                Document doc = this.Application.ActiveDocument;

                if (doc != null)
                {
                    if (doc.ActiveSheet != null)
                    {
                        if (doc.ActiveSheet is ModelSheet3D)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        #endregion

        /// <summary>
        /// Null when the active document is not a ModelDocument.
        /// </summary>
        protected ModelDocument ModelDocument
        {
            get
            {
                return this.Application.ActiveDocument as ModelDocument;
            }
        }

        #region Implementation

        /// <summary>
        /// ModelDocument is dereferenced before the sheet check, so callers need a ModelDocument to
        /// be active; a non-3D sheet makes the call do nothing, and the redraw happens only after
        /// the display has changed.
        /// </summary>
        protected void SetDisplay(ModelSheet3D.DisplayOptions style)
        {
            ModelSheet3D sheet = this.ModelDocument.ActiveSheet as ModelSheet3D;
            if (sheet != null)
            {
                sheet.Display = style;
                this.ModelDocument.Draw();
            }
        }

        #endregion
    }
}
