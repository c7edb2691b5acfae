using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Novastar.PlugIns.DWG;

internal unsafe partial class ModuleGlobals
{
	[SecuritySafeCritical]
	internal static Material GetMaterialTarget(MaterialHandle* _Val)
	{
		// Casting the IntPtr back to GCHandle requires a live handle; a zeroed or freed slot makes
		// this cast throw rather than return null.
		System.IntPtr pm = *((System.IntPtr*)_Val);
		GCHandle gch = (GCHandle)pm;

		// The cast throws InvalidCastException if the slot was set with an object of another type,
		// since every handle kind shares the same untyped GCHandle storage.
		return (Material)gch.Target;
	}

	[SecuritySafeCritical]
	internal static Material PeekMaterialTarget(MaterialHandle* _Right)
	{
		System.IntPtr p = *((System.IntPtr*)_Right);
		GCHandle uh = (GCHandle)p;

		return (Material)uh.Target;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static ip* CreateProteinHandle(ip* _Pdest)
	{
		System.IntPtr pda;
		
		// The handle is allocated with a null target so the native slot is valid before any object
		// is attached; Get on a fresh slot returns null rather than failing.
		pda = (System.IntPtr)GCHandle.Alloc(null);
		*((System.IntPtr*)_Pdest) = pda;
		return _Pdest;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void FreeProteinHandle(ip* _Val)
	{
		System.IntPtr pm = *((System.IntPtr*)_Val);
		GCHandle gch = (GCHandle)pm;

		// Freeing releases the root on the target object; the slot is then zeroed so that a later
		// read sees zero instead of the released handle value.
		gch.Free();
		*((long*)_Val) = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static ip* SetProteinMaterial(ip* _Pdest, ProteinMaterial t)
	{
		System.IntPtr pm = *((System.IntPtr*)_Pdest);
		GCHandle gch = (GCHandle)pm;

		// Replacing the target keeps the same handle value in the slot, so native copies of the
		// slot stay consistent and no new handle needs freeing.
		gch.Target = t;

		return _Pdest;
	}

	[SecuritySafeCritical]
	internal static ProteinMaterial GetProteinMaterial(ip* _Val)
	{
		System.IntPtr p = *((System.IntPtr*)_Val);
		GCHandle uh = (GCHandle)p;

		return (ProteinMaterial)uh.Target;
	}

	[SecuritySafeCritical]
	internal static ProteinMaterial PeekProteinMaterial(ip* _Right)
	{
		System.IntPtr p = *((System.IntPtr*)_Right);
		GCHandle uh = (GCHandle)p;

		return (ProteinMaterial)uh.Target;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static iq* CreatePointListHandle(iq* _Pdest)
	{
		System.IntPtr pda;
		
		pda = (System.IntPtr)GCHandle.Alloc(null);
		*((System.IntPtr*)_Pdest) = pda;
		return _Pdest;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void FreePointListHandle(iq* _Val)
	{
		System.IntPtr pm = *((System.IntPtr*)_Val);
		GCHandle gch = (GCHandle)pm;

		gch.Free();
		*((long*)_Val) = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static iq* SetPointList(iq* _Pdest, List<Point3f> t)
	{
		System.IntPtr pm = *((System.IntPtr*)_Pdest);
		GCHandle gch = (GCHandle)pm;

		gch.Target = t;

		return _Pdest;
	}

	/// <summary>
	/// The copy shares the list: both slots end up referencing the same List instance, so a change
	/// made through either slot is visible through the other.
	/// </summary>
	internal static iq* CopyPointList(iq* _Pdest, iq* _Source)
	{
		List<Point3f> t = GetPointList(_Source);
		return SetPointList(_Pdest, t);
	}

	[SecuritySafeCritical]
	internal static List<Point3f> GetPointList(iq* _Val)
	{
		System.IntPtr p = *((System.IntPtr*)_Val);
		GCHandle uh = (GCHandle)p;

		return (List<Point3f>)uh.Target;
	}

	[SecuritySafeCritical]
	internal static List<Point3f> PeekPointList(iq* _Right)
	{
		System.IntPtr p = *((System.IntPtr*)_Right);
		GCHandle uh = (GCHandle)p;

		return (List<Point3f>)uh.Target;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static ir* CreateVector3ListHandle(ir* _Pdest)
	{
		System.IntPtr pda;
		
		pda = (System.IntPtr)GCHandle.Alloc(null);
		*((System.IntPtr*)_Pdest) = pda;
		return _Pdest;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void FreeVector3ListHandle(ir* _Val)
	{
		System.IntPtr pm = *((System.IntPtr*)_Val);
		GCHandle gch = (GCHandle)pm;

		gch.Free();
		*((long*)_Val) = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static ir* SetVector3List(ir* _Pdest, List<Vector3f> t)
	{
		System.IntPtr pm = *((System.IntPtr*)_Pdest);
		GCHandle gch = (GCHandle)pm;

		gch.Target = t;

		return _Pdest;
	}

	/// <summary>
	/// Like CopyPointList, this aliases the source list instead of duplicating its elements.
	/// </summary>
	internal static ir* CopyVector3List(ir* _Pdest, ir* _Source)
	{
		List<Vector3f> t = GetVector3List(_Source);
		return SetVector3List(_Pdest, t);
	}

	[SecuritySafeCritical]
	internal static List<Vector3f> GetVector3List(ir* _Val)
	{
		System.IntPtr p = *((System.IntPtr*)_Val);
		GCHandle uh = (GCHandle)p;

		return (List<Vector3f>)uh.Target;
	}

	[SecuritySafeCritical]
	internal static List<Vector3f> PeekVector3List(ir* _Right)
	{
		System.IntPtr p = *((System.IntPtr*)_Right);
		GCHandle uh = (GCHandle)p;

		return (List<Vector3f>)uh.Target;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static it* CreateVector2ListHandle(it* _Pdest)
	{
		System.IntPtr pda;
		
		pda = (System.IntPtr)GCHandle.Alloc(null);
		*((System.IntPtr*)_Pdest) = pda;
		return _Pdest;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void FreeVector2ListHandle(it* _Val)
	{
		System.IntPtr pm = *((System.IntPtr*)_Val);
		GCHandle gch = (GCHandle)pm;

		gch.Free();
		*((long*)_Val) = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static it* SetVector2List(it* _Pdest, List<Vector2f> t)
	{
		System.IntPtr pm = *((System.IntPtr*)_Pdest);
		GCHandle gch = (GCHandle)pm;

		gch.Target = t;

		return _Pdest;
	}

	/// <summary>
	/// Like CopyPointList, this aliases the source list instead of duplicating its elements.
	/// </summary>
	internal static it* CopyVector2List(it* _Pdest, it* _Source)
	{
		List<Vector2f> t = GetVector2List(_Source);
		return SetVector2List(_Pdest, t);
	}

	[SecuritySafeCritical]
	internal static List<Vector2f> GetVector2List(it* _Val)
	{
		System.IntPtr p = *((System.IntPtr*)_Val);
		GCHandle uh = (GCHandle)p;

		return (List<Vector2f>)uh.Target;
	}

	[SecuritySafeCritical]
	internal static List<Vector2f> PeekVector2List(it* _Right)
	{
		System.IntPtr p = *((System.IntPtr*)_Right);
		GCHandle uh = (GCHandle)p;

		return (List<Vector2f>)uh.Target;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static iu* CreateIntListHandle(iu* _Pdest)
	{
		System.IntPtr pda;
		
		pda = (System.IntPtr)GCHandle.Alloc(null);
		*((System.IntPtr*)_Pdest) = pda;
		return _Pdest;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void FreeIntListHandle(iu* _Val)
	{
		System.IntPtr pm = *((System.IntPtr*)_Val);
		GCHandle gch = (GCHandle)pm;

		gch.Free();

		*((long*)_Val) = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static iu* SetIntList(iu* _Pdest, List<int> t)
	{
		System.IntPtr pda = *((System.IntPtr*)_Pdest);
		GCHandle gch = (GCHandle)pda;

		gch.Target = t;

		return _Pdest;
	}

	/// <summary>
	/// Like CopyPointList, this aliases the source list instead of duplicating its elements.
	/// </summary>
	internal static iu* CopyIntList(iu* _Pdest, iu* _Source)
	{
		List<int> t = GetIntList(_Source);
		return SetIntList(_Pdest, t);
	}

	[SecuritySafeCritical]
	internal static List<int> GetIntList(iu* _Val)
	{
		System.IntPtr p = *((System.IntPtr*)_Val);
		GCHandle uh = (GCHandle)p;

		return (List<int>)uh.Target;
	}

	[SecuritySafeCritical]
	internal static List<int> PeekIntList(iu* _Right)
	{
		System.IntPtr p = *((System.IntPtr*)_Right);
		GCHandle uh = (GCHandle)p;

		return (List<int>)uh.Target;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static iv* CreateTranslatorOpenResultsHandle(iv* _Pdest)
	{
		System.IntPtr pda;
		
		pda = (System.IntPtr)GCHandle.Alloc(null);
		*((System.IntPtr*)_Pdest) = pda;
		return _Pdest;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void FreeTranslatorOpenResultsHandle(iv* _Val)
	{
		System.IntPtr pm = *((System.IntPtr*)_Val);
		GCHandle gch = (GCHandle)pm;

		gch.Free();
		*((long*)_Val) = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static iv* SetTranslatorOpenResults(iv* _Pdest, TranslatorOpenResults t)
	{
		System.IntPtr pm = *((System.IntPtr*)_Pdest);
		GCHandle gch = (GCHandle)pm;

		gch.Target = t;

		return _Pdest;
	}

	[SecuritySafeCritical]
	internal static TranslatorOpenResults GetTranslatorOpenResults(iv* _Val)
	{
		System.IntPtr p = *((System.IntPtr*)_Val);
		GCHandle uh = (GCHandle)p;

		return (TranslatorOpenResults)uh.Target;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static iw* CreateOpenOptionsHandle(iw* _Pdest)
	{
		System.IntPtr pda;
		
		pda = (System.IntPtr)GCHandle.Alloc(null);
		*((System.IntPtr*)_Pdest) = pda;
		return _Pdest;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void FreeOpenOptionsHandle(iw* _Val)
	{
		System.IntPtr pm = *((System.IntPtr*)_Val);
		GCHandle gch = (GCHandle)pm;

		gch.Free();
		*((long*)_Val) = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static iw* SetOpenOptions(iw* _Pdest, CDWGTranslatorOpenOptions t)
	{
		System.IntPtr pm = *((System.IntPtr*)_Pdest);
		GCHandle gch = (GCHandle)pm;

		gch.Target = t;

		return _Pdest;
	}

	[SecuritySafeCritical]
	internal static CDWGTranslatorOpenOptions GetOpenOptions(iw* _Val)
	{
		System.IntPtr p = *((System.IntPtr*)_Val);
		GCHandle uh = (GCHandle)p;

		return (CDWGTranslatorOpenOptions)uh.Target;
	}

	[SecuritySafeCritical]
	internal static CDWGTranslatorOpenOptions PeekOpenOptions(iw* _Right)
	{
		System.IntPtr p = *((System.IntPtr*)_Right);
		GCHandle uh = (GCHandle)p;

		return (CDWGTranslatorOpenOptions)uh.Target;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static ix* CreateUpdateResultsHandle(ix* _Pdest)
	{
		System.IntPtr pda;
		
		pda = (System.IntPtr)GCHandle.Alloc(null);
		*((System.IntPtr*)_Pdest) = pda;
		return _Pdest;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void FreeUpdateResultsHandle(ix* _Val)
	{
		System.IntPtr pm = *((System.IntPtr*)_Val);
		GCHandle gch = (GCHandle)pm;

		gch.Free();
		*((long*)_Val) = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static ix* SetUpdateResults(ix* _Pdest, TranslatorUpdateResults t)
	{
		System.IntPtr pm = *((System.IntPtr*)_Pdest);
		GCHandle gch = (GCHandle)pm;

		gch.Target = t;

		return _Pdest;
	}

	[SecuritySafeCritical]
	internal static TranslatorUpdateResults GetUpdateResults(ix* _Val)
	{
		System.IntPtr p = *((System.IntPtr*)_Val);
		GCHandle uh = (GCHandle)p;

		return (TranslatorUpdateResults)uh.Target;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static iy* CreateUpdateOptionsHandle(iy* _Pdest)
	{
		System.IntPtr pda;
		
		pda = (System.IntPtr)GCHandle.Alloc(null);
		*((System.IntPtr*)_Pdest) = pda;
		return _Pdest;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void FreeUpdateOptionsHandle(iy* _Val)
	{
		System.IntPtr pm = *((System.IntPtr*)_Val);
		GCHandle gch = (GCHandle)pm;

		gch.Free();
		*((long*)_Val) = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static iy* SetUpdateOptions(iy* _Pdest, TranslatorUpdateOptions t)
	{
		System.IntPtr pm = *((System.IntPtr*)_Pdest);
		GCHandle gch = (GCHandle)pm;

		gch.Target = t;

		return _Pdest;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static iz* CreateModelDocumentHandle(iz* _Pdest)
	{
		System.IntPtr pda;
		
		pda = (System.IntPtr)GCHandle.Alloc(null);
		*((System.IntPtr*)_Pdest) = pda;
		return _Pdest;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void FreeModelDocumentHandle(iz* _Val)
	{
		System.IntPtr pm = *((System.IntPtr*)_Val);
		GCHandle gch = (GCHandle)pm;

		gch.Free();
		*((long*)_Val) = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static iz* SetModelDocument(iz* _Pdest, Autodesk.Catalyst.Components.Model.Objects.ModelDocument t)
	{
		System.IntPtr pm = *((System.IntPtr*)_Pdest);
		GCHandle gch = (GCHandle)pm;

		gch.Target = t;

		return _Pdest;
	}

	[SecuritySafeCritical]
	internal static Autodesk.Catalyst.Components.Model.Objects.ModelDocument GetModelDocument(iz* _Val)
	{
		System.IntPtr p = *((System.IntPtr*)_Val);
		GCHandle uh = (GCHandle)p;

		return (Autodesk.Catalyst.Components.Model.Objects.ModelDocument)uh.Target;
	}

	[SecuritySafeCritical]
	internal static Autodesk.Catalyst.Components.Model.Objects.ModelDocument PeekModelDocument(iz* _Right)
	{
		System.IntPtr p = *((System.IntPtr*)_Right);
		GCHandle uh = (GCHandle)p;

		return (Autodesk.Catalyst.Components.Model.Objects.ModelDocument)uh.Target;
	}

	internal static void ReleaseBuffer(std.jh* _This)
	{
		boi(_This);
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static jk* CreateComponentDefinitionListHandle(jk* _Pdest)
	{
		System.IntPtr pda;
		
		pda = (System.IntPtr)GCHandle.Alloc(null);
		*((System.IntPtr*)_Pdest) = pda;
		return _Pdest;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void FreeComponentDefinitionListHandle(jk* _Val)
	{
		System.IntPtr pm = *((System.IntPtr*)_Val);
		GCHandle gch = (GCHandle)pm;

		gch.Free();
		*((long*)_Val) = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static jk* SetComponentDefinitionList(jk* _Pdest, List<Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition> t)
	{
		System.IntPtr pm = *((System.IntPtr*)_Pdest);
		GCHandle gch = (GCHandle)pm;

		gch.Target = t;

		return _Pdest;
	}

	[SecuritySafeCritical]
	internal static List<Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition> GetComponentDefinitionList(jk* _Val)
	{
		System.IntPtr p = *((System.IntPtr*)_Val);
		GCHandle uh = (GCHandle)p;

		return (List<Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition>)uh.Target;
	}

	[SecuritySafeCritical]
	internal static List<Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition> PeekComponentDefinitionList(jk* _Right)
	{
		System.IntPtr p = *((System.IntPtr*)_Right);
		GCHandle uh = (GCHandle)p;

		return (List<Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition>)uh.Target;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static jl* CreateInstanceMapHandle(jl* _Pdest)
	{
		System.IntPtr pda;
		
		pda = (System.IntPtr)GCHandle.Alloc(null);
		*((System.IntPtr*)_Pdest) = pda;
		return _Pdest;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void FreeInstanceMapHandle(jl* _Val)
	{
		System.IntPtr pm = *((System.IntPtr*)_Val);
		GCHandle gch = (GCHandle)pm;

		gch.Free();
		*((long*)_Val) = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static jl* SetInstanceMap(jl* _Pdest, Dictionary<Autodesk.Catalyst.Components.Model.Objects.ComponentInstance, bool> t)
	{
		System.IntPtr pm = *((System.IntPtr*)_Pdest);
		GCHandle gch = (GCHandle)pm;

		gch.Target = t;

		return _Pdest;
	}

	[SecuritySafeCritical]
	internal static Dictionary<Autodesk.Catalyst.Components.Model.Objects.ComponentInstance, bool> GetInstanceMap(jl* _Val)
	{
		System.IntPtr p = *((System.IntPtr*)_Val);
		GCHandle uh = (GCHandle)p;

		return (Dictionary<Autodesk.Catalyst.Components.Model.Objects.ComponentInstance, bool>)uh.Target;
	}

	[SecuritySafeCritical]
	internal static Dictionary<Autodesk.Catalyst.Components.Model.Objects.ComponentInstance, bool> PeekInstanceMap(jl* _Right)
	{
		System.IntPtr p = *((System.IntPtr*)_Right);
		GCHandle uh = (GCHandle)p;

		return (Dictionary<Autodesk.Catalyst.Components.Model.Objects.ComponentInstance, bool>)uh.Target;
	}

	/// <summary>
	/// There is no CreateBodyHandle here, so the slot passed to SetBody and FreeBodyHandle must
	/// already hold a handle allocated elsewhere.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void FreeBodyHandle(jm* _Val)
	{
		System.IntPtr pm = *((System.IntPtr*)_Val);
		GCHandle gch = (GCHandle)pm;

		gch.Free();
		*((long*)_Val) = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static jm* SetBody(jm* _Pdest, Autodesk.Catalyst.Components.Body.Objects.Body t)
	{
		System.IntPtr pm = *((System.IntPtr*)_Pdest);
		GCHandle gch = (GCHandle)pm;

		gch.Target = t;

		return _Pdest;
	}

	/// <summary>
	/// Two iterators are equal when their first 64-bit word, the node pointer, matches; any other
	/// iterator state is ignored.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsEqualIterator(std.hw* _Left, std.hw* _Right)
	{
		return *(long*)_Left == *(long*)_Right;
	}

	/// <summary>
	/// The head node pointer is the first field of the container, so reading the container address
	/// as a node pointer-to-pointer yields it.
	/// </summary>
	internal static std.kk._Node* GetNodeHead(std.kn* _This)
	{
		return *(std.kk._Node**)_This;
	}

	internal static std.jy._Node** AsNodeHandle(std.jy._Node* _Pnode)
	{
		return (std.jy._Node**)_Pnode;
	}

	internal static std.ke._Node** AsNodePointer(std.ke._Node* _Pnode)
	{
		return (std.ke._Node**)_Pnode;
	}

	/// <summary>
	/// The size argument is unused; the node is freed with a plain delete, so it must have come
	/// from a matching new.
	/// </summary>
	internal static void DeallocateNode(std.kx* _This, std.ke._Node* _Ptr, ulong _Size)
	{
		delete((void*)_Ptr);
	}

	internal static void DeallocateKkNode(std.ky* _This, std.kk._Node* _Ptr, ulong _Size)
	{
		delete((void*)_Ptr);
	}

	internal static void DeallocateImNode(std.jr* _This, std.im* _Ptr, ulong _Size)
	{
		delete((void*)_Ptr);
	}

	internal static void DeallocateLocalMeshes(std.jt* _This, LocalMesh** _Ptr, ulong _Size)
	{
		delete((void*)_Ptr);
	}

	internal static std.kk._Node** AsKkNodePointer(std.kk._Node* _Pnode)
	{
		return (std.kk._Node**)_Pnode;
	}

	internal static std.hw* ResetIterator(std.hw* obj)
	{
		bqw((std.kn*)obj);
		return obj;
	}

	/// <summary>
	/// A null destination is a no-op, matching the placement-construct convention of allocator
	/// construct calls.
	/// </summary>
	internal static void CopyXrefPendingInstance(XrefInstanceAllocator* _Alval, XrefPendingInstance* _Pdest, XrefPendingInstance* _Src)
	{
		bool _Ok = false;

		if (_Pdest == null)
		{
			return;
		}

		// The flag is set only after the copy succeeds, so the finally block deletes the
		// destination only when the copy threw; the exception still propagates.
		try
		{
			bfb(_Pdest, _Src);

			_Ok = true;
		}
		finally
		{
			if (!_Ok)
			{
				delete((void*)_Pdest, (void*)(_Pdest));
			}
		}
	}

	internal static void CopyImNodes(std.jr* _Alval, std.im* _Pdest, std.im* _Src)
	{
		bro(_Alval, _Pdest, _Src);
	}

	/// <summary>
	/// The copy is a single pointer assignment, so only the LocalMesh pointer is duplicated, not
	/// the mesh it points to.
	/// </summary>
	internal static void CopyLocalMeshes(std.jt* _Alval, LocalMesh** _Pdest, LocalMesh** _Src)
	{
		bool _Ok = false;

		if (_Pdest == null)
		{
			return;
		}

		try
		{
			*_Pdest = *_Src;
			_Ok = true;
		}
		finally
		{
			if (!_Ok)
			{
				delete((void*)_Pdest, (void*)(_Pdest));
			}
		}
	}

	internal static void DestroyListNode(std.kb* _Alval, std.jn* _Pdest)
	{
		brz((std.lc*)_Pdest);
	}

	internal static long* AsLongPointer(std.jq* _Val)
	{
		return (long*)_Val;
	}

	internal static std.hw* NormalizeIterator(std.hw* obj)
	{
		brr((std.kn*)obj);
		return obj;
	}

	/// <summary>
	/// A null destination returns without constructing anything; on a throwing copy the destination
	/// is deleted before the exception leaves.
	/// </summary>
	internal static void ConstructFromSequence(std.kg* _Alval, std.jq* _Pdest, std.ij* _Src)
	{
		bool _Ok = false;

		if (_Pdest == null)
		{
			return;
		}

		try
		{
			bsq(_Pdest, _Src);

			_Ok = true;
		}
		finally
		{
			if (!_Ok)
			{
				delete((void*)(_Pdest), (void*)_Pdest);

			}
		}
	}

	/// <summary>
	/// Same construct-or-delete pattern as ConstructFromSequence, with a range element as source.
	/// </summary>
	internal static void ConstructFromRange(std.kg* _Alval, std.jq* _Pdest, std.jq* _Src)
	{
		bool _Ok = false;

		if (_Pdest == null)
		{
			return;
		}

		try
		{
			bso(_Pdest, _Src);

			_Ok = true;
		}
		finally
		{
			if (!_Ok)
			{
				delete((void*)(_Pdest), (void*)(_Pdest));

			}
		}
	}

	/// <summary>
	/// Same body as CopyXrefPendingInstance; both use bfb to copy-construct into the destination.
	/// </summary>
	internal static void ConstructXrefPendingRange(XrefInstanceAllocator* _Alval, XrefPendingInstance* _Pdest, XrefPendingInstance* _Src)
	{
		bool _Ok = false;

		if (_Pdest == null)
		{
			return;
		}

		try
		{
			bfb(_Pdest, _Src);

			_Ok = true;
		}
		finally
		{
			if (!_Ok)
			{
				delete((void*)(_Pdest), (void*)_Pdest);

			}
		}
	}

	/// <summary>
	/// The rendering-context queries below are fixed stubs: no reset work, never disabled, never
	/// clipped, no sub-entities and no implementation object.
	/// </summary>
	internal static void ResetContext(AcGiContext* __this)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsContextDisabled(AcGiContext* __this)
	{
		return false;
	}

	internal static AcDb.LineWeight GetDefaultLineWeight(AcGiContext* __this)
	{
		// Zero is returned as the line weight regardless of the context.
		return 0;
	}

	/// <summary>
	/// Writes an all-zero 64-bit id into the caller's buffer and returns that same buffer, so the
	/// caller must supply writable storage.
	/// </summary>
	internal static AcDbObjectId* GetNullObjectId(AcGiContext* __this, AcDbObjectId* _Id)
	{
		*(ulong*)(_Id) = ((ulong)(0));
		return _Id;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasSubEntities(AcGiContext* __this)
	{
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsClipped(AcGiContext* __this)
	{
		return false;
	}

	internal static AcGiContextImp* GetContextImp(AcGiContext* __this)
	{
		return null;
	}

	internal static AcGiContextImp* GetSecondaryContextImp(AcGiContext* __this)
	{
		return null;
	}

	/// <summary>
	/// Always reports zero and writes nothing to bbox or char_widths, so callers must not rely on
	/// those buffers being filled.
	/// </summary>
	internal static int MeasureTextExtent(AcGiContext* __this, AcGePoint3d* location, char* text, int length, TextParams* tp, AcGePoint3d* bbox, float* char_widths)
	{
		return 0;
	}
}
