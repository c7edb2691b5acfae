/*
 * Translates a drawing database into component definitions, and separately into 2D view data.
 * Import walks a block's entities recursively, carrying an accumulated transform. Depending on
 * mUseBlocks, inserts either become instances of definitions cached per block in the context or
 * are flattened into the caller's definition. Materials are likewise cached per layer in the
 * context, so every entity of a layer shares one. ReadView walks the same insert tree but always
 * flattens it and collects lines only.
 */
using System.Collections.Generic;
using System.Linq;

using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Utilities;
using Autodesk.Catalyst.Novastar.PlugIns.Providers.Views;
using RealDWG;

namespace Autodesk.Catalyst.Novastar.PlugIns.DWG
{
    /// <summary>
    /// Makes components of the blocks of a drawing: the solids as meshes and the lines as lines of
    /// one body per definition, in the colour of their layer; the entities of a layer that is off
    /// are left out. A block that is inserted becomes, with blocks, one definition shared by an
    /// instance per insert, and else its entities laid out in place.
    /// </summary>
    internal class CDwgImporter
    {
        private readonly TranslatorContext mContext;
        private readonly DwgDatabase mDatabase;
        private readonly bool mUseBlocks;

        public CDwgImporter(TranslatorContext context, DwgDatabase database, bool useBlocks)
        {
            mContext = context;
            mDatabase = database;
            mUseBlocks = useBlocks;
        }

        /// <summary>
        /// The block of a layout, or a block, of the name; the model space when no name is given.
        /// </summary>
        public static DwgBlock FindViewBlock(DwgDatabase database, string viewName)
        {
            // An empty or null name selects the model space. A name matching a layout switches to
            // that layout's block; any other name is taken as a block name, giving null when no
            // such block exists.
            string blockName = string.IsNullOrEmpty(viewName) ? DwgDatabase.ModelSpace : viewName;
            DwgLayout layout = database.Layouts.FirstOrDefault(l => l.Name == viewName);
            if (layout != null)
            {
                blockName = layout.Block;
            }
            DwgBlock block;
            return database.Blocks.TryGetValue(blockName, out block) ? block : null;
        }

        /// <summary>
        /// Imports the block into the definition; false when nothing came of it.
        /// </summary>
        public bool Import(DwgBlock block, ComponentDefinition definition)
        {
            // Starts from the identity, so the block's entities land in the definition in the
            // block's own coordinates.
            ImportBlock(block, definition, Matrix3d.Identity);
            ModuleGlobals.CoalesceAllBodies(definition);
            return !ModuleGlobals.IsEmptyDefinition(definition);
        }

        private void ImportBlock(DwgBlock block, ComponentDefinition definition, Matrix3d transform)
        {
            foreach (DwgEntity entity in block.Entities)
            {
                DwgLayer layer = mDatabase.GetLayer(entity.Layer);
                // Entities on layers the database does not know are kept, but they get no
                // material.
                if (layer != null && layer.IsOff)
                {
                    continue;
                }

                DwgInsert insert = entity as DwgInsert;
                if (insert != null)
                {
                    DwgBlock child;
                    if (!mDatabase.Blocks.TryGetValue(insert.Block, out child))
                    {
                        continue;
                    }
                    // Only the insert's position is used, as a translation. Composed as transform
                    // * placement, an insert at (10, 0, 0) inside one at (0, 5, 0) puts the inner
                    // block's origin at (10, 5, 0).
                    Matrix3d placement = new Matrix3d(new Vector3d(insert.Position.X, insert.Position.Y, insert.Position.Z));
                    if (mUseBlocks)
                    {
                        ComponentDefinition blockDefinition = GetBlockDefinition(child);
                        // A block that yields nothing gets no instance, though its empty
                        // definition stays cached.
                        if (!ModuleGlobals.IsEmptyDefinition(blockDefinition))
                        {
                            ComponentInstance instance = definition.ReferencedComponentInstances.Add(blockDefinition, transform * placement);
                            instance.Name = child.Name;
                        }
                    }
                    else
                    {
                        // Without blocks, the child's entities are copied into this definition,
                        // moved by the accumulated transform.
                        ImportBlock(child, definition, transform * placement);
                    }
                    continue;
                }

                // The definition's single body is created on the first non-insert entity, whatever
                // kind that entity is.
                Body body = GetBody(definition);
                DwgMesh mesh = entity as DwgMesh;
                if (mesh != null)
                {
                    Payload payload = new Payload(body);
                    // Mesh points are moved by the accumulated transform and narrowed to single
                    // precision.
                    payload.Coordinates = mesh.Points.Select(p => ToPoint3f(transform.transform(ToPoint3d(p)))).ToList();
                    body.Payloads.Add(payload);
                    Mesh bodyMesh = new Mesh(payload, new List<int>(mesh.Faces));
                    bodyMesh.Material = GetMaterial(layer);
                    body.Meshes.Add(bodyMesh);
                }

                DwgLine line = entity as DwgLine;
                if (line != null)
                {
                    foreach (LineSeg3d segment in Segments(line, transform))
                    {
                        body.Lines.Add(new Line(body._StorageProvider, segment));
                    }
                }
            }
        }

        private ComponentDefinition GetBlockDefinition(DwgBlock block)
        {
            ComponentDefinition definition = mContext.QueryCatalystEntity(block) as ComponentDefinition;
            if (definition == null)
            {
                definition = mContext.GetEmbedDoc().CreateComponentDefinition();
                definition.Name = block.Name;
                // The definition is cached before the import so that a block inserted inside
                // itself finds this still-empty definition instead of recursing without end; that
                // empty definition then gets no instance.
                mContext.CacheCatalystEntity(block, definition);
                Import(block, definition);
            }
            return definition;
        }

        private Body GetBody(ComponentDefinition definition)
        {
            Body body = definition.Bodies.FirstOrDefault();
            if (body == null)
            {
                body = new Body(definition.Bodies);
                definition.Bodies.Add(body);
            }
            return body;
        }

        private Material GetMaterial(DwgLayer layer)
        {
            if (layer == null)
            {
                return null;
            }
            // Each layer has one material, made on first use with the layer's colour and reused by
            // every later entity on that layer.
            Material material = mContext.QueryCatalystEntity(layer) as Material;
            if (material == null)
            {
                material = new Material(mContext.GetEmbedDoc().Materials);
                material.DiffuseColor = layer.Color;
                mContext.CacheCatalystEntity(layer, material);
            }
            return material;
        }

        /// <summary>
        /// The 2D view data of the named view: the drawing's layers, and the lines of the view's
        /// block (inserts laid out in place) on them; layers that no line is on are dropped.
        /// </summary>
        public static ViewDataModel ReadView(IStorageProvider provider, DwgDatabase database, string file, string viewName)
        {
            DwgBlock block = FindViewBlock(database, viewName);
            if (block == null)
            {
                return null;
            }
            ViewDataModel model = new ViewDataModel(provider, file);
            foreach (DwgLayer layer in database.Layers)
            {
                // Every layer is added first, visible unless it is off; CleanLayers then drops the
                // layers no line marked as used.
                model.AddLayer(new ViewLayerData(provider, layer.Name, "", layer.Color, layer.LineWeight, layer.LineType, !layer.IsOff, 1.0f));
            }
            ViewBlockData viewBlock = new ViewBlockData(model, viewName, "", true);
            AddViewEntities(database, model, viewBlock, block, Matrix3d.Identity);
            model.SetBlock(viewBlock);
            model.CleanLayers();
            return model;
        }

        private static void AddViewEntities(DwgDatabase database, ViewDataModel model, ViewBlockData viewBlock, DwgBlock block, Matrix3d transform)
        {
            foreach (DwgEntity entity in block.Entities)
            {
                DwgInsert insert = entity as DwgInsert;
                DwgBlock child;
                // Unlike ImportBlock, this walk keeps entities on layers that are off and always
                // flattens inserts; inserts of unknown blocks are passed over.
                if (insert != null && database.Blocks.TryGetValue(insert.Block, out child))
                {
                    Matrix3d placement = new Matrix3d(new Vector3d(insert.Position.X, insert.Position.Y, insert.Position.Z));
                    AddViewEntities(database, model, viewBlock, child, transform * placement);
                }

                DwgLine line = entity as DwgLine;
                ViewLayerData layer = model.GetLayer(entity.Layer);
                // Entities that are not lines, or whose layer name is not among the model's
                // layers, add nothing.
                if (line == null || layer == null)
                {
                    continue;
                }
                List<LineSeg3d> segments = Segments(line, transform);
                foreach (LineSeg3d segment in segments)
                {
                    viewBlock.ExtendBounds(segment.start);
                    viewBlock.ExtendBounds(segment.end);
                }
                // Marking the layer used is what keeps it through CleanLayers.
                layer.IsUsed = true;
                viewBlock.AddEntity(new ViewEntityData(segments, layer, CustomStyle.None, layer.Color, layer.LineWeight));
            }
        }

        private static List<LineSeg3d> Segments(DwgLine line, Matrix3d transform)
        {
            List<LineSeg3d> segments = new List<LineSeg3d>();
            // A polyline of n points gives n - 1 segments, each from a point to the next: three
            // points give two segments, and fewer than two give none.
            for (int i = 1; i < line.Points.Count; i++)
            {
                segments.Add(new LineSeg3d(transform.transform(ToPoint3d(line.Points[i - 1])), transform.transform(ToPoint3d(line.Points[i]))));
            }
            return segments;
        }

        private static Point3d ToPoint3d(DwgPoint point)
        {
            return new Point3d(point.X, point.Y, point.Z);
        }

        private static Point3f ToPoint3f(Point3d point)
        {
            return new Point3f((float)point.x, (float)point.y, (float)point.z);
        }
    }
}
