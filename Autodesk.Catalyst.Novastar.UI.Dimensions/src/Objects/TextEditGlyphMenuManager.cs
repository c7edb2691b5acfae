/*
 * Shows a small glyph menu of ribbon buttons whenever a context menu is raised for dimension text
 * or for dimension precision. Advice hooks a handler onto the application's context-menu show
 * event and UnAdvice unhooks it, so the two must be called in pairs. The handler accepts only a
 * trigger whose display is a TextOptionsHUD. It builds either the edit/reset text buttons or one
 * button per decimal precision for that HUD's dimension, and shows them in a DimensionGlyphMenu at
 * the menu's parent rectangle. Buttons are created on the first show and kept in fields; later
 * shows reuse them, changing only their Tag and, for precision, their labels.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Contexts;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.UI.Dimensions.HUDs;
using Autodesk.Catalyst.Novastar.UI.Dimensions.Menus;
using Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Dimensions.Properties;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Objects
{
    public class TextEditGlyphMenuManager
    {
        #region Private Fields

        private Application mApplication;
        /// <summary>
        /// Built lazily on the first text menu and reused afterwards. Their Tag is reassigned on
        /// every show, so the command handler always sees the dimension of the latest menu.
        /// </summary>
        private RibbonControlButton mEditTextButton;
        private RibbonControlButton mResetTextButton;
        /// <summary>
        /// Null until the first precision menu. It then holds PRECISION_COUNT buttons, and the list
        /// index equals the number of decimals shown on each button.
        /// </summary>
        private List<RibbonControlButton> mPrecisionButtons;

        #endregion

        #region Cunstructor

        public TextEditGlyphMenuManager(Application application)
        {
            mApplication = application;
        }

        #endregion

        #region Public Methods

        public Application Application
        {
            get { return mApplication; }
        }

        /// <summary>
        /// Subscribing twice adds the handler twice under normal C# event semantics, so each show
        /// would build and display the menu twice.
        /// </summary>
        public void Advice()
        {
            ContextMenuEvents contextMenuEvents = mApplication.EventManager.ContextMenuEvents;
            contextMenuEvents.OnContextMenuEventShow += contextMenuEvents_OnContextMenuEventShow;
        }

        /// <summary>
        /// Looks up the same event through the application and removes the handler that Advice
        /// added.
        /// </summary>
        public void UnAdvice()
        {
            ContextMenuEvents contextMenuEvents = mApplication.EventManager.ContextMenuEvents;
            contextMenuEvents.OnContextMenuEventShow -= contextMenuEvents_OnContextMenuEventShow;
        }

        #endregion Public methods

        #region Text edit handler

        /// <summary>
        /// Dispatches on the runtime type of the source. The two branches differ only in which
        /// builder fills the menu; any other source is ignored.
        /// </summary>
        private void contextMenuEvents_OnContextMenuEventShow(ContextMenuEventShowContext context)
        {
            if (context.Source is ContextMenuDimensionTextSource)
            {
                ContextMenuDimensionTextSource contextMenuDimensionTextSource = context.Source as ContextMenuDimensionTextSource;
                if (contextMenuDimensionTextSource == null)
                {
                    return;
                }

                // The dimension is reached only through the trigger's HUD, so a missing trigger or
                // HUD means there is nothing to edit and no menu is shown.
                if (context.Trigger == null)
                {
                    return;
                }

                ContextMenuHeadsUpDisplayTrigger nHeadsUpDisplayTrigger = context.Trigger as ContextMenuHeadsUpDisplayTrigger;
                if (nHeadsUpDisplayTrigger.HeadsUpDisplay == null)
                {
                    return;
                }

                TextOptionsHUD textOptionsHUD = nHeadsUpDisplayTrigger.HeadsUpDisplay as TextOptionsHUD;
                if (textOptionsHUD == null)
                {
                    return;
                }

                // A fresh glyph menu is built for every show, while the buttons placed in it are
                // the shared, reused instances.
                DimensionGlyphMenu dimensionGlyphMenu = new DimensionGlyphMenu(context);
                RibbonControls ribbonControls = CreateTextEditMenu(textOptionsHUD.Dimension);
                dimensionGlyphMenu.SetRibbonControls(ribbonControls);
                dimensionGlyphMenu.Show(context.ParentRectangle);
            }
            else if (context.Source is ContextMenuDimensionPrecisionSource)
            {
                ContextMenuDimensionPrecisionSource contextMenuDimensionPrecisionSource = context.Source as ContextMenuDimensionPrecisionSource;
                if (contextMenuDimensionPrecisionSource == null)
                {
                    return;
                }

                if (context.Trigger == null)
                {
                    return;
                }

                ContextMenuHeadsUpDisplayTrigger nHeadsUpDisplayTrigger = context.Trigger as ContextMenuHeadsUpDisplayTrigger;
                if (nHeadsUpDisplayTrigger.HeadsUpDisplay == null)
                {
                    return;
                }

                TextOptionsHUD textOptionsHUD = nHeadsUpDisplayTrigger.HeadsUpDisplay as TextOptionsHUD;
                if (textOptionsHUD == null)
                {
                    return;
                }

                DimensionGlyphMenu dimensionGlyphMenu = new DimensionGlyphMenu(context);
                RibbonControls ribbonControls = CreatePrecisionMenu(textOptionsHUD.Dimension);
                dimensionGlyphMenu.SetRibbonControls(ribbonControls);
                dimensionGlyphMenu.Show(context.ParentRectangle);
            }
        }

        private RibbonControls CreateTextEditMenu(AnnotativeDimension dimension)
        {
            RibbonControls ribbonControls = new RibbonControls();

            // Buttons can only be created from the control context registered under this
            // identifier. If that context is absent, an empty collection is returned and an empty
            // menu is shown.
            String uniqueIdentifier = Globals.UniqueIdentifier;

            if (mApplication.ControlManager.ControlContexts.Contains(uniqueIdentifier))
            {
                ControlContext controlContext = mApplication.ControlManager.ControlContexts[uniqueIdentifier];

                // Text, icon, handler, size and orientation are set only on creation; afterwards
                // only the Tag changes.
                if (mEditTextButton == null)
                {

                    mEditTextButton = controlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandEditDimensionText);
                    mEditTextButton.Text = Resources.EditDimensionText;
                    mEditTextButton.Icon = Statics.EditText;
                    mEditTextButton.Handler = mApplication.CommandManager.Commands[Globals.CommandEditDimensionText];
                    mEditTextButton.RibbonControlSize = RibbonControlSize.RegularSize;
                    mEditTextButton.Orientation = RibbonControlButton.LayOutOrientation.Horizontal;
                }

                // The Tag carries the target dimension to the command bound as Handler.
                mEditTextButton.Tag = dimension;
                ribbonControls.Add(mEditTextButton);

                if (mResetTextButton == null)
                {
                    mResetTextButton = controlContext.ControlDefinitions.CreateRibbonControlButton(Globals.CommandResetDimensionText);
                    mResetTextButton.Text = Resources.ResetDimensionText;
                    mResetTextButton.Icon = Statics.ResetText;
                    mResetTextButton.Handler = mApplication.CommandManager.Commands[Globals.CommandResetDimensionText];
                    mResetTextButton.RibbonControlSize = RibbonControlSize.RegularSize;
                    mResetTextButton.Orientation = RibbonControlButton.LayOutOrientation.Horizontal;
                }

                mResetTextButton.Tag = dimension;
                ribbonControls.Add(mResetTextButton);
            }

            return ribbonControls;
        }

#endregion

#region Precision Handler

        private RibbonControls CreatePrecisionMenu(AnnotativeDimension dimension)
        {
            RibbonControls ribbonControls = new RibbonControls();

            String uniqueIdentifier = Globals.UniqueIdentifier;
            // Serves both as the loop counter and as the decimal count passed to the formatter.
            // Button i therefore always shows i decimals.
            Int32 precision = 0;
            if (mApplication.ControlManager.ControlContexts.Contains(uniqueIdentifier))
            {
                ControlContext controlContext = mApplication.ControlManager.ControlContexts[uniqueIdentifier];
                RibbonControlButton precisionButton = null;

                // On the first call the buttons are created with their command and layout. Later
                // calls take the else branch and only refresh the label and Tag, because the value
                // being formatted belongs to the current dimension.
                if (mPrecisionButtons == null)
                {
                    mPrecisionButtons = new List<RibbonControlButton>();

                    for (precision = 0; precision < PRECISION_COUNT; ++precision)
                    {
                        // Control identifiers run from "Precision_0" to "Precision_7". Every
                        // button shares one command, so that command must tell the buttons apart
                        // by something other than its handler.
                        precisionButton = controlContext.ControlDefinitions.CreateRibbonControlButton("Precision_" + precision.ToString());
                        precisionButton.Text = CreatePrecisionString(dimension, precision);
                        precisionButton.Handler = mApplication.CommandManager.Commands[Globals.CommandDimensionPrecision];
                        precisionButton.RibbonControlSize = RibbonControlSize.RegularSize;
                        precisionButton.Orientation = RibbonControlButton.LayOutOrientation.Horizontal;
                        precisionButton.Tag = dimension;

                        mPrecisionButtons.Add(precisionButton);
                    }
                }
                else
                {
                    // Indexes the cached list directly, which requires it to still hold
                    // PRECISION_COUNT buttons.
                    for (precision = 0; precision < PRECISION_COUNT; ++precision)
                    {
                        precisionButton = mPrecisionButtons[precision];
                        precisionButton.Text = CreatePrecisionString(dimension, precision);
                        precisionButton.Tag = dimension;
                    }
                }

                foreach (RibbonControlButton button in mPrecisionButtons)
                {
                    ribbonControls.Add(button);
                }
            }

            return ribbonControls;
        }

        /// <summary>
        /// Converts the dimension value from meters into the document's display length unit, then
        /// formats it with the fixed-point format "F" plus the precision. For example, a converted
        /// value of 12.3456 becomes "12" at precision 0 and "12.35" at precision 2. The decimal
        /// separator follows the current culture.
        /// </summary>
        private String CreatePrecisionString(AnnotativeDimension dimension, Int32 precision)
        {
            Units units = dimension.Document.Units;
            Double dimensionValue = units.ConvertLengthUnit(dimension.Value, LengthUnit.Meter, units.LengthDisplayUnit);
            String precisionString = "F" + precision.ToString();
            String label = dimensionValue.ToString(precisionString);

            return label;
        }

        #endregion

        /// <summary>
        /// Yields buttons for 0 through 7 decimals.
        /// </summary>
        private  const Int32 PRECISION_COUNT = 8;
    }
}
