/*
 * Low-level unsafe helpers that treat opaque handle structs as one pointer-sized slot: they clear
 * it, read it as a typed COM or native pointer, compare it, advance it or index from it. A large
 * group reads an Inventor interface pointer from such a slot; the checked variants pass a fixed
 * error code to _com_issue_error when the slot is null. Another group reads properties and calls
 * methods on Inventor objects through _com_dispatch_raw_method with fixed dispatch IDs. The
 * EntityHandle helpers keep a managed Entity3d reachable from native memory through a GCHandle,
 * which must be allocated before it is read or retargeted and freed once. The rest match and
 * interpolate parameter samples along a point list, or serve as iterator, allocator and
 * deleting-destructor helpers whose free step depends on bit 0 of a flag.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using Autodesk.Catalyst.Components.Body;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Model;

#pragma warning disable 109

internal partial class ModuleGlobals
{
	/// <summary>
	/// Writes null into the handle's first pointer-sized slot and returns the same handle so the
	/// call can be chained or passed on; the previous slot value is overwritten with no release
	/// call.
	/// </summary>
	internal static unsafe ATL.ux* ClearAtlHandle(ATL.ux* handle)
	{
		*(void**)handle = null;
		return handle;
	}

	/// <summary>
	/// Reads the first pointer-sized slot as an ITypeLib pointer and returns it as stored,
	/// including null, with no AddRef or Release.
	/// </summary>
	internal static unsafe ITypeLib* GetTypeLibPointer(PackedLong31* handle)
	{
		return *(ITypeLib**)handle;
	}

	/// <summary>
	/// Returns the packed value's own address retyped as ITypeLib**, so a caller can write an
	/// interface pointer straight into the slot that GetTypeLibPointer reads.
	/// </summary>
	internal static unsafe ITypeLib** AsTypeLibPointerRef(PackedLong31* handle)
	{
		return (ITypeLib**)handle;
	}

	/// <summary>
	/// Reads the same first slot as GetTypeLibPointer but typed as ATL.xn*; both views share one
	/// storage location.
	/// </summary>
	internal static unsafe ATL.xn* GetAtlPointerValue(PackedLong31* handle)
	{
		return *(ATL.xn**)handle;
	}

	/// <summary>
	/// Nulls the slot read by GetTypeLibPointer and GetAtlPointerValue, after which both return
	/// null.
	/// </summary>
	internal static unsafe PackedLong31* ResetAtlHandle(PackedLong31* handle)
	{
		*(void**)handle = null;
		return handle;
	}

	internal static unsafe void CopyDoubleSlot(double* to, double* from)
	{
		*to = *from;
	}

	/// <summary>
	/// Forwards to ReleaseLocaleFacet with no added step.
	/// </summary>
	internal static unsafe void DestroyLocaleFacet(std.locale.facet* facet)
	{
		ReleaseLocaleFacet(facet);
	}

	/// <summary>
	/// Reads the record's first pointer-sized field as a BODY pointer, unchecked, so a null field
	/// comes back as null.
	/// </summary>
	internal static unsafe BODY* GetBodyPointer(HiddenLineData* hiddenLineDatum)
	{
		return *(BODY**)hiddenLineDatum;
	}

	/// <summary>
	/// Linear search returning the first index whose value lies within 0.00001 of matchparam, or -1
	/// when none does or the list is empty. Example: params {0.0, 0.5, 1.0} with matchparam
	/// 0.500004 gives 1; 0.50002 gives -1. When two samples are both within tolerance, the lower
	/// index wins.
	/// </summary>
	internal static unsafe int FindParamIndex(HiddenLineData* hiddenLineDatum, List<double> @params, double matchparam)
	{
		int count = @params.Count;
		for (int i = 0; i < count; i++)
		{
			// The strict less-than means a difference of exactly 0.00001 is not a match.
			if (Math.Abs(@params[i] - matchparam) < 0.00001)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Finds the first sample more than 0.00001 above match_param and evaluates match_param on the
	/// straight segment between that sample's point and the one before it. The point goes to
	/// closePnt3d and the upper index is returned. Example: params {0, 1, 2} and match_param 1.5
	/// give i = 2, a segment from pnt3ds[1] to pnt3ds[2] over [1, 2], and its point at 1.5. pnt3ds
	/// must hold at least as many points as params has values.
	/// </summary>
	internal static unsafe int EvaluatePointAtParam(HiddenLineData* hiddenLineDatum, List<double> @params, double match_param, List<Point3d> pnt3ds, ref Point3d closePnt3d)
	{
		int count = @params.Count;
		for (int i = 0; i < count; i++)
		{
			// The first sample strictly greater than match_param ends the search. If that is
			// sample 0, previous becomes -1 and the list indexer throws, so match_param must not fall
			// below params[0] - 0.00001.
			if (@params[i] - match_param > 0.00001)
			{
				Point3d point3d = pnt3ds[i];
				int previous = i - 1;
				LineSeg3d lineSeg3d = new LineSeg3d(pnt3ds[previous], point3d);
				// Mapping the segment onto the two sample parameters makes evalPoint read
				// match_param in the same units as params.
				lineSeg3d.setInterval(new Interval(@params[previous], @params[i]));
				closePnt3d = lineSeg3d.evalPoint(match_param);
				return i;
			}
		}
		// Reached when no sample exceeds match_param by more than the tolerance, for example a
		// value at or past the last sample, or an empty list; closePnt3d then keeps the value
		// passed in.
		return -1;
	}

	/// <summary>
	/// Appends points3d[start] through points3d[end] inclusive and returns the output list's total
	/// count, which includes points it already held. Example: start 2 and end 4 on an empty list
	/// append three points and return 3. If start is greater than end, nothing is appended. An
	/// index outside points3d makes the list indexer throw.
	/// </summary>
	internal static unsafe int CopyPointRange(HiddenLineData* hiddenLineDatum, int start, int end, List<Point3d> points3d, ref List<Point3d> outpoints3d)
	{
		for (int i = start; i <= end; i++)
		{
			outpoints3d.Add(points3d[i]);
		}
		return outpoints3d.Count;
	}

	/// <summary>
	/// Deleting-destructor pattern: izj runs first, and delete releases the record only when bit 0
	/// of ucDeletingFlag is set. So flag 1 or 3 frees it, while 0 or 2 only runs izj. The same
	/// address is returned in every case and must not be dereferenced after a freeing call.
	/// </summary>
	internal static unsafe void* DeleteHiddenLineData(HiddenLineData* hiddenLineDatum, uint ucDeletingFlag)
	{
		izj(hiddenLineDatum);
		if ((ucDeletingFlag & 1U) != 0U)
		{
			delete(hiddenLineDatum);
		}
		return hiddenLineDatum;
	}

	/// <summary>
	/// Same pattern for AHL, with ksq as the first step and kuo rather than delete as the release
	/// step under bit 0.
	/// </summary>
	internal static unsafe void* DeleteAhl(AHL* avtice, uint ucDeletingFlag)
	{
		ksq(avtice);
		if ((ucDeletingFlag & 1U) != 0U)
		{
			kuo(avtice);
		}
		return avtice;
	}

	/// <summary>
	/// Same pattern for BodyData, with jab as the first step and delete under bit 0.
	/// </summary>
	internal static unsafe void* DeleteBodyData(BodyData* bodyDatum, uint ucDeletingFlag)
	{
		jab(bodyDatum);
		if ((ucDeletingFlag & 1U) != 0U)
		{
			delete(bodyDatum);
		}
		return bodyDatum;
	}

	/// <summary>
	/// Same pattern; the value is passed to jff reinterpreted as WaitHandle*, as in ReleaseStdUo.
	/// </summary>
	internal static unsafe void* DeleteStdUo(std.uo* strC, uint ucDeletingFlag)
	{
		jff((WaitHandle*)strC);
		if ((ucDeletingFlag & 1U) != 0U)
		{
			delete(strC);
		}
		return strC;
	}

	/// <summary>
	/// Runs only the first step of DeleteStdUo and never frees the storage.
	/// </summary>
	internal static unsafe void ReleaseStdUo(std.uo* strC)
	{
		jff((WaitHandle*)strC);
	}

	/// <summary>
	/// Property read through IDispatch: flag 2 requests a property get and return type 9 an
	/// IDispatch-typed result, written into definition. The HRESULT is returned unchanged, so the
	/// caller must check it before using the out value.
	/// </summary>
	internal static unsafe int GetComponentDefinition(Inventor.ComponentOccurrence* thisA, Inventor.ComponentDefinition** definition)
	{
		return _com_dispatch_raw_method((IDispatch*)thisA, 67113778, 2, 9, definition, null);
	}

	/// <summary>
	/// Same property-get form with a different dispatch ID, writing into parentOcc.
	/// </summary>
	internal static unsafe int GetComponentOccurrence(Inventor.ComponentOccurrence* thisA, Inventor.ComponentOccurrence** parentOcc)
	{
		return _com_dispatch_raw_method((IDispatch*)thisA, 67113780, 2, 9, parentOcc, null);
	}

	/// <summary>
	/// Flag 1 invokes a method instead of a property, and return type 0 with a null output collects
	/// no result; only the HRESULT comes back.
	/// </summary>
	internal static unsafe int InvokeOccurrenceMethod(Inventor.ComponentOccurrence* thisA)
	{
		return _com_dispatch_raw_method((IDispatch*)thisA, 67113833, 1, 0, null, null);
	}

	/// <summary>
	/// Property get on the assembly definition, writing the result pointer into result.
	/// </summary>
	internal static unsafe int GetAssemblyFeatures(Inventor.AssemblyComponentDefinition* thisA, Inventor.Features** result)
	{
		return _com_dispatch_raw_method((IDispatch*)thisA, 100663826, 2, 9, result, null);
	}

	/// <summary>
	/// Argument-less method call on the document, with the same form as InvokeOccurrenceMethod.
	/// </summary>
	internal static unsafe int InvokeDocumentMethod(Inventor.Document* thisA)
	{
		return _com_dispatch_raw_method((IDispatch*)thisA, 50332169, 1, 0, null, null);
	}

	/// <summary>
	/// Property get on the drawing curve, writing into ret_val.
	/// </summary>
	internal static unsafe int GetDrawingCurveSegments(Inventor.DrawingCurve* thisA, Inventor.DrawingCurveSegments** ret_val)
	{
		return _com_dispatch_raw_method((IDispatch*)thisA, 117473800, 2, 9, ret_val, null);
	}

	/// <summary>
	/// Argument-less method call on the transaction, returning only the HRESULT.
	/// </summary>
	internal static unsafe int InvokeTransactionMethod(Inventor.Transaction* thisA)
	{
		return _com_dispatch_raw_method((IDispatch*)thisA, 50341641, 1, 0, null, null);
	}

	/// <summary>
	/// Property get on the weldment definition, writing into result.
	/// </summary>
	internal static unsafe int GetWeldsCollection(Inventor.WeldmentComponentDefinition* thisA, Inventor.Welds** result)
	{
		return _com_dispatch_raw_method((IDispatch*)thisA, 100673281, 2, 9, result, null);
	}

	/// <summary>
	/// Allocates a normal GCHandle to t and stores its IntPtr in the slot, which keeps t reachable
	/// until FreeEntityHandle runs. Any earlier slot value is overwritten, so each allocation must
	/// be matched by exactly one free.
	/// </summary>
	internal static unsafe EntityHandle* AllocateEntityHandle(EntityHandle* member1, Entity3d t)
	{
		GCHandle gchandle = GCHandle.Alloc(t);
		*(void**)member1 = GCHandle.ToIntPtr(gchandle).ToPointer();
		return member1;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeEntityHandle(EntityHandle* member1)
	{
		IntPtr p = new IntPtr(*(void**)member1);
		GCHandle gchandle = GCHandle.FromIntPtr(p);
		gchandle.Free();
		*(void**)member1 = null;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe EntityHandle* SetEntityHandleTarget(EntityHandle* member1, Entity3d t)
	{
		IntPtr p = new IntPtr(*(void**)member1);
		GCHandle gchandle = GCHandle.FromIntPtr(p);
		gchandle.Target = t;
		return member1;
	}

	[SecuritySafeCritical]
	internal static unsafe Entity3d GetEntityHandleTarget(EntityHandle* member1)
	{
		IntPtr p = new IntPtr(*(void**)member1);
		GCHandle gchandle = GCHandle.FromIntPtr(p);
		return (Entity3d)gchandle.Target;
	}

	[SecuritySafeCritical]
	internal static unsafe Entity3d ReadEntityHandleTarget(EntityHandle* member1)
	{
		IntPtr p = new IntPtr(*(void**)member1);
		GCHandle gchandle = GCHandle.FromIntPtr(p);
		return (Entity3d)gchandle.Target;
	}

	/// <summary>
	/// Reads the buffer start from the container's first slot and offsets it by _Pos whole
	/// VectorBuffer elements, with no bounds check.
	/// </summary>
	internal static unsafe VectorBuffer* GetStdTsAt(std.aeo* vecStr, ulong _Pos)
	{
		return *(VectorBuffer**)vecStr + _Pos;
	}

	/// <summary>
	/// Same indexing over an array of FACE pointers, returning the element's address rather than
	/// the FACE pointer in it; in a 64-bit process, _Pos 2 is 16 bytes past the start.
	/// </summary>
	internal static unsafe FACE** GetFaceAt(std.aep* cf, ulong _Pos)
	{
		return *(FACE***)cf + _Pos;
	}

	/// <summary>
	/// Same indexing over HiddenLineData pointers, returning the element address.
	/// </summary>
	internal static unsafe HiddenLineData** GetHiddenLineDataAt(std.up* hd, ulong _Pos)
	{
		return *(HiddenLineData***)hd + _Pos;
	}

	/// <summary>
	/// Follows the node pointer stored in the iterator and returns the address 24 bytes past the
	/// node's start, read as ValueRef; GetAfdFromAfc and GetAfdFromAej use the same offset.
	/// </summary>
	internal static unsafe ValueRef* GetStdAfdFromAfc(BufferPool* itrBody)
	{
		return (ValueRef*)(*(byte**)itrBody + 24);
	}

	/// <summary>
	/// Compares the stored addresses, so two handles are equal only when they point at the same
	/// place, not when their targets hold equal contents.
	/// </summary>
	internal static unsafe bool IsHandleEqual(Semaphore* __that, Semaphore* _Right)
	{
		return *(void**)__that == *(void**)_Right;
	}

	/// <summary>
	/// Negation of IsHandleEqual over the same slots.
	/// </summary>
	internal static unsafe bool IsHandleNotEqual(Semaphore* __that, Semaphore* _Right)
	{
		return *(void**)__that != *(void**)_Right;
	}

	internal static unsafe DispatchPointer* InitVariantFromVariant(DispatchPointer* var001, _variant_t* varSrc)
	{
		*(void**)var001 = null;
		// The destination slot is cleared before CopyVariant runs, so a failed call never leaves a stale
		// pointer there. One specific negative code is tolerated and left without a throw; any
		// other negative result is raised through _com_issue_error.
		int hr = CopyVariant(var001, varSrc);
		if (hr < 0 && hr != -2147467262)
		{
			_com_issue_error(hr);
		}
		return var001;
	}

	/// <summary>
	/// Unchecked read of the first slot as a PartComponentDefinition pointer; null is returned as
	/// is.
	/// </summary>
	internal static unsafe Inventor.PartComponentDefinition* GetPartComponentDefinition(HandleA* thisA)
	{
		return *(Inventor.PartComponentDefinition**)thisA;
	}

	internal static unsafe Inventor.AssemblyComponentDefinition* GetAssemblyDefinitionPointer(HandleB* pAssemblyComponentDefinition)
	{
		return *(Inventor.AssemblyComponentDefinition**)pAssemblyComponentDefinition;
	}

	/// <summary>
	/// Checked read: a non-null stored pointer is returned, and a null slot is first reported to
	/// _com_issue_error with a fixed code. The later methods with the same body follow this form
	/// for their own types, and a Get…Pointer method over the same handle type is the unchecked
	/// form.
	/// </summary>
	internal static unsafe Inventor.AssemblyComponentDefinition* GetAssemblyDefinitionChecked(HandleB* ptr)
	{
		Inventor.AssemblyComponentDefinition* result = *(Inventor.AssemblyComponentDefinition**)ptr;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	/// <summary>
	/// Unchecked read of the slot as an ObjectCollection pointer.
	/// </summary>
	internal static unsafe Inventor.ObjectCollection* GetObjectCollection(HandleE* thisA)
	{
		return *(Inventor.ObjectCollection**)thisA;
	}

	/// <summary>
	/// After this clear, GetComponentOccurrencePointer on the same handle returns null.
	/// </summary>
	internal static unsafe ComponentOccurrenceHandle* ClearLeHandle(ComponentOccurrenceHandle* member1)
	{
		*(void**)member1 = null;
		return member1;
	}

	internal static unsafe Inventor.ComponentOccurrence* GetComponentOccurrencePointer(ComponentOccurrenceHandle* member1)
	{
		return *(Inventor.ComponentOccurrence**)member1;
	}

	internal static unsafe HandleC* ClearAetHandle(HandleC* member1)
	{
		*(void**)member1 = null;
		return member1;
	}

	/// <summary>
	/// Unchecked read over the HandleC slot that ClearAetHandle nulls.
	/// </summary>
	internal static unsafe Inventor.ComponentDefinition* GetComponentDefinitionPointer(HandleC* member1)
	{
		return *(Inventor.ComponentDefinition**)member1;
	}

	/// <summary>
	/// Checked form of GetComponentDefinitionPointer over the same HandleC slot.
	/// </summary>
	internal static unsafe Inventor.ComponentDefinition* GetComponentDefinitionChecked(HandleC* ptr)
	{
		Inventor.ComponentDefinition* result = *(Inventor.ComponentDefinition**)ptr;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	/// <summary>
	/// Checked read typed as a weldment definition, with the same null test and code as the other
	/// checked readers.
	/// </summary>
	internal static unsafe Inventor.WeldmentComponentDefinition* GetWeldmentDefinitionChecked(HandleG* ptr)
	{
		Inventor.WeldmentComponentDefinition* result = *(Inventor.WeldmentComponentDefinition**)ptr;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	internal static unsafe HandleH* ClearAfgHandle(HandleH* member1)
	{
		*(void**)member1 = null;
		return member1;
	}

	/// <summary>
	/// Reads the HandleH slot that ClearAfgHandle nulls, so a read after a clear reaches the error
	/// branch.
	/// </summary>
	internal static unsafe Inventor.Welds* GetWeldsChecked(HandleH* ptr)
	{
		Inventor.Welds* result = *(Inventor.Welds**)ptr;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	/// <summary>
	/// Checked read of a TransactionManager pointer.
	/// </summary>
	internal static unsafe Inventor.TransactionManager* GetTransactionManagerChecked(HandleI* ptr)
	{
		Inventor.TransactionManager* result = *(Inventor.TransactionManager**)ptr;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	/// <summary>
	/// HandleK has a clear, an unchecked read and a checked read of a Document pointer, all over
	/// one slot.
	/// </summary>
	internal static unsafe HandleK* ClearAfiHandle(HandleK* member1)
	{
		*(void**)member1 = null;
		return member1;
	}

	internal static unsafe Inventor.Document* GetDocumentPointer(HandleK* member1)
	{
		return *(Inventor.Document**)member1;
	}

	internal static unsafe Inventor.Document* GetDocumentChecked(HandleK* ptr)
	{
		Inventor.Document* result = *(Inventor.Document**)ptr;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	internal static unsafe afj* ClearAfjHandle(afj* member1)
	{
		*(void**)member1 = null;
		return member1;
	}

	/// <summary>
	/// Checked read over the afj slot that ClearAfjHandle nulls.
	/// </summary>
	internal static unsafe Inventor.Transaction* GetTransactionChecked(afj* ptr)
	{
		Inventor.Transaction* result = *(Inventor.Transaction**)ptr;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	internal static unsafe afk* ClearAfkHandle(afk* member1)
	{
		*(void**)member1 = null;
		return member1;
	}

	/// <summary>
	/// Checked read over the afk slot that ClearAfkHandle nulls.
	/// </summary>
	internal static unsafe Inventor.Weld* GetWeldChecked(afk* ptr)
	{
		Inventor.Weld* result = *(Inventor.Weld**)ptr;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	internal static unsafe ComponentOccurrencesHandle* ClearOjHandle(ComponentOccurrencesHandle* member1)
	{
		*(void**)member1 = null;
		return member1;
	}

	internal static unsafe HandleL* ClearOkHandle(HandleL* member1)
	{
		*(void**)member1 = null;
		return member1;
	}

	internal static unsafe HandleM* ClearAfmHandle(HandleM* member1)
	{
		*(void**)member1 = null;
		return member1;
	}

	/// <summary>
	/// Applies the same null check as the checked readers, although its name does not say so.
	/// </summary>
	internal static unsafe Inventor.ComponentOccurrencesEnumerator* GetComponentOccurrencesEnumerator(HandleM* ptr)
	{
		Inventor.ComponentOccurrencesEnumerator* result = *(Inventor.ComponentOccurrencesEnumerator**)ptr;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	internal static unsafe HandleN* ClearAfnHandle(HandleN* member1)
	{
		*(void**)member1 = null;
		return member1;
	}

	/// <summary>
	/// Checked read over the HandleN slot that ClearAfnHandle nulls.
	/// </summary>
	internal static unsafe Inventor.Features* GetFeaturesChecked(HandleN* ptr)
	{
		Inventor.Features* result = *(Inventor.Features**)ptr;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	internal static unsafe Inventor.AssemblyDocument* GetAssemblyDocumentPointer(HandleO* pDocument1)
	{
		return *(Inventor.AssemblyDocument**)pDocument1;
	}

	/// <summary>
	/// Checked form of GetAssemblyDocumentPointer over the same HandleO slot.
	/// </summary>
	internal static unsafe Inventor.AssemblyDocument* GetAssemblyDocumentChecked(HandleO* ptr)
	{
		Inventor.AssemblyDocument* result = *(Inventor.AssemblyDocument**)ptr;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	internal static unsafe Inventor.DrawingDocument* GetDrawingDocumentPointer(HandleP* pDocument1)
	{
		return *(Inventor.DrawingDocument**)pDocument1;
	}

	/// <summary>
	/// Checked form of GetDrawingDocumentPointer over the same HandleP slot.
	/// </summary>
	internal static unsafe Inventor.DrawingDocument* GetDrawingDocumentChecked(HandleP* ptr)
	{
		Inventor.DrawingDocument* result = *(Inventor.DrawingDocument**)ptr;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	internal static unsafe Inventor.NameValueMap* GetNameValueMapPointer(HandleD* thisA)
	{
		return *(Inventor.NameValueMap**)thisA;
	}

	/// <summary>
	/// Checked form of GetNameValueMapPointer over the same HandleD slot.
	/// </summary>
	internal static unsafe Inventor.NameValueMap* GetNameValueMapChecked(HandleD* ptr)
	{
		Inventor.NameValueMap* result = *(Inventor.NameValueMap**)ptr;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	internal static unsafe Inventor.Matrix* GetMatrixPointer(ComPointerMatrixSlot* thisA)
	{
		return *(Inventor.Matrix**)thisA;
	}

	internal static unsafe Inventor.Camera* GetCameraPointer(HandleR* member1)
	{
		return *(Inventor.Camera**)member1;
	}

	/// <summary>
	/// Checked form of GetCameraPointer over the same HandleR slot.
	/// </summary>
	internal static unsafe Inventor.Camera* GetCameraChecked(HandleR* ptr)
	{
		Inventor.Camera* result = *(Inventor.Camera**)ptr;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	internal static unsafe Inventor.Point* GetPointPointer(ComPointerPointSlot* thisA)
	{
		return *(Inventor.Point**)thisA;
	}

	internal static unsafe Inventor.UnitVector* GetUnitVectorPointer(ComPointerVectorSlot* thisA)
	{
		return *(Inventor.UnitVector**)thisA;
	}

	internal static unsafe Inventor.Sheet* GetSheetChecked(HandleU* obj)
	{
		Inventor.Sheet* result = *(Inventor.Sheet**)obj;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	internal static unsafe HandleV* ClearAfsHandle(HandleV* member1)
	{
		*(void**)member1 = null;
		return member1;
	}

	/// <summary>
	/// Unchecked read of the HandleV slot that ClearAfsHandle nulls; GetPoint2dChecked is the
	/// checked form.
	/// </summary>
	internal static unsafe Inventor.Point2d* GetPoint2dPointer(HandleV* pPoint2d)
	{
		return *(Inventor.Point2d**)pPoint2d;
	}

	internal static unsafe Inventor.Point2d* GetPoint2dChecked(HandleV* ptr)
	{
		Inventor.Point2d* result = *(Inventor.Point2d**)ptr;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	internal static unsafe Inventor.DrawingViews* GetDrawingViewsChecked(HandleW* obj)
	{
		Inventor.DrawingViews* result = *(Inventor.DrawingViews**)obj;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	internal static unsafe HandleX* ClearAftHandle(HandleX* member1)
	{
		*(void**)member1 = null;
		return member1;
	}

	/// <summary>
	/// Unchecked read of the HandleX slot; GetDrawingViewChecked reports null instead of returning
	/// it.
	/// </summary>
	internal static unsafe Inventor.DrawingView* GetDrawingViewPointer(HandleX* member1)
	{
		return *(Inventor.DrawingView**)member1;
	}

	internal static unsafe Inventor.DrawingView* GetDrawingViewChecked(HandleX* ptr)
	{
		Inventor.DrawingView* result = *(Inventor.DrawingView**)ptr;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	/// <summary>
	/// Enumerator reader with the same null check as the checked readers.
	/// </summary>
	internal static unsafe Inventor.DrawingCurvesEnumerator* GetDrawingCurvesEnumerator(HandleY* ptr)
	{
		Inventor.DrawingCurvesEnumerator* result = *(Inventor.DrawingCurvesEnumerator**)ptr;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	internal static unsafe HandleZ* ClearAfuHandle(HandleZ* member1)
	{
		*(void**)member1 = null;
		return member1;
	}

	internal static unsafe Inventor.DrawingCurve* GetDrawingCurveChecked(HandleZ* ptr)
	{
		Inventor.DrawingCurve* result = *(Inventor.DrawingCurve**)ptr;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	internal static unsafe HandleAa* ClearAfvHandle(HandleAa* member1)
	{
		*(void**)member1 = null;
		return member1;
	}

	/// <summary>
	/// Checked read over the HandleAa slot that ClearAfvHandle nulls.
	/// </summary>
	internal static unsafe Inventor.DrawingCurveSegments* GetDrawingCurveSegmentsChecked(HandleAa* ptr)
	{
		Inventor.DrawingCurveSegments* result = *(Inventor.DrawingCurveSegments**)ptr;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	internal static unsafe aex* ClearAexHandle(aex* member1)
	{
		*(void**)member1 = null;
		return member1;
	}

	/// <summary>
	/// Unchecked read of the aex slot; GetCurve2dEvaluatorChecked is the checked form of the same
	/// read.
	/// </summary>
	internal static unsafe Inventor.Curve2dEvaluator* GetCurve2dEvaluatorPointer(aex* objPointer)
	{
		return *(Inventor.Curve2dEvaluator**)objPointer;
	}

	internal static unsafe Inventor.Curve2dEvaluator* GetCurve2dEvaluatorChecked(aex* ptr)
	{
		Inventor.Curve2dEvaluator* result = *(Inventor.Curve2dEvaluator**)ptr;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	internal static unsafe HandleAb* ClearAfwHandle(HandleAb* member1)
	{
		*(void**)member1 = null;
		return member1;
	}

	internal static unsafe Inventor.DrawingCurveSegment* GetDrawingCurveSegmentChecked(HandleAb* ptr)
	{
		Inventor.DrawingCurveSegment* result = *(Inventor.DrawingCurveSegment**)ptr;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	/// <summary>
	/// This reader and the following ones through Polyline2d apply the same null check, each to its
	/// own handle type, whose slot must already hold that curve interface.
	/// </summary>
	internal static unsafe Inventor.Line2d* GetLine2dChecked(afx* obj)
	{
		Inventor.Line2d* result = *(Inventor.Line2d**)obj;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	internal static unsafe Inventor.LineSegment2d* GetLineSegment2dChecked(afy* obj)
	{
		Inventor.LineSegment2d* result = *(Inventor.LineSegment2d**)obj;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	internal static unsafe Inventor.Circle2d* GetCircle2dChecked(afz* obj)
	{
		Inventor.Circle2d* result = *(Inventor.Circle2d**)obj;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	internal static unsafe Inventor.Arc2d* GetArc2dChecked(aga* obj)
	{
		Inventor.Arc2d* result = *(Inventor.Arc2d**)obj;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	internal static unsafe Inventor.EllipseFull2d* GetEllipseFull2dChecked(agb* obj)
	{
		Inventor.EllipseFull2d* result = *(Inventor.EllipseFull2d**)obj;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	internal static unsafe Inventor.EllipticalArc2d* GetEllipticalArc2dChecked(agc* obj)
	{
		Inventor.EllipticalArc2d* result = *(Inventor.EllipticalArc2d**)obj;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	internal static unsafe Inventor.BSplineCurve2d* GetBSplineCurve2dChecked(agd* obj)
	{
		Inventor.BSplineCurve2d* result = *(Inventor.BSplineCurve2d**)obj;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	internal static unsafe Inventor.Polyline2d* GetPolyline2dChecked(age* obj)
	{
		Inventor.Polyline2d* result = *(Inventor.Polyline2d**)obj;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	internal static unsafe aey* ClearAeyHandle(aey* member1)
	{
		*(void**)member1 = null;
		return member1;
	}

	/// <summary>
	/// Enumerator reader with the same null check as the checked readers, over the aey slot that
	/// ClearAeyHandle nulls.
	/// </summary>
	internal static unsafe Inventor.DocumentsEnumerator* GetDocumentsEnumerator(aey* ptr)
	{
		Inventor.DocumentsEnumerator* result = *(Inventor.DocumentsEnumerator**)ptr;
		if (result == null)
		{
			_com_issue_error(-2147467261);
		}
		return result;
	}

	internal static unsafe Inventor.Vector* GetVectorPointer(ComPointerVectorRefSlot* thisA)
	{
		return *(Inventor.Vector**)thisA;
	}

	internal static unsafe ATL.aer* ClearAerHandle(ATL.aer* thisA)
	{
		*(void**)thisA = null;
		return thisA;
	}

	/// <summary>
	/// Retypes the packed value's address as IStorage** so a storage pointer can be written into
	/// its first slot; GetAghPointer and ClearAggHandle act on that same slot.
	/// </summary>
	internal static unsafe IStorage** AsStoragePointerRef(PackedLong27* ag)
	{
		return (IStorage**)ag;
	}

	internal static unsafe ATL.agh* GetAghPointer(PackedLong27* ag)
	{
		return *(ATL.agh**)ag;
	}

	internal static unsafe ATL.aes* ClearAesHandle(ATL.aes* thisA)
	{
		*(void**)thisA = null;
		return thisA;
	}

	/// <summary>
	/// Reads the slot that AsStreamPointerRef exposes for writing and ClearAgiHandle nulls.
	/// </summary>
	internal static unsafe IStream* GetStreamPointer(PackedLong28* ag)
	{
		return *(IStream**)ag;
	}

	internal static unsafe IStream** AsStreamPointerRef(PackedLong28* ag)
	{
		return (IStream**)ag;
	}

	/// <summary>
	/// Indexes the Um pointer array whose start is held in the container's first slot; no bounds
	/// check.
	/// </summary>
	internal static unsafe Um** GetStdUmAt(std.un* vecQu, ulong _Pos)
	{
		return *(Um***)vecQu + _Pos;
	}

	/// <summary>
	/// Copies the address in itrQu's first slot into itrQuLock and returns the destination, so both
	/// refer to the same position.
	/// </summary>
	internal static unsafe std.agj* CopyStdAgj(Um* itrQu, std.agj* itrQuLock)
	{
		*(void**)itrQuLock = *(void**)itrQu;
		return itrQuLock;
	}

	/// <summary>
	/// Indexes the BODY pointer array whose start is held in the first slot of vecBodyPtr.
	/// </summary>
	internal static unsafe BODY** GetBodyPointerAt(Um* vecBodyPtr, ulong _Pos)
	{
		return *(BODY***)vecBodyPtr + _Pos;
	}

	internal static unsafe std.agj* ClearAgjHandle(std.agj* itrBodyConst)
	{
		*(void**)itrBodyConst = null;
		return itrBodyConst;
	}

	internal static unsafe BODY** GetBodyPointerValue(std.agj* itrBodyConst)
	{
		return *(BODY***)itrBodyConst;
	}

	/// <summary>
	/// Moves the stored BODY** forward by one element, which is 8 bytes in a 64-bit process; there
	/// is no end check, so the caller must stop before reading past the last element.
	/// </summary>
	internal static unsafe std.agj* AdvanceStdAgj(std.agj* itrBodyConst)
	{
		*(BODY***)itrBodyConst = *(BODY***)itrBodyConst + 1;
		return itrBodyConst;
	}

	/// <summary>
	/// Compares the stored addresses of two iterators, which is how a loop detects reaching its end
	/// iterator.
	/// </summary>
	internal static unsafe bool IsAelNotEqual(std.ael* __that, std.ael* _Right)
	{
		return *(void**)__that != *(void**)_Right;
	}

	/// <summary>
	/// Returns member1 unchanged; _Al has no effect on the result.
	/// </summary>
	internal static unsafe ThreadPool* ReturnFvAllocator(ThreadPool* member1, SizeLimits* _Al)
	{
		return member1;
	}

	/// <summary>
	/// The body is empty, so a call has no effect.
	/// </summary>
	internal static unsafe void NoOpFv(ThreadPool* member1)
	{
	}

	internal static unsafe SizeLimits* ReturnFqAllocator(SizeLimits* thisA)
	{
		return thisA;
	}

	/// <summary>
	/// Copies the address held in the vector's first slot into the iterator.
	/// </summary>
	internal static unsafe std.agu* CopyStdAeo(std.aeo* vecDouble, std.agu* itrDoubleConst)
	{
		*(void**)itrDoubleConst = *(void**)vecDouble;
		return itrDoubleConst;
	}

	internal static unsafe void NoOpAeo(std.aeo* vecStr, VectorBuffer* _First, VectorBuffer* _Last)
	{
	}

	internal static unsafe void NoOpAgv(std.agv* uoAnsi)
	{
	}

	/// <summary>
	/// Returns thisA and copies nothing from _Right.
	/// </summary>
	internal static unsafe BufferAllocator* AssignAgk(BufferAllocator* thisA, BufferAllocator* _Right)
	{
		return thisA;
	}

	/// <summary>
	/// Copies the face vector's first-slot address into the iterator.
	/// </summary>
	internal static unsafe std.agw* CopyStdAep(std.aep* vecFacePtr, std.agw* iterator)
	{
		*(void**)iterator = *(void**)vecFacePtr;
		return iterator;
	}

	internal static unsafe void NoOpAep(std.aep* vecFacePtr, FACE** _First, FACE** _Last)
	{
	}

	internal static unsafe void NoOpAgx(std.agx* quToken)
	{
	}

	internal static unsafe FaceAllocator* ReturnFaceAllocator(FaceAllocator* member1)
	{
		return member1;
	}

	internal static unsafe FaceAllocator* AssignFaceAllocator(FaceAllocator* member1, FaceAllocator* _Right)
	{
		return member1;
	}

	/// <summary>
	/// Copies the hidden-line vector's first-slot address into the iterator.
	/// </summary>
	internal static unsafe std.agy* CopyStdUp(std.up* vecVec2, std.agy* itrTwoDim)
	{
		*(void**)itrTwoDim = *(void**)vecVec2;
		return itrTwoDim;
	}

	internal static unsafe void NoOpUp(std.up* vecVec2, HiddenLineData** _First, HiddenLineData** _Last)
	{
	}

	internal static unsafe void NoOpAgz(std.agz* got)
	{
	}

	internal static unsafe HiddenAllocator* ReturnHiddenAllocator(HiddenAllocator* __that)
	{
		return __that;
	}

	internal static unsafe HiddenAllocator* AssignHiddenAllocator(HiddenAllocator* thisA, HiddenAllocator* _Right)
	{
		return thisA;
	}

	/// <summary>
	/// Copies the first-slot address of placeChar into the iterator.
	/// </summary>
	internal static unsafe std.aei* CopyStdTs(VectorBuffer* placeChar, std.aei* itrChar)
	{
		*(void**)itrChar = *(void**)placeChar;
		return itrChar;
	}

	internal static unsafe void NoOpTs(VectorBuffer* placeChar, double* _First, double* _Last)
	{
	}

	/// <summary>
	/// Stores the pointer jsn returns for the key into cur and returns cur.
	/// </summary>
	internal static unsafe BufferPool* CopyMapEntry(WaitHandle* vecBodyPtr, BufferPool* cur, BODY** _Keyval)
	{
		*(void**)cur = jsn(vecBodyPtr, _Keyval);
		return cur;
	}

	internal static unsafe AllocatorTag* ReturnAllocatorTag(AllocatorTag* offset)
	{
		return offset;
	}

	/// <summary>
	/// Orders by the BODY pointer addresses themselves, not by any body property; comparer is not
	/// read.
	/// </summary>
	internal static unsafe bool IsLessBodyPointer(IteratorParam* comparer, BODY** _Left, BODY** _Right)
	{
		return *_Left < *_Right;
	}

	/// <summary>
	/// Stores the node pointer in holder; _Plist is not kept.
	/// </summary>
	internal static unsafe BufferPool* InitAfcFromNode(BufferPool* holder, NodeIterator._Node* _Pnode, NodeList* _Plist)
	{
		*(void**)holder = _Pnode;
		return holder;
	}

	/// <summary>
	/// Same 24-byte offset as GetStdAfdFromAfc, reached through the node pointer in the first slot.
	/// </summary>
	internal static unsafe ValueRef* GetAfdFromAfc(BufferPool* __that)
	{
		return (ValueRef*)(*(byte**)__that + 24);
	}

	/// <summary>
	/// Passes the iterator reinterpreted as NodeHandle to jup, then returns the same iterator.
	/// </summary>
	internal static unsafe BufferPool* NormalizeAfc(BufferPool* ittPtr)
	{
		jup((NodeHandle*)ittPtr);
		return ittPtr;
	}

	/// <summary>
	/// Reads the first slot as a node pointer, unchecked.
	/// </summary>
	internal static unsafe NodeIterator._Node* GetNodePointer(NodeHandle* thisA)
	{
		return *(NodeIterator._Node**)thisA;
	}

	internal static unsafe PackedLong27* ClearAggHandle(PackedLong27* ag)
	{
		*(void**)ag = null;
		return ag;
	}

	internal static unsafe PackedLong28* ClearAgiHandle(PackedLong28* ag)
	{
		*(void**)ag = null;
		return ag;
	}

	internal static unsafe std.ahg* CopyStdUn(std.un* vecQuIttr, std.ahg* itrQuConst)
	{
		*(void**)itrQuConst = *(void**)vecQuIttr;
		return itrQuConst;
	}

	internal static unsafe void NoOpUn(std.un* placeQu, Um** _First, Um** _Last)
	{
	}

	internal static unsafe void NoOpAhh(std.ahh* placeQu)
	{
	}

	internal static unsafe UmAllocator* ReturnUmAllocator(UmAllocator* thisA)
	{
		return thisA;
	}

	internal static unsafe UmAllocator* AssignUmAllocator(UmAllocator* thisA, UmAllocator* __that)
	{
		return thisA;
	}

	internal static unsafe void NoOpUm(Um* bodyBody, BODY** _First, BODY** _Last)
	{
	}

	internal static unsafe void NoOpAhi(std.ahi* yuBody)
	{
	}

	internal static unsafe BodyAllocator* ReturnBodyAllocator(BodyAllocator* member1)
	{
		return member1;
	}

	internal static unsafe BodyAllocator* AssignBodyAllocator(BodyAllocator* thisA, BodyAllocator* _Right)
	{
		return thisA;
	}

	/// <summary>
	/// Stores _Parg as the iterator's position; _Pvector is not kept.
	/// </summary>
	internal static unsafe std.agj* InitAgjFromParg(std.agj* itrBody, BODY** _Parg, std._Container_base0* _Pvector)
	{
		*(void**)itrBody = _Parg;
		return itrBody;
	}

	internal static unsafe std.ael* ClearAelHandle(std.ael* itrBody)
	{
		*(void**)itrBody = null;
		return itrBody;
	}

	internal static unsafe BODY** GetAelPointer(std.ael* itrBody)
	{
		return *(BODY***)itrBody;
	}

	/// <summary>
	/// Same one-element step as AdvanceStdAgj, for the ael iterator.
	/// </summary>
	internal static unsafe std.ael* AdvanceAel(std.ael* itrBody)
	{
		*(BODY***)itrBody = *(BODY***)itrBody + 1;
		return itrBody;
	}

	/// <summary>
	/// Equality counterpart of IsAelNotEqual over the same stored addresses.
	/// </summary>
	internal static unsafe bool IsAelEqual(std.ael* _Left, std.ael* _Right)
	{
		return *(void**)_Left == *(void**)_Right;
	}

	internal static unsafe sbyte* GetStdFuPointer(SpinLock* stringCharPtr)
	{
		return *(sbyte**)stringCharPtr;
	}

	/// <summary>
	/// Frees _Ptr with delete; allocListCh and count do not change what is freed, and each
	/// Free…Buffer method below works the same way.
	/// </summary>
	internal static unsafe void FreeFqBuffer(SizeLimits* allocListCh, sbyte* _Ptr, ulong count)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// Returns a fixed constant regardless of alloToken; each max-size reader here returns its own
	/// constant without reading its argument.
	/// </summary>
	internal static unsafe ulong GetAeoMaxSize(std.aeo* alloToken)
	{
		return 576460752303423487UL;
	}

	internal static unsafe void FreeAgkBuffer(BufferAllocator* allocBuffer, VectorBuffer* _Ptr, ulong count)
	{
		delete(_Ptr);
	}

	internal static unsafe ulong GetAepMaxSize(std.aep* alloc)
	{
		return 2305843009213693951UL;
	}

	internal static unsafe void NoOpAepRange(std.aep* alloc, FACE** _First, FACE** _Last)
	{
	}

	internal static unsafe void FreeAgmBuffer(FaceAllocator* allocFace, FACE** _Ptr, ulong count)
	{
		delete(_Ptr);
	}

	internal static unsafe ulong GetUpMaxSize(std.up* allocHidden)
	{
		return 2305843009213693951UL;
	}

	internal static unsafe void NoOpUpRange(std.up* alloc, HiddenLineData** _First, HiddenLineData** _Last)
	{
	}

	internal static unsafe void FreeAgoBuffer(HiddenAllocator* allocHidden, HiddenLineData** _Ptr, ulong count)
	{
		delete(_Ptr);
	}

	internal static unsafe ulong GetTsMaxSize(VectorBuffer* allocListCh)
	{
		return 2305843009213693951UL;
	}

	/// <summary>
	/// Reinterprets the node address as a pointer to a node pointer, so the node's first
	/// pointer-sized field can be read or written directly.
	/// </summary>
	internal static unsafe NodeIterator._Node** CastNodePointerPointer(NodeIterator._Node* ndNextRef)
	{
		return (NodeIterator._Node**)ndNextRef;
	}

	internal static unsafe AllocatorTag* AssignAllocatorTag(AllocatorTag* thisA, AllocatorTag* _Right)
	{
		return thisA;
	}

	internal static unsafe void FreeAhjBuffer(IteratorHolder* allocNode, NodeIterator._Node* _Ptr, ulong count)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// Same node store as InitAfcFromNode, into a Semaphore-typed holder.
	/// </summary>
	internal static unsafe Semaphore* InitAejFromNode(Semaphore* holder, NodeIterator._Node* _Pnode, NodeList* _Plist)
	{
		*(void**)holder = _Pnode;
		return holder;
	}

	internal static unsafe ValueRef* GetAfdFromAej(Semaphore* __that)
	{
		return (ValueRef*)(*(byte**)__that + 24);
	}

	/// <summary>
	/// Same jup step as NormalizeAfc, for the Semaphore-typed holder.
	/// </summary>
	internal static unsafe Semaphore* NormalizeAej(Semaphore* holder)
	{
		jup((NodeHandle*)holder);
		return holder;
	}

	internal static unsafe ulong GetUnMaxSize(std.un* allocsComp)
	{
		return 2305843009213693951UL;
	}

	internal static unsafe void NoOpUnRange(std.un* allocvecBodyPtr, Um** _First, Um** _Last)
	{
	}

	internal static unsafe void FreeAgqBuffer(UmAllocator* allocComp, Um** _Ptr, ulong count)
	{
		delete(_Ptr);
	}

	internal static unsafe ulong GetUmMaxSize(Um* alloccomp)
	{
		return 2305843009213693951UL;
	}

	internal static unsafe void NoOpUmRange(Um* alloccomp, BODY** _First, BODY** _Last)
	{
	}

	internal static unsafe void FreeAgsBuffer(BodyAllocator* allocBody, BODY** _Ptr, ulong count)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// Stores _Parg as the ael iterator's position, in the same form as InitAgjFromParg.
	/// </summary>
	internal static unsafe std.ael* InitAelFromParg(std.ael* itrBody, BODY** _Parg, std._Container_base0* _Pvector)
	{
		*(void**)itrBody = _Parg;
		return itrBody;
	}

	internal static unsafe void NoOpAel(std.ael* itrBody, std.ael* _Right)
	{
	}

	/// <summary>
	/// Stores the character pointer _Parg in the iterator's first slot.
	/// </summary>
	internal static unsafe SpinLock* InitFuFromParg(SpinLock* itrChar, sbyte* _Parg, std._Container_base0* _Pstring)
	{
		*(void**)itrChar = _Parg;
		return itrChar;
	}

	internal static unsafe sbyte* GetDxPointer(LockCount* baszBase)
	{
		return *(sbyte**)baszBase;
	}

	internal static unsafe std.agu* InitAguFromParg(std.agu* iterator, VectorBuffer* _Parg, std._Container_base0* _Pvector)
	{
		*(void**)iterator = _Parg;
		return iterator;
	}

	/// <summary>
	/// Compares stored addresses; the other Is…NotEqual helpers below do the same for their handle
	/// types.
	/// </summary>
	internal static unsafe bool IsAefNotEqual(VectorHandleA* __that, VectorHandleA* _Right)
	{
		return *(void**)__that != *(void**)_Right;
	}

	internal static unsafe std.agw* InitAgwFromParg(std.agw* iterator, FACE** _Parg, std._Container_base0* _Pvector)
	{
		*(void**)iterator = _Parg;
		return iterator;
	}

	internal static unsafe bool IsAegNotEqual(FaceVectorHandle* __that, FaceVectorHandle* _Right)
	{
		return *(void**)__that != *(void**)_Right;
	}

	internal static unsafe std.agy* InitAgyFromParg(std.agy* iterator, HiddenLineData** _Parg, std._Container_base0* _Pvector)
	{
		*(void**)iterator = _Parg;
		return iterator;
	}

	internal static unsafe bool IsAehNotEqual(HiddenVectorHandle* __that, HiddenVectorHandle* _Right)
	{
		return *(void**)__that != *(void**)_Right;
	}

	internal static unsafe std.aei* InitAeiFromParg(std.aei* iterator, double* _Parg, std._Container_base0* _Pvector)
	{
		*(void**)iterator = _Parg;
		return iterator;
	}

	internal static unsafe std.ahg* InitAhgFromParg(std.ahg* iterator, Um** _Parg, std._Container_base0* _Pvector)
	{
		*(void**)iterator = _Parg;
		return iterator;
	}

	internal static unsafe bool IsAekNotEqual(UmVectorHandle* __that, UmVectorHandle* _Right)
	{
		return *(void**)__that != *(void**)_Right;
	}

	/// <summary>
	/// Fixed constant; alloc is not read.
	/// </summary>
	internal static unsafe ulong GetEbMaxSize(std.eb* alloc)
	{
		return 18446744073709551614UL;
	}

	internal static unsafe ulong GetAgkMaxSize(BufferAllocator* alloc)
	{
		return 576460752303423487UL;
	}

	internal static unsafe ulong GetAgmMaxSize(FaceAllocator* alloc)
	{
		return 2305843009213693951UL;
	}

	internal static unsafe ulong GetAgoMaxSize(HiddenAllocator* alloc)
	{
		return 2305843009213693951UL;
	}
}
