/*
 * Builds a contextual ribbon category for the three-quarter section plane and relays angle edits
 * from it as an event. The category holds one page, and the page holds a "Section View" group with
 * a single angle spinner. The constructor resolves the control definitions from the application's
 * control context, and CreateHatchingStyleContextCategory then lazily creates the category and
 * page and links them. When the spinner reports an update, the handler reads the spinner's value
 * and raises OnAngleChanged to subscribers. The category, page and spinner are kept in fields so
 * later calls reuse them.
 */
namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Ribbons
{
    using System;
    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Novastar.UI.SectionPlanes.Commands;
    using Autodesk.Catalyst.Novastar.UI.SectionPlanes.Controls;
    using Autodesk.Catalyst.Novastar.UI.SectionPlanes.PlugIn;
    
    internal class ThreeQuarterSectionPlaneContextRibbon
    {
        /// <summary>
        /// Looks up the control context registered under Globals.UniqueIdentifier and keeps its
        /// ControlDefinitions, through which every ribbon object below is created, so that context
        /// must exist before this runs.
        /// </summary>
        public ThreeQuarterSectionPlaneContextRibbon(Autodesk.Catalyst.Components.Framework.Objects.Application application)
        {
            mApplication = application;

            ControlContext semanticContext2;
            semanticContext2 = this.mApplication.ControlManager.ControlContexts[Globals.UniqueIdentifier];
            mControlDefinitions = semanticContext2.ControlDefinitions;
        }

        public RibbonPageCategory ThreeQuarterSectionPlaneContextPageCategory
        {
            get { return mThreeQuarterSectionPlaneContextPageCategory; }
        }

        /// <summary>
        /// The category is created only once, but its text and order are reassigned and the page is
        /// added to its Pages collection on every call.
        /// </summary>
        public void CreateHatchingStyleContextCategory()
        {
            if (mThreeQuarterSectionPlaneContextPageCategory == null)
            {
                mThreeQuarterSectionPlaneContextPageCategory = mControlDefinitions.CreateRibbonPageCategory(Globals.RibbonPageCategoryContextThreeQuarterSectionPlane);
            }

            mThreeQuarterSectionPlaneContextPageCategory.Text = "Section";      // This is the header of the ribbon category
            // ushort.MaxValue is the largest order value the property can hold.
            mThreeQuarterSectionPlaneContextPageCategory.Order = ushort.MaxValue;

            // Create the page...
            if (mThreeQuarterSectionPlaneContextPage == null)
            {
                // Builds the page, its group and the spinner, and sets the page field used just
                // below.
                CreateThreeQuarterSectionPlaneContextPage();
            }

            mThreeQuarterSectionPlaneContextPageCategory.Pages.Add(mThreeQuarterSectionPlaneContextPage);

        }

        private void CreateThreeQuarterSectionPlaneContextPage()
        {
            // Setup the tab...
            if (mThreeQuarterSectionPlaneContextPage == null)
            {
                mThreeQuarterSectionPlaneContextPage = mControlDefinitions.CreateRibbonPage(Globals.RibbonPageContextThreeQuarterSectionPlane);
            }

            // Set the ribbon text specific to page...
            mThreeQuarterSectionPlaneContextPage.Text = "Section";
            mThreeQuarterSectionPlaneContextPage.KeyTip = "HC";
            mThreeQuarterSectionPlaneContextPage.Order = ushort.MaxValue;
            // Marks the page as contextual and keeps it separate rather than merged with other
            // contextual pages.
            mThreeQuarterSectionPlaneContextPage.IsContextualPage = true;
            mThreeQuarterSectionPlaneContextPage.IsMergedContextualPage = false;

            // Create the group on the page...
            Autodesk.Catalyst.Components.Controls.Objects.RibbonPageGroup group = mControlDefinitions.CreateRibbonPageGroup(Globals.RibbonThreeQuarterSectionPlaneGroup);
            group.Text = "Section View";

            Autodesk.Catalyst.Components.Controls.Objects.RibbonPageSubGroup subGroup = mControlDefinitions.CreateRibbonPageSubGroup(string.Empty);

            // Create the group's controls...
            if (mAngleSpinner == null)
            {
                mAngleSpinner = new HatchingRibbonControlSpinner(Globals.RibbonSpinnerAngle, this.mApplication, UnitType.Angle);
            }

            mAngleSpinner.Change = 1.0d;
            mAngleSpinner.Text = Statics.RibbonAngleSpinnerText;
            mAngleSpinner.ShowText = true;
            mAngleSpinner.IsEditable = true;
            // Together with Change, this lets the angle move in steps of 1 within 0 to 360.
            mAngleSpinner.Minimum = 0.0d;
            mAngleSpinner.Maximum = 360.0d;
            // The width grows by one unit per label character, so a 12-character label gives 125 +
            // 12 = 137.
            mAngleSpinner.Width = 125d + Math.Ceiling(mAngleSpinner.Text.Length * 1.0d); // Estimate a base width size for the controls to avoid string shortening
            // Spinner updates are routed to the handler below, which turns them into
            // OnAngleChanged.
            mAngleSpinner.OnSpinnerValueUpdated += HatchingRibbonControlSpinner_OnSpinnerValueUpdated;

            group.Controls.Add(mAngleSpinner);

            // Add the group to the page...
            mThreeQuarterSectionPlaneContextPage.Groups.Add(group);
        }

        /// <summary>
        /// Ignores senders that are not a HatchingRibbonControlSpinner. Otherwise it reads the
        /// spinner value as a double and passes it, with this ribbon as sender, to any
        /// OnAngleChanged subscribers.
        /// </summary>
        public void HatchingRibbonControlSpinner_OnSpinnerValueUpdated(object logicalRibbonControlSpinner)
        {
            HatchingRibbonControlSpinner spinnerControl = logicalRibbonControlSpinner as HatchingRibbonControlSpinner;

            if (spinnerControl == null)
            {
                return;
            }

            double value = (double)spinnerControl.Value;

            if (OnAngleChanged != null)
            {
                OnAngleChanged(this, value);
            }
        }

        private Autodesk.Catalyst.Components.Framework.Objects.Application mApplication;
        private Autodesk.Catalyst.Components.Controls.Objects.ControlDefinitions mControlDefinitions;
        private Autodesk.Catalyst.Components.Controls.Objects.RibbonPageCategory mThreeQuarterSectionPlaneContextPageCategory;
        private Autodesk.Catalyst.Components.Controls.Objects.RibbonPage mThreeQuarterSectionPlaneContextPage;
        private HatchingRibbonControlSpinner mAngleSpinner;

        /// <summary>
        /// Raised with the spinner's current angle after each spinner update, and only when at
        /// least one handler is attached.
        /// </summary>
        public event HatchingStyleAngleEventHandler OnAngleChanged;
    }
}
