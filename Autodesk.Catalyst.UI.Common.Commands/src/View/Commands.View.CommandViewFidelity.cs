/*
 * Drives the display rendering quality from a ribbon slider. Fidelity reads and writes
 * RenderingQuality in the display plug-in settings, which are fetched once into a static field.
 * Executing the command copies the slider value into that setting between a Before and an After
 * view-fidelity event, labels the slider by quality band, and asks the active model document to
 * draw later. OnUpdateUI copies the setting back into the slider.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Display.PlugIn;
using PluginSettings = Autodesk.Catalyst.Components.Display.PlugIn.Settings;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Properties;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Display.Events;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    #region CommandViewFidelity

    public class CommandViewFidelity : CommandForModel
    {
        /// <summary>
        /// Static, so the settings entry is looked up once, when the class is first used, and
        /// shared by every instance and by the static Fidelity property.
        /// </summary>
        private static PluginSettings _kSettings = Application.ApplicationInstance.Settings[Names.Settings.DisplaySettings.UniqueIdentifier] as PluginSettings;
        #region Construction
        public CommandViewFidelity(Application application)
            : base(application)
        {
        }
        #endregion

        #region Command Methods
        public override bool IsExclusive()
        {
            return false;
        }

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandViewFidelity; }
        }

        #endregion

        public static float Fidelity
        {
            set { _kSettings.RenderingQuality = value; }

            get { return (float)_kSettings.RenderingQuality; }
        }

        protected override void OnExecute()
        {
            RibbonControlSlider ribbonControlSlider = ExecuteContext as RibbonControlSlider;
            // Only a slider as the execute context carries a value, so any other invocation
            // returns at once.
            if (ribbonControlSlider == null)
                return;

            // The Before event carries the old fidelity and the After event the new one, so
            // listeners see both values.
            ViewFidelityEventContext context = new ViewFidelityEventContext(Fidelity, EventTiming.Before); ;

            Autodesk.Catalyst.Components.Display.PlugIn.PlugIn.Instance.ViewFidelityEvents.FireViewFidelityChanged(context);

            Fidelity = (float)ribbonControlSlider.Value;

            context = new ViewFidelityEventContext(Fidelity, EventTiming.After);
            
            Autodesk.Catalyst.Components.Display.PlugIn.PlugIn.Instance.ViewFidelityEvents.FireViewFidelityChanged(context);

            // Bands: [0, 0.25) Rough, [0.25, 0.5) Medium, [0.5, 0.75) Smooth, [0.75, 1] Smoother.
            // For example, 0.6 reads Smooth, and a value outside 0 to 1 clears the text.
            if (Fidelity >= 0 && Fidelity < 0.25)
                ribbonControlSlider.Text = Resources.ViewFidelityRough;
            else if (Fidelity >= 0.25 && Fidelity < 0.5)
                ribbonControlSlider.Text = Resources.ViewFidelityMedium;
            else if (Fidelity >= 0.5 && Fidelity < 0.75)
                ribbonControlSlider.Text = Resources.ViewFidelitySmooth;
            else if (Fidelity >= 0.75 && Fidelity <= 1.0)
                ribbonControlSlider.Text = Resources.ViewFidelitySmoother;
            else
            {
                ribbonControlSlider.Text = string.Empty;
            }

            ModelDocument doc = Application.ApplicationInstance.ActiveDocument as ModelDocument;
            if (doc != null)
            {
                doc.DrawLater();
            }
        }

        public override void OnUpdateUI()
        {
            base.OnUpdateUI();

            RibbonControlSlider ribbonControlSlider = Application.ControlManager.LookUpRibbonControlByCommand(this) as RibbonControlSlider;

            if (ribbonControlSlider != null)
            {
                ribbonControlSlider.Value = (double)Fidelity;
            }
        }
    }
    #endregion
}
