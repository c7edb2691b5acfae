/*
 * Reads a Wavefront OBJ mesh and its MTL material libraries into triangle lists, bucketed by
 * object, group and material name. GeomObjReader.Read clears the shared state of the single reader
 * instance and reads the file twice. The first pass loads each mtllib file and counts triangles.
 * The second pass pools v/vt/vn data and fans every f line into triangles, which it stores in a
 * GeomObjFace under the current "object/group" key and usemtl name. RefineMaps then drops empty
 * faces, groups and objects, computes normals where the file gave none, and wraps and flips V
 * coordinates, so callers read OBJGroups, OBJObjects and OBJMaterials only after Read returns.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.Obj.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using System.Linq;
    using System.IO;
    using Autodesk.Catalyst.Components.Core.Math;

    /// <summary>
    /// A point paired with a separate w component; both constructors leave w at 0 unless a value is
    /// passed in.
    /// </summary>
    public struct GeomObjVertex
    {
        public GeomObjVertex( Point3f pt )
        {
            p = pt;
            w = 0.0f;
        }

        public GeomObjVertex( float cx, float cy, float cz, float cw = 0.0f )
        {
            p.x = cx;
            p.y = cy;
            p.z = cz;
            w = cw;
        }

        public float w;
        public Point3f p;
    }

    //------------------------------------------------------------------------------
    // Define the types of data that we can supply in vector types in the file
    //   V = raw data is x, y, z components of a vertex
    // VT  = raw data is u, v texture coordinates of a vertex
    public struct GeomObjVector
    {
        public GeomObjVector( Vector3f v )
        {
            vc = v;
        }

        public GeomObjVector( float vx, float vy, float vz )
        {
            vc.x = vx;
            vc.y = vy;
            vc.z = vz;
        }

        public Vector3f vc;
    }

    //------------------------------------------------------------------------------
    public class GeomObjGroup
    {
        /// <summary>
        /// Maps a material name to the single face bucket holding every triangle drawn with that
        /// material in this group, so each material appears at most once per group.
        /// </summary>
        public Dictionary<string, GeomObjFace> m_mapMat2Face = new Dictionary<string, GeomObjFace>();
    };

    //------------------------------------------------------------------------------
    public class GeomObjMaterial
    {
        /// <summary>
        /// The values pick which of the three color arrays AddColor fills.
        /// </summary>
        public enum ColorType
        {
            kAmbient = 0,
            kDiffuse = 1,
            kSpecular = 2
        };

        /// <summary>
        /// MTL illum numbers are cast straight to this enum, so 0, 1 and 2 match these names and
        /// larger numbers become unnamed values.
        /// </summary>
        public enum IllumVals
        {
            kAmbientOFF = 0,
            kAmbientON = 1,
            kHighlight = 2
        };

        public System.Drawing.Color AmbientColor
        {
            // The ambient color is shown for any illum value except 0, so an unnamed value such as
            // 3 still keeps its ambient color.
            get { return (eIllum != IllumVals.kAmbientOFF) ? System.Drawing.Color.FromArgb(Ka[0], Ka[1], Ka[2]) : System.Drawing.Color.Empty; }
        }

        public System.Drawing.Color DiffuseColor
        {
            get { return System.Drawing.Color.FromArgb(Kd[0], Kd[1], Kd[2]); }
        }

        public System.Drawing.Color SpecularColor
        {
            // Specular is returned only when illum is exactly 2; illum 1 or any other value gives
            // Color.Empty.
            get { return (eIllum == IllumVals.kHighlight) ? System.Drawing.Color.FromArgb(Ks[0], Ks[1], Ks[2]) : System.Drawing.Color.Empty; }
        }

        public System.Drawing.Color EmissiveColor
        {
            // Emissive color does not depend on the material data and is fixed at black.
            get { return System.Drawing.Color.Black; }
        }

        public string DiffuseTexture
        {
            get { return sKdImage; }
            set { sKdImage = value; }
        }

        public string BumpTexture
        {
            get { return sBumpImage; }
            set { sBumpImage = value; }
        }

        public double Opacity
        {
            get { return dAlpha; }
            set { dAlpha = value; }
        }

        public double Shininess
        {
            get { return dShininess; }
            set { dShininess = value; }
        }

        public double RefractiveIndex
        {
            get { return dRefractiveIndex; }
            set { dRefractiveIndex = value; }
        }

        /// <summary>
        /// arr is the whole split MTL line, so arr[0] is the keyword ("Ka", "Kd" or "Ks") and
        /// arr[1..3] are the red, green and blue values; a line with fewer than four tokens throws.
        /// </summary>
        public void AddColor( ColorType typ, string[] arr )
        {
            System.Globalization.NumberFormatInfo v = System.Globalization.NumberFormatInfo.InvariantInfo;

            switch (typ)
            {
                case ColorType.kAmbient:
                    {
                        // Each 0..1 float is scaled to a 0..255 byte and rounded by
                        // Convert.ToInt32, e.g. 0.5 * 255 = 127.5 rounds to even, giving 128;
                        // values outside 0..1 give channels that Color.FromArgb rejects when the
                        // color is read.
                        Ka[0] = System.Convert.ToInt32(System.Single.Parse(arr[1], v) * 255.0f);
                        Ka[1] = System.Convert.ToInt32(System.Single.Parse(arr[2], v) * 255.0f);
                        Ka[2] = System.Convert.ToInt32(System.Single.Parse(arr[3], v) * 255.0f);
                    }
                    break;

                case ColorType.kDiffuse:
                    {
                        Kd[0] = System.Convert.ToInt32(System.Single.Parse(arr[1], v) * 255.0f);
                        Kd[1] = System.Convert.ToInt32(System.Single.Parse(arr[2], v) * 255.0f);
                        Kd[2] = System.Convert.ToInt32(System.Single.Parse(arr[3], v) * 255.0f);
                    }
                    break;

                case ColorType.kSpecular:
                    {
                        Ks[0] = System.Convert.ToInt32(System.Single.Parse(arr[1], v) * 255.0f);
                        Ks[1] = System.Convert.ToInt32(System.Single.Parse(arr[2], v) * 255.0f);
                        Ks[2] = System.Convert.ToInt32(System.Single.Parse(arr[3], v) * 255.0f);
                    }
                    break;
            }
        }
        /// <summary>
        /// Channel values are kept as 0..255 integers, ready for Color.FromArgb.
        /// </summary>
        int[] Ka = new int[3];
        int[] Kd = new int[3];
        int[] Ks = new int[3];
        double dRefractiveIndex = 1.0;

        /// <summary>
        /// Public field, set directly from the MTL illum line by LoadMaterials.
        /// </summary>
        public IllumVals eIllum = IllumVals.kAmbientON;
        double dAlpha = 1.0;
        double dShininess = 0.0;
        string sKdImage = null;
        string sBumpImage = null;

        public void Init()
        {
            // The defaults are 0.2 and 0.8 of full scale: 0.2 * 255 = 51 for ambient and 0.8 * 255
            // = 204 for diffuse, with specular at full white.
            Ka[0] = 51;
            Ka[1] = 51;
            Ka[2] = 51;

            Kd[0] = 204;
            Kd[1] = 204;
            Kd[2] = 204;

            Ks[0] = 255;
            Ks[1] = 255;
            Ks[2] = 255;

            dAlpha = 1.0;
            dShininess = 0.0;
            dRefractiveIndex = 1.0;

            eIllum = IllumVals.kAmbientON;
            sKdImage = null;
            sBumpImage = null;
        }
    };

    // Keep track of the found Texture UV extent
    public class TextureBounds
    {
        // Determine the Texture UV extent
        public void Add( Vector2f vecData )
        {
            // Each UV widens the box independently on x and y; because the box starts at the
            // origin, UVs (0.5, 0.5) and (2, 3) give min (0, 0) and max (2, 3).
            mVecMin.x = Math.Min(mVecMin.x, vecData.x);
            mVecMin.y = Math.Min(mVecMin.y, vecData.y);

            mVecMax.x = Math.Max(mVecMax.x, vecData.x);
            mVecMax.y = Math.Max(mVecMax.y, vecData.y);
        }

        // Get the length of the Texture UV extent
        public Vector2f ExtentLength
        {
            // The extent is measured from the box, which always contains the origin, so a single
            // UV of (0.5, 0.5) gives an extent of (0.5, 0.5), not zero.
            get{ return new Vector2f(Math.Abs(mVecMax.x - mVecMin.x), Math.Abs(mVecMax.y - mVecMin.y)); }
        }

        // Check if the Texture UVs are within [0,1] range
        public bool IsWithinUnit()
        {
            // Both corners of the box are tested, and the origin is always inside it, so any
            // single UV below 0 or above 1 in either axis makes this false.
            return (mVecMin.x >= 0.0f) && (mVecMin.y >= 0.0f) && (mVecMax.x <= 1.0f) && (mVecMax.y <= 1.0f);
        }

        /// <summary>
        /// Min and max both start at (0, 0) rather than at the first UV added.
        /// </summary>
        private Vector2f    mVecMin = new Vector2f(0.0f, 0.0f);
        private Vector2f    mVecMax = new Vector2f(0.0f, 0.0f);
    }

    //------------------------------------------------------------------------------
    public class GeomObjFace
    {
        public string MaterialName
        {
            get { return m_sMaterial; }
            set { m_sMaterial = value; }
        }
        /// <summary>
        /// Triangles are stored expanded, three consecutive vertices per triangle with no sharing,
        /// which CalcNormals relies on when it steps by three.
        /// </summary>
        public List<Point3f> Vertices
        {
            get { return m_lstVertices; }
        }
        public List<Vector3f> Normals
        {
            get {  return  m_lstNormals; }
        }
        public List<Vector2f> UVs
        {
            get { return m_lstUVs; }
        }
        /// <summary>
        /// Each entry is the position its corner was given in Vertices; Add appends one vertex for
        /// every index, so the list reads 0, 1, 2, ...
        /// </summary>
        public List<int> Indices
        {
            get { return m_lstIndices; }
        }
        public TextureBounds TexBounds
        {
            get{ return m_TextureBounds; }
        }

        /// <summary>
        /// True as soon as any corner carried a file normal; RefineMaps computes normals only when
        /// this is false.
        /// </summary>
        public bool HasNormals
        {
            get { return m_lstNormals.Count > 0; }
        }

        /// <summary>
        /// tex, nml and vtx are the reader's whole-file pools, and arrVtxInfo holds the zero-based
        /// indices from GetVertexIndex, with -2 marking an absent texture or normal slot.
        /// </summary>
        public void Add( List<Point3f> vtx, List<Vector2f> tex, List<Vector3f> nml, int[] arrVtxInfo, string sSmoothGroup )
        {
            // A negative vertex index is skipped entirely, so no index, vertex, UV or normal is
            // recorded for that corner; Read_SecondPass leaves out the whole triangle of such a
            // corner, so the vertices stay in whole triangles.
            if (arrVtxInfo[0] < 0)
                return;

            // Corners are pooled by smoothing group plus source vertex index, so every use of the
            // same file vertex within one smoothing group shares an averaged normal. Example:
            // group "1" and vertex index 7 give the key "1_7". Corners with smoothing off ("off",
            // "0" or the default "<def>") join no pool and keep their flat normals.
            var sSmoothGrp = string.Format("{0}_{1}", sSmoothGroup, arrVtxInfo[0]);
            // A pool list is created for every key, even when smoothing is off; such lists stay
            // empty and CalcNormals skips them.
            List<int> lst = null;
            if (!m_mapSmoothGroup.ContainsKey(sSmoothGrp))
            {
                m_mapSmoothGroup[sSmoothGrp] = new List<int>();
            }

            lst = m_mapSmoothGroup[sSmoothGrp];
            // The index recorded is the next free slot in Vertices, taken before the vertex is
            // appended, so it matches the position of the vertex about to be added.
            m_lstIndices.Add(Vertices.Count);
            if (sSmoothGroup != "<def>" && sSmoothGroup != "off" && sSmoothGroup != "0")
                lst.Add(Vertices.Count);

            if (arrVtxInfo[0] >= 0)
            {
                Vertices.Add(vtx[arrVtxInfo[0]]);
            }

            // -2 is what GetVertexIndex returns for an empty or missing slot (-1 minus 1), so only
            // corners that named a UV add one, and each added UV also widens the texture bounds.
            if (arrVtxInfo[1] != -2)
            {
                Vector2f vUV = tex[arrVtxInfo[1]];
                m_TextureBounds.Add(vUV);

                UVs.Add(vUV);
            }

            if (arrVtxInfo[2] != -2)
            {
                Normals.Add( nml[arrVtxInfo[2]] );
            }
        }

        /// <summary>
        /// Appends one zero normal per vertex and then overwrites them, so Normals must be empty on
        /// entry or the positions would no longer line up with Vertices.
        /// </summary>
        public void CalcNormals( bool bSmooth=false )
        {
            int i = 0;
            for(i=0; i<Vertices.Count; ++i)
                Normals.Add(Vector3f.kZeroVec);

            for(i=0; i<Vertices.Count; i += 3)
            {
                // Vertices are independently defined
                Vector3f v1 = Vertices[i] - Vertices[i+1];
                // The flat normal is the cross product of two edges of the triangle, normalized;
                // all three corners of the triangle get the same value.
                Vector3f v2 = Vertices[i+1] - Vertices[i+2];
                Vector3f cn = v1.crossProduct(v2);
                cn.normalize();

                Normals[i]   = cn;
                Normals[i+1] = cn;
                Normals[i+2] = cn;
            }

            if (!bSmooth)
                return;

            // Smoothing averages the flat normals of every corner pooled under one "group_vertex"
            // key; e.g. two corners with normals (0,0,1) and (1,0,0) sum to (1,0,1), divide to
            // (0.5,0,0.5) and normalize to about (0.707,0,0.707).
            foreach (KeyValuePair<string, List<int>> kvp in m_mapSmoothGroup)
            {
                var lst = kvp.Value;
                // A corner alone in its pool has nothing to average with and keeps its flat
                // normal.
                if (lst.Count < 2)
                    continue;

                var avgNml = Vector3f.kZeroVec;
                for (i = 0; i < lst.Count; ++i)
                {
                    avgNml += Normals[lst[i]];
                }
                avgNml /= (float)lst.Count;
                avgNml.normalize();

                for (i = 0; i < lst.Count; ++i)
                {
                    Normals[lst[i]] = avgNml;
                }
            }
        }

        /// <summary>
        /// Only V is changed; U keeps its file value in both branches.
        /// </summary>
        public void NormalizeTextures()
        {
            int i = 0;

            // When all UVs lie in 0..1, V is simply flipped, e.g. 0.25 becomes 0.75.
            if(m_TextureBounds.IsWithinUnit())
            {
                for(i = 0; i<UVs.Count; ++i)
                {
                    Vector2f vec = UVs[i];

                    // Flip Y-Axis
                    vec.y= Math.Abs(1.0f - vec.y);
                    UVs[i] = vec;
                }
            }
            else
            {
                for(i = 0; i<UVs.Count; ++i)
                {
                    Vector2f vec = UVs[i];

                    // Out-of-range V is wrapped into 0..1 before the flip: -0.25 becomes 1 +
                    // (-0.25 % 1) = 0.75 and then flips to 0.25, while 1.25 becomes 0.25 and then
                    // flips to 0.75; exactly 1.0 is left as is and flips to 0.
                    if(vec.y < 0.0f)
                        vec.y = 1.0f + (vec.y % 1.0f);
                    else if (vec.y > 1.0f)
                        vec.y = (vec.y % 1.0f);

                    // Flip Y-Axis
                    vec.y= Math.Abs(1.0f - vec.y);
                    UVs[i] = vec;
                }
            }
        }

        /// <summary>
        /// Faces start under the default material name "&lt;def&gt;"; the reader sets the real name
        /// when it creates the bucket.
        /// </summary>
        string m_sMaterial = "<def>";
        List<Point3f>   m_lstVertices = new List<Point3f>();
        List<Vector3f>  m_lstNormals = new List<Vector3f>();
        List<Vector2f>  m_lstUVs = new List<Vector2f>();
        List<int>       m_lstIndices = new List<int>();

        // Keys are string of format SmoothGroup_VertexIdx
        // Values are array of indices
        Dictionary<string, List<int>> m_mapSmoothGroup = new Dictionary<string, List<int>>(); 
        
        // Keep track of the Texture UV extent
        TextureBounds   m_TextureBounds = new TextureBounds();
    };

    //------------------------------------------------------------------------------
    public class GeomObjReader
    {
        /// <summary>
        /// The only instance, reached through Instance; the constructor is private, so every caller
        /// shares the same maps and pools.
        /// </summary>
        static GeomObjReader mInstance = new GeomObjReader();

        /// <summary>
        /// Keys are "object/group", e.g. "&lt;def&gt;/&lt;def&gt;" for faces before any o or g
        /// line.
        /// </summary>
        Dictionary<string, GeomObjGroup>     m_mapGroups = new Dictionary<string, GeomObjGroup>();
        /// <summary>
        /// Maps each object name to its group names in the order they were first seen; RefineMaps
        /// joins object and group to form the key into m_mapGroups.
        /// </summary>
        Dictionary<string, List<string>>     m_mapObjects = new Dictionary<string, List<string>>();
        Dictionary<string, GeomObjMaterial>  m_mapMaterials = new Dictionary<string, GeomObjMaterial>();

        /// <summary>
        /// Whole-file pools of positions, normals and UVs; OBJ face indices count across the whole
        /// file, so these are not reset per object or group.
        /// </summary>
        List<Point3f>  m_Vertices = new List<Point3f>();
        List<Vector3f> m_Normals = new List<Vector3f>();
        List<Vector2f> m_UVs = new List<Vector2f>();

        /// <summary>
        /// Set by the first pass when any face line contains a minus sign followed by a digit.
        /// </summary>
        bool mbHasNegativeIndices = false;

        GeomObjReader()
        {
        }

        /// <summary>
        /// "&lt;def&gt;" serves as the default name everywhere; GeomObjFace.Add also compares the
        /// smoothing name against this literal.
        /// </summary>
        const string csDefObject = "<def>";
        const string csDefGroup = "<def>";
        const string csDefMaterial = "<def>";
        const string csDefSmooth = "<def>";

        public Dictionary<string, GeomObjGroup> OBJGroups
        {
            get { return m_mapGroups; }
        }

        public Dictionary<string, List<string>> OBJObjects 
        { 
            get { return m_mapObjects; } 
        }

        public Dictionary<string, GeomObjMaterial> OBJMaterials 
        { 
            get { return m_mapMaterials; } 
        }

        public bool HasNegativeIndices 
        { 
            get { return mbHasNegativeIndices; }
        }
            
        public static GeomObjReader Instance
        {
            get { return mInstance; }
        }

        void Init()
        {
        }

        /// <summary>
        /// The first pass must run first, because it loads the material libraries and sets
        /// HasNegativeIndices. The method returns true whenever it returns, and file or parse
        /// errors surface as exceptions from the passes.
        /// </summary>
        public bool Read( string sOBJFilename )
        {
            // Clear the Vertices, Normals, UVs lists
            m_Vertices.Clear();
            m_Normals.Clear();
            m_UVs.Clear();

            // Clear the maps
            m_mapObjects.Clear();
            m_mapGroups.Clear();
            m_mapMaterials.Clear();

            // First pass - read the Vertex, Normals & Texture UV data
            Read_FirstPass(sOBJFilename);

            // Second pass - convert the face data into something meaningful
            Read_SecondPass( sOBJFilename );
            return true;
        }

        /// <summary>
        /// Normalizes a raw line so Split(' ') yields one token per field; e.g. "v\t1   2 3"
        /// becomes "v 1 2 3". Lines that are blank or shorter than three characters after trimming
        /// come back empty, and both passes skip them.
        /// </summary>
        string CleanUpString( string sLine )
        {
            sLine = sLine.Trim();

            if (sLine == string.Empty)
                return string.Empty;

            // Process multi-whitespaces as single whitespace
            sLine = Regex.Replace(sLine, @"\t+", " ");

            // Consolidate multiple char gaps betwen words to a single space
            sLine = Regex.Replace(sLine, @"\s{2,}", " ");

            sLine = sLine.Trim();
            if (sLine.Length < 3)
                return string.Empty;

            return sLine;
        }

        /// <summary>
        /// Both passes join continuation lines and skip comments the same way, so the lines they
        /// see stay the same.
        /// </summary>
        void Read_FirstPass(string sOBJFilename)
        {
            string sCurrLine = null;
            int dbgFaceCount = 0;
            using (TextReader reader = File.OpenText(sOBJFilename))
            {

            while((sCurrLine = reader.ReadLine()) != null)
            {
                sCurrLine = CleanUpString(sCurrLine);
                if (sCurrLine == string.Empty || sCurrLine[0] == '#')
                    continue;

                if (sCurrLine[0] == '$')
                    continue; //skip custom objects

                // A trailing backslash joins the next line. The loop exits only once no trailing
                // backslash remains, so a backslash left at end of file makes ReadLine return null and
                // CleanUpString fail.
                while (sCurrLine.EndsWith(@"\"))
                {
                    var sNextLine = reader.ReadLine();
                    sNextLine = CleanUpString(sNextLine);
                    if (sNextLine == string.Empty)
                        continue;

                    sCurrLine = sCurrLine.Substring(0, sCurrLine.Length - 1) + " " + sNextLine;
                    sCurrLine = Regex.Replace(sCurrLine, @"\s{2,}", " ");
                }

                String[] sComponents = sCurrLine.Split(' ');

                /*  FORMAT:
                    'mtllib'    followed by material file.  Usually 1,but can load more than 1
                    'v'         followed by vertices, grouped in 3s, indices start at 1
                    'f'         followed by faces.  First look at:
                                vertex/texture/normal
                                vertex/texture for each line, then keep adding lines of
                                vertex/texture until there are no more to read.  Face
                                indices start at 1.
                    'g'         one per group.  Next vertex lists is found by "f"
                    's'         separator between groups
                */
                if (sComponents.Length == 0)
                    continue;

                if (sComponents[0].Equals("mtllib"))
                {
                    // The library name is the rest of the line, so names containing spaces
                    // survive, e.g. "mtllib my parts.mtl" gives "my parts.mtl"; each mtllib line
                    // adds its materials to the same map.
                    string sMTLFilename = sCurrLine.Replace("mtllib ", "");
                    LoadMaterials(sOBJFilename, sMTLFilename);
                }
                else if (sComponents[0].Equals("f") )
                { 
                    int sizeF = sComponents.Length - 1; // -1 because first element is "f"
                    // A face with n corners is fanned into n - 2 triangles, e.g. a pentagon counts
                    // 3; this total only feeds the trace output below.
                    dbgFaceCount += (sizeF - 2);

                    // The flag is OR-ed in, so once set it stays set for the rest of the pass.
                    mbHasNegativeIndices = mbHasNegativeIndices || Regex.IsMatch(sCurrLine, @"(-\d)");
                }
            }
            }

            // IntPtr.Size shows whether the process runs as 64-bit (8) or 32-bit (4); on 32-bit
            // the available system memory is also traced alongside the count.
            if ( IntPtr.Size == 8 )
            {
                System.Diagnostics.Trace.WriteLine(string.Format("x64 Triangle Count : {0}", dbgFaceCount));
            }
            else if (IntPtr.Size == 4)
            {
                var pc = new System.Diagnostics.PerformanceCounter("Memory", "Available MBytes");
                long mb = Convert.ToInt64(pc.NextValue());
                System.Diagnostics.Trace.WriteLine(string.Format("x86 Triangle Count : {0}", dbgFaceCount));
                System.Diagnostics.Trace.WriteLine(string.Format("x86 Available Memory: {0} MB", mb));
            }
        }

        void Read_SecondPass( string sOBJFilename )
        {
            string sCurrLine = null;
            string sCurrObject = csDefObject;
            // Group keys are always "object/group", so the default key is "<def>/<def>".
            string sCurrGroup = csDefGroup + "/" + csDefGroup;
            string sMaterial = csDefMaterial;
            string sSmoothGroup = csDefSmooth;
            using (TextReader reader = File.OpenText(sOBJFilename))
            {

            // The default object's group list starts with "<def>", so RefineMaps looks up
            // "<def>/<def>", which the next lines create.
            m_mapObjects[sCurrObject] = new List<string>();
            m_mapObjects[sCurrObject].Add(csDefObject);

            m_mapGroups[sCurrGroup] = new GeomObjGroup();
            // The default material name is mapped to null, so faces drawn without usemtl still
            // find their material name as a key, with no material object behind it.
            m_mapMaterials[csDefMaterial] = null;

            while ((sCurrLine = reader.ReadLine()) != null)
            {
                sCurrLine = CleanUpString(sCurrLine);
                if (sCurrLine == string.Empty || sCurrLine[0] == '#')
                    continue;

                if (sCurrLine[0] == '$')
                    continue; //skip custom objects

                while (sCurrLine.EndsWith(@"\"))
                {
                    var sNextLine = reader.ReadLine();
                    sNextLine = CleanUpString(sNextLine);
                    if (sNextLine == string.Empty)
                        continue;

                    sCurrLine = sCurrLine.Substring(0, sCurrLine.Length - 1) + " " + sNextLine;
                    sCurrLine = Regex.Replace(sCurrLine, @"\s{2,}", " ");
                }

                String[] sComponents = sCurrLine.Split(' ');

                if (sComponents.Length == 0)
                    continue;

                // Invariant culture makes "1.5" parse the same on any machine locale.
                var nfi = System.Globalization.NumberFormatInfo.InvariantInfo;
                if (sComponents[0].Equals("v"))     // Vertex data
                {
                    Point3f vtx = new Point3f(
                        float.Parse(sComponents[1], nfi), 
                        float.Parse(sComponents[2], nfi), 
                        float.Parse(sComponents[3], nfi));
                    m_Vertices.Add(vtx);
                }
                else if (sComponents[0].Equals("vt")) // Texture UV data
                {
                    // A vt line with only U gets V = 0; any third (w) value is ignored.
                    var vec = new Vector2f(float.Parse(sComponents[1], nfi), 0.0f);
                    if (sComponents.Length > 2)
                    {
                        vec.y = float.Parse(sComponents[2], nfi);
                    }
                    m_UVs.Add(vec);
                }
                else if (sComponents[0].Equals("vn")) // Vertex Normals data
                {
                    var vec = new Vector3f(float.Parse(sComponents[1], nfi), float.Parse(sComponents[2], nfi), float.Parse(sComponents[3], nfi));
                    m_Normals.Add(vec);
                }
                else if( sComponents[0].Equals("o") )
                {
                    // The object name is the rest of the line after "o ", so it may contain
                    // spaces.
                    sCurrObject = sCurrLine.Replace("o ",""); // empty string for default

                    // This represents a new object
                    m_mapObjects[sCurrObject] = new List<string>(); // To maintain creation order
                    m_mapObjects[sCurrObject].Add(csDefGroup);

                    // A new object resets the current group to that object's default group and
                    // turns smoothing back to the default, so faces after "o" land in
                    // "name/<def>".
                    sCurrGroup = sCurrObject + "/" + csDefGroup;
                    GeomObjGroup currGrp = new GeomObjGroup();
                    m_mapGroups[sCurrGroup] = currGrp;

                    sSmoothGroup = csDefSmooth;
                }
                else if (sComponents[0].Equals("g"))
                {
                    // Whitespace runs in group names become underscores, e.g. "g front wheel"
                    // gives the key "<object>/front_wheel".
                    var sGrpName = sCurrLine.Replace("g ","");
                    sGrpName = Regex.Replace(sGrpName, @"\s+", "_");

                    sCurrGroup = sCurrObject + "/" + sGrpName;

                    GeomObjGroup currGrp = null;
                    // Returning to a group name already seen reuses its GeomObjGroup and adds no
                    // duplicate to the object's ordered list.
                    if (!m_mapGroups.ContainsKey(sCurrGroup))
                    {
                        currGrp = new GeomObjGroup();
                        m_mapGroups[sCurrGroup] = currGrp;

                        m_mapObjects[sCurrObject].Add(sGrpName);
                    }

                    currGrp = m_mapGroups[sCurrGroup];

                    sSmoothGroup = csDefSmooth;
                }
                else if (sComponents[0].Equals("f"))  // Face Index data
                {
                    // Every line that changes sCurrGroup also creates its key, so this lookup
                    // finds an entry.
                    GeomObjGroup currGrp = m_mapGroups[sCurrGroup];
                    GeomObjFace currFace = null;

                    if (!currGrp.m_mapMat2Face.ContainsKey(sMaterial))
                    {
                        currFace = new GeomObjFace();
                        currFace.MaterialName = sMaterial;

                        currGrp.m_mapMat2Face[sMaterial] = currFace;
                    }

                    currFace = currGrp.m_mapMat2Face[sMaterial];

                    /* FACE FORMAT:
                        Vertex/Texture/Normal
                        Texture can be left out
                        Normal can be left out

                        XXX            -> Only Vertex
                        XXX/YYY        -> Vertex & Texture
                        XXX/YYY/       -> Vertex & Texture
                        XXX//YYY       -> Vertex & Normals
                        XXX/YYY/ZZZ    -> Vertex, Texture & Normals
                        - Note that "//" means there are 2 types of data supplied on each face
                    */
                    
                    int[] arr1 = GetVertexIndex(sComponents[1]);
                    // Indices are converted to zero-based here, e.g. "f 1 2 3" reads corners 0, 1
                    // and 2 of m_Vertices.
                    int[] arr3 = GetVertexIndex(sComponents[2]);
                    int[] arr4 = GetVertexIndex(sComponents[3]);

                    // A triangle with a corner below zero (a negative relative index) is left
                    // out whole, so the vertices stay in whole triangles.
                    if (arr1[0] >= 0 && arr3[0] >= 0 && arr4[0] >= 0)
                    {
                        currFace.Add(m_Vertices, m_UVs, m_Normals, arr1, sSmoothGroup);
                        currFace.Add(m_Vertices, m_UVs, m_Normals, arr3, sSmoothGroup);
                        currFace.Add(m_Vertices, m_UVs, m_Normals, arr4, sSmoothGroup);
                    }

                    // Polygons are fanned around the first corner: for "f 1 2 3 4 5" the triangles
                    // are (1,2,3), (1,3,4) and (1,4,5), with arr3 taking the previous last corner
                    // each step.
                    if (sComponents.Length > 4)
                    {
                        for (int i = 4; i < sComponents.Length; ++i )
                        {
                            arr3 = arr4;
                            arr4 = GetVertexIndex(sComponents[i]);

                            if (arr1[0] >= 0 && arr3[0] >= 0 && arr4[0] >= 0)
                            {
                                currFace.Add(m_Vertices, m_UVs, m_Normals, arr1, sSmoothGroup);
                                currFace.Add(m_Vertices, m_UVs, m_Normals, arr3, sSmoothGroup);
                                currFace.Add(m_Vertices, m_UVs, m_Normals, arr4, sSmoothGroup);
                            }
                        }
                    }
                }
                else if (sComponents[0].Equals("usemtl") )
                {
                    // Only the first token after usemtl is used as the material name.
                    sMaterial = sComponents[1];

                    GeomObjGroup currGrp = m_mapGroups[sCurrGroup];
                    GeomObjFace currFace = null;

                    // The bucket is created ahead of any face so the next f line finds it; a
                    // bucket that never gets faces is removed in RefineMaps.
                    if (!currGrp.m_mapMat2Face.ContainsKey(sMaterial))
                    {
                        currGrp.m_mapMat2Face[sMaterial] = new GeomObjFace();
                    }

                    currFace = currGrp.m_mapMat2Face[sMaterial];
                    currFace.MaterialName = sMaterial;
                }
                else if (sComponents[0].Equals("s"))
                {
                    // Smoothing-group names are lower-cased so "Off" and "off" both turn smoothing
                    // off; "off" and "0" (like the default "<def>") pool no corners.
                    sSmoothGroup = sComponents[1].ToLower();
                }
            }
            }

            //
            //  Go through the Maps and remove any unneccessary items
            // 

            RefineMaps();
        }

        /// <summary>
        /// Splits one "v/vt/vn" corner on '/' and turns each 1-based index zero-based by
        /// subtracting 1, with empty or absent slots becoming -1 - 1 = -2. Examples: "5//3" gives
        /// [4, -2, 2] and "7" gives [6, -2, -2].
        /// </summary>
        int[] GetVertexIndex( string sFace)
        {
            const char slashDelim='/';
            string[] arr = sFace.Split(slashDelim);

            int[] info = new int[3];
            var nfi = System.Globalization.NumberFormatInfo.InvariantInfo;
            info[0] = ((arr.Length>0 && !string.IsNullOrEmpty(arr[0]) ) ? int.Parse(arr[0], nfi) : -1) - 1;
            info[1] = ((arr.Length>1 && !string.IsNullOrEmpty(arr[1]) ) ? int.Parse(arr[1], nfi) : -1) - 1;
            info[2] = ((arr.Length>2 && !string.IsNullOrEmpty(arr[2]) ) ? int.Parse(arr[2], nfi) : -1) - 1;

            return info;
        }

        /// <summary>
        /// The library is looked up by file name below the OBJ file's directory; if no unique match
        /// exists, ResolveFilePath returns null, File.Exists(null) is false, and no materials are
        /// loaded.
        /// </summary>
        void LoadMaterials( string sOBJFileName, string sMTLFileName )
        {
            string sFullFilename = sMTLFileName;
            sFullFilename = ResolveFilePath( Path.GetDirectoryName(sOBJFileName), sFullFilename);

            if (!File.Exists(sFullFilename) )
                return;

            using (TextReader reader = File.OpenText(sFullFilename))
            {
            string sCurrLine = null;

            string sCurrMaterial = null;

            while ((sCurrLine = reader.ReadLine()) != null)
            {
                sCurrLine = CleanUpString(sCurrLine);
                if (sCurrLine == string.Empty || sCurrLine[0] == '#' || sCurrLine[0] == '$')
                    continue;

                var nfi = System.Globalization.NumberFormatInfo.InvariantInfo;

                string[] sComponents = sCurrLine.Split(' ');
                if (sComponents[0] == "newmtl")
                {
                    // A later newmtl with the same name replaces the earlier material, and each
                    // new material starts from Init's defaults.
                    sCurrMaterial = sComponents[1];

                    GeomObjMaterial mtl = new GeomObjMaterial();
                    mtl.Init();
                    m_mapMaterials[sCurrMaterial] = mtl;
                }
                else if (sComponents[0] == "Ka")
                {
                    GeomObjMaterial mtl = m_mapMaterials[sCurrMaterial];
                    mtl.AddColor(GeomObjMaterial.ColorType.kAmbient, sComponents);
                }
                else if (sComponents[0] == "Kd")
                {
                    GeomObjMaterial mtl = m_mapMaterials[sCurrMaterial];
                    mtl.AddColor(GeomObjMaterial.ColorType.kDiffuse, sComponents);
                }
                else if (sComponents[0] == "Ks")
                {
                    GeomObjMaterial mtl = m_mapMaterials[sCurrMaterial];
                    mtl.AddColor(GeomObjMaterial.ColorType.kSpecular, sComponents);
                }
                else if (sComponents[0] == "d")
                {
                    GeomObjMaterial mtl = m_mapMaterials[sCurrMaterial];
                    // The last token is used, so any option tokens before the value are skipped;
                    // opacities below 0.05 are raised to 0.2, e.g. "d 0.01" gives 0.2.
                    mtl.Opacity = double.Parse(sComponents[sComponents.Length - 1], nfi);
                    mtl.Opacity = mtl.Opacity < 0.05 ? 0.2 : mtl.Opacity;
                }
                else if (sComponents[0] == "Tr")
                {
                    GeomObjMaterial mtl = m_mapMaterials[sCurrMaterial];
                    // Tr is transparency, so opacity is 1 minus the value, e.g. "Tr 0.25" gives
                    // 0.75 and "Tr 0.98" gives 0.02, which is then raised to 0.2.
                    mtl.Opacity = 1.0 - double.Parse(sComponents[sComponents.Length - 1], nfi);
                    mtl.Opacity = mtl.Opacity < 0.05 ? 0.2 : mtl.Opacity;
                }
                else if (sComponents[0] == "illum")
                {
                    GeomObjMaterial mtl = m_mapMaterials[sCurrMaterial];
                    mtl.eIllum = (GeomObjMaterial.IllumVals)int.Parse(sComponents[sComponents.Length - 1], nfi);
                }
                else if (sComponents[0] == "Ns")
                {
                    GeomObjMaterial mtl = m_mapMaterials[sCurrMaterial];
                    // Shininess is clamped to 10..200, e.g. "Ns 0" gives 10 and "Ns 900" gives
                    // 200.
                    mtl.Shininess = double.Parse(sComponents[1], nfi);
                    mtl.Shininess = Math.Max(10.0, mtl.Shininess);
                    mtl.Shininess = Math.Min(200.0, mtl.Shininess);
                }
                else if (sComponents[0] == "Ni")
                {
                    GeomObjMaterial mtl = m_mapMaterials[sCurrMaterial];
                    // Refractive index is clamped to 1..10.
                    mtl.RefractiveIndex = double.Parse(sComponents[1], nfi);
                    mtl.RefractiveIndex = Math.Max(1.0, mtl.RefractiveIndex);
                    mtl.RefractiveIndex = Math.Min(10.0, mtl.RefractiveIndex);
                }
                else if (sComponents[0] == "map_Kd")
                {
                    GeomObjMaterial mtl = m_mapMaterials[sCurrMaterial];
                    // Texture names are resolved against the OBJ file's directory and may contain
                    // spaces, so every token after the keyword is rejoined.
                    var sVal = ResolveImagePath(Path.GetDirectoryName(sOBJFileName), string.Join(" ", sComponents, 1, sComponents.Length - 1));
                    mtl.DiffuseTexture = sVal;
                }
                else if (sComponents[0] == "map_bump")
                {
                    GeomObjMaterial mtl = m_mapMaterials[sCurrMaterial];
                    var sVal = ResolveImagePath(Path.GetDirectoryName(sOBJFileName), string.Join(" ", sComponents, 1, sComponents.Length - 1));
                    mtl.BumpTexture = sVal;
                }
            }
            }
        }

        /// <summary>
        /// Strips the MTL map options (blend, cc and clamp switches, -mm, -texres, and -o/-s/-t
        /// with one to three numbers) so only the file name remains; e.g. "-s 2 2 1 wood.png"
        /// becomes "wood.png".
        /// </summary>
        string ResolveImagePath(string sDirName, string sVal)
        {
            sVal = Regex.Replace(sVal, @"(-(blendu|blendv|cc|clamp)\s(on|off))", "");
            sVal = Regex.Replace(sVal, @"(-(mm)\s(\w+)\s(\w+))", "");
            sVal = Regex.Replace(sVal, @"(-(texres)\s(\d+))", "");
            sVal = Regex.Replace(sVal, @"(-(o|s|t)(\s([0-9]*\.[0-9]+|[0-9]+)){1,3})", "");
            sVal = sVal.Trim();

            return ResolveFilePath(sDirName, sVal);
        }

        /// <summary>
        /// Keeps only the file name and searches for it in sDirName and all its subfolders, e.g.
        /// "..\tex\wood.png" or "C:\art\wood.png" both look for "wood.png". It returns the full
        /// path only when exactly one file matches; no match or several matches give null.
        /// </summary>
        string ResolveFilePath( string sDirName, string sVal )
        {
            sVal = sVal.Trim();

            string sFilename = null;
            if (Path.IsPathRooted(sVal))
            {
                sFilename = Path.GetFileName(sVal);
            }
            else
            {
                sFilename = Path.GetFileName(Path.GetFullPath(Path.Combine(sDirName, sVal)));
            }

            DirectoryInfo di = new DirectoryInfo(sDirName);

            string sFoundPath = null;
            FileInfo[] aResults = di.GetFiles(sFilename, SearchOption.AllDirectories);
            if (aResults.Length == 1)
            {
                sFoundPath = aResults[0].FullName;
            }

            return sFoundPath;
        }

        /// <summary>
        /// Keys and group lists are walked from the end, and copied to arrays first, so entries can
        /// be removed from the dictionaries and lists without breaking the enumeration or skipping
        /// items.
        /// </summary>
        void RefineMaps()
        {
            var lstAllKeys = m_mapObjects.Keys.ToArray<string>();

            int i = 0, j = 0;
            for (i = lstAllKeys.Length - 1; i >= 0; --i)
            {
                var lstObjs = m_mapObjects[lstAllKeys[i]];
                {
                    string sGrpName;
                    for (j = lstObjs.Count - 1; j >= 0; --j)
                    {
                        sGrpName = lstObjs[j];
                        var sGrpId = lstAllKeys[i] + "/" + sGrpName;
                        // Every name in an object's list was added together with its
                        // "object/group" key, so this lookup finds an entry.
                        var grp = m_mapGroups[sGrpId];

                        if (grp.m_mapMat2Face.Count > 0)
                        {
                            string[] arrFaces = grp.m_mapMat2Face.Keys.ToArray<string>();
                            for (int k = arrFaces.Length - 1; k >= 0; --k)
                            {
                                var face = grp.m_mapMat2Face[arrFaces[k]];
                                if (face.Vertices.Count == 0)
                                {
                                    // No Vertices exist, so remove this face
                                    grp.m_mapMat2Face.Remove(arrFaces[k]);
                                }
                                else
                                {
                                    if (!face.HasNormals)
                                    {
                                        // Normals are computed only for faces without any file
                                        // normals, and smoothed only within smoothing groups that
                                        // are on; UVs are wrapped and flipped once per read.
                                        face.CalcNormals(true);
                                    }

                                    face.NormalizeTextures();
                                }
                            }
                        }

                        // Remove groups that don't have a face map
                        if (grp.m_mapMat2Face.Count == 0)
                        {
                            // A group is removed from both maps together, keeping m_mapGroups and
                            // the object lists in step.
                            m_mapGroups.Remove(sGrpId);
                            lstObjs.RemoveAt(j);
                        }
                    }
                }

                // An object whose groups all held no triangles is dropped as well, including the
                // default "<def>" object when the file names its own objects.
                if (lstObjs.Count == 0)
                {
                    m_mapObjects.Remove(lstAllKeys[i]);
                }
            }
        }

        /// <summary>
        /// Reports the sizes of the whole-file pools, not of the expanded per-face triangle lists.
        /// </summary>
        public string DebugGeomInfo()
        {
            return string.Format("No. of Vertices/Normals/UVs : {0}/{1}/{2}", m_Vertices.Count, m_Normals.Count, m_UVs.Count);
        }

    }; // end of class GeomObjReader
}
