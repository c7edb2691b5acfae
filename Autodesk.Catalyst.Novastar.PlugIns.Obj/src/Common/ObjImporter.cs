/*
 * Reads an OBJ file through the shared GeomObjReader instance and builds the embedded document
 * from it. Each object/group pair becomes a component definition holding one body. Each
 * material-keyed face set in that group becomes a payload with a two-sided mesh, and gets a new
 * material when the reader has one under that name. Progress is handed out through the
 * TranslatorContext's stack of step lengths, so each push has to be followed by a pop in the same
 * order. Any exception is recorded as an outcome and turns into a false result, and timings and
 * counts go to the trace.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.Obj.Objects;
using Autodesk.Catalyst.Components.Model.Objects;

using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Novastar.Components.Documents.Utilities;
using Autodesk.Catalyst.Novastar.Components.Documents;
using CORE = Autodesk.Catalyst.Components.Core;
using MODEL = Autodesk.Catalyst.Components.Model;
using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.Core;

namespace Autodesk.Catalyst.Novastar.PlugIns.Obj.Common
{
    internal class ObjImporter
    {
        private Application mApplication;
        private TranslatorOpenOptions mOpenOptions;
        private TranslatorOpenResults mOpenResults;
        private TranslatorContext mContext;

        public ObjImporter(Application application, TranslatorOpenOptions openOptions, TranslatorOpenResults results)
        {
            mApplication = application;
            mOpenOptions = openOptions;
            mOpenResults = results;

            // The context wraps the application, options and results, and every later call for
            // progress or for the embedded document goes through it.
            mContext = new TranslatorContext(mApplication, openOptions, results);
        }

        public bool Import()
        {
            // The whole import gets 10000 progress units, which DoImport splits into fractions.
            // The pop afterwards restores the caller's step length.
            mContext.PushStepLength(10000);

            bool bOk = DoImport();

            mContext.PopStepLength();

            return bOk;
        }

        bool DoImport()
        {
            bool bOk = false;

            try
            {
                // These timings feed only the trace lines written at the end.
                DateTime dtStart = DateTime.Now;
                DateTime dtEnd = DateTime.Now;
                TimeSpan tsRead = TimeSpan.Zero;
                TimeSpan tsLoad = TimeSpan.Zero;

                dtStart = DateTime.Now;
                // Read fills OBJObjects, OBJGroups and OBJMaterials on the singleton, and
                // everything below reads from that shared state.
                GeomObjReader.Instance.Read(mOpenOptions.FileName);

                dtEnd = DateTime.Now;
                tsRead = dtEnd - dtStart;

                dtStart = DateTime.Now;

                // The reading phase counts as 30% of the current length: (10000 * 3) / 10 = 3000
                // units, taken as a single step.
                mContext.PushStepLength((mContext.GetCurrentStepLength() * 3) / 10);
               
                mContext.TakeOneStep();
               
                mContext.PopStepLength();

                // With no objects the method returns false before BeginTranslation. It adds a
                // warning if the reader saw negative indices, and otherwise reports a no-geometry
                // error.
                if (GeomObjReader.Instance.OBJObjects.Count == 0)
                {
                    if (GeomObjReader.Instance.HasNegativeIndices)
                    {
                        OutcomeManager.Instance.AddOutcome(new Outcome(Properties.Resources.NegativeIndicesWarning, OutcomeSeverity.Warning));
                    }
                    else
                    {
                        mContext.ReportNoGeometryError();
                    }

                    return false;
                }

                // Translation gets 60% of the length, which is 6000 of the 10000 units.
                mContext.PushStepLength((mContext.GetCurrentStepLength() * 6) / 10);

                mContext.BeginTranslation();

                // The 60% share is divided by the object count with integer division, for example
                // 6000 / 4 objects = 1500. Each group's TakeOneStep advances by this length.
                mContext.PushStepLength(mContext.GetCurrentStepLength() / GeomObjReader.Instance.OBJObjects.Count);

                long nTriangles = 0;
                long nMats = 0;
                long nTextures = 0;

                List<string> objNameList;
                string groupKey;
                GeomObjGroup faceGroups;
                foreach (KeyValuePair<string, List<string>> objName in GeomObjReader.Instance.OBJObjects)
                {
                    objNameList = objName.Value;

                    foreach (string groupName in objNameList)
                    {
                        // Groups are keyed as "object/group", so object "chair" with group "leg"
                        // is looked up as "chair/leg". A missing key throws, and the catch below
                        // turns that into a false result.
                        groupKey = objName.Key + "/" + groupName;
                        faceGroups = GeomObjReader.Instance.OBJGroups[groupKey];

                        ComponentDefinition compDef = mContext.GetEmbedDoc().CreateComponentDefinition();

                        // An empty group name leaves the component definition's default name in
                        // place.
                        if (!string.IsNullOrEmpty(groupName))
                            compDef.Name = groupName;

                        // The group's name is the part number by which a parts list counts it.
                        mContext.GetCurrentComponentDefinition().ReferencedComponentInstances.Add(compDef).Number = compDef.Name;

                        // Each group gets exactly one body, and every face set of the group is
                        // added to it below.
                        Body body = new Body(compDef.Bodies);
                        compDef.Bodies.Add(body);

                        foreach (KeyValuePair<string, GeomObjFace> facesGroup in faceGroups.m_mapMat2Face)
                        {
                            GeomObjFace curFace = facesGroup.Value;

                            // The triangle count is the Vertices count divided by three with
                            // integer division, and it is used only for the trace.
                            nTriangles += (curFace.Vertices.Count / 3);

                            Payload payload = new Payload(body);
                            payload.Coordinates = curFace.Vertices;
                            payload.Normals = curFace.Normals;
                            payload.TextureCoordinates = curFace.UVs;

                            body.Payloads.Add(payload);

                            // The mesh indexes into the payload just added, using the face set's
                            // index list.
                            Autodesk.Catalyst.Components.Body.Objects.Mesh mesh = new Autodesk.Catalyst.Components.Body.Objects.Mesh(payload, curFace.Indices);
                            mesh.TwoSided = true;

                            body.Meshes.Add(mesh);

                            // A face set whose material name is missing from OBJMaterials, or maps
                            // to null, keeps a mesh with no material.
                            if (GeomObjReader.Instance.OBJMaterials.ContainsKey(curFace.MaterialName))
                            {
                                GeomObjMaterial curMat = GeomObjReader.Instance.OBJMaterials[curFace.MaterialName];
                                if (curMat != null)
                                {
                                    nMats++;

                                    // A new material is created for every face set that has one,
                                    // so nMats counts those face sets, not distinct material
                                    // names.
                                    Autodesk.Catalyst.Components.Interfaces.Core.Material novaMat = new Autodesk.Catalyst.Components.Interfaces.Core.Material(mContext.GetEmbedDoc().Materials);

                                    novaMat.AmbientColor = curMat.AmbientColor;
                                    novaMat.DiffuseColor = curMat.DiffuseColor;

                                    novaMat.SpecularColor = curMat.SpecularColor;
                                    novaMat.EmissiveColor = curMat.EmissiveColor;

                                    novaMat.Opacity = curMat.Opacity;
                                    novaMat.Glossiness = curMat.Shininess;

                                    // When a diffuse texture is present, a diffuse color that
                                    // ToHtml renders as #000000 is replaced by white, and any
                                    // other color is kept. Opacity is forced to 1.0, overriding
                                    // the value copied above.
                                    if (curMat.DiffuseTexture != null && curMat.DiffuseTexture.Length > 0)
                                    {
                                        nTextures++;

                                        novaMat.DiffuseTexture = new ResourceImage(mContext.GetEmbedDoc().Resources, curMat.DiffuseTexture);

                                        if (ColorTranslator.ToHtml(curMat.DiffuseColor) == "#000000")
                                        {
                                            novaMat.DiffuseColor = Color.White;
                                        }
                                        else
                                        {
                                            novaMat.DiffuseColor = curMat.DiffuseColor;
                                        }

                                        novaMat.Opacity = 1.0;
                                    }

                                    // The refractive index is copied whether or not a texture was
                                    // set.
                                    novaMat.Refraction = curMat.RefractiveIndex;

                                    mesh.Material = novaMat;
                                }
                            }
                        }

	                    // Coalesce is called once per body, after all of the group's payloads and
	                    // meshes are added.
	                    body.Coalesce();

                        // One progress step is taken per group.
                        mContext.TakeOneStep();

                    }
                }
                // Load time covers everything from just after reading through the end of the group
                // loop.
                dtEnd = DateTime.Now;
                tsLoad = dtEnd - dtStart;

                System.Diagnostics.Trace.WriteLine(string.Format("OBJ File: {0}", System.IO.Path.GetFileName(mOpenOptions.FileName)));
                System.Diagnostics.Trace.WriteLine(string.Format("Time Read/Load : {0}/{1}", tsRead, tsLoad));
                System.Diagnostics.Trace.WriteLine(string.Format("{0}", GeomObjReader.Instance.DebugGeomInfo()));
                System.Diagnostics.Trace.WriteLine(string.Format("No. of Triangles : {0}", nTriangles));
                System.Diagnostics.Trace.WriteLine(string.Format("No. of Materials : {0}", nMats));
                System.Diagnostics.Trace.WriteLine(string.Format("No. of Textures : {0}", nTextures));

                // These two pops undo the per-object and 60% pushes, which brings the length back
                // to the 10000-unit level.
                mContext.PopStepLength();
                mContext.PopStepLength();

                // The final phase gets a tenth, 1000 units: EndTranslation first, then
                // ProcessOverrides, then one step.
                mContext.PushStepLength(mContext.GetCurrentStepLength() / 10);

                mContext.EndTranslation();

                mContext.GetEmbedDoc().ProcessOverrides();

                mContext.TakeOneStep();

                mContext.PopStepLength();

                bOk = true;

            }
            catch (System.Exception ex)
            {
                // Any failure during reading, lookup or translation ends up here and is reported
                // through the outcome manager.
                bOk = false;

                OutcomeManager.Instance.AddExceptioin(ex);
            }

            return bOk;
        }
    }
}
