/*
 * Connects native Inventor COM objects with managed Catalyst objects for a translator. Most
 * methods read one property from an Inventor object by calling _com_dispatch_raw_method with a
 * fixed member ID, write the value through a typed result pointer, and return the call's status
 * code. A second group stores a GCHandle in the first 64-bit field of a small native struct, so
 * native code can hold managed storage objects, dictionaries, definitions and tables; each of
 * these handles goes through Create, an optional Set, Get or Read, and finally Free. The rest
 * compare or copy raw native string and pointer fields, and SyncComponentInstances keeps a managed
 * instance list up to date as instances are added or removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal unsafe partial class ModuleGlobals
{
    /// <summary>
    /// Adds one instance to instanceList or removes it, and on addition walks the instances
    /// referenced by its Child definition. The translator pointer is only passed on to recursive
    /// calls. Example: adding A, whose Child references B and C, while
    /// IsComponentInstanceDeletable(A, list) is true, adds A, then B and whatever B references,
    /// then C; when that check is false, only A is added. Removal never recurses, so instances
    /// brought in through A remain listed.
    /// </summary>
    unsafe internal static void SyncComponentInstances(Autodesk.Catalyst.Novastar.Toolkits.CommonModule.CNovastarTranslator* translator, Autodesk.Catalyst.Components.Model.Objects.ComponentInstance gcInstance, System.Collections.Generic.List<Autodesk.Catalyst.Components.Interfaces.Framework.IComponentInstance> instanceList, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)] bool bAdded)
    {
        // A null instance is ignored completely, so neither the list nor any referenced instance
        // is touched.
        if (null != (object)gcInstance)
        {
            if (bAdded)
            {
                // The Contains check keeps each instance in the list at most once, as long as
                // additions go through this method. A repeated add leaves the list unchanged but
                // still walks the children below.
                if (!instanceList.Contains(gcInstance))
                    instanceList.Add(gcInstance);
            }
            else
            {
                // Removing an instance that is not present leaves the list unchanged. The children
                // are still enumerated afterwards, but nothing recurses, because the test below
                // requires bAdded.
                if (instanceList.Contains(gcInstance))
                {
                    instanceList.Remove(gcInstance);
                }
            }

            // Child is the definition this instance places; a null Child means there is nothing
            // further to walk.
            Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition definition = gcInstance.Child;
            if (null != (object)definition)
            {
                // The collection is cast to IEnumerable of ComponentInstance; if its runtime type
                // does not implement that interface, the cast throws InvalidCastException before
                // any element is visited.
                foreach (Autodesk.Catalyst.Components.Model.Objects.ComponentInstance ci in (System.Collections.Generic.IEnumerable<Autodesk.Catalyst.Components.Model.Objects.ComponentInstance>)definition.ReferencedComponentInstances)
                {
                    // Null entries in the referenced collection are skipped instead of being
                    // passed to the recursive call.
                    if (null == (object)ci)
                        continue;
                    // The test takes the parent gcInstance and the current list. Earlier recursive
                    // calls in this loop can add entries, so its result may differ from one child
                    // to the next.
                    if (bAdded && Autodesk.Catalyst.Novastar.Toolkits.CommonModule.ModuleGlobals.IsComponentInstanceDeletable(gcInstance, instanceList))
                    {
                        // The recursive call repeats the add-and-walk for ci with the same list,
                        // so deeper levels see every entry added so far.
                        ModuleGlobals.SyncComponentInstances(translator, ci, instanceList, bAdded);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes the definition's ObjectTypeEnum value through _result. Like every getter in this
    /// file, it returns the status int of the dispatch call, and _result must point to writable
    /// storage of the declared type.
    /// </summary>
    unsafe internal static int GetObjectType(Inventor.ComponentDefinition* _this, Inventor.ObjectTypeEnum* _result)
    {
        // The first argument is the member ID, and the third is the same in every getter here. The
        // fourth depends on the result type: one value for int and enum results, one for char
        // strings, one for short flags and one for interface pointers.
        return _com_dispatch_raw_method((IDispatch*)_this, 2130706435, 2, 3, _result, 0L);
    }

    /// <summary>
    /// GetSurfaceBodies and GetOccurrenceSurfaceBodies both produce a SurfaceBodies pointer, and
    /// GetSurfaceBodiesCount then reads its size.
    /// </summary>
    unsafe internal static int GetSurfaceBodies(Inventor.ComponentDefinition* _this, Inventor.SurfaceBodies** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 67113265, 2, 9, _result, 0L);
    }

    unsafe internal static int GetBomQuantity(Inventor.ComponentDefinition* _this, Inventor.BOMQuantity** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 67113283, 2, 9, _result, 0L);
    }

    /// <summary>
    /// Every count getter in this file passes this same member ID and differs only in the pointer
    /// type of _this, so the count comes from whichever collection object is passed in.
    /// </summary>
    unsafe internal static int GetSurfaceBodiesCount(Inventor.SurfaceBodies* _this, int* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 2130706438, 2, 3, _result, 0L);
    }

    /// <summary>
    /// Writes an untyped IDispatch pointer rather than a specific Inventor interface, so the caller
    /// decides which concrete type to treat the parent as.
    /// </summary>
    unsafe internal static int GetSurfaceBodyParent(Inventor.SurfaceBody* _this, IDispatch** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 2130706434, 2, 9, _result, 0L);
    }

    /// <summary>
    /// GetSurfaceBodyFaces and GetSurfaceBodyEdges give the collections measured by GetFaceCount
    /// and GetEdgeCount. GetFaceEdges and GetEdgeFaces move between the two directly.
    /// </summary>
    unsafe internal static int GetSurfaceBodyFaces(Inventor.SurfaceBody* _this, Inventor.Faces** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 67118898, 2, 9, _result, 0L);
    }

    unsafe internal static int GetSurfaceBodyEdges(Inventor.SurfaceBody* _this, Inventor.Edges** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 67118899, 2, 9, _result, 0L);
    }

    /// <summary>
    /// The ComponentDefinition** result type matches the return of
    /// AsComponentDefinitionPointerPointer, so the address of a ComponentDefinitionSlot can receive
    /// this value.
    /// </summary>
    unsafe internal static int GetSurfaceBodyComponent(Inventor.SurfaceBody* _this, Inventor.ComponentDefinition** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 67118900, 2, 9, _result, 0L);
    }

    unsafe internal static int GetFaceCount(Inventor.Faces* _this, int* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 2130706438, 2, 3, _result, 0L);
    }

    unsafe internal static int GetFaceEdges(Inventor.Face* _this, Inventor.Edges** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 67119410, 2, 9, _result, 0L);
    }

    /// <summary>
    /// GetFaceIndex and GetEdgeIndex pass the same member ID; only the object type of _this
    /// differs.
    /// </summary>
    unsafe internal static int GetFaceIndex(Inventor.Face* _this, int* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 2130706474, 2, 3, _result, 0L);
    }

    /// <summary>
    /// Writes the face name as a char pointer, the same form the NativeString comparison helpers
    /// take as text.
    /// </summary>
    unsafe internal static int GetFaceName(Inventor.Face* _this, char** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 67119438, 2, 8, _result, 0L);
    }

    unsafe internal static int GetRenderStyleName(Inventor.RenderStyle* _this, char** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 50359330, 2, 8, _result, 0L);
    }

    /// <summary>
    /// This getter, IsOccurrenceSuppressed and IsOccurrenceGrounded write a 16-bit short rather
    /// than a bool, so _result must point to a short.
    /// </summary>
    unsafe internal static int GetOccurrenceFlag(Inventor.ComponentOccurrence* _this, short* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 67113806, 2, 11, _result, 0L);
    }

    unsafe internal static int GetOccurrenceSurfaceBodies(Inventor.ComponentOccurrence* _this, Inventor.SurfaceBodies** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 67113784, 2, 9, _result, 0L);
    }

    unsafe internal static int GetOccurrenceName(Inventor.ComponentOccurrence* _this, char** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 67113787, 2, 8, _result, 0L);
    }

    /// <summary>
    /// GetOccurrenceDefinition and GetOccurrenceDefinitionProxy have identical signatures and
    /// differ only in member ID. Swapping the two calls still compiles but reads a different
    /// member.
    /// </summary>
    unsafe internal static int GetOccurrenceDefinition(Inventor.ComponentOccurrence* _this, Inventor.ComponentDefinition** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 67113778, 2, 9, _result, 0L);
    }

    unsafe internal static int GetOccurrenceDefinitionProxy(Inventor.ComponentOccurrence* _this, Inventor.ComponentDefinition** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 67113779, 2, 9, _result, 0L);
    }

    /// <summary>
    /// The result is written as a ComponentOccurrence pointer, so repeated calls can climb from an
    /// occurrence through its parents.
    /// </summary>
    unsafe internal static int GetOccurrenceParent(Inventor.ComponentOccurrence* _this, Inventor.ComponentOccurrence** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 67113780, 2, 9, _result, 0L);
    }

    unsafe internal static int IsOccurrenceSuppressed(Inventor.ComponentOccurrence* _this, short* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 67113828, 2, 11, _result, 0L);
    }

    unsafe internal static int IsOccurrenceGrounded(Inventor.ComponentOccurrence* _this, short* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 67113843, 2, 11, _result, 0L);
    }

    unsafe internal static int GetOccurrenceFileDescriptor(Inventor.ComponentOccurrence* _this, Inventor.ReferencedFileDescriptor** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 67113812, 2, 9, _result, 0L);
    }

    /// <summary>
    /// The assembly getters take AssemblyComponentDefinition rather than the general
    /// ComponentDefinition used above, so a general definition pointer cannot be passed to them as
    /// it is.
    /// </summary>
    unsafe internal static int GetAssemblyBom(Inventor.AssemblyComponentDefinition* _this, Inventor.BOM** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 100663825, 2, 9, _result, 0L);
    }

    unsafe internal static int GetAssemblyFeatures(Inventor.AssemblyComponentDefinition* _this, Inventor.Features** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 100663826, 2, 9, _result, 0L);
    }

    /// <summary>
    /// The RepresentationsManager written here is the object that GetLevelOfDetailRepresentations
    /// and GetDesignViewRepresentations read from.
    /// </summary>
    unsafe internal static int GetAssemblyRepresentations(Inventor.AssemblyComponentDefinition* _this, Inventor.RepresentationsManager** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 100663829, 2, 9, _result, 0L);
    }

    unsafe internal static int GetEdgeFaces(Inventor.Edge* _this, Inventor.Faces** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 67120180, 2, 9, _result, 0L);
    }

    unsafe internal static int GetEdgeIndex(Inventor.Edge* _this, int* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 2130706474, 2, 3, _result, 0L);
    }

    unsafe internal static int GetEdgeCount(Inventor.Edges* _this, int* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 2130706438, 2, 3, _result, 0L);
    }

    /// <summary>
    /// The row getters fit together: GetBomRowChildren yields a BOMRowsEnumerator that
    /// GetBomRowsCount measures, and GetBomRowLevel and GetBomRowItemNumber describe each row
    /// reached that way.
    /// </summary>
    unsafe internal static int GetBomRowComponentDefinitions(Inventor.BOMRow* _this, Inventor.ComponentDefinitionsEnumerator** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 100674819, 2, 9, _result, 0L);
    }

    unsafe internal static int GetBomRowStructure(Inventor.BOMRow* _this, Inventor.BOMStructureEnum* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 100674820, 2, 3, _result, 0L);
    }

    unsafe internal static int GetBomRowItemNumber(Inventor.BOMRow* _this, char** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 100674821, 2, 8, _result, 0L);
    }

    unsafe internal static int GetBomRowLevel(Inventor.BOMRow* _this, int* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 100674822, 2, 3, _result, 0L);
    }

    unsafe internal static int GetBomRowPartNumber(Inventor.BOMRow* _this, char** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 100674823, 2, 8, _result, 0L);
    }

    unsafe internal static int GetBomRowChildren(Inventor.BOMRow* _this, Inventor.BOMRowsEnumerator** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 100674826, 2, 9, _result, 0L);
    }

    unsafe internal static int GetComponentDefinitionsCount(Inventor.ComponentDefinitionsEnumerator* _this, int* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 2130706438, 2, 3, _result, 0L);
    }

    unsafe internal static int GetBomRowsCount(Inventor.BOMRowsEnumerator* _this, int* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 2130706438, 2, 3, _result, 0L);
    }

    unsafe internal static int GetDesignViewName(Inventor.DesignViewRepresentation* _this, char** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 100679425, 2, 8, _result, 0L);
    }

    unsafe internal static int GetDesignViewDescription(Inventor.DesignViewRepresentation* _this, char** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 100679434, 2, 8, _result, 0L);
    }

    /// <summary>
    /// Both representation getters write a single representation pointer, not a collection type,
    /// into _result.
    /// </summary>
    unsafe internal static int GetLevelOfDetailRepresentations(Inventor.RepresentationsManager* _this, Inventor.LevelOfDetailRepresentation** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 100678404, 2, 9, _result, 0L);
    }

    unsafe internal static int GetDesignViewRepresentations(Inventor.RepresentationsManager* _this, Inventor.DesignViewRepresentation** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 100678406, 2, 9, _result, 0L);
    }

    unsafe internal static int GetLevelOfDetailName(Inventor.LevelOfDetailRepresentation* _this, char** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 100679937, 2, 8, _result, 0L);
    }

    /// <summary>
    /// GetBomQuantityValue and GetBomQuantityLabel read two string members of the BOMQuantity
    /// returned by GetBomQuantity.
    /// </summary>
    unsafe internal static int GetBomQuantityValue(Inventor.BOMQuantity* _this, char** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 67131139, 2, 8, _result, 0L);
    }

    unsafe internal static int GetBomQuantityLabel(Inventor.BOMQuantity* _this, char** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 67131140, 2, 8, _result, 0L);
    }

    /// <summary>
    /// GetBomViews, GetBomViewsCount and GetBomViewRows lead from a BOM to its rows.
    /// IsBomStructured, IsBomPartsOnly and IsBomHidden read short flags from the same BOM.
    /// </summary>
    unsafe internal static int GetBomViews(Inventor.BOM* _this, Inventor.BOMViews** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 100673794, 2, 9, _result, 0L);
    }

    unsafe internal static int IsBomStructured(Inventor.BOM* _this, short* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 100673795, 2, 11, _result, 0L);
    }

    unsafe internal static int IsBomPartsOnly(Inventor.BOM* _this, short* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 100673797, 2, 11, _result, 0L);
    }

    unsafe internal static int IsBomHidden(Inventor.BOM* _this, short* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 100673800, 2, 11, _result, 0L);
    }

    unsafe internal static int GetBomViewsCount(Inventor.BOMViews* _this, int* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 2130706438, 2, 3, _result, 0L);
    }

    unsafe internal static int GetBomViewRows(Inventor.BOMView* _this, Inventor.BOMRowsEnumerator** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 100674313, 2, 9, _result, 0L);
    }

    /// <summary>
    /// Writes the view's BOMViewTypeEnum value, using the same int-sized result form as the count
    /// getters.
    /// </summary>
    unsafe internal static int GetBomViewType(Inventor.BOMView* _this, Inventor.BOMViewTypeEnum* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 100674314, 2, 3, _result, 0L);
    }

    unsafe internal static int GetFeaturesCount(Inventor.Features* _this, int* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 2130706438, 2, 3, _result, 0L);
    }

    unsafe internal static int GetWorkSurfacesCount(Inventor.WorkSurfaces* _this, int* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 2130706438, 2, 3, _result, 0L);
    }

    /// <summary>
    /// The work surface path runs GetPartWorkSurfaces, then GetWorkSurfacesCount, then these flag
    /// getters and GetWorkSurfaceBodies for each surface.
    /// </summary>
    unsafe internal static int IsWorkSurfaceVisible(Inventor.WorkSurface* _this, short* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 83945221, 2, 11, _result, 0L);
    }

    unsafe internal static int IsWorkSurfaceDerived(Inventor.WorkSurface* _this, short* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 83945222, 2, 11, _result, 0L);
    }

    unsafe internal static int GetWorkSurfaceBodies(Inventor.WorkSurface* _this, Inventor.SurfaceBodies** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 83945224, 2, 9, _result, 0L);
    }

    /// <summary>
    /// GetCosmeticWeldName and GetWeldBeadName pass the same member ID on different object types.
    /// </summary>
    unsafe internal static int GetCosmeticWeldName(Inventor.CosmeticWeld* _this, char** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 100672513, 2, 8, _result, 0L);
    }

    unsafe internal static int GetCosmeticWeldPoint(Inventor.CosmeticWeld* _this, Inventor.Point** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 100672515, 2, 9, _result, 0L);
    }

    unsafe internal static int GetPartWorkSurfaces(Inventor.PartComponentDefinition* _this, Inventor.WorkSurfaces** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 83886615, 2, 9, _result, 0L);
    }

    unsafe internal static int GetPartDocumentDefinition(Inventor.PartDocument* _this, Inventor.PartComponentDefinition** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 83886338, 2, 9, _result, 0L);
    }

    unsafe internal static int GetWeldBeadName(Inventor.WeldBead* _this, char** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 100672513, 2, 8, _result, 0L);
    }

    unsafe internal static int GetWeldBeadFaces(Inventor.WeldBead* _this, Inventor.Faces** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 100672769, 2, 9, _result, 0L);
    }

    unsafe internal static int GetWeldsCount(Inventor.Welds* _this, int* _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 2130706438, 2, 3, _result, 0L);
    }

    /// <summary>
    /// The Welds collection written here is the one GetWeldsCount measures.
    /// </summary>
    unsafe internal static int GetWeldmentWelds(Inventor.WeldmentComponentDefinition* _this, Inventor.Welds** _result)
    {
        return _com_dispatch_raw_method((IDispatch*)_this, 100673281, 2, 9, _result, 0L);
    }

    /// <summary>
    /// Passes both strings to ghw as NativeStringBuffer pointers and returns _this so calls can be
    /// chained.
    /// </summary>
    unsafe internal static ATL.NativeString* CopyNativeString(ATL.NativeString* _this, ATL.NativeString* strSrc)
    {
        ghw((ATL.NativeStringBuffer*)_this, (ATL.NativeStringBuffer*)strSrc);
        return _this;
    }

    /// <summary>
    /// Reads the first 64-bit field of the native string as its text pointer and returns hjn's
    /// result for that pointer and psz. A null psz is first reported through fbd with a fixed code.
    /// </summary>
    unsafe internal static int CompareNativeStringText(ATL.NativeString* _this, char* psz)
    {
        if (psz == null)
            fbd(-2147467259);
        return hjn(*((long*)_this), psz);
    }

    /// <summary>
    /// Returns true when hjn returns zero for the two stored text pointers. Only the pointer read
    /// from str2 is checked for null before the call.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    unsafe internal static bool NativeStringEquals(ATL.NativeString* str1, ATL.NativeString* str2)
    {
        char* text = (char*)(*((long*)str2));
        if (text == null)
            fbd(-2147467259);
        return hjn(*((long*)str1), text) == 0;
    }

    /// <summary>
    /// Same zero test as NativeStringEquals, but the right-hand side is raw text, and that text is
    /// null-checked.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    unsafe internal static bool NativeStringEqualsText(ATL.NativeString* str1, char* psz2)
    {
        if (psz2 == null)
            fbd(-2147467259);
        return hjn(*((long*)str1), psz2) == 0;
    }

    /// <summary>
    /// Returns the opposite of NativeStringEqualsText for the same arguments: true whenever hjn
    /// returns a nonzero value.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    unsafe internal static bool NativeStringMatchesText(ATL.NativeString* str1, char* psz2)
    {
        if (psz2 == null)
            fbd(-2147467259);
        return hjn(*((long*)str1), psz2) != 0;
    }

    /// <summary>
    /// Returns true when hjn gives a negative value for str1 against str2's stored text, so it can
    /// serve as a less-than test for ordering.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    unsafe internal static bool NativeStringLessThan(ATL.NativeString* str1, ATL.NativeString* str2)
    {
        char* text = (char*)(*((long*)str2));
        if (text == null)
            fbd(-2147467259);
        return hjn(*((long*)str1), text) < 0;
    }

    /// <summary>
    /// Allocates a normal GCHandle with no target and stores its IntPtr in the struct's first
    /// 64-bit field. SetStorageHandleTarget fills in the object later, and FreeStorageHandle must
    /// eventually release the handle or it stays allocated.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    unsafe internal static PathedStorageHandle* CreateStorageHandle(PathedStorageHandle* _this)
    {
        // GCHandle.Alloc(null) gives a valid handle whose Target is null, so a Get before any Set
        // returns null instead of failing.
        System.IntPtr pointer = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *((long*)_this) = pointer.ToInt64();
        return _this;
    }

    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    unsafe internal static void FreeStorageHandle(PathedStorageHandle* _this)
    {
        // Converting a zero IntPtr to GCHandle throws InvalidOperationException. Zero is the state
        // Free leaves behind, so a second Free on the same struct throws instead of touching a
        // released handle.
        System.IntPtr pointer = new System.IntPtr(*((long*)_this));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        // After Free, the target is no longer kept alive by this handle. The field is then zeroed
        // so the struct does not hold a stale handle value.
        handle.Free();
        *((long*)_this) = 0L;
    }

    /// <summary>
    /// Replaces the target in place. The handle value stored in the struct does not change, so any
    /// copy of that value sees the new target too, and the normal handle keeps the target from
    /// being collected.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    unsafe internal static PathedStorageHandle* SetStorageHandleTarget(PathedStorageHandle* _this, Autodesk.Catalyst.Components.Interfaces.Storage.PathedStorageObject target)
    {
        System.IntPtr pointer = new System.IntPtr(*((long*)_this));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        handle.Target = target;
        return _this;
    }

    /// <summary>
    /// Get and Read variants run identical code. A null target returns null, and a target of
    /// another type makes the cast throw InvalidCastException.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    unsafe internal static Autodesk.Catalyst.Components.Interfaces.Storage.PathedStorageObject GetStorageTarget(PathedStorageHandle* _this)
    {
        System.IntPtr pointer = new System.IntPtr(*((long*)_this));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        return ((Autodesk.Catalyst.Components.Interfaces.Storage.PathedStorageObject)handle.Target);
    }

    [System.Security.SecuritySafeCritical]
    unsafe internal static Autodesk.Catalyst.Components.Interfaces.Storage.PathedStorageObject ReadStorageTarget(PathedStorageHandle* _this)
    {
        System.IntPtr pointer = new System.IntPtr(*((long*)_this));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        return ((Autodesk.Catalyst.Components.Interfaces.Storage.PathedStorageObject)handle.Target);
    }

    /// <summary>
    /// The bodies map handle has the same lifecycle as the storage handle: Create,
    /// SetBodiesHandleTarget with a dictionary, GetBodiesMap or ReadBodiesMap, then
    /// FreeBodiesHandle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    unsafe internal static BodiesMapHandle* CreateBodiesHandle(BodiesMapHandle* _this)
    {
        System.IntPtr pointer = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *((long*)_this) = pointer.ToInt64();
        return _this;
    }

    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    unsafe internal static void FreeBodiesHandle(BodiesMapHandle* _this)
    {
        System.IntPtr pointer = new System.IntPtr(*((long*)_this));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        handle.Free();
        *((long*)_this) = 0L;
    }

    /// <summary>
    /// The dictionary is keyed by PathedStorageObject, so lookups through the returned map use that
    /// type's equality.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    unsafe internal static BodiesMapHandle* SetBodiesHandleTarget(BodiesMapHandle* _this, System.Collections.Generic.Dictionary<Autodesk.Catalyst.Components.Interfaces.Storage.PathedStorageObject, Autodesk.Catalyst.Components.Body.Objects.Bodies> target)
    {
        System.IntPtr pointer = new System.IntPtr(*((long*)_this));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        handle.Target = target;
        return _this;
    }

    /// <summary>
    /// Returns the stored dictionary itself, not a copy, so entries added by the caller are visible
    /// through every later Get or Read on the same handle.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    unsafe internal static System.Collections.Generic.Dictionary<Autodesk.Catalyst.Components.Interfaces.Storage.PathedStorageObject, Autodesk.Catalyst.Components.Body.Objects.Bodies> GetBodiesMap(BodiesMapHandle* _this)
    {
        System.IntPtr pointer = new System.IntPtr(*((long*)_this));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        return ((System.Collections.Generic.Dictionary<Autodesk.Catalyst.Components.Interfaces.Storage.PathedStorageObject, Autodesk.Catalyst.Components.Body.Objects.Bodies>)handle.Target);
    }

    [System.Security.SecuritySafeCritical]
    unsafe internal static System.Collections.Generic.Dictionary<Autodesk.Catalyst.Components.Interfaces.Storage.PathedStorageObject, Autodesk.Catalyst.Components.Body.Objects.Bodies> ReadBodiesMap(BodiesMapHandle* _this)
    {
        System.IntPtr pointer = new System.IntPtr(*((long*)_this));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        return ((System.Collections.Generic.Dictionary<Autodesk.Catalyst.Components.Interfaces.Storage.PathedStorageObject, Autodesk.Catalyst.Components.Body.Objects.Bodies>)handle.Target);
    }

    /// <summary>
    /// The faces map handle follows the same Create, Set, Get or Read, Free sequence, holding a
    /// dictionary keyed by int.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    unsafe internal static FacesMapHandle* CreateFacesHandle(FacesMapHandle* _this)
    {
        System.IntPtr pointer = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *((long*)_this) = pointer.ToInt64();
        return _this;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    unsafe internal static void FreeFacesHandle(FacesMapHandle* _this)
    {
        System.IntPtr pointer = new System.IntPtr(*((long*)_this));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        handle.Free();
        *((long*)_this) = 0L;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    unsafe internal static FacesMapHandle* SetFacesHandleTarget(FacesMapHandle* _this, System.Collections.Generic.Dictionary<int, Autodesk.Catalyst.Components.Body.Objects.Face> target)
    {
        System.IntPtr pointer = new System.IntPtr(*((long*)_this));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        handle.Target = target;
        return _this;
    }

    [System.Security.SecuritySafeCritical]
    unsafe internal static System.Collections.Generic.Dictionary<int, Autodesk.Catalyst.Components.Body.Objects.Face> GetFacesMap(FacesMapHandle* _this)
    {
        System.IntPtr pointer = new System.IntPtr(*((long*)_this));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        return ((System.Collections.Generic.Dictionary<int, Autodesk.Catalyst.Components.Body.Objects.Face>)handle.Target);
    }

    [System.Security.SecuritySafeCritical]
    unsafe internal static System.Collections.Generic.Dictionary<int, Autodesk.Catalyst.Components.Body.Objects.Face> ReadFacesMap(FacesMapHandle* _this)
    {
        System.IntPtr pointer = new System.IntPtr(*((long*)_this));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        return ((System.Collections.Generic.Dictionary<int, Autodesk.Catalyst.Components.Body.Objects.Face>)handle.Target);
    }

    /// <summary>
    /// The names map handle follows the same sequence, holding a dictionary from
    /// ComponentDefinition to string.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    unsafe internal static NamesMapHandle* CreateNamesHandle(NamesMapHandle* _this)
    {
        System.IntPtr pointer = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *((long*)_this) = pointer.ToInt64();
        return _this;
    }

    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    unsafe internal static void FreeNamesHandle(NamesMapHandle* _this)
    {
        System.IntPtr pointer = new System.IntPtr(*((long*)_this));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        handle.Free();
        *((long*)_this) = 0L;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    unsafe internal static NamesMapHandle* SetNamesHandleTarget(NamesMapHandle* _this, System.Collections.Generic.Dictionary<Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition, string> target)
    {
        System.IntPtr pointer = new System.IntPtr(*((long*)_this));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        handle.Target = target;
        return _this;
    }

    [System.Security.SecuritySafeCritical]
    unsafe internal static System.Collections.Generic.Dictionary<Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition, string> GetNamesMap(NamesMapHandle* _this)
    {
        System.IntPtr pointer = new System.IntPtr(*((long*)_this));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        return ((System.Collections.Generic.Dictionary<Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition, string>)handle.Target);
    }

    [System.Security.SecuritySafeCritical]
    unsafe internal static System.Collections.Generic.Dictionary<Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition, string> ReadNamesMap(NamesMapHandle* _this)
    {
        System.IntPtr pointer = new System.IntPtr(*((long*)_this));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        return ((System.Collections.Generic.Dictionary<Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition, string>)handle.Target);
    }

    /// <summary>
    /// Reads the first 64-bit field as a native CosmeticWeld pointer. A zero value is passed to
    /// _com_issue_error with a fixed code before the cast.
    /// </summary>
    unsafe internal static Inventor.CosmeticWeld* ToCosmeticWeldPointer(CosmeticWeldHandle* _this)
    {
        ulong pointer = (ulong)(*((long*)_this));
        if (pointer == 0ul)
        {
            ModuleGlobals._com_issue_error(-2147467261);
        }
        return (Inventor.CosmeticWeld*)pointer;
    }

    /// <summary>
    /// Unlike the other Create methods, this allocates the handle with its target already set, so
    /// no separate setter is needed. The definition stays reachable until FreeDefinitionHandle.
    /// </summary>
    unsafe internal static ComponentCell* CreateDefinitionHandle(ComponentCell* _this, Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition target)
    {
        System.IntPtr pointer = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(target);
        *((long*)_this) = pointer.ToInt64();
        return _this;
    }

    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    unsafe internal static void FreeDefinitionHandle(ComponentCell* _this)
    {
        System.IntPtr pointer = new System.IntPtr(*((long*)_this));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        // Releases the handle on the definition passed at creation; the field is zeroed straight
        // after, so Get or Read on this struct afterwards throws.
        handle.Free();
        *((long*)_this) = 0L;
    }

    /// <summary>
    /// Get and Read variants are identical casts of the handle's target to ComponentDefinition.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    unsafe internal static Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition GetDefinitionTarget(ComponentCell* _this)
    {
        System.IntPtr pointer = new System.IntPtr(*((long*)_this));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        return ((Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition)handle.Target);
    }

    [System.Security.SecuritySafeCritical]
    unsafe internal static Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition ReadDefinitionTarget(ComponentCell* _this)
    {
        System.IntPtr pointer = new System.IntPtr(*((long*)_this));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        return ((Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition)handle.Target);
    }

    /// <summary>
    /// Copies the first 64-bit field from source to destination and returns destination. Nothing is
    /// allocated or released, so both structs end up holding the same value.
    /// </summary>
    unsafe internal static std.StdHandleDestination* CopyHandleToPk(std.StdHandleSource* source, std.StdHandleDestination* destination)
    {
        *((long*)destination) = *((long*)source);
        return destination;
    }

    /// <summary>
    /// Hands the allocator to eyh and does nothing else.
    /// </summary>
    unsafe internal static void ReleaseStdHandle(std.DataAllocator* _this)
    {
        eyh(_this);
    }

    /// <summary>
    /// The same raw 64-bit copy as CopyHandleToPk, with a DataAllocator as the source.
    /// </summary>
    unsafe internal static std.StdHandleTarget* CopyHandleToPl(std.DataAllocator* source, std.StdHandleTarget* destination)
    {
        *((long*)destination) = *((long*)source);
        return destination;
    }

    /// <summary>
    /// Zeroes the field without releasing anything, so whatever the old value referred to is left
    /// untouched.
    /// </summary>
    unsafe internal static ATL.NativeHandle* ClearNativeHandle(ATL.NativeHandle* _this)
    {
        *((long*)_this) = 0L;
        return _this;
    }

    /// <summary>
    /// Returns the pointer stored in the slot. AsComponentDefinitionPointerPointer instead returns
    /// the slot's own address, which suits the ComponentDefinition** result parameter of getters
    /// such as GetOccurrenceDefinition.
    /// </summary>
    unsafe internal static Inventor.ComponentDefinition* ReadComponentDefinitionPointer(ATL.ComponentDefinitionSlot* _this)
    {
        return (Inventor.ComponentDefinition*)(*((long*)_this));
    }

    unsafe internal static Inventor.ComponentDefinition** AsComponentDefinitionPointerPointer(ATL.ComponentDefinitionSlot* _this)
    {
        return (Inventor.ComponentDefinition**)_this;
    }

    /// <summary>
    /// Reads the same stored value as ReadComponentDefinitionPointer, typed as a NativeSlot pointer
    /// instead.
    /// </summary>
    unsafe internal static ATL.NativeSlot* ReadPointerSlot(ATL.ComponentDefinitionSlot* _this)
    {
        return (ATL.NativeSlot*)(*((long*)_this));
    }

    /// <summary>
    /// The table handle follows the same sequence: Create with a null target, SetTableHandleTarget
    /// with a TableMaster, GetTableMaster or ReadTableMaster, then FreeTableHandle.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    unsafe internal static TableHandle* CreateTableHandle(TableHandle* _this)
    {
        System.IntPtr pointer = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *((long*)_this) = pointer.ToInt64();
        return _this;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    unsafe internal static void FreeTableHandle(TableHandle* _this)
    {
        System.IntPtr pointer = new System.IntPtr(*((long*)_this));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        handle.Free();
        *((long*)_this) = 0L;
    }

    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    unsafe internal static TableHandle* SetTableHandleTarget(TableHandle* _this, Autodesk.Catalyst.Components.Model.Objects.TableMaster target)
    {
        System.IntPtr pointer = new System.IntPtr(*((long*)_this));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        handle.Target = target;
        return _this;
    }

    [System.Security.SecuritySafeCritical]
    unsafe internal static Autodesk.Catalyst.Components.Model.Objects.TableMaster GetTableMaster(TableHandle* _this)
    {
        System.IntPtr pointer = new System.IntPtr(*((long*)_this));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        return ((Autodesk.Catalyst.Components.Model.Objects.TableMaster)handle.Target);
    }

    [System.Security.SecuritySafeCritical]
    unsafe internal static Autodesk.Catalyst.Components.Model.Objects.TableMaster ReadTableMaster(TableHandle* _this)
    {
        System.IntPtr pointer = new System.IntPtr(*((long*)_this));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        return ((Autodesk.Catalyst.Components.Model.Objects.TableMaster)handle.Target);
    }

    /// <summary>
    /// Another raw 64-bit field copy that returns the destination for chaining.
    /// </summary>
    unsafe internal static std.StdHandleResult* CopyHandleToQm(std.StdHandleSourceAlt* source, std.StdHandleResult* destination)
    {
        *((long*)destination) = *((long*)source);
        return destination;
    }

    /// <summary>
    /// Allocates a GCHandle with a null target and stores it in the first field; FreeEmptyHandle is
    /// the matching release.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    unsafe internal static EmptyHandle* CreateEmptyHandle(EmptyHandle* _this)
    {
        System.IntPtr pointer = (System.IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *((long*)_this) = pointer.ToInt64();
        return _this;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    unsafe internal static void FreeEmptyHandle(EmptyHandle* _this)
    {
        // As with the other Free methods, a zero field makes this conversion throw, so each
        // EmptyHandle must be freed exactly once.
        System.IntPtr pointer = new System.IntPtr(*((long*)_this));
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        handle.Free();
        *((long*)_this) = 0L;
    }
}
