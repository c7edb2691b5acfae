using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
        /// <summary>
        /// Every reader is built before any is registered. An exception from any constructor
        /// therefore leaves the toolkit's handler table untouched. The toolkit is the pointer held
        /// in the importer's first field, and each reader goes in under the code passed to sct
        /// below.
        /// </summary>
        internal static unsafe void RegisterImporterHandlers(CHoopsImporter* importer)
        {
            // The value passed to rzq is fixed per reader type, so readers of one type share it.
            // The three circle readers all use 0x98, and the two matrix readers both use 0xa0.
            CHoopsTKShellHandler* shellHandler = (CHoopsTKShellHandler*) Module1.rzq(0x680UL);
            try
            {
                // puh runs only on a non-null result from rzq. A null result stays null and is
                // still passed to sct below.
                shellHandler = shellHandler != null ? Module1.puh(shellHandler) : null;
            }
            catch
            {
                // The pointer goes to rzr before the exception leaves this method. The bare throw
                // keeps the original exception and stack trace.
                Module1.rzr(shellHandler);
                throw;
            }

            CHoopsTKOpenSegmentHandler* openSegmentHandler = (CHoopsTKOpenSegmentHandler*) Module1.rzq(0x70UL);
            try
            {
                openSegmentHandler = openSegmentHandler != null ? Module1.pts(openSegmentHandler) : null;
            }
            catch
            {
                Module1.rzr(openSegmentHandler);
                throw;
            }

            CHoopsTKCloseSegmentHandler* closeSegmentHandler = (CHoopsTKCloseSegmentHandler*) Module1.rzq(0x60UL);
            try
            {
                closeSegmentHandler = closeSegmentHandler != null ? Module1.prs(closeSegmentHandler) : null;
            }
            catch
            {
                Module1.rzr(closeSegmentHandler);
                throw;
            }

            CHoopsTKMatrixHandler* modellingMatrixHandler = (CHoopsTKMatrixHandler*) Module1.rzq(0xa0UL);
            try
            {
                // One matrix type is built twice, and the second argument equals the code that
                // instance is registered under: 0x25 here, 0x24 for the texture matrix. When
                // adding or moving a reader of a shared type, keep this argument and its sct code
                // equal.
                modellingMatrixHandler = modellingMatrixHandler != null ? Module1.pth(modellingMatrixHandler, 0x25) : null;
            }
            catch
            {
                Module1.rzr(modellingMatrixHandler);
                throw;
            }

            CHoopsTKMatrixHandler* textureMatrixHandler = (CHoopsTKMatrixHandler*) Module1.rzq(0xa0UL);
            try
            {
                textureMatrixHandler = textureMatrixHandler != null ? Module1.pth(textureMatrixHandler, 0x24) : null;
            }
            catch
            {
                Module1.rzr(textureMatrixHandler);
                throw;
            }

            CHoopsTKIncludeSegmentHandler* includeSegmentHandler = (CHoopsTKIncludeSegmentHandler*) Module1.rzq(0x98UL);
            try
            {
                includeSegmentHandler = includeSegmentHandler != null ? Module1.psw(includeSegmentHandler) : null;
            }
            catch
            {
                Module1.rzr(includeSegmentHandler);
                throw;
            }

            CHoopsTKHeuristicsHandler* heuristicsHandler = (CHoopsTKHeuristicsHandler*) Module1.rzq(0xb8UL);
            try
            {
                heuristicsHandler = heuristicsHandler != null ? Module1.psr(heuristicsHandler) : null;
            }
            catch
            {
                Module1.rzr(heuristicsHandler);
                throw;
            }

            CHoopsTKColorHandler* colorHandler = (CHoopsTKColorHandler*) Module1.rzq(0x120UL);
            try
            {
                colorHandler = colorHandler != null ? Module1.prx(colorHandler) : null;
            }
            catch
            {
                Module1.rzr(colorHandler);
                throw;
            }

            CHoopsTKColorRGBHandler* colorRgbHandler = (CHoopsTKColorRGBHandler*) Module1.rzq(0x70UL);
            try
            {
                colorRgbHandler = colorRgbHandler != null ? Module1.psc(colorRgbHandler) : null;
            }
            catch
            {
                Module1.rzr(colorRgbHandler);
                throw;
            }

            CHoopsTKTextureHandler* textureHandler = (CHoopsTKTextureHandler*) Module1.rzq(0xa8UL);
            try
            {
                textureHandler = textureHandler != null ? Module1.pus(textureHandler) : null;
            }
            catch
            {
                Module1.rzr(textureHandler);
                throw;
            }

            CHoopsTKVisibilityHandler* visibilityHandler = (CHoopsTKVisibilityHandler*) Module1.rzq(0x68UL);
            try
            {
                visibilityHandler = visibilityHandler != null ? Module1.pvx(visibilityHandler) : null;
            }
            catch
            {
                Module1.rzr(visibilityHandler);
                throw;
            }

            CHoopsTKCameraHandler* cameraHandler = (CHoopsTKCameraHandler*) Module1.rzq(0xa8UL);
            try
            {
                cameraHandler = cameraHandler != null ? Module1.pri(cameraHandler) : null;
            }
            catch
            {
                Module1.rzr(cameraHandler);
                throw;
            }

            CHoopsW3DImageHandler* imageHandler = (CHoopsW3DImageHandler*) Module1.rzq(120UL);
            try
            {
                imageHandler = imageHandler != null ? Module1.pwc(imageHandler) : null;
            }
            catch
            {
                Module1.rzr(imageHandler);
                throw;
            }

            CHoopsTKCompressionHandler* compressionHandler = (CHoopsTKCompressionHandler*) Module1.rzq(0x60UL);
            try
            {
                // 0x7a is also the code this reader is registered under.
                compressionHandler = compressionHandler != null ? Module1.psh(compressionHandler, 0x7a) : null;
            }
            catch
            {
                Module1.rzr(compressionHandler);
                throw;
            }

            CHoopsTKRenderingOptionsHandler* renderingOptionsHandler = (CHoopsTKRenderingOptionsHandler*) Module1.rzq(0x2b0UL);
            try
            {
                renderingOptionsHandler = renderingOptionsHandler != null ? Module1.puc(renderingOptionsHandler) : null;
            }
            catch
            {
                Module1.rzr(renderingOptionsHandler);
                throw;
            }

            CHoopsTKLineHandler* lineHandler = (CHoopsTKLineHandler*) Module1.rzq(120UL);
            try
            {
                lineHandler = lineHandler != null ? Module1.ptc(lineHandler) : null;
            }
            catch
            {
                Module1.rzr(lineHandler);
                throw;
            }

            CHoopsTKPolygonHandler* polylineHandler = (CHoopsTKPolygonHandler*) Module1.rzq(0x70UL);
            try
            {
                // The polygon type serves two codes, 0x4c here and 0x47 for the next reader. Each
                // argument matches its sct code below.
                polylineHandler = polylineHandler != null ? Module1.ptx(polylineHandler, 0x4c) : null;
            }
            catch
            {
                Module1.rzr(polylineHandler);
                throw;
            }

            CHoopsTKPolygonHandler* polygonHandler = (CHoopsTKPolygonHandler*) Module1.rzq(0x70UL);
            try
            {
                polygonHandler = polygonHandler != null ? Module1.ptx(polygonHandler, 0x47) : null;
            }
            catch
            {
                Module1.rzr(polygonHandler);
                throw;
            }

            CHoopsTKNURBSCurveHandler* nurbsCurveHandler = (CHoopsTKNURBSCurveHandler*) Module1.rzq(0x90UL);
            try
            {
                nurbsCurveHandler = nurbsCurveHandler != null ? Module1.ptm(nurbsCurveHandler) : null;
            }
            catch
            {
                Module1.rzr(nurbsCurveHandler);
                throw;
            }

            CHoopsTKCircleHandler* circleHandler = (CHoopsTKCircleHandler*) Module1.rzq(0x98UL);
            try
            {
                // The circle type serves three codes: 0x43, 0x63 (next) and 0x5c (after that).
                // Each argument matches its sct code below.
                circleHandler = circleHandler != null ? Module1.prn(circleHandler, 0x43) : null;
            }
            catch
            {
                Module1.rzr(circleHandler);
                throw;
            }

            CHoopsTKCircleHandler* circularArcHandler = (CHoopsTKCircleHandler*) Module1.rzq(0x98UL);
            try
            {
                circularArcHandler = circularArcHandler != null ? Module1.prn(circularArcHandler, 0x63) : null;
            }
            catch
            {
                Module1.rzr(circularArcHandler);
                throw;
            }

            CHoopsTKCircleHandler* circularWedgeHandler = (CHoopsTKCircleHandler*) Module1.rzq(0x98UL);
            try
            {
                circularWedgeHandler = circularWedgeHandler != null ? Module1.prn(circularWedgeHandler, 0x5c) : null;
            }
            catch
            {
                Module1.rzr(circularWedgeHandler);
                throw;
            }

            CHoopsTKEllipseHandler* ellipseHandler = (CHoopsTKEllipseHandler*) Module1.rzq(0x90UL);
            try
            {
                // The ellipse type serves 0x45 here and 0x65 for the next reader. Both match their
                // sct codes below.
                ellipseHandler = ellipseHandler != null ? Module1.psm(ellipseHandler, 0x45) : null;
            }
            catch
            {
                Module1.rzr(ellipseHandler);
                throw;
            }

            CHoopsTKEllipseHandler* ellipticalArcHandler = (CHoopsTKEllipseHandler*) Module1.rzq(0x90UL);
            try
            {
                ellipticalArcHandler = ellipticalArcHandler != null ? Module1.psm(ellipticalArcHandler, 0x65) : null;
            }
            catch
            {
                Module1.rzr(ellipticalArcHandler);
                throw;
            }

            // Each code is used once in this run, so no registration here replaces another. Codes
            // are written in hex except 40 and 60, which are 0x28 and 0x3c, so search for both
            // forms when checking for a clash.
            Module1.sct(*(BStreamFileToolkit**) importer, 0x53, (BBaseOpcodeHandler*) shellHandler);
            Module1.sct(*(BStreamFileToolkit**) importer, 40, (BBaseOpcodeHandler*) openSegmentHandler);
            Module1.sct(*(BStreamFileToolkit**) importer, 0x29, (BBaseOpcodeHandler*) closeSegmentHandler);
            Module1.sct(*(BStreamFileToolkit**) importer, 0x25, (BBaseOpcodeHandler*) modellingMatrixHandler);
            Module1.sct(*(BStreamFileToolkit**) importer, 0x24, (BBaseOpcodeHandler*) textureMatrixHandler);
            Module1.sct(*(BStreamFileToolkit**) importer, 60, (BBaseOpcodeHandler*) includeSegmentHandler);
            Module1.sct(*(BStreamFileToolkit**) importer, 0x48, (BBaseOpcodeHandler*) heuristicsHandler);
            Module1.sct(*(BStreamFileToolkit**) importer, 0x22, (BBaseOpcodeHandler*) colorHandler);
            Module1.sct(*(BStreamFileToolkit**) importer, 0x7e, (BBaseOpcodeHandler*) colorRgbHandler);
            Module1.sct(*(BStreamFileToolkit**) importer, 0x74, (BBaseOpcodeHandler*) textureHandler);
            Module1.sct(*(BStreamFileToolkit**) importer, 0x56, (BBaseOpcodeHandler*) visibilityHandler);
            Module1.sct(*(BStreamFileToolkit**) importer, 0x7d, (BBaseOpcodeHandler*) cameraHandler);
            Module1.sct(*(BStreamFileToolkit**) importer, 0xe0, (BBaseOpcodeHandler*) imageHandler);
            Module1.sct(*(BStreamFileToolkit**) importer, 0x7a, (BBaseOpcodeHandler*) compressionHandler);
            Module1.sct(*(BStreamFileToolkit**) importer, 0x52, (BBaseOpcodeHandler*) renderingOptionsHandler);
            Module1.sct(*(BStreamFileToolkit**) importer, 0x6c, (BBaseOpcodeHandler*) lineHandler);
            Module1.sct(*(BStreamFileToolkit**) importer, 0x4c, (BBaseOpcodeHandler*) polylineHandler);
            Module1.sct(*(BStreamFileToolkit**) importer, 0x47, (BBaseOpcodeHandler*) polygonHandler);
            Module1.sct(*(BStreamFileToolkit**) importer, 0x4e, (BBaseOpcodeHandler*) nurbsCurveHandler);
            Module1.sct(*(BStreamFileToolkit**) importer, 0x43, (BBaseOpcodeHandler*) circleHandler);
            Module1.sct(*(BStreamFileToolkit**) importer, 0x63, (BBaseOpcodeHandler*) circularArcHandler);
            Module1.sct(*(BStreamFileToolkit**) importer, 0x5c, (BBaseOpcodeHandler*) circularWedgeHandler);
            Module1.sct(*(BStreamFileToolkit**) importer, 0x45, (BBaseOpcodeHandler*) ellipseHandler);
            Module1.sct(*(BStreamFileToolkit**) importer, 0x65, (BBaseOpcodeHandler*) ellipticalArcHandler);
        }

        internal static unsafe ATL.AtlStringRef* ConvertCharPointer(ATL.AtlStringRef* text)
        {
            return Module1.ouw(Module1.ozz(text));
        }

        /// <summary>
        /// chTarget goes to both steps so the conversion and the wrap agree on the same character.
        /// </summary>
        internal static unsafe ATL.AtlStringRef* ConvertCharPointerTo(ATL.AtlStringRef* text, [MarshalAs(UnmanagedType.U2)] char chTarget)
        {
            return Module1.ouw(Module1.ozz(text, chTarget), chTarget);
        }

        /// <summary>
        /// Copies only the first 8 bytes (one 64-bit value) of source into destination and leaves
        /// the rest of destination as it was. Both then hold the same value. Nothing is allocated
        /// or duplicated.
        /// </summary>
        internal static unsafe NativeLayouts.Block8_84* CopyHandle(NativeLayouts.NativeBlockThirtyFour* source, NativeLayouts.Block8_84* destination)
        {
            *((long*) destination) = *((long*) source);
            return destination;
        }

        /// <summary>
        /// Every *Handle slot in this file holds a GCHandle stored as a 64-bit integer. Each read
        /// rebuilds the GCHandle from that integer. A zeroed slot makes the conversion throw
        /// InvalidOperationException. A target of another type makes the cast throw
        /// InvalidCastException. A target that was never set comes back as null.
        /// </summary>
        [SecuritySafeCritical]
        internal static unsafe System.ValueType GetValueFromHandle(HandleSlot2* slot)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            // A value-type target is returned still boxed. Callers unbox it themselves.
            return (ValueType) handle.Target;
        }

        [SecuritySafeCritical]
        internal static unsafe System.ValueType GetValueTypeFromHandle(HandleSlot2* slot)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            return (ValueType) handle.Target;
        }

        [SecuritySafeCritical]
        internal static unsafe Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition GetComponentDefinitionFromHandle(ComponentDefinitionHandle* slot)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            return (Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition) handle.Target;
        }

        /// <summary>
        /// Allocates a normal handle, not a pinned one, with no target. Native code keeps the
        /// handle value rather than an object address, so the object can still move during
        /// collection. Whatever target is set stays reachable until the matching Free, so each
        /// Create needs exactly one Free.
        /// </summary>
        [DebuggerStepThrough, SecuritySafeCritical]
        internal static unsafe ComponentHandle* CreateRdHandle(ComponentHandle* slot)
        {
            // The handle is stored as Int64 so the slot is 8 bytes in both 32-bit and 64-bit
            // processes.
            IntPtr ptr = (IntPtr) GCHandle.Alloc(null);
            *((long*) slot) = ptr.ToInt64();
            return slot;
        }

        /// <summary>
        /// Releases the handle, then zeroes the slot. Once the slot is zero, a later Get, Set or
        /// Free on it throws instead of reaching a released handle.
        /// </summary>
        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe void FreeRdHandle(ComponentHandle* slot)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Free();
            *((long*) slot) = 0L;
        }

        /// <summary>
        /// Replaces the target of the existing handle. The integer in the slot does not change, so
        /// any native copy of it sees the new object. Passing null lets the old object be collected
        /// but keeps the handle allocated.
        /// </summary>
        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe ComponentHandle* SetRdComponentInstance(ComponentHandle* slot, Autodesk.Catalyst.Components.Model.Objects.ComponentInstance value)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Target = value;
            return slot;
        }

        [SecuritySafeCritical]
        internal static unsafe Autodesk.Catalyst.Components.Model.Objects.ComponentInstance GetRdComponentInstance(ComponentHandle* slot)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            return (Autodesk.Catalyst.Components.Model.Objects.ComponentInstance) handle.Target;
        }

        /// <summary>
        /// Same slot rules as the component slot: one Create, any number of Set and Get, then one
        /// Free.
        /// </summary>
        [DebuggerStepThrough, SecuritySafeCritical]
        internal static unsafe BdrHandle* CreateBdrHandle(BdrHandle* slot)
        {
            IntPtr ptr = (IntPtr) GCHandle.Alloc(null);
            *((long*) slot) = ptr.ToInt64();
            return slot;
        }

        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe void FreeBdrHandle(BdrHandle* slot)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Free();
            *((long*) slot) = 0L;
        }

        /// <summary>
        /// The handle keeps the list itself reachable. Items in it stay reachable only while the
        /// list is the target.
        /// </summary>
        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe BdrHandle* SetBdrObjectList(BdrHandle* slot, List<object> value)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Target = value;
            return slot;
        }

        [SecuritySafeCritical]
        internal static unsafe List<object> GetBdrObjectList(BdrHandle* slot)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            return (List<object>) handle.Target;
        }

        /// <summary>
        /// Same slot rules as the component slot. A material set here stays reachable until
        /// FreeReHandle or until another Set replaces it.
        /// </summary>
        [SecuritySafeCritical, DebuggerStepThrough]
        internal static unsafe MaterialHandle* CreateReHandle(MaterialHandle* slot)
        {
            IntPtr ptr = (IntPtr) GCHandle.Alloc(null);
            *((long*) slot) = ptr.ToInt64();
            return slot;
        }

        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe void FreeReHandle(MaterialHandle* slot)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Free();
            *((long*) slot) = 0L;
        }

        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe MaterialHandle* SetReMaterial(MaterialHandle* slot, Autodesk.Catalyst.Components.Interfaces.Core.Material value)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Target = value;
            return slot;
        }

        [SecuritySafeCritical]
        internal static unsafe Autodesk.Catalyst.Components.Interfaces.Core.Material GetReMaterial(MaterialHandle* slot)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            return (Autodesk.Catalyst.Components.Interfaces.Core.Material) handle.Target;
        }

        /// <summary>
        /// Same slot rules as the component slot, here holding an image dictionary.
        /// </summary>
        [DebuggerStepThrough, SecuritySafeCritical]
        internal static unsafe RfHandle* CreateRfHandle(RfHandle* slot)
        {
            IntPtr ptr = (IntPtr) GCHandle.Alloc(null);
            *((long*) slot) = ptr.ToInt64();
            return slot;
        }

        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe void FreeRfHandle(RfHandle* slot)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Free();
            *((long*) slot) = 0L;
        }

        /// <summary>
        /// The dictionary stays reachable through the handle, so images stored in it stay alive
        /// until it is replaced or the slot is freed.
        /// </summary>
        [SecurityCritical, DebuggerStepThrough]
        internal static unsafe RfHandle* SetRfImageDictionary(RfHandle* slot, Dictionary<int, Autodesk.Catalyst.Components.Interfaces.Core.ResourceImage> value)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Target = value;
            return slot;
        }

        [SecuritySafeCritical]
        internal static unsafe Dictionary<int, Autodesk.Catalyst.Components.Interfaces.Core.ResourceImage> GetRfImageDictionary(RfHandle* slot)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            return (Dictionary<int, Autodesk.Catalyst.Components.Interfaces.Core.ResourceImage>) handle.Target;
        }

        /// <summary>
        /// Both pointers are read as BdsElement for paj. Returning destination lets the call be
        /// used where an assignment result is expected.
        /// </summary>
        internal static unsafe NativeLayouts.BdkElement* AssignBdkBuffer(NativeLayouts.BdkElement* destination, NativeLayouts.BdkElement* source)
        {
            Module1.paj((NativeLayouts.BdsElement*) destination, (NativeLayouts.BdsElement*) source);
            return destination;
        }

        /// <summary>
        /// Same slot rules as the component slot. A string target is reachable only through the
        /// handle once native code holds the slot.
        /// </summary>
        [SecuritySafeCritical, DebuggerStepThrough]
        internal static unsafe StringHandle* CreateStringHandle(StringHandle* slot)
        {
            IntPtr ptr = (IntPtr) GCHandle.Alloc(null);
            *((long*) slot) = ptr.ToInt64();
            return slot;
        }

        [SecurityCritical, DebuggerStepThrough]
        internal static unsafe void FreeStringHandle(StringHandle* slot)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Free();
            *((long*) slot) = 0L;
        }

        /// <summary>
        /// Setting null keeps the handle allocated. GetStringHandle then returns null.
        /// </summary>
        [SecurityCritical, DebuggerStepThrough]
        internal static unsafe StringHandle* SetStringHandle(StringHandle* slot, string value)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Target = value;
            return slot;
        }

        [SecuritySafeCritical]
        internal static unsafe string GetStringHandle(StringHandle* slot)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            return (string) handle.Target;
        }

        /// <summary>
        /// Same slot rules as the component slot, here holding translator open options.
        /// </summary>
        [SecuritySafeCritical, DebuggerStepThrough]
        internal static unsafe OpenOptionsHandle* CreateOpenOptionsHandle(OpenOptionsHandle* slot)
        {
            IntPtr ptr = (IntPtr) GCHandle.Alloc(null);
            *((long*) slot) = ptr.ToInt64();
            return slot;
        }

        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe void FreeOpenOptionsHandle(OpenOptionsHandle* slot)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Free();
            *((long*) slot) = 0L;
        }

        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe OpenOptionsHandle* SetOpenOptionsHandle(OpenOptionsHandle* slot, Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorOpenOptions value)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Target = value;
            return slot;
        }

        /// <summary>
        /// Same slot rules as the component slot, here holding translator import options.
        /// </summary>
        [DebuggerStepThrough, SecuritySafeCritical]
        internal static unsafe ImportOptionsHandle* CreateImportOptionsHandle(ImportOptionsHandle* slot)
        {
            IntPtr ptr = (IntPtr) GCHandle.Alloc(null);
            *((long*) slot) = ptr.ToInt64();
            return slot;
        }

        [SecurityCritical, DebuggerStepThrough]
        internal static unsafe void FreeImportOptionsHandle(ImportOptionsHandle* slot)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Free();
            *((long*) slot) = 0L;
        }

        [SecurityCritical, DebuggerStepThrough]
        internal static unsafe ImportOptionsHandle* SetImportOptionsHandle(ImportOptionsHandle* slot, Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorImportOptions value)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Target = value;
            return slot;
        }

        /// <summary>
        /// Same slot rules as the component slot, here holding translator open results.
        /// </summary>
        [DebuggerStepThrough, SecuritySafeCritical]
        internal static unsafe OpenResultsHandle* CreateOpenResultsHandle(OpenResultsHandle* slot)
        {
            IntPtr ptr = (IntPtr) GCHandle.Alloc(null);
            *((long*) slot) = ptr.ToInt64();
            return slot;
        }

        [SecurityCritical, DebuggerStepThrough]
        internal static unsafe void FreeOpenResultsHandle(OpenResultsHandle* slot)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Free();
            *((long*) slot) = 0L;
        }

        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe OpenResultsHandle* SetOpenResultsHandle(OpenResultsHandle* slot, Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorOpenResults value)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Target = value;
            return slot;
        }

        [SecuritySafeCritical]
        internal static unsafe Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorOpenResults GetOpenResultsFromHandle(OpenResultsHandle* slot)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            return (Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorOpenResults) handle.Target;
        }

        [SecuritySafeCritical]
        internal static unsafe Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorOpenResults ReadOpenResultsFromHandle(OpenResultsHandle* slot)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            return (Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorOpenResults) handle.Target;
        }

        /// <summary>
        /// Same slot rules as the component slot, here holding translator import results.
        /// </summary>
        [SecuritySafeCritical, DebuggerStepThrough]
        internal static unsafe ImportResultsHandle* CreateImportResultsHandle(ImportResultsHandle* slot)
        {
            IntPtr ptr = (IntPtr) GCHandle.Alloc(null);
            *((long*) slot) = ptr.ToInt64();
            return slot;
        }

        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe void FreeImportResultsHandle(ImportResultsHandle* slot)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Free();
            *((long*) slot) = 0L;
        }

        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe ImportResultsHandle* SetImportResultsHandle(ImportResultsHandle* slot, Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorImportResults value)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Target = value;
            return slot;
        }

        [SecuritySafeCritical]
        internal static unsafe Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorImportResults GetImportResultsHandle(ImportResultsHandle* slot)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            return (Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorImportResults) handle.Target;
        }

        /// <summary>
        /// Reads the slot the same way as the other getters. The slot must hold a live handle whose
        /// target is an Application or null.
        /// </summary>
        [SecuritySafeCritical]
        internal static unsafe Autodesk.Catalyst.Components.Framework.Objects.Application GetApplicationFromHandle(ApplicationHandle* slot)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            return (Autodesk.Catalyst.Components.Framework.Objects.Application) handle.Target;
        }

        /// <summary>
        /// Same slot rules as the component slot. The document set here stays reachable until
        /// FreeDocumentHandle.
        /// </summary>
        [DebuggerStepThrough, SecuritySafeCritical]
        internal static unsafe DocumentHandle* CreateDocumentHandle(DocumentHandle* slot)
        {
            IntPtr ptr = (IntPtr) GCHandle.Alloc(null);
            *((long*) slot) = ptr.ToInt64();
            return slot;
        }

        [SecurityCritical, DebuggerStepThrough]
        internal static unsafe void FreeDocumentHandle(DocumentHandle* slot)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Free();
            *((long*) slot) = 0L;
        }

        [SecurityCritical, DebuggerStepThrough]
        internal static unsafe DocumentHandle* SetDocumentHandle(DocumentHandle* slot, Autodesk.Catalyst.Components.Model.Objects.ModelDocument value)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Target = value;
            return slot;
        }

        [SecuritySafeCritical]
        internal static unsafe Autodesk.Catalyst.Components.Model.Objects.ModelDocument GetDocumentHandle(DocumentHandle* slot)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            return (Autodesk.Catalyst.Components.Model.Objects.ModelDocument) handle.Target;
        }

        /// <summary>
        /// Same slot rules as the component slot. The handle keeps the list reachable, and the
        /// instances in it stay reachable while the list is the target.
        /// </summary>
        [SecuritySafeCritical, DebuggerStepThrough]
        internal static unsafe InstanceListHandle* CreateInstanceListHandle(InstanceListHandle* slot)
        {
            IntPtr ptr = (IntPtr) GCHandle.Alloc(null);
            *((long*) slot) = ptr.ToInt64();
            return slot;
        }

        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe void FreeInstanceListHandle(InstanceListHandle* slot)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Free();
            *((long*) slot) = 0L;
        }

        [SecurityCritical, DebuggerStepThrough]
        internal static unsafe InstanceListHandle* SetInstanceListHandle(InstanceListHandle* slot, List<Autodesk.Catalyst.Components.Model.Objects.ComponentInstance> value)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Target = value;
            return slot;
        }

}
