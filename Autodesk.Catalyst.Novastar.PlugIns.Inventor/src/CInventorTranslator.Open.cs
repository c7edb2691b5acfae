/*
 * Reads documents opened through a conversion server into the illustration model, and later brings
 * that model back in line with the file. Open and Update both get the file from OpenSource, which
 * starts the server and opens the file, reporting any failure as null. Open reads the top document
 * into the context's current definition with ReadDefinition, which recurses through occurrences
 * and caches each source document, so a shared part becomes one definition. Import runs Open
 * hidden and returns the opened document's active instance. Update walks the existing definitions
 * by instance to the one whose recorded file is the opened file, replaces its bodies and
 * reconciles its instances with the occurrences by name, reporting each change as a path of
 * instances from the top.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.Inventor
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using Autodesk.Catalyst.Components.Body.Objects;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Interfaces.Framework;
    using Autodesk.Catalyst.Components.Interfaces.Outcomes;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
    using Autodesk.Catalyst.Novastar.Components.Documents.Utilities;
    using Autodesk.Catalyst.Novastar.PlugIns.Providers.Inventor;
    using Autodesk.Catalyst.Novastar.Toolkits.InventorOnlyModule;
    using InventorServer = global::Inventor.InventorServer;
    using ServerDocument = global::Inventor.ServerDocument;
    using ServerMesh = global::Inventor.ServerMesh;
    using ServerOccurrence = global::Inventor.ServerOccurrence;
    using Material = Autodesk.Catalyst.Components.Interfaces.Core.Material;

    /// <summary>
    /// Reads Inventor parts and assemblies through the host program's conversion server: each
    /// document becomes a component definition, once, with its meshes as bodies and its occurrences
    /// as placed instances, and remembers its file for updates.
    /// </summary>
    public partial class CInventorTranslator
    {
        public virtual TranslatorCapabilities Capabilities
        {
            // Both flags are set, so the translator serves opening and importing.
            get { return TranslatorCapabilities.FileOpen3D | TranslatorCapabilities.FileImport3D; }
        }

        public virtual string FileFilterDescription
        {
            get { return "Inventor Files (*.iam;*.ipt)"; }
        }

        public virtual string FileFilterExtensions
        {
            get { return "*.iam;*.ipt"; }
        }

        /// <summary>
        /// Shows the options; true when they were confirmed naming a project file that does not
        /// exist, so that they are asked again.
        /// </summary>
        private bool ShowOpenOptions(InventorOptionsForm dialog)
        {
            // Cancelling the dialog or leaving the project file empty gives false.
            return dialog.ShowDialog() == DialogResult.OK
                && !string.IsNullOrEmpty(dialog.ProjectFile)
                && !File.Exists(dialog.ProjectFile);
        }

        /// <summary>
        /// ITranslatorOpen::Open
        /// </summary>
        public virtual TranslatorOpenResults Open(TranslatorOpenOptions options)
        {
            // Results start as failed; a file the server cannot open returns them unchanged, with
            // the error already reported by OpenSource.
            TranslatorOpenResults results = new TranslatorOpenResults(false);
            ServerDocument source = OpenSource(options.FileName);
            if (source == null)
            {
                return results;
            }

            // BeginTranslation and EndTranslation bracket the read, and the context is disposed
            // when the using block ends.
            using (TranslatorContext context = new TranslatorContext(m_application, options, results))
            {
                context.BeginTranslation();
                // The top document fills the context's current definition instead of a new one.
                ReadDefinition(context, source, context.GetCurrentComponentDefinition());
                context.EndTranslation();
            }

            // Success is set only after the read completes; an exception from ReadDefinition
            // leaves this method without returning results.
            results.Succeeded = true;
            return results;
        }

        /// <summary>
        /// ITranslatorImport::Import: the file is read hidden and handed to the target document.
        /// </summary>
        public virtual TranslatorImportResults Import(TranslatorImportOptions options)
        {
            TranslatorOpenOptions openOptions = CreateOpenOptions();
            openOptions.FileName = options.FileName;
            // The import reads the file without showing it, and relies on Open having produced at
            // least one document.
            openOptions.OpenVisibly = false;
            TranslatorOpenResults opened = Open(openOptions);
            if (!opened.Succeeded)
            {
                return new TranslatorImportResults(false);
            }

            IllustrationDocument document = (IllustrationDocument)opened.Documents[0];
            ComponentInstance top = document.ActiveComponentInstance;
            // With no target given, the opened document itself is the target.
            return new TranslatorImportResults(true, top, options.Target ?? document);
        }

        /// <summary>
        /// ITranslatorUpdate::Update: every definition of the document read from the file is made
        /// like the file again: its bodies are read anew, instances of occurrences that are gone are
        /// removed, new occurrences are added and moved ones placed again.
        /// </summary>
        public virtual TranslatorUpdateResults Update(TranslatorUpdateOptions options)
        {
            TranslatorUpdateResults results = new TranslatorUpdateResults(false);
            IllustrationDocument document = options.Document as IllustrationDocument;
            ServerDocument source = OpenSource(options.FileName);
            if (document == null || source == null)
            {
                return results;
            }

            // Maps each source document to its updated definition, so new occurrences of the same
            // document share one child definition.
            Dictionary<ServerDocument, ComponentDefinition> definitions = new Dictionary<ServerDocument, ComponentDefinition>();
            // The walk starts at the top-level definition with an empty instance path and an empty
            // visited set.
            UpdateDefinitions(document, document.GetTopLevelComponentDefinition(), new List<ComponentInstance>(), source, definitions, results, new HashSet<ComponentDefinition>());
            results.Documents.Add(document);
            results.Succeeded = true;
            return results;
        }

        private static ServerDocument OpenSource(string fileName)
        {
            try
            {
                // The server is started before every open; any exception from starting or opening
                // is reported and turned into null.
                InventorOnlyModule.InventorServerAuthor.StartInventorServer();
                return InventorServer.Open(fileName);
            }
            catch (Exception exception)
            {
                OutcomeManager.Instance.AddExceptioin(exception);
                return null;
            }
        }

        /// <summary>
        /// The definition read from the document, once (the file's own into the given definition,
        /// that of the model).
        /// </summary>
        private static ComponentDefinition ReadDefinition(TranslatorContext context, ServerDocument source, ComponentDefinition into = null)
        {
            // A source document that was already read returns its cached definition, so a part
            // used by many occurrences is read once.
            ComponentDefinition definition = context.QueryCatalystEntity(source) as ComponentDefinition;
            if (definition != null)
            {
                return definition;
            }

            // Only the top call passes a definition to fill; every nested document gets a new
            // definition in the embedded document.
            definition = into ?? context.GetEmbedDoc().CreateComponentDefinition();
            // Without a display name, the file name without its extension is used: "bracket.ipt"
            // becomes "bracket".
            definition.Name = source.DisplayName ?? Path.GetFileNameWithoutExtension(source.FullFileName);
            // Assemblies get assembly information and parts get plain information, both bound to
            // the definition's storage provider.
            ComponentDefinitionInformation information = source.IsAssembly ? new AssemblyComponentDefinitionInformation(definition._StorageProvider) : new ComponentDefinitionInformation(definition._StorageProvider);
            Record(information, source.FullFileName);
            definition.ProviderInformation = information;
            // Caching before the bodies and occurrences are read means a document reached again
            // during the recursion gets this definition instead of a second read.
            context.CacheCatalystEntity(source, definition);
            ReadBodies(context.GetEmbedDoc(), definition, source);
            foreach (ServerOccurrence occurrence in source.Occurrences)
            {
                // The child definition is read or looked up first, and the instance placing it is
                // then added to this definition.
                AddInstance(context.GetEmbedDoc(), definition, occurrence, ReadDefinition(context, occurrence.Definition));
            }
            return definition;
        }

        /// <summary>
        /// The file a definition is read from and the time it was written then (zero for a file
        /// not on disk), against which its file status is checked.
        /// </summary>
        private static void Record(ComponentDefinitionInformation information, string fileName)
        {
            information.FullFileName = fileName;
            // The write time is stored as a UTC file time, in 100-nanosecond ticks.
            information.SourceFileLastModifyTimeUtc = File.GetLastWriteTimeUtc(fileName).ToFileTimeUtc();
        }

        private static ComponentInstance AddInstance(IllustrationDocument document, ComponentDefinition parent, ServerOccurrence occurrence, ComponentDefinition child)
        {
            // The instance takes the occurrence's name, which Update later uses to match instances
            // with occurrences, and the child definition's name as its number.
            ComponentInstance instance = parent.ReferencedComponentInstances.Add(child);
            instance.Name = occurrence.Name;
            instance.Number = child.Name;
            instance.ChildToParentTransform = Transform(occurrence);
            return instance;
        }

        private static Matrix3d Transform(ServerOccurrence occurrence)
        {
            Matrix3d transform = new Matrix3d();
            // The occurrence's transformation values are loaded into the matrix in row-major
            // order.
            transform.setRowMajor(occurrence.Transformation);
            return transform;
        }

        private static void ReadBodies(IllustrationDocument document, ComponentDefinition definition, ServerDocument source)
        {
            // Each server mesh becomes its own body holding one payload and one mesh.
            foreach (ServerMesh sourceMesh in source.Meshes)
            {
                Body body = new Body(definition.Bodies);
                definition.Bodies.Add(body);
                Payload payload = new Payload(body);
                // The flat float list is read in threes, and a trailing one or two values are
                // dropped: 10 floats give points at 0, 3 and 6, and the loop stops at 9 because 11
                // is not below 10.
                for (int i = 0; i + 2 < sourceMesh.Vertices.Count; i += 3)
                {
                    payload.Coordinates.Add(new Point3f(sourceMesh.Vertices[i], sourceMesh.Vertices[i + 1], sourceMesh.Vertices[i + 2]));
                }
                // Normals are grouped the same way, independently of the vertices.
                for (int i = 0; i + 2 < sourceMesh.Normals.Count; i += 3)
                {
                    payload.Normals.Add(new Vector3f(sourceMesh.Normals[i], sourceMesh.Normals[i + 1], sourceMesh.Normals[i + 2]));
                }
                body.Payloads.Add(payload);
                // The indices are copied as given and refer to the payload's coordinates.
                Mesh mesh = new Mesh(payload, new List<int>(sourceMesh.Indices));
                Material material = new Material(document.Materials);
                material.DiffuseColor = Color.FromArgb(sourceMesh.Color);
                // The mesh takes whatever material UseSimilar returns for the new one, not the new
                // material itself.
                mesh.Material = document.Materials.UseSimilar(material);
                body.Meshes.Add(mesh);
            }
        }

        private static void UpdateDefinitions(IllustrationDocument document, ComponentDefinition definition, List<ComponentInstance> path, ServerDocument source, Dictionary<ServerDocument, ComponentDefinition> definitions, TranslatorUpdateResults results, HashSet<ComponentDefinition> visited)
        {
            // Each definition is handled at most once, even when many instances reach it, and a
            // definition that reaches itself again stops here.
            if (!visited.Add(definition))
            {
                return;
            }

            ComponentDefinitionInformation information = definition.ProviderInformation as ComponentDefinitionInformation;
            // The recorded file is compared with the opened one ignoring case; a matching
            // definition is updated and its subtree is not walked further.
            if (information != null && string.Equals(information.FullFileName, source.FullFileName, StringComparison.OrdinalIgnoreCase))
            {
                // Recording again refreshes the stored write time, against which the file status
                // is checked.
                Record(information, source.FullFileName);
                UpdateDefinition(document, definition, path, source, definitions, results);
                return;
            }

            // The loop runs over a copy of the instance list, not the live collection.
            foreach (ComponentInstance instance in new List<ComponentInstance>(definition.ReferencedComponentInstances))
            {
                if (instance.Child != null)
                {
                    // The path holds the instances from the top down to the current definition;
                    // removing the last one after the call keeps it right for the next sibling.
                    path.Add(instance);
                    UpdateDefinitions(document, instance.Child, path, source, definitions, results, visited);
                    path.RemoveAt(path.Count - 1);
                }
            }
        }

        private static void UpdateDefinition(IllustrationDocument document, ComponentDefinition definition, List<ComponentInstance> path, ServerDocument source, Dictionary<ServerDocument, ComponentDefinition> definitions, TranslatorUpdateResults results)
        {
            // The updated definition is recorded under its source, so new occurrences of the same
            // document reuse it.
            definitions[source] = definition;
            // The bodies are removed from a copy of the list, so the collection is not changed
            // while it is enumerated, and are then read again from the file.
            foreach (Body body in new List<Body>(definition.Bodies))
            {
                definition.Bodies.Remove(body);
            }
            ReadBodies(document, definition, source);

            // The instances are snapshotted before any removal or addition; the second loop looks
            // instances up by name in this snapshot only.
            List<ComponentInstance> instances = new List<ComponentInstance>(definition.ReferencedComponentInstances);
            foreach (ComponentInstance instance in instances)
            {
                if (!source.Occurrences.Exists(occurrence => occurrence.Name == instance.Name))
                {
                    // The path is built before the instance is removed from the definition.
                    results.RemovedInstances.Add(PathTo(path, instance));
                    definition.ReferencedComponentInstances.Remove(instance);
                }
            }

            foreach (ServerOccurrence occurrence in source.Occurrences)
            {
                // Find returns the first instance with the occurrence's name; the removed
                // instances are never found, because their names match no occurrence.
                ComponentInstance instance = instances.Find(existing => existing.Name == occurrence.Name);
                if (instance == null)
                {
                    ComponentDefinition child;
                    // A new child definition gets its name, its file record and its bodies from
                    // the occurrence's document, and is stored under that document for later
                    // occurrences.
                    if (!definitions.TryGetValue(occurrence.Definition, out child))
                    {
                        child = document.CreateComponentDefinition();
                        child.Name = occurrence.Definition.DisplayName;
                        ComponentDefinitionInformation information = new ComponentDefinitionInformation(child._StorageProvider);
                        Record(information, occurrence.Definition.FullFileName);
                        child.ProviderInformation = information;
                        definitions[occurrence.Definition] = child;
                        ReadBodies(document, child, occurrence.Definition);
                    }
                    results.AddedInstances.Add(PathTo(path, AddInstance(document, definition, occurrence, child)));
                }
                else if (!instance.ChildToParentTransform.Equals(Transform(occurrence)))
                {
                    instance.ChildToParentTransform = Transform(occurrence);
                    results.ChangedInstances.Add(PathTo(path, instance));
                }
            }
        }

        /// <summary>
        /// The instances on the path are pushed from the top down, then the instance itself: path
        /// [A, B] and instance C give A, B, C.
        /// </summary>
        private static PathedStorageObject PathTo(List<ComponentInstance> path, ComponentInstance instance)
        {
            PathedStorageObject pathed = new PathedStorageObject(instance._StorageProvider);
            foreach (ComponentInstance item in path)
            {
                pathed.Push(item);
            }
            pathed.Push(instance);
            return pathed;
        }
    }
}
