/*
 * Builds a set of native opcode handler objects and registers each one with the stream toolkit
 * that an importer holds, then supplies small helpers that keep managed objects reachable from
 * native structures through GCHandle slots. RegisterImporterHandlers runs in two phases: it
 * constructs all handlers first and only then registers them, so a failure during construction
 * never leaves a partly filled toolkit. Every handle helper treats the first 8 bytes of its slot
 * as a GCHandle stored as a long. The lifecycle is Create (a handle with a null target), then Set
 * and Get any number of times, then Free exactly once, which zeroes the slot. Between Free and the
 * next Create, any Get, Set or Free on that slot throws instead of touching a released handle.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

internal partial class ModuleGlobals
{
        /// <summary>
        /// Builds 24 opcode handlers and binds each one to a distinct opcode in the toolkit that
        /// the first field of importer points to. Each handler follows the same three steps:
        /// request a block of the handler's byte size from rzq, run the initializer on that block
        /// when it is non-null, and if the initializer throws, hand the block to rzr and rethrow.
        /// Where one handler type serves several opcodes, the initializer takes an extra number,
        /// and that number equals the opcode used at registration.
        /// </summary>
        internal static unsafe void RegisterImporterHandlers(CHoopsImporter* importer)
        {
            // 0x680 is the byte count requested for the shell handler, the largest block here
            // (1664 bytes); the sizes differ per handler type, and instances of the same type
            // always use the same size.
            CHoopsTKShellHandler* shellHandler = (CHoopsTKShellHandler*) ModuleGlobals.rzq(0x680UL);
            try
            {
                // A non-null block is replaced by whatever puh returns. A null block stays null
                // and is passed on as null to the registration phase.
                shellHandler = shellHandler != null ? ModuleGlobals.puh(shellHandler) : null;
            }
            catch
            {
                // Construction threw, so the block is given to rzr before the exception
                // propagates; the bare throw keeps the original stack trace.
                ModuleGlobals.rzr(shellHandler);
                throw;
            }

            // The same allocate, initialize and release-on-throw pattern repeats for every handler
            // below, and only the size and the initializer differ.
            CHoopsTKOpenSegmentHandler* openSegmentHandler = (CHoopsTKOpenSegmentHandler*) ModuleGlobals.rzq(0x70UL);
            try
            {
                openSegmentHandler = openSegmentHandler != null ? ModuleGlobals.pts(openSegmentHandler) : null;
            }
            catch
            {
                ModuleGlobals.rzr(openSegmentHandler);
                throw;
            }

            CHoopsTKCloseSegmentHandler* closeSegmentHandler = (CHoopsTKCloseSegmentHandler*) ModuleGlobals.rzq(0x60UL);
            try
            {
                closeSegmentHandler = closeSegmentHandler != null ? ModuleGlobals.prs(closeSegmentHandler) : null;
            }
            catch
            {
                ModuleGlobals.rzr(closeSegmentHandler);
                throw;
            }

            CHoopsTKMatrixHandler* modellingMatrixHandler = (CHoopsTKMatrixHandler*) ModuleGlobals.rzq(0xa0UL);
            try
            {
                // 0x25 is the same value this handler is registered under later, so the
                // initializer and the toolkit agree on the opcode.
                modellingMatrixHandler = modellingMatrixHandler != null ? ModuleGlobals.pth(modellingMatrixHandler, 0x25) : null;
            }
            catch
            {
                ModuleGlobals.rzr(modellingMatrixHandler);
                throw;
            }

            // Second instance of the matrix handler type with the same 0xa0 size; it differs from
            // the one above only in the number given to pth (0x24 instead of 0x25).
            CHoopsTKMatrixHandler* textureMatrixHandler = (CHoopsTKMatrixHandler*) ModuleGlobals.rzq(0xa0UL);
            try
            {
                textureMatrixHandler = textureMatrixHandler != null ? ModuleGlobals.pth(textureMatrixHandler, 0x24) : null;
            }
            catch
            {
                ModuleGlobals.rzr(textureMatrixHandler);
                throw;
            }

            CHoopsTKIncludeSegmentHandler* includeSegmentHandler = (CHoopsTKIncludeSegmentHandler*) ModuleGlobals.rzq(0x98UL);
            try
            {
                includeSegmentHandler = includeSegmentHandler != null ? ModuleGlobals.psw(includeSegmentHandler) : null;
            }
            catch
            {
                ModuleGlobals.rzr(includeSegmentHandler);
                throw;
            }

            CHoopsTKHeuristicsHandler* heuristicsHandler = (CHoopsTKHeuristicsHandler*) ModuleGlobals.rzq(0xb8UL);
            try
            {
                heuristicsHandler = heuristicsHandler != null ? ModuleGlobals.psr(heuristicsHandler) : null;
            }
            catch
            {
                ModuleGlobals.rzr(heuristicsHandler);
                throw;
            }

            CHoopsTKColorHandler* colorHandler = (CHoopsTKColorHandler*) ModuleGlobals.rzq(0x120UL);
            try
            {
                colorHandler = colorHandler != null ? ModuleGlobals.prx(colorHandler) : null;
            }
            catch
            {
                ModuleGlobals.rzr(colorHandler);
                throw;
            }

            CHoopsTKColorRGBHandler* colorRgbHandler = (CHoopsTKColorRGBHandler*) ModuleGlobals.rzq(0x70UL);
            try
            {
                colorRgbHandler = colorRgbHandler != null ? ModuleGlobals.psc(colorRgbHandler) : null;
            }
            catch
            {
                ModuleGlobals.rzr(colorRgbHandler);
                throw;
            }

            CHoopsTKTextureHandler* textureHandler = (CHoopsTKTextureHandler*) ModuleGlobals.rzq(0xa8UL);
            try
            {
                textureHandler = textureHandler != null ? ModuleGlobals.pus(textureHandler) : null;
            }
            catch
            {
                ModuleGlobals.rzr(textureHandler);
                throw;
            }

            CHoopsTKVisibilityHandler* visibilityHandler = (CHoopsTKVisibilityHandler*) ModuleGlobals.rzq(0x68UL);
            try
            {
                visibilityHandler = visibilityHandler != null ? ModuleGlobals.pvx(visibilityHandler) : null;
            }
            catch
            {
                ModuleGlobals.rzr(visibilityHandler);
                throw;
            }

            CHoopsTKCameraHandler* cameraHandler = (CHoopsTKCameraHandler*) ModuleGlobals.rzq(0xa8UL);
            try
            {
                cameraHandler = cameraHandler != null ? ModuleGlobals.pri(cameraHandler) : null;
            }
            catch
            {
                ModuleGlobals.rzr(cameraHandler);
                throw;
            }

            // The size is written in decimal here; 120 equals 0x78.
            CHoopsW3DImageHandler* imageHandler = (CHoopsW3DImageHandler*) ModuleGlobals.rzq(120UL);
            try
            {
                imageHandler = imageHandler != null ? ModuleGlobals.pwc(imageHandler) : null;
            }
            catch
            {
                ModuleGlobals.rzr(imageHandler);
                throw;
            }

            CHoopsTKCompressionHandler* compressionHandler = (CHoopsTKCompressionHandler*) ModuleGlobals.rzq(0x60UL);
            try
            {
                // The extra argument 0x7a matches the opcode this compression handler is
                // registered under.
                compressionHandler = compressionHandler != null ? ModuleGlobals.psh(compressionHandler, 0x7a) : null;
            }
            catch
            {
                ModuleGlobals.rzr(compressionHandler);
                throw;
            }

            CHoopsTKRenderingOptionsHandler* renderingOptionsHandler = (CHoopsTKRenderingOptionsHandler*) ModuleGlobals.rzq(0x2b0UL);
            try
            {
                renderingOptionsHandler = renderingOptionsHandler != null ? ModuleGlobals.puc(renderingOptionsHandler) : null;
            }
            catch
            {
                ModuleGlobals.rzr(renderingOptionsHandler);
                throw;
            }

            // The size is again decimal 120 (0x78), the same as the image handler.
            CHoopsTKLineHandler* lineHandler = (CHoopsTKLineHandler*) ModuleGlobals.rzq(120UL);
            try
            {
                lineHandler = lineHandler != null ? ModuleGlobals.ptc(lineHandler) : null;
            }
            catch
            {
                ModuleGlobals.rzr(lineHandler);
                throw;
            }

            CHoopsTKPolygonHandler* polylineHandler = (CHoopsTKPolygonHandler*) ModuleGlobals.rzq(0x70UL);
            try
            {
                // The polygon handler type is used twice. This instance gets 0x4c and the next
                // gets 0x47, and each value matches its own registration call.
                polylineHandler = polylineHandler != null ? ModuleGlobals.ptx(polylineHandler, 0x4c) : null;
            }
            catch
            {
                ModuleGlobals.rzr(polylineHandler);
                throw;
            }

            CHoopsTKPolygonHandler* polygonHandler = (CHoopsTKPolygonHandler*) ModuleGlobals.rzq(0x70UL);
            try
            {
                // Same type and 0x70 size as the instance above; only the 0x47 argument separates
                // the two.
                polygonHandler = polygonHandler != null ? ModuleGlobals.ptx(polygonHandler, 0x47) : null;
            }
            catch
            {
                ModuleGlobals.rzr(polygonHandler);
                throw;
            }

            CHoopsTKNURBSCurveHandler* nurbsCurveHandler = (CHoopsTKNURBSCurveHandler*) ModuleGlobals.rzq(0x90UL);
            try
            {
                nurbsCurveHandler = nurbsCurveHandler != null ? ModuleGlobals.ptm(nurbsCurveHandler) : null;
            }
            catch
            {
                ModuleGlobals.rzr(nurbsCurveHandler);
                throw;
            }

            CHoopsTKCircleHandler* circleHandler = (CHoopsTKCircleHandler*) ModuleGlobals.rzq(0x98UL);
            try
            {
                // The circle handler type backs three opcodes: 0x43 here, then 0x63 and 0x5c. Each
                // instance is a separate 0x98-byte block, so the three registrations never share
                // an object.
                circleHandler = circleHandler != null ? ModuleGlobals.prn(circleHandler, 0x43) : null;
            }
            catch
            {
                ModuleGlobals.rzr(circleHandler);
                throw;
            }

            CHoopsTKCircleHandler* circularArcHandler = (CHoopsTKCircleHandler*) ModuleGlobals.rzq(0x98UL);
            try
            {
                // Second circle-type instance, initialized with 0x63 and registered under the same
                // value.
                circularArcHandler = circularArcHandler != null ? ModuleGlobals.prn(circularArcHandler, 0x63) : null;
            }
            catch
            {
                ModuleGlobals.rzr(circularArcHandler);
                throw;
            }

            CHoopsTKCircleHandler* circularWedgeHandler = (CHoopsTKCircleHandler*) ModuleGlobals.rzq(0x98UL);
            try
            {
                // Third circle-type instance, initialized with 0x5c and registered under the same
                // value.
                circularWedgeHandler = circularWedgeHandler != null ? ModuleGlobals.prn(circularWedgeHandler, 0x5c) : null;
            }
            catch
            {
                ModuleGlobals.rzr(circularWedgeHandler);
                throw;
            }

            CHoopsTKEllipseHandler* ellipseHandler = (CHoopsTKEllipseHandler*) ModuleGlobals.rzq(0x90UL);
            try
            {
                // The ellipse handler type covers two opcodes, 0x45 here and 0x65 below, each in
                // its own 0x90-byte block.
                ellipseHandler = ellipseHandler != null ? ModuleGlobals.psm(ellipseHandler, 0x45) : null;
            }
            catch
            {
                ModuleGlobals.rzr(ellipseHandler);
                throw;
            }

            CHoopsTKEllipseHandler* ellipticalArcHandler = (CHoopsTKEllipseHandler*) ModuleGlobals.rzq(0x90UL);
            try
            {
                // Second ellipse-type instance, initialized with 0x65 and registered under the
                // same value.
                ellipticalArcHandler = ellipticalArcHandler != null ? ModuleGlobals.psm(ellipticalArcHandler, 0x65) : null;
            }
            catch
            {
                ModuleGlobals.rzr(ellipticalArcHandler);
                throw;
            }

            // Registration starts only after every handler has been built. The importer pointer is
            // read as a pointer to its first field, which holds the toolkit pointer, and each call
            // passes that toolkit, an opcode and the handler cast to the base opcode handler type.
            ModuleGlobals.sct(*(BStreamFileToolkit**) importer, 0x53, (BBaseOpcodeHandler*) shellHandler);
            // 40 is decimal (0x28) and sits next to 0x29, which the close handler uses. 60 further
            // down is decimal 0x3c.
            ModuleGlobals.sct(*(BStreamFileToolkit**) importer, 40, (BBaseOpcodeHandler*) openSegmentHandler);
            ModuleGlobals.sct(*(BStreamFileToolkit**) importer, 0x29, (BBaseOpcodeHandler*) closeSegmentHandler);
            ModuleGlobals.sct(*(BStreamFileToolkit**) importer, 0x25, (BBaseOpcodeHandler*) modellingMatrixHandler);
            ModuleGlobals.sct(*(BStreamFileToolkit**) importer, 0x24, (BBaseOpcodeHandler*) textureMatrixHandler);
            ModuleGlobals.sct(*(BStreamFileToolkit**) importer, 60, (BBaseOpcodeHandler*) includeSegmentHandler);
            ModuleGlobals.sct(*(BStreamFileToolkit**) importer, 0x48, (BBaseOpcodeHandler*) heuristicsHandler);
            ModuleGlobals.sct(*(BStreamFileToolkit**) importer, 0x22, (BBaseOpcodeHandler*) colorHandler);
            ModuleGlobals.sct(*(BStreamFileToolkit**) importer, 0x7e, (BBaseOpcodeHandler*) colorRgbHandler);
            ModuleGlobals.sct(*(BStreamFileToolkit**) importer, 0x74, (BBaseOpcodeHandler*) textureHandler);
            ModuleGlobals.sct(*(BStreamFileToolkit**) importer, 0x56, (BBaseOpcodeHandler*) visibilityHandler);
            ModuleGlobals.sct(*(BStreamFileToolkit**) importer, 0x7d, (BBaseOpcodeHandler*) cameraHandler);
            // 0xe0 is the only opcode in this list above 0x7e. All 24 opcodes registered here are
            // distinct, so no call replaces a handler bound earlier in this method.
            ModuleGlobals.sct(*(BStreamFileToolkit**) importer, 0xe0, (BBaseOpcodeHandler*) imageHandler);
            ModuleGlobals.sct(*(BStreamFileToolkit**) importer, 0x7a, (BBaseOpcodeHandler*) compressionHandler);
            ModuleGlobals.sct(*(BStreamFileToolkit**) importer, 0x52, (BBaseOpcodeHandler*) renderingOptionsHandler);
            ModuleGlobals.sct(*(BStreamFileToolkit**) importer, 0x6c, (BBaseOpcodeHandler*) lineHandler);
            ModuleGlobals.sct(*(BStreamFileToolkit**) importer, 0x4c, (BBaseOpcodeHandler*) polylineHandler);
            ModuleGlobals.sct(*(BStreamFileToolkit**) importer, 0x47, (BBaseOpcodeHandler*) polygonHandler);
            ModuleGlobals.sct(*(BStreamFileToolkit**) importer, 0x4e, (BBaseOpcodeHandler*) nurbsCurveHandler);
            ModuleGlobals.sct(*(BStreamFileToolkit**) importer, 0x43, (BBaseOpcodeHandler*) circleHandler);
            ModuleGlobals.sct(*(BStreamFileToolkit**) importer, 0x63, (BBaseOpcodeHandler*) circularArcHandler);
            ModuleGlobals.sct(*(BStreamFileToolkit**) importer, 0x5c, (BBaseOpcodeHandler*) circularWedgeHandler);
            ModuleGlobals.sct(*(BStreamFileToolkit**) importer, 0x45, (BBaseOpcodeHandler*) ellipseHandler);
            ModuleGlobals.sct(*(BStreamFileToolkit**) importer, 0x65, (BBaseOpcodeHandler*) ellipticalArcHandler);
        }

        /// <summary>
        /// Passes text through ozz and hands that result straight to ouw. The return value is
        /// whatever ouw produces; this method adds no checks of its own.
        /// </summary>
        internal static unsafe ATL.AtlStringRef* ConvertCharPointer(ATL.AtlStringRef* text)
        {
            return ModuleGlobals.ouw(ModuleGlobals.ozz(text));
        }

        /// <summary>
        /// Same chain as ConvertCharPointer, but chTarget is given to both ozz and ouw. The
        /// MarshalAs U2 attribute fixes the char as a 2-byte unsigned value when it crosses into
        /// native code.
        /// </summary>
        internal static unsafe ATL.AtlStringRef* ConvertCharPointerTo(ATL.AtlStringRef* text, [MarshalAs(UnmanagedType.U2)] char chTarget)
        {
            return ModuleGlobals.ouw(ModuleGlobals.ozz(text, chTarget), chTarget);
        }

        /// <summary>
        /// Copies only the first 8 bytes of source into destination as one long and returns
        /// destination, so calls can be chained. Any bytes past the first 8 are left as they were.
        /// </summary>
        internal static unsafe NativeLayouts.Block8_84* CopyHandle(NativeLayouts.NativeBlockThirtyFour* source, NativeLayouts.Block8_84* destination)
        {
            *((long*) destination) = *((long*) source);
            return destination;
        }

        [SecuritySafeCritical]
        internal static unsafe System.ValueType GetValueFromHandle(HandleSlot2* slot)
        {
            // The first 8 bytes of the slot are turned back into a GCHandle. If the slot holds
            // zero, for example after a Free, the conversion throws InvalidOperationException. The
            // cast on the next line returns null for a null target and throws InvalidCastException
            // when the target is not a value type.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            return (ValueType) handle.Target;
        }

        /// <summary>
        /// Same body as GetValueFromHandle: it reads the handle in the slot and casts its target to
        /// ValueType.
        /// </summary>
        [SecuritySafeCritical]
        internal static unsafe System.ValueType GetValueTypeFromHandle(HandleSlot2* slot)
        {
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            return (ValueType) handle.Target;
        }

        [SecuritySafeCritical]
        internal static unsafe Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition GetComponentDefinitionFromHandle(ComponentDefinitionHandle* slot)
        {
            // Reads the handle from the slot and casts its target to ComponentDefinition. A null
            // target comes back as null, and a target of another type throws InvalidCastException.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            return (Autodesk.Catalyst.Components.Model.Objects.ComponentDefinition) handle.Target;
        }

        [DebuggerStepThrough, SecuritySafeCritical]
        internal static unsafe ComponentHandle* CreateRdHandle(ComponentHandle* slot)
        {
            // GCHandle.Alloc(null) makes a Normal handle with no target yet. Its IntPtr is stored
            // as a long in the slot's first 8 bytes, and every matching Get, Set and Free reads it
            // from there. The slot is returned so that construction calls can be chained.
            IntPtr ptr = (IntPtr) GCHandle.Alloc(null);
            *((long*) slot) = ptr.ToInt64();
            return slot;
        }

        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe void FreeRdHandle(ComponentHandle* slot)
        {
            // Frees the handle so that its target is no longer held alive by it, then zeroes the
            // slot. After that, a second Free or any Get or Set throws on the zero value instead
            // of using a released handle.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Free();
            *((long*) slot) = 0L;
        }

        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe ComponentHandle* SetRdComponentInstance(ComponentHandle* slot, Autodesk.Catalyst.Components.Model.Objects.ComponentInstance value)
        {
            // Replaces the handle's target with value; the previous target is no longer reachable
            // through this slot. Passing null empties the handle but keeps it allocated, so Free
            // is still required.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Target = value;
            return slot;
        }

        [SecuritySafeCritical]
        internal static unsafe Autodesk.Catalyst.Components.Model.Objects.ComponentInstance GetRdComponentInstance(ComponentHandle* slot)
        {
            // Returns the ComponentInstance stored by SetRdComponentInstance, or null if nothing
            // has been set since Create.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            return (Autodesk.Catalyst.Components.Model.Objects.ComponentInstance) handle.Target;
        }

        [DebuggerStepThrough, SecuritySafeCritical]
        internal static unsafe BdrHandle* CreateBdrHandle(BdrHandle* slot)
        {
            // Creates the handle for a BdrHandle slot; it must be paired with FreeBdrHandle, or
            // the handle and whatever list it holds stay alive.
            IntPtr ptr = (IntPtr) GCHandle.Alloc(null);
            *((long*) slot) = ptr.ToInt64();
            return slot;
        }

        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe void FreeBdrHandle(BdrHandle* slot)
        {
            // Frees the handle and zeroes the slot, the same as FreeRdHandle.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Free();
            *((long*) slot) = 0L;
        }

        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe BdrHandle* SetBdrObjectList(BdrHandle* slot, List<object> value)
        {
            // Stores the list object itself in the handle, so changes made through either the
            // managed reference or GetBdrObjectList are seen by both.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Target = value;
            return slot;
        }

        [SecuritySafeCritical]
        internal static unsafe List<object> GetBdrObjectList(BdrHandle* slot)
        {
            // Casts the target to List<object>; a list with any other element type would not pass
            // this cast and throws InvalidCastException.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            return (List<object>) handle.Target;
        }

        [SecuritySafeCritical, DebuggerStepThrough]
        internal static unsafe MaterialHandle* CreateReHandle(MaterialHandle* slot)
        {
            // Creates the handle for a MaterialHandle slot with a null target.
            IntPtr ptr = (IntPtr) GCHandle.Alloc(null);
            *((long*) slot) = ptr.ToInt64();
            return slot;
        }

        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe void FreeReHandle(MaterialHandle* slot)
        {
            // Frees the handle and zeroes the slot.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Free();
            *((long*) slot) = 0L;
        }

        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe MaterialHandle* SetReMaterial(MaterialHandle* slot, Autodesk.Catalyst.Components.Interfaces.Core.Material value)
        {
            // Stores value as the handle's target, replacing any earlier material.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Target = value;
            return slot;
        }

        [SecuritySafeCritical]
        internal static unsafe Autodesk.Catalyst.Components.Interfaces.Core.Material GetReMaterial(MaterialHandle* slot)
        {
            // Returns the stored Material, or null before any SetReMaterial call.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            return (Autodesk.Catalyst.Components.Interfaces.Core.Material) handle.Target;
        }

        [DebuggerStepThrough, SecuritySafeCritical]
        internal static unsafe RfHandle* CreateRfHandle(RfHandle* slot)
        {
            // Creates the handle for an RfHandle slot with a null target.
            IntPtr ptr = (IntPtr) GCHandle.Alloc(null);
            *((long*) slot) = ptr.ToInt64();
            return slot;
        }

        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe void FreeRfHandle(RfHandle* slot)
        {
            // Frees the handle and zeroes the slot, after which a Get on this slot throws.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Free();
            *((long*) slot) = 0L;
        }

        [SecurityCritical, DebuggerStepThrough]
        internal static unsafe RfHandle* SetRfImageDictionary(RfHandle* slot, Dictionary<int, Autodesk.Catalyst.Components.Interfaces.Core.ResourceImage> value)
        {
            // The dictionary is held by reference, so entries added later are visible through
            // GetRfImageDictionary without calling Set again.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Target = value;
            return slot;
        }

        [SecuritySafeCritical]
        internal static unsafe Dictionary<int, Autodesk.Catalyst.Components.Interfaces.Core.ResourceImage> GetRfImageDictionary(RfHandle* slot)
        {
            // The cast requires exactly Dictionary<int, ResourceImage>; null is returned
            // unchanged.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            return (Dictionary<int, Autodesk.Catalyst.Components.Interfaces.Core.ResourceImage>) handle.Target;
        }

        internal static unsafe NativeLayouts.BdkElement* AssignBdkBuffer(NativeLayouts.BdkElement* destination, NativeLayouts.BdkElement* source)
        {
            // Both buffers are reinterpreted as BdsElement pointers and passed to paj with
            // destination first, then source. Destination is returned so that calls can be
            // chained.
            ModuleGlobals.paj((NativeLayouts.BdsElement*) destination, (NativeLayouts.BdsElement*) source);
            return destination;
        }

        [SecuritySafeCritical, DebuggerStepThrough]
        internal static unsafe StringHandle* CreateStringHandle(StringHandle* slot)
        {
            // Creates the handle for a StringHandle slot; its target stays null until
            // SetStringHandle is called.
            IntPtr ptr = (IntPtr) GCHandle.Alloc(null);
            *((long*) slot) = ptr.ToInt64();
            return slot;
        }

        [SecurityCritical, DebuggerStepThrough]
        internal static unsafe void FreeStringHandle(StringHandle* slot)
        {
            // Frees the handle and zeroes the slot.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Free();
            *((long*) slot) = 0L;
        }

        [SecurityCritical, DebuggerStepThrough]
        internal static unsafe StringHandle* SetStringHandle(StringHandle* slot, string value)
        {
            // Stores the string reference as the target, replacing any earlier string.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Target = value;
            return slot;
        }

        [SecuritySafeCritical]
        internal static unsafe string GetStringHandle(StringHandle* slot)
        {
            // Returns null when no string has been set since Create.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            return (string) handle.Target;
        }

        [SecuritySafeCritical, DebuggerStepThrough]
        internal static unsafe OpenOptionsHandle* CreateOpenOptionsHandle(OpenOptionsHandle* slot)
        {
            // Creates the handle for an OpenOptionsHandle slot with a null target.
            IntPtr ptr = (IntPtr) GCHandle.Alloc(null);
            *((long*) slot) = ptr.ToInt64();
            return slot;
        }

        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe void FreeOpenOptionsHandle(OpenOptionsHandle* slot)
        {
            // Frees the handle and zeroes the slot.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Free();
            *((long*) slot) = 0L;
        }

        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe OpenOptionsHandle* SetOpenOptionsHandle(OpenOptionsHandle* slot, Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorOpenOptions value)
        {
            // Stores the TranslatorOpenOptions instance as the handle's target.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Target = value;
            return slot;
        }

        [DebuggerStepThrough, SecuritySafeCritical]
        internal static unsafe ImportOptionsHandle* CreateImportOptionsHandle(ImportOptionsHandle* slot)
        {
            // Creates the handle for an ImportOptionsHandle slot with a null target.
            IntPtr ptr = (IntPtr) GCHandle.Alloc(null);
            *((long*) slot) = ptr.ToInt64();
            return slot;
        }

        [SecurityCritical, DebuggerStepThrough]
        internal static unsafe void FreeImportOptionsHandle(ImportOptionsHandle* slot)
        {
            // Frees the handle and zeroes the slot.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Free();
            *((long*) slot) = 0L;
        }

        [SecurityCritical, DebuggerStepThrough]
        internal static unsafe ImportOptionsHandle* SetImportOptionsHandle(ImportOptionsHandle* slot, Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorImportOptions value)
        {
            // Stores the TranslatorImportOptions instance as the handle's target.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Target = value;
            return slot;
        }

        [DebuggerStepThrough, SecuritySafeCritical]
        internal static unsafe OpenResultsHandle* CreateOpenResultsHandle(OpenResultsHandle* slot)
        {
            // Creates the handle for an OpenResultsHandle slot with a null target.
            IntPtr ptr = (IntPtr) GCHandle.Alloc(null);
            *((long*) slot) = ptr.ToInt64();
            return slot;
        }

        [SecurityCritical, DebuggerStepThrough]
        internal static unsafe void FreeOpenResultsHandle(OpenResultsHandle* slot)
        {
            // Frees the handle and zeroes the slot.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Free();
            *((long*) slot) = 0L;
        }

        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe OpenResultsHandle* SetOpenResultsHandle(OpenResultsHandle* slot, Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorOpenResults value)
        {
            // Stores the TranslatorOpenResults instance as the handle's target.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Target = value;
            return slot;
        }

        [SecuritySafeCritical]
        internal static unsafe Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorOpenResults GetOpenResultsFromHandle(OpenResultsHandle* slot)
        {
            // Reads the target as TranslatorOpenResults; the next method has an identical body.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            return (Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorOpenResults) handle.Target;
        }

        [SecuritySafeCritical]
        internal static unsafe Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorOpenResults ReadOpenResultsFromHandle(OpenResultsHandle* slot)
        {
            // Same read and cast as GetOpenResultsFromHandle, with the same
            // InvalidOperationException on a zeroed slot.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            return (Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorOpenResults) handle.Target;
        }

        [SecuritySafeCritical, DebuggerStepThrough]
        internal static unsafe ImportResultsHandle* CreateImportResultsHandle(ImportResultsHandle* slot)
        {
            // Creates the handle for an ImportResultsHandle slot with a null target.
            IntPtr ptr = (IntPtr) GCHandle.Alloc(null);
            *((long*) slot) = ptr.ToInt64();
            return slot;
        }

        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe void FreeImportResultsHandle(ImportResultsHandle* slot)
        {
            // Frees the handle and zeroes the slot.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Free();
            *((long*) slot) = 0L;
        }

        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe ImportResultsHandle* SetImportResultsHandle(ImportResultsHandle* slot, Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorImportResults value)
        {
            // Stores the TranslatorImportResults instance as the handle's target.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Target = value;
            return slot;
        }

        [SecuritySafeCritical]
        internal static unsafe Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorImportResults GetImportResultsHandle(ImportResultsHandle* slot)
        {
            // Returns the stored import results, or null if none has been set.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            return (Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorImportResults) handle.Target;
        }

        [SecuritySafeCritical]
        internal static unsafe Autodesk.Catalyst.Components.Framework.Objects.Application GetApplicationFromHandle(ApplicationHandle* slot)
        {
            // Reads an Application from a handle whose slot must already hold a valid GCHandle
            // value; a zero slot throws InvalidOperationException.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            return (Autodesk.Catalyst.Components.Framework.Objects.Application) handle.Target;
        }

        [DebuggerStepThrough, SecuritySafeCritical]
        internal static unsafe DocumentHandle* CreateDocumentHandle(DocumentHandle* slot)
        {
            // Creates the handle for a DocumentHandle slot with a null target.
            IntPtr ptr = (IntPtr) GCHandle.Alloc(null);
            *((long*) slot) = ptr.ToInt64();
            return slot;
        }

        [SecurityCritical, DebuggerStepThrough]
        internal static unsafe void FreeDocumentHandle(DocumentHandle* slot)
        {
            // Frees the handle and zeroes the slot.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Free();
            *((long*) slot) = 0L;
        }

        [SecurityCritical, DebuggerStepThrough]
        internal static unsafe DocumentHandle* SetDocumentHandle(DocumentHandle* slot, Autodesk.Catalyst.Components.Model.Objects.ModelDocument value)
        {
            // Stores the ModelDocument as the handle's target, keeping it alive until Free or
            // until it is replaced.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Target = value;
            return slot;
        }

        [SecuritySafeCritical]
        internal static unsafe Autodesk.Catalyst.Components.Model.Objects.ModelDocument GetDocumentHandle(DocumentHandle* slot)
        {
            // Returns the stored ModelDocument, or null before any SetDocumentHandle call.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            return (Autodesk.Catalyst.Components.Model.Objects.ModelDocument) handle.Target;
        }

        [SecuritySafeCritical, DebuggerStepThrough]
        internal static unsafe InstanceListHandle* CreateInstanceListHandle(InstanceListHandle* slot)
        {
            // Creates the handle for an InstanceListHandle slot with a null target.
            IntPtr ptr = (IntPtr) GCHandle.Alloc(null);
            *((long*) slot) = ptr.ToInt64();
            return slot;
        }

        [DebuggerStepThrough, SecurityCritical]
        internal static unsafe void FreeInstanceListHandle(InstanceListHandle* slot)
        {
            // Frees the handle and zeroes the slot.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Free();
            *((long*) slot) = 0L;
        }

        [SecurityCritical, DebuggerStepThrough]
        internal static unsafe InstanceListHandle* SetInstanceListHandle(InstanceListHandle* slot, List<Autodesk.Catalyst.Components.Model.Objects.ComponentInstance> value)
        {
            // Stores the list of ComponentInstance objects by reference as the handle's target,
            // replacing any earlier list.
            GCHandle handle = (GCHandle) new IntPtr(*((long*) slot));
            handle.Target = value;
            return slot;
        }

}
