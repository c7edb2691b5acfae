/*
 * Collects callout and label annotations into entries keyed by annotation, then asks each entry to
 * generate its animation against a native Firefly context. The publisher owns one natively
 * allocated TextureUtility, which the constructor creates and Dispose destroys after disposing
 * every entry it holds. Helpers translate shape and arrowhead GUIDs into integer codes and push a
 * definition-linked flag up a component path. GenerateAnimations covers only annotations added
 * before it is called.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Common
{
    using Autodesk.Catalyst.Components.Model.Objects;
    using System;
    using System.Collections.Generic;
    using Autodesk.Catalyst.Components.Annotations.Objects;
    using System.Runtime.InteropServices;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Display.Scene;
    using Autodesk.Catalyst.Components.Display;
    using Autodesk.Catalyst.Components;
    using Autodesk.Catalyst.Components.Shapes.Objects;
    using BaseShapes = Autodesk.Catalyst.Components.Shapes.Objects.BaseShapes;
    using Arrowheads = Autodesk.Catalyst.Components.Shapes.Objects.Arrowheads;
    using Autodesk.Catalyst.Components.Core.Utility;

    public partial class AnnotationPublisher : IDisposable
    {
        /// <summary>
        /// Holds one entry per annotation. Keys use Dictionary equality, so adding the same
        /// annotation twice throws ArgumentException.
        /// </summary>
        private Dictionary<Annotation, AnnotationEntry> mAnnotations;
        private unsafe TextureUtility* mTextureUtility;

        public unsafe AnnotationPublisher()
        {
            this.mAnnotations = new Dictionary<Annotation, AnnotationEntry>();
            // Allocates 8 bytes of native memory and constructs the TextureUtility in place. If
            // the allocation yields null, the field stays null, and both release paths check for
            // that.
            TextureUtility* utilityPtr = (TextureUtility*)NativeModule.@new(8ul);
            try
            {
                if (utilityPtr != null)
                {
                    utilityPtr = NativeModule.ConstructTextureUtility(utilityPtr);
                }
                else
                {
                    utilityPtr = null;
                }
            }
            catch
            {
                NativeModule.delete(utilityPtr);
                throw;
            }
            this.mTextureUtility = utilityPtr;
        }

        private unsafe void ReleaseNativeResources()
        {
            // Runs the native destructor first and then frees the memory, matching the in-place
            // construction in the constructor.
            TextureUtility* mTextureUtility = this.mTextureUtility;
            if (mTextureUtility != null)
            {
                NativeModule.DestroyTextureUtility(mTextureUtility);
                NativeModule.delete(mTextureUtility);
            }
        }

        public void AddAnnotation(ComponentInstanceEntries nodes, Annotation annotation)
        {
            // Annotations of any other type are ignored without error.
            if ((annotation is Callout) || (annotation is Label))
            {
                AnnotationEntry entry = new AnnotationEntry();
                // Callout is tested first. Callouts also receive the component nodes, while labels
                // do not.
                if (annotation is Callout)
                {
                    this.PopulateCallout(nodes, entry, annotation);
                }
                else if (annotation is Label)
                {
                    this.PopulateLabel(entry, annotation);
                }
                // The entry is added only after it is populated, and a duplicate key throws here.
                this.mAnnotations.Add(annotation, entry);
            }
        }

        public unsafe void GenerateAnimations(CFireflyContext* pContext)
        {
            // Entries are visited in dictionary order, each with the same context. Changing
            // mAnnotations during this loop would make MoveNext throw.
            using (Dictionary<Annotation, AnnotationEntry>.Enumerator enumerator = this.mAnnotations.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<Annotation, AnnotationEntry> current = enumerator.Current;
                    current.Value.GenerateAnimation(pContext);
                }
            }
        }

        /// <summary>
        /// Maps base shape GUIDs to integer codes: Rectangle 0, Circle 1, Rhombus 2, Ellipse 3,
        /// Hexagon 4, Slot 5. Any other GUID falls back to 0, the same code as Rectangle.
        /// </summary>
        private int GetAnnotationShape(Guid shapeGuid)
        {
            if (shapeGuid == BaseShapes.Rectangle.gUniqueIdentifier)
            {
                return 0;
            }
            if (shapeGuid == BaseShapes.Circle.gUniqueIdentifier)
            {
                return 1;
            }
            if (shapeGuid == BaseShapes.Ellipse.gUniqueIdentifier)
            {
                return 3;
            }
            if (shapeGuid == BaseShapes.Hexagon.gUniqueIdentifier)
            {
                return 4;
            }
            if (shapeGuid == BaseShapes.Rhombus.gUniqueIdentifier)
            {
                return 2;
            }
            if (shapeGuid == BaseShapes.Slot.gUniqueIdentifier)
            {
                return 5;
            }
            return 0;
        }

        /// <summary>
        /// Returns 0 for the large, medium and small dot arrowheads and 1 for every other arrowhead
        /// GUID, including unknown ones.
        /// </summary>
        private int GetAnnotationEndStyle(Guid arrowheadGuid)
        {
            if (((arrowheadGuid != Arrowheads.LargeDot.gUniqueIdentifier) && (arrowheadGuid != Arrowheads.MediumDot.gUniqueIdentifier)) && (arrowheadGuid != Arrowheads.SmallDot.gUniqueIdentifier))
            {
                return 1;
            }
            return 0;
        }
        /// <summary>
        /// Walks the definition tree under the path depth-first: each referenced instance is
        /// pushed, recursed into, then checked, and when that child is definition-linked its parent
        /// on the path is marked linked as well. Because recursion runs before the check, the flag
        /// climbs upward. For A→B→C with only C linked, B is set while visiting C, then A while
        /// visiting B. A null path, or a definition with no referenced instances, does nothing.
        /// </summary>
        private void SetNodesVisible(TypedPathedStorageObject<ComponentInstance> pathedCI)
        {
            if (null != pathedCI)
            {
                var definition = pathedCI.Object.Child;
                if (null != definition && null != definition.ReferencedComponentInstances && definition.ReferencedComponentInstances.Count > 0)
                {
                    foreach (ComponentInstance ci in definition.ReferencedComponentInstances)
                    {
                        // Each Push is matched by a Pop on both branches, so the shared path
                        // object is back at its starting depth after each child.
                        pathedCI.Push(ci);
                        SetNodesVisible(pathedCI);

                        var linkedCI = (bool)ci.GetTraitValue(ComponentInstanceTraitName.IsDefinitionLinked, pathedCI);
                        if (linkedCI)
                        {
                            pathedCI.Pop();
                            if (!(bool)pathedCI.Object.GetTraitValue(ComponentInstanceTraitName.IsDefinitionLinked, pathedCI))
                            {
                                pathedCI.Object.SetTraitValue(ComponentInstanceTraitName.IsDefinitionLinked, pathedCI, true);
                            }
                        }
                        else
                            pathedCI.Pop();
                    }
                }
            }    
        }

        protected virtual unsafe void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Entries are disposed before the texture utility.
                foreach (AnnotationEntry entry in this.mAnnotations.Values)
                {
                    entry.Dispose();
                }
                TextureUtility* mTextureUtility = this.mTextureUtility;
                if (mTextureUtility != null)
                {
                    NativeModule.DestroyTextureUtility(mTextureUtility);
                    NativeModule.delete(mTextureUtility);
                    // Clearing the pointer keeps a later Dispose call from destroying the utility
                    // a second time.
                    this.mTextureUtility = null;
                }
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
