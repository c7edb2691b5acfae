/*
 * Helpers for component instances and storage paths. They convert a native VARIANT to a managed
 * object, cut a storage path so it starts just before an override definition, move an instance to
 * a given index in its collection, and decide whether an instance can be deleted. The deletion
 * check takes the root instance from the active 3D model sheet and hands it to a recursive
 * overload, which walks the child references looking for any parent that still needs the instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.UI.Controls;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents;

using Inventor;
using Autodesk.Catalyst.Components.ProteinMaterialUtility;
using Autodesk.Catalyst.Components.Body.Objects;

namespace Autodesk.Catalyst.Novastar.Toolkits.CommonModule
{
    internal partial class ModuleGlobals
    {
        internal static unsafe object VariantToObject(tagVARIANT* v)
        {
            object gcObject = null;
            try
            {
                // Conversion failures are swallowed by the empty catch, so callers get null
                // instead of an exception.
                gcObject = Marshal.GetObjectForNativeVariant(new IntPtr(v));
                // The first ushort of a tagVARIANT is its type tag. Dispatch-typed variants return
                // null even when conversion succeeded.
                if ((ushort)VarEnum.VT_DISPATCH == *(ushort*)v)
                {
                    return null;
                }
            }
            catch (Exception)
            {
            }
            return gcObject;
        }

        /// <summary>
        /// Returns the elements from the one just before the first reference-equal match of
        /// gcOverrideDef through to the end. For example, [A, B, D, E] with D as the override gives
        /// [B, D, E]. If there is no match, the new path is returned empty.
        /// </summary>
        internal static Autodesk.Catalyst.Components.Interfaces.Storage.PathedStorageObject BuildPathToDefinition(Autodesk.Catalyst.Components.Interfaces.Storage.PathedStorageObject absolutePath, Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition gcOverrideDef)
        {
            Autodesk.Catalyst.Components.Interfaces.Storage.PathedStorageObject gcPath = new Autodesk.Catalyst.Components.Interfaces.Storage.PathedStorageObject(gcOverrideDef._StorageProvider);
            bool foundOverride = false;
            for (int index = 0; index < absolutePath.Length; index++)
            {
                IStorageObjectIdentified gcItem = (IStorageObjectIdentified)absolutePath[index];
                if (false == foundOverride)
                {
                    if (false == object.ReferenceEquals(gcItem, gcOverrideDef))
                    {
                        continue;
                    }
                    foundOverride = true;
                    // The preceding element is pushed only once, at the moment the override is
                    // first found.
                    gcPath.Push(absolutePath[index - 1]);
                }
                gcPath.Push(gcItem);
            }
            return gcPath;
        }

        /// <summary>
        /// Moves existingCI so it sits at index i. The anchor is read before removal, so it comes
        /// from the original ordering. For example, i = 2 puts existingCI after whatever was at
        /// index 1.
        /// </summary>
        internal static void ReorderComponentInstance(int i, Autodesk.Catalyst.Components.Model.Objects.ComponentInstances gcInstances, Autodesk.Catalyst.Components.Model.Objects.ComponentInstance existingCI)
        {
            if (i == 0)
            {
                Autodesk.Catalyst.Components.Model.Objects.ComponentInstance gcFirstCI = gcInstances[0];
                gcInstances.Remove(existingCI);
                gcInstances.AddBefore(existingCI, gcFirstCI);
            }
            else
            {
                Autodesk.Catalyst.Components.Model.Objects.ComponentInstance gcPreviousCI = gcInstances[i - 1];
                gcInstances.Remove(existingCI);
                gcInstances.AddAfter(existingCI, gcPreviousCI);
            }
        }

        /// <summary>
        /// Returns false once any instance under topCI references gcInstance as a child and that
        /// referencing instance is not in willDeleteCIs.
        /// </summary>
        internal static unsafe  bool IsComponentInstanceDeletable( Autodesk.Catalyst.Components.Model.Objects.ComponentInstance topCI, Autodesk.Catalyst.Components.Model.Objects.ComponentInstance gcInstance, System.Collections.Generic.List<Autodesk.Catalyst.Components.Interfaces.Framework.IComponentInstance> willDeleteCIs)
        { 
            if (null == topCI) 
            {
                return true;
            }          
            foreach (Autodesk.Catalyst.Components.Model.Objects.ComponentInstance childCI in topCI.Child.ReferencedComponentInstances) 
            {
                if (childCI == gcInstance)
                {
                    if (willDeleteCIs.Contains(topCI))
                    {
                        // A parent that is itself being deleted does not block deletion, and the
                        // search does not descend into gcInstance's own children.
                        continue;
                    }
                    return false;
                }
                if (false == IsComponentInstanceDeletable(childCI, gcInstance, willDeleteCIs))
                {
                    return false;
                }
            }
            return true;
        }

        internal static bool IsComponentInstanceDeletable(Autodesk.Catalyst.Components.Model.Objects.ComponentInstance gcInstance, List<IComponentInstance> willDeleteCIs)
        {
            // A null instance, or an active sheet that is not a 3D model sheet, counts as
            // deletable without any search.
            if (null == gcInstance) 
            {
                return true;
            }
            Autodesk.Catalyst.Components.Model.Objects.ModelSheet3D gcSheet3D = gcInstance.Document.ActiveModelSheet as Autodesk.Catalyst.Components.Model.Objects.ModelSheet3D;
            if (null == gcSheet3D) 
            {
                return true;
            }
            return IsComponentInstanceDeletable(gcSheet3D.Model.ComponentInstance, gcInstance, willDeleteCIs);
        }
    }
}
