using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Common;
using firefly_publish;

/// <summary>
/// What a publish holds: the whole document's storyboards, the current storyboard, or the current
/// snapshot.
/// </summary>
public enum CExportTYpe
{
    ANIMATION,
    MORPH,
    SNAPSHOT,
}

/// <summary>
/// The context of one publish, handed to the scene publishers: what is published, the engine's
/// scene and part data it fills, and the publish's own state (the document, the application and
/// the path of the component being walked).
/// </summary>
public unsafe struct CFireflyContext
{
    public CExportTYpe exportType;
    public CScene* scene;
    public CPartData* partData;
    public IntPtr state;

    public static CFireflyContext* Create(Application application, IllustrationDocument document, CExportTYpe exportType, string title)
    {
        CFireflyContext* context = (CFireflyContext*)Marshal.AllocHGlobal(sizeof(CFireflyContext));
        context->exportType = exportType;
        context->scene = Native.New<CScene>(new FireflyScene { Title = title });
        context->partData = Native.New<CPartData>(new FireflyPartData());
        context->state = GCHandle.ToIntPtr(GCHandle.Alloc(new FireflyUtilities.PublishState(application, document)));
        return context;
    }

    public static void Destroy(CFireflyContext* context)
    {
        GCHandle.FromIntPtr(context->state).Free();
        Native.Delete(context->scene);
        Native.Delete(context->partData);
        Marshal.FreeHGlobal((IntPtr)context);
    }
}

/// <summary>
/// The plug-in's native half that the scene publishers call: the engine's objects made, filled and
/// freed, and the component walk's path.
/// </summary>
public static unsafe class NativeMethod
{
    public static TextureUtility* CreateTextureUtility()
    {
        return Native.New<TextureUtility>(null);
    }

    public static void Destroy(TextureUtility* utility)
    {
    }

    public static void Delete(TextureUtility* utility)
    {
        Native.Delete(utility);
    }

    public static SMaterial* CreateMaterial()
    {
        SMaterial* material = (SMaterial*)Marshal.AllocHGlobal(sizeof(SMaterial));
        *material = new SMaterial();
        return material;
    }

    public static void Destroy(SMaterial* material)
    {
    }

    public static void Delete(SMaterial* material)
    {
        Marshal.FreeHGlobal((IntPtr)material);
    }

    private static readonly Dictionary<IntPtr, int> gKept = new Dictionary<IntPtr, int>();

    /// <summary>
    /// A transform or material kept by one more frame; frames of several entries share one.
    /// </summary>
    public static void Keep(void* block)
    {
        int count;
        gKept.TryGetValue((IntPtr)block, out count);
        gKept[(IntPtr)block] = count + 1;
    }

    /// <summary>
    /// A frame lets its transform or material go; the last one frees it.
    /// </summary>
    public static void Release(void* block)
    {
        int count;
        if (gKept.TryGetValue((IntPtr)block, out count) && count > 1)
        {
            gKept[(IntPtr)block] = count - 1;
            return;
        }
        gKept.Remove((IntPtr)block);
        Marshal.FreeHGlobal((IntPtr)block);
    }

    public static STransform* CreateTransform()
    {
        STransform* transform = (STransform*)Marshal.AllocHGlobal(sizeof(STransform));
        *transform = new STransform();
        return transform;
    }

    public static void Delete(STransform* transform)
    {
        Marshal.FreeHGlobal((IntPtr)transform);
    }

    /// <summary>
    /// The transform's matrix, row by row.
    /// </summary>
    public static void PopulateMatrix(STransform* transform, ValueType matrix)
    {
        double[] rows = ((Matrix3d)matrix).getRowMajor();
        for (int i = 0; i < 16; i++)
        {
            transform->Matrix[i] = rows[i];
        }
    }

    public static double[] GetMatrix(STransform* transform)
    {
        double[] rows = new double[16];
        for (int i = 0; i < 16; i++)
        {
            rows[i] = transform->Matrix[i];
        }
        return rows;
    }

    /// <summary>
    /// Whether the move from one transform to the other turns: their rotation parts differ.
    /// </summary>
    public static bool HasRotation(Matrix3d transform0, Matrix3d transform1)
    {
        for (int axis = 0; axis < 3; axis++)
        {
            if (!transform0.getAxis(axis).isEqualTo(transform1.getAxis(axis)))
            {
                return true;
            }
        }
        return false;
    }

    public static IllustrationDocument GetDocument(CFireflyContext* pContext)
    {
        return FireflyUtilities.GetDocument(pContext);
    }

    /// <summary>
    /// Walks into a component instance: the path the traits are read through ends at it.
    /// </summary>
    public static void ApplyXRefMap(CFireflyContext* pContext, ComponentInstance componentInstance)
    {
        FireflyUtilities.State(pContext).Enter(componentInstance);
    }

    public static void RemoveXRefMap(CFireflyContext* pContext)
    {
        FireflyUtilities.State(pContext).Leave();
    }

    /// <summary>
    /// The owner of the component's traits at the path walked to it: its occurrence there, else the
    /// instance.
    /// </summary>
    public static ITraitOwner GetOccurrenceHOPSforComponentInstance(CFireflyContext* pContext, ComponentInstance componentInstance)
    {
        PathedObject path = OccurrenceHelper.PathTo(pContext, false);
        IComponentInstanceOccurrenceManager manager = ComponentInstanceOccurrence.GetComponentInstanceOccurrenceManager(path);
        ComponentInstanceOccurrence occurrence = manager != null ? manager.FindOccurrence(path) as ComponentInstanceOccurrence : null;
        return occurrence != null ? (ITraitOwner)occurrence : componentInstance;
    }

    /// <summary>
    /// Places each node made for a component in its parent by the component's transform at its path.
    /// </summary>
    public static void PopulateComponentInstances(CFireflyContext* pContext)
    {
        FireflyUtilities.PublishState state = FireflyUtilities.State(pContext);
        foreach (KeyValuePair<FireflyNode, PathedObject> placed in state.Paths)
        {
            ComponentInstance instance = (ComponentInstance)placed.Value.Object;
            Matrix3d transform = (Matrix3d)instance.GetTraitValue(ComponentInstanceTraitName.Transform, placed.Value);
            Array.Copy(transform.getRowMajor(), placed.Key.Transform, 16);
        }
    }
}

/// <summary>
/// The plug-in's native module: raw blocks and the texture utility's construction.
/// </summary>
public static unsafe class NativeModule
{
    public static void* @new(ulong size)
    {
        return (void*)Marshal.AllocHGlobal((IntPtr)(long)Math.Max(size, (ulong)IntPtr.Size));
    }

    public static void delete(void* block)
    {
        if (block != null)
        {
            Marshal.FreeHGlobal((IntPtr)block);
        }
    }

    public static TextureUtility* ConstructTextureUtility(TextureUtility* utility)
    {
        *(IntPtr*)utility = IntPtr.Zero;
        return utility;
    }

    public static void DestroyTextureUtility(TextureUtility* utility)
    {
    }
}

namespace Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Common
{
    /// <summary>
    /// The publish's state and the helpers the publishers read it through.
    /// </summary>
    public static unsafe class FireflyUtilities
    {
        public class PublishState
        {
            public readonly Application Application;
            public readonly IllustrationDocument Document;
            public readonly TypedPathedObject<IDisplayNode, IDisplayNode> Path = new TypedPathedObject<IDisplayNode, IDisplayNode>();
            public readonly Dictionary<FireflyNode, PathedObject> Paths = new Dictionary<FireflyNode, PathedObject>();

            public PublishState(Application application, IllustrationDocument document)
            {
                Application = application;
                Document = document;
            }

            /// <summary>
            /// The scene path of an instance follows its parent's definition and instances; the walk
            /// may enter no instance at its top.
            /// </summary>
            public void Enter(ComponentInstance instance)
            {
                mEntered.Push(instance != null);
                if (instance == null)
                {
                    return;
                }
                if (Path.Length > 0 && instance.Parent != null)
                {
                    Path.Push(instance.Parent);
                    Path.Push(instance.Parent.ReferencedComponentInstances);
                }
                Path.Push(instance);
            }

            public void Leave()
            {
                if (!mEntered.Pop())
                {
                    return;
                }
                Path.Pop();
                if (Path.Length > 0 && !(Path.Object is ComponentInstance))
                {
                    Path.Pop();
                    Path.Pop();
                }
            }

            private readonly Stack<bool> mEntered = new Stack<bool>();
        }

        public static PublishState State(CFireflyContext* pContext)
        {
            return (PublishState)GCHandle.FromIntPtr(pContext->state).Target;
        }

        public static FireflyScene GetScene(CFireflyContext* pContext)
        {
            return Native.Get<FireflyScene>(pContext->scene);
        }

        public static IllustrationDocument GetDocument(CFireflyContext* pContext)
        {
            return State(pContext).Document;
        }

        public static Application GetApplication(CFireflyContext* pContext)
        {
            return State(pContext).Application;
        }

        public static bool isSamePath(PathedObject path1, PathedObject path2)
        {
            return path1.Equals(path2);
        }
    }

    public static unsafe class OccurrenceHelper
    {
        /// <summary>
        /// The path walked to the current component (a copy when asked for one).
        /// </summary>
        public static PathedObject PathTo(CFireflyContext* pContext, bool copy)
        {
            PathedObject path = FireflyUtilities.State(pContext).Path;
            return copy ? new PathedObject(path) : path;
        }
    }

    /// <summary>
    /// A protein material's texture, as its asset gives it.
    /// </summary>
    public class MaterialTextureProperties
    {
        public string FileName;
        public double ScaleX = 1;
        public double ScaleY = 1;
    }
}
