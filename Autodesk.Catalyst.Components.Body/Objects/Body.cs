/*
 * Models a component's bodies for storage and display. Bodies owns a list of Body; each Body owns
 * payloads of points, normals and texture coordinates, plus lists of meshes, faces, edges and
 * lines. Meshes index their payload's points in threes; faces are meshes with a surface and
 * bounding edges, and edges list the faces that hold them. Each class saves fields by name and
 * reads them only when the stored version is 0, pushing a base name around its base class's data
 * so that save and load match. BodiesGraphicsFactory turns a Bodies into a display group of
 * triangle and curve instances.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Body.Objects
{
    /// <summary>
    /// The bodies of a component definition.
    /// </summary>
    public class Bodies : StorageObject, IEnumerable<Body>, IDisplayNode
    {
        /// <summary>
        /// Keeps insertion order, which the indexer and enumerator expose directly.
        /// </summary>
        private List<Body> mBodies = new List<Body>();
        private StorageObjectHandle<IStorageObject> mGraphicsCache;

        public Bodies(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public Bodies(IStorageProvider provider)
            : base(provider)
        {
        }

        public int Count
        {
            get { return mBodies.Count; }
        }

        public Body this[int index]
        {
            get { return mBodies[index]; }
        }

        public void Add(Body body)
        {
            // A body already in the list is ignored. Otherwise its Owner is set to this list
            // before it is appended.
            if (!mBodies.Contains(body))
            {
                body.Owner = this;
                mBodies.Add(body);
            }
        }

        public bool Remove(Body body)
        {
            // Removing a body leaves its Owner as it was.
            return mBodies.Remove(body);
        }

        public bool Contains(Body body)
        {
            return mBodies.Contains(body);
        }

        public IEnumerator<Body> GetEnumerator()
        {
            return mBodies.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IStorageObject GraphicsCache
        {
            // Unwraps the stored handle, or returns null when no cache has been set or it was
            // cleared with null.
            get { return mGraphicsCache != null ? mGraphicsCache.Target : null; }
            set { mGraphicsCache = value != null ? new StorageObjectHandle<IStorageObject>(value) : null; }
        }

        /// <summary>
        /// Makes the node of the bodies: the triangles of each mesh and the curve of each line.
        /// </summary>
        public IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return BodiesGraphicsFactory.Instance; }
        }

        public override void Save(IStorageContext context)
        {
            // Only the body list is written; the graphics cache is not saved.
            context.CurrentStream.SaveList("Bodies", mBodies);
        }

        public override void Load(IStorageContext context)
        {
            // Only version 0 is read; any other version leaves the list as constructed, that is,
            // empty.
            if (context.CurrentObject.StorageObjectVersion == 0)
            {
                context.CurrentStream.LoadList("Bodies", out mBodies);
                // Owner is not stored, so each loaded body is linked back to this list after the
                // list is read.
                foreach (Body body in mBodies)
                {
                    body.Owner = this;
                }
            }
        }
    }

    /// <summary>
    /// Makes a group of the bodies' meshes, each an instance of its triangles, and of their lines,
    /// each an instance of its curve.
    /// </summary>
    internal class BodiesGraphicsFactory : IDisplayNodeGraphicsFactory
    {
        internal static readonly BodiesGraphicsFactory Instance = new BodiesGraphicsFactory();

        public void Create(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            // For any other kind of object, Create returns without setting Result.
            Bodies bodies = request.DisplayNode.Object as Bodies;
            if (bodies == null)
                return;
            // The group and each instance carry their source object in UserData.
            Group group = new Group(bodies._StorageProvider) { UserData = bodies };
            foreach (Body body in bodies)
            {
                // Only the body's Meshes and Lines go into the group; its Faces and Edges add
                // nothing here.
                foreach (Mesh mesh in body.Meshes)
                {
                    // A mesh without a payload has no points and is skipped.
                    if (mesh.Payload == null)
                        continue;
                    Triangles triangles = new Triangles(bodies._StorageProvider);
                    // Points are flattened to x, y, z in order: the points (1,2,3) and (4,5,6)
                    // give 1,2,3,4,5,6.
                    triangles.Positions = mesh.Payload.Coordinates.SelectMany(point => new[] { point.x, point.y, point.z }).ToArray();
                    triangles.Indices = mesh.Indices.ToArray();
                    // Integer division: 7 indices give 2 triangles, and the leftover index is not
                    // counted.
                    triangles.PrimitiveCount = mesh.Indices.Count / 3;
                    group.AddNode(new Instance(triangles) { UserData = mesh });
                }
                foreach (Line line in body.Lines)
                {
                    // A line without a curve is skipped.
                    if (line.Curve != null)
                        group.AddNode(new Instance(new Curve(bodies._StorageProvider, line.Curve)) { UserData = line });
                }
            }
            request.Result = group;
        }

        /// <summary>
        /// This factory answers only Create; the other requests are left untouched.
        /// </summary>
        public void Attach(DisplayNodeGraphicsFactoryAttachRequest request) { }
        public void Update(DisplayNodeGraphicsFactoryUpdateRequest request) { }
        public void Delete(DisplayNodeGraphicsFactoryDeleteRequest request) { }
        public void Detach(DisplayNodeGraphicsFactoryDetachRequest request) { }
        public void Dirty(DisplayNodeGraphicsFactoryDirtyRequest request) { }
    }

    /// <summary>
    /// A list of the parts of a body that is shown as one node of its own.
    /// </summary>
    public class BodyPartList<T> : List<T>, IDisplayNode
    {
        /// <summary>
        /// Kept as a plain reference, unlike Bodies and Mesh, which wrap theirs in a storage
        /// handle.
        /// </summary>
        private IStorageObject mGraphicsCache;

        public IStorageObject GraphicsCache
        {
            get { return mGraphicsCache; }
            set { mGraphicsCache = value; }
        }

        public IDisplayNodeGraphicsFactory GraphicsFactory
        {
            // No factory, so the list brings no graphics of its own.
            get { return null; }
        }
    }

    public class Meshes : BodyPartList<Mesh>
    {
    }

    public class Faces : BodyPartList<Face>
    {
    }

    public class Edges : BodyPartList<Edge>
    {
        /// <summary>
        /// Null when the parameterless constructor is used, as it is for a face's edge list; new
        /// edges then get a null storage provider.
        /// </summary>
        private readonly StorageObject mOwner;

        public Edges()
        {
        }

        /// <summary>
        /// The edges of a body, which new edges are stored with.
        /// </summary>
        public Edges(StorageObject owner)
        {
            mOwner = owner;
        }

        /// <summary>
        /// A new edge along the curve, added at the end; it is stored with the owner of the list.
        /// </summary>
        public Edge AddFromCurve3d(Curve3d curve)
        {
            // The edge is built with the owner's storage provider, or with null when there is no
            // owner.
            Edge edge = new Edge(mOwner == null ? null : mOwner._StorageProvider, curve);
            Add(edge);
            return edge;
        }
    }

    public class Lines : BodyPartList<Line>
    {
    }

    /// <summary>
    /// A body: its points and normals (payloads), the triangle meshes drawn from them, the faces
    /// and edges of its boundary, and its lines.
    /// </summary>
    public class Body : StorageObjectIdentified
    {
        private Bodies mOwner;
        private List<Payload> mPayloads = new List<Payload>();
        private Meshes mMeshes = new Meshes();
        private Faces mFaces = new Faces();
        /// <summary>
        /// Not set here because Edges needs this body as its owner; both constructors and Load
        /// create it.
        /// </summary>
        private Edges mEdges;
        private Lines mLines = new Lines();
        private StorageObjectHandle<Material> mMaterial;
        private StorageObjectHandle<ProteinMaterial> mProteinMaterial;
        private PhysicalProperty mPhysicalProperty = new PhysicalProperty();

        public Body(IRegisteredTypeActivationContext context)
            : base(context)
        {
            // Gives edges made through AddFromCurve3d this body's storage provider.
            mEdges = new Edges(this);
        }

        /// <summary>
        /// A new, empty body of the bodies' storage; Bodies.Add makes it theirs.
        /// </summary>
        public Body(Bodies owner)
            : base(owner._StorageProvider)
        {
            mOwner = owner;
            mEdges = new Edges(this);
        }

        public Bodies Owner
        {
            get { return mOwner; }
            internal set { mOwner = value; }
        }

        /// <summary>
        /// Returns the live list, so callers add and remove payloads on it directly.
        /// </summary>
        public List<Payload> Payloads
        {
            get { return mPayloads; }
        }

        public Meshes Meshes
        {
            // Coalesce replaces this list, so a Meshes reference taken earlier is no longer the
            // body's list afterwards.
            get { return mMeshes; }
        }

        public Faces Faces
        {
            get { return mFaces; }
        }

        public Edges Edges
        {
            get { return mEdges; }
        }

        public Lines Lines
        {
            get { return mLines; }
        }

        /// <summary>
        /// The meshes and then the faces, everything of the body that is drawn as triangles.
        /// </summary>
        public IEnumerable<Mesh> MeshAndFaceEnumerator
        {
            get
            {
                // Lazy: each list is read while the caller iterates, so changing either list
                // during a foreach makes the List enumerator throw.
                foreach (Mesh mesh in mMeshes)
                    yield return mesh;
                // Face derives from Mesh, so faces come out typed as Mesh.
                foreach (Face face in mFaces)
                    yield return face;
            }
        }

        /// <summary>
        /// The lines and then the edges: every curve of the body.
        /// </summary>
        public IEnumerable<Line> LineAndEdgeEnumerator
        {
            get
            {
                foreach (Line line in mLines)
                    yield return line;
                // Edge derives from Line, so edges come out typed as Line.
                foreach (Edge edge in mEdges)
                    yield return edge;
            }
        }

        /// <summary>
        /// The material of the body, or null when it shows that of its definition.
        /// </summary>
        public Material Material
        {
            get { return mMaterial; }
            set { mMaterial = value; }
        }

        public ProteinMaterial ProteinMaterial
        {
            get { return mProteinMaterial; }
            set { mProteinMaterial = value; }
        }

        /// <summary>
        /// What the body is made of, and the material it shows by default.
        /// </summary>
        public PhysicalProperty PhysicalProperty
        {
            get { return mPhysicalProperty; }
            // Null is replaced with a new PhysicalProperty, so the getter never returns null.
            set { mPhysicalProperty = value ?? new PhysicalProperty(); }
        }

        /// <summary>
        /// True when the faces know their edges.
        /// </summary>
        public bool HasFaceEdgeAssociation
        {
            get
            {
                foreach (Face face in mFaces)
                {
                    // Stops at the first face with any edge. A body with no faces, or with faces
                    // whose edge lists are empty, gives false.
                    if (face.Edges.Count > 0)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Joins the meshes that share a payload into one, so the body draws with fewer meshes.
        /// </summary>
        public void Coalesce()
        {
            // Maps each payload to the mesh that currently collects that payload's indices.
            Dictionary<Payload, Mesh> byPayload = new Dictionary<Payload, Mesh>();
            Meshes coalesced = new Meshes();
            foreach (Mesh mesh in mMeshes)
            {
                Mesh target;
                // Joins a mesh only when both payload and TwoSided match. For example, A(P,
                // one-sided, 6 indices) then B(P, one-sided, 3 indices) leave A alone in the list
                // with 9 indices.
                if (mesh.Payload != null && byPayload.TryGetValue(mesh.Payload, out target) && target.TwoSided == mesh.TwoSided)
                {
                    // The earlier mesh's own index list grows, and the joined mesh keeps that
                    // earlier mesh's opacity and materials.
                    target.Indices.AddRange(mesh.Indices);
                }
                else
                {
                    // A mesh with a null payload is kept but never joined. A same-payload mesh of
                    // the other sidedness replaces the map entry, so later matches join it
                    // instead.
                    if (mesh.Payload != null)
                        byPayload[mesh.Payload] = mesh;
                    coalesced.Add(mesh);
                }
            }
            // The old list object still holds every mesh, but the kept meshes' index lists are
            // shared with it and have already grown.
            mMeshes = coalesced;
        }

        /// <summary>
        /// The box, aligned with the axes, around every point of the body's payloads.
        /// </summary>
        public BoundBlock3d GetBoundBlock(Matrix3d transform)
        {
            // Starts as a newly constructed block and is returned as such when there are no
            // points.
            BoundBlock3d block = new BoundBlock3d();
            foreach (Payload payload in mPayloads)
            {
                // Payloads with null Coordinates are skipped.
                if (payload.Coordinates == null)
                    continue;
                foreach (Point3f point in payload.Coordinates)
                {
                    // Each point is widened to Point3d and transformed before extending, so the
                    // box is aligned with the axes after the transform.
                    block.orthoExtend(transform.transform((Point3d)point));
                }
            }
            return block;
        }

        public override void Save(IStorageContext context)
        {
            // The base data is written under StorageObjectIdentified, and Load pushes the same
            // name to read it back.
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            // These names must match the ones Load reads. PhysicalProperty and Owner are not
            // written.
            context.CurrentStream.SaveList("Payloads", mPayloads);
            context.CurrentStream.SaveList<Mesh>("Meshes", mMeshes);
            context.CurrentStream.SaveList<Face>("Faces", mFaces);
            context.CurrentStream.SaveList<Edge>("Edges", mEdges);
            context.CurrentStream.SaveList<Line>("Lines", mLines);
            context.CurrentStream.SaveHandle("Material", mMaterial);
            context.CurrentStream.SaveHandle("ProteinMaterial", mProteinMaterial);
        }

        public override void Load(IStorageContext context)
        {
            // The base part is read whatever the version; only the body's own fields depend on
            // version 0.
            ulong version = context.CurrentObject.StorageObjectVersion;
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();

            if (version == 0)
            {
                context.CurrentStream.LoadList("Payloads", out mPayloads);
                List<Mesh> meshes;
                // LoadList yields a plain List, so each one is copied into a new part list of the
                // right class; a null list leaves that part list empty.
                context.CurrentStream.LoadList("Meshes", out meshes);
                mMeshes = new Meshes();
                if (meshes != null) mMeshes.AddRange(meshes);
                List<Face> faces;
                context.CurrentStream.LoadList("Faces", out faces);
                mFaces = new Faces();
                if (faces != null) mFaces.AddRange(faces);
                List<Edge> edges;
                context.CurrentStream.LoadList("Edges", out edges);
                // Recreated with this body as owner, so edges added later through AddFromCurve3d
                // use the body's storage.
                mEdges = new Edges(this);
                if (edges != null) mEdges.AddRange(edges);
                List<Line> lines;
                context.CurrentStream.LoadList("Lines", out lines);
                mLines = new Lines();
                if (lines != null) mLines.AddRange(lines);
                context.CurrentStream.LoadHandle("Material", out mMaterial);
                context.CurrentStream.LoadHandle("ProteinMaterial", out mProteinMaterial);
            }
        }
    }

    /// <summary>
    /// The points of a body, with their normals and texture coordinates, which its meshes index.
    /// </summary>
    public class Payload : StorageObject
    {
        /// <summary>
        /// Set only by the Body constructor; a payload built from an activation context has no
        /// body.
        /// </summary>
        private Body mBody;
        private List<Point3f> mCoordinates = new List<Point3f>();
        private List<Vector3f> mNormals = new List<Vector3f>();
        private List<Vector2f> mTextureCoordinates = new List<Vector2f>();

        public Payload(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public Payload(Body body)
            : base(body._StorageProvider)
        {
            mBody = body;
        }

        public Body Body
        {
            get { return mBody; }
        }

        public List<Point3f> Coordinates
        {
            get { return mCoordinates; }
            // A null value is replaced with an empty list, as in the two setters below.
            set { mCoordinates = value ?? new List<Point3f>(); }
        }

        public List<Vector3f> Normals
        {
            get { return mNormals; }
            set { mNormals = value ?? new List<Vector3f>(); }
        }

        public List<Vector2f> TextureCoordinates
        {
            get { return mTextureCoordinates; }
            set { mTextureCoordinates = value ?? new List<Vector2f>(); }
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.SaveList("Coordinates", mCoordinates);
            context.CurrentStream.SaveList("Normals", mNormals);
            context.CurrentStream.SaveList("TextureCoordinates", mTextureCoordinates);
        }

        public override void Load(IStorageContext context)
        {
            // Only version 0 is read; otherwise the three lists stay empty as constructed.
            if (context.CurrentObject.StorageObjectVersion == 0)
            {
                context.CurrentStream.LoadList("Coordinates", out mCoordinates);
                context.CurrentStream.LoadList("Normals", out mNormals);
                context.CurrentStream.LoadList("TextureCoordinates", out mTextureCoordinates);
            }
        }
    }

    /// <summary>
    /// The geometry of a body that can be picked: its meshes, faces, lines and edges.
    /// </summary>
    public abstract class Entity : StorageObjectIdentified
    {
        /// <summary>
        /// Abstract, so only the shown subclasses are created.
        /// </summary>
        protected Entity(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        protected Entity(IStorageProvider provider)
            : base(provider)
        {
        }
    }

    /// <summary>
    /// A corner of a body's boundary, where its edges meet.
    /// </summary>
    public class Vertex : Entity
    {
        public Vertex(IStorageProvider provider, Point3d position)
            : base(provider)
        {
            Position = position;
        }

        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        public Point3d Position { get; private set; }
    }

    /// <summary>
    /// Triangles over the points of a payload: every three indices make one.
    /// </summary>
    public class Mesh : Entity, IDisplayNode
    {
        private Payload mPayload;
        private List<int> mIndices = new List<int>();
        private bool mTwoSided;
        private float mOpacity = 1.0f;
        private StorageObjectHandle<Material> mMaterial;
        private StorageObjectHandle<ProteinMaterial> mProteinMaterial;
        private MaterialResolution mMaterialResolution;
        private StorageObjectHandle<IStorageObject> mGraphicsCache;

        public Mesh(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public Mesh(Payload payload, List<int> indices)
            : base(payload._StorageProvider)
        {
            mPayload = payload;
            // A null index list becomes an empty one, so TriangleCount is 0.
            mIndices = indices ?? new List<int>();
        }

        public Payload Payload
        {
            get { return mPayload; }
        }

        public List<int> Indices
        {
            get { return mIndices; }
        }

        public int TriangleCount
        {
            // Integer division: indices beyond the last full group of three are ignored.
            get { return mIndices.Count / 3; }
        }

        /// <summary>
        /// A two-sided mesh is drawn from both sides, whatever way its triangles wind.
        /// </summary>
        public bool TwoSided
        {
            get { return mTwoSided; }
            set { mTwoSided = value; }
        }

        public float Opacity
        {
            get { return mOpacity; }
            set { mOpacity = value; }
        }

        /// <summary>
        /// The material of the mesh, or null when it shows that of its body.
        /// </summary>
        public Material Material
        {
            get { return mMaterial; }
            set { mMaterial = value; }
        }

        public ProteinMaterial ProteinMaterial
        {
            get { return mProteinMaterial; }
            set { mProteinMaterial = value; }
        }

        public MaterialResolution MaterialResolution
        {
            get { return mMaterialResolution; }
            set { mMaterialResolution = value; }
        }

        /// <summary>
        /// Evaluates points and normals of the mesh.
        /// </summary>
        public MeshEvaluator Evaluator
        {
            // Builds a new evaluator on every read.
            get { return new MeshEvaluator(this); }
        }

        /// <summary>
        /// The surface the mesh approximates, where the source gave one.
        /// </summary>
        public virtual Surface Surface
        {
            // A plain mesh has no surface; Face overrides this with the surface it stores.
            get { return null; }
        }

        public IStorageObject GraphicsCache
        {
            get { return mGraphicsCache != null ? mGraphicsCache.Target : null; }
            set { mGraphicsCache = value != null ? new StorageObjectHandle<IStorageObject>(value) : null; }
        }

        public IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return null; }
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveStorageObject("Payload", mPayload);
            context.CurrentStream.SaveList("Indices", mIndices);
            context.CurrentStream.SaveBoolean("TwoSided", mTwoSided);
            // Opacity is saved as a double and cast back to float on load.
            context.CurrentStream.SaveDouble("Opacity", mOpacity);
            context.CurrentStream.SaveHandle("Material", mMaterial);
            context.CurrentStream.SaveHandle("ProteinMaterial", mProteinMaterial);
            context.CurrentStream.SaveInt32("MaterialResolution", (int)mMaterialResolution);
        }

        public override void Load(IStorageContext context)
        {
            ulong version = context.CurrentObject.StorageObjectVersion;
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();

            // Only version 0 reads the mesh fields; the base part is read in every case.
            if (version == 0)
            {
                context.CurrentStream.LoadStorageObject("Payload", out mPayload);
                context.CurrentStream.LoadList("Indices", out mIndices);
                context.CurrentStream.LoadBoolean("TwoSided", out mTwoSided);
                double opacity;
                context.CurrentStream.LoadDouble("Opacity", out opacity);
                mOpacity = (float)opacity;
                int materialResolution;
                context.CurrentStream.LoadHandle("Material", out mMaterial);
                context.CurrentStream.LoadHandle("ProteinMaterial", out mProteinMaterial);
                context.CurrentStream.LoadInt32("MaterialResolution", out materialResolution);
                mMaterialResolution = (MaterialResolution)materialResolution;
            }
        }
    }

    /// <summary>
    /// A face of a body's boundary: triangles over a surface, bounded by edges.
    /// </summary>
    public class Face : Mesh
    {
        /// <summary>
        /// A counter shared by all faces in the process. Each face built from a payload takes the
        /// next number: the first gets 1, the second 2.
        /// </summary>
        private static uint sNextFaceId = 1;

        private Surface mSurface;
        private Edges mEdges = new Edges();
        private uint mFaceId;

        /// <summary>
        /// A face made by activation leaves the counter unchanged and gets its number from Load.
        /// </summary>
        public Face(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public Face(Payload payload, List<int> indices, Surface surface)
            : base(payload, indices)
        {
            mSurface = surface;
            mFaceId = sNextFaceId++;
        }

        public override Surface Surface
        {
            get { return mSurface; }
        }

        /// <summary>
        /// The number that tells the face apart in the picks of its body.
        /// </summary>
        public uint FaceId
        {
            get { return mFaceId; }
        }

        public Edges Edges
        {
            get { return mEdges; }
        }

        public IEnumerable<Edge> EdgeEnumerator
        {
            get { return mEdges; }
        }

        /// <summary>
        /// Adds an edge to the face's boundary; the edge learns its face.
        /// </summary>
        public void Add(Edge edge)
        {
            // A duplicate edge is ignored. Otherwise the link is made both ways, and Edge.AddFace
            // also ignores a face it already has.
            if (!mEdges.Contains(edge))
            {
                mEdges.Add(edge);
                edge.AddFace(this);
            }
        }

        public override void Save(IStorageContext context)
        {
            // Pushes Mesh around the base data, and Mesh.Save then pushes its own
            // StorageObjectIdentified inside it.
            context.CurrentStream.PushBase("Mesh");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveEntity3d("Surface", mSurface);
            context.CurrentStream.SaveUInt32("FaceId", mFaceId);
        }

        public override void Load(IStorageContext context)
        {
            // Unlike the other Load methods, this one reads its own fields with no version check.
            context.CurrentStream.PushBase("Mesh");
            base.Load(context);
            context.CurrentStream.PopBase();
            Entity3d surface;
            context.CurrentStream.LoadEntity3d("Surface", out surface);
            // A stored entity that is not a Surface leaves mSurface null.
            mSurface = surface as Surface;
            context.CurrentStream.LoadUInt32("FaceId", out mFaceId);
        }
    }

    /// <summary>
    /// A line of a body that bounds no face, such as a sketch line or a wire.
    /// </summary>
    public class Line : Entity, IDisplayNode
    {
        private Curve3d mCurve;
        private IStorageObject mGraphicsCache;

        public IStorageObject GraphicsCache
        {
            get { return mGraphicsCache; }
            set { mGraphicsCache = value; }
        }

        public IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return null; }
        }

        public Line(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public Line(IStorageProvider provider, Curve3d curve)
            : base(provider)
        {
            mCurve = curve;
        }

        public Curve3d Curve
        {
            get { return mCurve; }
        }

        public override void Save(IStorageContext context)
        {
            // Writes the same base name that Body and Mesh use, so the base part is stored the
            // same way.
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveEntity3d("Curve", mCurve);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();
            Entity3d curve;
            context.CurrentStream.LoadEntity3d("Curve", out curve);
            // A stored entity that is not a Curve3d leaves the curve null, and the graphics
            // factory then skips the line.
            mCurve = curve as Curve3d;
        }
    }

    /// <summary>
    /// An edge of a body's boundary: a line between the faces it bounds.
    /// </summary>
    public class Edge : Line
    {
        /// <summary>
        /// Filled only through Face.Add, because AddFace is internal.
        /// </summary>
        private List<Face> mFaces = new List<Face>();

        public Edge(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public Edge(IStorageProvider provider, Curve3d curve)
            : base(provider, curve)
        {
        }

        public IEnumerable<Face> FaceEnumerator
        {
            get { return mFaces; }
        }

        internal void AddFace(Face face)
        {
            // A face already listed is not added twice.
            if (!mFaces.Contains(face))
                mFaces.Add(face);
        }
    }
}
