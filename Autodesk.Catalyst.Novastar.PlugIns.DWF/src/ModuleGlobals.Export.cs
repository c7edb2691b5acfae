/*
 * Provides static helpers that the export code calls on raw native memory and on managed scene
 * objects. Thin wrappers forward section-instance, string, tree and vector work to the short-named
 * native routines, and pointer-sized iterator helpers read, step and compare 8-byte slots.
 * ExportInstance dispatches on a node's UserData, then hands its Geometry to ExportGeometry, which
 * picks one writer per geometry kind, while the Create* methods build Texture and Std* material
 * objects from scene materials, reusing render caches when offered. Allocate/Set/Get/Free quartets
 * keep GCHandle values in 8-byte native slots so native structures can reach managed objects; a
 * slot must be allocated before Set or Get and freed once. The DEBUG define keeps Debug.Assert
 * calls in this file active whatever the build configuration.
 */
#define DEBUG

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;

internal static partial class ModuleGlobals
{
	/// <summary>
	/// Reinterprets the instance as a StdIdRange and passes npn a start of 0 and a count of
	/// ulong.MaxValue, so npn receives the widest span those parameters allow rather than a bounded
	/// one.
	/// </summary>
	internal static unsafe void InitializeFullRange(CDWFSectionInstance* instance, NativeLayouts.StdIdRange* id)
	{
		npn((NativeLayouts.StdIdRange*)instance, id, 0ul, ulong.MaxValue);
	}

	/// <summary>
	/// Runs nqg on the instance, then frees its memory only when bit 0 of flags is set: flags 1 or
	/// 3 run nqg and delete, flags 0 or 2 run nqg only. The same pointer is returned either way, so
	/// after a freeing call it must not be dereferenced.
	/// </summary>
	internal static unsafe void* ReleaseInstance(CDWFSectionInstance* instance, uint flags)
	{
		nqg(instance);
		if ((flags & 1u) != 0u)
		{
			delete((void*)instance);
		}
		return (void*)instance;
	}

	/// <summary>
	/// The context pointer is reinterpreted with no offset, so nqq works on the same address;
	/// AsInstances relies on the same shared layout.
	/// </summary>
	internal static unsafe void ReleaseContext(CHoopsContext* context)
	{
		nqq((CDWFSectionInstances*)context);
	}

	internal static unsafe CDWFSectionInstances* AsInstances(CHoopsContext* context)
	{
		return (CDWFSectionInstances*)context;
	}

	internal static unsafe int CompareWideStringChecked(ATL.AtlStringRef* str, char* psz)
	{
		if (psz == null)
		{
			// 0x80004005 is the HRESULT E_FAIL; a null psz is reported to mbn before the
			// comparison.
			mbn(unchecked((int)0x80004005));
		}
		// Reads the character buffer pointer stored at the start of str and compares
		// case-insensitively; zero means equal ignoring case, and the sign gives the ordering.
		return _wcsicmp(*(char**)str, psz);
	}

	/// <summary>
	/// Copies only the first 8 bytes of the range, its leading pointer, into target; no other field
	/// of the range is read.
	/// </summary>
	internal static unsafe NativeLayouts.Block8_61* CopyIteratorPointer(NativeLayouts.StdRange* range, NativeLayouts.Block8_61* target)
	{
		*(long*)target = *(long*)range;
		return target;
	}

	internal static unsafe CDWFSectionInstance** GetIteratorTarget(NativeLayouts.Block8_61* iterator)
	{
		return *(CDWFSectionInstance***)iterator;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsNotEqualIterator(NativeLayouts.Block8_29* iterator, NativeLayouts.Block8_29* right)
	{
		// Iterators differ exactly when their raw 8-byte pointer values differ; no container or
		// bounds check is made.
		return *(long*)iterator != *(long*)right;
	}

	internal static unsafe ATL.AtlStringRef* InitializeString(ATL.AtlStringRef* str, char* pch, int nLength, ATL.IAtlStringMgr* pStringMgr)
	{
		maf((ATL.AtlStringBase*)str, pch, nLength, pStringMgr);
		return str;
	}

	internal static unsafe void ClearPlaceholder(NativeLayouts.StdEmptyTag* tag)
	{
	}

	internal static unsafe NativeLayouts.StdAllocator* PassThroughIterator(NativeLayouts.StdAllocator* allocator)
	{
		return allocator;
	}

	internal static unsafe NativeLayouts.StdAllocator* PassThroughIterator(NativeLayouts.StdAllocator* allocator, NativeLayouts.StdAllocator* other)
	{
		return allocator;
	}

	/// <summary>
	/// Stores the pointer straight into the iterator's 8-byte slot; the vector argument is not
	/// used.
	/// </summary>
	internal static unsafe NativeLayouts.Block8_61* SetIteratorPointer(NativeLayouts.Block8_61* iterator, CDWFSectionInstance** pointer, NativeLayouts._Container_base0* vector)
	{
		*(CDWFSectionInstance***)iterator = pointer;
		return iterator;
	}

	/// <summary>
	/// Steps one element by adding 8 bytes, the size of one CDWFSectionInstance pointer in a 64-bit
	/// process, so a slot holding 1000 becomes 1008. No end check is made, so stepping past the
	/// last element yields a pointer beyond the buffer.
	/// </summary>
	internal static unsafe NativeLayouts.Block8_61* AdvanceIterator(NativeLayouts.Block8_61* iterator)
	{
		*(long*)iterator = *(long*)iterator + 8L;
		return iterator;
	}

	internal static unsafe CDWFSectionInstance** GetCurrentElement(NativeLayouts.Block8_29* iterator)
	{
		return *(CDWFSectionInstance***)iterator;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsEqualIterator(NativeLayouts.Block8_29* iterator, NativeLayouts.Block8_29* right)
	{
		return *(long*)iterator == *(long*)right;
	}

	internal static unsafe void ClearRange(NativeLayouts.StdRange* range, CDWFSectionInstance** first, CDWFSectionInstance** last)
	{
	}

	/// <summary>
	/// Frees the buffer through delete; count and allocator are not read, so the count passed has
	/// no effect on what is released.
	/// </summary>
	internal static unsafe void DeallocateBuffer(NativeLayouts.StdAllocator* allocator, CDWFSectionInstance** pointer, ulong count)
	{
		delete((void*)pointer);
	}

	internal static unsafe NativeLayouts.Block8_29* SetCurrentPointer(NativeLayouts.Block8_29* iterator, CDWFSectionInstance** pointer, NativeLayouts._Container_base0* vector)
	{
		*(CDWFSectionInstance***)iterator = pointer;
		return iterator;
	}

	/// <summary>
	/// Same 8-byte step as AdvanceIterator, applied to the other iterator layout.
	/// </summary>
	internal static unsafe NativeLayouts.Block8_29* AdvanceCurrent(NativeLayouts.Block8_29* iterator)
	{
		*(long*)iterator = *(long*)iterator + 8L;
		return iterator;
	}

	internal static unsafe void ClearIteratorPair(NativeLayouts.Block8_29* iterator, NativeLayouts.Block8_29* other)
	{
	}

	internal static unsafe void DestroyRange(CDWFSectionInstance** first, CDWFSectionInstance** last, NativeLayouts.StdAllocator* allocator)
	{
	}

	/// <summary>
	/// The returned tag carries no data; both pointers are ignored.
	/// </summary>
	internal static unsafe NativeLayouts._Scalar_ptr_iterator_tag GetIteratorTag(CDWFSectionInstance** first, CDWFSectionInstance** last)
	{
		return default(NativeLayouts._Scalar_ptr_iterator_tag);
	}

	internal static unsafe void DestroyRange(CDWFSectionInstance** first, CDWFSectionInstance** last, NativeLayouts.StdAllocator* allocator, NativeLayouts._Scalar_ptr_iterator_tag tag)
	{
	}

	/// <summary>
	/// wcsrchr returns a pointer to the last occurrence of ch in the null-terminated psz, or null
	/// when ch is absent; for "a\b\c" searched for '\' it points at the second backslash.
	/// </summary>
	internal static unsafe char* FindLastChar(char* psz, [MarshalAs(UnmanagedType.U2)] char ch)
	{
		return wcsrchr(psz, ch);
	}

	internal static unsafe int CompareWideStrings(char* pszA, char* pszB)
	{
		return _wcsicmp(pszA, pszB);
	}

	/// <summary>
	/// Forwards to npn with start 0 and count ulong.MaxValue and returns its result;
	/// AssignWholeRangeCopy does exactly the same.
	/// </summary>
	internal static unsafe NativeLayouts.StdIdRange* AssignWholeRange(NativeLayouts.StdIdRange* range, NativeLayouts.StdIdRange* right)
	{
		return npn(range, right, 0ul, ulong.MaxValue);
	}

	internal static unsafe NativeLayouts.StdIdRange* AssignWholeRangeCopy(NativeLayouts.StdIdRange* range, NativeLayouts.StdIdRange* right)
	{
		return npn(range, right, 0ul, ulong.MaxValue);
	}

	/// <summary>
	/// Accepts every node; neither shellInfo nor node is read, and IsValueAccepted behaves the same
	/// way.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsNodeVisible(ShellInfo* shellInfo, Node node)
	{
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsValueAccepted(ShellInfo* shellInfo, ValueType mt)
	{
		return true;
	}

	/// <summary>
	/// Returns the static gch flag unchanged.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool gIsLargeCapacityEnabled()
	{
		return gch;
	}

	/// <summary>
	/// Walks both paths from their current object upward in lockstep and reports false at the first
	/// level where the objects differ. When the scene path exposes a ComponentInstances level after
	/// a step, that level is skipped, so a scene path may carry such extra levels and still match.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool ArePathsEquivalent(CHoopsExporterContext* pContext, PathedObject instancePath, PathedObject scenePath)
	{
		// Paths that already compare equal skip the walk entirely.
		if (!(instancePath == scenePath))
		{
			do
			{
				if (instancePath.Object != scenePath.Object)
				{
					return false;
				}
				// Reached only when both current objects are the same, so null here means both
				// paths are exhausted together.
				if (instancePath.Object == null)
				{
					return true;
				}
				instancePath.Pop();
				scenePath.Pop();
				// For an instance path ending A, B and a scene path ending A, ComponentInstances,
				// B: B matches, both pop, the scene top is ComponentInstances and is popped again,
				// leaving A against A.
				if (scenePath.Object is ComponentInstances)
				{
					scenePath.Pop();
				}
			}
			while ((instancePath.Object != null) && (scenePath.Object != null) && !(instancePath == scenePath));
		}
		// Reached when the remaining paths compare equal or when either path runs out of objects
		// first.
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasAlphaChannel(CHoopsExporterContext* pContext, Bitmap bitmap)
	{
		if (null == bitmap)
		{
			return false;
		}
		bool bRetResult = false;		// Alpha is supported when the return is true!

		// Only these five formats count; Format32bppRgb, Format24bppRgb and every indexed format
		// return false, whatever their palettes hold.
		if (bitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format16bppArgb1555 ||
			bitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format32bppArgb ||
			bitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format32bppPArgb ||
			bitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format64bppArgb ||
			bitmap.PixelFormat == System.Drawing.Imaging.PixelFormat.Format64bppPArgb)
		{
			// Pixel format with alpha support
			bRetResult = true;
		}
		return bRetResult;
	}

	internal static unsafe void ResetBalanceTree(NativeLayouts.StdBalTree* tree)
	{
		nzd((NativeLayouts.EmplacerBal*)tree);
	}

	internal static unsafe void* ReleaseTextureService(CTextureService* textureService, uint flags)
	{
		// Same release pattern as ReleaseInstance: ron always runs, and delete only when bit 0 of
		// flags is set.
		ron(textureService);
		if ((flags & 1u) != 0u)
		{
			delete((void*)textureService);
		}
		return (void*)textureService;
	}

	/// <summary>
	/// Chooses a writer from node.UserData: an Edge or Line goes to nuw, a Thread goes to nux
	/// together with the node's Geometry, and otherwise the Geometry alone is exported.
	/// </summary>
	internal static unsafe void ExportInstance(CHoopsExporter* exporter, CHoopsExporterContext* pContext, Instance node)
	{
		Line hoopsLine;
		Thread hoopsThread = null;
		// Edge is tried first and then assigned to Line, so an Edge is written by the same nuw
		// call as a plain Line.
		Edge hoopsEdge = node.UserData as Edge;

		if (hoopsEdge != null)
		{
			hoopsLine = hoopsEdge;
		}
		else
		{
			hoopsLine = node.UserData as Line;
		}
		if (hoopsLine != null)
		{
			nuw(exporter, pContext, hoopsLine);
		}
		else
		{
			// A Thread is looked for only when no line was found.
			hoopsThread = node.UserData as Thread;
		}
		if (hoopsThread != null)
		{
			Geometry threadGeometry = node.Geometry;
			// Unlike the else branch, the Geometry is passed to nux without a null check.
			nux(exporter, pContext, hoopsThread, threadGeometry);
		}
		else
		{
			// Because hoopsThread stays null on the line path, a node whose UserData is an Edge or
			// Line also has its Geometry exported here; a null Geometry is skipped.
			Geometry geometry = node.Geometry;
			if (geometry != null)
			{
				ExportGeometry(exporter, pContext, geometry);
			}
		}
	}

	/// <summary>
	/// All four casts are made up front, and the order of the checks sets priority: a geometry
	/// implementing both ILineMesh and ITriangleMesh goes only to nvh.
	/// </summary>
	internal static unsafe void ExportGeometry(CHoopsExporter* exporter, CHoopsExporterContext* pContext, Geometry geometry)
	{
		ILineMesh lines = geometry as ILineMesh;
		Points points = geometry as Points;
		Text text = geometry as Text;
		ITriangleMesh triangles = geometry as ITriangleMesh;

		if (lines != null)
		{
			nvh(exporter, pContext, lines);
		}
		else if (points != null)
		{
			ExportPoints(exporter, pContext, points);
		}
		else if (text != null)
		{
			nvj(exporter, pContext, text);
		}
		else if (triangles != null)
		{
			nvk(exporter, pContext, triangles, null);
		}
		else
		{
			// Any other geometry type fails this assert, which stays compiled in because of the
			// DEBUG define, and nothing is exported for it.
			Debug.Assert(false);
		}
	}

	internal static unsafe void ExportPoints(CHoopsExporter* exporter, CHoopsExporterContext* pContext, Points points)
	{
	}

	internal static unsafe void* ReleaseVectorStorage(NativeLayouts.StdBauContainer* container, uint flags)
	{
		// oaz always runs; the container's memory is freed only when bit 0 of flags is set, and
		// FreeVectorStorage below runs oaz alone.
		oaz((NativeLayouts.BauElement*)container);
		if ((flags & 1u) != 0u)
		{
			delete((void*)container);
		}
		return (void*)container;
	}

	internal static unsafe void FreeVectorStorage(NativeLayouts.StdBauContainer* container)
	{
		oaz((NativeLayouts.BauElement*)container);
	}

	/// <summary>
	/// Returns null for a null image. A texture cached on the material wins; otherwise a new
	/// Texture is built from the in-memory image or, failing that, from an existing file, and then
	/// takes the material's matrix, address mode and decal setting.
	/// </summary>
	internal static unsafe Texture CreateTexture(CHoopsExporter* exporter, Material material, ResourceImage image)
	{
		if (image == null)
		{
			return null;
		}
		Texture texture = null;
		// The cache is asked only when the material advertises TextureCache; a cached texture is
		// returned as is, without reapplying the material's settings.
		if ((material != null) &&
			((((IRenderCacheContainer)material).CacheCapabilities & CacheCapabilities.TextureCache) != 0))
		{
			texture = ((IRenderCacheContainer)material).GetTextureCache() as Texture;
			if (texture != null)
			{
				return texture;
			}
		}
		// The in-memory image is preferred over the file name; File.Exists is false for a null or
		// empty name, so with neither source the result stays null.
		if (image.Image != null)
		{
			texture = new Texture(image._StorageProvider, image.Image);
		}
		else if (File.Exists(image.Filename))
		{
			texture = new Texture(image._StorageProvider, image.Filename);
		}
		// With a null material the new texture keeps its own default matrix, address mode and
		// decal values.
		if ((texture != null) && (material != null))
		{
			Matrix3d matrix = material.TextureMatrix;
			texture.TextureMatrix = matrix;
			texture.TextureAddress = material.TextureAddress;
			texture.Decal = material.Decal;
		}
		return texture;
	}

	/// <summary>
	/// Copies colors and the scalar factors onto a new StdMaterial, narrowing the factors to float,
	/// then builds diffuse and bump textures through CreateTexture; a null material gives null.
	/// </summary>
	internal static unsafe StdMaterial CreateStdMaterial(CHoopsExporter* exporter, Material material)
	{
		if (material == null)
		{
			return null;
		}
		StdMaterial stdMaterial = new StdMaterial(material._StorageProvider);
		stdMaterial.AmbientColor = material.AmbientColor;
		stdMaterial.DiffuseColor = material.DiffuseColor;
		stdMaterial.EmissiveColor = material.EmissiveColor;
		stdMaterial.SpecularColor = material.SpecularColor;
		stdMaterial.Glossiness = (float)material.Glossiness;
		stdMaterial.Opacity = (float)material.Opacity;
		stdMaterial.Refraction = (float)material.Refraction;
		stdMaterial.DiffuseTexture = CreateTexture(exporter, material, material.DiffuseTexture);
		// UseColorBlend is set only when a diffuse texture was actually built, so a diffuse image
		// whose file is missing leaves it unset.
		if (stdMaterial.DiffuseTexture != null)
		{
			stdMaterial.UseColorBlend = true;
		}
		if (material.BumpTexture != null)
		{
			// BumpAmount is copied whenever a bump image is assigned, even when CreateTexture
			// returns null for it.
			stdMaterial.BumpTexture = CreateTexture(exporter, material, material.BumpTexture);
			stdMaterial.BumpAmount = (float)material.BumpAmount;
		}
		return stdMaterial;
	}

	/// <summary>
	/// Returns the material's cached protein object when the cache offers one, otherwise a new
	/// StdProteinMaterial carrying the names, plus the asset instance when there is one.
	/// </summary>
	internal static unsafe StdProteinMaterial CreateProteinMaterial(CHoopsExporter* exporter, ProteinMaterial proteinMaterial)
	{
		StdProteinMaterial stdProteinMaterial = null;
		if (proteinMaterial == null)
		{
			return null;
		}
		if ((((IRenderCacheContainer)proteinMaterial).CacheCapabilities & CacheCapabilities.ProteinCache) != 0)
		{
			stdProteinMaterial = ((IRenderCacheContainer)proteinMaterial).GetProteinCache() as StdProteinMaterial;
			if (stdProteinMaterial != null)
			{
				return stdProteinMaterial;
			}
		}
		// Both branches copy the same three names; the AssetInstance handle is copied only when it
		// is non-zero, so otherwise the new object keeps its default.
		if (proteinMaterial.AssetInstance == IntPtr.Zero)
		{
			stdProteinMaterial = new StdProteinMaterial(proteinMaterial._StorageProvider);
			stdProteinMaterial.AssetDefinitionName = proteinMaterial.AssetDefinitionName;
			stdProteinMaterial.LibraryName = proteinMaterial.LibraryName;
			stdProteinMaterial.GenericName = proteinMaterial.GenericName;
		}
		else
		{
			stdProteinMaterial = new StdProteinMaterial(proteinMaterial._StorageProvider);
			stdProteinMaterial.AssetInstance = proteinMaterial.AssetInstance;
			stdProteinMaterial.AssetDefinitionName = proteinMaterial.AssetDefinitionName;
			stdProteinMaterial.LibraryName = proteinMaterial.LibraryName;
			stdProteinMaterial.GenericName = proteinMaterial.GenericName;
		}
		return stdProteinMaterial;
	}

	internal static unsafe void ExportArrowItems(CHoopsExporter* exporter, CHoopsExporterContext* pContext)
	{
		// Calls nwi once per ArrowItem, in the order nun's collection enumerates them.
		foreach (ArrowItem item in nun(pContext))
		{
			nwi(exporter, pContext, item);
		}
	}

	internal static unsafe ATL.AtlStringRef* AssignString(ATL.AtlStringRef* str, ATL.AtlStringRef* strSrc)
	{
		// mbh receives both strings through their base layout; str is returned so calls can be
		// chained.
		mbh((ATL.AtlStringBase*)str, (ATL.AtlStringBase*)strSrc);
		return str;
	}

	/// <summary>
	/// Allocates a Normal GCHandle with no target and writes its IntPtr into the slot's first 8
	/// bytes; the slot then owns that handle until FreeComponentDefinitionHandle runs.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe ComponentDefinitionHandle* AllocateComponentDefinitionHandle(ComponentDefinitionHandle* handle)
	{
		*(long*)handle = (long)GCHandle.ToIntPtr(GCHandle.Alloc(null));
		return handle;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeComponentDefinitionHandle(ComponentDefinitionHandle* handle)
	{
		GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
		gcHandle.Free();
		*(long*)handle = 0L;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe ComponentDefinitionHandle* SetComponentDefinitionTarget(ComponentDefinitionHandle* handle, ComponentDefinition target)
	{
		GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
		gcHandle.Target = target;
		return handle;
	}

	/// <summary>
	/// Returns null before any Set, and the cast throws InvalidCastException if the slot holds an
	/// object of another type.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe ComponentDefinition GetComponentDefinitionTarget(ComponentDefinitionHandle* handle)
	{
		return (ComponentDefinition)GCHandle.FromIntPtr(new IntPtr(*(long*)handle)).Target;
	}

	/// <summary>
	/// Same slot protocol as the ComponentDefinition handles: Allocate, then Set, Get, and Free
	/// once.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe ExportOptionsHandle* AllocateExportOptionsHandle(ExportOptionsHandle* handle)
	{
		*(long*)handle = (long)GCHandle.ToIntPtr(GCHandle.Alloc(null));
		return handle;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeExportOptionsHandle(ExportOptionsHandle* handle)
	{
		GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
		gcHandle.Free();
		*(long*)handle = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe ExportOptionsHandle* SetExportOptionsTarget(ExportOptionsHandle* handle, TranslatorExportOptions target)
	{
		GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
		gcHandle.Target = target;
		return handle;
	}

	[SecuritySafeCritical]
	internal static unsafe TranslatorExportOptions GetExportOptionsTarget(ExportOptionsHandle* handle)
	{
		return (TranslatorExportOptions)GCHandle.FromIntPtr(new IntPtr(*(long*)handle)).Target;
	}

	/// <summary>
	/// Performs the same lookup as GetExportOptionsTarget.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe TranslatorExportOptions ReadExportOptionsTarget(ExportOptionsHandle* handle)
	{
		return (TranslatorExportOptions)GCHandle.FromIntPtr(new IntPtr(*(long*)handle)).Target;
	}

	/// <summary>
	/// Same slot protocol, here holding a TranslatorSaveOptions.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe SaveOptionsHandle* AllocateSaveOptionsHandle(SaveOptionsHandle* handle)
	{
		*(long*)handle = (long)GCHandle.ToIntPtr(GCHandle.Alloc(null));
		return handle;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeSaveOptionsHandle(SaveOptionsHandle* handle)
	{
		GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
		gcHandle.Free();
		*(long*)handle = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe SaveOptionsHandle* SetSaveOptionsTarget(SaveOptionsHandle* handle, TranslatorSaveOptions target)
	{
		GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
		gcHandle.Target = target;
		return handle;
	}

	[SecuritySafeCritical]
	internal static unsafe TranslatorSaveOptions GetSaveOptionsTarget(SaveOptionsHandle* handle)
	{
		return (TranslatorSaveOptions)GCHandle.FromIntPtr(new IntPtr(*(long*)handle)).Target;
	}

	[SecuritySafeCritical]
	internal static unsafe TranslatorSaveOptions ReadSaveOptionsTarget(SaveOptionsHandle* handle)
	{
		return (TranslatorSaveOptions)GCHandle.FromIntPtr(new IntPtr(*(long*)handle)).Target;
	}

	/// <summary>
	/// Same slot protocol, here holding an Application.
	/// </summary>
	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe ApplicationHandle* AllocateApplicationHandle(ApplicationHandle* handle)
	{
		*(long*)handle = (long)GCHandle.ToIntPtr(GCHandle.Alloc(null));
		return handle;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeApplicationHandle(ApplicationHandle* handle)
	{
		GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
		gcHandle.Free();
		*(long*)handle = 0L;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe ApplicationHandle* SetApplicationTarget(ApplicationHandle* handle, Application target)
	{
		GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
		gcHandle.Target = target;
		return handle;
	}

	/// <summary>
	/// Hands the vector and the entry pointer to obp through its DequeBac layout.
	/// </summary>
	internal static unsafe void AssignComponentDefinitionEntries(NativeLayouts.StdComponentEntryVector* vector, ComponentDefinitionEntry** value)
	{
		obp((NativeLayouts.DequeBac*)vector, value);
	}

	/// <summary>
	/// Hands the vector and the segment pointer to oby through its DequeBad layout.
	/// </summary>
	internal static unsafe void AssignDwfSegments(NativeLayouts.StdSegmentVector* vector, DWFToolkit.DWFSegment** value)
	{
		oby((NativeLayouts.DequeBad*)vector, value);
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe PathIndexHandle* AllocateObjectIndexHandle(PathIndexHandle* handle)
	{
		*(long*)handle = (long)GCHandle.ToIntPtr(GCHandle.Alloc(null));
		return handle;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void FreeObjectIndexHandle(PathIndexHandle* handle)
	{
		GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
		gcHandle.Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// The dictionary itself is stored, not a copy, so changes made through any reference are seen
	/// by later Get calls.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe PathIndexHandle* SetObjectIndexTarget(PathIndexHandle* handle, Dictionary<PathedObject, int> target)
	{
		GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
		gcHandle.Target = target;
		return handle;
	}

	[SecuritySafeCritical]
	internal static unsafe Dictionary<PathedObject, int> GetObjectIndexTarget(PathIndexHandle* handle)
	{
		return (Dictionary<PathedObject, int>)GCHandle.FromIntPtr(new IntPtr(*(long*)handle)).Target;
	}

	[SecuritySafeCritical]
	internal static unsafe Dictionary<PathedObject, int> ReadObjectIndexTarget(PathIndexHandle* handle)
	{
		return (Dictionary<PathedObject, int>)GCHandle.FromIntPtr(new IntPtr(*(long*)handle)).Target;
	}

	/// <summary>
	/// Same slot protocol, here holding a PathedStorageObject.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe PathedObjectHandle2* AllocatePathedStorageHandle(PathedObjectHandle2* handle)
	{
		*(long*)handle = (long)GCHandle.ToIntPtr(GCHandle.Alloc(null));
		return handle;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreePathedStorageHandle(PathedObjectHandle2* handle)
	{
		GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
		gcHandle.Free();
		*(long*)handle = 0L;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe PathedObjectHandle2* SetPathedStorageTarget(PathedObjectHandle2* handle, PathedStorageObject target)
	{
		GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
		gcHandle.Target = target;
		return handle;
	}

	[SecuritySafeCritical]
	internal static unsafe PathedStorageObject GetPathedStorageTarget(PathedObjectHandle2* handle)
	{
		return (PathedStorageObject)GCHandle.FromIntPtr(new IntPtr(*(long*)handle)).Target;
	}

	[SecuritySafeCritical]
	internal static unsafe PathedStorageObject ReadPathedStorageTarget(PathedObjectHandle2* handle)
	{
		return (PathedStorageObject)GCHandle.FromIntPtr(new IntPtr(*(long*)handle)).Target;
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe MatrixListHandle* AllocateMatrixListHandle(MatrixListHandle* handle)
	{
		*(long*)handle = (long)GCHandle.ToIntPtr(GCHandle.Alloc(null));
		return handle;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeMatrixListHandle(MatrixListHandle* handle)
	{
		GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
		gcHandle.Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// The list itself is stored, not a copy, so matrices added later are visible through
	/// GetMatrixListTarget.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe MatrixListHandle* SetMatrixListTarget(MatrixListHandle* handle, List<Matrix3d> target)
	{
		GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
		gcHandle.Target = target;
		return handle;
	}

	[SecuritySafeCritical]
	internal static unsafe List<Matrix3d> GetMatrixListTarget(MatrixListHandle* handle)
	{
		return (List<Matrix3d>)GCHandle.FromIntPtr(new IntPtr(*(long*)handle)).Target;
	}

	[SecuritySafeCritical]
	internal static unsafe List<Matrix3d> ReadMatrixListTarget(MatrixListHandle* handle)
	{
		return (List<Matrix3d>)GCHandle.FromIntPtr(new IntPtr(*(long*)handle)).Target;
	}

	[SecuritySafeCritical]
	[DebuggerStepThrough]
	internal static unsafe SnapshotArrowMapSlot* AllocateSnapshotArrowHandle(SnapshotArrowMapSlot* handle)
	{
		*(long*)handle = (long)GCHandle.ToIntPtr(GCHandle.Alloc(null));
		return handle;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeSnapshotArrowHandle(SnapshotArrowMapSlot* handle)
	{
		GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
		gcHandle.Free();
		*(long*)handle = 0L;
	}

	/// <summary>
	/// Holds the per-Snapshot ArrowItem lists in the slot under the same Allocate, Set, Get, Free
	/// order.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe SnapshotArrowMapSlot* SetSnapshotArrowTarget(SnapshotArrowMapSlot* handle, Dictionary<Snapshot, List<ArrowItem>> target)
	{
		GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(long*)handle));
		gcHandle.Target = target;
		return handle;
	}

	/// <summary>
	/// Returns null before any Set, and a stored object of another type makes the cast throw.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe Dictionary<Snapshot, List<ArrowItem>> GetSnapshotArrowTarget(SnapshotArrowMapSlot* handle)
	{
		return (Dictionary<Snapshot, List<ArrowItem>>)GCHandle.FromIntPtr(new IntPtr(*(long*)handle)).Target;
	}
}
