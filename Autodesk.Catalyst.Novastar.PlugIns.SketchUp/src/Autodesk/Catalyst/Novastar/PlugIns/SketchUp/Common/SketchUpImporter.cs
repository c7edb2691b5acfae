/*
 * Translates a SketchUp file into the active Catalyst document. It asks an external converter
 * object to dump the file as XML, deserializes that XML into the SketchUpServer model classes, and
 * rebuilds the model's component tree as component definitions, instances, bodies, meshes and
 * materials. Import wraps DoImport with a busy cursor and a progress step. DoImport runs the
 * converter through reflection, reads the dump, and recurses through ImportMeshComponentInstance
 * from the model root. It then walks the same tree again in CommitComponentInstanceOverrides to
 * record visibility. The translator context carries the shared state: instances pushed and popped
 * around each child, a cache from SketchUp objects to Catalyst entities, and nested progress step
 * lengths that are pushed and popped in pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Novastar.Components.Documents.Utilities;
using Autodesk.Catalyst.UI.Common.Utility;
using Autodesk.Catalyst.Components.Model.Objects;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Components.Interfaces.Core;
using System.Diagnostics;
using System.Drawing;
using System.Xml.Serialization;
using System.IO;

namespace Autodesk.Catalyst.Novastar.PlugIns.SketchUp.Common
{
    class SketchUpImporter
    {
        private static readonly Guid SKETCHUP_IMPORTER_CLSID = new Guid("D3F06C68-700D-448B-9326-5DF388BE76C3");
        /// <summary>
        /// mImporterType and mImporter are static, so every SketchUpImporter shares them;
        /// InitSketchUpImporter sets both at the start of every import, and DoImport sets mImporter
        /// back to null when it finishes or finds no dump file.
        /// </summary>
        private static Type mImporterType = null;
        private static object mImporter = null;
        private Application mApplication = null;
        private TranslatorOpenOptions mOpenOptions = null;
        private TranslatorOpenResults mOpenResults = null;
        private TranslatorContext mContext = null;
        /// <summary>
        /// Model read from the dump; GetMeshComponent searches its component list, so it must be
        /// set before the recursive import starts.
        /// </summary>
        private SketchUpServer.SketchUpModel mActiveMeshModel = null;
        public SketchUpImporter(Application application, TranslatorOpenOptions openOptions,
            TranslatorOpenResults results)
        {
            mApplication = application;
            mOpenOptions = openOptions;
            mOpenResults = results;
            // One context is built per importer from the same application, options and results,
            // and every later step of the import works through it.
            mContext = new TranslatorContext(mApplication, openOptions, results);
        }

        public bool Import()
        {
            // Pushes a total step length of 10000 for the whole import; DoImport splits it into
            // three tenths for loading, six tenths for translation and one tenth for finishing,
            // and the pop after DoImport returns restores the previous length.
            mContext.PushStepLength(10000);
            AnimatedBusyCursor busyCursor = new AnimatedBusyCursor(mApplication.ActiveDocument);
            busyCursor.Start();

            bool bReVal = DoImport();

            busyCursor.Stop();
            mContext.PopStepLength();

            return bReVal;
        }

        private bool DoImport()
        {
            InitSketchUpImporter();
            // InitSketchUpImporter leaves both statics null on any failure, so this check ends the
            // import before any file is touched.
            if (mImporter == null || mImporterType == null)
                return false;

            // The returned path names the XML dump written by the converter; null (the converter
            // threw) and an empty string both count as no geometry.
            string strSketchUpFilePath = LoadDocumentInSketchUp(mOpenOptions.FileName);
            if (string.IsNullOrEmpty(strSketchUpFilePath) == true)
            {
                mContext.ReportNoGeometryError();
                mImporter = null;
                return false;
            }
            // Charges three tenths of the current step length for the load: if the current length
            // is 10000, one step of 3000.
            mContext.PushStepLength(mContext.GetCurrentStepLength() * 3 / 10);
            mContext.TakeOneStep();
            mContext.PopStepLength();

            try
            {
                // Opened read-only with read sharing; the using block disposes the stream even if
                // deserialization throws.
                using (FileStream loFileStream = new FileStream(strSketchUpFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    System.Xml.Serialization.XmlSerializer loSerializer = new System.Xml.Serialization.XmlSerializer(typeof(SketchUpServer.SketchUpModel));
                    mActiveMeshModel = loSerializer.Deserialize(loFileStream) as SketchUpServer.SketchUpModel;
                    loFileStream.Close();
                }
            }
            catch (System.Exception setException)
            {
                // A dump that fails to deserialize is deleted and the model cleared, so nothing
                // half-read is translated.
                File.Delete(strSketchUpFilePath);
                mActiveMeshModel = null;
                return false;
            }
            // Six tenths of the current step length covers translation, and that share is divided
            // again by the component count because ImportMeshComponentInstance takes one step per
            // component it defines: a current length of 10000 and 4 components gives 6000, then
            // 1500 per step.
            mContext.PushStepLength(mContext.GetCurrentStepLength() * 6 / 10);
            mContext.BeginTranslation();
            mContext.PushStepLength(mContext.GetCurrentStepLength() / (mActiveMeshModel.mComponents.Count));
            // The root's bodies go into whatever component definition the context treats as
            // current after BeginTranslation.
            ImportMeshComponentInstance(mActiveMeshModel.mRoot);
            mContext.PopStepLength();

            // Visibility is saved only after the whole tree exists, because each instance must
            // already be cached and all of its occurrence paths under the top-level definition
            // must be known.
            CommitComponentInstanceOverrides(mActiveMeshModel.mRoot);
            mContext.PopStepLength();

            // The final tenth covers ending the translation and applying the saved overrides;
            // ProcessOverrides runs after EndTranslation.
            mContext.PushStepLength(mContext.GetCurrentStepLength()/10);
            mContext.EndTranslation();
            mContext.GetEmbedDoc().ProcessOverrides();
            mContext.TakeOneStep();
            mContext.PopStepLength();

            // The dump is a temporary file and is removed once its contents are in the document.
            File.Delete(strSketchUpFilePath);
            mImporter = null;
            return true;
        }

        private static void InitSketchUpImporter()
        {
            try
            {
                // The server registered under this CLSID is the converter's stand-in, which carries
                // the same GUID; it is bound directly, as COM activation is not to be had here.
                mImporterType = typeof(SketchUpConverter.SketchUpImporter);
                mImporter = Activator.CreateInstance(mImporterType);
            }
            catch (Exception setException)
            {
                // Any exception, for example from the constructor, resets both statics and is only
                // traced, so DoImport sees null and returns false.
                mImporter = null;
                mImporterType = null;
                System.Diagnostics.Trace.WriteLine(setException.ToString());
            }
            finally
            {
                // Keeps the two statics null together whenever either one is null.
                if (mImporter == null || mImporterType == null)
                {
                    mImporter = null;
                    mImporterType = null;
                }
            }
        }

        private string LoadDocumentInSketchUp(string filepath)
        {
            try
            {
                object[] loArgs = new object[1];
                loArgs[0] = filepath;
                System.Reflection.ParameterModifier[] loParameterModifiers = new System.Reflection.ParameterModifier[1];
                loParameterModifiers[0] = new System.Reflection.ParameterModifier(1);
                loParameterModifiers[0][0] = false;
                // Calls DumpDocumentToFile by name through late binding, with the SketchUp path as
                // its only argument; the single ParameterModifier marks that argument as not
                // passed by reference, and the string result is the path of the XML dump.
                string loSketchUpPathName = (string)(mImporterType.InvokeMember("DumpDocumentToFile", System.Reflection.BindingFlags.InvokeMethod, null, mImporter, loArgs, loParameterModifiers, null, null));
                return loSketchUpPathName;
            }
            catch (Exception setException)
            {
                // Converter exceptions are traced and turned into a null path, which DoImport
                // reports as missing geometry.
                System.Diagnostics.Trace.WriteLine(setException.ToString());
            }
            return null;
        }

        /// <summary>
        /// Recursively import a SketchUp component instance
        /// </summary>
        private void ImportMeshComponentInstance(SketchUpServer.SketchUpComponentInstance meshCI)
        {
            
            // The component this instance refers to, found by ID in the deserialized model.
            SketchUpServer.SketchUpComponent loMeshComponent = GetMeshComponent(meshCI.mComponentID);
            // Cache component instance
            if (mContext.QueryCatalystEntity(meshCI) == null)
            {
                // Maps the SketchUp instance to the context's current Catalyst instance, only the
                // first time: for the root that is the instance current when translation begins,
                // for a child it is the one the caller pushed; CommitComponentInstanceOverrides
                // later reads this mapping.
                mContext.CacheCatalystEntity(meshCI, mContext.GetCurrentComponentInstance());
            }

            // If component has been defined, stop importing
            if (mContext.QueryCatalystEntity(loMeshComponent) != null)
            {
                // A component is cached only at the end of its own import, so a component shared
                // by several instances gets its bodies and children built once, and later
                // instances just reference the existing definition.
                return;
            }

            // There is no need to create a new component definition
            ComponentDefinition loCDef = mContext.GetCurrentComponentDefinition();

            // Import geometry
            foreach (SketchUpServer.SketchUpBody loMB in loMeshComponent.mBodies)
            {
                // Define a new geometry body
                Body body = new Body(loCDef.Bodies);
                loCDef.Bodies.Add(body);

                // Initialize vertices, normals & uv list
                List<Point3f> pntList = new List<Point3f>();
                List<Vector3f> vectList = new List<Vector3f>();
                List<Vector2f> uvList = new List<Vector2f>();

                // Add vertices
                for (int i = 0; i < loMB.mVertices.Count; i += 3)
                {
                    // Vertices are a flat list of coordinate triples: entries 0, 1, 2 form the
                    // first point and 3, 4, 5 the second; face indices address these points in
                    // that order.
                    float x = (float)(loMB.mVertices[i]);
                    float y = (float)(loMB.mVertices[i + 1]);
                    float z = (float)(loMB.mVertices[i + 2]);

                    Point3f vertex = new Point3f(x, y, z);
                    pntList.Add(vertex);
                }

                // Add normals
                for (int i = 0; i < loMB.mNormals.Count; i += 3)
                {
                    // Normals use the same flat triple layout as the vertices.
                    float x = (float)(loMB.mNormals[i]);
                    float y = (float)(loMB.mNormals[i + 1]);
                    float z = (float)(loMB.mNormals[i + 2]);

                    Vector3f normal = new Vector3f(x, y, z);
                    vectList.Add(normal);
                }

                // Add uv vectors
                for (int i = 0; i < loMB.mUVs.Count; i += 3)
                {
                    float x = (float)(loMB.mUVs[i]);
                    float y = (float)(loMB.mUVs[i + 1]);
                    float z = (float)(loMB.mUVs[i + 2]);

                    // UVs arrive as triples and are divided by their third value, with V negated:
                    // (2, 4, 2) becomes (1, -2).
                    Vector2f uv = new Vector2f(x / z, -y / z);
                    uvList.Add(uv);
                }

                // One payload per body holds all points, normals and texture coordinates; each
                // face below becomes its own mesh that indexes into it.
                Payload payload = new Payload(body);
                payload.Coordinates = pntList;
                payload.Normals = vectList;
                payload.TextureCoordinates = uvList;
                body.Payloads.Add(payload);

                foreach (SketchUpServer.SketchUpFace loMF in loMB.mFaces)
                {
                    List<int> indices = new List<int>();
                    // add indices
                    foreach (int index in loMF.mIndices)
                        indices.Add(index);

                    Mesh loV3MeshFace = new Mesh(payload, indices);
                    loV3MeshFace.TwoSided = true;
                    body.Meshes.Add(loV3MeshFace);

                    // If material exists, add material to the face
                    if (loMF.mMaterial != null)
                    {
                        Material loV3Material = new Material(
                            mContext.GetEmbedDoc().Materials
                            );
                        // The face colour, alpha included, feeds both ambient and diffuse, with
                        // black emissive and empty specular; opacity is taken separately from the
                        // face.
                        Color loV3Color = Color.FromArgb(loMF.mMaterial.A,
                            loMF.mMaterial.R,
                            loMF.mMaterial.G,
                            loMF.mMaterial.B);
                        loV3Material.AmbientColor = loV3Color;
                        loV3Material.DiffuseColor = loV3Color;
                        loV3Material.EmissiveColor = Color.Black;
                        loV3Material.SpecularColor = Color.Empty;
                        loV3Material.Opacity = loMF.mOpacity;
                        if (loMF.mMaterial.mTexture != null)
                        {
                            loV3Material.DiffuseTexture = mContext.ObtainImage(loMF.mMaterial.mTexture,false);
                        }
                        // The material returned by UseSimilar is the one assigned, and
                        // MaterialResolution.Embedded is set with it.
                        loV3MeshFace.Material = mContext.GetEmbedDoc().Materials.UseSimilar(loV3Material);
                        loV3MeshFace.MaterialResolution = MaterialResolution.Embedded;
                    }
                }

                // Coalesce runs once per body, after all of its meshes are added.
                body.Coalesce();
            }

            // Import component instance
            foreach (SketchUpServer.SketchUpComponentInstance loMCI in loMeshComponent.mComponentInstances)
            {
                // Set sketchup transform
                List<double> trans = new List<double>();
                // Copied into a list so its length can be checked below.
                foreach (double value in loMCI.mTransform)
                    trans.Add(value);

                SketchUpServer.SketchUpComponent loSubMeshComponent = GetMeshComponent(loMCI.mComponentID);
                ComponentDefinition loCatalystMeshComponent = mContext.QueryCatalystEntity(loSubMeshComponent) 
                    as ComponentDefinition;

                // No cached definition means this component has not been imported yet, so an empty
                // definition is created here; the recursive call below adds geometry to the
                // context's current definition after this instance is pushed.
                if (loCatalystMeshComponent == null)
                {
                    loCatalystMeshComponent = mContext.GetEmbedDoc().CreateComponentDefinition();
                    if (!string.IsNullOrEmpty(loSubMeshComponent.mName))
                    {
                        loCatalystMeshComponent.Name = loSubMeshComponent.mName;
                    }
                }

                // Create catalyst entity
                ComponentInstance loCatalystMeshCI = mContext.GetCurrentComponentDefinition()
                    .ReferencedComponentInstances.Add(loCatalystMeshComponent);
                // A new instance that already has a name gets ":0", ":1" and so on appended until
                // no sibling uses it; an unnamed one becomes ":0", then ":1", ":2".
                if(!string.IsNullOrEmpty(loCatalystMeshCI.Name))
                {
                    ResolveConflictedName(mContext.GetCurrentComponentDefinition(), loCatalystMeshCI);
                }
                else
                {
                    ResolveEmptyName(mContext.GetCurrentComponentDefinition(), loCatalystMeshCI);
                }
                // Pushed before recursing so the nested import caches the child against this
                // instance and builds under it; popped once the recursion returns.
                mContext.PushComponentInstace(loCatalystMeshCI);
                
                if (!string.IsNullOrEmpty(loMCI.mName))
                {
                    // A non-empty SketchUp instance name replaces the name chosen above.
                    loCatalystMeshCI.Name = loMCI.mName;
                }

                // Sixteen values are read as a row-major 4x4 child-to-parent matrix; any other
                // count gives the identity.
                if (trans.Count == 16)
                {
                    Matrix3d mat = new Matrix3d();
                    mat.setRowMajor(trans.ToArray());
                    loCatalystMeshCI.ChildToParentTransform = mat;
                }
                else
                {
                    loCatalystMeshCI.ChildToParentTransform = Matrix3d.Identity;
                }

                // Set mesh instance material
                if (loMCI.mMaterial != null)
                {
                    // Built like a face material but with the instance's opacity, and assigned to
                    // the instance itself.
                    Material loV3Material = new Material(
                        mContext.GetEmbedDoc().Materials
                        );
                    Color loV3Color = Color.FromArgb(loMCI.mMaterial.A,
                        loMCI.mMaterial.R,
                        loMCI.mMaterial.G,
                        loMCI.mMaterial.B);
                    loV3Material.AmbientColor = loV3Color;
                    loV3Material.DiffuseColor = loV3Color;
                    loV3Material.EmissiveColor = Color.Black;
                    loV3Material.SpecularColor = Color.Empty;
                    loV3Material.Opacity = loMCI.mOpacity;

                    if (loMCI.mMaterial.mTexture != null)
                    {
                        loV3Material.DiffuseTexture = mContext.ObtainImage(loMCI.mMaterial.mTexture,true);
                    }

                    loCatalystMeshCI.Material = mContext.GetEmbedDoc().Materials.UseSimilar(loV3Material);
                    loCatalystMeshCI.MaterialResolution = MaterialResolution.Embedded;
                }
                


                // Import rest of component instances recursively
                ImportMeshComponentInstance(loMCI);

                // Pop the catalyst component instance out
                mContext.PopComponentInstance();
            }


            // Caching the component after its children marks it as defined for any later instance;
            // TakeOneStep advances progress by one per-component step.
            mContext.CacheCatalystEntity(loMeshComponent, mContext.GetCurrentComponentDefinition());
            mContext.TakeOneStep();
        }

        void ResolveEmptyName(ComponentDefinition compDef, ComponentInstance ci)
        {
            // Gives an unnamed instance the first ":n" name free among the definition's other
            // instances: ":0" first, then, since the empty name is prefixed, ":1", ":2" and so on,
            // rescanning every referenced instance each round.
            int indexer = 1;
            string tempName = ":0";
            while (true)
            {
                bool conflicted = false;
                foreach (ComponentInstance instance in compDef.ReferencedComponentInstances)
                {
                    if (instance != ci && instance.Name == tempName)
                    {
                        conflicted = true;
                    }
                }
                if (!conflicted)
                {
                    if (tempName != null)
                    {
                        ci.Name = tempName;
                    }
                    break;
                }
                else
                {
                    tempName = ci.Name + ":" + indexer.ToString();
                    ++indexer;
                }
            }
        }

        void ResolveConflictedName(ComponentDefinition componentDefinition, ComponentInstance ci)
        {
            // Keeps the current name if no other instance of the definition uses it; otherwise the
            // suffix is always added to the original name, since ci.Name changes only once a free
            // name is found: with "Box" and "Box:0" taken, "Box" becomes "Box:1".
            int indexer = 0;
            string tempName = ci.Name;
            while (true)
            {
                bool conflicted = false;
                foreach (ComponentInstance instance in componentDefinition.ReferencedComponentInstances)
                {
                    if (instance != ci && instance.Name == tempName)
                        conflicted = true;
                }
                if (!conflicted)
                {
                    if (tempName != null)
                        ci.Name = tempName;
                    break;
                }
                else
                {
                    tempName = ci.Name + ":" + indexer.ToString();
                    ++indexer;
                }
            }
        }

        /// <summary>
        /// Linear search by ID through the model's components; returns null when none matches.
        /// </summary>
        private SketchUpServer.SketchUpComponent GetMeshComponent(string id)
        {
            foreach (SketchUpServer.SketchUpComponent meshComponent in mActiveMeshModel.mComponents)
            {
                if (meshComponent.mID.Equals(id))
                    return meshComponent;
            }

            return null;
        }

        /// <summary>
        /// Commit the overrides. 
        /// Visibility
        /// </summary>
        /// <param name="meshCI"></param>
        private void CommitComponentInstanceOverrides(SketchUpServer.SketchUpComponentInstance meshCI)
        {
            // The Catalyst instance cached for this SketchUp instance during the import.
            ComponentInstance loCatalystMeshCI = mContext.QueryCatalystEntity(meshCI) as ComponentInstance;

            Autodesk.Catalyst.Components.Model.Objects.ComponentInstanceOccurrenceManager manager = 
                mContext.GetEmbedDoc().GetTopLevelComponentDefinition().ComponentInstanceOccurrenceManager;
            // A hidden instance gets a visibility override saved for each occurrence path the
            // top-level definition's occurrence manager returns for it.
            List<Autodesk.Catalyst.Components.Core.Utility.PathedObject> pathedCI =
                manager.GetAllPathedCI(loCatalystMeshCI);
            foreach (Autodesk.Catalyst.Components.Core.Utility.PathedObject pathedComp in pathedCI)
            {
                if (meshCI.mVisibility == false)
                {
                    mContext.GetEmbedDoc().SaveVisibilityOverride(Autodesk.Catalyst.Components.Interfaces.Storage.PathedStorageObject.FromPathedObject(pathedComp), false);
                }
            }

            SketchUpServer.SketchUpComponent subMeshComponent = GetMeshComponent(meshCI.mComponentID);

            // Recurses through the child instances listed on this instance's component, in the
            // same order as the import.
            foreach (SketchUpServer.SketchUpComponentInstance subCI in subMeshComponent.mComponentInstances)
                CommitComponentInstanceOverrides(subCI);
        }
    }
}
