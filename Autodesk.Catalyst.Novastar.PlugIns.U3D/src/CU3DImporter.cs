/*
 * Imports a U3D file into an embedded illustration document. Nodes are read in file order. A node
 * with no model, or whose parent name is not yet known, becomes a new component instance placed by
 * its transform under the parent's definition or the current one, and is remembered by name. A
 * model node under a known parent adds its mesh to that parent's definition, and its own transform
 * is not used. Results are filled in only when translation finishes without an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Utilities;
using U3D;

/// <summary>
/// Reads a U3D scene through the SDK hidden into the target illustration, as its asset: a group
/// node becomes a component instance placed by its transform, a model node a mesh of its parent's
/// component in the model's colour; a model node in the world (an arrow) is a component of its own.
/// </summary>
internal class CU3DImporter
{
    private readonly Application mApplication;
    private readonly TranslatorOpenOptions mOpenOptions;
    private readonly TranslatorImportResults mResults;

    public CU3DImporter(Application application, TranslatorImportOptions options, TranslatorImportResults results)
    {
        mApplication = application;
        // Only the file name carries over from the import options.
        mOpenOptions = new TranslatorOpenOptions { FileName = options.FileName, OpenVisibly = false };
        mResults = results;
    }

    public void Import()
    {
        TranslatorOpenResults openResults = new TranslatorOpenResults(false);
        using (TranslatorContext context = new TranslatorContext(mApplication, mOpenOptions, openResults))
        {
            try
            {
                U3DScene scene = U3DScene.Read(mOpenOptions.FileName);
                // An empty scene reports a no-geometry error and leaves the results untouched.
                if (scene.Nodes.Count == 0)
                {
                    context.ReportNoGeometryError();
                    return;
                }
                IllustrationDocument document = context.GetEmbedDoc();
                context.BeginTranslation();
                Dictionary<string, ComponentInstance> instances = new Dictionary<string, ComponentInstance>();
                // ToDictionary throws when two models share one name, which ends the import
                // through the catch below.
                Dictionary<string, U3DMesh> models = scene.Models.ToDictionary(model => model.Name);
                foreach (U3DNode node in scene.Nodes)
                {
                    ComponentInstance parent;
                    // A top-level node's null or empty parent name finds no instance, so the node
                    // lands in the current component definition. A parent listed after its child
                    // is not found either.
                    instances.TryGetValue(node.Parent ?? "", out parent);
                    if (node.Model == null || parent == null)
                    {
                        ComponentDefinition definition = document.CreateComponentDefinition();
                        Matrix3d transform = new Matrix3d(true);
                        transform.setRowMajor(node.Transform);
                        parent = (parent != null ? parent.Child : context.GetCurrentComponentDefinition()).ReferencedComponentInstances.Add(definition, transform);
                        parent.Name = node.Name;
                        // A later node with the same name replaces the earlier one here, so
                        // children that follow attach to the later one.
                        instances[node.Name] = parent;
                    }
                    U3DMesh model;
                    // A model node whose model is missing from the scene adds nothing. A model
                    // node without a known parent is given a new instance first, and then the
                    // mesh.
                    if (node.Model != null && models.TryGetValue(node.Model, out model))
                        AddMesh(document, parent.Child, model);
                }
                context.EndTranslation();
                document.ProcessOverrides();

                mResults.Succeeded = true;
                mResults.Document = document;
                mResults.Documents.Add(document);
                mResults.ComponentInstance = context.GetCurrentComponentInstance();
            }
            catch (Exception ex)
            {
                OutcomeManager.Instance.AddExceptioin(ex);
            }
        }
    }

    private static void AddMesh(IllustrationDocument document, ComponentDefinition definition, U3DMesh model)
    {
        // All meshes of a definition go into its first body, which is created on first use; each
        // mesh still gets its own payload and material.
        Body body = definition.Bodies.FirstOrDefault();
        if (body == null)
        {
            body = new Body(definition.Bodies);
            definition.Bodies.Add(body);
        }
        Payload payload = new Payload(body);
        // Positions are read three at a time as x, y, z, and a trailing one or two values are
        // dropped; for example, 7 values give 2 points.
        for (int i = 0; i + 2 < model.Positions.Length; i += 3)
            payload.Coordinates.Add(new Point3f(model.Positions[i], model.Positions[i + 1], model.Positions[i + 2]));
        body.Payloads.Add(payload);
        Mesh mesh = new Mesh(payload, model.Faces.ToList());
        Material material = new Material(document.Materials);
        material.DiffuseColor = model.Color;
        mesh.Material = material;
        body.Meshes.Add(mesh);
    }
}
