/*
 * Fills a ribbon combo box with properties that the selected callouts can show, and applies the
 * chosen entry to those callouts. OnPreCreateControl rebuilds the list. It puts a manual-text
 * entry first, then the properties gathered by CollectProperties, sorted by PropertyOrderCompare.
 * OnUpdateUI marks the entry that matches the callouts' current state, using the key that GetValue
 * works out. OnExecute writes the chosen entry's Tag to every selected callout inside one document
 * transaction and copies the choice into CalloutStyleSettings. Every step reads the document's
 * selection set through the lazy Callouts sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Model.Utils;
using Autodesk.Catalyst.Components.Annotations.PlugIn;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Utility;
using Autodesk.Catalyst.UI.Controls;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;
using Resources = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    public class CommandForAssociateProperty : CommandForModel
    {
        /// <summary>
        /// Used three ways: as the control id of the manual entry, as that entry's Tag, and as the
        /// value GetValue returns when no callout is bound. This lets OnExecute and UpdateUICore
        /// recognise the manual entry by its tag alone.
        /// </summary>
        const string MANUAL_TEXT = "Manual Text";
        /// <summary>
        /// Cache of combo items keyed by property key. Items are added only by CreateRibbonControl
        /// and are never removed, so each key keeps one item that later rebuilds reuse.
        /// </summary>
        private Dictionary<string, RibbonControlComboBoxItem> mControlDic = new Dictionary<string, RibbonControlComboBoxItem>();
        private RibbonControlComboBoxItem mManualTextItem;

        public CommandForAssociateProperty(Application application)
            : base(application)
        {
            UserName = Resources.AssociatePropertyCommandUserName;
        }

        public override string UniqueIdentifier
        {
            get
            {
                return PlugIn.Globals.CommandForAssociateProperty;
            }
        }

        public override bool IsSelectionUsed()
        {
            return true;
        }

        public override bool IsInterrupting()
        {
            return true;
        }

        /// <summary>
        /// The command stays disabled unless the selection holds at least one Callout. A selection
        /// made only of other objects gives a count above zero but still disables it.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                if (!base.Enabled)
                {
                    return false;
                }

                if (null == ModelDocument || ModelDocument.SelectionSet.Count == 0)
                {
                    return false;
                }

                if (Callouts.FirstOrDefault() == null)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Called before the control is built. It clears and refills the items each time, so the
        /// list always reflects the current selection. The manual entry is left out only when
        /// ManulTextItem cannot be created.
        /// </summary>
        protected override void OnPreCreateControl(IControl control)
        {
            RibbonControlComboBox comboBox = control as RibbonControlComboBox;
            if (comboBox != null)
            {
                comboBox.Items.Clear();
                if (ManulTextItem != null)
                {
                    comboBox.Items.Add(ManulTextItem);
                }

                List<Property> properties = CollectProperties().ToList();
                if (properties != null)
                {
                    properties.Sort(new PropertyOrderCompare());
                    foreach (Property property in properties)
                    {
                        RibbonControlComboBoxItem item = GetRibbonControl(property);
                        comboBox.Items.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// GetValue yields MANUAL_TEXT, a shared property key, or an empty string for mixed
        /// callouts. UpdateUICore turns that value into the selected item.
        /// </summary>
        public override void OnUpdateUI()
        {
            if (ModelDocument != null && ModelDocument.SelectionSet.Count > 0)
            {
                var value = GetValue();
                UpdateUICore(value);
            }

            base.OnUpdateUI();
        }

        /// <summary>
        /// ExecuteContext is the combo item the user picked. Any other context makes the command do
        /// nothing.
        /// </summary>
        protected override void OnExecute()
        {
            RibbonControlComboBoxItem comboBoxItem = ExecuteContext as RibbonControlComboBoxItem;
            if (comboBoxItem != null)
            {
                string propertyKey = comboBoxItem.Tag as string;

                AnimatedBusyCursor busyCursor = new AnimatedBusyCursor(ModelDocument);
                busyCursor.Start();
                // Drawing is suspended before the callouts change and resumed only after
                // EndTransaction. The busy cursor spans the same range.
                ModelDocument.DrawSuspend();

                IllustrationDocument illustrationDocument = ModelDocument as IllustrationDocument;
                illustrationDocument.BeginTransaction(this, true);

                // Manual text only turns association off on each callout and does not touch its
                // AssociateProperty value. GetValue therefore ignores these callouts until they
                // are enabled or associated again.
                if (propertyKey == MANUAL_TEXT)
                {
                    foreach (Callout item in Callouts)
                    {
                        item.EnableAssociateProperty = false;
                    }

                    CalloutStyleSettings.Instance.AssociateProperty = false;
                    CalloutStyleSettings.Instance.AssociatedPropertyString = Resources.ManualTextItemText;
                }
                else
                {
                    foreach (Callout item in Callouts)
                    {
                        item.AssociateProperty = propertyKey;
                    }

                    CalloutStyleSettings.Instance.AssociateProperty = true;
                    CalloutStyleSettings.Instance.AssociatedPropertyString = propertyKey;
                }

                illustrationDocument.EndTransaction();                
                ModelDocument.DrawResume(true);
                busyCursor.Stop();
            }
        }

        /// <summary>
        /// Lazy and re-evaluated on every enumeration, so each FirstOrDefault, ToList or foreach
        /// walks the selection again. Selected objects that are not callouts are skipped.
        /// </summary>
        private IEnumerable<Callout> Callouts
        {
            get
            {
                foreach (TypedPathedObject<object, object> pathedObject in ModelDocument.SelectionSet)
                {
                    var callout = pathedObject.Object as Callout;
                    if (callout != null)
                    {
                        yield return callout;
                    }
                }
            }
        }

        /// <summary>
        /// If any selected callout is associated, only the associated ones count, and the result is
        /// the key intersection of their properties. For example, callouts with {Name, Mass} and
        /// {Name, Material} give {Name}. Otherwise the enabled unassociated callouts must all share
        /// one AssociateProperty. For example, two callouts on "Name" give a single Name entry,
        /// while "Name" and "Mass" give an empty list.
        /// </summary>
        private IEnumerable<Property> CollectProperties()
        {
            if (null == ModelDocument || ModelDocument.SelectionSet.Count == 0 || Callouts.FirstOrDefault() == null)
            {
                return new List<Property>();
            }

            List<Callout> attachedCallouts = null;
            List<Callout> unAttachedCallouts = null;
            ClassifyCallouts(Callouts.ToList(), out attachedCallouts, out unAttachedCallouts);

            if (null != attachedCallouts && attachedCallouts.Count > 0)
            {
                return IntersectProperties(attachedCallouts);
            }
            else if (null != unAttachedCallouts && unAttachedCallouts.Count > 0)
            {
                var callouts = unAttachedCallouts.Where(callout => callout.EnableAssociateProperty);
                var firstCallout = callouts.FirstOrDefault();
                if (firstCallout == null)
                {
                    return new List<Property>();
                }

                var associateProperty = firstCallout.AssociateProperty;
                var isEqual = callouts.All(callout => callout.AssociateProperty == associateProperty);
                if (isEqual)
                {
                    // This synthetic Property has no DisplayName, so its label comes from the
                    // PropertyLocalization fallback in GetPropertyDisplayName.
                    return new List<Property>() { new Property() { Key = associateProperty, OriginalValue = associateProperty } };
                }
            }

            return new List<Property>();
        }

        /// <summary>
        /// Splits the callouts by IsAssociated, keeping their selection order in both lists. Both
        /// out lists are always created, even when empty.
        /// </summary>
        private void ClassifyCallouts(
            List<Callout> callouts,
            out List<Callout> attachedCallout,
            out List<Callout> unAttachedCallout)
        {
            attachedCallout = new List<Callout>();
            unAttachedCallout = new List<Callout>();
            foreach (Callout item in callouts)
            {
                if (item.IsAssociated())
                {
                    attachedCallout.Add(item);
                }
                else
                {
                    unAttachedCallout.Add(item);
                }
            }
        }

        /// <summary>
        /// Aggregate without a seed throws on an empty sequence, so the list must be non-empty,
        /// which CollectProperties checks first. Intersect keeps the pairs of the first sequence,
        /// so the Property objects come from the first callout. A callout without property sets
        /// contributes an empty sequence, which empties the whole result.
        /// </summary>
        private IEnumerable<Property> IntersectProperties(List<Callout> attachedCallouts)
        {
            var comparer = new PropertyComparer();
            var query = from c in attachedCallouts
                        select GetCalloutIntersectProperties(c);

            var queryIntersect = query.Aggregate((a, b) => a.Intersect(b, comparer));
            return queryIntersect.Select(pair => pair.Value);
        }

        /// <summary>
        /// Intersects a single callout's property sets by key, using PropertyComparer. A property
        /// appears only if every set of that callout has its key.
        /// </summary>
        private IEnumerable<KeyValuePair<string, Property>> GetCalloutIntersectProperties(Callout callout)
        {
            var comparer = new PropertyComparer();
            List<PropertySet> propertySets = callout.GetAssociatePropertySets();
            if (propertySets == null || propertySets.Count == 0)
                return new List<KeyValuePair<string, Property>>();

            var query = from p in propertySets
                        select p.Properties.AsEnumerable();

            var queryIntersect = query.Aggregate((a, b) => a.Intersect(b, comparer));
            return queryIntersect;
        }

        /// <summary>
        /// Created lazily and cached. When the control context or its definitions are missing, it
        /// returns null without caching, so the next call tries again.
        /// </summary>
        private RibbonControlComboBoxItem ManulTextItem
        {
            get
            {
                if (mManualTextItem == null)
                {
                    var context = this.Application.ControlManager.ControlContexts[PlugIn.Globals.UniqueIdentifier];
                    if (context == null)
                    {
                        return null;
                    }

                    var definition = context.ControlDefinitions;
                    if (definition == null)
                    {
                        return null;
                    }

                    mManualTextItem = definition.CreateRibbonControlComboBoxItem(MANUAL_TEXT);
                    mManualTextItem.Text = Resources.ManualTextItemText;
                    mManualTextItem.Tag = MANUAL_TEXT;
                }

                return mManualTextItem;
            }
        }

        /// <summary>
        /// A cached item is reused, but its Text is reset from GetPropertyDisplayName on each
        /// rebuild.
        /// </summary>
        private RibbonControlComboBoxItem GetRibbonControl(Property property)
        {
            RibbonControlComboBoxItem item = null;
            mControlDic.TryGetValue(property.Key, out item);
            if (item != null)
            {
                item.Text = GetPropertyDisplayName(property);
                return item;
            }

            return CreateRibbonControl(property);
        }

        /// <summary>
        /// The item id and Tag are both the property key. Keys starting with "_User Defined_" lose
        /// that prefix in the label and go into the custom group; for example, "_User Defined_Cost"
        /// shows as "Cost". Dictionary.Add would throw on a duplicate key, but GetRibbonControl
        /// only calls this when the key is absent.
        /// </summary>
        private RibbonControlComboBoxItem CreateRibbonControl(Property property)
        {
            var context = this.Application.ControlManager.ControlContexts[PlugIn.Globals.UniqueIdentifier];
            var definition = context.ControlDefinitions;

            RibbonControlComboBoxItem item = context.ControlDefinitions.CreateRibbonControlComboBoxItem(property.Key);
            const string userDefined = "_User Defined_";
            if (property.Key.StartsWith(userDefined))
            {
                item.Text = property.Key.Substring(userDefined.Length);
                item.GroupName = Resources.CustomPropertyGroupName;
            }
            else
            {
                item.Text = GetPropertyDisplayName(property);
            }
            item.Tag = property.Key;
            mControlDic.Add(property.Key, item);

            return item;
        }

        /// <summary>
        /// An empty or null DisplayName falls back to a localized name looked up by key.
        /// </summary>
        private string GetPropertyDisplayName(Property property)
        {
            var displayName = string.IsNullOrEmpty(property.DisplayName) ? PropertyLocalization.GetPropertyDisplayName(property.Key) : property.DisplayName;
            return displayName;
        }

        /// <summary>
        /// Counts a callout when it is enabled for association or already associated. If none
        /// qualify, the result is MANUAL_TEXT. If all share one key, the result is that key, for
        /// example "Name". If the keys differ, for example "Name" and "Mass", the result is an
        /// empty string.
        /// </summary>
        private string GetValue()
        {
            var query = from callout in Callouts
                        where callout.EnableAssociateProperty || callout.IsAssociated()
                        select callout;

            var firstCallout = query.FirstOrDefault();
            if (firstCallout == null)
            {
                return MANUAL_TEXT;
            }

            var associateProperty = firstCallout.AssociateProperty;
            var isEqual = query.All(
                callout =>
                    {
                        return callout.AssociateProperty == associateProperty;
                    });
            if (isEqual)
            {
                return associateProperty;
            }

            return string.Empty;
        }

        /// <summary>
        /// An empty key clears the selection of every underlying combo box. Otherwise each box
        /// selects the first item whose Tag equals the key, and a box with no matching item keeps
        /// its current selection.
        /// </summary>
        private void UpdateUICore(string propertyKey)
        {
            List<RibbonControlComboBox> comboBoxes = this.GetUnderlyingControls<RibbonControlComboBox>();
            if (propertyKey == string.Empty)
            {
                comboBoxes.ForEach(comboBox => comboBox.SelectedItem = null);
                return;
            }

            comboBoxes.ForEach(comboBox =>
                {
                    foreach (RibbonControlComboBoxItem item in comboBox.Items)
                    {
                        string tag = item.Tag as string;
                        if (tag == propertyKey)
                        {
                            comboBox.SelectedItem = item;
                            break;
                        }
                    }
                });
        }
    }

    /// <summary>
    /// Equality uses only the pair's key, so pairs with the same key match even when their Property
    /// objects differ. GetHashCode hashes the same key, which keeps it consistent with Equals.
    /// </summary>
    class PropertyComparer : IEqualityComparer<KeyValuePair<string, Property>>
    {
        public bool Equals(KeyValuePair<string, Property> x, KeyValuePair<string, Property> y)
        {
            return string.Equals(x.Key, y.Key);
        }

        public int GetHashCode(KeyValuePair<string, Property> pair)
        {
            return pair.Key.GetHashCode();
        }
    }

    /// <summary>
    /// Built-in properties sort before user-defined ones. Within each group the order is a
    /// case-insensitive comparison of DisplayName, not of Key. A null argument compares as equal.
    /// </summary>
    class PropertyOrderCompare : IComparer<Property>
    {
        public int Compare(Property x, Property y)
        {
            if (x == null || y == null)
            {
                return 0;
            }

            const string userDefined = "_User Defined_";
            bool xIsUserDefined = x.Key.StartsWith(userDefined);
            bool yIsUserDefined = y.Key.StartsWith(userDefined);
            if ((!xIsUserDefined && !yIsUserDefined) || (xIsUserDefined && yIsUserDefined))
            {
                return string.Compare(x.DisplayName, y.DisplayName, true);
            }

            if (xIsUserDefined)
            {
                return 1;
            }

            if (yIsUserDefined)
            {
                return -1;
            }
         
            return -1;
        }
    }
}
