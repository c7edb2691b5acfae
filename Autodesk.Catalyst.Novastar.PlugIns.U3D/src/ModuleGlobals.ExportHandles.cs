/*
 * Converts scene data for export and keeps managed objects reachable from native structures.
 * Instance paths are compared with scene paths level by level. Document materials become standard
 * or protein materials, reusing a material's render cache when it advertises one. A component
 * instance's appearance is found through the traits of the first snapshot in the active sheet's
 * storyboard. The remaining methods are typed wrappers that store a GCHandle as a 64-bit integer
 * in a caller-owned slot. A slot must be allocated before its target is set or read, and freed
 * once afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Traits;
using Autodesk.Catalyst.Novastar.PlugIns.U3D;
using Document = Autodesk.Catalyst.Components.Framework.Objects.Document;
using Material = Autodesk.Catalyst.Components.Interfaces.Core.Material;
using Texture = Autodesk.Catalyst.Components.Display.Common.Texture;

internal partial class ModuleGlobals
{
    /// <summary>
    /// Bit tested against CacheCapabilities before asking a material for its texture cache; for
    /// example, capabilities 24 (8 | 16) pass this test and the protein test below, while 16 alone
    /// passes only the protein test.
    /// </summary>
    private const int TextureCacheCapability = 8;
    /// <summary>
    /// Bit tested against CacheCapabilities before asking a protein material for its protein cache.
    /// </summary>
    private const int ProteinCacheCapability = 16;

    /// <summary>
    /// Walks both paths in step, popping one level at a time. The two current objects must be the
    /// same at every level or the result is false. Reaching equal paths, or running out of objects
    /// on either side, gives true, so only the overlapping levels are compared.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool PathsMatch(CU3DExporter* exporter, PathedObject instancePath, PathedObject scenePath)
    {
        // Equality of the whole paths, by PathedObject's own operator, ends the walk as a match.
        while (!(instancePath == scenePath))
        {
            // A differing object at the same level is the only way this method returns false.
            if (instancePath.Object != scenePath.Object)
            {
                return false;
            }
            // The objects were just found equal, so a null here means both paths ran out together.
            if (instancePath.Object == null)
            {
                return true;
            }
            instancePath.Pop();
            scenePath.Pop();
            // A ComponentInstances level in the scene path has no partner in the instance path, so
            // it is popped as well. Without this pop, the collection object would be compared
            // against the instance path's next object and the paths would never match.
            if (scenePath.Object is ComponentInstances)
            {
                scenePath.Pop();
            }
            // When one path runs out before the other, the compared levels all agreed, and that
            // counts as a match.
            if (instancePath.Object == null || scenePath.Object == null)
            {
                return true;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns null when there is no image. Otherwise it prefers the material's cached texture,
    /// then builds one from the in-memory image, then from the file on disk. It returns null if the
    /// image has neither an in-memory copy nor an existing file. A null material skips both the
    /// cache and the settings copy.
    /// </summary>
    internal static unsafe Texture ResolveTexture(CU3DExporter* exporter, Material material, ResourceImage image)
    {
        if (image == null)
        {
            return null;
        }
        Texture texture = null;
        // The explicit cast requires the material to implement IRenderCacheContainer; the bit test
        // keeps GetTextureCache from being asked on materials without a texture cache.
        if (material != null && ((int)((IRenderCacheContainer)material).CacheCapabilities & TextureCacheCapability) != 0)
        {
            // The 'as' cast lets a cache of another type fall through to building a new texture.
            texture = ((IRenderCacheContainer)material).GetTextureCache() as Texture;
            if (texture != null)
            {
                return texture;
            }
        }
        // An in-memory image wins over the filename, so the file is only checked when no image
        // data is loaded.
        if (image.Image != null)
        {
            texture = new Texture(image._StorageProvider, image.Image);
        }
        else if (File.Exists(image.Filename))
        {
            texture = new Texture(image._StorageProvider, image.Filename);
        }
        // Mapping, addressing and decal settings are copied only onto newly built textures; a
        // cached texture is returned as it is.
        if (texture != null && material != null)
        {
            texture.TextureMatrix = material.TextureMatrix;
            texture.TextureAddress = material.TextureAddress;
            texture.Decal = material.Decal;
        }
        return texture;
    }

    /// <summary>
    /// Always builds a new StdMaterial, with no cache lookup, so the material must be non-null
    /// because its storage provider is read first. Colours are copied directly and scalar
    /// properties are cast to float.
    /// </summary>
    internal static unsafe StdMaterial ConvertMaterial(CU3DExporter* exporter, Material material)
    {
        StdMaterial stdMaterial = new StdMaterial(material._StorageProvider);
        stdMaterial.AmbientColor = material.AmbientColor;
        stdMaterial.DiffuseColor = material.DiffuseColor;
        stdMaterial.EmissiveColor = material.EmissiveColor;
        stdMaterial.SpecularColor = material.SpecularColor;
        stdMaterial.Glossiness = (float)material.Glossiness;
        stdMaterial.Opacity = (float)material.Opacity;
        stdMaterial.Refraction = (float)material.Refraction;
        // ResolveTexture returns null for a missing image, so no null test is needed before the
        // call.
        stdMaterial.DiffuseTexture = ResolveTexture(exporter, material, material.DiffuseTexture);
        if (stdMaterial.DiffuseTexture != null)
        {
            // Colour blending is turned on only when a diffuse texture was actually resolved, not
            // merely referenced.
            stdMaterial.UseColorBlend = true;
        }
        if (material.BumpTexture != null)
        {
            // BumpAmount is set whenever a bump image is referenced, even if ResolveTexture finds
            // no file and leaves BumpTexture null.
            stdMaterial.BumpTexture = ResolveTexture(exporter, material, material.BumpTexture);
            stdMaterial.BumpAmount = (float)material.BumpAmount;
        }
        return stdMaterial;
    }

    /// <summary>
    /// Returns the cached StdProteinMaterial when bit 16 is set and the cache holds one. Otherwise
    /// it builds a new one from the asset fields. The null test only guards the cache lookup, so
    /// the construction step needs a non-null material.
    /// </summary>
    internal static unsafe StdProteinMaterial ConvertProteinMaterial(CU3DExporter* exporter, ProteinMaterial proteinMaterial)
    {
        StdProteinMaterial stdMaterial;
        if (proteinMaterial != null && ((int)((IRenderCacheContainer)proteinMaterial).CacheCapabilities & ProteinCacheCapability) != 0)
        {
            stdMaterial = ((IRenderCacheContainer)proteinMaterial).GetProteinCache() as StdProteinMaterial;
            if (stdMaterial != null)
            {
                return stdMaterial;
            }
        }
        stdMaterial = new StdProteinMaterial(proteinMaterial._StorageProvider);
        // A zero asset instance pointer is not copied, leaving the new material's default in
        // place.
        if (proteinMaterial.AssetInstance != IntPtr.Zero)
        {
            stdMaterial.AssetInstance = proteinMaterial.AssetInstance;
        }
        stdMaterial.AssetDefinitionName = proteinMaterial.AssetDefinitionName;
        stdMaterial.LibraryName = proteinMaterial.LibraryName;
        stdMaterial.GenericName = proteinMaterial.GenericName;
        return stdMaterial;
    }

    /// <summary>
    /// Returns the converted first material or protein-material trait owned by the instance, or
    /// null when the instance has neither. Traits come from the flattened layer stack built from
    /// the snapshot.
    /// </summary>
    internal static unsafe Appearance GetInstanceAppearance(CU3DExporter* exporter, ComponentInstance instance)
    {
        Appearance appearance = null;
        // FindSnapshotEntry's result is dereferenced directly, so the active sheet's storyboard
        // must contain a snapshot somewhere in its sequence.
        Snapshot snapshot = FindSnapshotEntry(exporter, ((Document)fls(exporter)).ActiveSheet.StoryboardSequenceEntry).Snapshot;
        TraitLayerStack layerStack = new TraitLayerStack((IStorageProvider)GlobalStorageProvider.Instance);
        // Traits of every owner are grouped here on each call, although only the given instance's
        // group is read below.
        Dictionary<ITraitOwner, List<ITrait>> traitsByOwner = new Dictionary<ITraitOwner, List<ITrait>>();
        layerStack.Push((TraitLayer)snapshot, true);
        foreach (ITrait trait in layerStack.FlattenedLayer)
        {
            // Traits are appended in flattened-layer order, and that order decides which material
            // trait is picked when an owner has several.
            if (!traitsByOwner.ContainsKey(trait.Owner))
            {
                traitsByOwner.Add(trait.Owner, new List<ITrait>());
            }
            traitsByOwner[trait.Owner].Add(trait);
        }
        ITraitOwner owner = (ITraitOwner)instance;
        if (traitsByOwner.ContainsKey(owner))
        {
            foreach (ITrait trait in traitsByOwner[owner])
            {
                // The first matching trait ends the scan, whether it is a standard or a protein
                // material.
                ComponentInstanceTraits.MaterialTrait materialTrait = trait as ComponentInstanceTraits.MaterialTrait;
                if (materialTrait != null)
                {
                    appearance = ConvertMaterial(exporter, materialTrait.Value);
                    break;
                }
                ComponentInstanceTraits.ProteinMaterialTrait proteinTrait = trait as ComponentInstanceTraits.ProteinMaterialTrait;
                // A protein trait with no value is passed over, and the scan continues with the
                // owner's next trait.
                if (proteinTrait != null && proteinTrait.Value != null)
                {
                    appearance = ConvertProteinMaterial(exporter, proteinTrait.Value);
                    break;
                }
            }
        }
        return appearance;
    }

    /// <summary>
    /// Returns null when neither the sequence nor any nested storyboard holds a snapshot entry. For
    /// example, a sequence of [empty storyboard S1, snapshot A] searches S1, gets null, and then
    /// returns A.
    /// </summary>
    internal static unsafe SnapshotSequenceEntry FindSnapshotEntry(CU3DExporter* exporter, StoryboardSequenceEntry topStoryboardSequenceEntry)
    {
        // This is a depth-first search. A snapshot entry is returned straight away. A nested
        // storyboard entry ends the search only when its branch gives a snapshot; otherwise the
        // entries after it are examined.
        foreach (SequenceEntry entry in topStoryboardSequenceEntry.Storyboard.Sequence)
        {
            SnapshotSequenceEntry snapshotEntry = entry as SnapshotSequenceEntry;
            if (snapshotEntry != null)
            {
                return snapshotEntry;
            }
            StoryboardSequenceEntry storyboardEntry = entry as StoryboardSequenceEntry;
            if (storyboardEntry != null)
            {
                SnapshotSequenceEntry nestedEntry = FindSnapshotEntry(exporter, storyboardEntry);
                if (nestedEntry != null)
                {
                    return nestedEntry;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Passes both tables to fds as HashTable pointers and returns target so the call can be
    /// chained like an assignment.
    /// </summary>
    internal static unsafe std.HashTableBase* CopyAssign(std.HashTableBase* target, std.HashTableBase* right)
    {
        fds((std.HashTable*)target, (std.HashTable*)right);
        return target;
    }

    /// <summary>
    /// Allocates a normal GCHandle with no target and stores its value, widened to 64 bits, in the
    /// slot. The slot therefore has the same size in 32- and 64-bit processes. The target is
    /// attached later through SetHandleTarget.
    /// </summary>
    [SecuritySafeCritical]
    private static unsafe void AllocHandle(long* slot)
    {
        *slot = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToInt64();
    }

    /// <summary>
    /// Rebuilds the handle from the slot, frees it and zeroes the slot. A second call finds zero,
    /// and GCHandle.FromIntPtr throws InvalidOperationException for a zero value.
    /// </summary>
    [SecurityCritical]
    private static unsafe void FreeHandle(long* slot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*slot));
        handle.Free();
        *slot = 0L;
    }

    /// <summary>
    /// Replaces the target in place; the slot's value does not change, so native code holding the
    /// slot sees the new object.
    /// </summary>
    [SecurityCritical]
    private static unsafe void SetHandleTarget(long* slot, object target)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*slot));
        handle.Target = target;
    }

    /// <summary>
    /// Returns the handle's current target as an object; each typed wrapper casts it, so a target
    /// of the wrong type throws InvalidCastException there.
    /// </summary>
    [SecuritySafeCritical]
    private static unsafe object GetHandleTarget(long* slot)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*slot));
        return handle.Target;
    }

    /// <summary>
    /// Each handle wrapper casts its struct pointer to long*, so the struct's first eight bytes are
    /// the GCHandle slot. The same pointer is returned to the caller.
    /// </summary>
    [SecuritySafeCritical, DebuggerStepThrough]
    internal static unsafe TranslatorSaveOptionsHandle* AllocSaveOptionsHandle(TranslatorSaveOptionsHandle* handle)
    {
        AllocHandle((long*)handle);
        return handle;
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeSaveOptionsHandle(TranslatorSaveOptionsHandle* handle)
    {
        FreeHandle((long*)handle);
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe TranslatorSaveOptionsHandle* SetSaveOptionsTarget(TranslatorSaveOptionsHandle* handle, TranslatorSaveOptions target)
    {
        SetHandleTarget((long*)handle, target);
        return handle;
    }

    [SecuritySafeCritical]
    internal static unsafe TranslatorSaveOptions GetSaveOptionsTarget(TranslatorSaveOptionsHandle* handle)
    {
        return (TranslatorSaveOptions)GetHandleTarget((long*)handle);
    }

    /// <summary>
    /// Behaves exactly as GetSaveOptionsTarget; both read the same slot.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe TranslatorSaveOptions ReadSaveOptionsTarget(TranslatorSaveOptionsHandle* handle)
    {
        return (TranslatorSaveOptions)GetHandleTarget((long*)handle);
    }

    /// <summary>
    /// Plane handles follow the same allocate, set, read and free sequence as the other handles.
    /// </summary>
    [SecuritySafeCritical, DebuggerStepThrough]
    internal static unsafe PlaneHandle* AllocPlaneHandle(PlaneHandle* handle)
    {
        AllocHandle((long*)handle);
        return handle;
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreePlaneHandle(PlaneHandle* handle)
    {
        FreeHandle((long*)handle);
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe PlaneHandle* SetPlaneTarget(PlaneHandle* handle, Plane target)
    {
        SetHandleTarget((long*)handle, target);
        return handle;
    }

    [SecuritySafeCritical]
    internal static unsafe Plane GetPlaneTarget(PlaneHandle* handle)
    {
        return (Plane)GetHandleTarget((long*)handle);
    }

    /// <summary>
    /// Save-results handles can be allocated, retargeted and freed here.
    /// </summary>
    [SecuritySafeCritical, DebuggerStepThrough]
    internal static unsafe TranslatorSaveResultsHandle* AllocSaveResultsHandle(TranslatorSaveResultsHandle* handle)
    {
        AllocHandle((long*)handle);
        return handle;
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeSaveResultsHandle(TranslatorSaveResultsHandle* handle)
    {
        FreeHandle((long*)handle);
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe TranslatorSaveResultsHandle* SetSaveResultsTarget(TranslatorSaveResultsHandle* handle, TranslatorSaveResults target)
    {
        SetHandleTarget((long*)handle, target);
        return handle;
    }

    /// <summary>
    /// Holds the U3D export options object for native code after SetU3DExportOptionsTarget attaches
    /// it.
    /// </summary>
    [SecuritySafeCritical, DebuggerStepThrough]
    internal static unsafe U3DExportOptionsHandle* AllocU3DExportOptionsHandle(U3DExportOptionsHandle* handle)
    {
        AllocHandle((long*)handle);
        return handle;
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeU3DExportOptionsHandle(U3DExportOptionsHandle* handle)
    {
        FreeHandle((long*)handle);
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe U3DExportOptionsHandle* SetU3DExportOptionsTarget(U3DExportOptionsHandle* handle, CU3DTranslatorExportOptions target)
    {
        SetHandleTarget((long*)handle, target);
        return handle;
    }

    [SecuritySafeCritical]
    internal static unsafe CU3DTranslatorExportOptions GetU3DExportOptionsTarget(U3DExportOptionsHandle* handle)
    {
        return (CU3DTranslatorExportOptions)GetHandleTarget((long*)handle);
    }

    /// <summary>
    /// Behaves exactly as GetU3DExportOptionsTarget.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe CU3DTranslatorExportOptions ReadU3DExportOptionsTarget(U3DExportOptionsHandle* handle)
    {
        return (CU3DTranslatorExportOptions)GetHandleTarget((long*)handle);
    }

    /// <summary>
    /// Export-results handles can be allocated, retargeted and freed here.
    /// </summary>
    [SecuritySafeCritical, DebuggerStepThrough]
    internal static unsafe TranslatorExportResultsHandle* AllocExportResultsHandle(TranslatorExportResultsHandle* handle)
    {
        AllocHandle((long*)handle);
        return handle;
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeExportResultsHandle(TranslatorExportResultsHandle* handle)
    {
        FreeHandle((long*)handle);
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe TranslatorExportResultsHandle* SetExportResultsTarget(TranslatorExportResultsHandle* handle, TranslatorExportResults target)
    {
        SetHandleTarget((long*)handle, target);
        return handle;
    }

    /// <summary>
    /// Holds the U3D export results object; the Get and Read forms below return the same target.
    /// </summary>
    [SecuritySafeCritical, DebuggerStepThrough]
    internal static unsafe U3DExportResultsHandle* AllocU3DExportResultsHandle(U3DExportResultsHandle* handle)
    {
        AllocHandle((long*)handle);
        return handle;
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeU3DExportResultsHandle(U3DExportResultsHandle* handle)
    {
        FreeHandle((long*)handle);
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe U3DExportResultsHandle* SetU3DExportResultsTarget(U3DExportResultsHandle* handle, U3DTranslatorExportResults target)
    {
        SetHandleTarget((long*)handle, target);
        return handle;
    }

    [SecuritySafeCritical]
    internal static unsafe U3DTranslatorExportResults GetU3DExportResultsTarget(U3DExportResultsHandle* handle)
    {
        return (U3DTranslatorExportResults)GetHandleTarget((long*)handle);
    }

    [SecuritySafeCritical]
    internal static unsafe U3DTranslatorExportResults ReadU3DExportResultsTarget(U3DExportResultsHandle* handle)
    {
        return (U3DTranslatorExportResults)GetHandleTarget((long*)handle);
    }

    /// <summary>
    /// Holds a map from pathed objects to lists of strings.
    /// </summary>
    [SecuritySafeCritical, DebuggerStepThrough]
    internal static unsafe PathListMapHandle* AllocPathListMapHandle(PathListMapHandle* handle)
    {
        AllocHandle((long*)handle);
        return handle;
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreePathListMapHandle(PathListMapHandle* handle)
    {
        FreeHandle((long*)handle);
    }

    /// <summary>
    /// The dictionary stays reachable through this handle until FreePathListMapHandle releases it.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe PathListMapHandle* SetPathListMapTarget(PathListMapHandle* handle, Dictionary<PathedObject, List<string>> target)
    {
        SetHandleTarget((long*)handle, target);
        return handle;
    }

    [SecuritySafeCritical]
    internal static unsafe Dictionary<PathedObject, List<string>> GetPathListMapTarget(PathListMapHandle* handle)
    {
        return (Dictionary<PathedObject, List<string>>)GetHandleTarget((long*)handle);
    }

    [SecuritySafeCritical]
    internal static unsafe Dictionary<PathedObject, List<string>> ReadPathListMapTarget(PathListMapHandle* handle)
    {
        return (Dictionary<PathedObject, List<string>>)GetHandleTarget((long*)handle);
    }

    /// <summary>
    /// Holds a map from textures to names.
    /// </summary>
    [SecuritySafeCritical, DebuggerStepThrough]
    internal static unsafe TextureNameMapHandle* AllocTextureNameMapHandle(TextureNameMapHandle* handle)
    {
        AllocHandle((long*)handle);
        return handle;
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeTextureNameMapHandle(TextureNameMapHandle* handle)
    {
        FreeHandle((long*)handle);
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe TextureNameMapHandle* SetTextureNameMapTarget(TextureNameMapHandle* handle, Dictionary<Texture, string> target)
    {
        SetHandleTarget((long*)handle, target);
        return handle;
    }

    [SecuritySafeCritical]
    internal static unsafe Dictionary<Texture, string> GetTextureNameMapTarget(TextureNameMapHandle* handle)
    {
        return (Dictionary<Texture, string>)GetHandleTarget((long*)handle);
    }

    /// <summary>
    /// Holds a map from native pointers to names.
    /// </summary>
    [SecuritySafeCritical, DebuggerStepThrough]
    internal static unsafe NativeNameMapHandle* AllocNativeNameMapHandle(NativeNameMapHandle* handle)
    {
        AllocHandle((long*)handle);
        return handle;
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeNativeNameMapHandle(NativeNameMapHandle* handle)
    {
        FreeHandle((long*)handle);
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe NativeNameMapHandle* SetNativeNameMapTarget(NativeNameMapHandle* handle, Dictionary<IntPtr, string> target)
    {
        SetHandleTarget((long*)handle, target);
        return handle;
    }

    [SecuritySafeCritical]
    internal static unsafe Dictionary<IntPtr, string> GetNativeNameMapTarget(NativeNameMapHandle* handle)
    {
        return (Dictionary<IntPtr, string>)GetHandleTarget((long*)handle);
    }

    /// <summary>
    /// Holds a map from names to materials; the Get and Read forms below behave the same.
    /// </summary>
    [SecuritySafeCritical, DebuggerStepThrough]
    internal static unsafe MaterialMapHandle* AllocMaterialMapHandle(MaterialMapHandle* handle)
    {
        AllocHandle((long*)handle);
        return handle;
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeMaterialMapHandle(MaterialMapHandle* handle)
    {
        FreeHandle((long*)handle);
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe MaterialMapHandle* SetMaterialMapTarget(MaterialMapHandle* handle, Dictionary<string, Material> target)
    {
        SetHandleTarget((long*)handle, target);
        return handle;
    }

    [SecuritySafeCritical]
    internal static unsafe Dictionary<string, Material> GetMaterialMapTarget(MaterialMapHandle* handle)
    {
        return (Dictionary<string, Material>)GetHandleTarget((long*)handle);
    }

    [SecuritySafeCritical]
    internal static unsafe Dictionary<string, Material> ReadMaterialMapTarget(MaterialMapHandle* handle)
    {
        return (Dictionary<string, Material>)GetHandleTarget((long*)handle);
    }

    /// <summary>
    /// Holds a map from names to flags.
    /// </summary>
    [SecuritySafeCritical, DebuggerStepThrough]
    internal static unsafe FlagMapHandle* AllocFlagMapHandle(FlagMapHandle* handle)
    {
        AllocHandle((long*)handle);
        return handle;
    }

    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeFlagMapHandle(FlagMapHandle* handle)
    {
        FreeHandle((long*)handle);
    }

    /// <summary>
    /// Attaching a new dictionary replaces the previous one; the replaced dictionary is no longer
    /// held through this handle.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe FlagMapHandle* SetFlagMapTarget(FlagMapHandle* handle, Dictionary<string, bool> target)
    {
        SetHandleTarget((long*)handle, target);
        return handle;
    }

    [SecuritySafeCritical]
    internal static unsafe Dictionary<string, bool> GetFlagMapTarget(FlagMapHandle* handle)
    {
        return (Dictionary<string, bool>)GetHandleTarget((long*)handle);
    }

    /// <summary>
    /// An opaque handle is only allocated and freed here; its target is never set or read by these
    /// methods.
    /// </summary>
    [SecuritySafeCritical, DebuggerStepThrough]
    internal static unsafe OpaqueHandle* AllocOpaqueHandle(OpaqueHandle* handle)
    {
        AllocHandle((long*)handle);
        return handle;
    }

    /// <summary>
    /// Frees the handle and zeroes the slot, like every other Free wrapper.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal static unsafe void FreeOpaqueHandle(OpaqueHandle* handle)
    {
        FreeHandle((long*)handle);
    }
}
