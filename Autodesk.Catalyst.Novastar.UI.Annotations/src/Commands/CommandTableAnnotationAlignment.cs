using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;
using Autodesk.Catalyst.Novastar.UI.Annotations.Constants;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    /// <summary>
    /// Command Class to set the TablePlacement to Left,Center,Right
    /// </summary>
    class CommandTableAnnotationAlignment : CommandForModel
    {
        #region Constructor

        /// <summary>
        /// CommandTableAnnotationAlignment Constructor
        /// </summary>
        /// <param name="application">Application instance</param>
        public CommandTableAnnotationAlignment(Application application)
            : base(application)
        { }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the IllustrationDocument
        /// </summary>
        public IllustrationDocument IllustrationDocument
        {
            get { return this.Application.ActiveDocument as IllustrationDocument; }
         
        }
   

        /// <summary>
        /// Gets the unique identifier for this command.
        /// </summary>
        public override string UniqueIdentifier
        {
            get { return Globals.CommandTableAnnotationAlignment; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Defines if the command uses or changes the selection set.
        /// </summary>
        /// <returns></returns>
        public override Boolean IsSelectionUsed()
        {
            return true;
        }

        /// <summary>
        /// An event handler that should be used to update the UI.
        /// </summary>
        public override void OnUpdateUI()
        {
            base.OnUpdateUI();

            // Without an active illustration document or a selection set there is nothing to
            // reflect, so the button icon is left as it is.
            if (IllustrationDocument == null || IllustrationDocument.SelectionSet == null)
            {
                return;
            }

            // If only one TableAnnotation selected,get the  TablePlacment of AnnotationTable
            if (IllustrationDocument.SelectionSet.Count == TableConstants.ONE)
            {
                // Only a table selection drives the icon; any other single object leaves the
                // button unchanged.
                TableAnnotation selAnnotaion = IllustrationDocument.SelectionSet[TableConstants.ZERO].Object as TableAnnotation;
                if (selAnnotaion == null)
                {
                    return;
                }
                int tablePlacementType = selAnnotaion.TextAlignment;

                //To get the Button TablePlacement from underlyingcontrols
                RibbonControlMenuButton buttonTableAlign = this.UnderlyingControls.ElementAtOrDefault(TableConstants.ZERO) as RibbonControlMenuButton;
                if (buttonTableAlign == null)
                {
                    return;
                }

                //To get the MenuItem with same TablePlacement and custom icons  and assigned to the Button as Icon Property from the underlyingcontrols
                RibbonControlMenuItem menuTableAlign = this.UnderlyingControls.ElementAtOrDefault(tablePlacementType + TableConstants.ONE) as RibbonControlMenuItem;
                // An alignment value with no matching menu item leaves the icon unchanged.
                if (menuTableAlign == null)
                {
                    return;
                }
                buttonTableAlign.Icon = menuTableAlign.Icon;
            } // If more than one TableAnnotation selected,get the  TablePlacment of AnnotationTable
            else if (IllustrationDocument.SelectionSet.Count > 1)
            {
                bool isAllTableSelected = true;
                bool isAllSameAlignment = true;
                // -1 marks that no alignment has been read yet, so the first table sets the
                // reference value.
                int tablePlacementType = -1;
                for (int i = TableConstants.ZERO; i < IllustrationDocument.SelectionSet.Count; i++)
                {
                    TableAnnotation selAnnotaion = IllustrationDocument.SelectionSet[i].Object as TableAnnotation;
                    if (selAnnotaion == null)
                    {
                        isAllTableSelected = false;
                        // One non-table object is enough to fall back to the generic icon, so the
                        // scan stops early.
                        break;
                    }

                    int alignType = selAnnotaion.TextAlignment;
                    if (tablePlacementType == -1)
                    {
                        tablePlacementType = alignType;
                    }
                    else if (tablePlacementType != alignType)
                    {
                        isAllSameAlignment = false;
                        // The first mismatch decides the outcome; later tables need not be read.
                        break;
                    }
                }

                // If atleast one non TableAnnotation found then use default icon Chng for TableAlignment button in RibbonControl
                if (!isAllTableSelected || !isAllSameAlignment)
                {
                    RibbonControlMenuButton buttonTableAlign = this.UnderlyingControls.ElementAtOrDefault(TableConstants.ZERO) as RibbonControlMenuButton;
                    if (buttonTableAlign == null)
                    {
                        return;
                    }
                    // A mixed selection has no single alignment to show, so the generic text
                    // alignment icon is used.
                    buttonTableAlign.Icon = Resources.Text_Alignment;
                    return;
                }
                // All TableAnnotation found then Replace the TableAlignment button icon in RibbonControl for MenuItem
                RibbonControlMenuButton buttonTable = this.UnderlyingControls.ElementAtOrDefault(TableConstants.ZERO) as RibbonControlMenuButton;
                if (buttonTable == null)
                {
                    return;
                }
                // Same index rule as the single selection: the item for the shared alignment is at
                // alignment + 1.
                RibbonControlMenuItem menuTable = this.UnderlyingControls.ElementAtOrDefault(tablePlacementType + TableConstants.ONE) as RibbonControlMenuItem;
                if (menuTable == null)
                {
                    return;
                }
                buttonTable.Icon = menuTable.Icon;
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Handles the Execute action.
        /// </summary>
        protected override void OnExecute()
        {
            // An empty selection has nothing to align.
            if (IllustrationDocument == null
             || IllustrationDocument.SelectionSet == null
             || IllustrationDocument.SelectionSet.Count < TableConstants.ONE)
            {
                return;
            }
            bool isAllTableSelected = true;
            for (int i = TableConstants.ZERO; i < IllustrationDocument.SelectionSet.Count; i++)
            {
                if (!(IllustrationDocument.SelectionSet[i].Object is TableAnnotation))
                {
                    isAllTableSelected = false;
                    break;
                }
            
            }
            // The command applies only when every selected object is a table; a mixed selection
            // changes nothing.
            if (!isAllTableSelected)
            {
                return;
            }

            // To get the MenuItem on Executing and getting selected to the TableAnnotation Tag
            RibbonControlMenuItem RCBMenuitem = this.ExecuteContext as RibbonControlMenuItem;
            // The alignment value travels in the Tag of the clicked menu item; a click with any
            // other context, or a Tag that is not an int, does nothing.
            if (RCBMenuitem != null && RCBMenuitem.Tag != null)
            {
                int ? tablePlacementType = RCBMenuitem.Tag as int?;
                if (tablePlacementType != null)
                {
                    // All table changes go into one transaction, so a single undo reverts the
                    // whole selection.
                    IllustrationDocument.BeginTransaction(this, true);
                    for (int i = TableConstants.ZERO; i < IllustrationDocument.SelectionSet.Count; i++)
                    {
                        TableAnnotation selectedAnnotaion = IllustrationDocument.SelectionSet[i].Object as TableAnnotation;
                        if (selectedAnnotaion != null)
                        {
                            // The type check above already ensures every entry is a table; this
                            // null check only guards the cast.
                            selectedAnnotaion.TextAlignment = tablePlacementType.Value;
                        }
                    }
                    IllustrationDocument.EndTransaction();

                    // Draw the document
                    this.IllustrationDocument.Draw();
                }
            }
        }

        #endregion
    }
}
