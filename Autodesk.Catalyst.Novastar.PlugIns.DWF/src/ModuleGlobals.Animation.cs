/*
 * Provides static helpers that export code calls on native memory. Most of them treat an iterator
 * as an 8-byte slot holding a raw address: they advance it by the element size, compare it, build
 * elements by copying a 64-bit pointer value, and free whole buffers. These cover arrays of view
 * data, markup objects, animation nodes and trait entries. Another group links managed objects to
 * native structs by storing a GCHandle's value in the struct's first 8 bytes; a slot is allocated
 * first, then set or read, and freed last. The rest clear material resolutions down an assembly
 * tree, encode a colour as decimal text, choose or clone a material, test a transform for identity
 * and export one snapshot with its transition.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;

internal partial class ModuleGlobals
{
    /// <summary>
    /// Walks the assembly tree depth first, starting from the instance's Child definition. The
    /// definition and every instance it references are set to MaterialResolution.None, then the
    /// walk recurses into each referenced instance. componentInstance and every Child reached must
    /// be non-null, or a NullReferenceException is thrown. An instance reached through several
    /// parents is visited once per path; later visits find None already and write nothing.
    /// </summary>
    internal static void ClearMaterialResolutions(ComponentInstance componentInstance)
    {
      var componentDefinition = componentInstance.Child;
      if (componentDefinition.MaterialResolution != MaterialResolution.None)
      {
        componentDefinition.MaterialResolution = MaterialResolution.None;
      }
      // Each referenced instance is reset before its own subtree is walked, so every reference at
      // one level is cleared before anything beneath it.
      foreach (ComponentInstance referencedSubAssembly in componentDefinition.ReferencedComponentInstances)
      {
        if (referencedSubAssembly.MaterialResolution != MaterialResolution.None)
        {
          referencedSubAssembly.MaterialResolution = MaterialResolution.None;
        }
        // Each nested sub-assembly level adds one call to the stack, so stack depth equals nesting
        // depth.
        ClearMaterialResolutions(referencedSubAssembly);
      }
    }
    /// <summary>
    /// Copies the container's first 8-byte field into the result iterator and returns the result,
    /// so the call can be nested inside another expression.
    /// </summary>
    internal unsafe static NativeLayouts.Block8_63* CopyPointer(NativeLayouts.NativeBlockTwo* _This, NativeLayouts.Block8_63* _Result)
    {
      *(long*)_Result = *(long*)_This;
      return _Result;
    }
    /// <summary>
    /// Reads the address stored in the iterator without any bounds or null check; the caller must
    /// know the iterator lies inside a live buffer.
    /// </summary>
    internal unsafe static CViewData** GetPointerValue(NativeLayouts.Block8_63* _Iterator)
    {
      return *(CViewData***)_Iterator;
    }
    /// <summary>
    /// Only the stored 64-bit addresses are compared, so iterators from two different containers
    /// count as equal whenever their addresses match.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsPointerNotEqual(NativeLayouts.Block8_31* _This, NativeLayouts.Block8_31* _Right)
    {
      return *(long*)_This != *(long*)_Right;
    }
    /// <summary>
    /// Has no body, so ending a run of raw CViewData pointers changes neither the slots nor the
    /// objects they point to.
    /// </summary>
    internal unsafe static void ReleaseRange(NativeLayouts.NativeBlockTwo* _This, CViewData** _First, CViewData** _Last)
    {
    }
    /// <summary>
    /// Has no body; an iterator of this kind needs no cleanup before it is discarded.
    /// </summary>
    internal unsafe static void ReleaseIterator(NativeLayouts.ViewDataIteratorBase* _This)
    {
    }
    /// <summary>
    /// Allocator accessors return their argument unchanged, and the assigning form ignores _Right,
    /// so no allocator state is ever copied.
    /// </summary>
    internal unsafe static NativeLayouts.ViewDataAllocator* GetSelf(NativeLayouts.ViewDataAllocator* _Al)
    {
      return _Al;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal unsafe static NativeLayouts.ViewDataAllocator* GetSelfAssign(NativeLayouts.ViewDataAllocator* _Al, NativeLayouts.ViewDataAllocator* _Right)
    {
      return _Al;
    }
    /// <summary>
    /// Stores _Parg as the iterator's address. _Pvector is not read, so nothing links the iterator
    /// back to its container.
    /// </summary>
    internal unsafe static NativeLayouts.Block8_63* InitPointerRange(NativeLayouts.Block8_63* _This, CViewData** _Parg, NativeLayouts._Container_base0* _Pvector)
    {
      *(CViewData***)_This = _Parg;
      return _This;
    }
    /// <summary>
    /// Moves forward one element. Each element is one 8-byte pointer, so an iterator at address
    /// 4096 moves to 4104.
    /// </summary>
    internal unsafe static NativeLayouts.Block8_63* IncrementPointer(NativeLayouts.Block8_63* _This)
    {
      *(long*)_This = *(long*)_This + 8L;
      return _This;
    }
    /// <summary>
    /// Returns the stored address without reading the slot it names, so this call is valid even on
    /// an end iterator; any read through the result is the caller's own step.
    /// </summary>
    internal unsafe static CViewData** DereferencePointer(NativeLayouts.Block8_31* _This)
    {
      return *(CViewData***)_This;
    }
    /// <summary>
    /// Gives the opposite answer to IsPointerNotEqual for the same pair of iterators.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsPointerEqual(NativeLayouts.Block8_31* _This, NativeLayouts.Block8_31* _Right)
    {
      return *(long*)_This == *(long*)_Right;
    }
    /// <summary>
    /// The fixed maximum element count is 2^61 − 1, the largest ulong value divided by 8 and
    /// rounded down. This matches the 8-byte step the pointer iterators use. The container argument
    /// is not read.
    /// </summary>
    internal unsafe static ulong GetMaxSize(NativeLayouts.NativeBlockTwo* _This)
    {
      return 2305843009213693951UL;
    }
    /// <summary>
    /// Has no body, like ReleaseRange; pointer elements need no per-element teardown here.
    /// </summary>
    internal unsafe static void ReleaseRangeChecked(NativeLayouts.NativeBlockTwo* _This, CViewData** _First, CViewData** _Last)
    {
    }
    /// <summary>
    /// Releases the buffer through delete on its start address alone; _Count plays no part.
    /// </summary>
    internal unsafe static void FreeBuffer(NativeLayouts.ViewDataAllocator* _This, CViewData** _Ptr, ulong _Count)
    {
      delete((void*)_Ptr);
    }
    /// <summary>
    /// Same store as InitPointerRange, but for the iterator type that IsPointerEqual and
    /// IncrementVectorPointer take.
    /// </summary>
    internal unsafe static NativeLayouts.Block8_31* InitVectorPointer(NativeLayouts.Block8_31* _This, CViewData** _Parg, NativeLayouts._Container_base0* _Pvector)
    {
      *(CViewData***)_This = _Parg;
      return _This;
    }
    /// <summary>
    /// Also advances by 8 bytes, one pointer element.
    /// </summary>
    internal unsafe static NativeLayouts.Block8_31* IncrementVectorPointer(NativeLayouts.Block8_31* _This)
    {
      *(long*)_This = *(long*)_This + 8L;
      return _This;
    }
    /// <summary>
    /// Has no body: _This keeps its previous address and _Right is not read.
    /// </summary>
    internal unsafe static void AssignPointer(NativeLayouts.Block8_31* _This, NativeLayouts.Block8_31* _Right)
    {
    }
    /// <summary>
    /// Returns the same constant as GetMaxSize, taken from the allocator side.
    /// </summary>
    internal unsafe static ulong GetMaxSizeOf(NativeLayouts.ViewDataAllocator* _Al)
    {
      return 2305843009213693951UL;
    }
    /// <summary>
    /// Returns its argument unchanged, so the caller gets the slot address itself.
    /// </summary>
    internal unsafe static CViewData** GetValuePointer(CViewData** _Val)
    {
      return _Val;
    }
    /// <summary>
    /// Copies the 8-byte pointer value from *_Src into the slot at _Pdest; a null _Pdest writes
    /// nothing. flag becomes true on every path that finishes normally. The two-argument delete in
    /// finally therefore runs only if the copy itself throws, and it then receives the destination
    /// address.
    /// </summary>
    internal unsafe static void ConstructAt(NativeLayouts.ViewDataAllocator* _Al, CViewData** _Pdest, CViewData** _Src)
    {
      var _Pdest2 = _Pdest;
      bool flag = false;
      try
      {
        if (_Pdest == null)
        {
          flag = true;
          return;
        }
        *(long*)_Pdest = *(long*)_Src;
        flag = true;
      }
      finally
      {
        // flag is still false here only when the copy above has thrown; both the normal return and
        // the null early exit skip this branch.
        if (!flag)
        {
          delete(_Pdest2, _Pdest);
        }
      }
      return;
    }
    /// <summary>
    /// Same steps as ConstructAt. ptr and _Pdest2 hold the same address, one typed and one untyped,
    /// for the failure path.
    /// </summary>
    internal unsafe static void ConstructAtCopy(NativeLayouts.ViewDataAllocator* _Al, CViewData** _Pdest, CViewData** _Src)
    {
      CViewData** ptr = _Pdest;
      void* _Pdest2 = _Pdest;
      bool flag = false;
      try
      {
        if (_Pdest == null)
        {
          flag = true;
          return;
        }
        *(long*)_Pdest = *(long*)_Src;
        flag = true;
      }
      finally
      {
        if (!flag)
        {
          delete(ptr, _Pdest2);
        }
      }
      return;
    }
    internal unsafe static void ReleaseRangeAlloc(CViewData** _First, CViewData** _Last, NativeLayouts.ViewDataAllocator* _Al)
    {
    }
    /// <summary>
    /// Same copy-or-skip pattern, with _Val as the source; a null _Ptr returns before any read of
    /// _Val.
    /// </summary>
    internal unsafe static void ConstructElement(NativeLayouts.ViewDataAllocator* _Al, CViewData** _Ptr, CViewData** _Val)
    {
      CViewData** ptr = _Ptr;
      void* _Ptr2 = _Ptr;
      bool flag = false;
      try
      {
        if (_Ptr == null)
        {
          flag = true;
          return;
        }
        *(long*)_Ptr = *(long*)_Val;
        flag = true;
      }
      finally
      {
        if (!flag)
        {
          delete(ptr, _Ptr2);
        }
      }
      return;
    }
    /// <summary>
    /// Returns its argument unchanged, so the pointer reaches the next helper as it is.
    /// </summary>
    internal unsafe static CViewData** ForwardPointer(CViewData** _Arg)
    {
      return _Arg;
    }
    /// <summary>
    /// Same as ConstructElement; both locals only keep the destination for the delete on the
    /// failure path.
    /// </summary>
    internal unsafe static void ConstructElementCopy(NativeLayouts.ViewDataAllocator* _Al, CViewData** _Ptr, CViewData** _Val)
    {
      var _Ptr2 = _Ptr;
      bool flag = false;
      try
      {
        if (_Ptr == null)
        {
          flag = true;
          return;
        }
        *(long*)_Ptr = *(long*)_Val;
        flag = true;
      }
      finally
      {
        if (!flag)
        {
          delete(_Ptr2, _Ptr);
        }
      }
      return;
    }
    internal unsafe static CViewData** ForwardPointerArg(CViewData** _Arg)
    {
      return _Arg;
    }
    /// <summary>
    /// Returns an empty tag value that serves only to pick an overload; neither pointer is read.
    /// </summary>
    internal unsafe static NativeLayouts._Scalar_ptr_iterator_tag GetEmptyIteratorTag(CViewData** _Ptr1, CViewData** _Ptr2)
    {
      return new NativeLayouts._Scalar_ptr_iterator_tag();
    }
    /// <summary>
    /// Has no body, so even with the scalar tag no element in the range is touched.
    /// </summary>
    internal unsafe static void ReleaseRangeWithTag(CViewData** _First, CViewData** _Last, NativeLayouts.ViewDataAllocator* _Al, NativeLayouts._Scalar_ptr_iterator_tag _Tag)
    {
    }
    /// <summary>
    /// Same copy-or-skip pattern without an allocator argument; it can be called with just the
    /// destination and the source.
    /// </summary>
    internal unsafe static void ConstructElementAt(CViewData** _Ptr, CViewData** _Val)
    {
      CViewData** ptr = _Ptr;
      void* _Ptr2 = _Ptr;
      bool flag = false;
      try
      {
        if (_Ptr == null)
        {
          flag = true;
          return;
        }
        *(long*)_Ptr = *(long*)_Val;
        flag = true;
      }
      finally
      {
        if (!flag)
        {
          delete(ptr, _Ptr2);
        }
      }
      return;
    }
    /// <summary>
    /// Always returns null, whatever _Arg holds.
    /// </summary>
    internal unsafe static CViewData** GetNullPointer(CViewData** _Arg)
    {
      return null;
    }
    /// <summary>
    /// Packs the colour into one int with R in the highest byte, then G, then B, with A lowest, and
    /// passes it to itoa with radix 10. The local named b holds R and the one named r holds B.
    /// Example: R=1, G=2, B=3, A=4 gives 4 + ((1*256+2)*256+3)*256 = 16909060. Since R is
    /// multiplied by 2^24, any R of 128 or more exceeds int.MaxValue. In an unchecked context the
    /// sum then wraps: R=255, G=0, B=0, A=255 gives -16776961.
    /// </summary>
    internal unsafe static void ColorToString(CAnnotationsExporter* _This, Color color, sbyte* retVal)
    {
      int b = (int)color.R;
      int g = (int)color.G;
      int r = (int)color.B;
      int a = (int)color.A;
      itoa(a + ((b * 256 + g) * 256 + r) * 256, retVal, 10);
    }
    /// <summary>
    /// Allocates a normal GCHandle for t and stores its IntPtr value in the first 8 bytes of the
    /// native struct. The handle keeps t reachable until GCHandle.Free is called on it.
    /// </summary>
    internal unsafe static ComponentDefinitionHandle* AllocateComponentDefinitionHandle(ComponentDefinitionHandle* _This, ComponentDefinition t)
    {
      IntPtr __objectHandle = (IntPtr)GCHandle.Alloc(t);
      *(long*)_This = __objectHandle.ToInt64();
      return _This;
    }
    /// <summary>
    /// Alloc(null) gives a valid handle with an empty target. The slot therefore holds a live
    /// handle before any value exists, and SetHandleTarget can fill it later.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal unsafe static ValueTypeHandle* AllocateNullHandle(ValueTypeHandle* nativeHandle)
    {
      IntPtr __objectHandle = (IntPtr)GCHandle.Alloc(null);
      *(long*)nativeHandle = __objectHandle.ToInt64();
      return nativeHandle;
    }
    /// <summary>
    /// Frees the handle and then zeroes the slot. Converting a zero IntPtr to GCHandle throws
    /// InvalidOperationException. A second FreeHandle on the same slot, or a later get or set,
    /// therefore fails rather than touching a freed handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static void FreeHandle(ValueTypeHandle* nativeHandle)
    {
      IntPtr __objectHandle = new IntPtr(*(long*)nativeHandle);
      GCHandle handle = (GCHandle)__objectHandle;
      handle.Free();
      *(long*)nativeHandle = 0L;
    }
    /// <summary>
    /// Replaces the target of the existing handle, which must come from AllocateNullHandle and must
    /// not have been freed. val is already boxed, so the handle refers to that box.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal unsafe static ValueTypeHandle* SetHandleTarget(ValueTypeHandle* nativeHandle, System.ValueType val)
    {
      IntPtr __objectHandle = new IntPtr(*(long*)nativeHandle);
      GCHandle handle = (GCHandle)__objectHandle;
      handle.Target = val;
      return nativeHandle;
    }
    /// <summary>
    /// Returns the handle's target as ValueType; a handle still holding its initial null target
    /// yields null.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal unsafe static System.ValueType GetHandleTarget(ValueTypeHandle* nativeHandle)
    {
      IntPtr __objectHandle = new IntPtr(*(long*)nativeHandle);
      GCHandle handle = (GCHandle)__objectHandle;
      return (System.ValueType)handle.Target;
    }
    /// <summary>
    /// Like the view-data helpers above, the markup helpers that follow treat each element as one
    /// 8-byte pointer. This release leaves both the slots and the DWFMarkupObject instances
    /// untouched.
    /// </summary>
    internal unsafe static void ReleaseMarkupRange(NativeLayouts.NativeBlockFive* _This, DWFMarkupObject** _First, DWFMarkupObject** _Last)
    {
    }
    /// <summary>
    /// Returns the same 2^61 − 1 limit as the view-data vector, since both hold 8-byte pointers.
    /// </summary>
    internal unsafe static ulong GetMarkupMaxSize(NativeLayouts.NativeBlockFive* _This)
    {
      return 2305843009213693951UL;
    }
    internal unsafe static void ReleaseMarkupRangeAlloc(NativeLayouts.NativeBlockFive* _This, DWFMarkupObject** _First, DWFMarkupObject** _Last)
    {
    }
    /// <summary>
    /// Releases the markup pointer buffer by its start address; _Count plays no part.
    /// </summary>
    internal unsafe static void FreeMarkupBuffer(NativeLayouts.MarkupAllocator* _This, DWFMarkupObject** _Ptr, ulong _Count)
    {
      delete((void*)_Ptr);
    }
    internal unsafe static ulong GetMarkupMaxSizeOf(NativeLayouts.MarkupAllocator* _This)
    {
      return 2305843009213693951UL;
    }
    internal unsafe static DWFMarkupObject** ForwardMarkupPointer(DWFMarkupObject** _Val)
    {
      return _Val;
    }
    /// <summary>
    /// Same copy-or-skip pattern as ConstructAt, for a DWFMarkupObject pointer slot; the finally
    /// branch runs only if the copy throws.
    /// </summary>
    internal unsafe static void ConstructMarkupAt(NativeLayouts.MarkupAllocator* _Al, DWFMarkupObject** _Pdest, DWFMarkupObject** _Src)
    {
      var _Pdest2 = _Pdest;
      bool flag = false;
      try
      {
        if (_Pdest == null)
        {
          flag = true;
          return;
        }
        *(long*)_Pdest = *(long*)_Src;
        flag = true;
      }
      finally
      {
        if (!flag)
        {
          delete(_Pdest2, _Pdest);
        }
      }
      return;
    }
    /// <summary>
    /// Identical to ConstructMarkupAt apart from holding the destination in a typed local and an
    /// untyped local.
    /// </summary>
    internal unsafe static void ConstructMarkupAtCopy(NativeLayouts.MarkupAllocator* _Al, DWFMarkupObject** _Pdest, DWFMarkupObject** _Src)
    {
      DWFMarkupObject** ptr = _Pdest;
      void* _Pdest2 = _Pdest;
      bool flag = false;
      try
      {
        if (_Pdest == null)
        {
          flag = true;
          return;
        }
        *(long*)_Pdest = *(long*)_Src;
        flag = true;
      }
      finally
      {
        if (!flag)
        {
          delete(ptr, _Pdest2);
        }
      }
      return;
    }
    internal unsafe static void ReleaseMarkupRangeChecked(DWFMarkupObject** _First, DWFMarkupObject** _Last, NativeLayouts.MarkupAllocator* _Al)
    {
    }
    /// <summary>
    /// Copies *_Val into the slot at _Ptr unless _Ptr is null, with the same failure-only delete in
    /// finally.
    /// </summary>
    internal unsafe static void ConstructMarkupElement(NativeLayouts.MarkupAllocator* _Al, DWFMarkupObject** _Ptr, DWFMarkupObject** _Val)
    {
      DWFMarkupObject** ptr = _Ptr;
      void* _Ptr2 = _Ptr;
      bool flag = false;
      try
      {
        if (_Ptr == null)
        {
          flag = true;
          return;
        }
        *(long*)_Ptr = *(long*)_Val;
        flag = true;
      }
      finally
      {
        if (!flag)
        {
          delete(ptr, _Ptr2);
        }
      }
      return;
    }
    internal unsafe static DWFMarkupObject** ForwardMarkupArg(DWFMarkupObject** _Arg)
    {
      return _Arg;
    }
    /// <summary>
    /// Same as ConstructMarkupElement, keeping one local copy of the destination for the failure
    /// path.
    /// </summary>
    internal unsafe static void ConstructMarkupElementCopy(NativeLayouts.MarkupAllocator* _Al, DWFMarkupObject** _Ptr, DWFMarkupObject** _Val)
    {
      var _Ptr2 = _Ptr;
      bool flag = false;
      try
      {
        if (_Ptr == null)
        {
          flag = true;
          return;
        }
        *(long*)_Ptr = *(long*)_Val;
        flag = true;
      }
      finally
      {
        if (!flag)
        {
          delete(_Ptr2, _Ptr);
        }
      }
      return;
    }
    internal unsafe static DWFMarkupObject** ForwardMarkupArgAlt(DWFMarkupObject** _Arg)
    {
      return _Arg;
    }
    /// <summary>
    /// The returned tag carries no data; both pointers are ignored.
    /// </summary>
    internal unsafe static NativeLayouts._Scalar_ptr_iterator_tag GetMarkupEmptyTag(DWFMarkupObject** _Ptr1, DWFMarkupObject** _Ptr2)
    {
      return new NativeLayouts._Scalar_ptr_iterator_tag();
    }
    internal unsafe static void ReleaseMarkupRangeWithTag(DWFMarkupObject** _First, DWFMarkupObject** _Last, NativeLayouts.MarkupAllocator* _Al, NativeLayouts._Scalar_ptr_iterator_tag _Tag)
    {
    }
    /// <summary>
    /// Allocator-free form of the markup copy-or-skip construction.
    /// </summary>
    internal unsafe static void ConstructMarkupElementAt(DWFMarkupObject** _Ptr, DWFMarkupObject** _Val)
    {
      DWFMarkupObject** ptr = _Ptr;
      void* _Ptr2 = _Ptr;
      bool flag = false;
      try
      {
        if (_Ptr == null)
        {
          flag = true;
          return;
        }
        *(long*)_Ptr = *(long*)_Val;
        flag = true;
      }
      finally
      {
        if (!flag)
        {
          delete(ptr, _Ptr2);
        }
      }
      return;
    }
    /// <summary>
    /// Always returns null, whatever _Arg holds.
    /// </summary>
    internal unsafe static DWFMarkupObject** GetMarkupNullPointer(DWFMarkupObject** _Arg)
    {
      return null;
    }
    /// <summary>
    /// Passes the string pointer held in the wrapper's first field to SysFreeString. The field is
    /// not reset, so the wrapper must not be freed again or read afterwards.
    /// </summary>
    internal unsafe static void FreeComBstr(ATL.CComBSTR* arg)
    {
      SysFreeString(*(char**)arg);
    }
    /// <summary>
    /// Copies the markup vector's first 8-byte field into the result iterator and returns the
    /// result.
    /// </summary>
    internal unsafe static NativeLayouts.Block8_65* CopyMarkupIterator(NativeLayouts.NativeBlockFive* _Left, NativeLayouts.Block8_65* _Result)
    {
      *(long*)_Result = *(long*)_Left;
      return _Result;
    }
    /// <summary>
    /// Returns the address held by the markup iterator without reading through it.
    /// </summary>
    internal unsafe static DWFMarkupObject** GetMarkupPointerValue(NativeLayouts.Block8_33* _Iterator)
    {
      return *(DWFMarkupObject***)_Iterator;
    }
    /// <summary>
    /// Compares the raw stored addresses only.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsMarkupPointerNotEqual(NativeLayouts.Block8_33* _This, NativeLayouts.Block8_33* _Right)
    {
      return *(long*)_This != *(long*)_Right;
    }
    internal unsafe static void ReleaseMarkupIterator(NativeLayouts.MarkupIteratorBase* _This)
    {
    }
    internal unsafe static NativeLayouts.MarkupAllocator* GetMarkupSelf(NativeLayouts.MarkupAllocator* _Al)
    {
      return _Al;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal unsafe static NativeLayouts.MarkupAllocator* GetMarkupSelfAssign(NativeLayouts.MarkupAllocator* _Al, NativeLayouts.MarkupAllocator* _Right)
    {
      return _Al;
    }
    /// <summary>
    /// Steps one 8-byte DWFMarkupObject pointer; an iterator at 8192 moves to 8200.
    /// </summary>
    internal unsafe static NativeLayouts.Block8_33* IncrementMarkupPointer(NativeLayouts.Block8_33* _This)
    {
      *(long*)_This = *(long*)_This + 8L;
      return _This;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsMarkupPointerEqual(NativeLayouts.Block8_33* _This, NativeLayouts.Block8_33* _Right)
    {
      return *(long*)_This == *(long*)_Right;
    }
    /// <summary>
    /// Both initialisers store _Parg directly and ignore _Pvector; they differ only in the iterator
    /// type they produce.
    /// </summary>
    internal unsafe static NativeLayouts.Block8_65* InitMarkupVectorPointer(NativeLayouts.Block8_65* _This, DWFMarkupObject** _Parg, NativeLayouts._Container_base0* _Pvector)
    {
      *(DWFMarkupObject***)_This = _Parg;
      return _This;
    }
    internal unsafe static NativeLayouts.Block8_33* InitMarkupPointerRange(NativeLayouts.Block8_33* _This, DWFMarkupObject** _Parg, NativeLayouts._Container_base0* _Pvector)
    {
      *(DWFMarkupObject***)_This = _Parg;
      return _This;
    }
    /// <summary>
    /// Has no body: the target iterator keeps its old address.
    /// </summary>
    internal unsafe static void AssignMarkupPointer(NativeLayouts.Block8_33* _This, NativeLayouts.Block8_33* _Right)
    {
    }
    /// <summary>
    /// Writes index into the first 4 bytes of the node, replacing whatever int is stored there.
    /// </summary>
    internal unsafe static void SetNodeIndex(AnimationDataNode* _This, int index)
    {
      *(int*)_This = index;
    }
    /// <summary>
    /// Always runs DestroyAnimationNode first; bit 0 of flags decides whether the node's memory is
    /// deleted as well. With flags 0 only the teardown runs, while flags 1 (or 3) also deletes it.
    /// The same address is returned in both cases, so after a delete it must not be dereferenced.
    /// </summary>
    internal unsafe static void* ReleaseNode(AnimationDataNode* _This, uint flags)
    {
      DestroyAnimationNode(_This);

      if ((flags & 1u) != 0u)
      {
        delete(_This);
      }
      return _This;
    }
    /// <summary>
    /// Resolves the entries into a snapshot and transitions, then hands them to ExportSnapshot
    /// under parent. currentSnapshotEntry must be non-null, because its Snapshot is read without a
    /// check.
    /// </summary>
    internal unsafe static void ExportSnapshotTransition(CDWFAnimationExporter* _This, CHoopsExporterContext* pContext, SnapshotSequenceEntry currentSnapshotEntry, TransitionSequenceEntry currentTransitionEntry, SnapshotSequenceEntry nextSnapshotEntry, TransitionSequenceEntry nextTransitionEntry, AnimationDataNode* parent)
    {
      Snapshot currentSnapshot = currentSnapshotEntry.Snapshot;
      Transition currentTransition = null;

      if (null != currentTransitionEntry)
      {
        currentTransition = currentTransitionEntry.Transition;
      }

      Snapshot nextSnapshot = null;
      Transition nextTransition = null;

      // The next values are passed only as a pair. If either next entry is null, both nextSnapshot
      // and nextTransition stay null, so a next snapshot without a transition is exported as
      // though no next step existed.
      if (null != nextSnapshotEntry && null != nextTransitionEntry)
      {
        nextSnapshot = nextSnapshotEntry.Snapshot;
        nextTransition = nextTransitionEntry.Transition;
      }
      // An entry whose Snapshot is null causes no export and no error.
      if (null != currentSnapshot)
      {
        ExportSnapshot(_This, pContext, currentSnapshot, currentTransition, nextSnapshot, nextTransition, parent);
      }
    }
    /// <summary>
    /// Returns a cached StdProteinMaterial when one exists and null for null input. Otherwise it
    /// returns a new object on the same storage provider, with the asset definition, library and
    /// generic names copied. The new object is not stored in the cache here, so every call without
    /// a cache hit builds another instance.
    /// </summary>
    internal unsafe static Autodesk.Catalyst.Components.Display.Common.StdProteinMaterial GetStdProteinMaterial(CDWFAnimationExporter* _This, ProteinMaterial proteinMaterial)
    {
      Autodesk.Catalyst.Components.Display.Common.StdProteinMaterial proteinMaterial2;
      // The cache is consulted only when CacheCapabilities includes CanCache. A cached object of
      // another type makes the as-cast yield null, and the code falls through to building a copy.
      if (null != proteinMaterial && 0 != (((IRenderCacheContainer)proteinMaterial).CacheCapabilities & CacheCapabilitiesFlags.CanCache))
      {
        proteinMaterial2 = ((IRenderCacheContainer)proteinMaterial).GetProteinCache() as Autodesk.Catalyst.Components.Display.Common.StdProteinMaterial;
        if (null != proteinMaterial2)
        {
          return proteinMaterial2;
        }
      }
      // This null test comes after the cache block, whose own null guard keeps CacheCapabilities
      // from being read on a null material.
      if (null == proteinMaterial)
      {
        return null;
      }
      // With a zero AssetInstance only the names are copied, and the new material keeps whatever
      // AssetInstance its constructor gave it. Otherwise the same native pointer is held by both
      // objects.
      if (proteinMaterial.AssetInstance == IntPtr.Zero)
      {
        var storageProvider = proteinMaterial._StorageProvider;
        proteinMaterial2 = new Autodesk.Catalyst.Components.Display.Common.StdProteinMaterial(storageProvider);
        proteinMaterial2.AssetDefinitionName = proteinMaterial.AssetDefinitionName;
        proteinMaterial2.LibraryName = proteinMaterial.LibraryName;
        proteinMaterial2.GenericName = proteinMaterial.GenericName;
      }
      else
      {
        var storageProvider = proteinMaterial._StorageProvider;
        proteinMaterial2 = new Autodesk.Catalyst.Components.Display.Common.StdProteinMaterial(storageProvider);
        var assetInstance = proteinMaterial.AssetInstance;
        proteinMaterial2.AssetInstance = assetInstance;
        proteinMaterial2.AssetDefinitionName = proteinMaterial.AssetDefinitionName;
        proteinMaterial2.LibraryName = proteinMaterial.LibraryName;
        proteinMaterial2.GenericName = proteinMaterial.GenericName;
      }
      return proteinMaterial2;
    }
    /// <summary>
    /// Converts the matrix to a quaternion. Returns false only when X, Y and Z are each within
    /// Tol.defaultTol of 0 and W is within it of 1; any component outside that tolerance gives
    /// true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsNonIdentityTransform(CDWFAnimationExporter* _This, System.ValueType matrix)
    {
      // The cast unboxes, so matrix must be a boxed Matrix3d; any other boxed type throws
      // InvalidCastException.
      Quatd quat = new Quatd((Matrix3d)(matrix));
      if (Tol.defaultTol.isEqual(quat.X, 0.0) && Tol.defaultTol.isEqual(quat.Y, 0.0) && Tol.defaultTol.isEqual(quat.Z, 0.0) && Tol.defaultTol.isEqual(quat.W, 1.0))
      {
        return false;
      }

      return true;
    }
    /// <summary>
    /// Delegates to AssignXp and returns whatever pointer that call returns.
    /// </summary>
    internal unsafe static NativeLayouts.TraitEntry* ForwardIteratorXp(NativeLayouts.TraitEntry* _This, NativeLayouts.TraitEntry* _Right)
    {
      return AssignXp(_This, _Right);
    }
    /// <summary>
    /// Reads the handle from the first 8 bytes and casts its target. A target of another type
    /// throws InvalidCastException, and a zeroed slot throws InvalidOperationException.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal unsafe static Autodesk.Catalyst.Components.Core.Utility.PathedObject GetPathedObject(PathedObjectHandle* nativeHandle)
    {
      IntPtr __objectHandle = new IntPtr(*(long*)nativeHandle);
      GCHandle handle = (GCHandle)__objectHandle;
      return (Autodesk.Catalyst.Components.Core.Utility.PathedObject)handle.Target;
    }
    /// <summary>
    /// Both copiers take the animation vector's first 8-byte field; they differ only in the
    /// iterator type they fill.
    /// </summary>
    internal unsafe static NativeLayouts.Block8_59* CopyXpIterator(NativeLayouts.AnimationNodeVector* _Left, NativeLayouts.Block8_59* _Result)
    {
      *(long*)_Result = *(long*)_Left;
      return _Result;
    }
    internal unsafe static NativeLayouts.Block8_27* CopyAnimationIterator(NativeLayouts.AnimationNodeVector* _Left, NativeLayouts.Block8_27* _Result)
    {
      *(long*)_Result = *(long*)_Left;
      return _Result;
    }
    /// <summary>
    /// Returns the stored AnimationDataNode slot address without reading it.
    /// </summary>
    internal unsafe static AnimationDataNode** GetAnimationNodePointer(NativeLayouts.Block8_27* _Iterator)
    {
      return *(AnimationDataNode***)_Iterator;
    }
    /// <summary>
    /// Compares raw stored addresses, like the other pointer iterators.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsAnimationIteratorNotEqual(NativeLayouts.Block8_27* _This, NativeLayouts.Block8_27* _Right)
    {
      return *(long*)_This != *(long*)_Right;
    }
    /// <summary>
    /// Trait layer stack handles follow the same order as the value-type handles: allocate with a
    /// null target, set, read, and free last.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static TraitLayerStackHandle* AllocateNullTraitHandle(TraitLayerStackHandle* nativeHandle)
    {
      IntPtr __objectHandle = (IntPtr)GCHandle.Alloc(null);
      *(long*)nativeHandle = __objectHandle.ToInt64();
      return nativeHandle;
    }
    /// <summary>
    /// Zeroes the slot after Free, so a second free or a later read throws
    /// InvalidOperationException instead of using a stale handle.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static void FreeTraitHandle(TraitLayerStackHandle* nativeHandle)
    {
      IntPtr __objectHandle = new IntPtr(*(long*)nativeHandle);
      GCHandle handle = (GCHandle)__objectHandle;
      handle.Free();
      *(long*)nativeHandle = 0L;
    }
    /// <summary>
    /// The slot must hold a live handle from AllocateNullTraitHandle; its target is replaced by
    /// val.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal unsafe static TraitLayerStackHandle* SetTraitLayerStackTarget(TraitLayerStackHandle* nativeHandle, Autodesk.Catalyst.Components.Interfaces.Traits.TraitLayerStack val)
    {
      IntPtr __objectHandle = new IntPtr(*(long*)nativeHandle);
      GCHandle handle = (GCHandle)__objectHandle;
      handle.Target = val;
      return nativeHandle;
    }
    /// <summary>
    /// A target that is not a TraitLayerStack throws InvalidCastException; a null target returns
    /// null.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal unsafe static Autodesk.Catalyst.Components.Interfaces.Traits.TraitLayerStack GetTraitLayerStack(TraitLayerStackHandle* nativeHandle)
    {
      IntPtr __objectHandle = new IntPtr(*(long*)nativeHandle);
      GCHandle handle = (GCHandle)__objectHandle;
      return (Autodesk.Catalyst.Components.Interfaces.Traits.TraitLayerStack)handle.Target;
    }
    /// <summary>
    /// Each of these three helpers reinterprets the stack pointer as a TraitValDeque at the same
    /// address. It then forwards to PushTraitVal, GetTraitValBack or PopTraitVal.
    /// </summary>
    internal unsafe static void AssignTraitVal(NativeLayouts.TraitValStack* map, NativeLayouts.NativeBlockThirtyFive* _Val)
    {
      PushTraitVal((NativeLayouts.TraitValDeque*)map, _Val);
    }
    internal unsafe static NativeLayouts.NativeBlockThirtyFive* GetTraitValPointer(NativeLayouts.TraitValStack* map)
    {
      return GetTraitValBack((NativeLayouts.TraitValDeque*)map);
    }
    internal unsafe static void ReleaseTraitDeque(NativeLayouts.TraitValStack* map)
    {
      PopTraitVal((NativeLayouts.TraitValDeque*)map);
    }
    /// <summary>
    /// Copies the block's first 8-byte field into the trait iterator.
    /// </summary>
    internal unsafe static NativeLayouts.Block8_85* CopyTraitIterator(NativeLayouts.NativeBlockThirtyFive* _Left, NativeLayouts.Block8_85* _Result)
    {
      *(long*)_Result = *(long*)_Left;
      return _Result;
    }
    /// <summary>
    /// Returns the stored address held by this second animation iterator type.
    /// </summary>
    internal unsafe static AnimationDataNode** GetAnimationPointerAlt(NativeLayouts.Block8_59* _Iterator)
    {
      return *(AnimationDataNode***)_Iterator;
    }
    /// <summary>
    /// Compares raw addresses; IsBjdNotEqual below performs the same test on the same type.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsDequeIteratorNotEqual(NativeLayouts.Block8_56* _This, NativeLayouts.Block8_56* _Right)
    {
      return *(long*)_This != *(long*)_Right;
    }
    /// <summary>
    /// Has no body, so releasing animation node pointers leaves the nodes themselves alive; nodes
    /// are torn down through ReleaseNode.
    /// </summary>
    internal unsafe static void ReleaseAnimationRange(NativeLayouts.AnimationNodeVector* _This, AnimationDataNode** _First, AnimationDataNode** _Last)
    {
    }
    internal unsafe static void ReleaseBjoIterator(NativeLayouts.Block32_88* _This)
    {
    }
    /// <summary>
    /// Returns the allocator unchanged; the assigning form ignores _Right.
    /// </summary>
    internal unsafe static NativeLayouts.AnimationNodeAllocator* GetBjkSelf(NativeLayouts.AnimationNodeAllocator* _Al)
    {
      return _Al;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal unsafe static NativeLayouts.AnimationNodeAllocator* GetBjkSelfAssign(NativeLayouts.AnimationNodeAllocator* _Al, NativeLayouts.AnimationNodeAllocator* _Right)
    {
      return _Al;
    }
    /// <summary>
    /// Stores _Parg as the iterator's address and does not read _Pvector.
    /// </summary>
    internal unsafe static NativeLayouts.Block8_27* InitAnimationVectorPointer(NativeLayouts.Block8_27* _This, AnimationDataNode** _Parg, NativeLayouts._Container_base0* _Pvector)
    {
      *(AnimationDataNode***)_This = _Parg;
      return _This;
    }
    /// <summary>
    /// Steps one 8-byte AnimationDataNode pointer.
    /// </summary>
    internal unsafe static NativeLayouts.Block8_27* IncrementAnimationPointer(NativeLayouts.Block8_27* _This)
    {
      *(long*)_This = *(long*)_This + 8L;
      return _This;
    }
    /// <summary>
    /// Exact opposite of IsAnimationIteratorNotEqual for the same pair.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsAnimationPointerEqual(NativeLayouts.Block8_27* _This, NativeLayouts.Block8_27* _Right)
    {
      return *(long*)_This == *(long*)_Right;
    }
    /// <summary>
    /// Has no body, so no TraitEntry in the range is constructed here.
    /// </summary>
    internal unsafe static void ConstructXpElement(NativeLayouts.NativeBlockThirtyFive* _This, NativeLayouts.TraitEntry* _First, NativeLayouts.TraitEntry* _Last)
    {
    }
    internal unsafe static void ReleaseDequeBlock(NativeLayouts.DequeBlockBase* _This)
    {
    }
    internal unsafe static NativeLayouts.TraitEntryAllocator* GetBjmSelf(NativeLayouts.TraitEntryAllocator* _Al)
    {
      return _Al;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal unsafe static NativeLayouts.TraitEntryAllocator* GetBjmSelfAssign(NativeLayouts.TraitEntryAllocator* _Al, NativeLayouts.TraitEntryAllocator* _Right)
    {
      return _Al;
    }
    /// <summary>
    /// Same store and 8-byte step as the other animation iterator, for the type
    /// GetAnimationPointerAlt reads.
    /// </summary>
    internal unsafe static NativeLayouts.Block8_59* InitAnimationRangePointer(NativeLayouts.Block8_59* _This, AnimationDataNode** _Parg, NativeLayouts._Container_base0* _Pvector)
    {
      *(AnimationDataNode***)_This = _Parg;
      return _This;
    }
    internal unsafe static NativeLayouts.Block8_59* IncrementAnimationRangePointer(NativeLayouts.Block8_59* _This)
    {
      *(long*)_This = *(long*)_This + 8L;
      return _This;
    }
    /// <summary>
    /// Stores a TraitEntry address; iterators of this type step 40 bytes in IncrementBjbIterator,
    /// not 8.
    /// </summary>
    internal unsafe static NativeLayouts.Block8_85* InitXpVectorPointer(NativeLayouts.Block8_85* _This, NativeLayouts.TraitEntry* _Parg, NativeLayouts._Container_base0* _Pvector)
    {
      *(NativeLayouts.TraitEntry**)_This = _Parg;
      return _This;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool IsBjdNotEqual(NativeLayouts.Block8_56* _This, NativeLayouts.Block8_56* _Right)
    {
      return *(long*)_This != *(long*)_Right;
    }
    internal unsafe static void ReleaseBjvIterator(NativeLayouts.DequeIteratorBase* _This)
    {
    }
    internal unsafe static void ReleaseBjwIterator(NativeLayouts.DequeConstIterator* _This)
    {
    }
    /// <summary>
    /// Same 2^61 − 1 pointer-element limit as the other pointer vectors.
    /// </summary>
    internal unsafe static ulong GetBjeMaxSize(NativeLayouts.AnimationNodeVector* _This)
    {
      return 2305843009213693951UL;
    }
    internal unsafe static void ReleaseAnimationBlock(NativeLayouts.AnimationNodeVector* _This, AnimationDataNode** _First, AnimationDataNode** _Last)
    {
    }
    /// <summary>
    /// Releases the node pointer buffer by start address; the nodes it points to are not deleted
    /// here.
    /// </summary>
    internal unsafe static void FreeAnimationBuffer(NativeLayouts.AnimationNodeAllocator* _This, AnimationDataNode** _Ptr, ulong _Count)
    {
      delete((void*)_Ptr);
    }
    internal unsafe static void AssignBjcIterator(NativeLayouts.Block8_27* _This, NativeLayouts.Block8_27* _Right)
    {
    }
    internal unsafe static NativeLayouts.TraitValAllocator* GetBjrSelf(NativeLayouts.TraitValAllocator* _This)
    {
      return _This;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal unsafe static NativeLayouts.TraitValAllocator* GetBjrSelfAssign(NativeLayouts.TraitValAllocator* _This, NativeLayouts.TraitValAllocator* _Right)
    {
      return _This;
    }
    /// <summary>
    /// Both release their buffer by start address alone; _Count plays no part.
    /// </summary>
    internal unsafe static void FreeBjrBuffer(NativeLayouts.TraitValAllocator* _Ptr_container, NativeLayouts.NativeBlockThirtyFive* _Ptr, ulong _Count)
    {
      delete((void*)_Ptr);
    }
    internal unsafe static void FreeBjxBuffer(NativeLayouts.TraitValPointerAllocator* _This, NativeLayouts.NativeBlockThirtyFive** _Ptr, ulong _Count)
    {
      delete((void*)_Ptr);
    }
    /// <summary>
    /// 461168601842738790 is ulong.MaxValue divided by 40, rounded down. That is the same value
    /// GetBjmMaxSize returns, and it matches the 40-byte TraitEntry step.
    /// </summary>
    internal unsafe static ulong GetBjiMaxSize(NativeLayouts.NativeBlockThirtyFive* _This)
    {
      return 461168601842738790UL;
    }
    internal unsafe static void FreeBjmBuffer(NativeLayouts.TraitEntryAllocator* _This, NativeLayouts.TraitEntry* _Ptr, ulong _Count)
    {
      delete((void*)_Ptr);
    }
    internal unsafe static NativeLayouts.Block8_56* InitXpRangePointer(NativeLayouts.Block8_56* _This, NativeLayouts.TraitEntry* _Parg, NativeLayouts._Container_base0* _Pvector)
    {
      *(NativeLayouts.TraitEntry**)_This = _Parg;
      return _This;
    }
    internal unsafe static void AssignBjdIterator(NativeLayouts.Block8_56* _This, NativeLayouts.Block8_56* _Right)
    {
    }
    internal unsafe static ulong GetBjkMaxSize(NativeLayouts.AnimationNodeAllocator* _This)
    {
      return 2305843009213693951UL;
    }
    /// <summary>
    /// 576460752303423487 is 2^59 − 1, which is ulong.MaxValue divided by 32 and rounded down;
    /// GetBjrMaxSize returns the same value.
    /// </summary>
    internal unsafe static ulong GetBjjMaxSize(NativeLayouts.TraitValDeque* _This)
    {
      return 576460752303423487UL;
    }
    /// <summary>
    /// Same 40-byte-element limit as GetBjiMaxSize.
    /// </summary>
    internal unsafe static ulong GetBjmMaxSize(NativeLayouts.TraitEntryAllocator* _This)
    {
      return 461168601842738790UL;
    }
    internal unsafe static ulong GetBjrMaxSize(NativeLayouts.TraitValAllocator* _This)
    {
      return 576460752303423487UL;
    }
    /// <summary>
    /// Copies the deque's first 8-byte field into the iterator only when _Pdeque is non-null; with
    /// null the iterator keeps its earlier contents.
    /// </summary>
    internal unsafe static void InitBjwFromDeque(NativeLayouts.DequeConstIterator* _This, NativeLayouts.TraitValDeque* _Pdeque)
    {
      if (_Pdeque != null)
      {
        *(long*)_This = *(long*)_Pdeque;
      }
    }
    internal unsafe static AnimationDataNode** GetAnimationValuePointer(AnimationDataNode** _Val)
    {
      return _Val;
    }
    /// <summary>
    /// Same copy-or-skip pattern as ConstructAt for an AnimationDataNode pointer slot; delete runs
    /// only if the copy throws.
    /// </summary>
    internal unsafe static void ConstructAnimationAt(NativeLayouts.AnimationNodeAllocator* _Al, AnimationDataNode** _Pdest, AnimationDataNode** _Src)
    {
      var _Pdest2 = _Pdest;
      bool flag = false;
      try
      {
        if (_Pdest == null)
        {
          flag = true;
          return;
        }
        *(long*)_Pdest = *(long*)_Src;
        flag = true;
      }
      finally
      {
        if (!flag)
        {
          delete(_Pdest2, _Pdest);
        }
      }
      return;
    }
    /// <summary>
    /// Identical to ConstructAnimationAt, except that the destination is held as both typed and
    /// untyped locals.
    /// </summary>
    internal unsafe static void ConstructAnimationAtCopy(NativeLayouts.AnimationNodeAllocator* _Al, AnimationDataNode** _Pdest, AnimationDataNode** _Src)
    {
      AnimationDataNode** ptr = _Pdest;
      void* _Pdest2 = _Pdest;
      bool flag = false;
      try
      {
        if (_Pdest == null)
        {
          flag = true;
          return;
        }
        *(long*)_Pdest = *(long*)_Src;
        flag = true;
      }
      finally
      {
        if (!flag)
        {
          delete(ptr, _Pdest2);
        }
      }
      return;
    }
    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    internal unsafe static NativeLayouts.NativeBlockThirtyFive* GetBjiArg(NativeLayouts.NativeBlockThirtyFive* _Arg)
    {
      return _Arg;
    }
    internal unsafe static NativeLayouts.TraitEntry* GetXpVal(NativeLayouts.TraitEntry* _Val)
    {
      return _Val;
    }
    internal unsafe static NativeLayouts.NativeBlockThirtyFive* GetBjiArgAlt(NativeLayouts.NativeBlockThirtyFive* _Arg)
    {
      return _Arg;
    }
    /// <summary>
    /// Has no body, so no slot is cleared.
    /// </summary>
    internal unsafe static void ReleaseBjxAlloc(NativeLayouts.TraitValPointerAllocator* _Al, NativeLayouts.NativeBlockThirtyFive** _Pdest)
    {
    }
    /// <summary>
    /// Returns _This and ignores _Parg.
    /// </summary>
    internal unsafe static NativeLayouts.ContainerAllocator* GetBcvSelf(NativeLayouts.ContainerAllocator* _This, NativeLayouts.TraitValAllocator* _Parg)
    {
      return _This;
    }
    internal unsafe static void ReleaseAnimationRangeAlloc(AnimationDataNode** _First, AnimationDataNode** _Last, NativeLayouts.AnimationNodeAllocator* _Al)
    {
    }
    internal unsafe static void ReleaseBjiRange(NativeLayouts.NativeBlockThirtyFive** _First, NativeLayouts.NativeBlockThirtyFive** _Last, NativeLayouts.TraitValPointerAllocator* _Al)
    {
    }
    /// <summary>
    /// Returns _Al; _Right is not read.
    /// </summary>
    internal unsafe static NativeLayouts.TraitValPointerAllocator* GetBjxSelf(NativeLayouts.TraitValPointerAllocator* _Al, NativeLayouts.TraitValAllocator* _Right)
    {
      return _Al;
    }
    /// <summary>
    /// Copies *_Val into the node pointer slot unless _Ptr is null; failure-only delete in finally.
    /// </summary>
    internal unsafe static void ConstructAnimationElement(NativeLayouts.AnimationNodeAllocator* _Al, AnimationDataNode** _Ptr, AnimationDataNode** _Val)
    {
      AnimationDataNode** ptr = _Ptr;
      void* _Ptr2 = _Ptr;
      bool flag = false;
      try
      {
        if (_Ptr == null)
        {
          flag = true;
          return;
        }
        *(long*)_Ptr = *(long*)_Val;
        flag = true;
      }
      finally
      {
        if (!flag)
        {
          delete(ptr, _Ptr2);
        }
      }
      return;
    }
    internal unsafe static void ReleaseBjxIterator(NativeLayouts.TraitValPointerAllocator* _Al, NativeLayouts.NativeBlockThirtyFive** _Ptr)
    {
    }
    /// <summary>
    /// Returns _Parg and ignores _This, so the result is whatever allocator the caller passed in.
    /// </summary>
    internal unsafe static NativeLayouts.TraitEntryAllocator* GetBjmFromBji(NativeLayouts.NativeBlockThirtyFive* _This, NativeLayouts.TraitEntryAllocator* _Parg)
    {
      return _Parg;
    }
    /// <summary>
    /// Returns the TraitEntry address stored in the iterator.
    /// </summary>
    internal unsafe static NativeLayouts.TraitEntry* GetXpPointerValue(NativeLayouts.Block8_85* _Iterator)
    {
      return *(NativeLayouts.TraitEntry**)_Iterator;
    }
    /// <summary>
    /// Steps one 40-byte TraitEntry, so an iterator at address 4000 moves to 4040, unlike the
    /// 8-byte pointer iterators.
    /// </summary>
    internal unsafe static NativeLayouts.Block8_85* IncrementBjbIterator(NativeLayouts.Block8_85* _This)
    {
      *(long*)_This = *(long*)_This + 40L;
      return _This;
    }
    /// <summary>
    /// Reads the TraitEntry address stored in this deque iterator type.
    /// </summary>
    internal unsafe static NativeLayouts.TraitEntry* GetXpPointerFromBjd(NativeLayouts.Block8_56* _Iterator)
    {
      return *(NativeLayouts.TraitEntry**)_Iterator;
    }
    /// <summary>
    /// Same 40-byte step as IncrementBjbIterator.
    /// </summary>
    internal unsafe static NativeLayouts.Block8_56* IncrementBjdIterator(NativeLayouts.Block8_56* _This)
    {
      *(long*)_This = *(long*)_This + 40L;
      return _This;
    }
    /// <summary>
    /// Overwrites the iterator's address with _Right and returns the iterator.
    /// </summary>
    internal unsafe static NativeLayouts.Block8_85* AssignBjbIterator(NativeLayouts.Block8_85* _Iter, NativeLayouts.TraitEntry* _Right)
    {
      *(NativeLayouts.TraitEntry**)_Iter = _Right;
      return _Iter;
    }
    /// <summary>
    /// Builds a non-scalar tag and delegates to CopyAnimationRangeTagged, returning its result.
    /// </summary>
    internal unsafe static AnimationDataNode** CopyAnimationRange(NativeLayouts.Block8_27 _First, NativeLayouts.Block8_27 _Last, AnimationDataNode** _Dest, NativeLayouts.AnimationNodeAllocator* _Al)
    {
      var _Tag = new NativeLayouts._Nonscalar_ptr_iterator_tag();
      return CopyAnimationRangeTagged(_First, _Last, _Dest, _Al, _Tag);
    }
    internal unsafe static AnimationDataNode** ForwardAnimationArg(AnimationDataNode** _Arg)
    {
      return _Arg;
    }
    /// <summary>
    /// Same copy-or-skip construction as ConstructAnimationElement.
    /// </summary>
    internal unsafe static void ConstructAnimationElementCopy(NativeLayouts.AnimationNodeAllocator* _Al, AnimationDataNode** _Ptr, AnimationDataNode** _Val)
    {
      var _Ptr2 = _Ptr;
      bool flag = false;
      try
      {
        if (_Ptr == null)
        {
          flag = true;
          return;
        }
        *(long*)_Ptr = *(long*)_Val;
        flag = true;
      }
      finally
      {
        if (!flag)
        {
          delete(_Ptr2, _Ptr);
        }
      }
      return;
    }
    internal unsafe static AnimationDataNode** ForwardAnimationArgAlt(AnimationDataNode** _Arg)
    {
      return _Arg;
    }
    /// <summary>
    /// Both forwarders return their TraitEntry argument unchanged.
    /// </summary>
    internal unsafe static NativeLayouts.TraitEntry* ForwardXpArg(NativeLayouts.TraitEntry* _Arg)
    {
      return _Arg;
    }
    internal unsafe static NativeLayouts.TraitEntry* ForwardXpArgAlt(NativeLayouts.TraitEntry* _Arg)
    {
      return _Arg;
    }
    /// <summary>
    /// Returns an empty tag; both pointers are ignored.
    /// </summary>
    internal unsafe static NativeLayouts._Scalar_ptr_iterator_tag GetAnimationEmptyTag(AnimationDataNode** _Ptr1, AnimationDataNode** _Ptr2)
    {
      return new NativeLayouts._Scalar_ptr_iterator_tag();
    }
    internal unsafe static void ReleaseAnimationRangeWithTag(AnimationDataNode** _First, AnimationDataNode** _Last, NativeLayouts.AnimationNodeAllocator* _Al, NativeLayouts._Scalar_ptr_iterator_tag _Tag)
    {
    }
    /// <summary>
    /// Returns an empty tag for NativeBlockThirtyFive pointer ranges; both pointers are ignored.
    /// </summary>
    internal unsafe static NativeLayouts._Scalar_ptr_iterator_tag GetBjiEmptyTag(NativeLayouts.NativeBlockThirtyFive** _Ptr1, NativeLayouts.NativeBlockThirtyFive** _Ptr2)
    {
      return new NativeLayouts._Scalar_ptr_iterator_tag();
    }
    /// <summary>
    /// Always returns null, whatever _Arg holds.
    /// </summary>
    internal unsafe static NativeLayouts.NativeBlockThirtyFive** GetBjiNullPointer(NativeLayouts.NativeBlockThirtyFive** _Arg)
    {
      return null;
    }
}
