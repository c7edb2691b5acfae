/*
 * Applies a unit chosen from a ribbon menu to the selected dimensions, and keeps that menu's
 * enabled and checked states in step with the selection. OnExecute reads the unit code from the
 * clicked item's tag. It then handles each dimension in the same linear-or-radial group as the
 * first: it records a unit transaction and a text transaction inside one multi transaction, and
 * refreshes the dimension after each pair. OnUpdateUI enables length-unit items only for linear or
 * radial dimensions and ticks the item whose code matches the stored unit. It clears every tick
 * when a multiple selection holds different units.
 */
using System;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Transactions;
using Autodesk.Catalyst.Novastar.UI.Dimensions.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Commands
{
    public class CommandChangeUnit : CommandEditDimensionBase
    {
        public CommandChangeUnit(Application application)
            : base(application)
        {
            // UserName also names the multi transaction started in OnExecute.
            this.UserName = Resources.ChangeUnitUserName;
        }

        public override string UniqueIdentifier { get { return PlugIn.Globals.CommandChangeUnit; } }

        protected override void OnExecute()
        {
            // Dimensions rebuilds its list from the selection on every read, so an empty selection
            // ends here before any transaction is opened.
            if (this.Dimensions == null || this.Dimensions.Count == 0)
            {
                return;
            }

            // The unit travels in the tag of the menu item that triggered the command; a call
            // without such an item, or with an untagged item, does nothing.
            var item = base.ExecuteContext as RibbonControlMenuItem;
            if (item == null || item.Tag == null)
            {
                return;
            }

            // The tag is unboxed as an int and narrowed to the byte code kept in
            // DimensionProperties.UnitType.
            var unit = (byte)(int)item.Tag;

            var manager = base.Application.TransactionManager;
            // The per-dimension transactions below are grouped under one multi transaction named
            // with UserName, which is closed after the loop.
            manager.StartMultiTransaction(this.ModelDocument, this.UserName, null, false);

            // The first selected dimension picks the group: for a selection of linear, angular and
            // radius dimensions in that order, only the linear and radius ones change and the
            // angular one is skipped.
            var isLinearOrRadialChange = this.Dimensions[0] is LinearDimension || this.Dimensions[0] is RadiusDimension;

            foreach (var dimension in this.Dimensions)
            {
                if (isLinearOrRadialChange != (dimension is LinearDimension || dimension is RadiusDimension))
                {
                    continue;
                }

                {
                    // The unit change is recorded and committed as a transaction before the
                    // property itself is written below.
                    var transaction = new TransactionForDimensionUnit(manager, this.IllustrationDocument, dimension, unit);
                    manager.StartTransaction(this.IllustrationDocument, transaction);
                    transaction.Commit();
                }

                dimension.DimensionProperties.UnitType = unit;

                // The text is rebuilt from the dimension's current precision and the new unit,
                // then recorded and written the same way as the unit.
                var newText = dimension.GenerateText(dimension.DimensionProperties.UnitPrecision, unit);
                {
                    var transaction = new TransactionForDimensionText(manager, this.IllustrationDocument, dimension, newText);
                    manager.StartTransaction(this.IllustrationDocument, transaction);
                    transaction.Commit();
                }

                dimension.DimensionProperties.TextRTFString = newText;

                // Update is called only once both the unit and the text have been written.
                dimension.Update();
            }

            manager.EndMultiTransaction();

            // The document is redrawn once, after the multi transaction has ended, instead of once
            // per dimension.
            this.ModelDocument.Draw();
        }

        public override bool Enabled
        {
            get
            {
                // The command is offered only when the base allows it and the selection is all
                // angular or all non-angular, as tested by IsSameUnitTypeSelected.
                if (!base.Enabled)
                {
                    return false;
                }

                return this.IsSameUnitTypeSelected;
            }
        }

        public override bool IsInterrupting()
        {
            return false;
        }

        public override void OnUpdateUI()
        {
            base.OnUpdateUI();

            // Menu states are adjusted only while the command is enabled, and only when the ribbon
            // control found for this command is a menu button.
            if (this.Enabled)
            {
                var ribbonControl = base.Application.ControlManager.LookUpRibbonControlByCommand(this);
                if (ribbonControl == null)
                {
                    return;
                }

                var menuButton = ribbonControl as RibbonControlMenuButton;
                if (menuButton == null)
                {
                    return;
                }

                // For a single dimension the item states follow that dimension alone.
                if (this.Dimensions.Count == 1)
                {
                    var aDimension = this.Dimensions[0];
                    var isLinearOrRadial = aDimension is LinearDimension || aDimension is RadiusDimension;
                    foreach (var child in menuButton.Items)
                    {
                        if (child.Tag == null)
                        {
                            continue;
                        }

                        // Items tagged with a LengthUnit are enabled only for linear or radial
                        // dimensions, and all other tagged items only for the rest; untagged items
                        // keep their state.
                        child.Enabled = isLinearOrRadial == child.Tag is LengthUnit;

                        var menuItem = child as RibbonControlMenuItem;
                        if (menuItem != null)
                        {
                            // The dimension's UnitType decides which enum the tags are compared
                            // against; an item is ticked when its enum, cast to byte, equals the
                            // stored unit code, and every other item is cleared.
                            if (aDimension.UnitType == UnitType.Angle)
                            {
                                var isChecked = (menuItem.Tag is AngleUnit) && ((byte)(AngleUnit)menuItem.Tag == aDimension.DimensionProperties.UnitType);
                                menuItem.IsChecked = isChecked;
                            }
                            else
                            {
                                var isChecked = (menuItem.Tag is LengthUnit) && ((byte)(LengthUnit)menuItem.Tag == aDimension.DimensionProperties.UnitType);
                                menuItem.IsChecked = isChecked;
                            }
                        }
                    }
                }
                else
                {
                    // We have more than one annotation that can have dimensions change.
                    Type commonType = null;
                    // -1 marks that no unit code has been seen yet, since stored codes are bytes
                    // from 0 to 255.
                    var commonUnit = -1;
                    var isTypeMixed = false;
                    var isUnitMixed = false;
                    // The scan stops at the first dimension whose unit type or unit code differs
                    // from what came before; for stored units 2, 2, 3 it ends at the third with
                    // isUnitMixed set.
                    foreach (var dimension in this.Dimensions)
                    {
                        if (commonType == null)
                        {
                            commonType = dimension.UnitType.GetType();
                        }
                        else if (commonType != dimension.UnitType.GetType())
                        {
                            isTypeMixed = true;
                            break;
                        }

                        if (commonUnit == -1)
                        {
                            commonUnit = (byte)dimension.DimensionProperties.UnitType;
                        }
                        else if (commonUnit != dimension.DimensionProperties.UnitType)
                        {
                            isUnitMixed = true;
                            break;
                        }
                    }

                    // The first dimension stands for the whole selection when deciding enablement
                    // and ticks.
                    var aDimension = this.Dimensions[0];
                    var isLinearOrRadial = aDimension is LinearDimension || aDimension is RadiusDimension;
                    foreach (var child in menuButton.Items)
                    {
                        if (child.Tag == null)
                        {
                            continue;
                        }

                        // A mixed unit type disables every tagged item.
                        child.Enabled = (isLinearOrRadial == child.Tag is LengthUnit) && !isTypeMixed;

                        var menuItem = child as RibbonControlMenuItem;
                        if (menuItem != null)
                        {
                            // When the units differ no item is ticked, so the menu shows no
                            // current unit.
                            if (isUnitMixed)
                            {
                                menuItem.IsChecked = false;
                            }
                            else
                            {
                                if (aDimension.UnitType == UnitType.Angle)
                                {
                                    var isChecked = (menuItem.Tag is AngleUnit) && (byte)((AngleUnit)menuItem.Tag) == aDimension.DimensionProperties.UnitType;
                                    menuItem.IsChecked = isChecked;
                                }
                                else
                                {
                                    var isChecked = (menuItem.Tag is LengthUnit) && (byte)((LengthUnit)menuItem.Tag) == aDimension.DimensionProperties.UnitType;
                                    menuItem.IsChecked = isChecked;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
