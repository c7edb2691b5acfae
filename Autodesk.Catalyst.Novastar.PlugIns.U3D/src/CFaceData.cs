/*
 * Holds the mesh of one face for U3D export: point, normal, texture coordinate and color arrays,
 * face index and per-face normal index arrays, a standard or protein material, and a native face
 * texture. Setters store the caller's array references and getters hand the same arrays back, so a
 * change made through either side shows up in the other. Each instance gets two names from
 * separate GenerateUUid calls at construction.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Catalyst.Components.Display.Common;

partial class CFaceData : IDisposable 
{
    float[] m_vPoints;
    float[] m_vNormals;
    float[] m_vTxtCoordinates;
    int[] m_vMeshFaces;
    int[] m_vFaceNormals; /* Per Face Normals */

    float[] m_vColors;
    
    StdMaterial m_vMaterial;

    StdProteinMaterial m_vProteinMaterial;

    /// <summary>
    /// Stored only: Dispose does nothing, so this class never frees the texture it points to.
    /// </summary>
    unsafe _CFaceTexture* m_pFaceText;

    String m_strFaceModeName;
    String m_strMaterialName;

    public unsafe CFaceData()
    {
        // Everything starts null, so each getter returns null until its setter has run. The
        // protein material is left at its default of null.
        m_vPoints = null;
        m_vNormals = null;
        m_vMeshFaces = null;
        m_vFaceNormals = null;
        m_vTxtCoordinates = null;
        m_vColors = null;
        m_vMaterial = null;
        m_pFaceText = null;
        m_strFaceModeName = GenerateUUid();
        m_strMaterialName = GenerateUUid();
    }

	public void SetPoints(float[] meshPoints)
    {
        m_vPoints = meshPoints;
    }
	
	public void SetNormals(float[] meshNormals)
    {
        m_vNormals = meshNormals;
    }
	
	public void SetMeshFaces(int[] meshConn)
    {
        m_vMeshFaces = meshConn;
    }
	
	public void SetFaceNormals(int[] meshConn)
    {
        m_vFaceNormals = meshConn;
    }
	
	public void SetTextureCoords(float[] coords)
    {
        m_vTxtCoordinates = coords;
    }

	public void SetMeshColors(float[] colors)
    {
        m_vColors = colors;
    }

	
	public float[] GetPoints()
    {
        return m_vPoints;
    }
	
	public float[] GetNormals()
    {
        return m_vNormals;
    }
	
	public int[] GetMeshFaces() 
    {
        return m_vMeshFaces;
    }
	
	public int[] GetFaceNormals()
    {
        return m_vFaceNormals;
    }
	
	public float[] GetTextureCoordinates()
    {
        return m_vTxtCoordinates;
    }

        public float[] GetMeshColors()
    {
        return m_vColors;
    }

	
	public StdMaterial GetMaterial()
    {
        return m_vMaterial;
    }

	public void SetMaterial( StdMaterial mat )
    {
        m_vMaterial = mat;
    }

	public StdProteinMaterial GetProteinMaterial()
    {
        return m_vProteinMaterial;
    }

	public void SetProteinMaterial( StdProteinMaterial proteinMat )
    {
        m_vProteinMaterial = proteinMat;
    }

	
	public unsafe _CFaceTexture* GetFaceTexture()
    {
        return(m_pFaceText);
    }
	
	public unsafe void AddFaceTexture(_CFaceTexture* pFaceTexture)
    {
        m_pFaceText = pFaceTexture;
    }

	/// <summary>
	/// Releases nothing for either value of disposing, and the arrays are left to the garbage
	/// collector.
	/// </summary>
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
    }

	public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
