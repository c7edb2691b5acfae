/*
 * Implements a model command that swaps the body overrides of the assembly instance selected in
 * the active illustration document. OnExecute first asks CheckSuppressAssemblyFeatures for the
 * current state. It then resolves the same document and override table that both static checks
 * compute: the override-body dictionary of the selected instance's document, or of its child
 * document when the instance sits directly in the active document. When the state is true, it
 * writes each matching stored override back at a path built from the selection. Otherwise it hands
 * each match to the recursive ImplementSuppress. All writes happen inside one transaction with
 * drawing suspended, and a finally block closes both.
 */
using System;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Utility;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using ComponentInstance = Autodesk.Catalyst.Components.Model.Objects.ComponentInstance;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    /// <summary>
    /// Toggles the suppression of all assembly features in assembly on node
    /// </summary>
    class CommandToggleSuppressAssemblyFeatures : Autodesk.Catalyst.UI.Common.Commands.Base.CommandForModel
    {
        /// <summary>
        /// Toggles the suppression of all features in the selected assembly node
        /// </summary>
        public CommandToggleSuppressAssemblyFeatures(Application application)
            : base(application)
        {
        }

        #region Command
        /// <summary>
        /// Indicates if the command is exclusive. i.e. It interrupts the other commands or not.
        /// </summary>
        public override bool IsExclusive()
        {
            return false;
        }

        /// <summary>
        /// Indicates if the command uses selection or not. This returns false by default.
        /// </summary>
        public override bool IsSelectionUsed()
        {
            // Overrides the default because OnExecute and both checks read the first entry of the
            // active document's SelectionSet.
            return true;
        }

        /// <summary>
        /// Gets a unique identifier for the command. This command is used by the framework to associate the command to a menu item or
        /// tool bar button in the UI Configuration.
        /// </summary>
        public override string UniqueIdentifier
        {
            get
            {
                // The value comes from the plug-in's shared globals, so the UI configuration entry
                // must use the same string.
                return PlugIn.Globals.CommandToggleSuppressAssemblyFeatures;
            }
        }

        /// <summary>
        /// Called when the command executes.
        /// </summary>
        protected override void OnExecute()
        {
            // State is read before anything changes and picks the branch below. Because it repeats
            // the same selection and document checks, a false result can also mean the check gave
            // up early, which still leads to the ImplementSuppress branch if the checks here pass.
            bool state = CheckSuppressAssemblyFeatures(Application);
            IllustrationDocument topillusdoc = Application.ActiveDocument as IllustrationDocument;
            if (topillusdoc == null)
            {
                return;
            }

            PathedObject pathedobject = topillusdoc.SelectionSet[0];

            if (pathedobject == null)
            {
                return;
            }

            ComponentInstance ci = pathedobject.Object as ComponentInstance;

            if (ci == null)
            {
                return;
            }

            // Stops when the child definition references no instances; everything after this walks
            // instances that contain others.
            if (ci.Child.ReferencedComponentInstances.Count == 0)
            {
                return;
            }

            IComponentInstanceOccurrenceManager cioccurrencemanager = ci.Child.ComponentInstanceOccurrenceManager;

            if (cioccurrencemanager == null)
            {
                return;
            }

            // Drawing is suspended and the transaction opened before the try, so every return
            // inside it still reaches EndTransaction and DrawResume in the finally block; returns
            // above this point leave both untouched.
            topillusdoc.DrawSuspend();
            topillusdoc.BeginTransaction(this, true);
            try
            {

            IllustrationDocument ciillusdoc = (IllustrationDocument)ci.Document;

            if (ciillusdoc == null)
            {
                return;
            }

            ComponentInstance ciInternalDoc = ci;

            // When the selected instance lives directly in the active document, the override table
            // comes from its child document instead, and that document's active component instance
            // becomes the one whose Child is matched against override keys. Both static checks
            // repeat this resolution and must stay in step with it.
            if (ciillusdoc == topillusdoc)
            {
                ciillusdoc = (IllustrationDocument)ci.Child.Document;
                ciInternalDoc = ciillusdoc.ActiveComponentInstance;
            }



            if (ciillusdoc == null)
            {
                return;
            }

            Dictionary<PathedObject, Bodies> overridebodies = ciillusdoc.OverrideBodies;

            if (overridebodies.Count == 0)
            {
                return;
            }

            // The selection path is copied into a new PathedObject before conversion, so the Push
            // and Pop calls made on absolutepath later never touch the selection entry. The same
            // absolutepath is passed to ImplementSuppress for every key, which relies on it coming
            // back unchanged.
            PathedObject absolutepath = ComponentInstanceOccurrence.ConvertGenericPathedObjectToOccurrence(new PathedObject(pathedobject.ToArray()));

            if (!state)
            {
                // Only keys whose first element is an instance of the same child definition as
                // ciInternalDoc are handled; each key's Object is the instance whose bodies
                // ImplementSuppress rewrites.
                foreach (PathedObject oboverridepath in overridebodies.Keys)
                {
                    ComponentInstance firstci = oboverridepath.First as ComponentInstance;

                    if (firstci != null)
                    {
                        if (firstci.Child == ciInternalDoc.Child)
                        {
                            // found override

                            ImplementSuppress(ciInternalDoc, oboverridepath, absolutepath, oboverridepath.Object as ComponentInstance, overridebodies);
                        }
                    }
                }
            }
            else
            {
                foreach (PathedObject item in overridebodies.Keys)
                {
                    ComponentInstance firstci = item.First as ComponentInstance;

                    if (firstci != null)
                    {
                        if (firstci.Child == ciInternalDoc.Child)
                        {
                            ComponentInstance overridedci = item.Object as ComponentInstance;

                            // Each key starts from a new PathedObject built from absolutepath. For
                            // a key [F, P, Q] with F as firstci, F is skipped and P and Q are
                            // appended unless one equals the path's current Object, so the
                            // override is addressed from the selection down to Q.
                            PathedObject overridepath = new PathedObject(absolutepath);
                            foreach (object instance in item)
                            {
                                //we are wanting to not get the first instance or the final one, those are parents
                                if (overridepath.Object != instance && instance != firstci)
                                {
                                    overridepath.Push(instance);
                                }
                            }


                            // Writes the bodies stored for this key onto the key's final instance
                            // at the extended path.
                            overridedci.SetTraitValue(ComponentInstanceTraitName.OverrideBodies, overridepath, overridebodies[item]);
                        }
                    }
                }
            }


            }
            finally
            {
                topillusdoc.EndTransaction();
                topillusdoc.DrawResume(true);
            }

        }

        /// <summary>
        /// Recursive function to unsuppress any other instance of the same component
        /// </summary>
        public void ImplementSuppress(ComponentInstance currentci, PathedObject currentoverridepath, PathedObject absolutepath, ComponentInstance citooverride, Dictionary<PathedObject, Bodies> overridebodies)
        {
            // A null instance, path, target or table ends the call with no change.
            if (currentci == null || absolutepath == null || citooverride == null || overridebodies == null)
            {
                return;
            }

            //the component instances are those associated with the loaded assemblies

            if (currentci.Child.ReferencedComponentInstances.Count == 0)
            {
                // at a component level, no other parent comps
                // last one is the full CI to override, we dont want that, just the references to the full ci from root assembly
                if (currentci == citooverride)
                {
                    // At a leaf, only the target instance is touched: its bodies at the
                    // accumulated absolutepath are set back to its OriginalBodies.
                    currentci.SetTraitValue(ComponentInstanceTraitName.OverrideBodies, absolutepath, currentci.OriginalBodies);
                }

                return;

            }
            else
            {
                // Only referenced instances that appear in currentoverridepath are followed, so
                // the walk descends along the override key rather than through the whole assembly.
                foreach (ComponentInstance ci in currentci.Child.ReferencedComponentInstances)
                {
                    // go depth first searching through currentoverridepath

                    if (currentoverridepath.Contains(ci))
                    {
                        // Before descending, looks for a key that starts at an instance of ci's
                        // child definition and ends at the target. The first such key decides the
                        // bodies and ends this call, leaving the remaining referenced instances at
                        // this level unvisited.
                        foreach (PathedObject item in overridebodies.Keys)
                        {
                            ComponentInstance firstci = item.First as ComponentInstance;
                            if (firstci.Child == ci.Child && item.Object == citooverride)
                            {
                                // The path grows by ci and then by every element of the key after
                                // its first. For a key [F, P, Q] that is ci, P, Q: three pushes,
                                // matching the item.Length pops below.
                                absolutepath.Push(ci);
                                for (int x = 1; x < item.Length; x++)
                                {
                                    absolutepath.Push(item[x]);
                                }
                                citooverride.SetTraitValue(ComponentInstanceTraitName.OverrideBodies, absolutepath, overridebodies[item]);

                                for (int y = 0; y < item.Length; y++)
                                {
                                    // Popping restores absolutepath to what the caller passed,
                                    // which the sibling loop and OnExecute both rely on.
                                    absolutepath.Pop();
                                }
                                return;
                            }
                        }
                        // No key matched at this level, so the walk recurses with ci appended and
                        // pops afterwards to keep the path unchanged for siblings.
                        absolutepath.Push(ci);
                        ImplementSuppress(ci, currentoverridepath, absolutepath, citooverride, overridebodies);
                        absolutepath.Pop();
                    }
                    
                }
            }

        }

        /// <summary>
        /// Test if the command is enabled or not. This enables or disables menu item and toolbar button associated with this command dynamically.
        /// </summary>
        public static bool CheckHasAssemblyFeatures(Application application)
        {

            if (!(application.ActiveDocument is IllustrationDocument))
            {
                // No active document when this test is executed at the start of the application.
                return false;
            }

            IllustrationDocument topillusdoc = application.ActiveDocument as IllustrationDocument;

            if (topillusdoc == null)
            {
                return false;
            }

            // Stricter than CheckSuppressAssemblyFeatures: this needs exactly one selected entry,
            // and the selected instance must have a Parent.
            if (topillusdoc.SelectionSet.Count != 1)
            {
                return false;
            }

            PathedObject pathedobject = topillusdoc.SelectionSet[0];

            if (pathedobject == null)
            {
                return false;
            }

            ComponentInstance ci = pathedobject.Object as ComponentInstance;

            if (ci == null)
            {
                return false;
            }

            if (ci.Parent == null)
            {
                return false;
            }

            if (ci.Child.ReferencedComponentInstances.Count == 0)
            {
                return false;
            }

            IllustrationDocument ciillusdoc = (IllustrationDocument)ci.Document;

            if (ciillusdoc == null)
            {
                return false;
            }

            ComponentInstance ciInternalDoc = ci;

            if (ciillusdoc == topillusdoc)
            {
                ciillusdoc = (IllustrationDocument)ci.Child.Document;
                ciInternalDoc = ciillusdoc.ActiveComponentInstance;
            }

            if (ciillusdoc == null)
            {
                return false;
            }

            Dictionary<PathedObject, Bodies> overridebodies = ciillusdoc.OverrideBodies;

            if (overridebodies.Count == 0)
            {
                return false;
            }

            // Returns true as soon as any key starts with an instance of the resolved child
            // definition. No bodies are compared, so this reports only that an override exists,
            // not which state it is in.
            foreach (PathedObject oboverridepath in overridebodies.Keys)
            {
                ComponentInstance firstci = oboverridepath.First as ComponentInstance;

                if (firstci != null)
                {
                    if (firstci.Child == ciInternalDoc.Child)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Test if the command is enabled or not. This enables or disables menu item and toolbar button associated with this command dynamically.
        /// </summary>
        public static bool CheckSuppressAssemblyFeatures(Application application)
        {

            if (!(application.ActiveDocument is IllustrationDocument))
            {
                // No active document when this test is executed at the start of the application.
                return false;
            }

            IllustrationDocument topillusdoc = application.ActiveDocument as IllustrationDocument;

            if (topillusdoc == null)
            {
                return false;
            }

            // Any non-empty selection passes; only the first entry is examined.
            if (topillusdoc.SelectionSet.Count < 1)
            {
                return false;
            }

            PathedObject pathedobject = topillusdoc.SelectionSet[0];

            if (pathedobject == null)
            {
                return false;
            }

            ComponentInstance ci = pathedobject.Object as ComponentInstance;

            if (ci == null)
            {
                return false;
            }

            if (ci.Child.ReferencedComponentInstances.Count == 0)
            {
                return false;
            }

            IllustrationDocument ciillusdoc = (IllustrationDocument)ci.Document;

            if (ciillusdoc == null)
            {
                return false;
            }

            ComponentInstance ciInternalDoc = ci;

            if (ciillusdoc == topillusdoc)
            {
                ciillusdoc = (IllustrationDocument)ci.Child.Document;
                ciInternalDoc = ciillusdoc.ActiveComponentInstance;
            }



            if (ciillusdoc == null)
            {
                return false;
            }
            Bodies bodies = null;
            PathedObject overridepath = null;
            ComponentInstance overridetargetci = null;
            Dictionary<PathedObject, Bodies> overridebodies = ciillusdoc.OverrideBodies;

            if (overridebodies.Count == 0)
            {
                return false;
            }

            // Only the first matching key in the dictionary's enumeration order is kept; further
            // matches play no part in the result.
            foreach (KeyValuePair<PathedObject, Bodies> oboverride in overridebodies)
            {
                ComponentInstance firstci = oboverride.Key.First as ComponentInstance;

                if (firstci != null)
                {
                    if (firstci.Child == ciInternalDoc.Child)
                    {
                        // found override
                        bodies = oboverride.Value;
                        overridepath = oboverride.Key;
                        // overridetargetci is the key's first instance, used to skip that element
                        // when extending the path and to test other keys below; the bodies are
                        // read from the key's Object instead.
                        overridetargetci = firstci;
                        break;
                    }
                }
            }

            if (overridepath == null)
            {
                return false;
            }

            // Get CI Occurrences

            PathedObject absolutepath = ComponentInstanceOccurrence.ConvertGenericPathedObjectToOccurrence(new PathedObject(pathedobject.ToArray()));

            // Extends the selection path with the key's elements, using the same skipping rule as
            // OnExecute so both address the same occurrence.
            foreach (object instance in overridepath)
            {
                //we are wanting to not get the first instance or the final one, those are parents
                if (absolutepath.Object != instance && instance != overridetargetci)
                {
                    absolutepath.Push(instance);
                }
            }
            ComponentInstance cilastinstance = overridepath.Object as ComponentInstance;

            Bodies ciBodies = null;

            // The top-level definition's occurrence manager decides which path is read: the
            // extended absolute path when an occurrence exists there, otherwise the override key
            // as stored.
            IComponentInstanceOccurrenceManager manager = topillusdoc.GetTopLevelComponentDefinition().ComponentInstanceOccurrenceManager;
            if (manager.FindOccurrence(absolutepath) != null)
            {
                ciBodies = cilastinstance.GetTraitValue(ComponentInstanceTraitName.OverrideBodies, absolutepath) as Bodies;
            }
            else
            {
                ciBodies = cilastinstance.GetTraitValue(ComponentInstanceTraitName.OverrideBodies, overridepath) as Bodies;
            }

            // No bodies at the chosen path gives false, which sends OnExecute to the
            // ImplementSuppress branch.
            if (ciBodies == null)
            {
                return false;
            }

            //bodies are the same, remove it from possible connections
            if (ciBodies == bodies)
            {
                // Bodies equal to the stored override mean that override is already in place;
                // false makes OnExecute run ImplementSuppress.
                return false;
            }

            //check if in target ci, no connection
            if (ciBodies == cilastinstance.OriginalBodies)
            {
                // Original bodies mean the override is not in place at this path, so true makes
                // OnExecute write the stored bodies back.
                return true;
            }

            // Otherwise the bodies are matched against every stored override. The first entry
            // holding the same bodies decides: false when its key contains the target's first
            // instance, true when it does not. Bodies found in no entry give false.
            foreach (var item in overridebodies)
            {
                if (item.Value == ciBodies)
                {
                    if (item.Key.Contains(overridetargetci))
                    {
                        return false;
                    }

                    return true;
                }
            }

            return false;
        }
        #endregion
    }
}
