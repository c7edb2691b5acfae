/*
 * Static helpers that let native importer code work with managed objects, and the reverse.
 * GCHandle slots store managed definitions, instances, names, values and view data inside native
 * structs. Thin wrappers over native runtime, string, set, iterator and container routines
 * reinterpret struct pointers as their first field. The import helpers parse the XML description
 * into definition and instance nodes. They also name instances, walk the definition tree to build
 * paths to an instance, and test or coalesce definition contents.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Xml;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Utils;
using Autodesk.Catalyst.Novastar.PlugIns.DWG;
using Autodesk.Catalyst.Novastar.PlugIns.Providers.Views;
using PropertySets = Autodesk.Catalyst.Components.Interfaces.Names.PropertySets;

internal partial class ModuleGlobals
{
    /// <summary>
    /// Error codes passed to ThrowHResult; CopyWideChars and ThrowOutOfMemory pick among these
    /// three.
    /// </summary>
    private const int HResultFail = unchecked((int)0x80004005);
    private const int HResultInvalidArg = unchecked((int)0x80070057);
    private const int HResultOutOfMemory = unchecked((int)0x8007000E);

    /// <summary>
    /// Native single-pointer delete from the C runtime, called directly with no marshaling of the
    /// pointer; every Free*Buffer helper below ends here.
    /// </summary>
    [DllImport("msvcr100", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* pointer);

    /// <summary>
    /// Treats the native string's first field as a pointer to wide chars and builds a managed
    /// string from it. The copy stops at the first null char, so the native buffer must be
    /// null-terminated.
    /// </summary>
    internal static unsafe string ReadString(ATL.NativeString* source)
    {
        return new string(*(char**)source);
    }

    internal static unsafe void* Allocate(ulong size)
    {
        return ccq(size);
    }

    /// <summary>
    /// Only a non-null pointer is passed on to ccp; a null pointer makes the call a no-op.
    /// </summary>
    internal static unsafe void ReleaseIfNotNull(void* pointer)
    {
        if (pointer != null)
        {
            ccp(pointer);
        }
    }

    /// <summary>
    /// The block's first pointer-sized field is read as the buffer it owns; nothing is passed to
    /// ccr when that field is null.
    /// </summary>
    internal static unsafe void FreeBlock(NativeBuffer* block)
    {
        void* pointer = *(void**)block;
        if (pointer != null)
        {
            ccr(pointer);
        }
    }

    /// <summary>
    /// memmove counts bytes and a managed char is two bytes, so the char count is doubled: copying
    /// 5 chars moves 10 bytes. Overlapping source and destination are allowed, as memmove permits.
    /// </summary>
    internal static unsafe char* CopyChars(char* destination, char* source, ulong count)
    {
        return (char*)memmove(destination, source, count * 2ul);
    }

    /// <summary>
    /// Copies with the bounds-checked wmemcpy_s and turns its integer result into an exception. 0
    /// and 80 return normally, 12 throws out-of-memory, 22 and 34 throw invalid-argument, and any
    /// other value throws the generic failure.
    /// </summary>
    internal static unsafe void CopyWideChars(char* destination, ulong destinationSize, char* source, ulong count)
    {
        int error = wmemcpy_s(destination, destinationSize, source, count);
        switch (error)
        {
            case 0:
            case 80:
                break;
            case 12:
                ThrowHResult(HResultOutOfMemory);
                break;
            case 22:
            case 34:
                ThrowHResult(HResultInvalidArg);
                break;
            default:
                ThrowHResult(HResultFail);
                break;
        }
    }

    internal static void ThrowOutOfMemory()
    {
        ThrowHResult(HResultOutOfMemory);
    }

    /// <summary>
    /// The body id is the first 32-bit field of the native body struct.
    /// </summary>
    internal static unsafe int ReadBodyId(FusionBody* body)
    {
        return *(int*)body;
    }

    /// <summary>
    /// The native definition struct begins with a name handle slot, so the pointer is reinterpreted
    /// and the name stored through SetNameHandle; the slot must already hold an allocated handle.
    /// </summary>
    internal static unsafe void SetComponentDefinitionName(FusionCD* fusionCD, string name)
    {
        SetNameHandle((NameHandle*)fusionCD, name);
    }

    /// <summary>
    /// Same layout rule as SetComponentDefinitionName: the instance struct starts with its name
    /// handle slot.
    /// </summary>
    internal static unsafe void SetComponentInstanceName(FusionCI* fusionCI, string name)
    {
        SetNameHandle((NameHandle*)fusionCI, name);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ImportXml(CFusionDWGImporter* importer, string xmlString)
    {
        //开始解析
        XmlDocument xDoc = new XmlDocument();
        // With no resolver, external DTDs and entities named in the XML are never fetched.
        xDoc.XmlResolver = null;
        // Malformed XML throws here, before any node is imported, so the method returns true only
        // after a full parse.
        xDoc.LoadXml(xmlString);

        // Only direct children of the root element are examined, in document order; nested
        // elements are left to the node handlers.
        foreach (XmlNode node in xDoc.DocumentElement.ChildNodes)
        {
            // Element names are compared exactly, so "CD" or any other child name is skipped
            // without error.
            if (node.Name == "cd")
            {
                ImportDefinitionNode(importer, node);
            }
            else if (node.Name == "ci")
            {
                ImportInstanceNode(importer, node);
            }
        }

        // Reaching this point means every recognized child was handled; failures inside the
        // handlers surface as exceptions, not as false.
        return true;
    }

    /// <summary>
    /// Reinterprets the handle as the container base type and destroys it in place; the memory
    /// itself is not released here.
    /// </summary>
    internal static unsafe void DisposeFirstContainer(NativeSizedHandle* container)
    {
        DestroyFirstContainer((std.FirstContainerBase*)container);
    }

    internal static unsafe void DisposeSecondContainer(std.SecondContainer* container)
    {
        DestroySecondContainer((std.SecondContainerBase*)container);
    }

    internal static unsafe void ApplyComponentName(CFusionDWGImporter* importer, FusionCI* fusionCI, ComponentInstance gcInstance)
    {
        //1. get the entity instance name from fusionCI.
        string strInstanceName = GetNameHandle((NameHandle*)fusionCI);

        // A null or empty native name leaves the instance's properties untouched.
        if (null != strInstanceName && strInstanceName.Length > 0)
        {
            //2. get the assembly instance name property from gcInstance.
            Property name = gcInstance.PropertySets.Query(PropertySets.SummaryInformation, "Name");

            //3. if null, add a name property. else change the value to fusionCI's entity name.
            if (null != name)
            {
                // An existing Name property is overwritten in place, so no duplicate property is
                // created on repeated calls.
                name.OriginalValue = strInstanceName;
            }
            else
            {
                // A new Name property gets a localized display label looked up by its English key.
                string displayName = PropertyLocalization.GetPropertyDisplayName("Component Name");
                gcInstance.PropertySets.AddProperty(PropertySets.SummaryInformation, "Name", strInstanceName, displayName);
            }
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ImportBlockRecord(CFusionDWGImporter* importer, AcDbBlockTableRecord* pRecord)
    {
        return ImportBlockRecordEntities(importer, pRecord);
    }

    /// <summary>
    /// Depth-first search from the importer's start point that returns every storage path ending at
    /// the given instance. The list is empty when the instance is not reachable.
    /// </summary>
    internal static unsafe List<PathedStorageObject> CollectPathedObjects(CFusionDWGImporter* importer, ComponentInstance instance, [MarshalAs(UnmanagedType.U1)] bool bWithinEmbedDoc)
    {
        List<PathedStorageObject> resultPathedObjects = new List<PathedStorageObject>();
        PathedStorageObject startedPathedObject = GetStartPoint(importer, bWithinEmbedDoc);
        CollectMatchingPaths(importer, resultPathedObjects, startedPathedObject, instance);
        return resultPathedObjects;
    }

    internal static unsafe void CollectMatchingPaths(
        CFusionDWGImporter* importer,
        List<PathedStorageObject> resultPathedObjects,
        PathedStorageObject startedPathedObject,
        ComponentInstance bingoInstance)
    {
        // The element at index Length is read as the current instance, so each path passed in must
        // end with a ComponentInstance; otherwise the cast gives null and Child throws.
        ComponentInstance currentInstance = startedPathedObject[startedPathedObject.Length] as ComponentInstance;
        if (currentInstance == bingoInstance)
        {
            // A matching path is recorded and the search stops descending from it, so instances
            // nested under the target are not searched.
            resultPathedObjects.Add(startedPathedObject);
        }
        else
        {
            ComponentDefinition currentDefintion = currentInstance.Child;

            // Each child instance gets its own copy of the path, so sibling branches never share
            // pushes. A definition referenced from two parents yields two distinct result paths.
            foreach (ComponentInstance instance in (IEnumerable<ComponentInstance>)currentDefintion.ReferencedComponentInstances)
            {
                PathedStorageObject newPathedObject = new PathedStorageObject(startedPathedObject);
                // Every step adds three entries, definition, its instance collection, then the
                // instance, so the next call again finds an instance at the end of the path.
                newPathedObject.Push(currentDefintion);
                newPathedObject.Push(currentDefintion.ReferencedComponentInstances);
                newPathedObject.Push(instance);
                CollectMatchingPaths(importer, resultPathedObjects, newPathedObject, bingoInstance);
            }
        }
    }

    /// <summary>
    /// Creates a fresh, empty child definition and an instance of it under cd, both in cd's
    /// document, then names the instance. A null cd returns null without creating anything.
    /// </summary>
    internal static unsafe ComponentInstance CreateNamedInstance(CFusionDWGImporter* importer, ComponentDefinition cd, string strname)
    {
        if (null == cd)
        {
            return null;
        }

        ComponentDefinition childCD = cd.Document.CreateComponentDefinition();
        ComponentInstance newci = cd.Document.CreateComponentInstance(cd, childCD);

        // Uses the same overwrite-or-add rule as ApplyComponentName, except that an empty name is
        // still written here.
        Property name = newci.PropertySets.Query(PropertySets.SummaryInformation, "Name");

        if (null != name)
        {
            name.OriginalValue = strname;
        }
        else
        {
            string displayName = PropertyLocalization.GetPropertyDisplayName("Component Name");
            newci.PropertySets.AddProperty(PropertySets.SummaryInformation, "Name", strname, displayName);
        }

        return newci;
    }

    /// <summary>
    /// Places fakeCI at the front of cd's instance list, ahead of all existing entries; if either
    /// argument is null nothing changes.
    /// </summary>
    internal static unsafe void InsertReferencedInstance(CFusionDWGImporter* importer, ComponentDefinition cd, ComponentInstance fakeCI)
    {
        if (null != cd && null != fakeCI)
        {
            ComponentInstances parentInstances = cd.ReferencedComponentInstances;
            if (parentInstances.Count > 0)
            {
                // AddBefore the current first entry is used because the list may already be
                // populated; an empty list takes a plain Add.
                parentInstances.AddBefore(fakeCI, parentInstances[0]);
            }
            else
            {
                parentInstances.Add(fakeCI);
            }
        }
    }

    /// <summary>
    /// Linear scan returning the first matching child instance, or null when parentCD is null or
    /// nothing matches.
    /// </summary>
    internal static unsafe ComponentInstance FindInstanceByName(CFusionDWGImporter* importer, ComponentDefinition parentCD, string name)
    {
        if (null == parentCD)
        {
            return null;
        }
        foreach (ComponentInstance ci in (IEnumerable<ComponentInstance>)parentCD.ReferencedComponentInstances)
        {
            //exclude insert ci
            if (ci.Child.ProviderInformation != null) continue;

            // String equality here is ordinal and case-sensitive; when names repeat, the earliest
            // instance in list order wins.
            if (ci.Name == name)
            {
                return ci;
            }
        }
        return null;
    }

    /// <summary>
    /// Copies through the native string's base type and returns the target so calls can be chained
    /// like an assignment operator.
    /// </summary>
    internal static unsafe ATL.NativeString* AssignString(ATL.NativeString* target, ATL.NativeString* strSrc)
    {
        CopyNativeString((ATL.NativeStringBase*)target, (ATL.NativeStringBase*)strSrc);
        return target;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe DefinitionHandle* AllocDefinitionHandle(DefinitionHandle* handle)
    {
        // A normal (unpinned) GCHandle with no target is created and its 64-bit value stored in
        // the native slot. The slot then stays valid across garbage collections until
        // FreeDefinitionHandle.
        IntPtr pointer = (IntPtr)GCHandle.Alloc(null);
        *(long*)handle = (long)pointer;
        return handle;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeDefinitionHandle(DefinitionHandle* handle)
    {
        // Frees the handle stored in the slot and then zeroes the slot, so the 64-bit value no
        // longer refers to the freed handle.
        GCHandle gcHandle = (GCHandle)new IntPtr(*(long*)handle);
        gcHandle.Free();
        *(long*)handle = 0L;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe DefinitionHandle* SetDefinitionHandle(DefinitionHandle* handle, ComponentDefinition target)
    {
        // Replaces the object the existing handle refers to; the slot value itself does not
        // change, so native copies of it see the new target.
        GCHandle gcHandle = (GCHandle)new IntPtr(*(long*)handle);
        gcHandle.Target = target;
        return handle;
    }

    [SecuritySafeCritical]
    internal static unsafe ComponentDefinition GetDefinitionHandle(DefinitionHandle* handle)
    {
        // The cast throws if the stored target is not a ComponentDefinition; a target that is
        // still null returns null.
        GCHandle gcHandle = (GCHandle)new IntPtr(*(long*)handle);
        return (ComponentDefinition)gcHandle.Target;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe NameHandle* AllocNameHandle(NameHandle* handle)
    {
        // Name handles follow the same allocate, set, get, free lifecycle as definition handles,
        // holding a managed string instead.
        IntPtr pointer = (IntPtr)GCHandle.Alloc(null);
        *(long*)handle = (long)pointer;
        return handle;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeNameHandle(NameHandle* handle)
    {
        GCHandle gcHandle = (GCHandle)new IntPtr(*(long*)handle);
        gcHandle.Free();
        *(long*)handle = 0L;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe NameHandle* SetNameHandle(NameHandle* handle, string target)
    {
        GCHandle gcHandle = (GCHandle)new IntPtr(*(long*)handle);
        gcHandle.Target = target;
        return handle;
    }

    [SecuritySafeCritical]
    internal static unsafe string GetNameHandle(NameHandle* handle)
    {
        GCHandle gcHandle = (GCHandle)new IntPtr(*(long*)handle);
        // Returns null until SetNameHandle has stored a string, which is why ApplyComponentName
        // checks for null.
        return (string)gcHandle.Target;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe ValueHandle* AllocValueHandle(ValueHandle* handle)
    {
        // Value handles follow the same allocate, set, get, free lifecycle, holding a boxed value
        // type.
        IntPtr pointer = (IntPtr)GCHandle.Alloc(null);
        *(long*)handle = (long)pointer;
        return handle;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeValueHandle(ValueHandle* handle)
    {
        GCHandle gcHandle = (GCHandle)new IntPtr(*(long*)handle);
        gcHandle.Free();
        *(long*)handle = 0L;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ValueHandle* SetValueHandle(ValueHandle* handle, ValueType target)
    {
        GCHandle gcHandle = (GCHandle)new IntPtr(*(long*)handle);
        gcHandle.Target = target;
        return handle;
    }

    [SecuritySafeCritical]
    internal static unsafe ValueType GetValueHandle(ValueHandle* handle)
    {
        GCHandle gcHandle = (GCHandle)new IntPtr(*(long*)handle);
        return (ValueType)gcHandle.Target;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe InstanceHandle* AllocInstanceHandle(InstanceHandle* handle)
    {
        // Instance handles follow the same lifecycle, holding a ComponentInstance.
        IntPtr pointer = (IntPtr)GCHandle.Alloc(null);
        *(long*)handle = (long)pointer;
        return handle;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeInstanceHandle(InstanceHandle* handle)
    {
        GCHandle gcHandle = (GCHandle)new IntPtr(*(long*)handle);
        gcHandle.Free();
        *(long*)handle = 0L;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe InstanceHandle* SetInstanceHandle(InstanceHandle* handle, ComponentInstance target)
    {
        GCHandle gcHandle = (GCHandle)new IntPtr(*(long*)handle);
        gcHandle.Target = target;
        return handle;
    }

    [SecuritySafeCritical]
    internal static unsafe ComponentInstance GetInstanceHandle(InstanceHandle* handle)
    {
        GCHandle gcHandle = (GCHandle)new IntPtr(*(long*)handle);
        return (ComponentInstance)gcHandle.Target;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe ValueTypeHandle* AllocValueTypeHandle(ValueTypeHandle* handle)
    {
        // Value-type handles follow the same lifecycle as value handles, in their own native slot
        // type.
        IntPtr pointer = (IntPtr)GCHandle.Alloc(null);
        *(long*)handle = (long)pointer;
        return handle;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeValueTypeHandle(ValueTypeHandle* handle)
    {
        GCHandle gcHandle = (GCHandle)new IntPtr(*(long*)handle);
        gcHandle.Free();
        *(long*)handle = 0L;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ValueTypeHandle* SetValueTypeHandle(ValueTypeHandle* handle, ValueType target)
    {
        GCHandle gcHandle = (GCHandle)new IntPtr(*(long*)handle);
        gcHandle.Target = target;
        return handle;
    }

    [SecuritySafeCritical]
    internal static unsafe ValueType GetValueTypeHandle(ValueTypeHandle* handle)
    {
        GCHandle gcHandle = (GCHandle)new IntPtr(*(long*)handle);
        return (ValueType)gcHandle.Target;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsNotEqual(std.NativeIterator* left, std.NativeIterator* right)
    {
        // Iterators are compared by their first 64-bit field, the native node pointer, so two
        // iterators are unequal only when they point at different nodes.
        return *(long*)left != *(long*)right;
    }

    /// <summary>
    /// Copies through the container base type and returns the target so the call behaves like
    /// native assignment.
    /// </summary>
    internal static unsafe NativeSizedHandle* AssignFirst(NativeSizedHandle* target, NativeSizedHandle* right)
    {
        CopyFirstContainer((std.FirstContainerBase*)target, (std.FirstContainerBase*)right);
        return target;
    }

    internal static unsafe std.SecondContainer* AssignSecond(std.SecondContainer* target, std.SecondContainer* right)
    {
        CopySecondContainer((std.SecondContainerBase*)target, (std.SecondContainerBase*)right);
        return target;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsLessThan(std.IntLess* comparer, int* left, int* right)
    {
        return *left < *right;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsEqualSet(std.SetHead* left, std.SetHead* right)
    {
        // Two set heads are equal when their first 64-bit field, the head node pointer, is the
        // same.
        return *(long*)left == *(long*)right;
    }

    internal static unsafe std.SetTree._Node* GetSetHeadNode(std.SetHeadBase* head)
    {
        // The head's first field is the pointer to its root node.
        return *(std.SetTree._Node**)head;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSameIterator(std.SetIterator* left, std.SetIterator* right)
    {
        return *(long*)left == *(long*)right;
    }

    internal static unsafe std.IteratorTree._Node* GetIteratorNode(std.SetIteratorBase* iterator)
    {
        return *(std.IteratorTree._Node**)iterator;
    }

    /// <summary>
    /// The allocator and count are not used; the whole buffer goes to the native single-pointer
    /// delete.
    /// </summary>
    internal static unsafe void FreeBodyBuffer(std.BodyAllocator* allocator, FusionBody** buffer, ulong count)
    {
        delete(buffer);
    }

    internal static unsafe void FreeDefinitionBuffer(std.DefinitionAllocator* allocator, FusionCD** buffer, ulong count)
    {
        delete(buffer);
    }

    internal static unsafe void FreeInstanceBuffer(std.InstanceAllocator* allocator, FusionCI** buffer, ulong count)
    {
        delete(buffer);
    }

    internal static unsafe void FreeSetNodeBuffer(std.SetNodeAllocator* allocator, std.SetTree._Node* buffer, ulong count)
    {
        delete(buffer);
    }

    internal static unsafe void FreeIteratorNodeBuffer(std.IteratorNodeAllocator* allocator, std.IteratorTree._Node* buffer, ulong count)
    {
        delete(buffer);
    }

    /// <summary>
    /// Reinterprets a node as a pointer to its first field, which holds a node pointer.
    /// </summary>
    internal static unsafe std.SetTree._Node** SetNodeAsPointer(std.SetTree._Node* node)
    {
        return (std.SetTree._Node**)node;
    }

    internal static unsafe std.IteratorTree._Node** IteratorNodeAsPointer(std.IteratorTree._Node* node)
    {
        return (std.IteratorTree._Node**)node;
    }

    /// <summary>
    /// Runs native initialization on the head through its base type and returns it for chaining.
    /// </summary>
    internal static unsafe std.SetHead* ResetSetHead(std.SetHead* head)
    {
        InitSetHead((std.SetHeadBase*)head);
        return head;
    }

    internal static unsafe std.SetIterator* ResetSetIterator(std.SetIterator* iterator)
    {
        InitSetIterator((std.SetIteratorBase*)iterator);
        return iterator;
    }

    /// <summary>
    /// The key type's storage starts with its int, so the pointer is reinterpreted without copying.
    /// </summary>
    internal static unsafe int* AsIntPointer(std.IntKey* value)
    {
        return (int*)value;
    }

    internal static unsafe int* AsIntPointerFromPair(std.IntPair* value)
    {
        return (int*)value;
    }

    /// <summary>
    /// Runs native teardown on the head through its base type; the head pointer is returned for
    /// chaining.
    /// </summary>
    internal static unsafe std.SetHead* ClearSetHead(std.SetHead* head)
    {
        TidySetHead((std.SetHeadBase*)head);
        return head;
    }

    internal static unsafe std.SetIterator* ClearSetIterator(std.SetIterator* iterator)
    {
        TidySetIterator((std.SetIteratorBase*)iterator);
        return iterator;
    }

    /// <summary>
    /// A null destination is skipped. The constructed flag is set only after ConstructPairAssign
    /// returns, so the finally block runs its cleanup only when construction threw, and the
    /// exception still propagates.
    /// </summary>
    internal static unsafe void CreateNodeAssign(std.PairAllocator* allocator, std.IntPair* destination, std.IntPair* source)
    {
        if (destination == null)
        {
            return;
        }
        bool constructed = false;
        try
        {
            ConstructPairAssign(destination, source);
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(destination, destination);
            }
        }
    }

    /// <summary>
    /// Same construct-or-clean-up pattern as CreateNodeAssign, using the copy constructor.
    /// </summary>
    internal static unsafe void CreateNodeCopy(std.PairAllocator* allocator, std.IntPair* destination, std.IntPair* source)
    {
        if (destination == null)
        {
            return;
        }
        bool constructed = false;
        try
        {
            ConstructPairCopy(destination, source);
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(destination, destination);
            }
        }
    }

    internal static unsafe void delete(void* pointer, void* place)
    {
    }

    internal static unsafe ProteinMaterial GetDefaultProteinMaterial(ImportContext2D* importContext)
    {
        return null;
    }

    internal static unsafe Material GetDefaultMaterial(ImportContext2D* importContext)
    {
        return null;
    }

    internal static unsafe void AddLocalMesh(ImportContext2D* importContext, LocalMesh* localMesh)
    {
    }

    internal static unsafe void FinishImport(ImportContext2D* importContext)
    {
    }

    internal static unsafe void SetMaterial(ImportContext2D* importContext, ProteinMaterial mat)
    {
    }

    internal static unsafe void SetColor(ImportContext2D* importContext, System.Drawing.Color gcColor)
    {
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeViewDataHandle(ViewDataHandle* handle)
    {
        // View data, view stack and matrix stack slots share the free-then-zero rule of the other
        // handle types.
        GCHandle gcHandle = (GCHandle)new IntPtr(*(long*)handle);
        gcHandle.Free();
        *(long*)handle = 0L;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ViewDataHandle* SetViewDataModel(ViewDataHandle* handle, ViewDataModel target)
    {
        GCHandle gcHandle = (GCHandle)new IntPtr(*(long*)handle);
        gcHandle.Target = target;
        return handle;
    }

    [SecuritySafeCritical]
    internal static unsafe ViewDataModel GetViewDataModel(ViewDataHandle* handle)
    {
        // Reads the view data model through the handle; the cast throws if another type was
        // stored.
        GCHandle gcHandle = (GCHandle)new IntPtr(*(long*)handle);
        return (ViewDataModel)gcHandle.Target;
    }

    [SecuritySafeCritical]
    internal static unsafe ViewDataModel PeekViewDataModel(ViewDataHandle* handle)
    {
        // Reads the target exactly as GetViewDataModel does, leaving the handle and its target
        // unchanged.
        GCHandle gcHandle = (GCHandle)new IntPtr(*(long*)handle);
        return (ViewDataModel)gcHandle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeViewStackHandle(ViewStackHandle* handle)
    {
        GCHandle gcHandle = (GCHandle)new IntPtr(*(long*)handle);
        gcHandle.Free();
        *(long*)handle = 0L;
    }

    [SecuritySafeCritical]
    internal static unsafe Stack<ViewBlockData> GetViewBlockStack(ViewStackHandle* handle)
    {
        GCHandle gcHandle = (GCHandle)new IntPtr(*(long*)handle);
        // Returns the managed stack object itself, not a copy, so pushes and pops by the caller
        // change the shared stack.
        return (Stack<ViewBlockData>)gcHandle.Target;
    }

    [SecuritySafeCritical]
    internal static unsafe Stack<ViewBlockData> PeekViewBlockStack(ViewStackHandle* handle)
    {
        GCHandle gcHandle = (GCHandle)new IntPtr(*(long*)handle);
        return (Stack<ViewBlockData>)gcHandle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeMatrixStackHandle(MatrixStackHandle* handle)
    {
        GCHandle gcHandle = (GCHandle)new IntPtr(*(long*)handle);
        gcHandle.Free();
        *(long*)handle = 0L;
    }

    [SecuritySafeCritical]
    internal static unsafe Stack<Matrix3d> GetMatrixStack(MatrixStackHandle* handle)
    {
        GCHandle gcHandle = (GCHandle)new IntPtr(*(long*)handle);
        // Returns the stored matrix stack itself; a slot that still holds no target gives null.
        return (Stack<Matrix3d>)gcHandle.Target;
    }

    internal static unsafe void ResetTransparency(AcCmTransparency* transparency)
    {
    }

    internal static unsafe void DisposeLocaleFacet(std.locale.facet* facet)
    {
        // Destroys the facet object in place through the native facet destructor.
        DestroyFacet(facet);
    }

    internal static unsafe void DisposeDequeEntry(std.DequeEntry* entry)
    {
        // Destroys the entry through its base type; the entry's memory is not released here.
        DestroyDequeEntry((std.DequeEntryBase*)entry);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsEmptyDefinition(ComponentDefinition comDefition)
    {
        // A null definition counts as empty.
        if (null == comDefition)
        {
            return true;
        }
        // Any child instance makes the definition non-empty, even when it has no bodies; bodies
        // are checked only when there are no instances.
        if (comDefition.ReferencedComponentInstances.Count > 0)
        {
            return false;
        }
        return comDefition.Bodies.Count <= 0;
    }

    /// <summary>
    /// Merges each body of the definition in place; a null definition does nothing.
    /// </summary>
    internal static void CoalesceAllBodies(ComponentDefinition comDefinition)
    {
        if (null != comDefinition)
        {
            foreach (Body body in (IEnumerable<Body>)comDefinition.Bodies)
            {
                // Null entries in the body collection are skipped so one gap does not stop the
                // remaining bodies being coalesced.
                if (null == body)
                {
                    continue;
                }
                body.Coalesce();
            }
        }
    }
}
