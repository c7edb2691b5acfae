/*
 * Lets native-layout structs hold references to managed objects by storing, in each handle slot,
 * the IntPtr form of a GCHandle. Each handle kind follows one lifecycle: Create allocates a handle
 * with no target and writes it into the slot, Set replaces the target, Get and Peek read the
 * target back cast to the expected type, Copy makes a second created slot refer to the same
 * object, and Free releases the handle and zeroes the slot. Create must run before any other call
 * on a slot, and Free must run once at the end. The remaining helpers are thin shims over native
 * container nodes and iterators, construct-with-rollback helpers, and AcGiContext callbacks that
 * return fixed default answers.
 */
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
	/// <summary>
	/// Reads the Material kept alive by the GCHandle stored in the slot at _Val; a slot created but
	/// never set yields null.
	/// </summary>
	[SecuritySafeCritical]
	internal static Material GetMaterialTarget(MaterialHandle* _Val)
	{
		// The slot's first pointer-sized bytes are the handle's IntPtr, written there by a Create
		// call.
		System.IntPtr pm = *((System.IntPtr*)_Val);
		// The explicit cast is GCHandle.FromIntPtr, so the slot must hold a live, unfreed handle.
		GCHandle gch = (GCHandle)pm;

		// A target of another type throws InvalidCastException; a null target returns null without
		// error.
		return (Material)gch.Target;
	}

	/// <summary>
	/// Does the same read as GetMaterialTarget and leaves the handle and its target unchanged.
	/// </summary>
	[SecuritySafeCritical]
	internal static Material PeekMaterialTarget(MaterialHandle* _Right)
	{
		System.IntPtr p = *((System.IntPtr*)_Right);
		GCHandle uh = (GCHandle)p;

		return (Material)uh.Target;
	}

	/// <summary>
	/// Creates the managed side of a ProteinMaterialHandle; the slot must be written here before
	/// SetProteinMaterial or GetProteinMaterial can read it.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static ProteinMaterialHandle* CreateProteinHandle(ProteinMaterialHandle* _Pdest)
	{
		System.IntPtr pda;
		
		// Alloc(null) gives a normal, unpinned handle with no target; it stays allocated until the
		// matching Free call.
		pda = (System.IntPtr)GCHandle.Alloc(null);
		*((System.IntPtr*)_Pdest) = pda;
		// Returns the same pointer it was given so the call can be chained.
		return _Pdest;
	}

	/// <summary>
	/// Ends the lifecycle of a protein handle; the slot must not be read again until Create runs on
	/// it.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void FreeProteinHandle(ProteinMaterialHandle* _Val)
	{
		System.IntPtr pm = *((System.IntPtr*)_Val);
		GCHandle gch = (GCHandle)pm;

		// Free releases the handle, which stops keeping its target alive. The following write
		// clears eight bytes of the slot so it no longer holds the released IntPtr.
		gch.Free();
		*((long*)_Val) = 0L;
	}

	/// <summary>
	/// Points the existing handle at t. The IntPtr in the slot is unchanged, and the previous
	/// target is no longer kept alive by this handle.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static ProteinMaterialHandle* SetProteinMaterial(ProteinMaterialHandle* _Pdest, ProteinMaterial t)
	{
		System.IntPtr pm = *((System.IntPtr*)_Pdest);
		GCHandle gch = (GCHandle)pm;

		// Passing null here is allowed and leaves the handle targetless, the same state Create
		// produces.
		gch.Target = t;

		return _Pdest;
	}

	/// <summary>
	/// Returns the ProteinMaterial held by the slot, or null if none has been set; other target
	/// types throw InvalidCastException.
	/// </summary>
	[SecuritySafeCritical]
	internal static ProteinMaterial GetProteinMaterial(ProteinMaterialHandle* _Val)
	{
		System.IntPtr p = *((System.IntPtr*)_Val);
		GCHandle uh = (GCHandle)p;

		return (ProteinMaterial)uh.Target;
	}

	[SecuritySafeCritical]
	internal static ProteinMaterial PeekProteinMaterial(ProteinMaterialHandle* _Right)
	{
		System.IntPtr p = *((System.IntPtr*)_Right);
		GCHandle uh = (GCHandle)p;

		return (ProteinMaterial)uh.Target;
	}

	/// <summary>
	/// Same lifecycle as CreateProteinHandle, for a slot that will carry a List&lt;Point3f&gt;.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static PointListHandle* CreatePointListHandle(PointListHandle* _Pdest)
	{
		System.IntPtr pda;
		
		pda = (System.IntPtr)GCHandle.Alloc(null);
		*((System.IntPtr*)_Pdest) = pda;
		return _Pdest;
	}

	/// <summary>
	/// Releases the point-list handle and zeroes its slot; the list itself is not cleared or
	/// copied.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void FreePointListHandle(PointListHandle* _Val)
	{
		System.IntPtr pm = *((System.IntPtr*)_Val);
		GCHandle gch = (GCHandle)pm;

		gch.Free();
		*((long*)_Val) = 0L;
	}

	/// <summary>
	/// Stores the list reference itself, not a copy, so later changes to t are seen by every reader
	/// of this slot.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static PointListHandle* SetPointList(PointListHandle* _Pdest, List<Point3f> t)
	{
		System.IntPtr pm = *((System.IntPtr*)_Pdest);
		GCHandle gch = (GCHandle)pm;

		gch.Target = t;

		return _Pdest;
	}

	/// <summary>
	/// Both slots end up referring to one List&lt;Point3f&gt; object, so an Add through either is
	/// visible through the other. _Pdest must already have been created, and its previous target is
	/// dropped.
	/// </summary>
	internal static PointListHandle* CopyPointList(PointListHandle* _Pdest, PointListHandle* _Source)
	{
		List<Point3f> t = GetPointList(_Source);
		// SetPointList returns _Pdest, so this returns the destination pointer.
		return SetPointList(_Pdest, t);
	}

	/// <summary>
	/// Returns the list held by the slot; a slot created but never set returns null.
	/// </summary>
	[SecuritySafeCritical]
	internal static List<Point3f> GetPointList(PointListHandle* _Val)
	{
		System.IntPtr p = *((System.IntPtr*)_Val);
		GCHandle uh = (GCHandle)p;

		return (List<Point3f>)uh.Target;
	}

	/// <summary>
	/// Does the same read as GetPointList, for callers that only inspect the list.
	/// </summary>
	[SecuritySafeCritical]
	internal static List<Point3f> PeekPointList(PointListHandle* _Right)
	{
		System.IntPtr p = *((System.IntPtr*)_Right);
		GCHandle uh = (GCHandle)p;

		return (List<Point3f>)uh.Target;
	}

	/// <summary>
	/// Allocates a targetless handle for a List&lt;Vector3f&gt; slot; pair each call with
	/// FreeVector3ListHandle.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static Vector3ListHandle* CreateVector3ListHandle(Vector3ListHandle* _Pdest)
	{
		System.IntPtr pda;
		
		pda = (System.IntPtr)GCHandle.Alloc(null);
		*((System.IntPtr*)_Pdest) = pda;
		return _Pdest;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void FreeVector3ListHandle(Vector3ListHandle* _Val)
	{
		System.IntPtr pm = *((System.IntPtr*)_Val);
		GCHandle gch = (GCHandle)pm;

		gch.Free();
		*((long*)_Val) = 0L;
	}

	/// <summary>
	/// Stores t by reference; the handle IntPtr in the slot stays the same.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static Vector3ListHandle* SetVector3List(Vector3ListHandle* _Pdest, List<Vector3f> t)
	{
		System.IntPtr pm = *((System.IntPtr*)_Pdest);
		GCHandle gch = (GCHandle)pm;

		gch.Target = t;

		return _Pdest;
	}

	/// <summary>
	/// Gives _Pdest the same List&lt;Vector3f&gt; instance as _Source, as CopyPointList does for
	/// points.
	/// </summary>
	internal static Vector3ListHandle* CopyVector3List(Vector3ListHandle* _Pdest, Vector3ListHandle* _Source)
	{
		List<Vector3f> t = GetVector3List(_Source);
		return SetVector3List(_Pdest, t);
	}

	[SecuritySafeCritical]
	internal static List<Vector3f> GetVector3List(Vector3ListHandle* _Val)
	{
		System.IntPtr p = *((System.IntPtr*)_Val);
		GCHandle uh = (GCHandle)p;

		return (List<Vector3f>)uh.Target;
	}

	[SecuritySafeCritical]
	internal static List<Vector3f> PeekVector3List(Vector3ListHandle* _Right)
	{
		System.IntPtr p = *((System.IntPtr*)_Right);
		GCHandle uh = (GCHandle)p;

		return (List<Vector3f>)uh.Target;
	}

	/// <summary>
	/// Allocates a targetless handle for a List&lt;Vector2f&gt; slot.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static Vector2ListHandle* CreateVector2ListHandle(Vector2ListHandle* _Pdest)
	{
		System.IntPtr pda;
		
		pda = (System.IntPtr)GCHandle.Alloc(null);
		*((System.IntPtr*)_Pdest) = pda;
		return _Pdest;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void FreeVector2ListHandle(Vector2ListHandle* _Val)
	{
		System.IntPtr pm = *((System.IntPtr*)_Val);
		GCHandle gch = (GCHandle)pm;

		gch.Free();
		*((long*)_Val) = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static Vector2ListHandle* SetVector2List(Vector2ListHandle* _Pdest, List<Vector2f> t)
	{
		System.IntPtr pm = *((System.IntPtr*)_Pdest);
		GCHandle gch = (GCHandle)pm;

		gch.Target = t;

		return _Pdest;
	}

	/// <summary>
	/// Shares the source's List&lt;Vector2f&gt; with the destination slot; no elements are
	/// duplicated.
	/// </summary>
	internal static Vector2ListHandle* CopyVector2List(Vector2ListHandle* _Pdest, Vector2ListHandle* _Source)
	{
		List<Vector2f> t = GetVector2List(_Source);
		return SetVector2List(_Pdest, t);
	}

	[SecuritySafeCritical]
	internal static List<Vector2f> GetVector2List(Vector2ListHandle* _Val)
	{
		System.IntPtr p = *((System.IntPtr*)_Val);
		GCHandle uh = (GCHandle)p;

		return (List<Vector2f>)uh.Target;
	}

	[SecuritySafeCritical]
	internal static List<Vector2f> PeekVector2List(Vector2ListHandle* _Right)
	{
		System.IntPtr p = *((System.IntPtr*)_Right);
		GCHandle uh = (GCHandle)p;

		return (List<Vector2f>)uh.Target;
	}

	/// <summary>
	/// Allocates a targetless handle for a List&lt;int&gt; slot.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static IntListHandle* CreateIntListHandle(IntListHandle* _Pdest)
	{
		System.IntPtr pda;
		
		pda = (System.IntPtr)GCHandle.Alloc(null);
		*((System.IntPtr*)_Pdest) = pda;
		return _Pdest;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void FreeIntListHandle(IntListHandle* _Val)
	{
		System.IntPtr pm = *((System.IntPtr*)_Val);
		GCHandle gch = (GCHandle)pm;

		// After Free, the eight-byte write below clears the slot.
		gch.Free();

		*((long*)_Val) = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static IntListHandle* SetIntList(IntListHandle* _Pdest, List<int> t)
	{
		System.IntPtr pda = *((System.IntPtr*)_Pdest);
		GCHandle gch = (GCHandle)pda;

		gch.Target = t;

		return _Pdest;
	}

	/// <summary>
	/// Makes both int-list slots refer to one List&lt;int&gt;; after one of them is freed, the
	/// other still keeps the list alive.
	/// </summary>
	internal static IntListHandle* CopyIntList(IntListHandle* _Pdest, IntListHandle* _Source)
	{
		List<int> t = GetIntList(_Source);
		return SetIntList(_Pdest, t);
	}

	[SecuritySafeCritical]
	internal static List<int> GetIntList(IntListHandle* _Val)
	{
		System.IntPtr p = *((System.IntPtr*)_Val);
		GCHandle uh = (GCHandle)p;

		return (List<int>)uh.Target;
	}

	[SecuritySafeCritical]
	internal static List<int> PeekIntList(IntListHandle* _Right)
	{
		System.IntPtr p = *((System.IntPtr*)_Right);
		GCHandle uh = (GCHandle)p;

		return (List<int>)uh.Target;
	}

	/// <summary>
	/// Allocates the handle that will carry a TranslatorOpenResults instance.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static OpenResultsHandle* CreateTranslatorOpenResultsHandle(OpenResultsHandle* _Pdest)
	{
		System.IntPtr pda;
		
		pda = (System.IntPtr)GCHandle.Alloc(null);
		*((System.IntPtr*)_Pdest) = pda;
		return _Pdest;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void FreeTranslatorOpenResultsHandle(OpenResultsHandle* _Val)
	{
		System.IntPtr pm = *((System.IntPtr*)_Val);
		GCHandle gch = (GCHandle)pm;

		gch.Free();
		*((long*)_Val) = 0L;
	}

	/// <summary>
	/// Replaces the open-results object carried by an already created handle.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static OpenResultsHandle* SetTranslatorOpenResults(OpenResultsHandle* _Pdest, TranslatorOpenResults t)
	{
		System.IntPtr pm = *((System.IntPtr*)_Pdest);
		GCHandle gch = (GCHandle)pm;

		gch.Target = t;

		return _Pdest;
	}

	/// <summary>
	/// Returns the TranslatorOpenResults held by the slot, or null if none has been set.
	/// </summary>
	[SecuritySafeCritical]
	internal static TranslatorOpenResults GetTranslatorOpenResults(OpenResultsHandle* _Val)
	{
		System.IntPtr p = *((System.IntPtr*)_Val);
		GCHandle uh = (GCHandle)p;

		return (TranslatorOpenResults)uh.Target;
	}

	/// <summary>
	/// Allocates the handle that will carry the CDWGTranslatorOpenOptions.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static OpenOptionsHandle* CreateOpenOptionsHandle(OpenOptionsHandle* _Pdest)
	{
		System.IntPtr pda;
		
		pda = (System.IntPtr)GCHandle.Alloc(null);
		*((System.IntPtr*)_Pdest) = pda;
		return _Pdest;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void FreeOpenOptionsHandle(OpenOptionsHandle* _Val)
	{
		System.IntPtr pm = *((System.IntPtr*)_Val);
		GCHandle gch = (GCHandle)pm;

		gch.Free();
		*((long*)_Val) = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static OpenOptionsHandle* SetOpenOptions(OpenOptionsHandle* _Pdest, CDWGTranslatorOpenOptions t)
	{
		System.IntPtr pm = *((System.IntPtr*)_Pdest);
		GCHandle gch = (GCHandle)pm;

		gch.Target = t;

		return _Pdest;
	}

	/// <summary>
	/// Returns the CDWGTranslatorOpenOptions held by the slot, or null if none has been set.
	/// </summary>
	[SecuritySafeCritical]
	internal static CDWGTranslatorOpenOptions GetOpenOptions(OpenOptionsHandle* _Val)
	{
		System.IntPtr p = *((System.IntPtr*)_Val);
		GCHandle uh = (GCHandle)p;

		return (CDWGTranslatorOpenOptions)uh.Target;
	}

	[SecuritySafeCritical]
	internal static CDWGTranslatorOpenOptions PeekOpenOptions(OpenOptionsHandle* _Right)
	{
		System.IntPtr p = *((System.IntPtr*)_Right);
		GCHandle uh = (GCHandle)p;

		return (CDWGTranslatorOpenOptions)uh.Target;
	}

	/// <summary>
	/// Allocates the handle that will carry a TranslatorUpdateResults instance.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static UpdateResultsHandle* CreateUpdateResultsHandle(UpdateResultsHandle* _Pdest)
	{
		System.IntPtr pda;
		
		pda = (System.IntPtr)GCHandle.Alloc(null);
		*((System.IntPtr*)_Pdest) = pda;
		return _Pdest;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void FreeUpdateResultsHandle(UpdateResultsHandle* _Val)
	{
		System.IntPtr pm = *((System.IntPtr*)_Val);
		GCHandle gch = (GCHandle)pm;

		gch.Free();
		*((long*)_Val) = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static UpdateResultsHandle* SetUpdateResults(UpdateResultsHandle* _Pdest, TranslatorUpdateResults t)
	{
		System.IntPtr pm = *((System.IntPtr*)_Pdest);
		GCHandle gch = (GCHandle)pm;

		gch.Target = t;

		return _Pdest;
	}

	[SecuritySafeCritical]
	internal static TranslatorUpdateResults GetUpdateResults(UpdateResultsHandle* _Val)
	{
		System.IntPtr p = *((System.IntPtr*)_Val);
		GCHandle uh = (GCHandle)p;

		return (TranslatorUpdateResults)uh.Target;
	}

	/// <summary>
	/// Allocates the handle that will carry a TranslatorUpdateOptions instance.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static UpdateOptionsHandle* CreateUpdateOptionsHandle(UpdateOptionsHandle* _Pdest)
	{
		System.IntPtr pda;
		
		pda = (System.IntPtr)GCHandle.Alloc(null);
		*((System.IntPtr*)_Pdest) = pda;
		return _Pdest;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void FreeUpdateOptionsHandle(UpdateOptionsHandle* _Val)
	{
		System.IntPtr pm = *((System.IntPtr*)_Val);
		GCHandle gch = (GCHandle)pm;

		gch.Free();
		*((long*)_Val) = 0L;
	}

	/// <summary>
	/// Stores the update options by reference in the existing handle.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static UpdateOptionsHandle* SetUpdateOptions(UpdateOptionsHandle* _Pdest, TranslatorUpdateOptions t)
	{
		System.IntPtr pm = *((System.IntPtr*)_Pdest);
		GCHandle gch = (GCHandle)pm;

		gch.Target = t;

		return _Pdest;
	}

	/// <summary>
	/// Allocates the handle that will carry a ModelDocument.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static ModelDocumentHandle* CreateModelDocumentHandle(ModelDocumentHandle* _Pdest)
	{
		System.IntPtr pda;
		
		pda = (System.IntPtr)GCHandle.Alloc(null);
		*((System.IntPtr*)_Pdest) = pda;
		return _Pdest;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void FreeModelDocumentHandle(ModelDocumentHandle* _Val)
	{
		System.IntPtr pm = *((System.IntPtr*)_Val);
		GCHandle gch = (GCHandle)pm;

		gch.Free();
		*((long*)_Val) = 0L;
	}

	/// <summary>
	/// Keeps the ModelDocument alive for as long as the handle exists, which lasts until
	/// FreeModelDocumentHandle.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static ModelDocumentHandle* SetModelDocument(ModelDocumentHandle* _Pdest, Autodesk.Catalyst.Components.Model.Objects.ModelDocument t)
	{
		System.IntPtr pm = *((System.IntPtr*)_Pdest);
		GCHandle gch = (GCHandle)pm;

		gch.Target = t;

		return _Pdest;
	}

	[SecuritySafeCritical]
	internal static Autodesk.Catalyst.Components.Model.Objects.ModelDocument GetModelDocument(ModelDocumentHandle* _Val)
	{
		System.IntPtr p = *((System.IntPtr*)_Val);
		GCHandle uh = (GCHandle)p;

		return (Autodesk.Catalyst.Components.Model.Objects.ModelDocument)uh.Target;
	}

	[SecuritySafeCritical]
	internal static Autodesk.Catalyst.Components.Model.Objects.ModelDocument PeekModelDocument(ModelDocumentHandle* _Right)
	{
		System.IntPtr p = *((System.IntPtr*)_Right);
		GCHandle uh = (GCHandle)p;

		return (Autodesk.Catalyst.Components.Model.Objects.ModelDocument)uh.Target;
	}

	/// <summary>
	/// Passes _This unchanged to boi and returns nothing.
	/// </summary>
	internal static void ReleaseBuffer(std.jh* _This)
	{
		boi(_This);
	}

	/// <summary>
	/// Allocates the handle that will carry a List&lt;ComponentDefinition&gt;.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static DefinitionListHandle* CreateComponentDefinitionListHandle(DefinitionListHandle* _Pdest)
	{
		System.IntPtr pda;
		
		pda = (System.IntPtr)GCHandle.Alloc(null);
		*((System.IntPtr*)_Pdest) = pda;
		return _Pdest;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void FreeComponentDefinitionListHandle(DefinitionListHandle* _Val)
	{
		System.IntPtr pm = *((System.IntPtr*)_Val);
		GCHandle gch = (GCHandle)pm;

		gch.Free();
		*((long*)_Val) = 0L;
	}

	/// <summary>
	/// Stores the definition list by reference, so additions made after this call are visible
	/// through the slot.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static DefinitionListHandle* SetComponentDefinitionList(DefinitionListHandle* _Pdest, List<Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition> t)
	{
		System.IntPtr pm = *((System.IntPtr*)_Pdest);
		GCHandle gch = (GCHandle)pm;

		gch.Target = t;

		return _Pdest;
	}

	[SecuritySafeCritical]
	internal static List<Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition> GetComponentDefinitionList(DefinitionListHandle* _Val)
	{
		System.IntPtr p = *((System.IntPtr*)_Val);
		GCHandle uh = (GCHandle)p;

		return (List<Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition>)uh.Target;
	}

	[SecuritySafeCritical]
	internal static List<Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition> PeekComponentDefinitionList(DefinitionListHandle* _Right)
	{
		System.IntPtr p = *((System.IntPtr*)_Right);
		GCHandle uh = (GCHandle)p;

		return (List<Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition>)uh.Target;
	}

	/// <summary>
	/// Allocates the handle that will carry a Dictionary keyed by ComponentInstance with bool
	/// values.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static InstanceMapHandle* CreateInstanceMapHandle(InstanceMapHandle* _Pdest)
	{
		System.IntPtr pda;
		
		pda = (System.IntPtr)GCHandle.Alloc(null);
		*((System.IntPtr*)_Pdest) = pda;
		return _Pdest;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void FreeInstanceMapHandle(InstanceMapHandle* _Val)
	{
		System.IntPtr pm = *((System.IntPtr*)_Val);
		GCHandle gch = (GCHandle)pm;

		gch.Free();
		*((long*)_Val) = 0L;
	}

	/// <summary>
	/// Stores the dictionary by reference; the key comparer is whatever the dictionary was built
	/// with.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static InstanceMapHandle* SetInstanceMap(InstanceMapHandle* _Pdest, Dictionary<Autodesk.Catalyst.Components.Model.Objects.ComponentInstance, bool> t)
	{
		System.IntPtr pm = *((System.IntPtr*)_Pdest);
		GCHandle gch = (GCHandle)pm;

		gch.Target = t;

		return _Pdest;
	}

	/// <summary>
	/// Returns the instance dictionary, or null if the slot was created but never set.
	/// </summary>
	[SecuritySafeCritical]
	internal static Dictionary<Autodesk.Catalyst.Components.Model.Objects.ComponentInstance, bool> GetInstanceMap(InstanceMapHandle* _Val)
	{
		System.IntPtr p = *((System.IntPtr*)_Val);
		GCHandle uh = (GCHandle)p;

		return (Dictionary<Autodesk.Catalyst.Components.Model.Objects.ComponentInstance, bool>)uh.Target;
	}

	[SecuritySafeCritical]
	internal static Dictionary<Autodesk.Catalyst.Components.Model.Objects.ComponentInstance, bool> PeekInstanceMap(InstanceMapHandle* _Right)
	{
		System.IntPtr p = *((System.IntPtr*)_Right);
		GCHandle uh = (GCHandle)p;

		return (Dictionary<Autodesk.Catalyst.Components.Model.Objects.ComponentInstance, bool>)uh.Target;
	}

	/// <summary>
	/// Releases a body handle and zeroes its slot; it expects a slot that holds a live handle.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void FreeBodyHandle(BodyHandle* _Val)
	{
		System.IntPtr pm = *((System.IntPtr*)_Val);
		GCHandle gch = (GCHandle)pm;

		gch.Free();
		*((long*)_Val) = 0L;
	}

	/// <summary>
	/// Retargets an existing body handle to t without allocating a new one.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static BodyHandle* SetBody(BodyHandle* _Pdest, Autodesk.Catalyst.Components.Body.Objects.Body t)
	{
		System.IntPtr pm = *((System.IntPtr*)_Pdest);
		GCHandle gch = (GCHandle)pm;

		gch.Target = t;

		return _Pdest;
	}

	/// <summary>
	/// Two iterators are equal when the first eight bytes of each match. The result is returned to
	/// native callers as a one-byte bool.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsEqualIterator(std.hw* _Left, std.hw* _Right)
	{
		return *(long*)_Left == *(long*)_Right;
	}

	/// <summary>
	/// Reads the node pointer stored at the start of _This, without checking it for null.
	/// </summary>
	internal static std.kk._Node* GetNodeHead(std.kn* _This)
	{
		return *(std.kk._Node**)_This;
	}

	/// <summary>
	/// Reinterprets the node pointer as a pointer to a node pointer; no memory is read or written.
	/// </summary>
	internal static std.jy._Node** AsNodeHandle(std.jy._Node* _Pnode)
	{
		return (std.jy._Node**)_Pnode;
	}

	internal static std.ke._Node** AsNodePointer(std.ke._Node* _Pnode)
	{
		return (std.ke._Node**)_Pnode;
	}

	/// <summary>
	/// _This and _Size are ignored; only _Ptr is passed to delete.
	/// </summary>
	internal static void DeallocateNode(std.kx* _This, std.ke._Node* _Ptr, ulong _Size)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// Like DeallocateNode, this frees _Ptr alone and ignores the allocator and the size.
	/// </summary>
	internal static void DeallocateKkNode(std.ky* _This, std.kk._Node* _Ptr, ulong _Size)
	{
		delete(_Ptr);
	}

	internal static void DeallocateImNode(std.jr* _This, std.im* _Ptr, ulong _Size)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// Frees the pointer array; the LocalMesh objects it points to are not touched here.
	/// </summary>
	internal static void DeallocateLocalMeshes(std.jt* _This, LocalMesh** _Ptr, ulong _Size)
	{
		delete(_Ptr);
	}

	internal static std.kk._Node** AsKkNodePointer(std.kk._Node* _Pnode)
	{
		return (std.kk._Node**)_Pnode;
	}

	/// <summary>
	/// Passes obj as a std.kn* to bqw and returns the same pointer so the call can be chained.
	/// </summary>
	internal static std.hw* ResetIterator(std.hw* obj)
	{
		bqw((std.kn*)obj);
		return obj;
	}

	/// <summary>
	/// Does nothing when _Pdest is null. Otherwise it builds the destination from _Src through bfb,
	/// and _Alval is not used.
	/// </summary>
	internal static void CopyXrefPendingInstance(XrefInstanceAllocator* _Alval, XrefPendingInstance* _Pdest, XrefPendingInstance* _Src)
	{
		bool _Ok = false;

		if (_Pdest == null)
		{
			return;
		}

		try
		{
			// If bfb throws, _Ok stays false and the finally block runs before the exception
			// propagates.
			bfb(_Pdest, _Src);

			_Ok = true;
		}
		finally
		{
			if (!_Ok)
			{
				// Rollback step: the partly built destination is passed to delete, and the
				// exception is not caught.
				delete(_Pdest, _Pdest);
			}
		}
	}

	/// <summary>
	/// Passes all three arguments unchanged to bro.
	/// </summary>
	internal static void CopyImNodes(std.jr* _Alval, std.im* _Pdest, std.im* _Src)
	{
		bro(_Alval, _Pdest, _Src);
	}

	/// <summary>
	/// Copies one LocalMesh pointer value, not the mesh it points to, so both slots then refer to
	/// the same mesh.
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
				delete(_Pdest, _Pdest);
			}
		}
	}

	/// <summary>
	/// _Alval is ignored; the node is passed to brz reinterpreted as std.lc*.
	/// </summary>
	internal static void DestroyListNode(std.kb* _Alval, std.jn* _Pdest)
	{
		brz((std.lc*)_Pdest);
	}

	/// <summary>
	/// Reinterprets _Val so callers can read or write its first eight bytes directly.
	/// </summary>
	internal static long* AsLongPointer(std.jq* _Val)
	{
		return (long*)_Val;
	}

	/// <summary>
	/// Passes obj as a std.kn* to brr and returns the same iterator pointer.
	/// </summary>
	internal static std.hw* NormalizeIterator(std.hw* obj)
	{
		brr((std.kn*)obj);
		return obj;
	}

	/// <summary>
	/// Uses the same null-check and rollback pattern as CopyXrefPendingInstance, building the
	/// destination from _Src through bsq.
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
				delete(_Pdest, _Pdest);

			}
		}
	}

	/// <summary>
	/// Builds the destination from another std.jq through bso; a throw leaves _Pdest passed to
	/// delete.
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
				delete(_Pdest, _Pdest);

			}
		}
	}

	/// <summary>
	/// Has the same body as CopyXrefPendingInstance; bfb fills _Pdest and _Alval is unused.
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
				delete(_Pdest, _Pdest);

			}
		}
	}

	/// <summary>
	/// Does nothing, so the context carries no state to clear.
	/// </summary>
	internal static void ResetContext(AcGiContext* __this)
	{
	}

	/// <summary>
	/// Always reports that the context is enabled.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsContextDisabled(AcGiContext* __this)
	{
		return false;
	}

	/// <summary>
	/// Always returns line weight 0.
	/// </summary>
	internal static AcDb.LineWeight GetDefaultLineWeight(AcGiContext* __this)
	{
		return 0;
	}

	/// <summary>
	/// Writes zero into all eight bytes of *_Id and returns the same pointer, so callers receive a
	/// null object id.
	/// </summary>
	internal static AcDbObjectId* GetNullObjectId(AcGiContext* __this, AcDbObjectId* _Id)
	{
		*(ulong*)(_Id) = 0;
		return _Id;
	}

	/// <summary>
	/// Always reports that there are no sub-entities.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasSubEntities(AcGiContext* __this)
	{
		return false;
	}

	/// <summary>
	/// Always reports no clipping.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsClipped(AcGiContext* __this)
	{
		return false;
	}

	/// <summary>
	/// Returns no implementation object; callers must handle null.
	/// </summary>
	internal static AcGiContextImp* GetContextImp(AcGiContext* __this)
	{
		return null;
	}

	/// <summary>
	/// Also returns null, just as GetContextImp does.
	/// </summary>
	internal static AcGiContextImp* GetSecondaryContextImp(AcGiContext* __this)
	{
		return null;
	}

	/// <summary>
	/// Returns 0 without writing bbox or char_widths, so those buffers keep whatever values the
	/// caller put in them.
	/// </summary>
	internal static int MeasureTextExtent(AcGiContext* __this, AcGePoint3d* location, char* text, int length, TextParams* tp, AcGePoint3d* bbox, float* char_widths)
	{
		return 0;
	}
}
