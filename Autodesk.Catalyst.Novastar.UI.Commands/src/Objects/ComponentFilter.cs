using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Core;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Objects
{
    /// <summary>
    /// Filter over one source component: collects it and every nested instance with full paths,
    /// pools their property sets, then sets each property's AllowPublish from that pool.
    /// </summary>
    public class ComponentFilter : IPropertiesFilter
    {
        #region Constructor
        public ComponentFilter() : base()
        {
        }
        #endregion
        #region Define
        private Autodesk.Catalyst.Components.Framework.Objects.Application mApplication;
        /// <summary>
        /// The current application
        /// </summary>
        public Autodesk.Catalyst.Components.Framework.Objects.Application Application
        {
            get { return mApplication; }
            set { mApplication = value; }
        }

        private PropertySets mPropertySets;
        public PropertySets Properties
        {
            get { return mPropertySets; }
            set { mPropertySets = value; }
        }

        private PathedObject mSource;
        public PathedObject Source
        {
            get { return mSource; }
            set { mSource = value; }
        }

        private List<PathedObject> mObjects;
        public List<PathedObject> Targets
        {
            get { return mObjects; }
            set { mObjects = value; }
        }

        private ModelDocument mDocument;
        public ModelDocument ModelDocument
        {
            get { return mDocument; }
            set { mDocument = value; }
        }

        private FilterSettings mSettings;
        public FilterSettings Settings
        {
            get { return mSettings; }
            set { mSettings = value; }
        }

        /// <summary>
        /// Raised when user perform Load action.
        /// </summary>
        /// <returns>the set of filtered properties</returns>
        public virtual PropertySets OnLoad()
        {
            // create the properties container instance
            this.Properties = new PropertySets();

            // search objects and collect the full path from sources
            this.Targets = new List<PathedObject>();
            // Targets must be filled before the loop below; the walk starts at Source, so Source
            // must hold a ComponentInstance.
            CollectPathedComponentInstances(this.Targets, Source);

            // load properties to filter and setting user selection
            foreach (PathedObject item in Targets)
            {
                // Targets may hold non-instance objects; those add nothing to the pool.
                ComponentInstance component = item.Object as ComponentInstance;
                if (component != null)
                {
                    // merge the instance properties
                    MergePropertySets(this.Properties, component.PropertySets);

                    // if the instance has a child
                    ComponentDefinition definition = component.Child;
                    // Definition properties merge after the instance ones, so a definition
                    // property with the same set and property key replaces the instance's entry in
                    // the pool.
                    if (definition != null)
                    {
                        // merge the definition properties
                        MergePropertySets(this.Properties, definition.PropertySets);
                    }
                }
            }

            return Properties;
        }       
        /// <summary>
        /// Raised when user perform Apply action.
        /// </summary>
        public virtual void OnApply(bool valued)
        {
            // update all targets
            foreach (PathedObject item in Targets)
            {
                // get the selected component instance
                ComponentInstance component = item.Object as ComponentInstance;
                // Apply relies on Targets and Properties from a prior OnLoad; called first,
                // Targets is null and the loop throws.
                if (component != null)
                {
                    // update the instance properties
                    UpdatePropertySets(this.Properties, component.PropertySets, valued);

                    // if the instance has a child
                    ComponentDefinition definition = component.Child;
                    if (definition != null)
                    {
                        // update the definition properties
                        UpdatePropertySets(this.Properties, definition.PropertySets, valued);
                    }
                }
            }

            // save current settings
            if (Settings != null)
            {
                // Settings are written only after every target is updated, so the saved choice
                // matches what was applied.
                Settings.SaveSettings();
            }
        }
        /// <summary>
        /// Raised when user retrieve the property number of the appropriate set.
        /// </summary>
        /// <param name="valued">true if request valued properties, false if publishable properties</param>
        /// <returns>the number of valued or publishable property</returns>
        public virtual int OnPropertyNumber(bool valued)
        {
            int count = 0;
            // Counts entries in the merged pool, so a property shared by several instances under
            // the same keys counts once.
            foreach (PropertySet sets in Properties)
            {
                foreach (KeyValuePair<string, Property> item in sets.Properties)
                {
                    Property prop = item.Value;
                    // valued counts properties with a non-empty value; otherwise it counts those
                    // already flagged for publishing.
                    if (valued)
                    {
                        // count the properties have values
                        if (HasValue(prop))
                            count++;
                    }
                    else
                    {
                        // count the properties are publishable
                        if (prop.AllowPublish)
                            count++;
                    }

                }
            }

            return count;
        }
        /// <summary>
        /// Raised when user retrieve the source file name.
        /// </summary>
        /// <returns>the source file name</returns>
        public virtual string OnSourceName()
        {
            string name = String.Empty;

            // Source must be set; a non-instance source yields an empty name.
            ComponentInstance component = Source.Object as ComponentInstance;
            if (component != null)
            {
                // get the name
                name = component.Name;
            }

            return name;
        }
        /// <summary>
        /// Raised when user perform Help action
        /// </summary>
        public virtual void OnHelp()
        {
            string page = "LINK_ID_PROPERTYFILTER.htm";
            Application.ServiceManager.OnlineHelpService.ShowHelp(page);
        }
        #endregion 
        #region Helper Routines
        /// <summary>
        /// Depth-first walk that appends the source path, then recurses into each referenced child,
        /// reusing obj as a stack: every Push is matched by a Pop, so obj returns to its entry
        /// state.
        /// </summary>
        protected void CollectPathedComponentInstances(List<PathedObject> pathedComponetInstanceList,
            PathedObject obj)
        {
            // The cast result and its Child are used without a check; a non-instance or an
            // instance without a definition throws here.
            ComponentInstance component = obj.Object as ComponentInstance;
            
            // get child
            ComponentDefinition definition = component.Child;

            // create the full path
            PathedObject direct = ComponentInstanceOccurrence.ConvertComponentScenePathToOccurrence(obj);
            // A Part definition holds no referenced instances, so the recursion stops here.
            if(definition.Type == Autodesk.Catalyst.Components.Interfaces.Names.ComponentDefinitions.Part)
            {
                // it's internal component not referenced component, child cannot embedded.
                pathedComponetInstanceList.Add(direct);
            }
            else
            {
                // need retrieve from children
                PathedObject referenced = new PathedObject(obj);
                // Copied before pushing, so the stored path is not changed by the Push and Pop
                // calls below.
                pathedComponetInstanceList.Add(referenced);

                // push child to constant path
                obj.Push(component.Child);
                obj.Push(component.Child.ReferencedComponentInstances);

                // process children one by one
                foreach (ComponentInstance refcomp in definition.ReferencedComponentInstances)
                {
                    // push to current path
                    obj.Push(refcomp);

                    // retrieve this child
                    CollectPathedComponentInstances(pathedComponetInstanceList, obj);

                    // pop up current path so that append another item
                    obj.Pop();
                }

                // pop up child before referenced path end
                obj.Pop();
                // Second pop matches the first push of the child definition; the two pops undo the
                // two pushes in reverse order.
                obj.Pop();
            }
        }

        protected void MergePropertySets(PropertySets pool, PropertySets properties)
        {
            // loop for each set
            foreach (PropertySet container in properties)
            {
                // One pool set per set key, so sets with the same key from different objects merge
                // into one.
                PropertySet sets = pool.Obtain(container.Key);
                foreach (Property item in container.Properties.Values)
                {
                    // This code enusres that there are no duplicate properties in the returned properties collection
                    // If the key already exists in this property set, it overwrites the original key with the new property
                    sets.Properties.Add(item, true);
                }
            }
        }
        /// <summary>
        /// With valued, every property with a value gets published; otherwise each property takes
        /// the choice stored in the pool under the same keys.
        /// </summary>
        protected void UpdatePropertySets(PropertySets pool, PropertySets properties, bool valued)
        {
            // validate for publish
            foreach (PropertySet container in properties)
            {
                foreach (Property item in container.Properties.Values)
                {
                    if (valued)
                        // valued properties
                        item.AllowPublish = HasValue(item);
                    else
                        // publishable properties
                        item.AllowPublish = AllowPublish(pool, container, item);
                }
            }
        }
        /// <summary>
        /// A property has a value when it is a non-empty string or a value type whose string form
        /// is non-empty; other reference types count as empty.
        /// </summary>
        protected bool HasValue(Property prop)
        {
            // null value, not have value
            object value = prop.Value;
            if (value == null)
                return false;

            // it's string value, that's string value
            string str = value as string;
            if (str == null)
            {
                // value type default as empty string
                str = String.Empty;
                if (value.GetType().IsValueType)
                {
                    // value type, get the string value
                    str = Convert.ToString(value);
                }
            }

            // the empty string treat as have not value
            return (!String.IsNullOrEmpty(str));
        }
        /// <summary>
        /// The pool entry holds the user's choice; a property missing from the pool keeps its own
        /// flag.
        /// </summary>
        protected bool AllowPublish(PropertySets pool, PropertySet sets, Property prop)
        {
            // get the root property
            Property value = pool.Query(sets.Key, prop.Key);
            if (value == null)
                return prop.AllowPublish;

            // return the root property
            return value.AllowPublish;
        }
        #endregion
    }
}
